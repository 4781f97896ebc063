/*
 * Runs the item-draw screen as a frame loop: exe calls key, task and draw in that order until end
 * clears on. The scene field drives a small state machine. Scene 0 reads the menu and pays gold or
 * one medal. Scene 1 waits 20 frames while the chosen figure bobs. Scene 2 rolls an item with
 * getItem, stores a copy through gd.addSoko2, raises a message and saves. Scene 3 waits for that
 * message to close and then returns to scene 0.
 */
using UnityEngine;

public class HomeGatya : HomeSubBase
{
	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;
	private commonVolumeDraw cv;
	private tips_Doja5_draw tDd = new tips_Doja5_draw ();
	private Image[] img;
	private Image[] img_num;
	private tips_Doja3_work tDw = new tips_Doja3_work ();
	private tips_CLDC1_work tCw = new tips_CLDC1_work ();
	private tips_CLDC1_240 tC2 = new tips_CLDC1_240 ();
	private bool on = true;
	int fc = 0;
	int scene = 0;
	int gold = 200;
	int select = 0;
	int count = 0;
	Item item = null;
	bool on_mes = false;
	int mes_c = 0;

	/// <summary>
	/// X positions of the img[3] and img[4] figures; each draw moves them toward the side picked by
	/// select, in steps of a distance divided by takoF.
	/// </summary>
	int takoX=56, takoX2=240, takoF=5;
	PikaPika pikapika;
	public HomeGatya(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv){
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		this.l = gd.l;
		this.cv = cv;
		string[] file = {"home/home_titlewin","dangeon/menu/supply/window","home/home_money",
			"home/penzo_silver","home/penzo_gold","home/back_gatya"};
		img = new Image[file.Length];
		for(int i = 0; i < file.Length; i++){
			img[i] = tDd.load_image("img/"+file[i]+".gif");
		}
		string[] file2={"dangeon/num6x10"};
		img_num = new Image[file2.Length];
		for(int i = 0; i < img_num.Length; i++){
			img_num[i] = tDd.load_image("img/"+file2[i]+".gif");
		}
		tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
		pikapika = new PikaPika(g, tDd);
	}
	
	public void exe(){
		if(on == false) return;
		key();
		task();
		draw();
		fc++;
		tCw.sleepWait(0);
	}
	private void end(){
		on = false;
	}
	public bool isEnd(){
		return !on;
	}
	private void key(){
		if(scene == 0){
			// With a message raised this only dismisses it; otherwise end runs but key does not
			// return, so the Select check below still sees this frame's input.
			if(k.SOFT1() || k.num1()){
				if(mes_c > 0){
					mes_c = 0;
					on_mes = false;
					s.se(1);
					return;
				} else{
					end();
				}
			}
			if(k.Select()){
				s.se(0);
				if(on_mes){
					on_mes = false;
					mes_c = 0;
					return;
				} else{
					if(gd.isHaveItem()){
						if(select == 0) {
							// Paying moves to scene 1; for example 250 gold leaves 50 after the
							// draw. A shortfall only shows a message and stays in scene 0.
							if(gd.gold >= gold){
								gd.addGold(-gold);
								scene++;
							} else{
							mes("ゴールドが足りない！");
							}
						} else if(select == 1){
							if(gd.medal >= 1) {
								gd.addMedal(-1);
								scene++;
							} else{
								mes("メダルを持ってない！");
							}
						}
					} else{
						mes("鞄も倉庫もいっぱいだ！");
					}
				}
			}
			if(k.Up()){
				s.se(2);
				select--;
				if(select < 0) select = 1;
			}
			else if(k.Down()){
				s.se(2);
				select++;
				if(select > 1) select = 0;
			}
		} else if(scene == 1) {

		} else if(scene == 3) {
			if(k.Select()){
				s.se(0);
				if(on_mes){
					on_mes = false;
					mes_c = 0;
				}
			}
			
		} else if(scene == 4) {
			
		}
	}
	private void task(){
		if(scene == 0) {
			
		} else if(scene == 1) {
			count++;
			if(count >= 20) {
				count = 0;
				scene++;
			}
		} else if(scene == 2) {
			// getItem fills item, and a new Item built from it goes into storage. Scene moves to 3
			// before gd.save, so the next frame waits on the message.
			getItem();
			gd.addSoko2(new Item(gd, item));
			mes(l.getItemS(item, 1) + "が出てきた！！");
			scene++;
			gd.save();
		} else if(scene == 3) {
			if(!on_mes) {
				scene = 0;
			}
		} else if(scene == 4) {
		}
	}
	
	private string mes_s = "";
	
	public void draw(){
		int i, j;
		string str = "";
	 	for(i = 0; i < 5; i++){
			for(j = 0; j < 5; j++){
				tDd.drawImage(g, img[5], 0+j*48, 0+i*48);
			}
		}
		
		i = 0;
		j = 0;
		// During scene 1 the chosen figure rises 6 px for 4 of every 8 frames (fc%8 < 4); i
		// offsets the img[3] figure and j the img[4] one.
		if(scene == 1){
			if(select == 0) {
				if(fc%8 < 4)
				i = -6;
			} else if(select == 1) {
				if(fc%8 < 4)
				j = -6;
			}
		}
		
		tDd.drawImage(g,img[3],takoX,165-img[3].getHeight()+i);
		tDd.drawImage(g,img[4],takoX2,165-img[4].getHeight()+j);
		// Steps use integer division with takoF 5: 139/5 is 27, 177/5 is 35, 184/5 is 36 and 161/5
		// is 32. Switching to select 1, takoX2 goes 240, 208, 176, 144, 112, 80, 48, then 16 is
		// clamped to 41.
		if(select == 0) {
			if(takoX < 57) {
				takoX+=139/takoF;
				if(takoX > 57) takoX = 57;
			}
			if(takoX2 < 240) {
				takoX2+=177/takoF;
			}
		} else {
			if(takoX > -127) {
				takoX-=(57+127)/takoF;
			}
			if(takoX2 > 41) {
				takoX2-= 161/takoF;
				if(takoX2 < 41) takoX2 = 41;
			}
		}
		
		pikapika.draw();
		tDd.drawImage(g, img[0], 0+0, 0+2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "ガチャペンゾ", 3+0, 0+16);
		tDd.drawImage(g, img[1], (240-img[1].getWidth())/2, 167);
		drawSelect(1+41, 184+12*select, 157-2, 12);
		tDd.setColor(g,255,255,255);
		tDd.drawString(g, "ガチャ " + gold + "G", 54, 195);
		tDd.drawString(g, "レアガチャ メダル1枚", 54, 207);
		
		tDd.drawImage(g, img[2], 155, 0+3, 0,0,img[2].getWidth(),img[2].getHeight()/2);
		tDd.drawImageNumSpace(g, img_num[0], gd.gold, 155+18, 3+4, 8);
		tDd.drawImageNumSpace(g, img_num[0], gd.medal, 155+18, 3+12+4, 8);
		
		if(on_mes) {
			tDd.setColor(g, 61, 63, 66, 0.5f);
			tDd.fillRect(g, 0, 112, 240, 16);
			tDd.setColor(g, 255,255,255);
			str = mes_s;
			// Centering assumes 12 px per character, so a 10-character message starts at x
			// (240-120)/2 = 60.
			tDd.drawString(g, str, (240-12*str.Length)/2, 112 + 12+2);
		}
		cv.draw();
		tDd.unlock(g);
	}
	
	
	/// <summary>
	/// Two overlapping fills, one 1 px shorter at top and bottom and one 1 px narrower at each
	/// side, leave the four corner pixels unfilled.
	/// </summary>
	private void drawSelect(int x,int y,int w,int h){
		tDd.setColor(g, 83, 128, 255);
		tDd.fillRect(g, x, y+1, w, h-2);
		tDd.fillRect(g, x+1, y, w-2, h);
	}
	private void mes(string str){
		on_mes = true;
		mes_s = str;
		mes_c = 40;
	}
	
	/// <summary>
	/// Select 1 always uses getItemR, and select 0 does too when tCw.kakuritu(5) is true. Otherwise
	/// random rows of l.item are tried until one is accepted. A row needs rank (column 5) above 0,
	/// and tCw.kakuritu(40) being true accepts it outright. Else, with gd.addDangeon 0, rank must
	/// be at least gd.fMax and at most a cap: 100 below fMax 70, 140 below 100, 200 below 170, else
	/// 240. For example, fMax 80 with rank 120 passes under the 140 cap.
	/// </summary>
	private void getItem(){
		if(select == 0) {
			if(tCw.kakuritu(5)){
				getItemR();
			} else{
				item = null;
				while(item == null){
					int p = tCw.random(l.item.Length);
					
					int rank = tCw.parse(l.item[p][5]);
					if(rank > 0){
						if(tCw.kakuritu(40)) {
							item = new Item(gd, tCw.parse(l.item[p][0]),1);
							break;
						}
						if(gd.addDangeon == 0){
							if(rank>=gd.fMax){
								if(gd.fMax < 100){
									if(gd.fMax < 70){
										if(rank<=100){
											item = new Item(gd, tCw.parse(l.item[p][0]),1);
										}
									} else{
										if(rank<=140){
											item = new Item(gd, tCw.parse(l.item[p][0]),1);
										}
									}
								} else if(gd.fMax < 170){
									if(rank<=200){
										item = new Item(gd, tCw.parse(l.item[p][0]),1);
									}
								} else{
									if(rank<=240){
										item = new Item(gd, tCw.parse(l.item[p][0]),1);
									}
								}
							}
						} else{
							// If fMax2 is below 270, any rank from fMax2 up passes; if fMax2 is
							// 270 or more, only ranks from 250 up to just below fMax2 pass.
							if(rank>=gd.fMax2){
								if(gd.fMax2 < 270){
									item = new Item(gd, tCw.parse(l.item[p][0]),1);
								}
							} else if(gd.fMax2 >= 270){
								if(rank>=250){
									item = new Item(gd, tCw.parse(l.item[p][0]),1);
								}
							}
						}
					}
				}
			}
		} else{
			getItemR();
		}
	}
	/// <summary>
	/// Tries random rows until one has rank 0 and column 0 not 249. With gd.addDangeon 0 it also
	/// needs column 4 equal to 0 and column 6 at most 1; otherwise it needs column 6 at most 2.
	/// </summary>
	void getItemR(){
		item = null;
		while(item == null){
			int p = tCw.random(l.item.Length);
			int rank = tCw.parse(l.item[p][5]);
			if(rank == 0){
				if(gd.addDangeon == 0){
					if(tCw.parse(l.item[p][0]) != 249 && tCw.parse(l.item[p][4])==0 && tCw.parse(l.item[p][6]) <= 1)
						item = new Item(gd, tCw.parse(l.item[p][0]),1);
				} else{
					if(tCw.parse(l.item[p][0]) != 249 && tCw.parse(l.item[p][6]) <= 2)
						item = new Item(gd, tCw.parse(l.item[p][0]),1);
				}
			}
		}
	}
}

class PikaPika{
	Image img;
	Graphics g;
	tips_Doja5_draw tDd;
	public PikaPika(Graphics g, tips_Doja5_draw tdd){
		this.g = g;
		tDd = tdd;
		img = tdd.load_image("img/home/pika.png");
		makePikas();
	}
	bool drawoff= false;
	
	private System.Collections.Generic.List<Pika> list = new System.Collections.Generic.List<Pika>();
	private void makePikas(){
		for(int i = 0; i < 10; i++) {
			Pika p = new Pika(img, 120+range(60f, 15f), 120+range(60f, 15f), UnityEngine.Random.Range(0f, 0.5f));
			list.Add(p);
		}
	}
	
	public void draw(){
		if(drawoff) return;
		foreach(Pika p in list){
			p.draw(g, tDd);
		}
	}
	public void drawOff(bool b){
		drawoff = b;
	}
	class Pika{
		Image img;
		int x;
		int y;
		
		float scaletimec;
		float scaletime = 0.2f;
		float minscale = 0.2f;
		float dilay;
		float scale = 1f;
		int dir = 1;
		public Pika(Image img, int x, int y, float dilay){
			this.img = img;
			this.x = x;
			this.y = y;
			this.dilay = dilay;
		}
		
		public void draw(Graphics g, tips_Doja5_draw tDd){
			if(dilay > 0){
				dilay-=Time.deltaTime;
				if(dilay > 0) return;
			}
			// The image is drawn with the scale computed on the previous call, then scale is
			// updated. With dir 1 and scaletimec 0.1 it becomes 0.8*0.5+0.2 = 0.6. After each
			// scaletime, scaletimec resets and dir flips.
			tDd.drawScaledImageC(g, img, x, y, scale);
			if(dir == 1){
				scale = (1f-minscale)*((scaletime-scaletimec)/scaletime)+minscale;
			} else{
				scale = (1f-minscale)*(scaletimec/scaletime)+minscale;
			}
			scaletimec+=Time.deltaTime;
			if(scaletimec >= scaletime){
				scaletimec = 0;
				dir*=-1;
			}
		}
	}
	
	/// <summary>
	/// Returns a random sign times noarea plus up to 1.1*(range-noarea), truncated toward zero.
	/// With 60 and 15 the magnitude is 15 to 64, so each sprite sits at least 15 px from 120 on
	/// both axes.
	/// </summary>
	int range(float range, float noarea){
		float p = UnityEngine.Random.Range(0f, 1.1f*(range-noarea));
		if(UnityEngine.Random.Range(0,100)<50) return (int)-(p+noarea);
		else return (int)(p+noarea);
	}
}
