/*
 * Draws the animated title landscape each frame: a fixed sky, then eleven ScrollObjects layers
 * from far mountains to foreground objects, then the walking character on top. Each layer spawns
 * random images just left of the screen and moves them right until they pass x 240. All layers
 * share one MyWork for their rolls and one static speed multiplier that randomSpeed re-rolls every
 * few seconds, so the whole scene speeds up or slows down while the layers keep their relative
 * speeds. The constructor loads everything before draw is used, and fadein only starts the
 * brightness ramp that fadeLoop applies.
 */
using UnityEngine;

using System.Collections.Generic;

using System;

internal class ScrollMap
{

  private MyWork w;
  private Graphics g;
  private tips_Doja5_draw tDd;

  Image[] img_sky;
  Image[] img_ground;
  Image[] img_object;
  Image[] img_front_tree;
  Image[] img_middle_tree;
  Image[] img_back_tree;
  Image[] img_back_tree2;
  Image[] img_back_object;
  Image[] img_front_mountain;
  Image[] img_back_mountain;
  Image[] img_back_cloud;
  Image[] img_middle_cloud;

  ScrollMap.ScrollObjects so_back_cloud;
  ScrollMap.ScrollObjects so_back_mountain;
  ScrollMap.ScrollObjects so_middle_mountain;
  ScrollMap.ScrollObjects so_middle_cloud;
  ScrollMap.ScrollObjects so_back_tree;

  ScrollMap.ScrollObjects so_back_tree2;
  ScrollMap.ScrollObjects so_back_glass;
  ScrollMap.ScrollObjects so_middle_tree;
  ScrollMap.ScrollObjects so_front_tree;
  ScrollMap.ScrollObjects so_ground;
  ScrollMap.ScrollObjects so_object;

  Image img_shiro;

  int anime = 0;
  int fc = 0;

  /// <summary>
  /// One parallax layer. Images stay in spawn order, so the last list entry is always the newest
  /// one, and nextObject measures against it.
  /// </summary>
  private class ScrollObjects
  {

    private MyWork w;
    private Image[] imgs;
    /// <summary>
    /// Pixels per second before the shared multiplier. A per of 100 lays images edge to edge; lower
    /// values make a sparse layer with random gaps.
    /// </summary>
    private float speed = 1f;
    private int per = 100;
    private int baseY;
    private ScrollObjects.BasePos basepos = ScrollObjects.BasePos.BASELINE;
    private List<ScrollObjects.ScrollObject> list_obs = new List<ScrollObjects.ScrollObject>();
    private int nextXpos;
    private int count;
    private ScrollObject ob;

    private class ScrollObject
    {
      public float x;
      public int y;
      public int imgindex;
      public ScrollObject()
      {
      }

    }

    public enum BasePos
    {
      NONE,
      BASELINE,
      TOP
    }


    public ScrollObjects(MyWork w, Image[] imgs, float speed, int per, int baseY, ScrollObjects.BasePos basepos)
    {
      this.w = w;
      this.imgs = imgs;
      this.speed = speed;
      if (per < 100)
      {
        per /= 2;
      }
      if (per == 0)
      {
        per = 1;
      }
      this.per = per;
      this.baseY = baseY;
      this.basepos = basepos;
      nextXpos = 0;
    }

    private static float speed_add = 1f;

    public static void setSpeedEveryone(float x)
    {
      speed_add = x;
    }

    public void draw(Graphics g, tips_Doja3_draw tDd)
    {
      for (int i = 0; i < list_obs.Count; i++)
      {

        ob = list_obs[i];
        tDd.drawImage(g, imgs[ob.imgindex], (int)ob.x, ob.y);

        if (count > 10)
        {
          ob.x += speed * Time.deltaTime * speed_add;
        }
        else
        {
          // While count, the number spawned so far, is 10 or less, images move at a flat 500 px/s
          // and ignore speed and the multiplier, so the screen fills quickly at startup.
          ob.x += 500 * Time.deltaTime;
        }

        if (ob.x > 240)
        {
          list_obs.RemoveAt(i);
          i--;
        }
      }
      nextObject();
    }

    /// <summary>
    /// Runs once per draw. A new image is due when the layer is empty or the newest image has
    /// reached x -4 (nextXpos stays 0), which means its left edge is about to enter the screen. A
    /// sparse layer then rolls; a failed roll just retries next frame, so the gap behind the newest
    /// image widens the longer the rolls fail.
    /// </summary>
    private void nextObject()
    {
      //次の物体を出すタイミングチェック
      if (list_obs.Count == 0 ||
        list_obs[list_obs.Count - 1].x >= nextXpos - 4)
      {
        //空白タイプか
        if (per < 100)
        {
          //連続して空白が続かないように制御
          if (count < 10)
          {
            if (!w.kakuritu(20))
            {
              return;
            }
          }
          else if (!w.kakuritu(per) || !w.kakuritu(30))
          {
            return;
          }
        }
      }
      else
      {
        return;
      }

      ScrollObject ob = new ScrollObject();
      ob.imgindex = w.random(imgs.Length); //画像をランダムで選択

      if (per == 100 && list_obs.Count > 0)
      {
        // Continuous layers place the new image against the newest one's left edge: newest at x -3
        // with a new image 64 wide gives x -67, so there is no seam.
        ob.x = list_obs[list_obs.Count - 1].x - imgs[ob.imgindex].getWidth();
      }
      else
      {
        ob.x = -imgs[ob.imgindex].getWidth(); //次の物体の出現位置
      }
      ob.y = baseY;
      // BASELINE puts the bottom edge on baseY, so a 40-high tree on 181 gets y 141. TOP puts the
      // top edge there instead.
      if (basepos == BasePos.BASELINE)
      {
        ob.y -= imgs[ob.imgindex].getHeight();
      }

      list_obs.Add(ob);
      count++;
    }


  }

  /// <summary>
  /// The numbers passed are speed, per, baseY and anchor. Mountains and ground use per 100 and tile
  /// without gaps; clouds, trees and objects use smaller per values and appear sparsely.
  /// </summary>
  public ScrollMap(Graphics g, tips_Doja5_draw tdd)
  {

    w = new MyWork();
    this.g = g;
    tDd = tdd;

    img_sky = loadImages("sky1.gif");

    img_ground = loadImages("ground1.gif");
    img_object = loadImages("rock1.gif", "board1.gif", "glass1.gif");

    img_front_tree = loadImages("tree1.gif");
    img_middle_tree = loadImages("tree2.gif");
    img_back_tree = loadImages("backtree1.gif");
    img_back_tree2 = loadImages("backtree2.gif", "backtree3.gif");
    img_back_object = loadImages("backglass1.gif");

    img_front_mountain = loadImages("mountain1.gif");
    img_back_mountain = loadImages("backmountain1.gif");

    img_back_cloud = loadImages("cloud1.gif", "cloud2.gif");
    img_middle_cloud = loadImages("cloud3.gif", "cloud4.gif");

    img_shiro = tDd.load_image("img/dangeon/c1.gif");

    so_back_mountain = new ScrollObjects(w, img_back_mountain, 10, 100, 120, ScrollObjects.BasePos.TOP);
    so_middle_mountain = new ScrollObjects(w, img_front_mountain, 20, 100, 206, ScrollObjects.BasePos.BASELINE);

    so_back_cloud = new ScrollObjects(w, img_back_cloud, 8, 5, 110, ScrollObjects.BasePos.TOP);
    so_middle_cloud = new ScrollObjects(w, img_middle_cloud, 15, 5, 95, ScrollObjects.BasePos.TOP);

    so_back_tree2 = new ScrollObjects(w, img_back_tree2, 30, 30, 181, ScrollObjects.BasePos.BASELINE);
    so_back_tree = new ScrollObjects(w, img_back_tree, 40, 30, 181, ScrollObjects.BasePos.BASELINE);
    so_back_glass = new ScrollObjects(w, img_back_object, 50, 30, 181, ScrollObjects.BasePos.BASELINE);
    so_middle_tree = new ScrollObjects(w, img_middle_tree, 80, 15, 181, ScrollObjects.BasePos.BASELINE);
    so_front_tree = new ScrollObjects(w, img_front_tree, 100, 5, 181, ScrollObjects.BasePos.BASELINE);
    so_ground = new ScrollObjects(w, img_ground, 100, 100, 240, ScrollObjects.BasePos.BASELINE);
    so_object = new ScrollObjects(w, img_object, 100, 5, 181, ScrollObjects.BasePos.BASELINE);
  }

  private Image[] loadImages(params string[] names)
  {
    Image[] ret = new Image[names.Length];
    for (int i = 0; i < ret.Length; i++)
    {
      ret[i] = tDd.load_image("img/title/map/" + names[i]);
    }
    return ret;
  }

  public void draw()
  {
    tDd.drawImage(g, img_sky[0], 0, 0);
    so_back_mountain.draw(g, tDd);
    so_middle_mountain.draw(g, tDd);
    so_back_cloud.draw(g, tDd);
    so_middle_cloud.draw(g, tDd);
    so_back_tree2.draw(g, tDd);
    so_back_tree.draw(g, tDd);
    so_back_glass.draw(g, tDd);
    so_middle_tree.draw(g, tDd);
    so_front_tree.draw(g, tDd);
    so_ground.draw(g, tDd);
    so_object.draw(g, tDd);

    fadeLoop();

    // Walk cycle uses sheet columns 1,0,1,2. anime advances on frames where fc is a multiple of 5
    // and wraps after 4 steps. Each frame reads the 32 by 32 cell at x 32*anime_data[anime], y 32
    // and draws it at 104,149.
    int[] anime_data = { 1, 0, 1, 2 };
    if (fc % 5 == 0)
    {
      anime++;
    }
    if (anime == 4)
    {
      anime = 0;
    }
    tDd.drawImage(g, img_shiro, 104, 149, 0 + 32 * anime_data[anime], 32, 32, 32);


    randomSpeed();

    fc += Etc.getFrameIncrement();
  }

  private float randomspeed_wait = 3;
  private float randomspeed_wait_c = 0;

  /// <summary>
  /// Counts real seconds. When the wait runs out, it sets a new shared multiplier between 0.5 and a
  /// cap of 5 (first roll), 10 (second roll) or 1, then sets a new wait of 1 to 4 seconds.
  /// </summary>
  private void randomSpeed()
  {
    randomspeed_wait_c += Time.deltaTime;
    if (randomspeed_wait_c < randomspeed_wait)
    {
      return;
    }
    randomspeed_wait_c = 0;

    float randomspeed_max = 1;

    if (w.kakuritu(30))
    {
      randomspeed_max = 5;
    }
    else if (w.kakuritu(30))
    {
      randomspeed_max = 10;
    }

    ScrollObjects.setSpeedEveryone(UnityEngine.Random.Range(0.5f, randomspeed_max));
    randomspeed_wait = UnityEngine.Random.Range(1f, 4f);
  }

  private bool fade_on = true; //falseになったらフェードは止まる
  private bool fade_start = false;
  private float fade_time = 1.5f;
  private float fade_c = 0;
  private float fade_add = 1;
  public void fadein()
  {
    fade_start = true;
  }

  /// <summary>
  /// Until fadein is called, brightness is set to 1 every frame. After that, fade_add falls
  /// linearly from 1 to 0 over fade_time (0.75 s elapsed gives 0.5). The value is passed before it
  /// is updated, so the last value passed is the last positive one, and the call stops once fade_on
  /// turns false.
  /// </summary>
  private void fadeLoop()
  {
    if (!fade_on)
    {
      return;
    }

    PixelDraw.canvasBrightnessAll(fade_add);

    if (!fade_start)
    {
      return;
    }

    fade_c += Time.deltaTime;

    fade_add = (fade_time - fade_c) / fade_time;
    if (fade_add <= 0)
    {
      fade_on = false;
    }
  }



}
