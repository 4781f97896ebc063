/*
 * Plays one skill animation at a time over the dungeon: anime(id, pos) loads
 * img/dangeon/anime{id}.gif once (a strip of square frames) and draws each frame centred on every
 * position in pos, a frame every few ticks; isEnd tells the battle when it has finished. The enemy
 * attack (id 2) sounds the damage effect, since the battle only sounds the player's hits.
 */
using System.Collections;
using EvteDor;

public class AnimeSys
{
	private Graphics g;
	private MySound so;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private Hashtable imgs = new Hashtable();

	private Image img;
	private int[][] pos;
	private int frame = 0;
	private int frameMax = 0;
	private int c = 0;

	public AnimeSys(Graphics g, MySound so)
	{
		this.g = g;
		this.so = so;
	}

	public void anime(int id, int[][] pos)
	{
		img = (Image)imgs[id + ""];
		if (img == null)
		{
			img = tDd.load_image("img/dangeon/anime" + id + ".gif");
			imgs.put(id + "", img);
		}
		this.pos = pos;
		frame = 0;
		frameMax = img.getWidth() / img.getHeight();
		if (frameMax < 1) { frameMax = 1; }
		c = 0;
		if (id == 2)
		{
			so.se(4);
		}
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
