/*
 * Runs a ranking popup as a per-frame scene machine. It asks for a player name, submits the
 * current score only when it beats the stored last score, fetches the top 30 ranks and the 21
 * ranks around the player, fills the window, and may grant a rank reward before waiting for the
 * player to close it. Update runs the current scene's loop, then the init of any scene requested
 * with changeScene, then the shared timer. Server replies are written into
 * gd.sd.rankData.rankData[rankingIndex], and later scenes read them from there. A NOPHP result
 * sends each network scene through noPHP to OUT.
 */
using UnityEngine;
using UnityEngine.UI;
using My;
using System;

public class RankingWindow : MonoBehaviour
{
    /// <summary>
    /// Found by name in initTool. Its sd save data holds the ranking entries that the scenes read,
    /// update and persist with gd.save.
    /// </summary>
    private My.GameData gd;
    private MyWork w;
    private Canvas canvas;

    public Text text_stageName, text_rankingName, text_entryNum, text_name, text_score, text_rank;
    public UnityEngine.UI.Image img_scoreIcon;
    public Sprite[] sprites_scoreIcon;
    /// <summary>
    /// setData writes up to 30 rows into line_top and up to 21 into line_my, so each array needs at
    /// least that many elements for full replies.
    /// </summary>
    public RankingWindowLine[] line_top, line_my;

    public GOEffectFadeOutNormalToThin ef_out;

    public UnityEngine.Font font;
    /// <summary>
    /// Start copies the inspector font here so the font can be read without a reference to this
    /// window.
    /// </summary>
    public static UnityEngine.Font fontArial;

    public GameObject ob_top, ob_near;

    /// <summary>
    /// The flow in the shown code is IN, ENTRY, ADDSCORE, SENDINIT, RECEIVEWAIT, SENDINIT2,
    /// RECEIVEWAIT2, SET, RESULT, WAIT, OUT, END, with early jumps to WAIT or OUT. NONE is the
    /// starting value of both scene fields, so nothing runs until Start requests IN.
    /// </summary>
    private enum Scene
    {
        NONE = 0,
        IN,
        ENTRY,
        ADDSCORE,
        SENDINIT,
        RECEIVEWAIT,
        SENDINIT2,
        RECEIVEWAIT2,
        SET,
        RESULT,
        MERIT_INFO,
        WAIT,
        OUT,
        END,
    }

    /// <summary>
    /// scene selects the loop that runs each frame, and nextScene is the requested one. sceneInit
    /// copies nextScene into scene and runs the matching init once.
    /// </summary>
    Scene scene;
    Scene nextScene;

    private SimpleRanking rCGI;
    private GameObject ob_loading;

    /// <summary>
    /// Only records the request; if several calls happen before sceneInit runs, the last one wins.
    /// </summary>
    private void changeScene(Scene scene)
    {
        nextScene = scene;
    }

    /// <summary>
    /// Timer state shared by every scene that calls setWait; only one wait can be active at a time.
    /// </summary>
    private float wait_time;
    private float wait_c;
    private bool wait_on;

    /// <summary>
    /// Restarts the count from zero, replacing any wait already running.
    /// </summary>
    private void setWait(float time)
    {
        this.wait_time = time;
        this.wait_c = 0;
        this.wait_on = true;
    }

    /// <summary>
    /// Also returns true when no wait was ever started.
    /// </summary>
    private bool isWaitEnd()
    {
        return (!wait_on);
    }

    /// <summary>
    /// Adds the frame time after the scene loop has run; a 0.2 s wait at a steady 60 fps ends after
    /// about 12 frames.
    /// </summary>
    private void waitLoop()
    {
        if (!wait_on)
            return;
        wait_c += Time.deltaTime;
        if (wait_c >= wait_time)
            wait_on = false;
    }

    // Use this for initialization
    void Start()
    {
        this.initTool();
        // Turns input off while the window is open; endInit turns it back on.
        InputKey.allOff(true);
        fontArial = font;
        // Starts on ranking index 0 and clears the labels; the first scene, IN, is only requested
        // here and begins on the first Update.
        this.init(0);

        this.setNoData();

        changeScene(Scene.IN);
    }

    /// <summary>
    /// The gd null check makes later calls do nothing, so the public methods can call this before
    /// Start without adding a second MyWork component.
    /// </summary>
    private void initTool()
    {
        if (gd == null)
        {
            gd = GameObject.Find("GameData").GetComponent<My.GameData>();
            w = gameObject.AddComponent<MyWork>();
            canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Loop before init means a scene requested inside a loop has its init run in the same
        // frame, while its own loop first runs on the next frame.
        sceneLoop();
        sceneInit();
        waitLoop();
    }

    /// <summary>
    /// This is the second GameData, given through setGameData. It is passed to rankSendData.up and
    /// receives the gold and item rewards, so it must be set before ADDSCORE.
    /// </summary>
    private GameData gdd;
    public void setGameData(GameData gd)
    {
        this.gdd = gd;
    }

    /// <summary>
    /// Index into gd.sd.rankData.rankData and the key for the score type chosen in setInit.
    /// </summary>
    private int rankingIndex = -1;
    public void init(int rankingIndex)
    {
        initTool();
        this.rankingIndex = rankingIndex;
    }

    /// <summary>
    /// END's init destroys this object in the same frame it is entered, so a caller polling this
    /// must read it before that happens.
    /// </summary>
    public bool isEnd()
    {
        if (scene == Scene.END)
            return true;
        return false;
    }

    public void setNoData()
    {
        initTool();

        this.text_stageName.text = "-----";
        this.text_rankingName.text = "-----";
        this.text_entryNum.text = "-----";
        this.text_name.text = "-----";
        this.text_score.text = "-----";
        this.text_rank.text = "-----";
    }

    /// <summary>
    /// Fills the header labels and both row lists. rank 0 or below shows "---". English prefixes
    /// "Rank" to the number, so rank 5 shows "Rank5", and Japanese appends a suffix instead.
    /// </summary>
    public void setData(int entrynum, string myName, RankingWindowLine.ScoreType scoreType, int score, int rank,
        string rankingdata, string rankingdataMy)
    {
        this.initTool();

        this.text_stageName.text = string.Empty;
        if (SaveData.isJapanese()) this.text_rankingName.text = "スコアランキング";
        else this.text_rankingName.text = "Score Ranking";

        this.text_entryNum.text = string.Empty + entrynum;
        this.text_name.text = gd.sd.rankData.userName;
        this.text_score.text = string.Empty + score;
        if (rank <= 0)
            this.text_rank.text = "---";
        else
            this.text_rank.text = string.Empty + rank;
        if (SaveData.isJapanese())
            this.text_rank.text += "位";
        else
            this.text_rank.text = "Rank" + this.text_rank.text;

        // 上位を入れる
        string[] rankTop = rankingdata.Split('\n');
        for (int i = 0; i < rankTop.Length && i < 30; i++)
        {
            line_top[i].setData(i + 1, rankTop[i].Split('\t'));
        }

        // 自分の順位付近を入れる
        string[] rankMy = rankingdataMy.Split('\n');
        // This matches the rank-10 to rank+10 request in sendinit2Init, with the start clamped to
        // 1. Rank 25 labels the rows from 15, and rank 4 labels them from 1.
        int rank_fromI = rank - 10;
        if (rank_fromI < 1) rank_fromI = 1;
        for (int i = 0; i < rankMy.Length && i < 21; i++)
        {
            line_my[i].setData(rank_fromI + i, rankMy[i].Split('\t'));
        }
    }

    private void sceneInit()
    {
        // An init runs only once for each scene change.
        if (scene == nextScene) return;
        scene = nextScene;

        switch (scene)
        {
            case Scene.IN:
                inInit();
                break;
            case Scene.ENTRY:
                entryInit();
                break;
            case Scene.ADDSCORE:
                addscoreInit();
                break;
            case Scene.SENDINIT:
                sendinitInit();
                break;
            case Scene.RECEIVEWAIT:
                receivewaitInit();
                break;
            case Scene.SENDINIT2:
                sendinit2Init();
                break;
            case Scene.RECEIVEWAIT2:
                receivewait2Init();
                break;
            case Scene.SET:
                setInit();
                break;
            case Scene.RESULT:
                resultInit();
                break;
            case Scene.MERIT_INFO:
                merit_infoInit();
                break;
            case Scene.WAIT:
                waitwaitInit();
                break;
            case Scene.OUT:
                outInit();
                break;
            case Scene.END:
                endInit();
                break;
        }
    }

    private void sceneLoop()
    {
        switch (scene)
        {
            case Scene.IN:
                inLoop();
                break;
            case Scene.ENTRY:
                entryLoop();
                break;
            case Scene.ADDSCORE:
                addscoreLoop();
                break;
            case Scene.SENDINIT:
                sendinitLoop();
                break;
            case Scene.RECEIVEWAIT:
                receivewaitLoop();
                break;
            case Scene.SENDINIT2:
                sendinit2Loop();
                break;
            case Scene.RECEIVEWAIT2:
                receivewait2Loop();
                break;
            case Scene.SET:
                setLoop();
                break;
            case Scene.RESULT:
                resultLoop();
                break;
            case Scene.MERIT_INFO:
                merit_infoLoop();
                break;
            case Scene.WAIT:
                waitwaitLoop();
                break;
            case Scene.OUT:
                outLoop();
                break;
            case Scene.END:
                endLoop();
                break;
        }
    }

    private void inInit()
    {
        // A short 0.2 s pause before the name entry starts.
        setWait(0.2f);
    }

    private void inLoop()
    {
        if (isWaitEnd() == true)
            changeScene(Scene.ENTRY);
    }

    // ネット登録
    private SimpleRanking ranking;
    private bool nameinput_ok;
    private void entryInit()
    {
        // This SimpleRanking gets the Canvas because it drives the name-input UI; firstStart
        // begins that flow, and entryLoop polls it.
        ranking = new SimpleRanking();
        ranking.init(gd, gd.sd.rankData,
            GameObject.Find("Canvas").GetComponent<Canvas>());
        ranking.firstStart();
    }

    private void entryLoop()
    {
        // Stays in ENTRY while nameinputLoop reports the input is busy or cancelled; a cancel has
        // already requested OUT.
        if (nameinputLoop() == true)
            return;
        changeScene(Scene.ADDSCORE);
    }

    /// <summary>
    /// Returns true while input is running or after a cancel, and false once it is finished or no
    /// SimpleRanking exists. nameinput_ok latches the false result so later frames skip all checks.
    /// </summary>
    private bool nameinputLoop()
    {
        if (nameinput_ok == true)
            return false;
        if (ranking == null)
        {
            nameinput_ok = true;
            return false;
        }

        if (ranking.isFirstCancel() == true)
        {
            changeScene(Scene.OUT);
            nameinput_ok = true;
            // noPHP shows its message and requests OUT again, so the outcome is the same scene
            // either way.
            if (ranking.isFirstNoPHP())
                noPHP();
            return true;
        }
        if (ranking.isFirstEnd() == true)
        {
            nameinput_ok = true;
            return false;
        }
        ranking.firstLoop();
        return true;
    }

    private int score_hold;
    private void addscoreInit()
    {
        // The first run stamps limit_hour with the current time and saves it.
        if (gd.sd.rankData.limit_hour == DateTime.MinValue)
        {
            gd.sd.rankData.limit_hour = DateTime.Now;
            gd.save();
        }

        // The loading overlay is parented to the Canvas at its origin. waitwaitInit or noPHP
        // removes it.
        this.ob_loading = (GameObject)Instantiate(w.loadR("Prefabs/nowloading"));
        this.ob_loading.transform.SetParent(this.canvas.transform);
        this.ob_loading.transform.localPosition = Vector3.zero;
        this.ob_loading.transform.localScale = Vector3.one;
        this.ob_loading.SetActive(true);

        // This instance has no Canvas and is used only for requests; the later network scenes
        // reuse it.
        this.rCGI = new SimpleRanking();
        this.rCGI.init(gd, gd.sd.rankData, null);

        // Refreshes rankSendData from gdd so op_score holds the score to compare.
        gd.sd.rankSendData.up(gdd);

        score_hold = 0;
        // A score is submitted only when it beats lastScore. Otherwise SENDINIT is requested at
        // once, and addscoreLoop returns early because nextScene has already changed.
        if (gd.sd.rankSendData.op_score > gd.sd.rankData.rankData[rankingIndex].lastScore)
        {
            gd.sd.rankData.networkBan = false;

            // Kept so the OK branch can store the submitted value as the new score.
            score_hold = gd.sd.rankSendData.op_score;
            rCGI.rankingScoreAdd(rankingIndex, gd.sd.rankSendData.op_score, gd.sd);
        }
        else
        {
            changeScene(Scene.SENDINIT);
        }
    }

    private void addscoreLoop()
    {
        // Skips polling once another scene has been requested, such as SENDINIT after a score that
        // was not submitted.
        if (nextScene != Scene.ADDSCORE)
            return;
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.WAIT)
        {
            if (result == SimpleRanking.Result.OK)
            {
                Json json = rCGI.getDownData();
                int n_rank = json.getInt("rank");
                // Shifts the current values into their last fields. With an old score of 500 and
                // 800 submitted, lastScore becomes 500, score becomes 800, and rank takes the
                // reply's "rank".
                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                rd_n.lastRank = rd_n.rank;
                rd_n.rank = n_rank;
                rd_n.lastScore = rd_n.score;
                rd_n.score = score_hold;
                rd_n.entryNum = json.getInt("num");

                try
                {
                    string ddd = json.getStr("ddd");
                    ddd = w.hukugo(ddd, My.GameData.getCakeK(), My.GameData.getCakeF()); // 隠
                    string[] dddata = ddd.Split('\t');
                    // 一致を確認
                    bool check_ok = false;
                    if (n_rank != int.Parse(dddata[1]))
                        check_ok = true;
                    if (rd_n.entryNum != int.Parse(dddata[2]))
                        check_ok = true;
                    string dddata2_hash = string.Empty;
                    for (int i = 0; i < dddata.Length - 1; i++)
                    {
                        if (dddata[i].Trim().Length < 1)
                            continue;
                        dddata2_hash = dddata2_hash + dddata[i] + "\t";
                    }
                    dddata2_hash = MyWork.hash(dddata2_hash, My.GameData.getCakeS());
                    string h1 = dddata2_hash.Trim();
                    string h2 = dddata[dddata.Length - 1].Trim();
                    h1 = MyWork.hashToString(h1);
                    h2 = MyWork.hashToString(h2);
                    if (h1.Equals(h2) == false)
                        check_ok = true;
                }
                catch (Exception)
                {

                }

                // A successful submit clears the error flag and saves.
                rd_n.error = false;
                gd.save();
            }
            else
            {
                // Returns right after noPHP so SENDINIT does not replace the OUT it requested.
                if (result == SimpleRanking.Result.NOPHP)
                {
                    this.noPHP();
                    return;
                }

                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                // The failure is recorded on the entry, and the flow still goes on to fetch the
                // lists; resultInit later refuses the reward because of it.
                rd_n.error = true;

                Debug.Log("error");
            }

            changeScene(Scene.SENDINIT);
        }
    }

    private void sendinitInit()
    {
        if (rCGI == null)
        {
            this.rCGI = new SimpleRanking();
            this.rCGI.init(gd, gd.sd.rankData, null);
        }
        // Asks for ranks 1 to 30, which matches the 30 rows of line_top.
        rCGI.rankingInfoGet(rankingIndex, 1, 30);
        changeScene(Scene.RECEIVEWAIT);
    }

    private void sendinitLoop()
    {

    }

    private void receivewaitInit()
    {

    }

    private void receivewaitLoop()
    {
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.WAIT)
        {
            if (result == SimpleRanking.Result.OK)
            {
                Json json = rCGI.getDownData();
                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                // "top" holds the newline and tab text that setInit hands to setData; "num" is the
                // number of entries.
                rd_n.rankingdata = json.getStr("top");
                rd_n.entryNum = json.getInt("num");
                rd_n.error = false;
            }
            else
            {
                if (result == SimpleRanking.Result.NOPHP)
                {
                    this.noPHP();
                    return;
                }

                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                rd_n.error = true;
            }

            // SENDINIT2 follows even after an error, so the nearby list is still requested.
            changeScene(Scene.SENDINIT2);
        }
    }

    private void sendinit2Init()
    {
        // This window is 21 ranks wide. Rank 25 asks for 15 to 35, and rank 0 asks for -10 to 10.
        int rankFromI = gd.sd.rankData.rankData[rankingIndex].rank
             - 10;
        int rankToI = gd.sd.rankData.rankData[rankingIndex].rank
             + 10;

        rCGI.rankingInfoGet(rankingIndex, rankFromI, rankToI);
        changeScene(Scene.RECEIVEWAIT2);
    }

    private void sendinit2Loop()
    {
    }

    private void receivewait2Init()
    {
    }

    private void receivewait2Loop()
    {
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.WAIT)
        {
            if (result == SimpleRanking.Result.OK)
            {
                Json json = rCGI.getDownData();
                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                // The reply's "top" field is reused for the nearby list.
                rd_n.rankingdataMy = json.getStr("top");
                rd_n.error = false;
            }
            else
            {
                if (result == SimpleRanking.Result.NOPHP)
                {
                    this.noPHP();
                    return;
                }

                SimpleRankingData.RankingData rd_n =
                    gd.sd.rankData.rankData[rankingIndex];
                rd_n.error = true;
            }

            changeScene(Scene.SET);
        }
    }

    private void setInit()
    {
        SimpleRankingData.RankingData rd =
                gd.sd.rankData.rankData[rankingIndex];
        // Lists shorter than 10 characters, or zero entries, skip straight to WAIT with the
        // "-----" labels left in place. A failed fetch does not clear the stored strings, so this
        // check judges whatever they hold. This also keeps entryNum at least 1 in RESULT.
        if (rd.rankingdata.Length < 10 || rd.rankingdataMy.Length < 10
            || rd.entryNum < 1)
        {
            changeScene(Scene.WAIT);
            return;
        }

        RankingWindowLine.ScoreType scoreType = RankingWindowLine.ScoreType.NONE;
        // Indexes 0 and 1 are SCORE, 2 is TIME_HOUR, and from 3 up odd is SCORE and even is TIME;
        // index 5 gives SCORE and 6 gives TIME.
        if (rankingIndex < 2)
            scoreType = RankingWindowLine.ScoreType.SCORE;
        else if (rankingIndex == 2)
            scoreType = RankingWindowLine.ScoreType.TIME_HOUR;
        else if (rankingIndex % 2 == 1)
            scoreType = RankingWindowLine.ScoreType.SCORE;
        else
            scoreType = RankingWindowLine.ScoreType.TIME;

        this.setData(rd.entryNum,
            gd.sd.rankData.userName,
            scoreType, rd.score, rd.rank,
            rd.rankingdata, rd.rankingdataMy);

        changeScene(Scene.RESULT);
    }

    private void setLoop()
    {

    }

    private void resultInit()
    {
        // 記録がない
        if (gd.sd.rankData.rankData[rankingIndex].score == 0)
        {
            // No stored score means the player never entered, so a notice is shown and the reward
            // step is skipped.
            if (SaveData.english == false)
                InfoWindow.makeOK("ランキング未参加のため順位報酬を獲得できませんでした！",
                transform.parent);
            else
                InfoWindow.makeOK("You can not get Ranking reward because not entry network ranking!",
                transform.parent);
            changeScene(Scene.WAIT);
            return;
        }
        // 通信エラーなどで順位が正しく取れない
        else if (gd.sd.rankData.rankData[rankingIndex].error == true)
        {
            if (SaveData.english == false)
                InfoWindow.makeOK("通信エラーなどのため順位報酬を獲得できませんでした！",
                transform.parent);
            else
                InfoWindow.makeOK("You can not get Ranking reward because network error!",
                transform.parent);
            changeScene(Scene.WAIT);
            return;
        }
        // 判定日になっていない
        else if (My.GameData.DEBUG == false && gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length > 0
            && w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday) == false)
        {
            gd.save();
            changeScene(Scene.WAIT);
            return;
        }
        else if (gd.sd.rankData.rankData[rankingIndex].limit_lastday.Length == 0)
        {
            w.isOverTimeDay(ref gd.sd.rankData.rankData[rankingIndex].limit_lastday);
            gd.save();
        }
        if (rCGI == null)
        {
            this.rCGI = new SimpleRanking();
            this.rCGI.init(gd, gd.sd.rankData, null);
        }
        // Asks the server whether a reward is due; resultLoop polls the reply.
        rCGI.rankingCheckResult();
    }

    private void resultLoop()
    {
        // Returns if resultInit already moved on to WAIT, so no request is left waiting to be
        // polled.
        if (nextScene != Scene.RESULT)
            return;
        SimpleRanking.Result result = rCGI.checkEnd();
        if (result != SimpleRanking.Result.WAIT)
        {
            if (result == SimpleRanking.Result.OK)
            {
                Json json = rCGI.getDownData();
                int rankresultok = json.getInt("rankresultok");
                // A rankresultok of 0, or DEBUG mode, grants the reward. Any other outcome except
                // NOPHP ends in WAIT.
                if (rankresultok == 0 || My.GameData.DEBUG)
                {
                    //順位報酬
                    makeRankResult();
                }
            }
            else if (result == SimpleRanking.Result.NOPHP)
            {
                this.noPHP();
                return;
            }

            changeScene(Scene.WAIT);
        }
    }

    /// <summary>
    /// entryNum is at least 1 here, since setInit sends zero entries to WAIT. When w.kakuritu(60)
    /// is true gold is paid, and otherwise items are.
    /// </summary>
    private void makeRankResult()
    {
        SimpleRankingData.RankingData rd = gd.sd.rankData.rankData[rankingIndex];
        int entryNum = rd.entryNum;
        int rank = rd.rank;
        int get_gp = 0;
        if (w.kakuritu(60))
        {
            // ゴールド計算
            // 最大報酬
            int gp_max = 2000;
            // Below 2000 entries the cap is 2 per entry up to 1000; 500 entries gives 1000. 3000
            // entries gives 1800, and 10000 or more gives 7000.
            if (entryNum < 2000)
            {
                int n = entryNum;
                if (n >= 1000)
                    n = 1000;
                gp_max = (int)(2000 * ((n * 1f) / 1000f));
            }
            else if (entryNum < 5000)
                gp_max = (int)(3000 * ((entryNum * 1f) / 5000f));
            else if (entryNum < 10000)
                gp_max = (int)(5000 * ((entryNum * 1f) / 10000f));
            else
                gp_max = 7000;
            gp_max -= 200;
            if (gp_max < 1)
                gp_max = 1;
            // Pays 200 plus a share of the cap that falls linearly with rank. With 500 entries the
            // cap is 800: rank 1 gets 200 + 800 = 1000, and rank 500 gets 200 + (int)1.6 = 201.
            get_gp = 200 + (int)(gp_max * (((entryNum - (rank - 1)) * 1f) / entryNum));
            InfoWindow.makeOK("【順位報酬】\n" + get_gp + "ゴールド獲得！\n" + rank + "位！\n参加者" + entryNum + "人\n(一日一回:0時ﾘｾｯﾄ)",
                transform.parent);
            this.gdd.addGold(get_gp);
        }
        else
        {
            // アイテム獲得
            int level_min = 2;
            // Up to 1000 entries adds one level per 100 entries, so 500 entries gives 7; above
            // 1000 it is fixed at 12.
            if (entryNum <= 1000)
                level_min += (entryNum / 100);
            else
                level_min = 12;

            // Integer scaling by rank position. With 500 entries and level 7, rank 50 gives
            // 5*50/500 + 2 = 2, and rank 400 gives 5*400/500 + 2 = 6.
            level_min = (level_min - 2) * rank / entryNum + 2;
            int sum = 1; // 最大個数
            // The bound given to w.random grows with entries: 1 below 2000, 2 below 5000, 3 below
            // 10000, and 4 from 10000 up.
            if(entryNum >= 2000 && entryNum < 5000)
                sum = 2;
            else if(entryNum >= 5000 && entryNum < 10000)
                sum = 3;
            else if(entryNum >= 10000)
                sum = 4;
            sum = 1+w.random(sum);
            string getItemString = "【順位報酬】\n";
            RankRewardLib rewardLib = new RankRewardLib();
            // Each pick draws one reward ID, stores it through gdd, and adds its name to the popup
            // text.
            for (int i = 0; i < sum; i++)
            {
                int id = rewardLib.getReward(level_min);
                this.gdd.addSoko2(new Item(gdd, id, 1));
                getItemString += "★" + rewardLib.getName(id) + "\n";
            }
            getItemString += "を獲得！\n" + rank + "位！\n参加者" + entryNum + "人\n(一日一回:0時ﾘｾｯﾄ)";
            InfoWindow.makeOK(getItemString, transform.parent);
        }
    }

    private void merit_infoInit()
    {
    }

    private void merit_infoLoop()
    {

    }

    private void waitwaitInit()
    {
        // WAIT is the resting scene; only button_cancel leaves it.
        if (this.ob_loading != null)
            Destroy(this.ob_loading);
    }

    private void waitwaitLoop()
    {

    }

    private void outInit()
    {
        // Starts the fade-out and gives it 0.2 s before END.
        ef_out.enabled = true;
        setWait(0.2f);
    }

    private void outLoop()
    {
        if (isWaitEnd() == true)
            changeScene(Scene.END);
    }

    private void endInit()
    {
        // Turns input back on before the window destroys itself.
        InputKey.allOff(false);
        Destroy(this.gameObject);
    }

    private void endLoop()
    {
    }

    public void button_cancel()
    {
        // Each button acts only in WAIT, so taps during loading or network scenes are ignored.
        if (scene != Scene.WAIT)
            return;
        My.GameData.seCancel();
        changeScene(Scene.OUT);
    }

    public void button_top()
    {
        if (scene != Scene.WAIT)
            return;
        My.GameData.seOK();
        // Shows the top list and hides the nearby list; button_near does the reverse.
        ob_top.SetActive(true);
        ob_near.SetActive(false);
    }

    public void button_near()
    {
        if (scene != Scene.WAIT)
            return;
        My.GameData.seOK();
        ob_top.SetActive(false);
        ob_near.SetActive(true);
    }

    /// <summary>
    /// Shows the maintenance notice and removes the overlay. Callers return right after it so no
    /// later changeScene overrides OUT.
    /// </summary>
    private void noPHP()
    {
        InfoWindow.makeOK("ネットランキングを使うことが出来ません。\n" +
            "現在メンテナンス中の可能性があります。\n" +
            "AORYUの本ゲームのお知らせに詳細がある場合があります。", transform.parent);
        if (this.ob_loading != null)
            Destroy(this.ob_loading);
        changeScene(Scene.OUT);
    }
}
