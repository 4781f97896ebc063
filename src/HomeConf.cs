/*
 * Runs the settings screen each frame: key reads input, draw paints three bars and a help line,
 * and soft key 1 ends the screen so that isEnd reports true. Up and Down wrap the cursor over the
 * three rows. Left and Right change the value on the selected row; the action-bar speed is kept in
 * gd.config_speed between 0 and abSpeedMax.
 */
using System.Drawing;

/// <summary>
/// コンフィグハウス
/// </summary>
public class HomeConf : HomeSubBase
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
    private int select;

    private string[] help;
    /// <summary>
    /// Upper bound for gd.config_speed, and also the divisor that sets its bar step width.
    /// </summary>
    private int abSpeedMax = 5;

    public HomeConf(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        l = gd.l;
        this.cv = cv;

        string[] imgName = {
			//ウインドウ,矢印,説明ウインドウ
			"home/home_titlewin",
            "select",
            "dangeon/menu/item/menu_item_notice"
		};
        img = new Image[imgName.Length];
        for (int i = 0; i < imgName.Length; i++)
        {
            img[i] = tDd.load_image("img/" + imgName[i] + ".gif");
        }

        // One help line per row; help.Length sets how many rows the cursor can reach.
        help = new string[3];
        help[0] = "ゲーム中のサウンドの音量を変更。←で音量ダウン。→でアップ。";
        help[1] = "ゲーム中の効果音の音量を変更。←で音量ダウン。→でアップ。";
        help[2] = "アクションバーの最低速度指定。遅くてつらい時にどうぞ。←遅い。→速い。";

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
        // This ends the screen, but the rest of key still runs in this frame.
        if (k.SOFT1() || k.num1())
        {
            end();
        }
        if (k.Up())
        {
            s.se(2);
            select--;
            // Wraps from the top row to the last one.
            if (select < 0)
            {
                select = help.Length - 1;
            }
            return;
        }
        if (k.Down())
        {
            s.se(2);
            select++;
            if (select >= help.Length)
            {
                select = 0;
            }
            return;
        }
        if (k.Right())
        {
            s.se(0);
            if (select == 0)
            {
                s.volumeUpBgm();
                return;
            }
            if (select == 1)
            {
                s.volumeUpSe();
                return;
            }
            if (select == 2)
            {
                // Incremented first, then clamped back to abSpeedMax.
                gd.config_speed++;
                if (gd.config_speed > abSpeedMax)
                {
                    gd.config_speed = abSpeedMax;
                    return;
                }
            }
        }
        else
        {
            if (k.Left())
            {
                s.se(0);
                if (select == 0)
                {
                    s.volumeDownBgm();
                    return;
                }
                if (select == 1)
                {
                    s.volumeDownSe();
                    return;
                }
                if (select == 2)
                {
                    gd.config_speed--;
                    if (gd.config_speed < 0)
                    {
                        gd.config_speed = 0;
                        return;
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
        tDd.setColor(g, 72, 72, 72);
        tDd.fillRect(g, 0, 0, 240, 240);
        tDd.drawImage(g, img[0], 0, 2);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, "コンフィグ", 3, 16);
        //矢印
        tDd.drawImage(g, img[1], 5, 55 + select * 24);
        tDd.setColor(g, 255, 255, 255);
        //BGM音量
        tDd.drawString(g, "BGM音量", 22, 67);
        tDd.setColor(g, 42, 42, 42);
        tDd.fillRect(g, 70, 57, 145, 10);
        tDd.setColor(g, 78, 119, 236);
        // Scales a value from 0 to 100 onto 145 pixels; 50 gives 145 * 50 / 100 = 72.
        tDd.fillRect(g, 70, 57, 145 * s.volumeBgm / 100, 10);
        tDd.setColor(g, 255, 255, 255);
        //SE音量
        tDd.drawString(g, "SE音量", 22, 91);
        tDd.setColor(g, 42, 42, 42);
        tDd.fillRect(g, 70, 81, 145, 10);
        tDd.setColor(g, 78, 119, 236);
        tDd.fillRect(g, 70, 81, 145 * s.volumeSe / 100, 10);
        tDd.setColor(g, 255, 255, 255);
        //AB速度
        tDd.drawString(g, "AB速度", 22, 115);
        tDd.setColor(g, 42, 42, 42);
        tDd.fillRect(g, 70, 105, 145, 10);
        tDd.setColor(g, 78, 119, 236);
        // Integer division gives 145 / 5 = 29 pixels per step, so speed 5 fills all 145 pixels.
        tDd.fillRect(g, 70, 105, 145 / abSpeedMax * gd.config_speed, 10);

        tDd.drawImage(g, img[2], 3, 206);
        tDd.setColor(g, 255, 255, 255);
        // Help text longer than 18 characters is split at character 18 onto a second line.
        if (help[select].Length <= 18)
        {
            tDd.drawString(g, help[select], 9, 223);
        }
        else
        {
            tDd.drawString(g, help[select].substring(0, 18), 9, 223);
            tDd.drawString(g, help[select].substring(18), 9, 235);
        }

        cv.draw();
        tDd.unlock(g);
    }
}
