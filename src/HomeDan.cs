/*
 * Runs the dungeon entry screen. In scene 0 the player picks the latest floor or floor selection,
 * plus the same two choices for the added dungeon when gd.addDangeon is 1; in scene 1 a floor
 * number is adjusted. Choosing a destination writes gd.dangeonF, sets gd.homeToDangeon and ends
 * the screen, so the caller acts on those values after isEnd turns true. Chosen floors stay in
 * gd.selectF (1 to gd.fMax) and gd.selectF2 (201 to gd.fMax2) between visits.
 */
using System.Drawing;

/// <summary>
/// ダンジョン選択
/// </summary>
public class HomeDan : HomeSubBase
{
    private Graphics g;
    private EvteDor.MySound s;
    private GameData gd;
    private Keys k;
    private Library l;
    private commonVolumeDraw cv;
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
    private bool on = true;
    private Image[] img;
    private int fc;
    /// <summary>
    /// 0 is the destination list; 1 is the floor picker for the row held in select.
    /// </summary>
    private int scene;
    /// <summary>
    /// Rows: 0 is the latest floor, 1 chooses a floor, 2 is the latest added floor, 3 chooses an
    /// added floor. Rows 2 and 3 can only be reached when gd.addDangeon is 1.
    /// </summary>
    private int select;

    public HomeDan(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        l = gd.l;
        this.cv = cv;

        string[] imgName = {
			//ウインドウ,メニューウインドウ,背景
			"home/home_titlewin", "dangeon/menu/supply/window", "home/back_dan"
		};
        img = new Image[imgName.Length];
        for (int i = 0; i < imgName.Length; i++)
        {
            img[i] = tDd.load_image("img/" + imgName[i] + ".gif");
        }

        tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
    }

    public void exe()
    {
        if (!on)
        {
            return;
        }
        key();
        task();
        draw();
        fc++;
        tCw.sleepWait(0);
    }

    private void end()
    {
        on = false;
    }

    public bool isEnd()
    {
        return !on;
    }

    private void key()
    {
        // This ends the screen, yet the checks below still run in the same call.
        if (k.SOFT1() || k.num1())
        {
            end();
        }
        if (scene == 0)
        {
            if (k.Select())
            {
                s.se(0);
                // Rows 0 and 2 leave at once; rows 1 and 3 open the floor picker.
                if (select == 0 || select == 2)
                {
                    if (select == 0)
                    {
                        gd.dangeonF = gd.fMax;
                    }
                    else
                    {
                        // For row 2, dangeonF is only written when addDangeon is 1.
                        if (gd.addDangeon == 1 && select == 2)
                        {
                            gd.dangeonF = gd.fMax2;
                        }
                    }
                    gd.homeToDangeon = true;
                    end();
                    return;
                }
                scene++;
                tDw.setSoftLabel(commonCanvas.frame, "戻る", "ｷｬﾝｾﾙ");
                return;
            }
            else
            {
                if (k.Up())
                {
                    s.se(2);
                    select--;
                    // Up wraps from row 0 to the last row: row 1 normally, row 3 with the added
                    // dungeon.
                    if (select < 0)
                    {
                        select = 1;
                        if (gd.addDangeon == 1)
                        {
                            select = 3;
                            return;
                        }
                    }
                    return;
                }
                if (k.Down())
                {
                    s.se(2);
                    select++;
                    // Down wraps past the last row back to 0.
                    if (gd.addDangeon == 0 && select > 1)
                    {
                        select = 0;
                        return;
                    }
                    if (gd.addDangeon == 1 && select > 3)
                    {
                        select = 0;
                        return;
                    }
                }
            }
        }
        else
        {
            if (scene == 1)
            {
                // Returns to the list; any floor change made in the picker is kept in gd.
                if (k.SOFT2() || k.num3())
                {
                    s.se(1);
                    tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
                    scene = 0;
                }
                if (k.Select())
                {
                    s.se(0);
                    // Row 1 enters at gd.selectF; row 3 enters at gd.selectF2 only when addDangeon
                    // is 1.
                    if (select == 1)
                    {
                        gd.dangeonF = gd.selectF;
                    }
                    else
                    {
                        if (gd.addDangeon == 1 && select == 3)
                        {
                            gd.dangeonF = gd.selectF2;
                        }
                    }
                    gd.homeToDangeon = true;
                    end();
                    return;
                }
                else
                {
                    if (k.Up())
                    {
                        s.se(2);
                        // Up raises the floor by one; row 1 edits selectF up to fMax, and any
                        // other row edits selectF2 up to fMax2.
                        if (select == 1)
                        {
                            gd.selectF++;
                            if (gd.selectF > gd.fMax)
                            {
                                gd.selectF = gd.fMax;
                                return;
                            }
                        }
                        else
                        {
                            gd.selectF2++;
                            if (gd.selectF2 > gd.fMax2)
                            {
                                gd.selectF2 = gd.fMax2;
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (k.Down())
                        {
                            s.se(2);
                            if (select == 1)
                            {
                                gd.selectF--;
                                if (gd.selectF < 1)
                                {
                                    gd.selectF = 1;
                                    return;
                                }
                            }
                            else
                            {
                                gd.selectF2--;
                                if (gd.selectF2 < 201)
                                {
                                    gd.selectF2 = 201;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Left lowers the floor by 10 and Right raises it by 10, within the
                            // same bounds; selectF 5 with Left gives -5, which is clamped to 1.
                            if (k.Left())
                            {
                                s.se(2);
                                if (select == 1)
                                {
                                    gd.selectF -= 10;
                                    if (gd.selectF < 1)
                                    {
                                        gd.selectF = 1;
                                        return;
                                    }
                                }
                                else
                                {
                                    gd.selectF2 -= 10;
                                    if (gd.selectF2 < 201)
                                    {
                                        gd.selectF2 = 201;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (k.Right())
                                {
                                    s.se(2);
                                    if (select == 1)
                                    {
                                        gd.selectF += 10;
                                        if (gd.selectF > gd.fMax)
                                        {
                                            gd.selectF = gd.fMax;
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        gd.selectF2 += 10;
                                        if (gd.selectF2 > gd.fMax2)
                                        {
                                            gd.selectF2 = gd.fMax2;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void task()
    {
    }

    public void draw()
    {
        for (int j = 0; j < 5; j++)
        {
            for (int k = 0; k < 5; k++)
            {
                tDd.drawImage(g, img[2], 0 + k * 48, 0 + j * 48);
            }
        }
        tDd.drawImage(g, img[0], 0, 2);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, "ダンジョン", 3, 16);
        tDd.drawImage(g, img[1], (240 - img[1].getWidth()) / 2, (240 - img[1].getHeight()) / 2);
        if (scene == 0)
        {
            // Highlight top is 94 + 12 * select, which puts it under the text drawn at 106 + 12 *
            // row.
            drawSelect(45, 94 + select * 12, 150, 12);
            tDd.setColor(g, 255, 255, 255);
            string[] str = {
				"最新階へ " + gd.fMax + "F",
				"階を選択する",
				"追加ダンジョン最新" + gd.fMax2 + "F",
				"追加ダンジョン階選択"
			};
            for (int j = 0; j < str.Length; j++)
            {
                // Without the added dungeon, only the first two lines are drawn.
                if (gd.addDangeon == 0 && j > 1)
                {
                    break;
                }
                tDd.drawString(g, str[j], 53, 106 + 12 * j);
            }
        }
        else
        {
            // The picker shows selectF, or selectF2 when row 3 is being edited.
            int f = gd.selectF;
            if (select == 3)
            {
                f = gd.selectF2;
            }
            string[] str = { f + "F", "↑↓で±1", "←→で±10" };
            tDd.setColor(g, 255, 255, 255);
            for (int j = 0; j < str.Length; j++)
            {
                tDd.drawString(g, str[j], 53, 106 + 12 * j);
            }
        }
        cv.draw();
        tDd.unlock(g);
    }

    /// <summary>
    /// Same fill as in the alchemy screen: two overlapping rectangles that leave the four corner
    /// pixels unpainted.
    /// </summary>
    private void drawSelect(int x, int y, int w, int h)
    {
        tDd.setColor(g, 83, 128, 255);
        tDd.fillRect(g, x, y + 1, w, h - 2);
        tDd.fillRect(g, x + 1, y, w - 2, h);
    }
}
