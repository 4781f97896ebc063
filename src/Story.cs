/*
 * Plays a story script one command at a time and draws the scene on every frame. exe runs once per
 * frame: it loads the script named by gd.storyID, runs commands until it meets one that takes
 * time, then waits in scene 2 until that command has finished. When the script is done it hands
 * control to the dungeon or home scene. Message lines are queued in mesV and consumed by drawMes,
 * whose own state machine opens the window, types the text and closes it. Scene 2 watches that
 * state and the characters' wait flags to know when to resume, and the skip soft key jumps
 * straight to the exit.
 */
using System;

public class Story : commonMain {
	private int fc = 0;
	
	private int scene = 0;
	
	/// <summary>
	/// data holds the script lines and pos is the index of the next line to run.
	/// </summary>
	private String[] data;
	private int pos = 0;
	
	/// <summary>
	/// Up to ten characters, stored in the order they were added; scC is the next free slot.
	/// </summary>
	private StoryChara[] sc = new StoryChara[10];
	private int scC = 0;
	/// <summary>
	/// blinkC is the flash frame counter (0 when idle) and blinkA is the alpha of the white
	/// overlay.
	/// </summary>
	private int blinkC = 0;
	private float blinkA = 0.0f;
	
	private tips_txt_load ttl = new tips_txt_load();
	
	/// <summary>
	/// Window, speech tail and page arrow, in the same order as the filename array. mesKuti is the
	/// speaker's position index; 0 means no tail is drawn.
	/// </summary>
	private Image[] img_mes;
	private int mesKuti = 0;
	
	/// <summary>
	/// mesV is a FIFO of lines still to show; mesStock holds the up to three lines of the current
	/// page, and mesP holds the part typed so far.
	/// </summary>
	private Vector mesV = new Vector();
	private String[] mesStock = new String[3];
	private String[] mesP = new String[3];
	private bool on_mes = false;
	/// <summary>
	/// Typing cursor: the row and character within mesStock.
	/// </summary>
	private int mesRow;
	private int mesPos;
	private bool on_qualaria = false;
	private bool on_pic = false;
	private Image img_pic;
	private bool keywait = false;
	/// <summary>
	/// drawMes state: 0 idle, 1 opening, 3 load page, 4 typing, 5 wait for key, 6 closing, 8 reset;
	/// 2 and 7 do nothing. mesWinH is the window scale from 0 to 1.
	/// </summary>
	private int mesS = 0;
	private float mesWinH;
	
	private Image img_backshadow;
	private StoryBack sback;
	
	public Story(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, EvteDor.MySound so, Frame f)
		: base(s, gr, k, cv, gd, so, f) {
		tDw.setSoftLabel(f, "", "ｽｷｯﾌﾟ");
		
		String[] filename = new String[]{"window", "kuti", "okuri"};
		img_mes = new Image[filename.Length];
		for (int i = 0; i < img_mes.Length; i++) {
			img_mes[i] = tDd.load_image("img/story/" + filename[i] + ".gif");
		}
		
		img_backshadow = tDd.load_image("img/story/back/story_shadow.png");
		sback = new StoryBack(g, tDd);
		
		so.bgm("story.mld");
	}
	
	public void exe() {
		int i;
		String str = "";
		
		// Checked first so the exit branch below runs in this same frame, before anything is
		// drawn.
		if (keys.SOFT2()) {
			so.se(1);
			
			scene = 99;
		}
		
		if (scene == 0) {
			// Scene 0 runs only once and loads the whole script, split into lines.
			str = ttl.load_txt("data/story/s" + gd.storyID + ".dat");
			data = tCw.split(str, "\r\n");
			
			scene++;
		}
		if (scene == 1) {
			// Several commands can run in one frame: setup commands fall through to the next line,
			// and commands that take time set scene 2 and break. Reaching the end of the script
			// exits.
			while (true) {
				if (pos >= data.Length) {
					scene = 99;
					break;
				}
				
				// Each line has the form command:arg,arg. Without a colon b stays null, so only
				// commands that read no argument can appear that way. Unknown command names are
				// skipped.
				String[] a = tCw.split(data[pos], ":");
				// エラーはねる
				String[] b = null;
				if (a.Length > 1) {
					b = tCw.split(a[1], ",");
				}
				
				// pos moves forward before the command runs, so a blocking command is not run
				// again when scene 1 resumes.
				pos++;
				
				a[0] = a[0].Trim();
				
				if (a[0].Equals("chara")) {		// キャラクター
					// Arguments are the name, then a position keyword that StoryChara turns into
					// x.
					sc[scC] = new StoryChara(g, b[0], b[1]);
					scC++;
					
				} else if (a[0].Equals("mes")) {
					StoryChara c = this.getChara(b[0]);
					if (c != null) {
						// The speaker's slot index, taken from its current x, picks the tail
						// position in drawMes.
						mesKuti = c.getPosIndex();
					} else {
						mesKuti = 0;
					}
					
					// The text is cut into lines of 17 characters: 40 characters are queued as 17,
					// 17 and 6. i stays 0, so each cut starts at the front of the remainder.
					i = 0;
					str = b[1];
					while (true) {
						if (str.Length > 17) {
							this.mes(ExtentionMethod.substring(str, i, i + 17));
							str = ExtentionMethod.substring(str, i + 17);
						} else {
							this.mes(str);
							break;
						}
					}
					
					// on_mes tells scene 2 to wait until the message window has closed again.
					on_mes = true;
					scene = 2;
					break;
				} else if (a[0].Equals("move")) {
					StoryChara c = this.getChara(b[0]);
					c.move(b[1]);
					scene = 2;
					break;
				} else if (a[0].Equals("jump")) {
					StoryChara c = this.getChara(b[0]);
					c.jump();
					scene = 2;
					break;
				} else if (a[0].Equals("face")) {
					StoryChara c = this.getChara(b[0]);
					// The face changes immediately, with no wait; the argument is a numeric image
					// id.
					c.setImage(tCw.parse(b[1]));
				} else if (a[0].Equals("blink")) {
					blinkC = 1;
					scene = 2;
					break;
				} else if (a[0].Equals("keywait")) {
					keywait = true;
					scene = 2;
					break;
				} else if (a[0].Equals("pic")) {
					// The previous picture is disposed before it is replaced. It stays on screen
					// until picoff.
					if (img_pic != null) {
						img_pic.dispose();
						img_pic = null;
					}
					img_pic = tDd.load_image("img/story/" + b[0] + ".gif");
					on_pic = true;
				} else if (a[0].Equals("picoff")) {
					on_pic = false;
				} else if (a[0].Equals("qualaria")) {
					// Turns on the credits overlay; no command turns it back off.
					on_qualaria = true;
				} else if (a[0].Equals("bgm")) {
					so.bgm(b[0] + ".mld");
				}
			}
		}
		
		if (scene == 2) {
			// Scene 2 checks in this order: key wait, message, flash, then the characters.
			if (keywait) {
				if (keys.Select()) {
					so.se(0);
					
					keywait = false;
					scene = 1;
				}
			} else if (on_mes) {
				// Both conditions must hold: drawMes is back at idle and the queue is empty, so
				// the last page has been shown and the window has closed.
				if (mesS == 0 && mesV.size() == 0) {
					on_mes = false;
					scene = 1;
				}
			} else if (blinkC > 0) {
				if (blinkC == 0) {
					scene = 1;
				}
			} else {
				// wait flags are cleared inside StoryChara.draw later in the frame, so the story
				// resumes on the next frame at the earliest.
				bool waiting = false;
				for (i = 0; i < sc.Length; i++) {
					if (sc[i] != null) {
						if (sc[i].wait) {
							waiting = true;
						}
					}
				}
				if (!waiting) {
					scene = 1;
				}
			}
		}
		
		if (scene == 99) {
			// storyToDangeon is cleared here so a later story goes home. The return skips drawing.
			if (gd.storyToDangeon) {
				gd.storyToDangeon = false;
				sn.nextSene = Sene.DANGEON;
				return;
			} else {
				sn.nextSene = Sene.HOME;
				return;
			}
		}
		

		// Layers are drawn back to front: background, shadow, picture, credits, characters,
		// message window, flash.
		sback.draw(g, tDd);
		tDd.drawImage(g,img_backshadow, 0, 0);
		
		if (on_pic) {
			tDd.drawImage(g, img_pic, 0, 0);
		}
		
		if (on_qualaria) {
			tDd.setColor(g, 120, 140, 255);
			
			str = "-サウンド（BGM全部・SE大部分）-";
			// Centred on the 240-pixel width, counting 6 pixels per length2 unit.
			tDd.drawString(g, str, (240 - (tCw.length2(str) * 6)) / 2, 35);
			
			tDd.setColor(g, 255, 255, 255);
		
			tDd.drawString(g, "Sound Site A　様から拝借", 12, 50);
			tDd.drawString(g, "http://sound-a.example/", 12, 62);
			
			tDd.drawString(g, "Sound Site B　様から拝借", 12, 85);
			tDd.drawString(g, "http://sound-b.example/", 12, 97);
			
			tDd.drawString(g, "Sound Site C　様から拝借", 12, 120);
			tDd.drawString(g, "http://sound-c.example/", 12, 132);
			
			tDd.drawString(g, "Sound Site D　様から拝借", 12, 155);
			tDd.drawString(g, "http://sound-d.example/", 12, 167);
			
			tDd.setColor(g, 120, 140, 255);
			tDd.drawString(g, "-製作-", 102, 182);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "QUALARIA", 105, 194);
		}
		
		for (i = 0; i < sc.Length; i++) {
			if (sc[i] != null) {
				sc[i].draw();
			}
		}
		
		this.drawMes();
		
		// With a frame increment of 1, alpha rises by 0.1 per frame while blinkC is under 10 (to
		// about 0.9), then falls by 0.1 per frame. At 0.1 or less blinkC becomes minus the frame
		// increment, so the increment below brings it back to 0.
		if (blinkC > 0) {
			if (blinkC < 10) {
				blinkA += 0.1F;
			} else {
				blinkA -= 0.1F;
				if (blinkA <= 0.1F) {
					blinkC = -Etc.getFrameIncrement();
				}
			}
			
			tDd.setColor(g, 255, 255, 255, blinkA);
			tDd.fillRect(g, 0, 0, 240, 240);
			
			blinkC += Etc.getFrameIncrement();
		}
		
		tCw.sleepWait(0);
		
		cVD.draw();
		
		tDd.unlock(g);
		// フレーム進める
		fc += Etc.getFrameIncrement();
	}
	
	/// <summary>
	/// Returns the first filled slot whose name matches, or null when there is none.
	/// </summary>
	private StoryChara getChara(String name) {
		for (int i = 0; i < sc.Length; i++) {
			if (sc[i] != null) {
				if (sc[i].name.Equals(name)) {
					return sc[i];
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Appends the lines to the end of the queue in order; drawMes picks them up on its next idle
	/// check.
	/// </summary>
	private void mes(String[] str) {
		for (int i = 0; i < str.Length; i++) {
			mesV.addElement(str[i]);
		}
	}
	
	private void mes(String str) {
		mes(new String[]{str});
	}
	
	/// <summary>
	/// Called once per frame: it first advances the window state, then draws the window, tail, text
	/// and arrow for that state.
	/// </summary>
	private void drawMes() {
		int i;
		
		if (mesS == 0) {
			if (mesV.size() > 0) {
				mesS++;
			}
		} else if (mesS == 1) {
			// Grows by 0.2 per frame increment, so it is full after 5 frames from 0, then goes
			// straight to state 3.
			mesWinH += 0.2F * Etc.getFrameIncrement();
			if (mesWinH >= 1.0F) {
				mesS = 3;
				mesWinH = 1.0F;
			}
		} else if (mesS == 2) {
		} else if (mesS == 3) {
			mesP[0] = "";
			mesP[1] = "";
			mesP[2] = "";
			mesStock[0] = "";
			mesStock[1] = "";
			mesStock[2] = "";
			
			// An empty queue at a page boundary closes the window.
			if (mesV.size() == 0) {
				mesS = 6;
			} else {
				// Takes up to three lines. Rows left unfilled stay empty, and an empty row ends
				// typing early.
				for (i = 0; i < 3; i++) {
					// サイドエフェクトで発生していたエラー
					if (mesV.size() > 0) {
						mesStock[i] = (String)(mesV.elementAt(0));
						mesV.removeElementAt(0);
					} else {
						break;
					}
				}
				mesS = 4;
				
				mesRow = 0;
				mesPos = 0;
			}
		} else if (mesS == 4) {
			// Select while typing shows the whole page at once.
			if (keys.Select()) {
				so.se(0);
				
				for (i = 0; i < 3; i++) {
					mesP[i] = mesStock[i];
				}
				mesS = 5;
			} else {
				// Types one character per frame increment, so skipped frames type several
				// characters at once.
				int steps = Etc.getFrameIncrement();
				while (steps > 0) {
					steps--;
					mesP[mesRow] = mesP[mesRow] + ExtentionMethod.substring(mesStock[mesRow], mesPos, mesPos + 1);
					mesPos++;
					
					if (mesPos >= mesStock[mesRow].Length) {
						mesRow++;
						mesPos = 0;
						// mesRow > 2 is tested first, so mesStock[3] is never read.
						if (mesRow > 2 || (mesStock[mesRow].Length) == 0) {
							mesS = 5;
							break;
						}
					}
				}
			}
		} else if (mesS == 5) {
			if (keys.Select()) {
				so.se(0);
				
				mesS = 3;
			}
		} else if (mesS == 6) {
			// Shrinks by a fixed 0.2 per call. State 8 then resets to idle on the next call.
			mesWinH -= 0.2f;
			if (mesWinH <= 0.2f) {
				mesS = 8;
			}
		} else if (mesS == 7) {
		} else if (mesS == 8) {
			mesS = 0;
		}

		// While under full size, the window is scaled about its centre.
		if (mesS >= 1 && mesS <= 7) {
			if (mesWinH < 1.0f) {
				tDd.drawScaledImageC(g, img_mes[0], 8 + img_mes[0].getWidth() / 2, 163 + img_mes[0].getHeight() / 2, mesWinH);
			} else {
				tDd.drawImage(g, img_mes[0], 8, 163);
			}
		}
		
		// The tail is shown only while a page is loaded, typing or waiting. mesKuti 1, 2 and 3
		// place it at x 39, at x 112, or right-aligned to 201.
		if (mesKuti > 0 && mesS >= 3 && mesS <= 5) {
			int[] mesKutiX = new int[]{39, 112, 201 - img_mes[1].getWidth()};
			tDd.drawImage(g, img_mes[1], mesKutiX[mesKuti-1], 154);
		}
		
		if (mesS >= 4 && mesS <= 5) {
			tDd.setColor(g, 255, 255, 255);
			for (i = 0; i < mesP.Length; i++) {
				tDd.drawString(g, mesP[i], 14, 179 + 12 * i);
			}
		}
		
		// The arrow image holds two frames side by side. fc % 6 < 3 picks the right half, so the
		// two frames alternate every 3 frames.
		if (mesS == 5) {
			int okuri_anime = 0;
			if (fc % 6 < 3) {
				okuri_anime = 1;
			}
			tDd.drawImage(g, img_mes[2], 222, 199, 0 + (okuri_anime * img_mes[2].getWidth() / 2), 0, img_mes[2].getWidth() / 2, img_mes[2].getHeight());
		}
	}
}
