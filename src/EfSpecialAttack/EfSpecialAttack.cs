/*
 * The words of the special attack over the banner Dangeon scrolls on a perfect bar. The level (1 to
 * 6, from the deepest floor reached) picks img/dangeon/hissatu{level}.gif; draw slides it in from
 * the right by the offset Dangeon counts down to 0, shaking a little more at each level.
 */
namespace EfSpecialAttack
{
	public class EfSpecialAttack
	{
		private int level;
		private MyWork w;
		private tips_Doja5_draw tDd;
		private Graphics g;
		private Image img;

		public EfSpecialAttack(int level, MyWork w, tips_Doja5_draw tDd, Graphics g)
		{
			this.level = level;
			this.w = w;
			this.tDd = tDd;
			this.g = g;
			img = tDd.load_image("img/dangeon/hissatu" + level + ".gif");
		}

		public void draw(int x, int y)
		{
			int s = w.random(level) - level / 2;
			tDd.drawImage(g, img, (240 - img.getWidth()) / 2 + x * 48 + s, y + s);
		}
	}
}
