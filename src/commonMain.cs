/*
 * Base for each scene object. It stores the graphics, keys, scene, volume indicator, save data,
 * sound and frame passed in by the canvas, and gives every instance its own drawing and work
 * helpers.
 */
using UnityEngine;

using EvteDor;


/**
 * 共通メインクラス
 */
public class commonMain
{
    // Graphics
    public Graphics g;
    // Frame
    public Frame f;
    // シーン
    public Sene sn;
    // キー
    public Keys keys;
    // 音量
    public commonVolumeDraw cVD;
    //セーブデータ
    public GameData gd;
    //サウンド
    public MySound so;

    // 描画
    public tips_Doja5_draw tDd = new tips_Doja5_draw();
    // 作業
    public tips_Doja3_work tDw = new tips_Doja3_work();
    public tips_CLDC1_work tCw = new tips_CLDC1_work();
    public tips_CLDC1_240 tC2 = new tips_CLDC1_240();


    public commonMain(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, MySound so, Frame f)
    {
        sn = s;
        g = gr;
        keys = k;
        cVD = cv;
        this.gd = gd;
        this.so = so;
        this.f = f;
    }
}
