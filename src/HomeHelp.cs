/*
 * Shows help text loaded from data/helpData.csv. Scene 0 lists entry titles (column 0), and scene
 * 1 shows the chosen entry's body (column 1) in lines of 19 characters, 17 lines per page. exe
 * calls draw only while paint is true: each key handler that changes the view sets it, and draw
 * clears it, so an unchanged screen is not redrawn.
 */
using UnityEngine;

public class HomeHelp : HomeSubBase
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
	private tips_txt_load ttl = new tips_txt_load ();
	private bool on = true;
	int fc = 0;
	string[][] data;
	int select = 0;
	int shift = 0;
	string title = "説明";
	int page = 0;
	int scene = 0;
	bool paint = true;
	public HomeHelp(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv){
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		this.l = gd.l;
		this.cv = cv;
		string[] file = {"home/home_titlewin","dangeon/menu/supply/window"};
		img = new Image[file.Length];
		for(int i = 0; i < file.Length; i++){
			img[i] = tDd.load_image("img/"+file[i]+".gif");
		}
		string[] t = tCw.split(ttl.load_txt("data/helpData.csv"), "\n");
		// The first CSV line is skipped, so row i of data is line i+1 of the file.
		data = Etc.newString(t.Length-1, 2);
		for(int i = 1; i < t.Length; i++){
			data[i-1] = tCw.split(t[i], ",");
		}
		
		tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
	}
	
	public void exe(){
		if(on == false) return;
		key();
		task();
		if(paint) draw();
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
				paint = true;
				tDw.setSoftLabel(commonCanvas.frame, "", "目次");
				title = data[select+shift][0];
			}
			else if(k.Up()){
				s.se(2);
				paint = true;
				select--;
				// select is the highlighted visible row, clamped to 0..16, and shift is the scroll
				// offset. Pressing past either end moves shift instead, and moving down does so
				// only while select+shift < data.Length-2.
				if(select < 0){
					select = 0;
					if(select+shift > 0) shift--;
				}
			}
			else if(k.Down()){
				s.se(2);
				paint = true;
				select++;
				if(select > 16) {
					select = 16;
					if(select+shift < data.Length - 2) shift++;
				}
			}
			
			if(k.Right()){
				
			}
			else if(k.Left()){
				
			}
		} else {
			if(k.SOFT2() || k.num1()){
				s.se(1);
				scene = 0;
				page = 0;
				paint = true;
				tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
				title = "説明";
			}
			if(k.Right()){
				s.se(2);
				paint = true;
				page++;
				
				// The last page index is Length/19/17 in integer division, so a 400-character body
				// gives 21, then 1, allowing pages 0 and 1.
				if(page > data[select+shift][1].Length/19/17){
					page = data[select+shift][1].Length/19/17;
				}
			}
			else if(k.Left()){
				s.se(2);
				paint = true;
				page--;
				
				if(page < 0) {
					page = 0;
				}
			}
		}
	}
	private void task(){
		
	}
	
	
	public void draw(){
		int i, len;
		string str = "";
		string body = "";
		tDd.setColor(g,72,72,72);
		tDd.fillRect(g, 0, 0, 240, 240);
		tDd.drawImage(g, img[0], 0+0, 0+2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, title, 3+0, 0+16);
		
		if(scene == 0){
			for(i = 0; i < 18; i++){
				if(i+shift < data.Length){
					
					if(i == select)
						tDd.setColor(g,255,255,255);
					else
						tDd.setColor(g,190,190,190);
					
					tDd.drawString(g, data[i+shift][0], 3+5, 0+35+12*i);
				}
			}
		}
		if(scene == 1){
			body = data[select+shift][1];
			for(i = page * 17; i < page * 17 + 17; i++){
				tDd.setColor(g, 150, 210, 255);
				len = body.Length;
				str = "";
				if(len >= (i+1)*19)
					str = ExtentionMethod.substring(body, i*19, (i+1)*19);
				else if(len >= i*19)
					str = ExtentionMethod.substring(body, i*19);
				else break;
				
				tDd.drawString(g, str, 1+4, 35+5+12*(i-page*17));
			}
		}
		
		
		cv.draw();
		tDd.unlock(g);
		paint = false;
	}
}
