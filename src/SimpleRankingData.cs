/*
 * The net ranking's record (SaveData.rankData): the registered name, the rank reward's dates, and per
 * ranking the rank, score, entry count and the top and near-rank rows last received.
 */
using System;

public class SimpleRankingData
{
    public string userName = string.Empty;
    public DateTime limit_hour = DateTime.MinValue;
    public bool networkBan = false;
    public RankingData[] rankData = new RankingData[] { new RankingData() };

    public class RankingData
    {
        public int rank, lastRank, score, lastScore, entryNum;
        public bool error;
        public string rankingdata = string.Empty;
        public string rankingdataMy = string.Empty;
        public string limit_lastday = string.Empty;
    }
}
