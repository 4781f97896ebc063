/*
 * Runs the title screen: a menu for a new game, continuing, and a web link, drawn over a scrolling
 * map. exe runs once per frame and moves through scene values: 0 is the menu, 1 shows an overwrite
 * warning, and 2 asks yes or no. The dialog is a small state machine (info, drawInfo, checkInfo)
 * that animates a band open, takes input, closes, and then reports one result. New game and
 * continue set flags in gd and switch to the home scene; the exit soft key works only on Android
 * and desktop players.
 */
using System;

public class Title : commonMain {
	private int fc = 0;
	
	private int scene = 0;
	
	private Image img_logo;
	private Image img_window;
	private Image img_select;
	/// <summary>
	/// Index into menu. It starts on the second entry when a save exists.
	/// </summary>
	private int select;
	private int selectY;
	private String[] menu;
	
	private Image img_front;
	private ScrollMap smap;
	/// <summary>
	/// Seconds of real time before the map fades in.
	/// </summary>
	private float smap_fade_c = 3.0f;
	private bool smap_fade_ok = false;
	
	private Hukidashi hukidashi;
	
	private My.GameData mgd;
	
	public Title(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, EvteDor.MySound so, Frame f)
		:base(s, gr, k, cv, gd, so, f) {
		mgd = UnityEngine.GameObject.Find("GameData").GetComponent<My.GameData>();
		// 終了機能
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
		    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer) {
			tDw.setSoftLabel(f, "終了", "");
		} else {
			tDw.setSoftLabel(f, "", "");
		}

		
		img_select = tDd.load_image("img/select.gif");
		
		menu = new String[3];
		menu[0] = "はじめから";
		menu[1] = "つづきから";
		menu[2] = "QUALARIA";
		
		if (gd.saveari == 1) {
			select = 1;
		}
		
		so.bgm("title.mp3");
		
		img_logo = tDd.load_image("img/title/titlelogo.png");
		img_window = tDd.load_image("img/title/window.png");
		img_front = tDd.load_image("img/title/map/front1.gif");
		
		smap = new ScrollMap(g, tDd);
		
		hukidashi = new Hukidashi(mgd, new MyWork(), tDd, g);
	}

	public void exe() {
		int i;
		
		// 終了
		if (keys.SOFT1()) {
			// Exits only on the platforms where the exit label was shown.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android ||
			    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
			    UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer) {
				keys.reset();
				sn.nextSene = sn.END;
				return;
			}
		}

		if (scene == 0) {
			if (keys.Select()) {
				so.se(0);
				
				// With an existing save, a new game goes through the warning and the yes/no dialog
				// first; without a save it starts at once.
				if (select == 0) {
					if (gd.saveari == 1) {
						scene = 1;
						info("今あるセーブデータは消えます！");
					} else {
						newgame();
						return;
					}
				} else if (select == 1) {
					// Continue does nothing when there is no save.
					if (gd.saveari == 1) {
						gd.tudukikara = true;
						mgd.sd.playnum++;
						keys.reset();
						sn.nextSene = Sene.HOME;
						return;
					}
				} else if (select == 2) {
					tips_Doja3_http a = new tips_Doja3_http();
					if (MyWork.isPhone()) {
						a.browser("https://studio.example/m/");
					} else {
						a.browser("https://studio.example");
					}
				}
			}
			// Up and Down wrap around the three entries.
			if (keys.Up()) {
				so.se(2);
				
				select--;
				if (select < 0) {
					select = menu.Length - 1;
				}
			} else if (keys.Down()) {
				so.se(2);
				
				select++;
				if (select == menu.Length) {
					select = 0;
				}
			}
		} else if (scene == 2) {
			// Result 0 (yes) starts the game. 1 (no) or 2 (cancelled with Up or Down) returns to
			// the menu. -1 means the dialog is still open.
			int result = checkInfo();
			
			if (result == 0) {
				newgame();
				return;
			} else if (result > 0) {
				scene = 0;
			}
		}
		
		// This runs after the scene 0 block, so on the frame the warning opens checkInfo still
		// returns -1. Once the warning is dismissed, the yes/no options open.
		if (scene == 1) {
			if(checkInfo() >= 0) {
				info(new String[]{"はい", "いいえ"});
				scene++;
			}
		}

		// Starts the map fade-in once, after 3 seconds.
		if (!smap_fade_ok) {
			smap_fade_c -= UnityEngine.Time.deltaTime;
			if (smap_fade_c <= 0) {
				smap.fadein();
				smap_fade_ok = true;
			}
		}
		smap.draw();
		
		hukidashi.draw();
		
		
		// The same front image is drawn mirrored at the left edge and unmirrored at the right.
		tDd.flipX(g);
		tDd.drawImage(g, img_front, 0, 0);
		tDd.flipReset(g);
		
		tDd.drawImage(g, img_front, 240 - img_front.getWidth(), 0);
		
		tDd.drawImage(g, img_logo, (240 - img_logo.getWidth()) / 2, 5);
		
		
		tDd.drawImage(g, img_window, (240 - img_window.getWidth()) / 2, 185);
		
		tDd.setColor(g, 255, 255, 255);
		for (i = 0; i < menu.Length; i++) {
			tDd.drawString(g, menu[i], (240 - tCw.length2(menu[i]) * 6) / 2, 200 + i * 12);
		}
		
		// selectY cycles through 0, 1, 2, one step every 3 frames, so the cursor bobs.
		if (fc % 3 == 0) {
			selectY++;
		}
		if (selectY == 3) {
			selectY = 0;
		}
		
		// The cursor sits just left of the selected entry's centred text.
		tDd.drawImage(g, img_select, (240 - tCw.length2(menu[select]) * 6) / 2 - img_select.getWidth(), 200 - img_select.getHeight() + select * 12 + selectY);
		
		tDd.setColor(g, 0, 0, 0, 0.5F);
		tDd.fillRect(g, 0, 228, 240, 20);
		
		tDd.setColor(g, 140, 210, 255);
		tDd.drawString(g, "c2013 2016 QUALARIA", 72, 239);
		
		drawInfo();
		
		cVD.draw();
		
		tDd.unlock(g);
		tCw.sleepWait(0);
		
		fc++;
	}
	
	private void newgame() {
		gd.hajimekara = true;
		mgd.sd.playnum++;
		keys.reset();
		sn.nextSene = Sene.HOME;
	}

	
	// ---*&表示用メソッド*&---
	private void info(String[] str) {
		// Opens the dialog with the second option highlighted and clears any pending result.
		info_c = 0;
		info_mes = str;
		info_s = 1;
		info_select = 1;
		info_selectEnd = -1;
	}
	
	private void info(String str) {
		info(new String[]{str});
	}
	
	/// <summary>
	/// Returns the result once, then resets it to -1.
	/// </summary>
	private int checkInfo() {
		int num = info_selectEnd;
		if (info_selectEnd >= 0) {
			info_selectEnd = -1;
		}
		
		return num;
	}
	
	// 表示・情報ウィンドウ【alpha1】
	private int info_c = 0;
	/// <summary>
	/// info_s: 0 hidden, 1 opening, 2 shown and waiting for input, 3 closing. info_c counts frames
	/// while opening and closing.
	/// </summary>
	private int info_s = 0;
	private String[] info_mes = new String[]{""};
	
	private int info_select = 1;
	/// <summary>
	/// -1 means no result. Otherwise it holds the chosen index, or the option count when cancelled.
	/// </summary>
	private int info_selectEnd = -1;
	
	private void drawInfo() {
		// ウィンドウ表示
		if (info_s > 0) {
			int wh = 0;
			String[] str = new String[]{""};
			
			// Band height is 0, 3, 6 over three frames, then 0 for one frame as the state switches
			// to 2 (info_c becomes -1, then 0).
			if (info_s == 1) {
				if (info_c < 3) {
					wh = 0 + 3 * info_c;
				} else {
					info_s++;
					info_c = -1;
				}
				info_c++;
			} else if (info_s == 2) {
				wh = 14;
				str = info_mes;
				
				
				// A single message closes on Select only, with no sound.
				if (str.Length == 1) {
					if (keys.Select()) {
						info_c = 0;
						info_s++;
					}
				} else {
					if (keys.Select()) {
						so.se(0);
						info_s = 3;
					} else if (keys.Left()) {
						so.se(2);
						
						info_select--;
						if (info_select < 0) {
							info_select = info_mes.Length - 1;
						}
					} else if (keys.Right()) {
						so.se(2);

						info_select++;
						if (info_select >= info_mes.Length) {
							info_select = 0;
						}
					} else if (keys.Up() || keys.Down()) {
						so.se(1);
						
						info_select = info_mes.Length;
						info_s = 3;
					}
				}
			} else if (info_s == 3) {
				// Height shrinks 12, 9, 6; the result is published on the fourth frame.
				if (info_c < 3) {
					wh = 12 - 3 * info_c;
				} else {
					info_s = 0;
					info_c = -1;
					info_selectEnd = info_select;
				}
				info_c++;
			}

			tDd.setColor(g, 70, 70, 70);
			// A band of height wh centred on y 120.
			tDd.fillRect(g, 0, 120 - wh/2, 240, wh);
		
			int jump = 0;
			for (int i = 0; i < str.Length; i++) {
				if (i == info_select || str.Length==1) {
					tDd.setColor(g, 255, 255, 255);
				} else {
					tDd.setColor(g, 150, 150, 150);
				}
				
				// The first option is at x 10, and each next one at the previous x plus that
				// option's Length times 12 plus 10. After a two-character option the next starts
				// at x 44.
				if (i == 0) {
					jump = 10;
				} else if (i > 0) {
					jump += (str[i-1].Length) * 12 + 10;
				}
				
				tDd.drawString(g, str[i], jump, 125);
			}
		}
	}
}
