/*
 * Same volume indicator as commonVolumeDraw but without fades. It draws the frame, a bar of 14
 * plus 6 px per volume step, and an icon that toggles every 3 frames for the first 20, then hides
 * after 51 frames.
 */
using UnityEngine;


using EvteDor;
//音量

public class commonVolumeDraw2
{
  private Image img;
  private Graphics g;
  private MySound so;
  public bool action = false;
  public int draw_count = 0;

  //本来のディスプレイ解像度
  public static int displayW = 240;
  public static int displayH = 240;
  public int posX = displayW - 45 - 3;
  public int posY = displayH - 14 - 3;
  private tips_Doja3_draw tDd = new tips_Doja3_draw();

  public commonVolumeDraw2(Graphics gr, MySound so)
  {
    g = gr;
    this.so = so;
    img = tDd.load_image("sys_volume.gif");
  }

  public void draw()
  {
    if (action)
    {

      tDd.drawImage(g, img, posX, posY, 0, 0, 45, 14);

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
      }
    }
  }

  /// <summary>
  /// Always restarts the count at 0, even while the indicator is already showing.
  /// </summary>
  public void on()
  {
    action = true;
    draw_count = 0;
  }
}
