/*
 * Scene ids plus the current and requested scene. scene starts at -1 and nextSene at 0, so
 * isChange is true until the first switch.
 */
using UnityEngine;


/**
 * 共通シーンクラス
 */
public class commonSene
{
    public int TITLE; // タイトル
    public int EXPLAIN = 1; // 説明
    public int MAIN = 2; // メイン
    public int END = 999; // 終了
    public int NONE = -1; // なし
    public int scene = -1; // シーン番号
    public int nextSene;

    public commonSene()
    {
    }

    public bool isChange()
    {
        return scene != nextSene;
    }
}
