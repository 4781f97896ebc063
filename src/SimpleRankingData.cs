/*
 * ネットランキングの記録(SaveData.rankData). 登録名、順位報酬の日付、ランキングごとの順位・スコア・
 * 受け取った上位と自分付近の行.
 */
using System;

public class SimpleRankingData
{
    public string userName = string.Empty;
    public DateTime limit_hour = DateTime.MinValue;
    public string limit_lastday = string.Empty;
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
