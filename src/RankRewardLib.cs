/*
 * 順位報酬のアイテム. アイテム表から、ダンジョンで levelMin*10 階以降に出るアイテムを一つ選ぶ.
 */
using EvteDor;

public class RankRewardLib
{
    private Library l = new Library();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();

    public int getReward(int levelMin)
    {
        while (true)
        {
            string[] it = l.item[tCw.random(l.item.Length)];
            if (tCw.parse(it[5]) >= levelMin * 10 && tCw.parse(it[0]) != 249)
                return tCw.parse(it[0]);
        }
    }

    public string getName(int id)
    {
        return l.getItemS(id, 1);
    }
}
