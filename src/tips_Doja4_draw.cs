/*
 * DoJa 4 drawing helper: adds colours with alpha and the alpha of images.
 */
public class tips_Doja4_draw : tips_Doja35_draw {

	/**
	 * 透明度付きの色  a は 0〜255
	 */
	public void setColor(Graphics g, int r, int gg, int b, int a) {
		g.setColor(r, gg, b, a);
	}

	/**
	 * 透明度付きの色  a は 0〜1
	 */
	public void setColor(Graphics g, int r, int gg, int b, float a) {
		g.setColor(r, gg, b, (int)(a * 255));
	}

	/**
	 * 画像の透明度  a は 0〜1
	 */
	public void setAlpha(Image img, float a) {
		img.setAlpha(a);
	}

	public void resetAlpha(Image img) {
		img.setAlpha(1f);
	}
}
