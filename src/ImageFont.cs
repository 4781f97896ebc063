/*
 * Draws text from the font image sys_font.png: 12 by 12 cells, 256 to a row, a character's cell
 * at its UTF-16 code. Full-width characters are 12 px wide, half-width ones take the left 6 px of
 * their cell. y is the baseline, the glyphs' bottom row. The glyphs are drawn in the set colour
 * with their alpha as coverage, into wherever PixelDraw draws.
 */
using UnityEngine;

public class ImageFont {

	private static tips_CLDC1_work tCw = new tips_CLDC1_work();

	private PixelDraw.ImageSet font;
	// 文字色
	public Color color = Color.black;

	public ImageFont() {
		font = PixelDraw.loadImg("sys_font.png");
	}

	public void setColor(int r, int g, int b) {
		setColor(r, g, b, 255);
	}

	public void setColor(int r, int g, int b, int a) {
		color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	public void setColor(Color c) {
		color = c;
	}

	public void drawString(string str, int x, int y) {
		foreach (char c in str) {
			int w = tCw.length2(c.ToString()) * 6;
			Graphics.pd.drawImgColor(font, x, y - 11, c % 256 * 12, c / 256 * 12, w, 12, color);
			x += w;
		}
	}

	public static int getStrWidth(string str, int size) {
		return tCw.length2(str) * size / 2;
	}
}
