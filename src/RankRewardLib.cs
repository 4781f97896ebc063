/*
 * The rank reward's item: one item from the item table that appears in the dungeon from floor
 * levelMin*10 on.
 */
public class RankRewardLib
{
    private Library l = new Library();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();

    public int getReward(int levelMin)
    {
        while (true)
        {
            string[] it = l.item[tCw.random(l.item.Length)];
            if (tCw.parse(it[5]) >= levelMin * 10)
                return tCw.parse(it[0]);
        }
    }

    public string getName(int id)
    {
        return l.getItemS(id, 1);
    }
}
