/*
 * The pixel canvas every screen draws into: 240 by 240 colours, row 0 at the top as the game's y
 * runs. Images are ImageSets, their pixels turned the game's way up, kept in a cache by name until
 * disposed. Every draw is clipped to the target's edges and to the image's own; the target is the
 * canvas, or an image's pixels while buffer mode is on. Brightness and stripes act at once on what
 * is drawn so far. apply hands the finished frame to a Unity texture, bottom row first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PixelDraw {

	public class ImageSet {
		public string name;
		public int width;
		public int height;
		public Color[] colors;

		public ImageSet(string name, Texture2D tex) {
			this.name = name;
			width = tex.width;
			height = tex.height;
			// Unity keeps the bottom row first
			Color[] c = tex.GetPixels();
			colors = new Color[c.Length];
			for (int y = 0; y < height; y++) {
				System.Array.Copy(c, (height - 1 - y) * width, colors, y * width, width);
			}
		}
	}

	public enum FlipMode { NONE, HORIZONTAL, VERTICAL }

	private static int canvas_w = 240;
	private static int canvas_h = 240;
	private static Color[] canvas = new Color[canvas_w * canvas_h];
	private static Color[] screen_c = new Color[canvas_w * canvas_h];

	// 描画先
	private static Color[] target = canvas;
	private static int target_w = canvas_w;
	private static int target_h = canvas_h;

	private static Dictionary<string, ImageSet> images = new Dictionary<string, ImageSet>();

	private float alpha = 1f;
	private FlipMode flip = FlipMode.NONE;

	public PixelDraw() {
		for (int i = 0; i < canvas.Length; i++) {
			canvas[i] = Color.black;
		}
	}

	/// <summary>
	/// Loads an image once by its path under the resource root; while its art is absent it is a
	/// blank 64 by 64 image.
	/// </summary>
	public static ImageSet loadImg(string name) {
		ImageSet img;
		if (images.TryGetValue(name, out img)) {
			return img;
		}
		Texture2D tex = Resources.Load<Texture2D>(Etc.getRootPath() + name.Substring(0, name.LastIndexOf('.')));
		if (tex == null) {
			tex = new Texture2D(64, 64);
			tex.SetPixels(new Color[64 * 64]);
		}
		img = new ImageSet(name, tex);
		images[name] = img;
		return img;
	}

	public static void imgDispose(string name) {
		images.Remove(name);
	}

	public void onBufferDraw(Color[] buf, int w, int h) {
		target = buf;
		target_w = w;
		target_h = h;
	}

	public void offBufferDraw() {
		target = canvas;
		target_w = canvas_w;
		target_h = canvas_h;
	}

	public void setAlpha(float a) {
		alpha = a;
	}

	public void setFlipMode(FlipMode mode) {
		flip = mode;
	}

	public void drawImg(ImageSet img, int x, int y) {
		drawImgScale(img, x, y, img.width, img.height, 0, 0, img.width, img.height);
	}

	public void drawImg(ImageSet img, int x, int y, int sx, int sy, int w, int h) {
		drawImgScale(img, x, y, w, h, sx, sy, w, h);
	}

	/// <summary>
	/// The source rectangle sx,sy,sw,sh is stretched onto x,y,w,h, nearest pixel; a flip mirrors it
	/// inside the destination rectangle.
	/// </summary>
	public void drawImgScale(ImageSet img, int x, int y, int w, int h, int sx, int sy, int sw, int sh) {
		int j0 = Mathf.Max(0, -y), j1 = Mathf.Min(h, target_h - y);
		int i0 = Mathf.Max(0, -x), i1 = Mathf.Min(w, target_w - x);
		for (int j = j0; j < j1; j++) {
			int iy = sy + (flip == FlipMode.VERTICAL ? h - 1 - j : j) * sh / h;
			if (iy < 0 || iy >= img.height) {
				continue;
			}
			for (int i = i0; i < i1; i++) {
				int ix = sx + (flip == FlipMode.HORIZONTAL ? w - 1 - i : i) * sw / w;
				if (ix < 0 || ix >= img.width) {
					continue;
				}
				Color c = img.colors[iy * img.width + ix];
				put((y + j) * target_w + x + i, c, c.a * alpha);
			}
		}
	}

	/// <summary>
	/// Draws the cut sx,sy,w,h of a mask image in one colour, the mask's alpha as coverage (the
	/// glyphs of ImageFont).
	/// </summary>
	public void drawImgColor(ImageSet img, int x, int y, int sx, int sy, int w, int h, Color color) {
		int j0 = Mathf.Max(Mathf.Max(0, -y), -sy), j1 = Mathf.Min(Mathf.Min(h, target_h - y), img.height - sy);
		int i0 = Mathf.Max(Mathf.Max(0, -x), -sx), i1 = Mathf.Min(Mathf.Min(w, target_w - x), img.width - sx);
		for (int j = j0; j < j1; j++) {
			for (int i = i0; i < i1; i++) {
				put((y + j) * target_w + x + i, color, img.colors[(sy + j) * img.width + sx + i].a * color.a);
			}
		}
	}

	public void fillRect(Color c, int x, int y, int w, int h) {
		int j1 = Mathf.Min(y + h, target_h), i1 = Mathf.Min(x + w, target_w);
		for (int j = Mathf.Max(y, 0); j < j1; j++) {
			for (int i = Mathf.Max(x, 0); i < i1; i++) {
				put(j * target_w + i, c, c.a);
			}
		}
	}

	/// <summary>
	/// Lays colour c over the pixel at index p with coverage a.
	/// </summary>
	private static void put(int p, Color c, float a) {
		if (a <= 0) {
			return;
		}
		if (a >= 1) {
			target[p] = new Color(c.r, c.g, c.b, 1f);
			return;
		}
		Color d = target[p];
		target[p] = new Color(c.r * a + d.r * (1 - a), c.g * a + d.g * (1 - a), c.b * a + d.b * (1 - a), a + d.a * (1 - a));
	}

	/// <summary>
	/// Darkens everything drawn so far: n 0 leaves it, 1 makes it black.
	/// </summary>
	public static void canvasBrightnessAll(float n) {
		canvasBrightness(0, 0, target_w, target_h, n);
	}

	public static void canvasBrightness(int x, int y, int w, int h, float n) {
		int j1 = Mathf.Min(y + h, target_h), i1 = Mathf.Min(x + w, target_w);
		for (int j = Mathf.Max(y, 0); j < j1; j++) {
			for (int i = Mathf.Max(x, 0); i < i1; i++) {
				Color d = target[j * target_w + i];
				target[j * target_w + i] = new Color(d.r * (1 - n), d.g * (1 - n), d.b * (1 - n), d.a);
			}
		}
	}

	/// <summary>
	/// Lays rows of colour c over everything: line rows painted, then space rows left, from the top.
	/// </summary>
	public static void pixelDrawStripeAll(Color c, int line, int space) {
		for (int j = 0; j < target_h; j++) {
			if (j % (line + space) < line) {
				for (int i = 0; i < target_w; i++) {
					put(j * target_w + i, c, c.a);
				}
			}
		}
	}

	/// <summary>
	/// Writes the canvas into a 240 by 240 texture the right way up.
	/// </summary>
	public void apply(Texture2D tex) {
		for (int y = 0; y < canvas_h; y++) {
			System.Array.Copy(canvas, y * canvas_w, screen_c, (canvas_h - 1 - y) * canvas_w, canvas_w);
		}
		tex.SetPixels(screen_c);
		tex.Apply();
	}
}
