/*
 * Plays one skill animation at a time over the dungeon: anime(id, pos) loads
 * img/dangeon/anime{id}.gif once (a strip of square frames) and draws each frame centred on every
 * position in pos, a frame every few ticks; isEnd tells the battle when it has finished.
 */
using EvteDor;

public class AnimeSys
{
	private Graphics g;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();

	private Image img;
	private int[][] pos;
	private int frame = 0;
	private int frameMax = 0;
	private int c = 0;

	public AnimeSys(Graphics g, MySound so)
	{
		this.g = g;
	}

	public void anime(int id, int[][] pos)
	{
		img = tDd.load_image("img/dangeon/anime" + id + ".gif");
		this.pos = pos;
		frame = 0;
		frameMax = img.getWidth() / img.getHeight();
		c = 0;
	}

	public bool isEnd()
	{
		return frame >= frameMax;
	}

	public void draw()
	{
		if (frame < frameMax)
		{
			int s = img.getHeight();
			for (int i = 0; i < pos.Length; i++)
			{
				tDd.drawImage(g, img, pos[i][0] - s / 2, pos[i][1] - s / 2, s * frame, 0, s, s);
			}
			c += Etc.getFrameIncrement();
			if (c >= 3)
			{
				c = 0;
				frame++;
			}
		}
	}
}
