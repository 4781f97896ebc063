/*
 * Garage.ItemData: RankingWindow.makeRankResult makes one and never uses it, so both stay empty.
 */
public class Garage
{
    public class ItemData
    {
    }
}
