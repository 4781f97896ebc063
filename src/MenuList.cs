/// <summary>
/// The paged two-column list of 22 entries that the item, enemy and alchemy books and the bag share
/// (the layout of MenuBookItem): slots 0-10 are the left column and 11-21 the right. Up and Down
/// move within 0-21; Left from the left column goes to the right column of the previous page and
/// Right from the right column to the left column of the next page.
/// </summary>
public static class MenuList {

	public static int getPageMax(int n) {
		int max = (n+21)/22;
		if(max == 0) max = 1;
		return max;
	}

	public static void key(Keys k,EvteDor.MySound s,ref int select_item,ref int page,int pageMax) {
		if(k.Left()) {
			s.se(2);
			if(select_item >= 11) select_item -= 11;
			else if(page > 0) {
				page --;
				select_item += 11;
			}
		}
		else if(k.Right()) {
			s.se(2);
			if(select_item < 11) select_item += 11;
			else if(page < pageMax-1) {
				page ++;
				select_item -= 11;
			}
		}
		else if(k.Up()) {
			s.se(2);
			if(select_item > 0) select_item --;
		}
		else if(k.Down()) {
			s.se(2);
			if(select_item < 21) select_item ++;
		}
	}
}
