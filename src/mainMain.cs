/*
 * Holds a placeholder title scene and the canvas that switches scenes. tempQVGA3_Canvas.exe sets
 * up graphics, hands the sound object a list of effect names and requests the title. After that,
 * gamesene is the per-frame step: when the requested scene differs from the current one, it
 * prepares save data if leaving the title, builds the matching commonMain subclass, and then runs
 * that scene's exe. Scenes ask for a change only by writing sn.nextSene.
 */
using UnityEngine;

using EvteDor;

    public class tempMain : commonMain
    {

        /// <summary>
        /// exe runs once at construction and draws one grey frame with a label and the volume
        /// indicator.
        /// </summary>
        public tempMain(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, MySound so, Frame f)
        : base(s, gr, k, cv, gd, so, f)
        {

            exe();
        }

        public void exe()
        {
            // ボタンの表示
            tDw.setSoftLabel(f, "終了", "説明");
            // Each soft key clears key state and only requests a scene; the switch itself happens
            // on the canvas's next gamesene call.
            if (keys.SOFT1())
            { // 終了
                keys.reset();
                sn.nextSene = sn.END;
            }
            else if (keys.SOFT2())
            { // 説明
                keys.reset();
                sn.nextSene = sn.EXPLAIN;
            }

            // 画面埋め
            tDd.setColor(g, 50, 50, 50);
            tDd.fillRect(g, 0, 0, 240, 240);

            tDd.drawStringHuti(g, "ﾀｲﾄﾙ画面", 50, 50);
            tCw.sleepWait(0);
            // 音量
            cVD.draw();

            tDd.unlock(g);
        }
    }


//--------------------------

    public class tempQVGA3_Canvas : commonCanvas
    {
        private commonMain cm;
        private int sys_display_W = 240;
        private int sys_display_H = 240;

        public tempQVGA3_Canvas()
        {
        }

        private static bool stop_on = false;

        public void exe()
        {
            tDd.gSet(g, new Frame());

            string[] se = { "select.mld", "cancel.mld", "carsol.mld", "sell.mld", "damage.mld", "equip.mld", "get.mld", "lvup.mld", "recover.mld", "skillchange.mld", "steps.mld", "ab_icon1.mld", "ab_icon2.mld", "ab_icon3.mld", "ab_icon4.mld", "ab_result1.mld", "ab_result2.mld", "ab_special.mld", "ab_start.mld", "ag.mld" };
            so.loadSe(se);

            sn.nextSene = sn.TITLE;
            gamesene();
        }

        public void gamesene()
        {

            // The static flag set through stop freezes all scene work.
            if (stop_on)
            {
                return;
            }

            if (sn.isChange())
            {
                // sn.scene still holds the title here, so this block runs when leaving it.
                // hajimekara starts from fresh save data with new item options and ranking data,
                // and clamps a negative medal count to 0. tudukikara loads saved data and rebuilds
                // item options only if the first slot is null. If both flags are set, the loaded
                // data wins.
                if (sn.scene == sn.TITLE)
                {
                    if (gd.hajimekara)
                    {
                        gd = new GameData(so);
                        My.GameData unity_gd = GameObject.Find("GameData").GetComponent<My.GameData>();
                        ItemOptionData.makeDataSet(gd, unity_gd.sd);
                        unity_gd.sd.rankSendData = new RankingSendData();
                        unity_gd.sd.rankSendData.afterNew();

                        gd.medal = new MyMedal().getNum();
                        if (gd.medal < 0)
                        {
                            gd.medal = 0;
                        }
                    }
                    if (gd.tudukikara)
                    {
                        gd = new GameData(so);
                        gd.load();
                        My.GameData unity_gd = GameObject.Find("GameData").GetComponent<My.GameData>();
                        if (unity_gd.sd.itemoption[0] == null)
                        {
                            ItemOptionData.makeDataSet(gd, unity_gd.sd);
                        }
                        unity_gd.sd.rankSendData.afterLoad();
                    }
                }
                sn.scene = sn.nextSene;

                if (sn.nextSene == sn.TITLE)
                {
                    // Each scene receives the current gd, which may have just been replaced above.
                    // EXPLAIN builds nothing, so cm keeps the previous scene object.
                    cm = new Title(sn, g, keys, cVD, gd, so, f);
                }
                else if (sn.nextSene == sn.EXPLAIN)
                {
                }
                else if (sn.nextSene == Sene.HOME)
                {
                    cm = new EvteDor.Home(sn, g, keys, cVD, gd, so, f);
                }
                else if (sn.nextSene == Sene.DANGEON)
                {
                    cm = new Dangeon(sn, g, keys, cVD, gd, so, f);
                }
                else if (sn.nextSene == Sene.STORY)
                {
                    cm = new Story(sn, g, keys, cVD, gd, so, f);
                }
                else if (sn.nextSene == sn.END)
                {
                    gd.saveSysData();
                    Application.Quit();
                    return;
                }
            }
            if (cm == null)
            {
                return;
            }
            // The change block above always runs first, so cm was built for this nextSene when it
            // is cast. A change requested inside exe takes effect on the next call.
            if (sn.nextSene == sn.TITLE)
            {
                ((Title)cm).exe();
            }
            else if (sn.nextSene == sn.EXPLAIN)
            {
            }
            else if (sn.nextSene == Sene.HOME)
            {
                ((EvteDor.Home)cm).exe();
            }
            else if (sn.nextSene == Sene.DANGEON)
            {
                ((Dangeon)cm).exe();
            }
            else if (sn.nextSene == Sene.STORY)
            {
                ((Story)cm).exe();
            }
            else if (sn.nextSene == sn.END)
            {
                gd.saveSysData();
                UnityEngine.Application.Quit();
            }
            tCw.sleepWait(0);
        }
        public static void stop(bool b)
        {
            stop_on = b;
        }
    }
