/// <summary>
/// The player's status, opened from the in-dungeon menu: name, level, HP and SP, the fighting
/// values (力 守 魔 探), the sword, shield and glove worn and the learned skills with their SP cost, all
/// read from gd.p each frame. SOFT1 or Select closes it.
/// </summary>
public class MenuStatus : HomeSubBase {

	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;

	private Image []img;
	private bool on = true;

	//メッセージ 
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Doja3_work tDw = new tips_Doja3_work();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	public MenuStatus(Graphics g,EvteDor.MySound s,GameData gd,Keys k) {
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;

		img = MenuList.loadImage();

		tDw.setSoftLabel(commonCanvas.frame,"戻る","");
	}

	public void exe() 
	{
		if(!on) return;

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
		if(k.SOFT1() || k.num1() || k.Select()) {
			s.se(1);
			end();
		}
	}

	public void draw()
	{
		MapChara p = gd.p;

		tDd.drawImage(g,img[0],0,0);

		tDd.setColor(g,255,255,255);
		tDd.drawString(g,"ステータス",90,17);

		int x = 12;
		int y = 44;
		tDd.drawString(g,p.name,x,y);
		tDd.drawString(g,"Lv"+p.lv,x+132,y);
		tDd.drawString(g,"HP "+p.hp+"/"+p.hpMax,x,y+16);
		tDd.drawString(g,"SP "+p.sp+"/"+p.spMax,x+132,y+16);
		tDd.drawString(g,"力 "+p.getPower(),x,y+32);
		tDd.drawString(g,"守 "+p.getGard(),x+54,y+32);
		tDd.drawString(g,"魔 "+p.getGardm(),x+108,y+32);
		tDd.drawString(g,"探 "+p.getSerch(),x+162,y+32);

		//装備
		string [] kind = { "武器","盾","手袋" };
		Item [] equip = { p.equipSword,p.equipShield,p.equipGrove };
		for(int a=0; a<equip.Length; a++) {
			string str = "なし";
			if(equip[a] != null) str = l.getItemS(equip[a],1)+"Lv"+equip[a].lv;
			tDd.drawString(g,kind[a]+"："+str,x,y+56+14*a);
		}

		//覚えた技 3列。先頭の攻撃と盗む・探索は表にない
		tDd.drawImage(g,img[3],3,180);
		for(int a=2; a<p.skill.Length; a++) {
			tDd.drawString(g,l.getSkillS(p.skill[a],1)+" SP"+l.getSkill(p.skill[a],4),7+77*((a-2)/3),197+12*((a-2)%3));
		}

		tDd.unlock(g);
	}
}
