/*
 * Holds the shared objects of the game canvas and turns raw key down and up events into key state.
 * Keys, sound and the volume indicator are static, so processEvent works without an instance, but
 * it shows the cVD built by the most recent constructor.
 */
using UnityEngine;


using EvteDor;
/**
 * 共通キャンバスクラス
 */

public class commonCanvas
{
    public static Frame frame;
    public GameData gd;
    public static commonVolumeDraw cVD;
    public Graphics g = new Graphics();
    // Frame
    public Frame f = new Frame();
    // 描画
    public tips_Doja5_draw tDd = new tips_Doja5_draw();
    // 作業
    public tips_CLDC1_work tCw = new tips_CLDC1_work();
    // シーン
    public Sene sn = new Sene();
    // キー
    private int key = -222;

    /// <summary>
    /// The static so is initialized before this runs, so GameData and the indicator receive the
    /// shared sound object; the static frame is replaced with this instance's Frame.
    /// </summary>
    public commonCanvas()
    {
        frame = f;
        gd = new GameData(so);
        cVD = new commonVolumeDraw(g, so);
    }

    /**
   * イベント
   */
    public static Keys keys = new Keys();

    // サウンド
    public static MySound so = new MySound();
    /** Event type DOWN */
    public static int EVENT_TYPE_DOWN = 1;

    /** Event type UP */
    public static int EVENT_TYPE_UP = 2;

    /**
     * 入力処理
     * @param type 入力種別
     * @param param パラメータ
     */
    public static void processEvent(int type, int param_display)
    {
        // キー入力
        if (type == EVENT_TYPE_DOWN)
        {
            keys.input(param_display);
            keys.input2(param_display);
        }
        else if (type == EVENT_TYPE_UP)
        {
            keys.reset();
            keys.reset2();
        }

        if (keys.AST())
        {
            key_AST();
        }
        else if (keys.POU())
        {
            key_POUND();
        }
    }

    public static void key_AST()
    {
        so.volumeUp();
        cVD.on();
    }

    public static void key_POUND()
    {
    }

    public void paint(Graphics g)
    {
    }
}
