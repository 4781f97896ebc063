/// <summary>
/// Supply requests (調達), at home and in the dungeon menu. gd.supply holds up to ten wanted item
/// ids (0 is a free row). Select on a row opens the item book in mode 1 to pick an item already
/// found, which fills that row; SOFT2 deletes the row's request. GameData completes a request when
/// an item with that id is next obtained, and Home and Dangeon announce it. SOFT1 closes.
/// </summary>
public class MenuSupply : HomeSubBase {

	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;

	private Image []img;
	private bool on = true;
	private int select;

	private MenuBookItem mbi;
	private bool menubookitem_on;

	//メッセージ 
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Doja3_work tDw = new tips_Doja3_work();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	public MenuSupply(Graphics g,EvteDor.MySound s,GameData gd,Keys k) {
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;

		img = MenuList.loadImage();

		tDw.setSoftLabel(commonCanvas.frame,"戻る","削除");
	}

	public void exe() 
	{
		if(!on) return;

		// The book's mode 1 ends with the labels this screen uses.
		if(menubookitem_on) {
			mbi.exe();
			if(mbi.isEnd()) {
				Item item = mbi.getSelectItem();
				if(item != null) gd.supply[select] = item.id;
				menubookitem_on = false;
			}
			return;
		}

		key();
		draw();

		tCw.sleepWait(0);
	}

	private void end() {
		tDw.setSoftLabel(commonCanvas.frame,"閉じる","");
		on = false;
	}
	public bool isEnd() {
		return !on;
	}

	private void key()
	{
		if(k.SOFT1() || k.num1()) {
			end();
		}
		else if(k.SOFT2() || k.num3()) {
			if(gd.supply[select] != 0) {
				s.se(1);
				gd.supply[select] = 0;
			}
		}
		else if(k.Select()) {
			s.se(0);
			mbi = new MenuBookItem(g,s,gd,k,1);
			menubookitem_on = true;
		}
		else if(k.Up()) {
			s.se(2);
			select --;
			if(select < 0) select = gd.supply.Length-1;
		}
		else if(k.Down()) {
			s.se(2);
			select ++;
			if(select >= gd.supply.Length) select = 0;
		}
	}

	public void draw()
	{
		tDd.drawImage(g,img[0],0,0);

		tDd.setColor(g,255,255,255);
		tDd.drawString(g,"調達",108,17);

		tDd.setColor(g,83,128,255);
		tDd.fillRect(g,9,49+12*select,222,12);

		tDd.setColor(g,255,255,255);
		for(int a=0; a<gd.supply.Length; a++) {
			string str = "－－－－";
			if(gd.supply[a] != 0) str = l.getItemS(gd.supply[a],1);
			tDd.drawString(g,(a+1)+"．"+str,12,60+12*a);
		}

		tDd.drawImage(g,img[3],3,180);
		int x = 7;
		int y = 197;
		if(gd.supply[select] != 0) {
			int id = gd.supply[select];
			string str = "なし";
			if(l.getItem(id,5) > 0) str = l.getItem(id,5)+"F以降";
			tDd.drawString(g,l.getItemS(id,1),x,y);
			tDd.drawString(g,"出現 "+str+"  所持数 "+gd.getHaveItemNum(id),x,y+12);
		}
		tDd.drawString(g,"決定で道具を選ぶ。",x,y+24);
		tDd.drawString(g,"手に入れると調達完了！",x,y+36);

		tDd.unlock(g);
	}
}
