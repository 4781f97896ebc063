/*
 * DoJa 3 drawing helper: loads images from the resources and draws images, fills and text through
 * the shared Graphics. unlock ends a frame by putting the canvas on the screen texture.
 */
using System;

public class tips_Doja3_draw {

	/**
	 * 画像を読み込む
	 * @param	path	リソースの場所からの相対パス
	 */
	public Image load_image(String path) {
		return new Image(PixelDraw.loadImg(path));
	}

	/**
	 * 描画の準備（DoJaではFrameのGraphicsを得る。ここでは共通のGraphicsがそのまま描く）
	 */
	public void gSet(Graphics g, Frame f) {
	}

	/**
	 * 描画の終わり  画面に出す
	 */
	public void unlock(Graphics g) {
		Graphics.pd.apply(GameMain.screen);
	}

	public void drawImage(Graphics g, Image img, int x, int y) {
		g.drawImage(img, x, y);
	}

	/**
	 * 画像の一部を描く
	 * @param	x,y	描く場所
	 * @param	sx,sy,w,h	画像の切り出し
	 */
	public void drawImage(Graphics g, Image img, int x, int y, int sx, int sy, int w, int h) {
		g.drawImage(img, x, y, sx, sy, w, h);
	}

	public void setColor(Graphics g, int r, int gg, int b) {
		g.setColor(r, gg, b);
	}

	public void fillRect(Graphics g, int x, int y, int w, int h) {
		g.fillRect(x, y, w, h);
	}

	/**
	 * 文字を描く  yはベースライン
	 */
	public void drawString(Graphics g, String s, int x, int y) {
		g.drawString(s, x, y);
	}
}
