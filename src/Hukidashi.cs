/*
 * Runs a timed speech bubble as a state machine that draw advances each frame. The bubble sleeps,
 * fades the window in over 0.2 s, holds the text 10 s, fades out over 0.2 s, then sleeps 5 plus
 * w.random(20) seconds before picking the next line. The constructor's 30 s sleep delays the first
 * bubble; setHukidashi can also start one directly.
 */
using UnityEngine;



internal class Hukidashi
{

  My.GameData gd;
  MyWork w;
  private tips_Doja5_draw tDd;
  private Graphics g;

  public Hukidashi(My.GameData gd, MyWork w, tips_Doja5_draw tdd, Graphics g)
  {
    this.gd = gd;
    this.w = w;
    tDd = tdd;
    this.g = g;
    img_window = tdd.load_image("img/title/hukidashi.png");

    setTime(30);
  }

  private Scene scene = Scene.SLEEP;
  private enum Scene
  {
    NONE,
    IN,
    TEXT,
    WAIT,
    OUT,
    SLEEP
  }
  private Image img_window; //吹き出しウィンドウ
  float window_a = 0;
  private string[] texts = new string[] { string.Empty, string.Empty }; //吹き出しのテキスト

  /// <summary>
  /// Keeps only the first two pieces from MyWork.splitNumHankaku, clears the second line when there
  /// is only one piece, and restarts the fade-in.
  /// </summary>
  public void setHukidashi(string text)
  { //定型
    //スプリットの一行目を格納
    string[] lines = MyWork.splitNumHankaku(text, 8);
    this.texts[0] = lines[0];
    if (lines.Length > 1)
    {
      this.texts[1] = lines[1];
    }
    else
    {
      this.texts[1] = string.Empty;
    }

    scene = Scene.IN;
    setTime(0.2f);
  }

  float time = 0; //何秒表示するか
  float count = 0; //カウント数

  /// <summary>
  /// count restarts here, and addTime runs at the end of draw, so the state checks in draw only see
  /// time from earlier frames.
  /// </summary>
  private void setTime(float x)
  {
    time = x;
    count = 0;
  }

  private void addTime()
  {
    count += Time.deltaTime;
  }

  private bool isTimeEnd()
  {
    if (count >= time)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Each row holds a text, a minimum gd.sd.playnum, and the w.kakuritu argument. Up to 500 random
  /// rows are tried: a row whose minimum exceeds playnum is skipped, and any other row must also
  /// pass its roll. With playnum 12, only rows with minimum 1 or 10 can win. If every try fails,
  /// the default line is shown.
  /// </summary>
  private void nextHukidashi()
  {
    string[,] strs = {
      {"クロロシ","30","20"},
      {"Go!Go!","1","50"},
      {"ワク！　ワク！","10","40"},
      {"ズダダ！","15","30"},
      {"ぐごご！","20","30"},
      {"ラッキー！！！","25","30"},
      {"ふぁぁ…","30","30"},
      {"Zzz…","35","30"},
      {"元気モリモリ！","40","30"},
      {"疲れたぁ","45","30"},
      {"モグモグ…モグ","50","30"},
      {"ぽかぽか","55","30"},
      {"寒い…","60","30"},
      {"シロだよ","1","50" },
      {"おはよう","10","50"},
      {"お昼だよ","15","40"},
      {"夕ご飯！","20","40"},
      {"バイバイ","25","30"},
      {"お休み…","30","30"},
      {"サンキュー！","35","30"},
      {"休日！","40","30"},
      {"月曜日！","45","30"},
      {"(・_・)","1","50"},
      {"(>_・)","10","40"},
      {"(o_o)","15","30"},
      {"(T_T)","20","30"},
      {"(>○<)","25","30"},
      {"(・△・)","30","30"},
      {"オニギリ","1","50"},
      {"せんべい","10","40"},
      {"ピザまん","15","30"},
      {"ポテチ","20","30"},
      {"おでん！","25","30"},
      {"カレー！","30","30"},
      {"紅茶！","35","30"},
      {"マカロン","40","30"},
      {"ショコラ","45","30"},
    };

    string text = "シロだよ";

    int cmax = 500;
    int index = 0;
    while (cmax > 0)
    {
      cmax--;
      index = w.random(strs.GetLength(0));

      //出力可能値なら出力する
      if (gd.sd.playnum < int.Parse(strs[index, 1]))
      {
        //出力条件を満たさなければなにもしない
      }
      else
      {
        //確率で出力する
        if (!w.kakuritu(int.Parse(strs[index, 2])))
        {
          continue;
        }
        text = strs[index, 0];
        break;
      }
    }

    setHukidashi(text);
  }

  public void draw()
  {

    switch (scene)
    {
      case Scene.IN:
        // window_a ramps as count/time from 0 to 1 and is clamped at 1. Text is drawn only at
        // exactly 1, so it stays hidden during both fades.
        window_a = count / time;
        if (window_a >= 1)
        {
          window_a = 1;
          scene = Scene.WAIT;
          setTime(10);
        }
        break;

      case Scene.TEXT:

        break;

      case Scene.WAIT:
        if (isTimeEnd())
        {
          setTime(0.2f);
          scene = Scene.OUT;
        }
        break;

      case Scene.OUT:
        window_a = (time - count) / time;
        if (window_a <= 0)
        {
          window_a = 0;
          scene = Scene.SLEEP;
          setTime(5 + w.random(20));
        }
        break;

      case Scene.SLEEP:
        if (isTimeEnd())
        {
          nextHukidashi();
        }
        break;
    }

    if (window_a > 0)
    {
      tDd.setAlpha(img_window, window_a);
      tDd.drawImage(g, img_window, 0 + (240 - img_window.getWidth()) / 2, 115);
      tDd.resetAlpha(img_window);

      if (window_a >= 1)
      {
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, texts[0], 96, 129);
        if (texts[1].Length > 0)
        {
          tDd.drawString(g, texts[1], 96, 141);
        }
      }
    }

    addTime();
  }


}
