/*
 * Shows the volume indicator at x 192, y 223 on the 240 by 240 screen for 51 frames after on is
 * called. The fade-in flag is set at frame 0 and the fade-out flag at frame 45, and the icon
 * switches source column every 3 frames during the first 20.
 */
using UnityEngine;


using EvteDor;
//音量

public class commonVolumeDraw
{
  private Image img;
  private Graphics g;
  private MySound so;
  public bool action = false;
  public int draw_count = 0;
  public int draw_a = 0;

  //本来のディスプレイ解像度
  public static int displayW = 240;
  public static int displayH = 240;
  public int posX = displayW - 45 - 3;
  public int posY = displayH - 14 - 3;
  private tips_Doja5_draw tDd = new tips_Doja5_draw();

  public commonVolumeDraw(Graphics gr, MySound so)
  {
    g = gr;
    this.so = so;
    img = tDd.load_image("sys_volume.gif");
  }

  public void draw()
  {
    if (action)
    {

      if (draw_count == 0)
      {
        tDd.feedIn_run = true;
      }
      if (draw_count == 45)
      {
        tDd.feedOut_run = true;
      }
      tDd.feedIn(img);
      tDd.feedOut(img);

      tDd.drawImage(g, img, posX, posY, 0, 0, 45, 14);

      // The bar grows 6 px per step. With volumeStep 5 each step is 20, so volumeAll 60 gives wi 3
      // and a 32 px bar.
      int wi = so.volumeAll / (100 / so.volumeStep);
      tDd.drawImage(g, img, posX, posY, 0, 14, 14 + 6 * wi, 14);

      int goma_x = 0;
      if (draw_count % 6 < 3 && draw_count < 20)
      {
        goma_x = 1;
      }
      tDd.drawImage(g, img, posX, posY, 0 + 12 * goma_x, 28, 12, 14);

      draw_count++;
      if (draw_count > 50)
      {

        draw_count = 0;
        action = false;
        draw_a = 0;
      }
    }
  }

  /// <summary>
  /// Calling this while the indicator is already showing restarts the count at 1, so the fade-in is
  /// not triggered again.
  /// </summary>
  public void on()
  {
    action = true;
    if (draw_count > 0)
    {
      draw_count = 1;
    }
    else
    {
      draw_count = 0;
    }
  }
}
