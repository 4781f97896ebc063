/*
 * Damage and heal numbers over the dungeon characters. make queues a number at a screen position
 * (x the centre, y the bottom); draw bounces each one in with tips_Effect_bound, one bound slot per
 * number, and drops it after a short while. The digit strip has three rows of ten digits: row 0
 * plain damage, row RECOVER heals, row CRITICAL critical hits.
 */
using EvteDor;

public class PointSys
{
	public static int RECOVER = 1;
	public static int CRITICAL = 2;

	private Graphics g;
	private Image img;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Effect_bound tEb = new tips_Effect_bound();

	// 1行: 値, x, y, 種類, 残り時間（0で空き）
	private int[][] p = Etc.newInt(tips_Effect_bound.boundsMax, 5);

	public PointSys(Graphics g, string path)
	{
		this.g = g;
		img = tDd.load_image(path);
	}

	public void make(int value, int x, int y, int mode)
	{
		for (int i = 0; i < p.Length; i++)
		{
			if (p[i][4] <= 0)
			{
				p[i][0] = value;
				p[i][1] = x;
				p[i][2] = y;
				p[i][3] = mode;
				p[i][4] = Etc.getFrameIncrement(40);
				tEb.boundsReset(i);
				return;
			}
		}
	}

	public void draw(int scrollX, int scrollY)
	{
		int w = img.getWidth() / 10;
		int h = img.getHeight() / 3;
		for (int i = 0; i < p.Length; i++)
		{
			if (p[i][4] > 0)
			{
				string str = "" + p[i][0];
				int x = p[i][1] - w * str.Length / 2 + scrollX;
				int y = tEb.bounds(p[i][2] - h, 12, i) + scrollY;
				for (int j = 0; j < str.Length; j++)
				{
					tDd.drawImage(g, img, x + w * j, y, w * (str[j] - '0'), h * p[i][3], w, h);
				}
				p[i][4]--;
			}
		}
	}
}
