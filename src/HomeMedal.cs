/*
 * Sells medal packs of 1, 5, 10, 15 or 20, priced at 50 per medal, through MyPayment.buy. Choosing
 * a pack walks scenes 1 to 3: a notice, a confirmation, then a two-option choice, and only option
 * 0 calls buy. drawInfo animates the dialog. It opens a black band over 3 frames, waits for input,
 * closes it over 3 frames, and only then writes the choice to info_selectEnd. task polls that
 * value through checkInfo, and because draw runs after task, each result is seen one frame later.
 */
using UnityEngine;

public class HomeMedal : HomeSubBase
{
	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;
	private commonVolumeDraw cv;
	private tips_Doja5_draw tDd = new tips_Doja5_draw ();
	private Image[] img;
	private tips_Doja3_work tDw = new tips_Doja3_work ();
	private tips_CLDC1_work tCw = new tips_CLDC1_work ();
	private tips_CLDC1_240 tC2 = new tips_CLDC1_240 ();
	private bool on = true;

	string[] info_mes = {""};
	int info_select = 1;
	int info_selectEnd = -1;
	
	int fc = 0;
	int[] menu;
	int scene = 0;
	int select = 0;

	int info_c =0;
	int info_s = 0;
	public HomeMedal(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv){
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		this.l = gd.l;
		this.cv = cv;
		string[] file = {"home/home_titlewin","dangeon/menu/dic/menu_item_notice2",
					"home/medal","dangeon/num6x10"};
		img = new Image[file.Length];
		for(int i = 0; i < file.Length; i++){
			img[i] = tDd.load_image("img/"+file[i]+".gif");
		}
		menu = new int[]{1,5,10,15,20};
		tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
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
		if(scene == 0) {
			if(k.SOFT1() || k.num1()){
				end();
			}
			
			if(k.Select()){
				s.se(0);
				scene++;
				// The shown price is count times 50; for example, 15 medals gives 750.
				info("メダル"+menu[select]+"枚 \\"+menu[select]*50+"を購入します。");
			}
			else if(k.Up()){
				s.se(2);
				select--;
				if(select < 0) select = 0;
			}
			else if(k.Down()){
				s.se(2);
				select++;
				// Selection clamps at the first and last pack rather than wrapping.
				if(select >= menu.Length) select = menu.Length-1;
			}
		}
	}
	private void task(){
		if(scene == 1) {
			if(checkInfo() >= 0){
				string[] yesNo= {"はい", "いいえ"};
				info("よろしいですか？（購入サイトに移動）");
				scene++;
			}
		} else if(scene == 2) {
			if(checkInfo() >= 0){
				string[] yesNo= {"はい", "いいえ"};
				info(yesNo);
				scene++;
			}
		} else if(scene == 3) {
			// info_select starts at 1, so pressing Select without moving, or pressing Up/Down
			// (which sets it to 2), ends here without buying.
			int a = checkInfo();
			if(a == 0){
				buy();
				scene = 0;
			} else if(a > 0) {
				scene = 0;
			}
		}
	}
	
	public void draw(){
		int i, h;
		tDd.setColor(g, 72, 72, 72);
		tDd.fillRect(g, 0, 0, 240, 240);
		tDd.drawImage(g, img[0], 0+0, 0+2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "メダル屋", 3+0, 0+16);
		
		drawSelect(1+3, 22+12*select+1, 232, 12);
		
		tDd.setColor(g, 255,255,255);
		for(i = 0; i < menu.Length; i++){
			h = 34+12*i;
			tDd.drawString(g, "メダル"+menu[i]+"枚", 5+1, h);
			tDd.drawString(g, "\\"+menu[i]*50, 204, h);
		}
		i = (240-img[1].getWidth())/2;
		h = 240-img[1].getHeight()-3;
		tDd.drawImage(g, img[1], i, h);
		tDd.setColor(g, 255,255,255);
		tDd.drawString(g, "メダルの購入は実際のお金を使います！", i+4, h+12+4);
		tDd.drawString(g, "購入時、一度アプリが終了して、購入", i+4, h+12+4+12);
		tDd.drawString(g, "サイトに移動します！", i+4, h+12+4+12+12);
		
		tDd.drawImage(g, img[2], 158, 5);
		tDd.drawImageNumSpace(g, img[3], gd.medal,
		                155+16+4, 9, 8);
		
		drawInfo();
		cv.draw();
		tDd.unlock(g);
	}
	
	private void drawSelect(int x,int y,int w,int h){
		tDd.setColor(g, 83, 128, 255);
		tDd.fillRect(g, x, y+1, w, h-2);
		tDd.fillRect(g, x+1, y, w-2, h);
	}
	
	private void buy(){
		MyPayment mp = new MyPayment();
		// A failed call is only logged, and the scene returns to 0 either way.
		if(!mp.buy(menu[select]*50 , "ｼﾛの大冒険mini ﾒﾀﾞﾙ" + menu[select]+"枚", menu[select], select+1)){
			Debug.Log("内部課金buy失敗");
		}
	}
	
	/// <summary>
	/// Resets the dialog to its opening phase, with the second option preselected and no result
	/// (-1).
	/// </summary>
	private void info(string[] str){
		info_c = 0;
		info_mes = str;
		info_s = 1;
		info_select = 1;
		info_selectEnd = -1;
	}
	
	private void info(string str){
		string[] s = {str};
		info(s);
	}

	/// <summary>
	/// Returns a finished choice once, then resets it to -1 so later polls report nothing until the
	/// next dialog ends.
	/// </summary>
	private int checkInfo(){
		int a = info_selectEnd;
		if(info_selectEnd >= 0){
			info_selectEnd = -1;
		}
		return a;
	}

	private void drawInfo(){
		int i;
		int h = 0;
		string[] mes = {""};
		if(info_s > 0) {
			// While opening, info_c 0, 1 and 2 give heights 0, 3 and 6. At 3 the phase becomes 2
			// and info_c returns to 0 through -1 and the increment. No text shows while opening or
			// closing, because mes stays {""}.
			if(info_s == 1) {
				if(info_c < 3) {
					h += 3 * info_c;
				} else {
					info_s++;
					info_c = -1;
				}
				info_c++;
			} else if(info_s == 2) {
				h = 14;
				mes = info_mes;
				// A single message closes on Select. With options, Left and Right wrap, Select
				// confirms, and Up or Down cancel by setting info_select to Length.
				if(mes.Length == 1){
					if(k.Select()){
						info_c = 0;
						info_s++;
					}
				} else{
					if(k.Select()){
						s.se(0);
						info_s = 3;
					}
					else if(k.Left()){
						s.se(2);
						info_select--;
						if(info_select < 0)
							info_select = info_mes.Length-1;
					} else if(k.Right()){
						s.se(2);
						info_select++;
						if(info_select >= info_mes.Length)
							info_select = 0;
					} else if(k.Up() || k.Down()){
						s.se(1);
						info_select = info_mes.Length;
						info_s = 3;
					}
				}
			} else if(info_s == 3) {
				// Closing shrinks the band to 12, 9 and 6, then stores info_select as the result.
				if(info_c < 3) {
					h += 12 - 3 * info_c;
				} else {
					info_s = 0;
					info_c = -1;
					info_selectEnd = info_select;
				}
				info_c++;
			}
			
			tDd.setColor(g,0,0,0);
			tDd.fillRect(g, 0, 120-h/2, 240, h);
			int p = 0;
			
			for(i = 0; i < mes.Length; i++) {
				if(i == info_select || mes.Length == 1) {
					tDd.setColor(g,255,255,255);
				} else {
					tDd.setColor(g,150,150,150);
				}
				
				// Options run left to right from x 10, each placed 10 px past the previous one at
				// 12 px per character; after a 2-character option, the next starts at 44.
				if(i == 0){
					p = 10;
				}else if(i > 0){
					p += mes[i-1].Length * 12 + 10;
				}
				tDd.drawString(g, mes[i], p, 125);
			}
		}
	}
}
