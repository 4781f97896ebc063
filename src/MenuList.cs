/// <summary>
/// The paged two-column list of 22 entries that the bag, the enemy book and the alchemy book share
/// (the layout of MenuBookItem): slots 0-10 are the left column and 11-21 the right. Up and Down
/// move within 0-21; Left from the left column goes to the right column of the previous page and
/// Right from the right column to the left column of the next page. loadImage and draw give the
/// window, title, count, page number, selection bar and detail pane around the list.
/// </summary>
public static class MenuList {
	static tips_Doja5_draw tDd=new tips_Doja5_draw();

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

	public static Image[] loadImage() {
		string[] img_s={
			"menu/menu_window",	//0
			"menu/dic/menu_selectbar2",	//1
			"menu/menu_page",	//2
			"menu/dic/menu_item_notice2",//3
			"menu/menu_numsep",	//4
			"num6x7"	//5
		};
		Image[] img=new Image[img_s.Length];
		for(int i=0;i<img_s.Length;i++){
			img[i]=tDd.load_image("img/dangeon/"+img_s[i]+".gif");
		}
		return img;
	}

	//窓・題・個数・ページ・選択バー（select_itemが負なら無し）・詳細欄
	public static void draw(Graphics g,Image[] img,string title,int num,int max,int page,int pageMax,int select_item) {
		tDd.drawImage(g, img[0],0,0);
		
		tDd.setColor(g,255,255,255);
		tDd.drawString(g,title,108,17);
		
		tDd.drawImageNumSpace(g,img[5],num,3,14,3);
		tDd.drawImage(g,img[4],3+18,14);
		tDd.drawImageNumSpace(g,img[5],max,3+18+img[4].getWidth(),14,3);
		
		tDd.drawImage(g,img[2],202,43);
		tDd.drawImageNumSpace(g,img[5],page+1,206,43,2);
		tDd.drawImageNumSpace(g,img[5],pageMax,222,43,2);
		
		if(select_item>=0){
			tDd.drawImage(g,img[1],9+111*(select_item/11),49+12*(select_item%11));
		}
		
		tDd.drawImage(g,img[3],3,180);
	}
}
