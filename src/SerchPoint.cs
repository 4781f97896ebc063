/*
 * One search spot on a dungeon floor. Every spot of the floor shares one pool of hidden items;
 * serch answers only the searcher standing on the spot, and takes items out of the pool: the first
 * with a chance of 50 percent plus the searcher's 探, each further one with a chance of 探 alone.
 * It returns null when the searcher is elsewhere or nothing is found. A found item takes the
 * level of this floor as MapItem gives it to the items lying about.
 */
using EvteDor;

public class SerchPoint
{
	private GameData gd;
	private Item[] item;
	private int x, y;
	private Library l;
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	public SerchPoint(GameData gd, Item[] item, int x, int y)
	{
		this.gd = gd;
		this.l = gd.l;
		this.item = item;
		this.x = x;
		this.y = y;
	}

	public Item[] serch(MapChara mc)
	{
		if (mc.mapX != x || mc.mapY != y)
		{
			return null;
		}
		Vector v = new Vector();
		int per = 50 + mc.getSerch();
		for (int i = 0; i < item.Length; i++)
		{
			int a = tCw.random(item.Length);
			if (item[a] != null && tCw.kakuritu(per))
			{
				int lv = l.getItem(item[a], 5);
				if (lv < gd.dangeonF) item[a].lv = gd.getItemLvF(gd.dangeonF) - gd.getItemLvF(lv);
				if (item[a].lv == 0) item[a].lv = 1;
				v.addElement(item[a]);
				item[a] = null;
				per = mc.getSerch();
			}
		}
		if (v.size() == 0)
		{
			return null;
		}
		Item[] r = new Item[v.size()];
		for (int i = 0; i < r.Length; i++)
		{
			r[i] = (Item)v.elementAt(i);
		}
		return r;
	}
}
