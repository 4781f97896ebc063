/*
 * Holds one story character: its name, face image, screen x, and any move or jump in progress.
 * Story creates it from a script line, calls move, jump and setImage, and calls draw every frame.
 * draw advances the animation and keeps wait true until the animation finishes.
 */
using System;

public class StoryChara {
	/// <summary>
	/// pos holds the slot x coordinates; indexes 0 and 4 lie off screen. jumpY holds the height
	/// offset for each jump frame, peaking at 26.
	/// </summary>
	private static int[] pos = new int[]{-60, 20, 90, 160, 240};
	private static int[] jumpY = new int[]{10, 17, 22, 25, 26, 25, 22, 17, 10};
	
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Doja3_work tDw = new tips_Doja3_work();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
	
	public String name = "";
	private Graphics g;
	public bool wait = false;
	public int x;
	public Image img;
	
	private int toX;
	
	private int jumpC = 0;
	
	private int speed = 15;
	
	public StoryChara(Graphics g, String n, String p) {
		this.g = g;
		name = n;
		x = getPos(p);
		toX = x;
		setImage(1);
	}
	
	public void draw() {
		int y = 0;
		
		// jumpC runs from 1 to 9 and indexes jumpY; with a frame increment of 1 a jump lasts 9
		// frames.
		if (jumpC > 0) {
			wait = true;
			
			y = jumpY[jumpC - 1];
			jumpC += Etc.getFrameIncrement();
			if (jumpC > jumpY.Length) {
				jumpC = 0;
				
				wait = false;
			}
		}
		
		if (x != toX) {
			wait = true;
			
			if (x < toX) {
				// Moves 15 pixels per frame increment and snaps to toX. Going from 20 to 90 takes
				// 5 frames: 95 passes 90, so x snaps to 90.
				x += speed * Etc.getFrameIncrement();
				if (x >= toX) {
					x = toX;
					
					wait = false;
				}
			} else if (x > toX) {
				x -= speed * Etc.getFrameIncrement();
				if (x <= toX) {
					x = toX;
					
					wait = false;
				}
			}
		}
		
		// Drawn only while some of the image is inside the 240-pixel width, raised by the jump
		// offset from y 78.
		if (x > -img.getWidth() && x < 240) {
			tDd.drawImage(g, img, x, 78 - y);
		}
	}
	
	public void setImage(int id) {
		if (img != null) {
			img.dispose();
			img = null;
		}
		// The old face is disposed first. The file name is built from getFileName and the id.
		img = tDd.load_image("img/story/face_" + getFileName() + "_" + id + ".gif");
	}
	
	public void move(String p) {
		wait = x != getPos(p);
		
		toX = getPos(p);
	}
	
	public void jump() {
		wait = true;
		jumpC = 1;
	}
	
	/// <summary>
	/// Returns the slot index for the current x, or 0 when x lies between slots, for example during
	/// a move.
	/// </summary>
	public int getPosIndex() {
		for (int i = 0; i < pos.Length; i++) {
			if (x == pos[i]) {
				return i;
			}
		}
		
		return 0;
	}
	
	private int getPos(String p) {
		int i = 0;
		// The four position keywords map to indexes 1 to 4; any other text maps to 0, x -60.
		if (p.Equals("左")) {
			i = 1;
		} else if (p.Equals("中央")) {
			i = 2;
		} else if (p.Equals("右")) {
			i = 3;
		} else if (p.Equals("右右")) {
			i = 4;
		}
		return pos[i];
	}
	
	private String getFileName() {
		String str = "";
		// An unknown name gives an empty file stem.
		if (name.Equals("シロ")) {
			str = "shiro";
		} else if (name.Equals("ロク")) {
			str = "roku";
		} else if (name.Equals("ゼッド")) {
			str = "zed";
		} else if (name.Equals("ププ")) {
			str = "pupu";
		} else if (name.Equals("魔女")) {
			str = "majo";
		} else if (name.Equals("レスト")) {
			str = "rest";
		} else if (name.Equals("ルーア")) {
			str = "rua";
		}		
		return str;
	}
}
