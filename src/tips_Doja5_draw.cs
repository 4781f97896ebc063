/*
 * DoJa 5 drawing helper: adds numbers drawn from a strip of ten digit images, outlined text, and
 * fading an image in and out over a few frames once armed.
 */
using System;

public class tips_Doja5_draw : tips_Doja4_draw {

	// trueにするとfeedInで画像が現れていく
	public bool feedIn_run = false;
	// trueにするとfeedOutで画像が消えていく
	public bool feedOut_run = false;

	private int feedIn_a = 0;
	private int feedOut_a = 255;

	/**
	 * 数字を描く  digitsは0〜9を横に並べた画像  xは左端
	 */
	public void drawImageNum(Graphics g, Image digits, int num, int x, int y) {
		drawImageNumScale(g, digits, num, x, y, 1f);
	}

	/**
	 * 数字を右寄せで places 桁の幅に描く
	 */
	public void drawImageNumSpace(Graphics g, Image digits, int num, int x, int y, int places) {
		drawImageNum(g, digits, num, x + digits.getWidth() / 10 * (places - ("" + num).Length), y);
	}

	/**
	 * 数字を倍率 scale で描く
	 */
	public void drawImageNumScale(Graphics g, Image digits, int num, int x, int y, float scale) {
		String s = "" + num;
		int w = digits.getWidth() / 10;
		for (int i = 0; i < s.Length; i++) {
			drawScaledImage(g, digits, x + (int)(w * scale) * i, y, scale, scale, w * (s[i] - '0'), 0, w, digits.getHeight());
		}
	}

	/**
	 * 縁取りの文字  黒い縁の上に今の色で描く
	 */
	public void drawStringHuti(Graphics g, String s, int x, int y) {
		UnityEngine.Color c = Graphics.ifont.color;
		g.setColor(0, 0, 0);
		drawString(g, s, x - 1, y);
		drawString(g, s, x + 1, y);
		drawString(g, s, x, y - 1);
		drawString(g, s, x, y + 1);
		g.setColor(c);
		drawString(g, s, x, y);
	}

	/**
	 * feedIn_run の間、画像を5フレームほどで現す
	 */
	public void feedIn(Image img) {
		if (!feedIn_run) {
			return;
		}
		feedIn_a += 51 * Etc.getFrameIncrement();
		if (feedIn_a >= 255) {
			feedIn_a = 0;
			feedIn_run = false;
			img.setAlpha(255);
			return;
		}
		img.setAlpha(feedIn_a);
	}

	/**
	 * feedOut_run の間、画像を5フレームほどで消す
	 */
	public void feedOut(Image img) {
		if (!feedOut_run) {
			return;
		}
		feedOut_a -= 51 * Etc.getFrameIncrement();
		if (feedOut_a <= 0) {
			feedOut_a = 255;
			feedOut_run = false;
			img.setAlpha(0);
			return;
		}
		img.setAlpha(feedOut_a);
	}
}
