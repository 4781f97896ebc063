/*
 * Holds the player's saved settings and progress as plain public fields, with the language flag
 * and player name kept as statics shared by every instance. ItemOptionData keeps an auto-sell flag
 * for each item in SaveData.itemoption. makeDataSet fills that array from the item library, and
 * isAutoSell and setAutoSell search it by ID.
 */
using UnityEngine;
using My;
using System;

public class SaveData
{
    // Option Started
    /// <summary>
	/// BGMのボリューム.
	/// </summary>
	public float volumeBgm = 1f;
    /// <summary>
    /// SEのボリューム.
    /// </summary>
    public float volumeSe = 1f;
    /// <summary>
	/// true="英語";false="日本語".
	/// </summary>
	public static bool english = false;

    public static void setEnglish(bool b)
    {
        SaveData.english = b;
    }

    /// <summary>
    /// The default english of false makes the game Japanese.
    /// </summary>
    public static bool isJapanese()
    {
        return !SaveData.english;
    }

    public bool[] ango = new bool[5];

    /// <summary>
    /// プレイヤー名記録用.
    /// </summary>
    public static string playerName = string.Empty;

    public float attack_up_per = 1.0f;

    // Option ended
    // Customize Start
    /// <summary>
    /// true=自動回転固定.
    /// </summary>
    public bool customize_rotatelock = false;
    /// <summary>
    /// 画面方向指定.
    /// </summary>
    public DeviceOrientation customize_rotatelock_orientation = DeviceOrientation.Portrait;
    /// <summary>
    /// true=ダンジョンクリア記録表示.
    /// </summary>
    public bool customize_showclear = false;
    /// <summary>
    /// true=初動説明封鎖.
    /// </summary>
    public bool nofirst = false;
    /// <summary>
    /// テキスト速度設定.
    /// </summary>
    public int customize_textspeed = 2;
    /// <summary>
    /// パッドポジション：縦.
    /// </summary>
    public VirtualPadPositioning.PartsData[] portrait =
        new VirtualPadPositioning.PartsData[VirtualPadPositioning.PARTS_NUM_MAX];
    /// <summary>
    /// パッドポジション：横.
    /// </summary>
    public VirtualPadPositioning.PartsData[] landscape =
        new VirtualPadPositioning.PartsData[VirtualPadPositioning.PARTS_NUM_MAX];

    /// <summary>
    /// パッドポジション初期値：縦.
    /// </summary>
    public VirtualPadPositioning.PartsData[] portrait_default =
        new VirtualPadPositioning.PartsData[VirtualPadPositioning.PARTS_NUM_MAX];
    /// <summary>
    /// パッドポジション初期値：横.
    /// </summary>
    public VirtualPadPositioning.PartsData[] landscape_default =
       new VirtualPadPositioning.PartsData[VirtualPadPositioning.PARTS_NUM_MAX];

    /// <summary>
    /// ゲームパッドの割り当てキー.
    /// </summary>
    public static int GAMEPAD_NUM_MAX = 8;
    /// <summary>
    /// Eight entries, one for each of the GAMEPAD_NUM_MAX slots.
    /// </summary>
    public KeyCode[] gamepad_keys = new KeyCode[] {
        KeyCode.Joystick1Button0,
        KeyCode.Joystick1Button1,
        KeyCode.Joystick1Button2,
        KeyCode.Joystick1Button3,
        KeyCode.Joystick1Button4,
        KeyCode.Joystick1Button5,
        KeyCode.Joystick1Button6,
        KeyCode.Joystick1Button7};
    // Customize ended
    public int[] op = new int[7];

    /// <summary>
    /// Fixed capacity of 700; makeDataSet throws if the library has more non-empty rows than that.
    /// </summary>
    public ItemOptionData[] itemoption = new ItemOptionData[700];

    public int combo_num = 0;
    public int meat = 0;

    /// <summary>
    /// ネットランキング情報送信用.
    /// </summary>
    public RankingSendData rankSendData = new RankingSendData();

    /// <summary>
    /// ゲームプレイに使うセーブデータ情報があるかどうか.
    /// </summary>
    public bool haveGamesaves = false;

    public int playnum = 0;

    /// <summary>
    /// 隠しショップ登場用フラグ.
    /// </summary>
    public bool[] passwordShop = new bool[200];
    /// <summary>
    /// ネットランキング登録用フラグ.
    /// </summary>
    public bool networkBan = false;

    /// <summary>
    /// ネットバトル情報（勝利数）.
    /// </summary>
    public int netBattleWinNum = 0;

    /// <summary>
    /// ネットランキング2中身.
    /// </summary>
    public SimpleRankingData rankData = new SimpleRankingData();

    /// <summary>
    /// ネット情報ユーザID.
    /// </summary>
    public string userID = string.Empty;

    /// <summary>
    /// ネット情報ユーザPass.
    /// </summary>
    public string userPass = string.Empty;

    public int bugreportListVer = -1;
    public int infoListVer = -1;
    public string limitTimeRankingNet = string.Empty;
    public string loginBonusTime = string.Empty;
    public string infoLimitTime = string.Empty;
    public string bugReportLimitTime = string.Empty;

    /// <summary>
    /// GP貯金額.
    /// </summary>
    public int gp = 0;

    /// <summary>
    /// メダル所持数.
    /// </summary>
    public int medal = 0;

    /// <summary>
    /// ログインボーナス貰った日数.
    /// </summary>
    public int loginDays = 0;

    public bool firstHelpSumi = false;

    public bool infoIcon_new = false;

    public bool liteMode = false;

    public bool bugReport_reportBan = false;
    public int bugReport_report_userReportID_count = 0;
}

public class ItemOptionData
{
    /// <summary>
    /// -1 marks an entry that has not been filled from the library.
    /// </summary>
    public int ID = -1;
    public bool autosell;

    /// <summary>
    /// Rows with a blank first column are skipped and the entries are packed, so with rows 0 and 2
    /// filled and row 1 blank, itemoption[1] holds row 2's ID. New entries replace old ones, which
    /// resets their autosell to false.
    /// </summary>
    public static void makeDataSet(GameData gd, SaveData sd)
    {
        Library l = gd.l;
        int j = 0;
        for (int i = 0; i < l.item.Length; i++)
        {
            if (l.item[i][0].Trim().Length < 1)
                continue;
            sd.itemoption[j] = new ItemOptionData();
            sd.itemoption[j].ID = int.Parse(l.item[i][0]);

            j++;
        }
    }

    /// <summary>
    /// A linear scan that returns the first match. Null slots are skipped, and an ID that is not
    /// found counts as not auto-sold.
    /// </summary>
    public static bool isAutoSell(SaveData sd, int id)
    {
        foreach (ItemOptionData iod in sd.itemoption)
        {
            if (iod == null)
                continue;
            if (iod.ID == id)
                return iod.autosell;
        }
        return false;
    }

    /// <summary>
    /// Changes only the first entry with the ID; an unknown ID changes nothing.
    /// </summary>
    public static void setAutoSell(SaveData sd, int id, bool b)
    {
        for (int i = 0; i < sd.itemoption.Length; i++)
        {
            if (sd.itemoption[i] != null && sd.itemoption[i].ID == id)
            {
                sd.itemoption[i].autosell = b;
                break;
            }
        }
    }
}
