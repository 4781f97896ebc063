/*
 * Holds one item id and level, reads the item's group columns from the item table through Library
 * when it is built, and scales a table value by level in getP.
 */
using EvteDor;

public class Item
{

    	public static int G_EQUIP = 1, G_ITEM = 2, G_KEY = 3, G_ALCHEMY = 4, G_ = 0;
		public static int GE_POWER = 0, GE_GARD = 1, GE_SERCH = 2, GE_GARDM = 3;
		public static string[] S_EQUIP = { "力", "守", "探", "魔" };

		private Library l;

		public int id, lv, group, group2, bag;
		public int index = -1;

		public bool autosell, autosell_setok;

		

		public Item(GameData gd,int id, int lv)
		{
			this.id = id;
			this.lv = lv;
			l = gd.l;

			setGroup();
		}
		public Item(GameData gd, Item it)
		{
			id = it.id;
			lv = it.lv;
			l = gd.l;

			setGroup();
		}

		private void setGroup()
		{
			group = l.getItem(id, 10);
			if (group < 4)
			{
				group2 = l.getItem(id, 18);
			}
		}

		public void setIndex(int x)
		{
			index = x;
		}

		public int getP()
		{
			// Each level above 1 adds 10 percent of the base, rounded down but at least 1: a base
			// of 45 at level 3 gives 45 + 4 * 2 = 53, and a base of 5 gives 5 + 1 * 2 = 7.
			int p = l.getItem(this, 19);
			int p2 = ((p) * 10) / 100;
			if (p2 == 0)
			{
				p2 = 1;
			}
			return p + (p2 * (lv - 1));
		}
		public int getP(int x)
		{
			if (x == 0)
			{
				return 0;
			}
			int p = (x*10)/100;
			if (p == 0)
			{
				p = 1;
			}
			return x + (p * (lv - 1));
		}
}
