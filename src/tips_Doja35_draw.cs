/*
 * DoJa 3.5 drawing helper: adds scaled drawing and the horizontal flip.
 */
public class tips_Doja35_draw : tips_Doja3_draw {

	/**
	 * 画像全体を w,h に拡大縮小して描く
	 */
	public void drawScaledImage(Graphics g, Image img, int x, int y, int w, int h) {
		g.drawScaledImage(img, x, y, w, h, 0, 0, img.getWidth(), img.getHeight());
	}

	/**
	 * 画像の一部 sx,sy,sw,sh を x,y,w,h に描く
	 */
	public void drawScaledImage(Graphics g, Image img, int x, int y, int w, int h, int sx, int sy, int sw, int sh) {
		g.drawScaledImage(img, x, y, w, h, sx, sy, sw, sh);
	}

	/**
	 * 画像の一部 sx,sy,sw,sh を倍率 scaleX,scaleY で描く
	 */
	public void drawScaledImage(Graphics g, Image img, int x, int y, float scaleX, float scaleY, int sx, int sy, int sw, int sh) {
		g.drawScaledImage(img, x, y, (int)(sw * scaleX), (int)(sh * scaleY), sx, sy, sw, sh);
	}

	/**
	 * 中心 x,y に倍率 scale で描く
	 */
	public void drawScaledImageC(Graphics g, Image img, int x, int y, float scale) {
		g.drawScaledImageCenter(img, x, y, (int)(img.getWidth() * scale), (int)(img.getHeight() * scale));
	}

	/**
	 * 中心 x,y に w,h の大きさで描く
	 */
	public void drawScaledImageC(Graphics g, Image img, int x, int y, int w, int h) {
		g.drawScaledImageCenter(img, x, y, w, h);
	}

	// 左右反転
	public void flipX(Graphics g) {
		g.setFlipMode(Graphics.FLIP_HORIZONTAL);
	}

	public void flipReset(Graphics g) {
		g.setFlipMode(Graphics.FLIP_NONE);
	}
}
