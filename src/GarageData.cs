/*
 * GarageData: RankingWindow.makeRankResult makes one and never uses it, so it stays empty.
 */
public class GarageData
{
}
