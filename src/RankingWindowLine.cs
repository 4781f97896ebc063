/*
 * Shows one ranking row from a tab-split server record and, when tapped, a popup with that
 * record's details. initTool runs once for each instance: it finds the Canvas and GameData, wires
 * the child widgets by name through setPublic, and blanks the row. setData and setNoData call it
 * too, so a row can be filled before Start. Fields are read by DataPara position, so the enum
 * order must match the record's column order.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankingWindowLine : MonoBehaviour
{
    private MyWork w;
    private My.GameData gd;
    private Canvas canvas;

    public UnityEngine.UI.Image img_back;
    public Text text_rank;
    public UnityEngine.UI.Image img_rankOkan;
    public Sprite[] sprites_okan;
    public Text text_name, text_score;
    public GameObject ob_sub;
    public Text text_lv, text_time, text_replay;

    /// <summary>
    /// Each value is the column index of that field in the tab-split record.
    /// </summary>
    public enum DataPara
    {
        NAME = 0,
        USERID,
        UPDAY,
        UPNUM,
        BASESCORE,
        SCORE,
        F,
        LV,
        KIll,
        TIME,
        REPLAY,
    }

    /// <summary>
    /// Null means the row holds no record; button then shows nothing.
    /// </summary>
    private string[] data;

    // Use this for initialization
    void Start()
    {
        this.initTool();
    }

    private void initTool()
    {
        // The canvas check makes every later call return at once.
        if (canvas != null)
            return;
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        gd = GameObject.Find("GameData").GetComponent<My.GameData>();
        w = gameObject.AddComponent<MyWork>();

        setPublic();
        setNoData();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private bool setpublic_ok;
    /// <summary>
    /// Replaces the inspector references with children found by fixed names, including the okan
    /// image under back_rank and three texts under sub.
    /// </summary>
    private void setPublic()
    {
        if (setpublic_ok == true)
            return;
        setpublic_ok = true;
        img_back = transform.FindChild("back").GetComponent<UnityEngine.UI.Image>();
        text_rank = transform.FindChild("Text_rank").GetComponent<Text>();
        img_rankOkan = transform.FindChild("back_rank").FindChild("okan").GetComponent<UnityEngine.UI.Image>();
        text_name = transform.FindChild("Text_name").GetComponent<Text>();
        text_score = transform.FindChild("Text_score").GetComponent<Text>();
        ob_sub = transform.FindChild("sub").gameObject;
        text_lv = ob_sub.transform.FindChild("Text_lv").GetComponent<Text>();
        text_time = ob_sub.transform.FindChild("Text_time").GetComponent<Text>();
        text_replay = ob_sub.transform.FindChild("Text_replay").GetComponent<Text>();
    }

    public enum ScoreType
    {
        NONE = 0,
        SCORE,
        TIME,
        TIME_HOUR,
    }

    public void setNoData()
    {
        initTool();

        // The gray tint and hidden sub panel mark a row with no record.
        this.img_back.color = new Color(0.5215687f, 0.5215687f, 0.5215687f, 0.68235296f);
        this.text_rank.text = "-----";
        this.img_rankOkan.enabled = false;
        this.text_name.text = "-----";
        this.text_score.text = "-----";
        this.ob_sub.SetActive(false);
    }

    public void setData(int rank, string[] data)
    {
        initTool();

        this.data = data;
        // Records with fewer than 2 fields or an empty USERID are dropped without calling
        // setNoData, so the row keeps whatever it showed before.
        if (data.Length < 2 || data[1].Length < 1)
        {
            this.data = null;
            return;
        }

        this.img_back.color = new Color(1f, 1f, 1f, 0.68235296f);
        this.text_rank.text = string.Empty + rank;
        // Ranks 1 to 3 use sprites_okan[0] to [2].
        if (rank <= 3)
        {
            this.img_rankOkan.sprite = this.sprites_okan[rank - 1];
            this.img_rankOkan.enabled = true;
        }
        // The player's own row, matched by name, takes sprites_okan[3] and a blue tint, replacing
        // any medal.
        if (this.getDStr(data, DataPara.NAME).Equals(gd.sd.rankData.userName))
        {
            this.img_rankOkan.sprite = this.sprites_okan[3];
            this.img_rankOkan.enabled = true;
            this.img_back.color = new Color(0.545098066f, 0.8117647f, 1f, 0.68235296f);
        }
        this.text_name.text = this.getDStr(DataPara.NAME);
        this.text_score.text = string.Empty + this.getD(DataPara.SCORE);

        this.text_lv.text = this.getDStr(RankingWindowLine.DataPara.LV);
        // TIME is in seconds and is shown as minutes:seconds with minutes capped at 99. 3725 shows
        // as 62:05, and 7000 gives 116 minutes, so it shows as 99:40.
        int tm = this.getD(RankingWindowLine.DataPara.TIME);
        int tm_m = tm / 60;
        int tm_s = tm - tm_m * 60;
        if (tm_m > 99)
            tm_m = 99;
        this.text_time.text = string.Empty + w.zero(tm_m, 2) + ":" + w.zero(tm_s, 2);
        this.text_replay.text = string.Empty + this.getD(RankingWindowLine.DataPara.REPLAY);

        this.ob_sub.SetActive(true);
    }


    public string getDStr(DataPara p)
    {
        return data[(int)p];
    }

    /// <summary>
    /// int.Parse throws FormatException when the field is not a number.
    /// </summary>
    public int getD(DataPara p)
    {
        return int.Parse(getDStr(data, p));
    }

    public string getDStr(string[] data, DataPara p)
    {
        return data[(int)p];
    }

    public int getD(string[] data, DataPara p)
    {
        return int.Parse(getDStr(data, p));
    }

    public void button()
    {
        // The sound plays even for an empty row.
        My.GameData.seSelect();
        if (data == null)
            return;
        if (SaveData.isJapanese())
            InfoWindow.makeOK(
                "名前：" + this.text_name.text + "\n" +
                "スコア：" + this.text_score.text + "\n" +
                "最大レベル：" + this.text_lv.text + "\n" +
                "プレイ時間：" + this.text_time.text + "\n" +
                "死亡回数：" + this.text_replay.text + "\n" +
                "到達階層：" + this.getD(DataPara.F) + "\n" +
                "敵撃破数：" + this.getD(DataPara.KIll) + "\n", canvas.transform);
        else
            InfoWindow.makeOK(
                "Name:" + this.text_name.text + "\n" +
                "Score:" + this.text_score.text + "\n" +
                "Max level:" + this.text_lv.text + "\n" +
                "Play time:" + this.text_time.text + "\n" +
                "Replay time:" + this.text_replay.text + "\n" +
                "Dungeon floor：" + this.getD(DataPara.F) + "\n" +
                "Kill monsters：" + this.getD(DataPara.KIll) + "\n", canvas.transform);
    }
}
