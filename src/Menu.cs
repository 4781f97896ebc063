/// <summary>
/// Runs the in-dungeon menu as a per-frame state machine driven by draw. Scenes 0–1 wait for the
/// dungeon fade-in, 2 slides the icons in, 4 reads keys and scrolls the ring, 5 slides them out and
/// 99 fades back and ends. Scenes 100–101 fade to black and then send the game home. start sets
/// d.stop and end clears it, so the dungeon stays paused between them. While a sub-screen is open,
/// draw only forwards each frame to it, and if that sub-screen leaves gd.useItem set, the menu
/// closes.
/// </summary>
public class Menu : HomeSubBase
{
	private Graphics g ;
	private EvteDor.MySound s ;
	private GameData gd;
	private Dangeon d;
	private Keys k;

	private bool on;
	private Image[] img;
	private int scene;
	private int select;
	private int fc;
	private bool keyOff;
	private bool on_escape;
	private float escape_a;
	private HomeSubBase homesub;
	private bool homesub_on;

	private int scroll_c;
	/// <summary>
	/// Number of frames one scroll takes; every per-frame step in scroll is an integer division by
	/// it.
	/// </summary>
	private int scroll_frame  = Etc.getFrameIncrement(4);

	/// <summary>
	/// Scale of the two edge icons: int(32*0.6) gives 19 px, which scroll and drawNormal use to
	/// place them.
	/// </summary>
	private float bai = 0.6f;
	private bool on_left;
	private bool on_right;

	private bool inout_end;
	private int inout_c;

	/// <summary>
	/// Five slots of five values: [0] the menu id shown, [1] x offset, [2] y offset, [3] and [4]
	/// scale offsets in hundredths. Slot 2 sits under the cursor.
	/// </summary>
	private int [][] icons = Etc.newInt(5,5);
	private int [] menuID = { 0,1,2,3,4 };
	private string [] menuName = { 
		"道具",
		"ステータス",
		"図鑑",
		"調達",
		"脱出",
		};

	//メッセージ 
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Doja3_work tDw = new tips_Doja3_work();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	private tips_txt_load ttl = new tips_txt_load();

	public Menu(Graphics g,EvteDor.MySound s,GameData gd,Dangeon d,Keys k)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.d = d;
		this.k = k;

		string [] name = { 
			"icon",
			"icon_win",
			"icon_c",
			};
		img = new Image[name.Length];
		for(int a=0; a<name.Length; a++) {
			img[a] = tDd.load_image("img/dangeon/menu_"+name[a]+".gif");
		}
		
		// Puts menuID[a] in slot (a+2) mod 5, so with select 0 the first entry lands in the cursor
		// slot; for example a=3 gives 5-5=0, so slot 0 shows menuID[3].
		for(int a=0; a<icons.Length; a++) {
			int id = 2 + a;if(id>=icons.Length) id -=icons.Length;
			icons[id][0] = menuID[a];
		}
		
	}

	public bool isHomeSubNow() {
		return homesub_on;
	}


	public void draw()
	{
		if(on) {

			if(homesub_on) {
				if(select == 0) {
					((MenuItem)homesub).exe();
					if(((MenuItem)homesub).isEnd()) homesub_on = false;
				}
				else if(select == 1) {
					((MenuStatus)homesub).exe();
					if(((MenuStatus)homesub).isEnd()) homesub_on = false;
				}
				else if(select == 2) {
					((MenuBook)homesub).exe();
					if(((MenuBook)homesub).isEnd()) homesub_on = false;
				}
				else if(select == 3) {
					((MenuSupply)homesub).exe();
					if(((MenuSupply)homesub).isEnd()) homesub_on = false;
				}
				// A sub-screen that closes with gd.useItem set skips the ring and goes straight to
				// the slide-out.
				if(!homesub_on && gd.useItem != null) {
					scene = 5;
				}
				return;
			}


			if(scene == 0) {
				scene++;
				d.buttle_fadein();
			}
			else if(scene == 1) {
				if(d.is_buttle_fadeEnd()) scene++;
			}
			else if(scene == 2) {
				// drawInOutEnd also resets the offsets, so scene 4 starts from the rest layout.
				if(drawInOutEnd()) scene = 4;
			}
			else if(scene == 3) {
			}
			else if(scene == 4) {
				// keyOff is set by left and right and cleared only when scroll finishes, so keys
				// are ignored mid-scroll.
				if(!keyOff) {
					if(k.SOFT1() || k.num1()) {
						s.se(1);
						scene = 5;
					}
					else if(k.Select()) {
						s.se(0);
						if(select == 0) {
							homesub = new MenuItem(g,s,gd,k);
							homesub_on = true;
						}
						if(select == 1) {
							homesub = new MenuStatus(g,s,gd,k);
							homesub_on = true;
						}
						if(select == 2) {
							homesub = new MenuBook(g,s,gd,k);
							homesub_on = true;
						}
						if(select == 3) {
							homesub = new MenuSupply(g,s,gd,k);
							homesub_on = true;
						}

						
						// Returning skips this frame's drawing; from the next frame the sub-screen
						// gets the frames.
						if(homesub_on) return;

						

						if(select == 4) scene = 100;
					}
					else if(k.Left()) {
						s.se(2);
						left();
					}
					else if(k.Right()) {
						s.se(2);
						right();
					}
				}

				if(on_left) {
					scroll(0);
				}
				else if(on_right) {
					scroll(1);
				}
				
			}
			else if(scene == 5) {
				if(drawInOutEnd()) scene = 99;
			}
			else if(scene == 6) {
			}
			else if(scene == 99) {
				d.buttle_fadeout();
				end();

			}
			else if(scene == 100) {
				on_escape = true;
				scene++;
			}
			else if(scene == 101) {
				// escape_a grows by 0.1 each frame in the overlay below, so the screen is fully
				// black after about ten frames.
				if(escape_a >= 1) {
					d.sn.nextSene = Sene.HOME;
					end();
					
				}
			}

			// Drawing runs after the state update, so a scene change shows its new layout in the
			// same frame.
			if(scene == 2) {
				drawInOut(0);
			}
			else if(scene == 4) {
				drawNormal();
			}
			else if(scene == 5) {
				drawInOut(1);
			}

			if(on_escape) {
				tDd.setColor(g,0,0,0,escape_a);
				tDd.fillRect(g,0,0,240,240);
				escape_a += 0.1f;
			}

			fc++;
		}
	}
	
	
	public void start()
	{
		on = true;
		d.stop = true;
	}
	public bool isEnd()
	{
		return !on;
	}

	private void end()
	{
		on = false;
		scene = 0;
		d.stop = false;
		d.setSoftLabel();
	}

	private void left() {
		keyOff = true;
		on_left = true;
	}
	private void right() {
		keyOff = true;
		on_right = true;
	}

	/// <summary>
	/// muki 0 comes from the left key and 1 from the right; mk turns it into +1 or -1. The slot
	/// leaving one edge crosses to the other, its neighbour shrinks into the edge spot, the
	/// opposite edge slot grows and moves inward, and the middle slots shift 32 px in total. If
	/// scroll_frame is 4, the crossing slot moves (108-7)/4 = 25 px a frame.
	/// </summary>
	private void scroll(int muki)
	{
		int [] mk = {1,-1};
		for(int a=0; a<icons.Length; a++) {
			if((muki == 0 && a == 0) ||(muki == 1 && a == icons.Length-1)) {
				icons[a][1] += (108 - ((int)(32*bai) - 12))/scroll_frame*mk[muki];
			}
			else if((muki == 0 && a == 1) ||(muki == 1 && a == icons.Length-2)) {
				int step;
				if(muki == 0) {
					step = 12/scroll_frame*mk[muki];
					// When the division truncates to 0 (scroll_frame above 12), a step of 1 keeps
					// the slot moving.
					if(step == 0) step = 1*mk[muki];
					
				}
				else {
					step = (int)(32 - (32*bai - 19))/scroll_frame*mk[muki];
					if(step == 0) step = 1*mk[muki];
				}

				icons[a][1] -= step;
				step = (32-(int)(32*bai))/2/scroll_frame;
				if(step == 0) step = 1;
				icons[a][2] += step;
				icons[a][3] -= (int)((1-bai)*100)/scroll_frame;
				icons[a][4] -= (int)((1-bai)*100)/scroll_frame;
			}
			else if((muki == 0 && a == icons.Length-1) ||(muki == 1 && a == 0)) {
				int step;
				step = 12/scroll_frame*mk[muki];
				if(step == 0) step = 1*mk[muki];

				icons[a][1] -=step;
				step = (32-(int)(32*bai))/2/scroll_frame;
				if(step == 0) step = 1;
				icons[a][2] -= step;
				icons[a][3] += (int)((1-bai)*100)/scroll_frame;
				icons[a][4] += (int)((1-bai)*100)/scroll_frame;
			}
			else {
				icons[a][1] -= 32/scroll_frame*mk[muki];
			}
		}
		scroll_c ++;
		// After scroll_frame frames select wraps within 0–4, all offsets are zeroed and slot a is
		// refilled with menuID[(select+a-2) mod 5]; with select 0, slot 0 gets index -2+5 = 3, the
		// same as the constructor.
		if(scroll_c == scroll_frame) {
			scroll_c = 0;
			on_left = false;
			on_right = false;
			
			select += 1*mk[muki];
			if(select < 0) select = icons.Length-1;
			else if(select >= icons.Length) select = 0;

			for(int a=0; a<icons.Length; a++) {
				for(int b=1; b<icons[0].Length; b++) {
					icons[a][b] = 0;
				}
			}
			for(int a=0; a<icons.Length; a++) {
				int id = select + a-2;if(id >= icons.Length) id -= icons.Length;
				else if(id < 0) id = icons.Length + id;
				icons[a][0] = menuID[id];
			}

			keyOff = false;
		}
		
	}

	/// <summary>
	/// Slots 0 and 4 are drawn at scale bai on the two edges and slots 1–3 at full size 32 px
	/// apart, with each slot's scroll offsets added. The cursor toggles between two cells every 5
	/// frames, and the name is centred assuming 12 px per character.
	/// </summary>
	private void drawNormal()
	{
		int x = 40;
		int y = 79;
		for(int a=0; a<icons.Length-1; a++) {
			if(a == 0) {
				tDd.drawScaledImage(g,img[0],x+32-12+icons[a][1],
				y+(int)((32-32*bai)/2)+icons[a][2],
				bai + icons[a][3]/100f,
				bai + icons[a][4]/100f,
				0+32*icons[0][0],0,32,32);
				tDd.drawScaledImage(g,img[0],x+128 - ((int)(32*bai) - 12) + icons[icons.Length-1][1],
				y+(int)((32-32*bai)/2)+icons[icons.Length-1][2],
				bai + icons[icons.Length-1][3]/100f,
				bai + icons[icons.Length-1][4]/100f,
				0+32*icons[icons.Length-1][0],0,32,32);
			}
			else {
				tDd.drawScaledImage(g,img[0],x+32*a+icons[a][1],
				y+icons[a][2],
				1f + icons[a][3]/100f,
				1f + icons[a][4]/100f,
				0+32*icons[a][0],0,32,32);
			}
		}
		
		int ox;
		if(fc%10 < 5)	ox = 0;
		else 			ox = 1;
		tDd.drawImage(g,img[2],x+64,y,0+32*ox,0,32,32);


		
		
		tDd.drawImage(g,img[1],(240-img[1].getWidth())/2,64);

		tDd.setColor(g,255,255,255);
		tDd.drawString(g,menuName[select],(240-12*menuName[select].Length)/2,64+12);
	}

	/// <summary>
	/// Mode 0 starts slot a once inout_c reaches a*3 and moves it 2 px a frame until its offset
	/// reaches -6, so from x=46 it ends at 40, the drawNormal x. It ends when the last slot
	/// arrives. Mode 1 runs in reverse order, moving out to +6 and hiding each slot once it gets
	/// there, and ends with slot 0, which starts last.
	/// </summary>
	private void drawInOut(int mode)
	{
		
		if(mode == 0) {
			for(int a=0; a<icons.Length; a++) {
				if(inout_c >= a*3) {
					if(icons[a][1] > -6) icons[a][1] -= 2;
					else if (a == icons.Length-1) {
						inout_end = true;
					}
				}
			}
		}
		else if(mode == 1) {
			for(int a=0; a<icons.Length; a++) {
				if(inout_c >= (icons.Length-1-a)*3) {
					if(icons[a][1] < 6) icons[a][1] += 2;
					else if(a == 0) {
						inout_end = true;
					}
				}
			}
		}
		int x = 0;
		if(mode == 0) x = 46;
		else if(mode == 1) x = 40;
		int y = 79;
		for(int a=0; a<icons.Length; a++) {
			if(mode == 0 && inout_c >= a*3) {
				tDd.drawImage(g,img[0],x+32*a+icons[a][1],y,0+32*icons[a][0],0,32,32);
			}
			else if(mode == 1 && icons[a][1] < 6) {
				tDd.drawImage(g,img[0],x+32*a+icons[a][1],y,0+32*icons[a][0],0,32,32);
			}
		}
		

		inout_c += Etc.getFrameIncrement();
		
	}

	/// <summary>
	/// Consumes the end flag and clears the offsets and counter, so the next slide starts from
	/// zero.
	/// </summary>
	private bool drawInOutEnd()
	{
		if(inout_end) {
			inout_end = false;
			for(int a=0; a<icons.Length; a++) {
				icons[a][1] = 0;
			}
			inout_c = 0;
			return true;
		}
		
		return false;
	}

}

/// <summary>
/// The book's top screen: three categories side by side, each with an icon and a completion
/// percentage. Left and right move the selection, and Select opens that category's screen, which
/// then receives every frame until it ends.
/// </summary>
public class MenuBook : HomeSubBase {

	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;

	private Image []img;
	private int fc;
	private bool on = true;
	private int select;
	private int selectY;

	private HomeSubBase homesub;
	private bool homesub_on;
	
	
	//メッセージ 
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	public MenuBook(Graphics g,EvteDor.MySound s,GameData gd,Keys k) {
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;

		string [] name = { 
			"dangeon/menu/menu_window",
			"dangeon/menu/dic/menu_dic_icon",
			"dangeon/menu/dic/menu_dic_title",
			"dangeon/menu/dic/menu_dic_parcent",
			"select",
			"dangeon/num6x7",
		};
		img = new Image[name.Length];
		for (int a=0; a<name.Length; a++) {
			img[a] = tDd.load_image("img/"+name[a]+".gif");
		}

		tDw.setSoftLabel(commonCanvas.frame,"戻る","");
	}


	public void exe() 
	{
		if(!on) return;

		if(homesub_on) {
			if(select == 0) {
				((MenuBookItem)homesub).exe();
				if(((MenuBookItem)homesub).isEnd()) homesub_on = false;
			}
			else if(select == 1) {
				((MenuBookEnemy)homesub).exe();
				if(((MenuBookEnemy)homesub).isEnd()) homesub_on = false;
			}
			else if(select == 2) {
				((MenuBookAlchemy)homesub).exe();
				if(((MenuBookAlchemy)homesub).isEnd()) homesub_on = false;
			}
			return;
		}

		key();
		task();
		draw();

		fc++;
		tCw.sleepWait(0);
	}

	private void end() {
		tDw.setSoftLabel(commonCanvas.frame,"閉じる","");
		on = false;
	}
	public bool isEnd() {
		return !on;
	}


	#region "key"
	private void key()
	{
		if(k.SOFT1() || k.num1()) {
			end();
		}
		
		// The return skips the left and right checks for the frame that opened a sub-screen.
		if(k.Select()) {
			s.se(0);
			if(select == 0) homesub = new MenuBookItem(g,s,gd,k);
			else if(select == 1) homesub = new MenuBookEnemy(g,s,gd,k);
			else if(select == 2) homesub = new MenuBookAlchemy(g,s,gd,k);
			homesub_on = true;
			return;
		}
		else if(k.Right()) {
			s.se(2);
			select ++;
			if(select >= 3) select = 0;
		}
		else if(k.Left()) {
			s.se(2);
			select --;
			if(select < 0) select = 2;
		}
	}
	#endregion
	
	#region "task"
	private void task()
	{
		
	}
	#endregion

	#region "draw"
	
	public void draw()
	{
		tDd.drawImage(g,img[0],0,0);

		tDd.setColor(g,255,255,255);
		tDd.drawString(g,"図鑑",108,17);

		for(int a=0; a<3; a++) {
			int x = 70;
			// Centres three 70 px columns on the 240 px screen: dx is 50, 120 and 190.
			int dx = (240-x*3)/2 + x/2 + a*x;
			int dy = 60;
			// The icon image is cut into three equal-width frames, and column a shows frame a.
			tDd.drawImage(g,img[1],dx - img[1].getWidth()/3/2,dy,0+img[1].getWidth()/3*a,0,img[1].getWidth()/3,img[1].getHeight());
			
			// par is the integer percentage of both halves together, 0 while they hold nothing; for
			// example {3,10,1,4} gives 4*100/14 = 28, drawn as three digits.
			int par = 0;
			if(a == 0) {
				if(gd.bookItemC[1]+gd.bookItemC[3] > 0) par = (gd.bookItemC[0]+gd.bookItemC[2]) * 100/(gd.bookItemC[1]+gd.bookItemC[3]);
			}
			if(a == 1) {
				if(gd.bookEnemyC[1]+gd.bookEnemyC[3] > 0) par = (gd.bookEnemyC[0]+gd.bookEnemyC[2]) * 100/(gd.bookEnemyC[1]+gd.bookEnemyC[3]);
			}
			if(a == 2) {
				if(gd.bookAlchemyC[1]+gd.bookAlchemyC[3] > 0) par = (gd.bookAlchemyC[0]+gd.bookAlchemyC[2]) * 100/(gd.bookAlchemyC[1]+gd.bookAlchemyC[3]);
			}
			tDd.drawImageNumSpace(g,img[5],par,dx-12,dy+img[1].getHeight()+2,3);
			tDd.drawImage(g,img[3],dx-12+18,dy+img[1].getHeight()+2);

			tDd.drawImage(g,img[2],dx - img[2].getWidth()/2,dy+img[1].getHeight()+2 + 7 + 2);
			
			
			string [] kmk = { "道具","魔物","錬金" };
			tDd.setColor(g,255,255,255);
			tDd.drawString(g,kmk[a],dx-kmk[a].Length*12/2,dy+img[1].getHeight()+2 + 7 + 2 + 12 + 2);

			
			if(select == a) {
				// selectY advances every 4 frames and wraps at 3, so the marker bobs 0–2 px.
				if(fc%4==0) selectY ++;
				if(selectY >= 3) selectY =0;
				tDd.drawImage(g,img[4],dx-img[4].getWidth()/2,dy-img[4].getHeight()-1+selectY);
			}
		}
		
		tDd.unlock(g);
	}
	#endregion
}
