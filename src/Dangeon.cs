/*
 * Runs one dungeon floor as a per-frame state machine. exe reads input, calls task to advance the
 * scene and every sub-sequence, then draws tiles, characters, overlays and the status display in a
 * fixed back-to-front order. init builds the floor from gd.dangeonF and fills map, mapTips, mapC,
 * itemMap, mapChara, mapItem and serchPoint, which the rest of the class reads. Battles, stairs,
 * orbs, messages and choice prompts are each a small step counter advanced one stage per frame,
 * and any that must pause the field sets stop until it finishes. The scene goes S_INIT, S_MAIN,
 * then S_END (directly or through S_OVER), and S_END either loops back to S_INIT for the next
 * floor or requests another scene.
 */
using EvteDor;
using System;
using System.Collections;
using UnityEngine;

public class Dangeon : commonMain
{

    /// <summary>
    /// Static, so the value outlives each Dangeon instance and each floor; addLoopNum and
    /// setLoopNum both clamp it so it never drops below 1.
    /// </summary>
    static int hose_loopnum = 1;

    private MyWork w;
    public AnimeSys anime;
    public PointSys point;
    private Menu menu;

    private Library l;

    /// <summary>
    /// Frame counter advanced by Etc.getFrameIncrement at the end of every exe call and reset to 0
    /// once it passes 1000. The trap tiles, search flash, message icon, level-up blink and
    /// action-gauge pulse all take it modulo a small period.
    /// </summary>
    private int fc = 0;

    //====================================================
    //main用
    //====================================================
    //カウント
    public int scene = 0;
    /// <summary>
    /// Sub-step used only inside S_END: 0 starts the fade-out, 1 waits for fadeEnd, 2 decides the
    /// next floor or scene and resets itself to 0.
    /// </summary>
    private int scene2 = 0;

    /// <summary>
    /// Values for scene. task has a branch for each; the S_CLEAR branch is empty, so a scene left
    /// there does nothing each frame.
    /// </summary>
    public static int S_INIT = 0;
    public static int S_MAIN = 1;
    public static int S_OVER = 2;
    public static int S_CLEAR = 3;
    public static int S_END = 99;

    /// <summary>
    /// Step per facing index: 0 is +y (down the screen), 1 is -x, 2 is -y, 3 is +x. The same
    /// indices are used for muki, the movement keys in exe (Down 0, Left 1, Up 2, Right 3),
    /// scrollMuki and the timing-bar key codes.
    /// </summary>
    private int[] mukiX = new int[] { 0, -1, 0, 1 };
    private int[] mukiY = new int[] { 1, 0, -1, 0 };

    //止める
    public bool stop = false;

    //====================================================
    //ダンジョン作成用（全体）
    //====================================================
    public int darkMax = 0;
    /// <summary>
    /// Logical grid indexed map[x][y]. After init, 0 is wall, 1 is a wall with floor directly below
    /// it, 2 floor, 3 search spot and 4 trap; every walkable test in this class uses a value of 2
    /// or more.
    /// </summary>
    public int[][] map;
    /// <summary>
    /// Tile drawn for each cell. It starts as a copy of map and then gets random variants 7 to 13
    /// for walls and floor; search and trap cells keep 3 and 4, and steel writes 2 back when a spot
    /// is used up.
    /// </summary>
    private int[][] mapTips;
    public int mapW, mapH;
    /// <summary>
    /// Character index per cell, 0 for none. It indexes mapChara, where slot 1 is the player and
    /// slots from 2 are enemies.
    /// </summary>
    public int[][] mapC;
    /// <summary>
    /// Per-cell flag read by drawMinimap to choose between the two floor shades.
    /// </summary>
    public bool[][] mapWalk;
    /// <summary>
    /// mapItem index per cell, 0 for none; makeMapPos only returns cells where this is 0.
    /// </summary>
    public int[][] itemMap;

    //マップTIP用
    private Image img_map;

    //カメラ位置
    public int cameraX = 0, cameraY = 0;

    //キャラ//1プレイヤー、2以下モンスター
    public MapChara[] mapChara;

    /// <summary>
    /// Blocks walking and the Select action in exe, but not the menu, skill-change or minimap keys.
    /// </summary>
    public bool noMove = false;

    //スクロール
    public bool scroll = false;
    /// <summary>
    /// Pixel offset of the tile layer during a one-tile scroll. task adds getMapScrollAddX/Y every
    /// frame and, once either reaches 32, moves the camera one tile in scrollMuki and zeroes both.
    /// </summary>
    public float scrollX = 0, scrollY = 0;
    /// <summary>
    /// Enemy image cache keyed by the string form of the enemy's getEnemy value 24, so enemies that
    /// share that value load one image between them.
    /// </summary>
    private Hashtable eImg = new Hashtable();
    public int scrollMuki = 0;

    //アイテム
    public MapItem[] mapItem;

    //調べるポイント
    public SerchPoint[] serchPoint;

    //階段位置
    public int[] stepsPos = new int[] { 0, 0 };

    //ボス
    public int boss = 0;

    //bool
    private static bool boss_killed = false;

    //BGM、SE
    private int bgm_dangeon = 1;

    //====================================================
    //グラフィック用
    //====================================================
    private Image[] img_bar;

    /// <summary>
    /// Status-display images filled by the constructor. Slot 10 has an empty name and stays null;
    /// the faces drawn by drawGUI use slots 5 to 9 only.
    /// </summary>
    private Image[] img_gui;
    //ミニマップ
    private int minimap_mode = 0;
    /// <summary>
    /// Minimap colours. Walls are translucent black and floor has two shades chosen by mapWalk;
    /// search spots have their own colour, and stairs, enemies and the player are painted over the
    /// cell colour in that order, so the player always wins.
    /// </summary>
    private Color minimap_wall = new Color(0f / 255, 0f / 255, 0f / 255, 150f / 255);
    private Color minimap_walkok = new Color(120f / 255, 170f / 255, 255f / 255);
    private Color minimap_walk = new Color(90f / 255, 140f / 255, 225f / 255);
    private Color minimap_search = new Color(100f / 255, 170f / 255, 100f / 255);
    private Color minimap_steps = new Color(255f / 255, 230f / 255, 120f / 255);
    private Color minimap_enemy = new Color(255f / 255, 130f / 255, 30f / 255);
    private Color minimap_player = new Color(255f / 255, 0f / 255, 0f / 255);

    //　システム用
    private Image[] img_sys;

    //暗くする
    private Image[] img_dark = new Image[5];
    /// <summary>
    /// Darkness level drawn by drawDark. It moves one step toward dark2 on qualifying fc ticks and
    /// never climbs above darkMax.
    /// </summary>
    public int dark = 0;
    /// <summary>
    /// Target darkness. init sets it to darkMax, and drawDark lowers it while gd.lamp is positive.
    /// </summary>
    public int dark2 = 0;

    //クリア＠おわり
    private bool owari = false;
    /// <summary>
    /// Where S_END goes next: 0 continues to the next floor, 1 goes home after the floor is
    /// counted, 2 is a game over with no floor progress. The stairs prompt sets 0 or 1, over sets
    /// 2, and every hundredth floor forces 1.
    /// </summary>
    private int owari_next = 0;
    /// <summary>
    /// Game-over delay; task switches from S_OVER to S_END once this reaches 80.
    /// </summary>
    private int wait = 0;

    //墓
    private bool grave_on = false;
    /// <summary>
    /// Position in grave_t; graveStart resets it to 0.
    /// </summary>
    private int grave_t_index;

    /// <summary>
    /// Vertical offsets subtracted from the grave's y position, one entry per grave_t_time seconds.
    /// graveDraw stops on the last entry and keeps drawing it.
    /// </summary>
    private int[] grave_t = {
        10,8,5,3,0,
        7,5,2,0,
        5,2,0,
        3,1,0,
        2,0,1,0,
    };

    private Image img_grave;
    /// <summary>
    /// Accumulates Time.deltaTime; each time it passes grave_t_time the index advances and the sum
    /// restarts, so the grave animation is timed in seconds rather than frames.
    /// </summary>
    private float grave_t_c = 0;
    private float grave_t_time = 0.01f;

    //調べるエフェクト
    private Image img_ef_search;
    /// <summary>
    /// Which of two 32-pixel frames of img_ef_search is drawn; it flips every 5 fc ticks.
    /// </summary>
    private int efSearchDraw_c;
    /// <summary>
    /// Timer in seconds shared by every search spot drawn; it wraps at 1.5 and nothing is drawn
    /// while it is above 1.
    /// </summary>
    private float efSerchDraw_time = 0;

    //下部の背景
    private Image img_in_back;
    private Image img_addback_black;

    //----------------------------
    //debug
    //----------------------------
    public static bool debug_dark = false;

    //FadeInOut
    private bool fade_on = false;
    /// <summary>
    /// 0 fades in (fade_a falls from 1 to 0 and the overlay switches off), 1 fades out (fade_a
    /// rises to 1 and the overlay stays on).
    /// </summary>
    private int fade_mode;
    /// <summary>
    /// Base frame count passed to Etc.getFrameIncrement to size each fade step.
    /// </summary>
    private int fade_frame = 10;
    /// <summary>
    /// Alpha of the full-screen black rectangle drawn by drawFade.
    /// </summary>
    private float fade_a;

    //バトルのFade
    private bool buttle_fade_on = false;
    /// <summary>
    /// Current strength passed to PixelDraw.canvasBrightnessAll while a battle is on; it moves
    /// between 0 and buttle_fade_a_top.
    /// </summary>
    private float buttle_fade_a;
    /// <summary>
    /// Ceiling for buttle_fade_a. buttle step 1 and is_buttle_fadeEnd compare against it with ==,
    /// so the clamp in exe that sets exactly this value is what lets them pass.
    /// </summary>
    private float buttle_fade_a_top = 0.6f;
    /// <summary>
    /// 0 raises buttle_fade_a, 1 lowers it and turns the effect off at 0, 2 holds it.
    /// </summary>
    private int buttle_fade_mode;

    //バトル用
    private bool buttle_on = false;
    /// <summary>
    /// mapChara index of the character acting in the current battle; 1 is the player.
    /// </summary>
    private int buttle_me = 0;       //戦うやつ
    /// <summary>
    /// Which timing bar to show: BAR_T_ATTACK, BAR_T_GARD or BAR_T_MAGIC.
    /// </summary>
    private int buttle_type = 0;     //戦う種類
    /// <summary>
    /// buttle runs one step per frame: 0 and 1 darken, 5 builds the range, 10 waits for the player
    /// to aim, 15 and 16 run the bar, 17 and 18 the special banner, 20 to 26 the animations, 30
    /// applies damage, 35 and 40 close.
    /// </summary>
    private int buttle_s = 0;        //ステップ


    //ターゲットマップ
    private int[][] buttle_targetMap;
    /// <summary>
    /// True only while the player is aiming in step 10; drawTarget paints the red overlay while it
    /// is set.
    /// </summary>
    private bool buttle_on_targetMap = false;

    //必殺技
    private bool counterattack = false;
    /// <summary>
    /// Set when a guard bar scores 100. The follow-up player action then uses actionMagic and
    /// prints the counter message instead of the normal attack text.
    /// </summary>
    private int hissatu_c;
    /// <summary>
    /// hissatu_c counts from 1 until past 30, then 0 marks the banner finished; hissatu_h is the
    /// opening height of the banner.
    /// </summary>
    private int hissatu_h;
    /// <summary>
    /// hissatu_x is the offset handed to efhissatu.draw, counted down to 0; hissatu_xx is the
    /// banner's wrap-around scroll position.
    /// </summary>
    private int hissatu_x;
    private int hissatu_xx;
    /// <summary>
    /// Number of steps the banner takes to open, and also the value hissatu_c must pass before the
    /// effect is drawn.
    /// </summary>
    private int hissatu_wait = 5;

    /// <summary>
    /// Rebuilt by hissatu for every special, with a level taken from gd.fMax.
    /// </summary>
    private EfSpecialAttack.EfSpecialAttack efhissatu;

    //----------------------------
    //バーシステム用
    //----------------------------
    private bool debug_special = false;

    /// <summary>
    /// Result of the last timing bar: the average score per icon, 0 to 100. buttle and
    /// buttleReflect read it after the bar closes.
    /// </summary>
    private int bar_point = 0;
    /// <summary>
    /// Set by buttle step 15; drawBar clears it in its final phase, which lets buttle step 16
    /// continue.
    /// </summary>
    private bool bar_on = false;
    /// <summary>
    /// bar_s is the bar's phase (0 setup, 1 opening, 2 playing, 3 closing, 5 finishing) and bar_s2
    /// the sub-step within it; bar_c is a short timer in the result part of phase 2.
    /// </summary>
    private int bar_s, bar_s2, bar_c;
    /// <summary>
    /// Animated positions: base-bar height, x of the type label sliding in from 240, and x of the
    /// rank label and rank letter.
    /// </summary>
    private int bar_basebar_h, bar_subbar_x, bar_rank_x, bar_ranka_x;
    /// <summary>
    /// Marker drawn while the icons run; cleared once every icon has been handled.
    /// </summary>
    private bool bar_sankaku;
    private int bar_type;
    /// <summary>
    /// Bar kinds. They also pick the type label img_bar[8 + bar_type], matching bar_attack,
    /// bar_gard and bar_magic at slots 8, 9 and 10 of the constructor's list.
    /// </summary>
    private static int BAR_T_GARD = 1;
    private static int BAR_T_ATTACK = 0;
    private static int BAR_T_MAGIC = 2;
    /// <summary>
    /// Difficulty rank clamped to 0..7. A higher rank gives fewer icons, slower icons, longer gaps
    /// and fewer distinct directions (see makeActionBarIcon).
    /// </summary>
    private int bar_rank;
    /// <summary>
    /// One row per icon: [0] x, [1] y, [2] 1 while visible, [3] required direction 0 to 4 and its
    /// sprite column, [4] hit-effect frame, 0 until the icon is answered.
    /// </summary>
    private int[][] bar_icon;
    /// <summary>
    /// Pixels an icon moves left per frame step.
    /// </summary>
    private int bar_icon_speed;
    /// <summary>
    /// Upper bound of the random extra gap between icon launches.
    /// </summary>
    private int bar_icon_interval;
    /// <summary>
    /// Width of the first, tightest scoring window in actionBarKey.
    /// </summary>
    private int bar_icon_range;
    /// <summary>
    /// bar_icon_index is the icon awaiting a key, bar_icon_indexMake the next icon to launch,
    /// bar_icon_c the countdown to that launch, bar_icon_point the sum of all scores.
    /// </summary>
    private int bar_icon_index, bar_icon_indexMake, bar_icon_c, bar_icon_point;
    /// <summary>
    /// Last single score and the frames left for its pop-up number.
    /// </summary>
    private int bar_icon_ef_point, bar_icon_ef_point_c;

    /// <summary>
    /// x of the result number as it slides in from the right.
    /// </summary>
    private int bar_result_x;
    /// <summary>
    /// Seconds after the icons start during which keys are not read.
    /// </summary>
    private float bar_startwait;

    //メッセージ
    private bool on_mes = false;
    /// <summary>
    /// Indexed by textspeed 0 to 4: adjustments to the window open/close frame base of 8 and the
    /// per-line wait base of 40; e.g. textspeed 4 gives 8 - 2 = 6 and 40 - 10 = 30 before frame
    /// scaling.
    /// </summary>
    private int[] textspeed_w_table = new int[] { 0, 0, 0, -1, -2 };
    private int[] textspeed_meswait_table = new int[] { 20, 10, 0, -5, -10 };
    /// <summary>
    /// Static, so setTextSpeed applies to every later Dangeon; drawMes reads it each time a window
    /// opens.
    /// </summary>
    private static int textspeed = 2;
    /// <summary>
    /// Message window step: 0 timings, 1 opening, 2 takes up to two lines, 3 shows them row by row,
    /// 4 closing, 5 closes or reopens.
    /// </summary>
    private int mes_s = 0;
    /// <summary>
    /// Recomputed in drawMes step 0 from textspeed every time a window opens.
    /// </summary>
    private int mes_win_frame = Etc.getFrameIncrement(8);
    private int mes_mes_wait = Etc.getFrameIncrement(40);

    /// <summary>
    /// Row being revealed: 0 or 1, and 2 once the page is done.
    /// </summary>
    private int mes_row = 0;
    /// <summary>
    /// Countdown shared by the opening, per-row and closing steps.
    /// </summary>
    private int mes_wait = 0;
    /// <summary>
    /// Size of the window while it grows or shrinks.
    /// </summary>
    private int mes_w = 0;
    private int mes_h = 0;
    /// <summary>
    /// Bob offset of the ▼ icon, 0 or 1.
    /// </summary>
    private int mes_iconY = 0;

    /// <summary>
    /// FIFO of pending lines; mes appends and drawMes takes two at a time.
    /// </summary>
    private Vector mesList = new Vector();
    /// <summary>
    /// mesPP holds the two lines taken for the current page; mesP holds what is drawn, each row
    /// copied over when that row starts.
    /// </summary>
    private string[] mesPP = new string[] { "", "" };
    private string[] mesP = new string[] { "", "" };

    //階段
    private int steps_s = 0;
    /// <summary>
    /// Stairs object being used and the key gd.haveKey returned for its level.
    /// </summary>
    private MapItem steps_ob;
    private Item steps_key;

    //オーブ
    private int orb_s = 0;
    /// <summary>
    /// Orb tile being used and the orb gd.haveOrb returned for its level.
    /// </summary>
    private MapItem orb_ob;
    private Item orb_item;

    //ボム
    private Vector bom_v = new Vector();

    //GUI
    private int gui_skillChange_x = 0;
    /// <summary>
    /// Seconds the skill name stays visible after a change; gui_skillChange_x is the icon's slide
    /// offset, counted down by drawGUI.
    /// </summary>
    private float gui_skillChange_wait = 0;

    //顔
    int face_damage = 0;
    /// <summary>
    /// Frame counters; while positive drawGUI shows the hurt or happy face and counts them down,
    /// and happy wins when both are set.
    /// </summary>
    int face_happy = 0;

    //レベルアップ
    int lvup_c = 0;

    //INFO
    private int info_s;
    /// <summary>
    /// Options shown by drawInfo; a single entry is a timed notice with no choice.
    /// </summary>
    private string[] info_mes = new string[] { "" };
    private int info_select = 0;
    /// <summary>
    /// -1 while no choice is ready. When the strip closes it takes info_select, which equals the
    /// option count on cancel, and checkInfo hands it out once.
    /// </summary>
    private int info_selectEnd = -1;
    /// <summary>
    /// Frame counter for the strip's open and close animation and for the single-message timeout.
    /// </summary>
    private int info_c = 0;

    //----------------------------
    //ＤＡＴ系
    //----------------------------
    tips_txt_load ttl = new tips_txt_load();
    tip_AutoMero ta = new tip_AutoMero();

    /// <summary>
    /// Loads every image once. Other methods index these arrays by position, so the order of the
    /// name lists is part of the contract: for example img_bar[8 + bar_type], faces img_gui[5..9]
    /// and img_sys[9] for the special banner.
    /// </summary>
    public Dangeon(Sene s, Graphics gr, Keys k, commonVolumeDraw cv, GameData gd, EvteDor.MySound so, Frame f)
        : base(s, gr, k, cv, gd, so, f)
    {
        w = new MyWork();
        anime = new AnimeSys(gr, so);
        point = new PointSys(gr, "img/dangeon/num7x11x3.gif");
        menu = new Menu(g, so, gd, this, k);

        l = gd.l;

        int i;

        setSoftLabel();

        string[] img1 = { "mes_window", "mes_icon", "item", "steps", "orb", "lv", "e_lv", "e_hpagbar", "hukidashi", "hissatu_base" };
        this.img_sys = new Image[img1.Length];
        for (i = 0; i < this.img_sys.Length; i++)
        {
            img_sys[i] = tDd.load_image("img/dangeon/" + img1[i] + ".gif");
        }

        string[] img2 = { "in_floor", "num7x11", "in_floor_f", "in_scoreP", "num6x10", "in_face1", "in_face2", "in_face3", "in_face4", "in_face5", "", "in_hp", "in_bar", 
			"in_sp", "num6x7", "in_acbar", "in_skillbase", "in_skilltag", "in_skillicon", "in_skill_sword", "skilliconsp" 
        };
        this.img_gui = new Image[img2.Length];
        for (i = 0; i < this.img_gui.Length; i++)
        {
            // An empty name means no image; that slot is left null.
            if (img2[i].Length == 0)
            {
                continue;
            }
            img_gui[i] = tDd.load_image("img/dangeon/" + img2[i] + ".gif");
        }

        string[] img3 = { "bar_window", "bar_icons", "bar_sankaku", "num14x22", "bar_ten", "num6x10_2", "bar_rank", "bar_rankA", "bar_attack", "bar_gard", "bar_magic", "bar_window2"
        };
        this.img_bar = new Image[img3.Length];
        for (i = 0; i < this.img_bar.Length; i++)
        {
            img_bar[i] = tDd.load_image("img/dangeon/" + img3[i] + ".gif");
        }

        img_grave = tDd.load_image("img/dangeon/grave.gif");
        img_ef_search = tDd.load_image("img/dangeon/ef_search.gif");
        img_in_back = tDd.load_image("img/dangeon/in_back.gif");
    }

    /// <summary>
    /// Static so it can be set from outside this instance; checkEncount stops choosing boss music
    /// once it is set, and init clears it on every new floor.
    /// </summary>
    public static void killedBoss()
    {
        boss_killed = true;
    }

    public static bool isKilledBoss()
    {
        return Dangeon.boss_killed;
    }

    public void setSoftLabel()
    {
        // Field labels for the two soft keys; exe replaces them with a close label while the menu
        // is open.
        tDw.setSoftLabel(f, "ﾒﾆｭｰ", "ｽｷﾙ");
    }

    public static void addLoopNum(int x)
    {
        // Adds x and clamps to at least 1; e.g. 1 + (-3) ends at 1.
        Dangeon.hose_loopnum += x;
        if (Dangeon.hose_loopnum < 1)
        {
            Dangeon.hose_loopnum = 1;
        }
    }

    public static void setLoopNum(int x)
    {
        // Same floor of 1 as addLoopNum, applied to a direct assignment.
        Dangeon.hose_loopnum = x;
        if (Dangeon.hose_loopnum < 1)
        {
            Dangeon.hose_loopnum = 1;
        }
    }

    /// <summary>
    /// Per-frame entry point. While the menu's home sub-screen is up only the menu draws, and
    /// nothing runs once another scene has been requested. Otherwise input is read in S_MAIN only,
    /// task advances state, and drawing follows a fixed order so later layers cover earlier ones:
    /// tiles, battle dim, target overlay, characters, grave, darkness, damage numbers, bar, special
    /// banner, animations, level-up, minimap, messages, prompt, status display, menu and fade.
    /// </summary>
    public void exe()
    {
        int i, j, t, tx, ty, c;

        // Returns before task, so the field is frozen while that sub-screen is shown.
        if (menu.isHomeSubNow())
        {
            menu.draw();
            return;
        }

        // Once a different scene is requested this frame does nothing, including drawing.
        if (sn.nextSene != Sene.DANGEON)
        {
            return;
        }

        //SOFTKEY

        if (scene == Dangeon.S_MAIN)
        {
            //SELECT
            bool menuStarted = false;
            // The menu opens only when the field is not stopped; menuStarted keeps the
            // skill-change key from also firing in the same frame.
            if (!stop)
            {
                if (keys.SOFT1() || keys.num1()) // s:ソフト1キー
                {
                    so.se(0);
                    tDw.setSoftLabel(f, "閉じる", "");
                    menu.start();
                    menuStarted = true;
                }
            }

            //Right
            if (!stop && !menuStarted)
            {
                if (keys.SOFT2() || keys.num3()) // s:ソフト2キー
                {
                    so.se(9);
                    // changeSkill runs whenever a skill list exists; the name flash and slide
                    // start only when there is more than one skill to show.
                    if (gd.p.skill != null)
                    {
                        gd.p.changeSkill();
                        if (gd.p.skill.Length > 1)
                        {
                            gui_skillChange_wait = 1;
                            gui_skillChange_x = Etc.getFrameIncrement(5);
                        }
                    }
                }
            }

            //UP, DOWN, LEFT, RIGHT
            if (!noMove && !stop)
            {
                // One direction per frame, checked Down, Left, Up, Right. When move returns false,
                // useSkill2 runs, and it acts only if an enemy stands in the facing cell, so
                // walking into an enemy uses the current skill on it.
                if (keys.DownPad())    // Downキー
                {
                    if (!mapChara[1].move(0))
                    {
                        useSkill2();
                    }
                }
                else if (keys.LeftPad())       // Leftキー
                {
                    if (!mapChara[1].move(1))
                    {
                        useSkill2();
                    }
                }
                else if (keys.UpPad())       // Upキー
                {
                    if (!mapChara[1].move(2))
                    {
                        useSkill2();
                    }
                }
                else if (keys.RightPad())       // Rightキー
                {
                    if (!mapChara[1].move(3))
                    {
                        useSkill2();
                    }
                }
            }

            //SPACE
            if (!noMove && !stop && keys.Select())
            {

                // Stairs or an orb tile under the player take priority; only when checkObject
                // finds neither does Select use the current skill.
                if (!checkObject())
                {
                    useSkill();
                }
            }

            //M
            if (!stop && keys.num7())
            {
                // Opening or cycling the minimap is only allowed when the field is not stopped.
                so.se(0);
                minimap();
            }
            // While the whole-floor map is shown stop is set, so the check above is skipped; this
            // one lets the same key move on to the next mode.
            if (minimap_mode == 1 && keys.num7())
            {
                minimap();
            }

        }

        //Task
        task();

        //マップ描画
        for (i = 0; i < 11; i++)
        {
            for (j = 0; j < 11; j++)
            {
                // The view is an 11 by 11 block starting at the camera; cells off the map draw
                // tile 0 with no item.
                t = 0;
                int it = 0;
                if (j + cameraX >= 0 && j + cameraX < map.Length && i + cameraY >= 0 && i + cameraY < map[0].Length)
                {
                    t = mapTips[j + cameraX][i + cameraY];
                    if (itemMap[j + cameraX][i + cameraY] > 0)
                    {
                        it = itemMap[j + cameraX][i + cameraY];
                    }
                }
                // Trap tile 4 cycles through 4, 5 and 6, five fc ticks each; e.g. fc 7 gives 7 %
                // 15 = 7, the middle third, so tile 5.
                if (t == 4)
                {
                    int ti = 5;
                    if (fc % (ti * 3) < ti * 1)
                    {
                    }
                    else if (fc % (ti * 3) < ti * 2)
                    {
                        t += 1;
                    }
                    else
                    {
                        t += 2;
                    }
                }

                //一部床
                tx = -56 + 32 * j + (int)scrollX;
                ty = -56 + 32 * i + (int)scrollY;
                // Tiles are 32 px from x = -56, so view column 5 lands at 104, the middle of a
                // 240-pixel screen. The sheet holds tiles 0 to 6 on its first row and 7 onward on
                // its second; e.g. tile 11 is cut from (128, 32).
                if (t < 7)
                {
                    tDd.drawImage(g, img_map, tx, ty, (0 + (t * 32)), 0, 32, 32);
                }
                else
                {
                    tDd.drawImage(g, img_map, tx, ty, (0 + ((t - 7) * 32)), 32, 32, 32);
                }

                //調べるポイント
                if (t == 3)
                {
                    // Search spots get the flashing overlay on top of their tile.
                    efSearchDraw(tx, ty);
                }

                //アイテム
                if (it > 0)
                {
                    // itemMap holds mapItem indices, and entries of mapItem may be null.
                    if (mapItem[it] != null)
                    {
                        mapItem[it].draw(tx, ty);
                    }
                }

            }
        }

        //戦闘時の背景黒
        if (buttle_fade_on)
        {
            // Battle dim: mode 0 raises the strength by a fixed share of buttle_fade_a_top, mode 1
            // lowers it and switches the effect off at 0, mode 2 holds it. It is applied after the
            // tiles and before the target overlay and characters.
            if (buttle_fade_mode == 0)
            {
                buttle_fade_a = buttle_fade_a + buttle_fade_a_top / (4 / Etc.getFrameIncrement());
                if (buttle_fade_a >= buttle_fade_a_top)
                {
                    buttle_fade_a = buttle_fade_a_top;
                    // buttle step 1 waits for an exact match with buttle_fade_a_top, so this clamp
                    // is what lets the battle continue.
                    buttle_fade_mode = 2;
                }
            }
            else if (buttle_fade_mode == 1)
            {
                buttle_fade_a = buttle_fade_a - buttle_fade_a_top / (4 / Etc.getFrameIncrement());
                if (buttle_fade_a <= 0)
                {
                    buttle_fade_a = 0;
                    buttle_fade_mode = 2;
                    buttle_fade_on = false;
                }
            }
            PixelDraw.canvasBrightnessAll(buttle_fade_a);
        }

        //ターゲットのマップ
        drawTarget();

        //キャラ描画
        for (i = 0; i < 11; i++)
        {
            for (j = 0; j < 11; j++)
            {
                if (j + cameraX >= 0 && j + cameraX < map.Length && i + cameraY >= 0 && i + cameraY < map[0].Length)
                {
                    c = mapC[j + cameraX][i + cameraY];
                    // A character is drawn only from the cell matching its own mapX and mapY, so
                    // it is drawn once even if mapC names it in another cell.
                    if (c > 0 && mapChara[c].mapX == j + cameraX && mapChara[c].mapY == i + cameraY)
                    {
                        if (mapChara[c] != null)
                        {
                            mapChara[c].draw();
                        }
                    }
                }
            }
        }

        graveDraw();

        //暗くする
        drawDark();

        //ポイント
        point.draw((int)scrollX, (int)scrollY);

        //戦うゲージ描画
        drawBar();

        //必殺技
        drawHissatu();

        //アニメーション
        anime.draw();

        //レベルアップ
        drawLvup();

        //ミニマップ
        drawMinimap();

        //メッセージ
        drawMes();

        //情報
        drawInfo();

        //コール
        drawGUI();

        menu.draw();

        //フェードイン、フェードアウトエフェクト
        drawFade();


        cVD.draw();
        tDd.unlock(g);
        tCw.sleepWait(0);


        // Wraps so the modulo-based animations keep a bounded counter.
        fc = fc + Etc.getFrameIncrement();
        if (fc > 1000)
        {
            fc = 0;
        }
    }

    /// <summary>
    /// Shades each of the 121 view tiles by its grid distance from the centre plus 0.2 per dark
    /// level, capped at 1, and leaves the player's tile clear; e.g. with dark 1 a neighbouring tile
    /// gets 0.1 + 0.2 = 0.3 and a corner (distance 10) gets 1. It then steps dark toward dark2 and
    /// refreshes dark2 from gd.lamp.
    /// </summary>
    private void drawDark()
    {
        if (dark > 0)
        {
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j++)
                {
                    int a = Math.Abs(5 - j) + Math.Abs(5 - i);
                    float n = a / 10f + dark * 0.2f;
                    if (n > 1)
                    {
                        n = 1.0f;
                    }
                    if (j == 5 && i == 5) { n = 0; }
                    int x = -56 + 32 * j;
                    int y = -56 + 32 * i;
                    PixelDraw.canvasBrightness(x, y, 32, 32, n);
                }
            }
        }
        // fc advances by frame increments, so this step runs only on frames where fc lands exactly
        // on a multiple of 10.
        if (fc % 10 == 0)
        {
            // Rising stops at darkMax even when dark2 is higher; falling has no such limit.
            if (dark < darkMax && dark < dark2)
            {
                dark++;
            }
            else if (dark > dark2)
            {
                dark--;
            }
        }
        // A lamp above 50 clears the target darkness, below that it is 5 - lamp/10; e.g. lamp 30
        // gives 2 and lamp 5 gives 5. With no lamp dark2 is left as it is.
        if (gd.lamp > 0)
        {
            if (gd.lamp > 50)
            {
                dark2 = 0;
            }
            else
            {
                dark2 = 5 - gd.lamp / 10;
            }
        }
    }

    public void over()
    {
        // Freezes the field, queues the fall message, marks gd.gameover, counts the loss in the
        // ranking data and starts the grave; owari_next 2 makes S_END skip floor progress and go
        // home.
        stop = true;
        owari_next = 2;
        scene = Dangeon.S_OVER;
        wait = 0;
        mes(gd.p.name + "はたおれた...");
        gd.gameover = true;
        RankingSendData.getRankingSendData().op_over++;
        graveStart();
    }


    public void graveStart()
    {
        // Restarts the grave animation from its first offset.
        grave_on = true;
        grave_t_index = 0;
        grave_t_c = 0;
    }

    private bool isGraveNow()
    {
        return grave_on;
    }

    private void graveDraw()
    {
        // Draws nothing until graveStart has run; after that the grave stays on screen for the
        // rest of the floor.
        if (!grave_on)
        {
            return;
        }

        // The grave sits over the player's tile at (104, 104), raised by the current offset.
        tDd.drawImage(g, img_grave, 104, 104 - grave_t[grave_t_index]);

        grave_t_c += UnityEngine.Time.deltaTime;
        if (grave_t_c >= grave_t_time)
        {
            grave_t_c = 0;
            grave_t_index++;
            if (grave_t_index >= grave_t.Length)
            {
                grave_t_index = grave_t.Length - 1;
            }
        }
    }

    private void efSearchDraw(int x, int y)
    {
        // Added once per drawn search spot, so the shared timer advances for each one on screen.
        efSerchDraw_time += UnityEngine.Time.deltaTime;
        if (efSerchDraw_time > 1.5f)
        {
            efSerchDraw_time = 0;
        }
        // Hidden for the last part of each 1.5-second cycle, giving a pause between flashes.
        if (efSerchDraw_time > 1f)
        {
            return;
        }
        efSearchDraw_c = (fc % 10) / 5;
        tDd.drawImage(g, img_ef_search, x, y, (0 + (32 * efSearchDraw_c)), 0, 32, 32);
    }

    /// <summary>
    /// Advances the scene one frame. S_INIT builds the floor, starts the fade-in and picks the
    /// floor music; S_MAIN runs scrolling, every character and each sub-sequence in turn; S_OVER
    /// waits; S_END fades out, records progress and chooses what comes next.
    /// </summary>
    private void task()
    {
        int i;
        if (scene == Dangeon.S_INIT)
        {
            scene = Dangeon.S_MAIN;
            init(); // ダンジョン初期化
            fadeIn(); // 画面黒から徐々に表示
            gd.encount = 0;
            gd.encountBgm = false;
            // Music by floor band; e.g. floor 150 plays dangeon2 and floor 290 plays dangeon4.
            // bgm_dangeon is kept so checkEncount can return to it after a fight.
            if (gd.dangeonF <= 100)
            {
                bgm_dangeon = 1;
            }
            else if (gd.dangeonF <= 200)
            {
                bgm_dangeon = 2;
            }
            else if (gd.dangeonF <= 280)
            {
                bgm_dangeon = 3;
            }
            else
            {
                bgm_dangeon = 4;
            }
            so.bgm("dangeon" + bgm_dangeon + ".mld");
        }
        else if (scene == Dangeon.S_MAIN)
        {
            //スクロールするとき
            if (scroll)
            {
                // The tile layer slides opposite to the walk direction while the player stays
                // centred.
                this.scrollX += getMapScrollAddX();
                this.scrollY += getMapScrollAddY();
                // Tiles are 32 px; once either offset crosses that, the move is committed to the
                // camera and the scroll ends.
                if (tCw.abs((int)scrollX) >= 32 || tCw.abs((int)scrollY) >= 32)
                {
                    cameraX += mukiX[scrollMuki];
                    cameraY += mukiY[scrollMuki];
                    scroll = false;
                    scrollX = 0;
                    scrollY = 0;
                }
            }

            //キャラ
            for (i = 0; i < mapChara.Length; i++)
            {
                // Slot 0 is always null; the player and all enemies tick here before the
                // encounter, item, stairs, orb and battle checks react this frame.
                if (mapChara[i] != null)
                {
                    mapChara[i].task();
                }
            }

            //エンカウントしたとき
            checkEncount();

            //ボム
            bom();

            // Each of these reports results only through mes, so they may run every frame.
            checkFirstItem();

            checkSupplyComp();

            useItem();

            //階段
            steps();

            //オーブ
            orb();

            //バトル
            buttle();

            //ACTIONの減少
            if (!stop)
            {
                // A group-5 item's speed-up lasts m_acSpeedTime frame increments and does not run
                // down while the field is stopped.
                if (gd.p.m_acSpeedTime > 0)
                {
                    gd.p.m_acSpeedTime -= Etc.getFrameIncrement();
                }
            }


        }
        else if (scene == Dangeon.S_OVER)
        {
            // Lets the fall message and grave play before the fade-out.
            wait = wait + Etc.getFrameIncrement();
            if (wait >= 80)
            {
                scene = Dangeon.S_END;
            }
        }
        else if (scene == Dangeon.S_CLEAR)
        {
        }
        else if (scene == Dangeon.S_END)
        {
            if (scene2 == 0)
            {
                // fadeOut is started once; the next sub-step polls fadeEnd until the screen is
                // fully black.
                fadeOut(); // 画面徐々に黒へ
                scene2++;
            }
            else if (scene2 == 1)
            {
                if (fadeEnd())
                {
                    scene2++;
                }
            }
            else if (scene2 == 2)
            {
                // Every hundredth floor counts as a clear: owari_next becomes 1 so the player goes
                // home, and that hundred's clear and clearInfo flags are set the first time; e.g.
                // floor 200 sets index 1.
                if (owari_next < 2)
                {
                    if (gd.dangeonF % 100 == 0)
                    {
                        owari_next = 1;
                        i = gd.dangeonF / 100;
                        if (gd.clear[i - 1] == 0)
                        {
                            gd.clear[i - 1] = 1;
                            gd.clearInfo[i - 1] = true;
                        }
                    }
                }
                owari = true;
                bool next = false;
                if (owari_next < 2)
                {
                    // Stories only play when this is not a game over. Every tenth floor after 1
                    // shows story floor/10 once (floor 30 gives storyID 3), and floors 1 to 4 show
                    // 500 + floor once; storyToDangeon is set only when the player is continuing.
                    if (gd.dangeonF > 1 && gd.dangeonF % 10 == 0)
                    {
                        i = gd.dangeonF / 10;
                        if (gd.storyComp_steps[i - 1] == 0)
                        {
                            gd.storyComp_steps[i - 1] = 1;
                            gd.storyID = i;
                            sn.nextSene = Sene.STORY;
                            if (owari_next == 0)
                            {
                                gd.storyToDangeon = true;
                            }
                            next = true;
                        }
                    }
                    else if (gd.dangeonF <= 4)
                    {
                        if (gd.storyComp_tu[gd.dangeonF - 1] == 0)
                        {
                            gd.storyComp_tu[gd.dangeonF - 1] = 1;
                            gd.storyID = 500 + gd.dangeonF;
                            sn.nextSene = Sene.STORY;
                            if (owari_next == 0)
                            {
                                gd.storyToDangeon = true;
                            }
                            next = true;
                        }
                    }
                }
                // The floor advances both when continuing and when going home, but not after a
                // game over.
                if (owari_next < 2)
                {
                    gd.nextF();
                }

                // If no scene change was requested, the next frame runs S_INIT and builds the
                // following floor in this same object.
                if (!sn.isChange())
                {
                    scene = Dangeon.S_INIT;
                }

                // Going home or a game over sends the player HOME only when no story was queued; a
                // queued story takes precedence.
                if (!next)
                {
                    if (owari_next == 1 || owari_next == 2)
                    {
                        sn.nextSene = Sene.HOME;
                    }
                }
                scene2 = 0;
            }
        }
    }

    private float getMapScrollAddX()
    {
        // Sign is opposite to the walk direction because the map slides under the player; e.g.
        // walking right (muki 3) gives -walkSpeed times the frame step on x.
        return -mukiX[scrollMuki] * (mapChara[1].walkSpeed * Etc.getFrameIncrementF());
    }

    private float getMapScrollAddY()
    {
        return -mukiY[scrollMuki] * (mapChara[1].walkSpeed * Etc.getFrameIncrementF());
    }

    /// <summary>
    /// Builds a floor from gd.dangeonF: size, tile set tn, search-spot and trap percentages (eper,
    /// trapMax), darkness, the emax and emin levels, and the enemy, item and search-item lists,
    /// then generates the grid and places everything. Floors 1 to 5 are fixed, 6 to 100 read
    /// data/dangeonData.csv, 101 to 300 are computed; every tenth floor is a boss floor. Lists hold
    /// {id, count} pairs, and chara1, rn and sernum size mapChara, mapItem and importantItemAll2,
    /// so each must cover its list's summed counts.
    /// </summary>
    private void init()
    {
        int i, j, c, a;
        string tmp;
        // Defaults: a 15 by 15 grid, fn 40 for make2, tile set 1, 5 items and 4 search items; eper
        // and trapMax are percentages of the floor cells counted later in a2.
        int w = 15, h = 15;
        int fn = 40;
        int tn = 1;
        int rn = 5;
        int eper = 0;
        int serchP = 4;
        boss = 0;
        //トラップ
        int trapMax = 0;
        int chara1 = 2;
        int emax = 0, emin = 0;
        Vector chara1V = new Vector();
        int cnum = 0;
        Vector item1V = new Vector();
        int itemnum = 0;
        Vector ser1V = new Vector();
        int sernum = 0;

        // Boss floors are 15 by 15, or 20 by 20 on every hundredth floor, with fn 80 and traps
        // from floor 30 on; other floors grow with depth.
        if (gd.dangeonF % 10 == 0)
        {
            w = 15;
            h = 15;
            fn = 80;
            eper = 1;
            if (gd.dangeonF % 100 == 0)
            {
                w = 20;
                h = 20;
            }
            if (gd.dangeonF >= 30)
            {
                trapMax = 70;
            }
        }
        else
        {
            if (gd.dangeonF <= 100)
            {
                //ランダムダンジョン  1〜100
                //マップの広さ
                a = tCw.random2(5);
                // e.g. floor 47: 15 + (int)9.4 = 24 cells per side.
                w = 15 + (int)(0.2f * (gd.dangeonF));
                h = 15 + (int)(0.2f * (gd.dangeonF));
            }
            else if (gd.dangeonF <= 200)
            {
                //ランダムダンジョン  101〜200
                //マップの広さ
                a = tCw.random2(5);
                // e.g. floor 150: 35 + 5 + a.
                w = 35 + (int)(0.1f * (gd.dangeonF - 100)) + a;
                h = 35 + (int)(0.1f * (gd.dangeonF - 100)) + a;
            }
            else if (gd.dangeonF <= 220)
            {
                //ランダムダンジョン  201〜220
                //マップの広さ
                a = tCw.random2(5);
                // e.g. floor 210: 15 + 10 + a.
                w = 15 + (int)(1.0f * (gd.dangeonF - 200)) + a;
                h = 15 + (int)(1.0f * (gd.dangeonF - 200)) + a;
            }
            else if (gd.dangeonF <= 230)
            {
                //ランダムダンジョン  221〜230
                //マップの広さ
                a = tCw.random2(5);
                // e.g. floor 225: 35 + (int)0.5 = 35, plus a.
                w = 35 + (int)(0.1f * (gd.dangeonF - 220)) + a;
                h = 35 + (int)(0.1f * (gd.dangeonF - 220)) + a;
            }
            else
            {
                a = tCw.random2(10);
                // e.g. floor 258: 45 + (int)(28 / 14) = 47, plus a.
                w = 45 + (int)((1f / 14f) * (gd.dangeonF - 230)) + a;
                h = 45 + (int)((1f / 14f) * (gd.dangeonF - 230)) + a;
            }

        }

        // Floors 1 to 5 are fixed: each sets its own enemy, item and search-item lists and counts.
        if (gd.dangeonF == 1)
        {
            chara1 = 0;
            rn = 2;

            //ITEM
            itemnum = itemnum + addV(item1V, 1, 1);
            itemnum = itemnum + addV(item1V, 121, 1);
        }
        else if (gd.dangeonF == 2)
        {
            chara1 = 2;

            //chara1V
            cnum = cnum + addV(chara1V, 1, 2);
        }
        else if (gd.dangeonF == 3)
        {
            chara1 = 4;

            //chara1V
            cnum = cnum + addV(chara1V, 1, 3);
            cnum = cnum + addV(chara1V, 2, 1);

            rn = 1;

            //ITEM
            itemnum = itemnum + addV(item1V, 31, 1);
        }
        else if (gd.dangeonF == 4)
        {
            chara1 = 2;

            //chara1V
            cnum = cnum + addV(chara1V, 1, 2);

            rn = 1;

            //ITEM
            itemnum = itemnum + addV(item1V, 61, 1);

            eper = 2;

            //serch
            a = 250 + tCw.random(2);
            // Each search item here is 250 plus a random draw, replaced by 254 when kakuritu(40)
            // passes.
            if (tCw.kakuritu(40)) { a = 254; }
            sernum += addV(ser1V, a, 1);
            a = 250 + tCw.random(2);
            if (tCw.kakuritu(40)) { a = 254; }
            sernum += addV(ser1V, a, 1);
        }
        else if (gd.dangeonF == 5)
        {
            chara1 = 3;

            //chara1V
            cnum = cnum + addV(chara1V, 1, 1);
            cnum = cnum + addV(chara1V, 2, 2);

            rn = 1;

            //ITEM
            itemnum = itemnum + addV(item1V, 121, 1);

            eper = 2;

            //serch
            a = 250 + tCw.random(2);
            if (tCw.kakuritu(40)) { a = 254; }
            sernum += addV(ser1V, a, 1);
            a = 250 + tCw.random(2);
            if (tCw.kakuritu(40)) { a = 254; }
            sernum += addV(ser1V, a, 1);
            sernum += addV(ser1V, 260, 1);

            emax = 1;
        }
        else if (gd.dangeonF <= 100)
        {
            //ダンジョンデータ読み込み
            tmp = ttl.load_txt("data/dangeonData.csv");
            //改行で区切る
            string[] a1 = tCw.split(tmp, "\n");
            // a walks the CSV line by line. The file is cut into blocks ending with a line that
            // starts with //end; each block covers ten floors ending on the boss floor, so floors
            // 1 to 10 use the first block, 11 to 20 the second, and so on.
            a = 0;
            if (gd.dangeonF > 10)
            {

                // c counts blocks; the loop stops on the //end line that closes the block before
                // this floor's.
                c = 1;
                for (a = 0; a < a1.Length; a++)
                {
                    if (a1[a].indexOf("//end") == 0)
                    {
                        c = c + 1;
                        if (gd.dangeonF % 10 == 0 && c == (gd.dangeonF / 10))
                        {
                            break;
                        }
                        else if (c == (gd.dangeonF / 10) + 1)
                        {
                            break;
                        }

                    }
                }
                // The parameter row is four lines after that //end line, or line index 3 of the
                // file for floors 1 to 10.
                a = a + 4;
            }
            else
            {
                a = a + 3;
            }

            int[] b = null;
            // Position of the floor in its ten, 1 to 10 with boss floors as 10; it drives every
            // interpolation below.
            c = gd.dangeonF % 10;
            if (c == 0) { c = 10; }
            // e.g. floor 23: chara1 = 1 + 3 + 4 + random2(3) and rn = 2 + 3 + random2(3); both are
            // base values for the random ranges taken later.
            chara1 = 1 + (gd.dangeonF / 10 + 1) + (gd.dangeonF / 10) * 2 + tCw.random2((gd.dangeonF / 10) + 1);
            rn = 2 + (gd.dangeonF / 10 + 1) + tCw.random2((gd.dangeonF / 10) + 1);
            // Parameter row: b[0] tile set, b[1] search-spot percent, b[2..3] trap range, b[4..5]
            // darkness range, b[6..7] emax range, b[8..9] emin range.
            b = split(a1[a]);
            tn = b[0];
            eper = b[1];
            //左から何割の位置にあるか
            trapMax = b[2] + (int)(((b[3] - b[2]) / 10f) * c);
            // A 0,0 pair means none. Otherwise the span is counted one wider; e.g. a darkness
            // range of 0 to 2 at c 5 gives (int)(3 / 10 * 5) = 1.
            if (b[4] == 0 && b[5] == 0)
            {
                darkMax = 0;
            }
            else
            {
                darkMax = b[4] + (int)(((1 + b[5] - b[4]) / 10f) * c);
            }
            if (b[6] == 0 && b[7] == 0)
            {
                emax = 0;
            }
            else
            {
                emax = b[6] + (int)(((1 + b[7] - b[6]) / 10f) * c);
            }
            if (b[8] == 0 && b[9] == 0)
            {
                emin = 0;
            }
            else
            {
                emin = b[8] + (int)(((1 + b[9] - b[8]) / 10f) * c);
            }
            int cd = gd.dangeonF % 10;
            // Floors ending in 2, 5, 8 or 0 get emax and emin zeroed, so they get makeSteps(0) and
            // no orb.
            if (cd == 2 || cd == 5 || cd == 8 || cd == 0)
            {
                emax = 0;
                emin = 0;
            }

            a = a + 2;
            // Boss row: b[0] boss id, b[1] trap percent, then up to five (id, count) pairs in
            // b[2..11]. chara1 is the sum of those counts plus 1 for the boss, so mapChara fits
            // them exactly.
            if (gd.dangeonF % 10 == 0)
            {
                b = split(a1[a]);
                boss = b[0];
                trapMax = b[1];
                eper = 2;
                rn = 3;

                //chara1
                chara1 = b[3] + b[5] + b[7] + b[9] + b[11] + 1;
                cnum = cnum + addV(chara1V, b[0], 1);
                if (b[2] > 0)
                {
                    cnum = cnum + addV(chara1V, b[2], b[3]);
                }
                if (b[4] > 0)
                {
                    cnum = cnum + addV(chara1V, b[4], b[5]);
                }
                if (b[6] > 0)
                {
                    cnum = cnum + addV(chara1V, b[6], b[7]);
                }
                if (b[8] > 0)
                {
                    cnum = cnum + addV(chara1V, b[8], b[9]);
                }
                if (b[10] > 0)
                {
                    cnum = cnum + addV(chara1V, b[10], b[11]);
                }
                // Boss floors skip the ordinary enemy table by jumping past the // line that
                // closes it.
                a = a + 2;
                while (true)
                {
                    if (a1[a].indexOf("//") == 0)
                    {
                        break;
                    }
                    a = a + 1;
                }
                a = a + 1;
            }
            else
            {
                // Enemy rows: b[0] id, b[1] weight at the start, b[2] first floor it may appear on
                // (compared with the full floor number), b[3] weight at c 10. The weight grows
                // linearly from b[2]; e.g. {id, 10, 3, 50} at c 7 gives 10 + 40 / 8 * 5 = 35.
                a = a + 2;
                while (true)
                {
                    if (a1[a].indexOf("//") == 0)
                    {
                        break;
                    }
                    b = split(a1[a]);
                    if (b[2] <= gd.dangeonF)
                    {
                        addV(chara1V, b[0], b[1] + (b[3] - b[1]) / (10 - b[2] + 1) * (c - b[2] + 1));
                    }
                    a = a + 1;
                }
                a = a + 1;
                // makeEnemyA picks a total from a range around chara1, replaces chara1V with
                // tallied {id, count} pairs and returns the total, which then becomes chara1 and
                // sizes mapChara.
                cnum = makeEnemyA(chara1V, chara1 - tCw.random(2), chara1 + tCw.random(3) + 1);
                chara1 = cnum;
            }
            // Item rows use the same layout and weighting as enemy rows.
            while (true)
            {
                if (a1[a].indexOf("//") == 0)
                {
                    break;
                }
                b = split(a1[a]);
                if (b[2] <= gd.dangeonF)
                {
                    addV(item1V, b[0], b[1] + (b[3] - b[1]) / (10 - b[2] + 1) * (c - b[2] + 1));
                }
                a = a + 1;
            }
            a = a + 1;
            // rn becomes the real item total and later sizes mapItem.
            itemnum = makeEnemyA(item1V, rn - tCw.random(2), rn + tCw.random(3) + 1);
            rn = itemnum;
            // Search-item rows, same layout; their total sernum sizes importantItemAll2.
            while (true)
            {
                if (a1[a].indexOf("//") == 0)
                {
                    break;
                }
                b = split(a1[a]);
                if (b[2] <= gd.dangeonF)
                {
                    addV(ser1V, b[0], b[1] + (b[3] - b[1]) / (10 - b[2] + 1) * (c - b[2] + 1));
                }
                a = a + 1;
            }
            a = a + 1;
            sernum = makeEnemyA(ser1V, serchP - tCw.random(2), serchP + tCw.random(2) + 1);
        }
        else if (gd.dangeonF <= 200)
        {
            // e.g. floor 150: 4 + 2 + 1 = tile set 7.
            tn = 4 + (gd.dangeonF - 100) / 20 + 1;
            if (gd.dangeonF % 10 == 0)
            {
                eper = 2;
                chara1 = 5;

                // The boss is the first enemy whose column 5 equals this floor; four more come
                // from setEnemyRandom, matching chara1 = 5.
                for (i = 0; i < l.enemy.Length; i++)
                {
                    if (tCw.parse(this.l.enemy[i][5]) == gd.dangeonF)
                    {
                        boss = tCw.parse(this.l.enemy[i][0]);
                        addV(chara1V, tCw.parse(this.l.enemy[i][0]), 1);
                        break;
                    }
                }
                this.setEnemyRandom(chara1V, 4f);
            }
            else
            {
                // Usually 3; one kakuritu(10) pass adds a random extra, otherwise a second
                // kakuritu(10) pass drops it to 1.
                eper = 3;

                if (tCw.kakuritu(10))
                {
                    eper = eper + tCw.random(7);
                }
                else if (tCw.kakuritu(10))
                {
                    eper = 1;
                }

                // e.g. floor 160: (int)(0.05 * 60) = 3.
                darkMax = (int)(0.05f * (gd.dangeonF - 100));
                // a is the floor within the hundred. Only some last digits get levels: 21 to 39
                // ending 3, 7 or 9 set emax; 41 to 69 ending 2, 5 or 8 set emin; 71 and up ending
                // 3, 5 or 9 set both. E.g. a 27 gives emax (int)0.74 + 1 = 1, and a 52 gives emin
                // (int)1.24 + 1 = 2.
                a = gd.dangeonF - 100;
                //状態異常
                if (a >= 21 && a <= 39 && ((a % 10 == 3) || (a % 10 == 7) || (a % 10 == 9)))
                {
                    //20-39のとき
                    emax = (int)((2f / 19f) * (a - 20)) + 1;
                }
                else if (a >= 41 && a <= 69 && ((a % 10 == 2) || (a % 10 == 5) || (a % 10 == 8)))
                {
                    //40-69のとき
                    emin = (int)((3f / 29f) * (a - 40)) + 1;
                }
                else if (a >= 71 && ((a % 10 == 3) || (a % 10 == 5) || (a % 10 == 9)))
                {
                    //70-99のとき
                    emax = (int)((2f / 30f) * (a - 70)) + 1;
                    emin = (int)((3f / 30f) * (a - 70)) + 1;
                }
                // Caps for this hundred: emax at most 2, emin at most 3.
                if (emax > 2)
                {
                    emax = 2;
                }
                if (emin > 3)
                {
                    emin = 3;
                }
                // e.g. a 45: 15 + 5 * 2 + random2(10).
                chara1 = 15 + (a / 10 + 1) * 2 + tCw.random2(10);

                //ELEMENT
                if (a < 60)
                {
                    // Below a 60, 70 percent of the enemies share getEnemy element a/10 + 1 (a 35
                    // gives 4) and the rest are random; 60 to 89 split that 70 percent between two
                    // random elements; 90 and up is all random.
                    setEnemyElement(chara1V, chara1 * 0.7f, a / 10 + 1);
                    setEnemyRandom(chara1V, chara1 * 0.3f);
                }
                else if (a < 90)
                {
                    setEnemyElement(chara1V, chara1 * 0.7f * 0.5f, tCw.random(6));
                    setEnemyElement(chara1V, chara1 * 0.7f * 0.5f, tCw.random(6));
                    setEnemyRandom(chara1V, chara1 * 0.3f);
                }
                else
                {
                    setEnemyRandom(chara1V, chara1);
                }
            }
        }
        else if (gd.dangeonF <= 300)
        {

            // Tile set is random up to floor 269; from 270 it is fixed by depth, e.g. floor 275
            // gives 10 and boss floor 280 gives 10.
            tn = tCw.random(9) + 1;
            if (gd.dangeonF >= 270)
            {
                if (gd.dangeonF % 10 == 0)
                {
                    tn = 9 + (gd.dangeonF - 270) / 10;
                }
                else
                {
                    tn = 9 + (gd.dangeonF - 270) / 10 + 1;
                }
            }
            if (gd.dangeonF % 10 == 0)
            {
                eper = 2;
                chara1 = 5;

                for (i = 0; i < l.enemy.Length; i++)
                {
                    if (tCw.parse(this.l.enemy[i][5]) == gd.dangeonF)
                    {
                        boss = tCw.parse(this.l.enemy[i][0]);
                        addV(chara1V, tCw.parse(this.l.enemy[i][0]), 1);
                        break;
                    }
                }
                this.setEnemyRandom(chara1V, 4f);
            }
            else
            {
                eper = 3;

                if (tCw.kakuritu(10))
                {
                    eper = eper + tCw.random(7);
                }
                else if (tCw.kakuritu(10))
                {
                    eper = 1;
                }

                // e.g. floor 250: (int)(0.05 * 150) = 7; anything below floor 221 has no darkness.
                darkMax = (int)(0.05f * (gd.dangeonF - 100));
                if (gd.dangeonF < 221)
                {
                    darkMax = 0;
                }
                // Same digit pattern as the 101 to 200 band, counted from 200, with higher caps:
                // emax up to 3 (2 while a is 39 or less) and emin up to 4.
                a = gd.dangeonF - 200;
                //状態異常
                if (a >= 21 && a <= 39 && ((a % 10 == 3) || (a % 10 == 7) || (a % 10 == 9)))
                {
                    //20-39のとき
                    emax = (int)((2f / 19f) * (a - 20)) + 1;
                }
                else if (a >= 41 && a <= 69 && ((a % 10 == 2) || (a % 10 == 5) || (a % 10 == 8)))
                {
                    //40-69のとき
                    emin = (int)((4f / 29f) * (a - 40)) + 1;
                }
                else if (a >= 71 && ((a % 10 == 3) || (a % 10 == 5) || (a % 10 == 9)))
                {
                    //70-99のとき
                    emax = (int)((3f / 30f) * (a - 70)) + 1;
                    emin = (int)((4f / 30f) * (a - 70)) + 1;
                }
                if (emax > 3)
                {
                    emax = 3;
                }
                if (emin > 4)
                {
                    emin = 4;
                }
                if (a <= 39 && emax > 2)
                {
                    emax = 2;
                }
                chara1 = 15 + (a / 10 + 1) * 2 + tCw.random2(10);
                // The first twenty floors of this band get far fewer enemies; e.g. a 15: 1 + 2 * 2
                // + random(5).
                if (a < 21)
                {
                    chara1 = 1 + (a / 10 + 1) * 2 + tCw.random(5);
                }

                setEnemyRandom(chara1V, chara1);
            }
        }

        if (gd.dangeonF > 100)
        {
            // Above floor 100 items and search items are drawn by setItemRandom; e.g. floor 157
            // gives 7 + 5 plus a random extra items, and setSerchRandom always asks for 10.
            rn = 7 + (gd.dangeonF % 100) / 10 + tCw.random(5);
            itemnum = setItemRandom(item1V, rn);

            sernum = setSerchRandom(ser1V);
        }

        dark = 0;
        dark2 = darkMax;
        // Debug switch: forces a light darkness and a full lamp.
        if (debug_dark)
        {
            dark2 = 2;
            darkMax = 2;
            gd.lamp = 100;
        }

        img_map = tDd.load_image("img/dangeon/map" + tn + ".gif");
        // Everything below reads the grid through map.Length and map[0].Length, while spot and
        // trap placement use w and h, so the grid is expected to be w by h.
        map = ta.make2(w, h, 40, fn, 90);

        mapTips = Etc.newInt(w, h);

        mapW = w;
        mapH = h;

        mapC = Etc.newInt(w, h);
        mapWalk = Etc.newBool(w, h);
        itemMap = Etc.newInt(w, h);
        //TIPS処理
        int a2 = 0;
        // A generator value of 1 becomes floor 2 and is counted in a2; a 0 cell whose lower
        // neighbour is still an unconverted 1 becomes 1, the wall face. Row i+1 is converted after
        // row i, which is why the neighbour still reads 1 here.
        for (i = 0; i < map[0].Length; i++)
        {
            for (j = 0; j < map.Length; j++)
            {
                if (map[j][i] == 1)
                {
                    map[j][i] = 2;
                    a2++;
                }
                if (i + 1 < map[0].Length && map[j][i] == 0)
                {
                    if (map[j][i + 1] == 1)
                    {
                        map[j][i] = 1;
                    }

                }
            }
        }

        Vector itemVec = new Vector();
        for (i = 0; i < this.l.item.Length; i++)
        {
            if (Integer.parseInt(this.l.item[i][5]) == gd.dangeonF)
            {
                itemVec.addElement(new Item(gd, tCw.parse(l.item[i][0]), 1));
            }
        }

        int itemP = 10;
        int itemDL = 15;
        if (gd.dangeonF >= 101)
        {
            itemP = 20;
            itemDL = 20;
        }
        for (i = 0, j = 0; i < itemP; j++)
        {
            c = tCw.random(l.item.Length);
            int n = tCw.parse(l.item[c][5]);
            if (n > 0 && tCw.abs(gd.dangeonF - n) <= itemDL)
            {
                itemVec.addElement(new Item(gd, tCw.parse(l.item[c][0]), 1));
                i++;
            }
            if (j >= 100)
            {
                break;
            }
        }
        for (i = 0, j = 0; i < 3; j++)
        {
            c = tCw.random(l.item.Length);
            int n = tCw.parse(l.item[c][5]);
            if (n > 0 && (n - gd.dangeonF >= 21))
            {
                itemVec.addElement(new Item(gd, tCw.parse(l.item[c][0]), 1));
                i++;
            }
            if (j >= 100)
            {
                break;
            }
        }
        if (itemVec.size() < 10)
        {
            for (i = 0, j = 0; i < 10; j++)
            {
                c = tCw.random(l.item.Length);
                int n = tCw.parse(l.item[c][5]);
                if (n > 0)
                {
                    itemVec.addElement(new Item(gd, tCw.parse(l.item[c][0]), 1));
                    i++;
                }
                if (j >= 100)
                {
                    break;
                }
            }
        }
        Item[] importantItem = new Item[itemVec.size()];
        for (i = 0; i < importantItem.Length; i++)
        {
            importantItem[i] = (Item)itemVec.elementAt(i);
        }

        //important
        Item[] importantItemAll2 = new Item[sernum];
        // Expands the search list into one Item per count. The array has sernum slots, so sernum
        // must equal the summed counts; every SerchPoint receives the same array.
        c = 0;
        for (i = 0; i < ser1V.size(); i++)
        {
            int[] b = (int[])ser1V.elementAt(i);

            for (j = 0; j < b[1]; j++)
            {
                importantItemAll2[c] = new Item(gd, b[0], 1);
                c++;
            }
        }

        //serch
        serchPoint = new SerchPoint[a2 * eper / 100];
        // Search spots: eper percent of floor cells, each on a random interior cell that is still
        // 2, which is then marked 3; e.g. a2 300 and eper 3 give 9 spots. The loop keeps drawing
        // until enough free cells are hit.
        c = 0;
        while (c < (a2 * eper / 100))
        {
            int x = tCw.random(w - 2) + 1;
            int y = tCw.random(h - 2) + 1;
            if (map[x][y] == 2)
            {
                map[x][y] = 3;
                serchPoint[c] = new SerchPoint(gd, importantItemAll2, x, y);
                c++;
            }
        }

        //トラップ
        c = 0;
        // Traps are placed after the spots and only on cells still 2, so the two never share a
        // cell; e.g. a2 200 and trapMax 70 give 140 traps.
        while (c < (a2 * trapMax / 100))
        {
            int x = tCw.random(w - 2) + 1;
            int y = tCw.random(h - 2) + 1;
            if (map[x][y] == 2)
            {
                map[x][y] = 4;
                c++;
            }
        }

        // Slot 0 stays null, 1 is the player, 2 onward are enemies, so chara1 + 2 slots hold
        // chara1 enemies.
        mapChara = new MapChara[chara1 + 2];
        mapChara[0] = null;//このキャラはnull
        MapChara ob;
        // The player is created once and stored in gd.p; on later floors that same object is
        // re-attached to this scene and placed on a random free walkable cell, and the camera is
        // centred on it either way.
        if (gd.p == null)
        {
            ob = new MapChara(g, gd, this);
            ob.makeP();
            ob.setIndex(1);
            ob.setPos(makeMapPosC());
            ob.setImgHukidashi(img_sys[8]);
            mapChara[1] = ob;
            gd.p = ob;

            setCamera();
        }
        else
        {
            gd.p.setG(g);
            gd.p.setD(this);
            ob = gd.p;
            ob.mapX = 0;
            ob.mapY = 0;
            ob.setPos(makeMapPosC());
            ob.setImgHukidashi(img_sys[8]);
            mapChara[1] = ob;

            setCamera();
        }

        //ENEMY
        c = 2;
        // Enemies take slots from 2 in list order, one per count, each on a free walkable cell.
        for (i = 0; i < chara1V.size(); i++)
        {
            int[] b = (int[])chara1V.elementAt(i);

            for (j = 0; j < b[1]; j++)
            {

                ob = new MapChara(g, gd, this);
                ob.makeE(b[0], getEImg(b[0]), img_sys[6], img_sys[7], img_gui[14]);
                ob.setImgHukidashi(img_sys[8]);
                ob.setIndex(c);
                ob.setPos(makeMapPosC());
                mapChara[c] = ob;

                c++;
            }
        }


        // rn + 3 slots: 0 unused, 1 to rn the items, Length - 2 the orb; makeSteps takes the first
        // empty slot from 1.
        mapItem = new MapItem[rn + 3];
        c = 1;
        for (i = 0; i < item1V.size(); i++)
        {
            int[] b = (int[])item1V.elementAt(i);
            for (j = 0; j < b[1]; j++)
            {
                MapItem ob2;
                ob2 = new MapItem(g, gd, this);
                ob2.makeItem(b[0], img_sys[2]);
                ob2.setIndex(c);
                ob2.setPos(makeMapPos(1));
                mapItem[c] = ob2;

                c++;
            }
        }
        //orb
        if (boss == 0)
        {
            if (emin > 0)
            {
                MapItem orbOb = new MapItem(g, gd, this);
                orbOb.makeOrb(img_sys[4], emin, emax);
                orbOb.setIndex(mapItem.Length - 2);
                orbOb.setPos(makeMapPos(1));
                mapItem[mapItem.Length - 2] = orbOb;
            }
            else
            {
                makeSteps(emax);
            }
        }

        // Cleared so the minimap draws no stairs marker until stepsPos is set again.
        stepsPos[0] = 0;
        stepsPos[1] = 0;

        boss_killed = false;

        //TIPS処理
        int c1;
        // Drawing variants: floor becomes 11, 12 or 13 through chained kakuritu(20), (15) and (10)
        // checks, the wall face 9 or 10, plain wall 7 or 8; search spots and traps keep their own
        // tiles.
        for (i = 0; i < map[0].Length; i++)
        {
            for (j = 0; j < map.Length; j++)
            {
                mapTips[j][i] = map[j][i];
                c1 = mapTips[j][i];
                if (mapTips[j][i] == 2)
                {
                    if (tCw.kakuritu(20))
                    {
                        c1 = 11;
                    }
                    else if (tCw.kakuritu(15))
                    {
                        c1 = 12;
                    }
                    else if (tCw.kakuritu(10))
                    {
                        c1 = 13;
                    }
                }
                else if (mapTips[j][i] == 1)
                {
                    if (tCw.kakuritu(20))
                    {
                        c1 = 9;
                    }
                    else if (tCw.kakuritu(20))
                    {
                        c1 = 10;
                    }
                }
                else if (mapTips[j][i] == 0)
                {
                    if (tCw.kakuritu(20))
                    {
                        c1 = 7;
                    }
                    else if (tCw.kakuritu(20))
                    {
                        c1 = 8;
                    }
                }
                mapTips[j][i] = c1;
            }
        }
    }

    private int[] split(string st)
    {
        // Splits a CSV line on commas and parses every field to int.
        string[] a = tCw.split(st, ",");
        return tCw.parse(a);
    }

    private int addV(Vector v, int id, int num)
    {
        // Returns num so callers can keep a running total while appending.
        int[] a = { id, num };
        v.addElement(a);
        return num;
    }

    /// <summary>
    /// Picks a total between min and max, then repeatedly chooses a random entry of v and accepts
    /// it when kakuritu(its weight) passes, tallying accepted picks by id. v is emptied and
    /// refilled with {id, count} pairs and the total is returned; an empty v returns 0 and stays
    /// empty.
    /// </summary>
    private int makeEnemyA(Vector v, int min, int max)
    {
        int i, j;
        Vector enemyV1 = new Vector();
        int enemyP1 = min + tCw.random(max - min);
        int enemypNum = 0;

        while (v.size() > 0 && enemypNum < enemyP1)
        {
            i = tCw.random(v.size());
            int[] a = (int[])v.elementAt(i);
            if (tCw.kakuritu(a[1]))
            {
                bool b = false;
                // A repeated id increments its existing pair instead of adding a new one.
                for (j = 0; j < enemyV1.size(); j++)
                {
                    int[] c1 = (int[])enemyV1.elementAt(j);
                    if (c1[0] == a[0])
                    {
                        c1[1]++;
                        enemypNum++;
                        b = true;
                        break;
                    }
                }
                if (!b)
                {
                    int[] c1 = { a[0], 1 };
                    enemyV1.addElement(c1);
                    enemypNum++;
                }
            }
        }
        v.removeAllElements();

        for (i = 0; i < enemyV1.size(); i++)
        {
            v.addElement(enemyV1.elementAt(i));
        }
        return enemypNum;
    }

    /// <summary>
    /// Candidates are enemies whose column 5 is not a multiple of 10 and is at most the current
    /// floor and whose column 21 equals id; each is weighted from per by its column 6. (int)n
    /// enemies are then spread over them and {id, count} pairs appended for those used.
    /// </summary>
    private void setEnemyElement(Vector v, float n, int id)
    {
        int total = (int)n;
        int[] per = new int[] { 40, 35, 30, 25, 15, 10 };
        Vector ev = new Vector();
        for (int i = 0; i < l.enemy.Length; i++)
        {
            if (tCw.parse(l.enemy[i][5]) % 10 != 0 && tCw.parse(l.enemy[i][5]) <= gd.dangeonF)
            {
                if (tCw.parse(l.enemy[i][21]) == id)
                {
                    int[] eb = { tCw.parse(l.enemy[i][0]), per[tCw.parse(l.enemy[i][6])], 0 };
                    ev.addElement(eb);
                }
            }
        }

        int num = 0;
        // Each sweep stops at the first candidate that passes, so candidates earlier in the list
        // are favoured.
        while (num < total)
        {
            for (int i = 0; i < ev.size(); i++)
            {
                int[] b = (int[])ev.elementAt(i);
                if (tCw.kakuritu(b[1]))
                {
                    b[2]++;
                    num++;
                    break;
                }
            }
        }

        for (int i = 0; i < ev.size(); i++)
        {
            int[] e1 = (int[])ev.elementAt(i);
            if (e1[2] > 0)
            {
                int[] ec = { e1[0], e1[2] };
                v.addElement(ec);
            }
        }
    }

    /// <summary>
    /// Samples ten candidates with the same floor filter as setEnemyElement (repeats allowed) and
    /// spreads (int)n enemies over them the same way. i first counts the samples down to 0 and is
    /// then reused as the placed count.
    /// </summary>
    private void setEnemyRandom(Vector v, float n)
    {
        int total = (int)n;
        int[] per = new int[] { 40, 35, 30, 25, 15, 10 };

        Vector ev = new Vector();
        int i = 10;
        while (i > 0)
        {
            int r = tCw.random(l.enemy.Length);
            if (tCw.parse(l.enemy[r][5]) % 10 != 0 && tCw.parse(l.enemy[r][5]) <= gd.dangeonF)
            {
                int[] b = { tCw.parse(l.enemy[r][0]), per[tCw.parse(l.enemy[r][6])], 0 };
                ev.addElement(b);
                i--;
            }
        }
        while (i < total)
        {
            for (int a = 0; a < ev.size(); a++)
            {
                int[] b = (int[])ev.elementAt(a);
                if (tCw.kakuritu(b[1]))
                {
                    b[2]++;
                    i++;
                    break;
                }
            }
        }

        for (int a = 0; a < ev.size(); a++)
        {
            int[] c1 = (int[])ev.elementAt(a);
            if (c1[2] > 0)
            {
                int[] n1 = { c1[0], c1[2] };
                v.addElement(n1);
            }
        }
    }

    /// <summary>
    /// Builds 15 weighted candidates and then draws num copies among them, appending {id, count}
    /// pairs to v. Mode 0 takes items whose column 10 is not 4; mode 1 takes only those with column
    /// 10 equal to 4 and may first add weight-100 entries for a subset within 10 floors (clamped to
    /// 101..300). It returns num, the total drawn.
    /// </summary>
    private int setItemRandom(Vector v, int num, int mode)
    {
        int i;
        Vector iV = new Vector();
        int n = 15;

        if (mode == 1)
        {
            if (tCw.kakuritu(35))
            {
                for (i = 0; i < this.l.item.Length; i++)
                {

                    if (tCw.parse(l.item[i][10]) == Item.G_ALCHEMY && tCw.parse(l.item[i][11]) == 200)
                    {
                        if (tCw.kakuritu(50))
                        {
                            int dmax = gd.dangeonF + 10;
                            int dmin = gd.dangeonF - 10;
                            if (dmax > 300)
                            {
                                dmax = 300;
                            }
                            if (dmin < 101)
                            {
                                dmin = 101;
                            }
                            int dn = tCw.parse(l.item[i][5]);
                            if (dn >= dmin && dn <= dmax)
                            {
                                int[] b = { tCw.parse(l.item[i][0]), 100, 0 };
                                iV.addElement(b);
                                n--;
                            }
                        }
                    }
                }
            }
        }

        int dn10;
        while (n > 0)
        {
            i = tCw.random(l.item.Length);
            dn10 = gd.dangeonF;
            // Floors 201 to 230 compare against a stretched floor value: 5 * (F - 200) for 201 to
            // 220 (210 gives 50) and 10 * (F - 220) + 100 for 221 to 230 (225 gives 150).
            if (dn10 >= 201 && dn10 <= 220)
            {
                dn10 = 5 * (dn10 - 200);
            }
            else if (dn10 >= 221 && dn10 <= 230)
            {
                dn10 = 10 * (dn10 - 220) + 100;
            }
            if (tCw.parse(l.item[i][5]) > 0 && tCw.parse(l.item[i][5]) <= dn10)
            {
                if (mode == 0 && tCw.parse(l.item[i][10]) != Item.G_ALCHEMY
                    || mode == 1 && tCw.parse(l.item[i][10]) == Item.G_ALCHEMY)
                {
                    bool ok = false;
                    int per = 35;
                    // Default weight 35. Column 11 gives the weight when column 6 is positive;
                    // when column 6 is 0 the weight rises by 5 per floor past column 5, and
                    // entries over 45 are skipped. E.g. 30 + 5 * (105 - 100) = 55 is skipped.
                    if (tCw.parse(l.item[i][6]) > 0 &&
                        tCw.parse(l.item[i][11]) > 0
                    )
                    {
                        per = tCw.parse(l.item[i][11]);
                    }
                    else if (tCw.parse(l.item[i][6]) == 0 &&
                        tCw.parse(l.item[i][11]) > 0
                    )
                    {
                        per = tCw.parse(l.item[i][11]) + 5 * (gd.dangeonF - tCw.parse(l.item[i][5]));

                        if (per > 45)
                        {
                            ok = true;
                        }
                    }
                    if (!ok)
                    {
                        int[] a = { tCw.parse(l.item[i][0]), per, 0 };
                        iV.addElement(a);
                        n--;
                    }
                }
            }
        }

        // n is 0 here and now counts drawn copies up to num; each random candidate gains one copy
        // when kakuritu(its weight) passes.
        while (n < num)
        {
            int r = tCw.random(iV.size());
            int[] b = (int[])iV.elementAt(r);
            if (tCw.kakuritu(b[1]))
            {
                b[2]++;
                n++;
            }
        }

        for (int r = 0; r < iV.size(); r++)
        {
            int[] c1 = (int[])iV.elementAt(r);
            if (c1[2] > 0)
            {
                int[] n1 = { c1[0], c1[2] };
                v.addElement(n1);
            }
        }
        return num;
    }

    private int setItemRandom(Vector v, int num)
    {
        return setItemRandom(v, num, 0);
    }

    private int setSerchRandom(Vector v)
    {
        return setItemRandom(v, 10, 1);
    }

    private void setCamera()
    {
        // Puts the player at column and row 5 of the 11 by 11 view.
        cameraX = gd.p.mapX - 5;
        cameraY = gd.p.mapY - 5;
    }

    /// <summary>
    /// Puts stairs of level lv in the first empty mapItem slot from 1, on a random plain floor
    /// cell; if every slot is full nothing is added.
    /// </summary>
    public void makeSteps(int lv)
    {
        for (int i = 1; i < mapItem.Length; i++)
        {
            if (mapItem[i] == null)
            {
                MapItem ob2 = new MapItem(g, gd, this);
                ob2.makeSteps(img_sys[3], lv);
                ob2.setIndex(i);
                ob2.setPos(makeMapPos(1));
                mapItem[i] = ob2;

                break;
            }
        }
    }

    private void checkEncount()
    {
        // Swaps music once when an encounter starts and once when it ends; encountBgm records
        // which music is on so it is not restarted every frame. Tenth floors whose boss is alive
        // get boss music, with separate tracks for floor 300 and every hundredth floor.
        if (gd.encount > 0 && !gd.encountBgm)
        {
            gd.encountBgm = true;
            if (gd.dangeonF % 10 == 0 && !isKilledBoss())
            {
                if (gd.dangeonF == 300)
                {
                    so.bgm("lastboss.mp3");
                }
                else if (gd.dangeonF % 100 == 0)
                {
                    so.bgm("boss100.mp3");
                }
                else
                {
                    so.bgm("buttle_boss1.mld");
                }
            }
            else
            {
                so.bgm("buttle1.mld");
            }
        }
        else if (gd.encount <= 0 && gd.encountBgm)
        {
            gd.encountBgm = false;
            so.bgm("dangeon" + bgm_dangeon + ".mld");
        }
    }

    private Image getEImg(int id)
    {
        // Enemies are cached by their getEnemy value 24, so two enemy ids that share it reuse one
        // image.
        int eid = l.getEnemy(id, 24);
        Image n = (Image)eImg[eid + ""];
        if (n == null)
        {
            eImg.put(eid + "", tDd.load_image("img/dangeon/c" + eid + ".gif"));
            return (Image)(eImg[eid + ""]);
        }
        return n;
    }

    /// <summary>
    /// Mode 1 accepts only plain floor (2), mode 0 any walkable value; the cell must also hold no
    /// item. It keeps drawing random cells until one fits.
    /// </summary>
    public int[] makeMapPos(int mode)
    {
        int a, b;
        while (true)
        {
            a = tCw.random(map.Length);
            b = tCw.random(map[0].Length);
            if (mode == 1 && map[a][b] == 2 || (mode == 0 && map[a][b] >= 2))
            {
                if (itemMap[a][b] == 0)
                {
                    int[] c1 = { a, b };
                    return c1;
                }
            }
        }
    }

    public int[] makeMapPos()
    {
        return makeMapPos(0);
    }

    /// <summary>
    /// Random walkable cell with no character in mapC; like makeMapPos it loops until one is found.
    /// </summary>
    public int[] makeMapPosC()
    {
        int a, b;
        while (true)
        {
            a = tCw.random(map.Length);
            b = tCw.random(map[0].Length);
            if (map[a][b] >= 2)
            {
                if (mapC[a][b] == 0)
                {
                    int[] c1 = { a, b };
                    return c1;
                }
            }
        }
    }

    public bool isMapSize(int[] x)
    {
        // Bounds test against mapW and mapH, with x[0] as x and x[1] as y.
        if (0 <= x[0] && x[0] < mapW && 0 <= x[1] && x[1] < mapH)
        {
            return true;
        }
        return false;
    }

    public bool isMapSize(int x, int y)
    {
        return isMapSize(new int[] { x, y });
    }

    public bool isTuro(int[] x)
    {
        // Walkable means inside the map with a value of 2 or more, so search spots and traps
        // count.
        if (isMapSize(x) && map[x[0]][x[1]] >= 2)
        {
            return true;
        }
        return false;
    }

    //ミニマップ
    public void minimap()
    {
        // Cycles mode 0 (local view), 1 (whole floor, which pauses the field through stop) and 2
        // (hidden); stop is cleared first so leaving mode 1 unpauses.
        stop = false;
        minimap_mode++;
        if (minimap_mode > 2)
        {
            minimap_mode = 0;
        }

        if (minimap_mode == 1)
        {
            stop = true;
        }
    }

    /// <summary>
    /// Mode 0 shows a 25 by 25 window around the camera's middle tile at 2 px per cell in the top
    /// right; mode 1 shows the whole floor at 4 px per cell, centred across the 240-pixel width;
    /// mode 2 draws nothing. Each cell starts from its map colour and is then overridden by stairs,
    /// an enemy and the player in that order.
    /// </summary>
    private void drawMinimap()
    {
        if (minimap_mode < 2)
        {
            int mapWidth = 25;
            int mapHeight = 25;
            int cellSize, mapX, mapY;
            if (minimap_mode == 1)
            {
                mapWidth = this.mapW;
                mapHeight = this.mapH;
                cellSize = 4;
                mapX = (240 - cellSize * mapWidth) / 2;
                mapY = 22;
            }
            else
            {
                cellSize = 2;
                mapX = 240 - cellSize * mapWidth - 3;
                mapY = 3;
            }
            for (int i = 0; i < mapHeight; i++)
            {
                for (int j = 0; j < mapWidth; j++)
                {
                    int color = 0;
                    bool walkOk = false;
                    bool enemy = false;

                    if (minimap_mode == 0)
                    {
                        // cameraX + 5 is the player's column, so the window spans 12 cells each
                        // side; e.g. cameraX 10 covers columns 3 to 27, and cells outside the map
                        // keep colour 0.
                        if (cameraX + 5 - mapWidth / 2 + j >= 0 && cameraX + 5 - mapWidth / 2 + j < this.map.Length
                            && cameraY + 5 - mapHeight / 2 + i >= 0 && cameraY + 5 - mapHeight / 2 + i < this.map[0].Length)
                        {
                            color = map[cameraX + 5 - mapWidth / 2 + j][cameraY + 5 - mapHeight / 2 + i];
                            walkOk = mapWalk[cameraX + 5 - mapWidth / 2 + j][cameraY + 5 - mapHeight / 2 + i];

                            int ch = mapC[cameraX + 5 - mapWidth / 2 + j][cameraY + 5 - mapHeight / 2 + i];
                            // ch > 1 leaves out the player; the position check matches the one
                            // used for drawing characters.
                            if (ch > 1 && mapChara[ch].mapX == cameraX + 5 - mapWidth / 2 + j && mapChara[ch].mapY == cameraY + 5 - mapHeight / 2 + i)
                            {
                                enemy = true;
                            }
                        }
                    }
                    else if (minimap_mode == 1)
                    {
                        color = this.map[j][i];
                        walkOk = mapWalk[j][i];
                        int ch = mapC[j][i];
                        if (ch > 1 && mapChara[ch].mapX == j && mapChara[ch].mapY == i)
                        {
                            enemy = true;
                        }
                    }

                    // Walls are below 2; floor and traps share the floor colours, and search spots
                    // (3) get their own.
                    if (color < 2)
                    {
                        g.setColor(minimap_wall);
                    }
                    else if (color == 2 || color >= 4)
                    {
                        if (walkOk)
                        {
                            g.setColor(minimap_walkok);
                        }
                        else
                        {
                            g.setColor(minimap_walk);
                        }
                    }
                    else if (color == 3)
                    {
                        g.setColor(minimap_search);
                    }
                    if (minimap_mode == 0)
                    {
                        // A stairs x of 0 is treated as no stairs known.
                        if (stepsPos[0] > 0 && stepsPos[0] == cameraX + 5 - mapWidth / 2 + j && stepsPos[1] == cameraY + 5 - mapHeight / 2 + i)
                        {
                            g.setColor(minimap_steps);
                        }
                    }
                    else if (minimap_mode == 1)
                    {
                        if (stepsPos[0] > 0 && stepsPos[0] == j && stepsPos[1] == i)
                        {
                            g.setColor(minimap_steps);
                        }
                    }

                    if (enemy)
                    {
                        g.setColor(minimap_enemy);
                    }

                    if (minimap_mode == 0)
                    {
                        if (mapChara[1].mapX == cameraX + 5 - mapWidth / 2 + j && mapChara[1].mapY == cameraY + 5 - mapHeight / 2 + i)
                        {
                            g.setColor(minimap_player);
                        }
                    }
                    else if (minimap_mode == 1)
                    {
                        if (mapChara[1].mapX == j && mapChara[1].mapY == i)
                        {
                            g.setColor(minimap_player);
                        }
                    }
                    tDd.fillRect(g, mapX + j * cellSize, mapY + i * cellSize, cellSize, cellSize);
                }
            }
        }
    }

    /// <summary>
    /// Select-key skill use: skill 1 opens an attack bar, 2 steals or searches, and 10 and above
    /// read the skill's getSkill type 9, opening a magic bar for 0 and casting a support spell for
    /// anything higher. Skills 3 to 9 do nothing here.
    /// </summary>
    private void useSkill()
    {
        if (gd.p.skill == null)
        {
            return;
        }

        if (gd.p.skillID == 1)//attack
        {
            buttleStart(1, BAR_T_ATTACK);
        }
        else if (gd.p.skillID == 2)//盗む
        {
            steel();
        }
        else if (10 <= gd.p.skillID)
        {
            int type = l.getSkill(gd.p.skillID, 9);
            if (type == 0)//attack
            {
                buttleStart(1, BAR_T_MAGIC);
            }
            else if (type >= 1)
            {
                helpMagic();
            }
        }
    }

    /// <summary>
    /// The bump version runs only when touchChara finds an enemy in the facing cell, and it offers
    /// attacks and steal but no support magic.
    /// </summary>
    private void useSkill2()
    {
        if (gd.p.skill == null || !touchChara(gd.p))
        {
            return;
        }
        if (gd.p.skillID == 1)//attack
        {
            buttleStart(1, BAR_T_ATTACK);
        }
        else if (gd.p.skillID == 2)//盗む
        {
            steel();
        }
        else if (10 <= gd.p.skillID)
        {
            int type = l.getSkill(gd.p.skillID, 9);
            if (type == 0)//attack
            {
                buttleStart(1, BAR_T_MAGIC);
            }
        }
    }

    private void helpMagic()
    {
        MapChara mc = mapChara[1];
        // SP and the action gauge are checked before anything happens and only spent once both
        // pass, so a failed cast costs nothing and shows no message.
        if (!isUseSkillSp(mc))
        {
            return;
        }
        if (!mc.isUseAG())
        {
            return;
        }

        mes(mc.name + "は" + l.getSkillS(mc.skillID, 1) + "を唱えた！");
        mc.useAG();
        mc.useSp();
        int type = l.getSkill(mc.skillID, 9);
        anime.anime(l.getSkill(mc.skillID, 6), getAnimePos(mc));
        if (type == 1)//回復
        {
            // Heal amount is the skill's getSkill value 8, shown as a recovery number over the
            // player.
            int r = l.getSkill(mc.skillID, 8);
            mc.recover(r);
            pointMake(r, mc, PointSys.RECOVER);
        }
        else if (type == 2)//味方強化
        {

            // Fields 10 to 13 of the skill hold the power, guard and magic multipliers (shown as
            // p/100 in integer division) and the action-gauge boost; every positive one prints its
            // line and calls mc.helpMagic.
            for (int i = 0; i < 4; i++)
            {
                int p = l.getSkill(mc.skillID, 10 + i);
                if (p > 0)
                {
                    if (i == 0)
                    {
                        mes("力が" + (p / 100) + "倍になった！");
                        mc.helpMagic(mc.skillID);
                    }
                    else if (i == 1)
                    {
                        mes("守が" + (p / 100) + "倍になった！");
                        mc.helpMagic(mc.skillID);
                    }
                    else if (i == 2)
                    {
                        mes("魔が" + (p / 100) + "倍になった！");
                        mc.helpMagic(mc.skillID);
                    }
                    else if (i == 3)
                    {
                        mes("アクションゲージの速度が上がった！");
                        mc.helpMagic(mc.skillID);
                    }
                }

            }

        }
    }

    private void steel()
    {
        MapChara mc = mapChara[1];
        if (!isUseSkillSp(mc))
        {
            return;
        }
        if (!mc.isUseAG())
        {
            return;
        }

        //前方に人がいたら
        int t = mapC[mc.mapX + mukiX[mc.muki]][mc.mapY + mukiY[mc.muki]];
        // With a character in the facing cell this steals; otherwise it searches if the player
        // stands on a search spot, and with neither nothing is spent.
        if (t > 0)
        {
            int id = mapChara[t].e_id;
            int itemID = l.getEnemy(id, 14);
            //盗む
            mes(mc.name + "は盗む！");
            // e_steel is set after a successful steal, so each enemy yields an item at most once;
            // a full bag leaves it unset.
            if (mapChara[t].e_steel == 1 || itemID == 0)//item持っていない
            {
                mes("しかし" + mapChara[t].name + "は");
                mes("何も持ってない！");
            }
            else if (tCw.kakuritu(l.getEnemy(id, 16) + l.getItem(mc.equipGrove, 23)))
            {
                // Success passes kakuritu of the enemy's getEnemy value 16 plus the glove's
                // getItem value 23; the item's level comes from gd.getItemLvF for this floor.
                Item item = new Item(gd, itemID, gd.getItemLvF(gd.dangeonF, 5));
                mes(l.getItemS(item, 1) + "Lv" + item.lv + "を盗んだ！");
                if (!gd.addItem(item))
                {//鞄がいっぱい
                    mes("しかし鞄がいっぱいだ！");
                }
                else
                {
                    mapChara[t].e_steel = 1;
                    faceHappy();
                }
            }
            else
            {
                mes("しかし失敗した！");
            }
            anime.anime(22, getAnimePos(mapChara[t]));
            mc.useAG();
            mc.useSp();
        }
        else
        {
            //調べるマップ
            if (map[mc.mapX][mc.mapY] == 3)
            {
                mes(mc.name + "は探索した！");
                mc.actionMagic();

                Item[] item = null;
                // Uses the first spot whose serch returns items and clears it; the tile reverts to
                // floor afterwards whether or not anything was found.
                for (int i = 0; i < serchPoint.Length; i++)
                {
                    if (serchPoint[i] != null)
                    {
                        item = serchPoint[i].serch(mc);
                        if (item != null)
                        {
                            serchPoint[i] = null;
                            break;
                        }
                    }
                }
                if (item != null)
                {
                    for (int i = 0; i < item.Length; i++)
                    {
                        mes(l.getItemS(item[i], 1) + "Lv" + item[i].lv + "を入手！");
                        if (gd.addItem(item[i]))
                        {
                            faceHappy();
                            so.se(6);
                        }
                        else
                        {
                            mes("しかし鞄がいっぱいだ！");
                        }
                    }
                }
                else
                {
                    mes("何も見つけられなかった！");
                }
                map[mc.mapX][mc.mapY] = 2;
                mapTips[mc.mapX][mc.mapY] = 2;
                mc.useAG();
                mc.useSp();
            }
        }
    }

    /// <summary>
    /// Looks at the cell in mc's facing direction. A character still scrolling there is ignored,
    /// and only a player-enemy pair counts as touching, so enemies never touch each other.
    /// </summary>
    public bool touchChara(MapChara mc)
    {
        int a, b, c;
        a = mc.mapX + mukiX[mc.muki];
        b = mc.mapY + mukiY[mc.muki];
        c = mapC[a][b];
        if (c <= 0 || mapChara[c].on_scroll)
        {
            c = 0;
        }
        if (c > 0)
        {
            if (mc.type == MapChara.T_PLAYER && mapChara[c].type == MapChara.T_ENEMY)
            {
                return true;
            }
            else if (mc.type == MapChara.T_ENEMY && mapChara[c].type == MapChara.T_PLAYER)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as touchChara(mc) but in the given direction instead of mc.muki.
    /// </summary>
    public bool touchChara(MapChara mc, int muki)
    {
        int a, b, c;
        a = mc.mapX + mukiX[muki];
        b = mc.mapY + mukiY[muki];
        c = mapC[a][b];
        if (c <= 0 || mapChara[c].on_scroll)
        {
            c = 0;
        }
        if (c > 0)
        {
            if (mc.type == MapChara.T_PLAYER && mapChara[c].type == MapChara.T_ENEMY)
            {
                return true;
            }
            else if (mc.type == MapChara.T_ENEMY && mapChara[c].type == MapChara.T_PLAYER)
            {
                return true;
            }
        }
        return false;
    }

    public void checkFirstItem()
    {
        // For each item reported as obtained for the first time, queues three messages and adds
        // its getItem value 7 to the score.
        Item[] a = gd.checkFirstItem();
        if (a != null)
        {
            int b;
            for (int i = 0; i < a.Length; i++)
            {
                b = l.getItem(a[i], 7);
                mes("初めて" + l.getItemS(a[i], 1) + "を入手！");
                mes("図鑑に記述した！");
                mes("スコア+" + b + "");
                gd.addScore(b);
            }
        }
    }

    public void checkSupplyComp()
    {
        Item[] a = gd.checkSupplyComp();
        if (a != null)
        {
            for (int i = 0; i < a.Length; i++)
            {
                mes(l.getItemS(a[i], 1) + "が調達完了！");
            }
        }
    }

    private bool checkObject()
    {

        // Only stairs and orb tiles react to Select; the first one found under the player starts
        // its sequence.
        for (int i = 1; i < mapItem.Length; i++)
        {
            if (mapItem[i] != null)
            {
                if (mapItem[i].type == MapItem.T_STEPS)
                {
                    if (mapItem[i].mapX == gd.p.mapX && mapItem[i].mapY == gd.p.mapY)
                    {
                        stepsStart(mapItem[i]);
                        return true;
                    }
                }
                else if (mapItem[i].type == MapItem.T_ORB)
                {
                    if (mapItem[i].mapX == gd.p.mapX && mapItem[i].mapY == gd.p.mapY)
                    {
                        orbStart(mapItem[i]);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    private void fadeIn()
    {
        // Starts fully black and clears toward the floor view.
        fade_on = true;
        fade_mode = 0;
        fade_a = 1f;
    }

    private void fadeOut()
    {
        // Starts clear and darkens; task's S_END waits on fadeEnd afterwards.
        fade_on = true;
        fade_mode = 1;
        fade_a = 0f;
    }

    private bool fadeEnd()
    {
        if (fade_mode == 0)
        {
            return fade_on;
        }
        else if (fade_mode == 1 && fade_a >= 1f)
        {
            return true;
        }
        return false;
    }

    private void drawFade()
    {
        if (fade_on)
        {
            if (fade_mode == 0)
            {
                // fade_a moves by 1 / Etc.getFrameIncrement(fade_frame) each frame. A fade-in
                // switches the overlay off at 0; a fade-out stops at 1 and keeps drawing black.
                fade_a = fade_a - 1f / Etc.getFrameIncrement(fade_frame);
                if (fade_a <= 0f)
                {
                    fade_on = false;
                }
            }
            else if (fade_mode == 1)
            {
                if (fade_a < 1f)
                { fade_a = fade_a + 1f / Etc.getFrameIncrement(fade_frame); }
            }
            if (fade_a < 1f)
            {
                tDd.setColor(g, 0, 0, 0, fade_a);
            }
            else
            {
                tDd.setColor(g, 0, 0, 0);
            }
            tDd.fillRect(g, 0, 0, 240, 240);
        }
    }

    // BATTLE START
    public void buttle()
    {
        // Battle state machine started by buttleStart; one step runs per frame and stop stays set
        // until step 40. The player's turn shows the range and waits for a confirming key before
        // SP is spent, while an enemy's turn targets at once. After the bar, a perfect score adds
        // the special banner, then the action and hit animations play and buttleReflect applies
        // the result.
        if (buttle_on)
        {
            if (buttle_s == 0)
            {
                buttle_fade_on = true;
                buttle_fade_mode = 0;
                counterattack = false;
                buttle_s++;
            }
            else if (buttle_s == 1)
            {
                // Waits for the dim to settle exactly at buttle_fade_a_top, which the clamp in exe
                // provides.
                if (buttle_fade_a == this.buttle_fade_a_top)
                {
                    buttle_s = 5;
                }
            }
            else if (buttle_s == 5)
            {
                // Range cells for the actor's current skill; null means the whole visible floor
                // for the player.
                buttle_targetMap = makeActionMap(mapChara[buttle_me]);

                if (buttle_me == 1)
                {
                    buttle_on_targetMap = true;
                    buttle_s = 10;
                }
                else
                {
                    // An enemy with nobody in range goes straight to closing.
                    if (makeTarget(mapChara[buttle_me]))
                    {
                        buttle_s = 15;
                    }
                    else
                    {
                        buttle_s = 35;
                    }
                }
            }
            //キーが押されるまで
            else if (buttle_s == 10)
            {
                if (keys.Select())// spaceキー
                {
                    // Without a target, or if the action gauge cannot be used, the battle closes
                    // with nothing spent; SP is only taken after both succeed.
                    buttle_s = 35;
                    buttle_on_targetMap = false;
                    if (makeTarget(mapChara[buttle_me]) && mapChara[buttle_me].useAG())
                    {
                        mapChara[buttle_me].useSp(getSkillSp(mapChara[buttle_me]));
                        buttle_s = 15;
                    }
                }
                else if (keys.num1())//soft1キー
                {
                    // Cancels without spending anything.
                    buttle_s = 35;
                    buttle_on_targetMap = false;
                }
                else
                {
                    // Pressing the direction already faced keeps aiming; any other direction
                    // cancels so the player can turn and move.
                    bool on = false;
                    if (keys.Up())// upキー
                    {
                        on = true;
                        if (gd.p.muki == 2)
                        {
                            on = false;
                        }
                    }
                    else if (keys.Down())// downキー
                    {
                        on = true;
                        if (gd.p.muki == 0)
                        {
                            on = false;
                        }
                    }
                    else if (keys.Left())// leftキー
                    {
                        on = true;
                        if (gd.p.muki == 1)
                        {
                            on = false;
                        }
                    }
                    else if (keys.Right())// rightキー
                    {
                        on = true;
                        if (gd.p.muki == 3)
                        {
                            on = false;
                        }
                    }
                    if (on)
                    {
                        buttle_on_targetMap = false;
                        buttle_s = 35;
                    }
                }
            }
            else if (buttle_s == 15)
            {
                // drawBar clears bar_on when it finishes, which releases step 16.
                bar_on = true;
                buttle_s++;
            }
            else if (buttle_s == 16)
            {
                //必殺技
                if (!bar_on)
                {
                    // The default next step is 20. A perfect attack or magic bar (100) goes to the
                    // special banner. A guard bar of 100 becomes a counter: the player targets the
                    // attacker and buttleStart(1, BAR_T_ATTACK) makes the player the actor, so
                    // steps 20 to 30 run as the player's attack.
                    buttle_s = 20;

                    // 1. action bar point 100

                    // ATTACK, MAGIC
                    if (bar_point == 100 && buttle_type != BAR_T_GARD)
                    {
                        buttle_s = 17;
                    }
                    // GUARD
                    else if (bar_point >= 100 && buttle_type == BAR_T_GARD)
                    {
                        setTargets(mapChara[1], mapChara[buttle_me]);
                        counterattack = true;
                        buttleStart(1, BAR_T_ATTACK);
                        buttle_s = 17;
                    }

                    if (debug_special && buttle_type != BAR_T_GARD)
                    {
                        buttle_s = 17;
                    }
                }
            }
            else if (buttle_s == 17)
            {
                // The banner and its sound start together; step 18 waits for it to end.
                hissatu();
                buttle_s = buttle_s + 1;
                so.se(17);
            }
            else if (buttle_s == 18)
            {
                if (isHissatuEnd())
                {
                    buttle_s = 20;
                }
            }
            else if (buttle_s == 20)
            {
                // Plain attacks (or counters) pick the action animation; messages are only printed
                // for the player.
                if (mapChara[buttle_me].skillID == 1)
                {
                    if (counterattack)
                    {
                        mapChara[buttle_me].actionMagic();
                    }
                    else
                    {
                        mapChara[buttle_me].actionAttack();
                    }
                    if (buttle_me == 1)
                    {
                        if (counterattack)
                        {
                            mes(mapChara[buttle_me].name + "のカウンター！！");
                        }
                        else
                        {
                            mes(mapChara[buttle_me].name + "の攻撃！");
                        }
                    }
                }
                else if (10 <= mapChara[buttle_me].skillID)
                {
                    mapChara[buttle_me].actionMagic();
                    if (buttle_me == 1)
                    {
                        mes(mapChara[buttle_me].name + "は" + l.getSkillS(mapChara[buttle_me].skillID, 1) + "を唱えた！");
                    }
                }

                buttle_s++;
            }
            else if (buttle_s == 21)
            {
                if (mapChara[buttle_me].actionEnd())
                {
                    buttle_s = 25;
                }
            }
            else if (buttle_s == 25)
            {
                // Player attacks show animation 1 at the player, enemy attacks animation 2 on
                // their targets, and magic its getSkill value 6 on the targets.
                if (mapChara[buttle_me].type == MapChara.T_PLAYER && mapChara[buttle_me].skillID == 1)
                {
                    anime.anime(1, getAnimePos(gd.p));
                }
                else if (mapChara[buttle_me].type == MapChara.T_ENEMY && mapChara[buttle_me].skillID == 1)
                {
                    anime.anime(2, getAnimePos());
                }
                else
                {
                    anime.anime(l.getSkill(mapChara[buttle_me].skillID, 6), getAnimePos());
                }
                buttle_s = 26;
            }
            else if (buttle_s == 26)
            {
                if (anime.isEnd())
                {
                    buttle_s = 30;
                }
            }
            else if (buttle_s == 30)
            {
                // Damage lands only after the hit animation has finished.
                buttleReflect();
                buttle_s = 35;
            }
            else if (buttle_s == 35)
            {
                buttle_fade_mode = 1;
                buttle_s = 40;
            }
            else if (buttle_s == 40)
            {
                // The field resumes here, once the battle dim has started fading back.
                buttle_s = 0;
                buttle_on = false;
                stop = false;
            }
        }
    }
    // BATTLE END

    public void buttleStart(int me, int type)
    {
        // Starts a battle only for an attack (1) or magic (10 and above) when the actor has enough
        // SP. stop pauses the field until the battle ends, and a call during a battle replaces the
        // actor and bar type.
        if (mapChara[me].skillID == 1 || 10 <= mapChara[me].skillID)
        {
            if (mapChara[me].sp >= getSkillSp(mapChara[me]))
            {
                buttle_me = me;
                buttle_type = type;
                buttle_on = true;
                stop = true;
            }
        }
    }

    public void buttleStart(int me)
    {
        // One-argument form opens the guard bar.
        buttleStart(me, BAR_T_GARD);
    }

    public int[][] getAnimePos()
    {
        // Screen centres of every target of the current actor, one row each, for anime.anime.
        int[][] pos = Etc.newInt(mapChara[buttle_me].target.Length, 2);
        for (int i = 0; i < pos.Length; i++)
        {
            int[] a = mapChara[buttle_me].target[i].getScreenC();
            pos[i][0] = a[0];
            pos[i][1] = a[1];
        }
        return pos;
    }

    public int[][] getAnimePos(MapChara mc)
    {
        // Single-position form for animations on one character.
        int[][] pos = Etc.newInt(1, 2);
        pos[0] = mc.getScreenC();
        return pos;
    }

    /// <summary>
    /// Applies the result of the finished action. The bar score becomes a rate n in percent: 100
    /// gives 500, 90 to 99 give 200 plus 5 per point, 80 to 89 give 100 plus 5 per point, 0 gives
    /// 0, anything else 100 - (80 - score)/2; e.g. 95 gives 225, 85 gives 125, 50 gives 85. For the
    /// player the rate scales the attack; for an enemy it scales the defender's guard.
    /// </summary>
    private void buttleReflect()
    {
        int i, n;
        MapChara mc = mapChara[buttle_me];
        if (mc.type == MapChara.T_PLAYER)
        {
            if (mc.skillID == 1)
            {
                for (i = 0; i < mc.target.Length; i++)
                {
                    n = 100;//反映率
                    if (bar_point == 100)
                    {
                        n = 500;
                    }
                    else if (bar_point >= 90)
                    {
                        n = 200 + (bar_point - 90) * 5;
                    }
                    else if (bar_point >= 80)
                    {
                        n = 100 + (bar_point - 80) * 5;
                    }
                    else if (bar_point == 0)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 100 - ((100 - (bar_point + 20)) / 2);
                    }
                    // The sword's getItem value 24 is compared with the target's getEnemy values
                    // 19, 20 and 22: a match doubles, halves or sets -100, which turns the hit
                    // into healing.
                    int hoseP = 100;
                    if (mc.equipSword != null && l.getItem(mc.equipSword, 24) > 0)
                    {
                        if (l.getEnemy(mc.target[i].e_id, 19) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = 200;
                        }
                        else if (l.getEnemy(mc.target[i].e_id, 20) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = 50;
                        }
                        else if (l.getEnemy(mc.target[i].e_id, 22) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = -100;
                        }
                    }
                    int p = 0;
                    if (hoseP >= 0)
                    {
                        // e.g. power 40, rate 125 and hoseP 200: 40 * 125 / 100 = 50, then 50 *
                        // 200 / 100 = 100, minus guard 30 gives 70. With hoseP -100 the guard is
                        // not subtracted and the negative result heals.
                        p = mc.getPower() * n / 100 * hoseP / 100 - mc.target[i].getGard();
                        if (p < 0) { p = 0; }
                    }
                    else
                    {
                        p = mc.getPower() * n / 100 * hoseP / 100;
                    }
                    if (p < 0)
                    {
                        p = p * -1;
                        mc.target[i].recover(p);
                        pointMake(p, mc.target[i], PointSys.RECOVER);
                    }
                    else
                    {
                        // A zero result becomes a small random value; bar scores of 90 and above
                        // show the number as a critical.
                        if (p <= 0) { p = tCw.random(2); }
                        mc.target[i].damage(p);
                        n = 0;
                        if (bar_point >= 90)
                        {
                            n = PointSys.CRITICAL;
                        }
                        point.make(p, mc.target[i].getScreenXC(), mc.target[i].getScreenYB(), n);
                        if (p > 0) { so.se(4); }
                    }
                }
            }
            else if (10 <= mc.skillID)
            {
                for (i = 0; i < mc.target.Length; i++)
                {
                    n = 100;//反映率
                    if (bar_point == 100)
                    {
                        n = 500;
                    }
                    else if (bar_point >= 90)
                    {
                        n = 200 + (bar_point - 90) * 5;
                    }
                    else if (bar_point >= 80)
                    {
                        n = 100 + (bar_point - 80) * 5;
                    }
                    else if (bar_point == 0)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 100 - ((100 - (bar_point + 20)) / 2);
                    }
                    // Magic against anything but the floor's boss gets a further 1.5 times.
                    if (mc.target[i].e_id != boss)
                    {
                        n = (int)(n * 1.5f);
                    }
                    int hoseP = 100;
                    if (mc.equipSword != null && l.getItem(mc.equipSword, 24) > 0)
                    {
                        if (l.getEnemy(mc.target[i].e_id, 19) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = 200;
                        }
                        else if (l.getEnemy(mc.target[i].e_id, 20) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = 50;
                        }
                        else if (l.getEnemy(mc.target[i].e_id, 22) == l.getItem(mc.equipSword, 24))
                        {
                            hoseP = -100;
                        }
                    }
                    int p = 0;
                    if (hoseP >= 0)
                    {
                        // Magic uses the skill's getSkill value 8 instead of power and is reduced
                        // by getGardm instead of getGard.
                        p = l.getSkill(mc.skillID, 8) * n / 100 * hoseP / 100 - mc.target[i].getGardm();
                        if (p < 0) { p = 0; }
                    }
                    else
                    {
                        p = l.getSkill(mc.skillID, 8) * n / 100 * hoseP / 100;
                    }

                    if (p < 0)
                    {
                        p = p * -1;
                        mc.target[i].recover(p);
                        pointMake(p, mc.target[i], PointSys.RECOVER);
                    }
                    else
                    {
                        if (p <= 0) { p = tCw.random(2); }
                        mc.target[i].damage(p);
                        n = 0;
                        if (bar_point >= 90)
                        {
                            n = PointSys.CRITICAL;
                        }
                        point.make(p, mc.target[i].getScreenXC(), mc.target[i].getScreenYB(), n);
                        if (p > 0) { so.se(4); }
                    }
                }
            }
        }
        else
        {
            if (mc.skillID == 1)
            {
                for (i = 0; i < mc.target.Length; i++)
                {
                    n = 100;//反映率
                    if (bar_point == 100)
                    {
                        n = 500;
                    }
                    else if (bar_point >= 90)
                    {
                        n = 200 + (bar_point - 90) * 5;
                    }
                    else if (bar_point >= 80)
                    {
                        n = 100 + (bar_point - 80) * 5;
                    }
                    else if (bar_point == 0)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 100 - ((100 - (bar_point + 20)) / 2);
                    }
                    // For enemy attacks the rate scales the player's guard, so a better guard bar
                    // blocks more; a non-player target gets no guard at all.
                    if (mc.target[i].type != MapChara.T_PLAYER)
                    {
                        n = 0;
                    }
                    int hoseP = 100;
                    // A shield whose getItem value 22 matches the enemy's getEnemy value 21 halves
                    // the enemy's power.
                    if (mc.target[i].equipShield != null && l.getEnemy(mc.e_id, 21) == l.getItem(mc.target[i].equipShield, 22))
                    {
                        hoseP = 50;
                    }
                    // e.g. power 50, guard 20 and a guard bar of 100: 50 - 20 * 5 is negative, so
                    // the hit becomes a small random value.
                    int p = mc.getPower() * hoseP / 100 - mc.target[i].getGard() * n / 100;
                    if (p <= 0) { p = tCw.random(2); }
                    mc.target[i].damage(p);
                    n = 0;
                    point.make(p, mc.target[i].getScreenXC(), mc.target[i].getScreenYB(), n);
                }
            }
            else if (10 <= mc.skillID)
            {
                for (i = 0; i < mc.target.Length; i++)
                {
                    n = 100;//反映率
                    if (bar_point == 100)
                    {
                        n = 500;
                    }
                    else if (bar_point >= 90)
                    {
                        n = 200 + (bar_point - 90) * 5;
                    }
                    else if (bar_point >= 80)
                    {
                        n = 100 + (bar_point - 80) * 5;
                    }
                    else if (bar_point == 0)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 100 - ((100 - (bar_point + 20)) / 2);
                    }
                    if (mc.target[i].type != MapChara.T_PLAYER)
                    {
                        n = 0;
                    }
                    int hoseP = 100;
                    if (mc.target[i].equipShield != null && l.getEnemy(mc.e_id, 21) == l.getItem(mc.target[i].equipShield, 22))
                    {
                        hoseP = 50;
                    }
                    // Enemy magic uses its skill value or the enemy's own power, whichever is
                    // larger.
                    int a = l.getSkill(mc.skillID, 8);
                    if (a < mc.power)
                    {
                        a = mc.power;
                    }
                    int p = a * hoseP / 100 - mc.target[i].getGardm() * n / 100;
                    if (p <= 0) { p = tCw.random(2); }
                    mc.target[i].damage(p);
                    n = 0;
                    point.make(p, mc.target[i].getScreenXC(), mc.target[i].getScreenYB(), n);
                }
            }
        }
    }

    public void buttle_fadein()
    {
        // Public controls for the battle dim, for callers that run their own sequence.
        buttle_fade_on = true;
        buttle_fade_mode = 0;
    }

    public bool is_buttle_fadeEnd()
    {
        // Exact comparison, matching the clamp in exe.
        if (buttle_fade_a == this.buttle_fade_a_top)
        {
            return true;
        }
        return false;
    }

    public void buttle_fadeout()
    {
        buttle_fade_mode = 1;
    }

    public void pointMake(int p, MapChara c, int mode)
    {
        // Places the number at the character's screen centre x and bottom y.
        pointMake(p, c.getScreenXC(), c.getScreenYB(), mode);
    }

    public void pointMake(int p, int x, int y, int mode)
    {
        point.make(p, x, y, mode);
    }

    /// <summary>
    /// Attack range comes from the player's sword (getItem value 20), with enemies always 0; magic
    /// range from the skill's getSkill value 5. Any other skill returns null.
    /// </summary>
    public int[][] makeActionMap(MapChara mc)
    {
        // 攻撃のターゲットリスト作る
        int t = 0;

        if (mc.skillID == 1)//攻撃
        {
            if (mc.type == MapChara.T_PLAYER)
            {
                t = l.getItem(mc.equipSword, 20);
            }
            else
            {
                t = 0;
            }
            return makeAttackMap(mc, t);
        }
        else if (10 <= mc.skillID)
        {
            t = l.getSkill(mc.skillID, 5);
            return makeMagicMap(mc, t);
        }
        return null;
    }

    /// <summary>
    /// Builds attack range cells. 0 is the facing cell; 1 adds its two side neighbours; 2 is all
    /// four neighbours; 3 is the eight surrounding walkable cells; 4 is every walkable cell of the
    /// 5 by 5 square except the attacker's own. Off-map cells are dropped, and an empty result
    /// returns null.
    /// </summary>
    private int[][] makeAttackMap(MapChara mc, int id)
    {//攻撃のマップの範囲を作る
        int i, j;
        int[][] map1 = null;

        Vector ip = new Vector();
        if (id == 0)
        {
            int[] base1 = { mc.mapX + mukiX[mc.muki], mc.mapY + mukiY[mc.muki] };
            if (isMapSize(base1))
                ip.addElement(base1);
        }
        else if (id == 1)
        {
            int[] base1 = { mc.mapX + mukiX[mc.muki], mc.mapY + mukiY[mc.muki] };
            if (isMapSize(base1)) { ip.addElement(base1); }
            if (mc.muki == 0 || mc.muki == 2)
            {
                int[] base2 = { base1[0] - 1, base1[1] };
                if (isMapSize(base2)) { ip.addElement(base2); }
                int[] base3 = { base1[0] + 1, base1[1] };
                if (isMapSize(base3)) { ip.addElement(base3); }
            }
            else
            {
                int[] base2 = { base1[0], base1[1] - 1 };
                if (isMapSize(base2)) { ip.addElement(base2); }
                int[] base3 = { base1[0], base1[1] + 1 };
                if (isMapSize(base3)) { ip.addElement(base3); }
            }
        }
        else if (id == 2)
        {
            for (i = 0; i < 4; i++)
            {
                int[] @base = { mc.mapX + mukiX[i], mc.mapY + mukiY[i] };
                if (isMapSize(@base))
                    ip.addElement(@base);
            }
        }
        else if (id == 3)
        {
            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    int[] @base = { mc.mapX - 1 + j, mc.mapY - 1 + i };
                    if (@base[0] != mc.mapX || @base[1] != mc.mapY)
                    {
                        if (isMapSize(@base) && map[@base[0]][@base[1]] >= 2)//道
                            ip.addElement(@base);
                    }
                }
            }
        }
        else if (id == 4)
        {
            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < 5; j++)
                {
                    int[] @base = { mc.mapX - 2 + j, mc.mapY - 2 + i };
                    if (@base[0] != mc.mapX || @base[1] != mc.mapY)
                    {
                        if (isMapSize(@base) && map[@base[0]][@base[1]] >= 2)//道
                            ip.addElement(@base);
                    }
                }
            }
        }
        if (ip.size() > 0)
        {
            map1 = Etc.newInt(ip.size(), 2);
            for (i = 0; i < ip.size(); i++)
            {
                map1[i] = (int[])ip.elementAt(i);
            }
        }

        return map1;
    }

    /// <summary>
    /// Builds magic range cells. 3 returns null, which makeTarget reads as every enemy for the
    /// player; 4 is the caster's own cell; 1 and 2 are every walkable cell within Manhattan
    /// distance 3 or 5, excluding the caster (at most 24 or 60 cells); 0 is a straight line of up
    /// to 5 cells ahead that stops at the first wall or map edge.
    /// </summary>
    private int[][] makeMagicMap(MapChara mc, int id)
    {//攻撃のマップの範囲を作る
        int i, j;
        int[][] map1 = null;

        if (id == 3)//ぼむ
        {
            return null;
        }
        else if (id == 4)//たからにし
        {
            map1 = Etc.newInt(1, 2);
            map1[0][0] = mc.mapX;
            map1[0][1] = mc.mapY;
        }

        if (id == 1 || id == 2)
        {
            Vector v = new Vector();
            int num = 3;
            if (id == 2)
            {
                num = 5;
            }
            for (i = 0; i < (num * 2 + 1); i++)
            {
                for (j = 0; j < (num * 2 + 1); j++)
                {
                    int n = Mathf.Abs(num - i) + Mathf.Abs(num - j);
                    if (n <= num)
                    {
                        int[] base1 = { i + mc.mapX - num, j + mc.mapY - num };
                        if (0 <= base1[0] && base1[0] < mapW && 0 <= base1[1] && base1[1] < mapH)
                        {
                            if (base1[0] != mc.mapX || base1[1] != mc.mapY)
                            {
                                if (this.map[base1[0]][base1[1]] >= 2)
                                {
                                    v.addElement(base1);
                                }
                            }
                        }
                    }
                }
            }
            map1 = Etc.newInt(v.size(), 2);
            for (i = 0; i < v.size(); i++)
            {
                map1[i] = (int[])v.elementAt(i);
            }
        }

        if (id == 0)//ファイヤー
        {
            Vector ip = new Vector();
            for (i = 1; i < 6; i++)
            {
                int[] @base = { mc.mapX + mukiX[mc.muki] * i, mc.mapY + mukiY[mc.muki] * i };
                if (0 <= @base[0] && @base[0] < mapW && 0 <= @base[1] && @base[1] < mapH)
                {
                    if (this.map[@base[0]][@base[1]] >= 2)
                    {
                        ip.addElement(@base);
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            map1 = Etc.newInt(ip.size(), 2);
            for (i = 0; i < ip.size(); i++)
            {
                map1[i] = (int[])ip.elementAt(i);
            }
        }
        return map1;
    }

    /// <summary>
    /// Collects characters standing on the range cells into mc.target and returns whether any were
    /// found. The player's range picks up any character; an enemy's range only the player. A null
    /// range means every enemy for the player and nothing for an enemy.
    /// </summary>
    public bool makeTarget(MapChara mc)
    {
        int i, j;
        int[][] targetMap = this.buttle_targetMap;
        Vector v = new Vector();

        if (targetMap != null)
        {
            for (i = 0; i < targetMap.Length; i++)
            {
                // Scanning starts at 1 because slot 0 is always null; only the first character
                // matched per cell is taken.
                for (j = 1; j < mapChara.Length; j++)
                {
                    MapChara chara = mapChara[j];
                    if (chara != null)
                    {
                        if (mc.type == MapChara.T_PLAYER && chara.mapX == targetMap[i][0]
                            && chara.mapY == targetMap[i][1])
                        {
                            v.addElement(chara);
                            break;
                        }
                        else if (chara.type == MapChara.T_PLAYER && chara.mapX == targetMap[i][0]
                            && chara.mapY == targetMap[i][1])
                        {
                            v.addElement(chara);
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            if (mc.type == MapChara.T_PLAYER)//味方のとき
            {
                for (j = 2; j < mapChara.Length; j++)
                {
                    if (mapChara[j] != null)
                    {
                        v.addElement(mapChara[j]);
                    }
                }
            }
            else//敵のとき
            {
                return false;
            }
        }
        setTargets(mc, v);

        if (v.size() > 0)
        {
            return true;
        }
        return false;
    }

    private void setTargets(MapChara attaker, Vector targets)
    {
        // Replaces the attacker's target array; it is not merged with earlier targets.
        attaker.target = new MapChara[targets.size()];
        for (int i = 0; i < targets.size(); i++)
        {
            attaker.target[i] = (MapChara)targets.elementAt(i);
        }
    }

    private void setTargets(MapChara attaker, MapChara target)
    {
        attaker.target = new MapChara[1];
        attaker.target[0] = target;
    }

    private void setTargets(MapChara attaker, MapChara[] targets)
    {
        attaker.target = new MapChara[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            attaker.target[i] = targets[i];
        }
    }

    public bool isTarget(MapChara mc)
    {
        // Builds mc's range and targets in one call, overwriting buttle_targetMap and mc.target,
        // and returns whether anyone is in range.
        buttle_targetMap = makeActionMap(mc);

        if (makeTarget(mc))
        {
            return true;
        }
        return false;
    }

    private void drawTarget()
    {
        // Drawn only while the player is aiming; a null range highlights every walkable visible
        // tile, matching makeTarget's all-enemies case.
        if (buttle_on_targetMap)
        {
            for (int i = 0; i < 11; i++)
            {
                for (int j = 0; j < 11; j++)
                {
                    if (buttle_targetMap == null)
                    {
                        if (cameraX + j >= 0 && cameraX + j < mapW && cameraY + i >= 0 && cameraY + i < mapH)
                        {
                            if (map[cameraX + j][cameraY + i] >= 2)
                            {
                                int x = -56 + 32 * j;
                                int y = -56 + 32 * i;
                                tDd.setColor(g, 255, 0, 0, 0.6f);
                                tDd.fillRect(g, x, y, 32, 32);
                            }
                        }
                    }
                    else
                    {
                        for (int h = 0; h < buttle_targetMap.Length; h++)
                        {
                            if (cameraX + j == buttle_targetMap[h][0] && cameraY + i == buttle_targetMap[h][1])
                            {
                                int x = -56 + 32 * j;
                                int y = -56 + 32 * i;
                                tDd.setColor(g, 255, 0, 0, 0.6f);
                                tDd.fillRect(g, x, y, 32, 32);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    private int getSkillSp(MapChara mc)
    {
        // Attack costs nothing, magic costs its getSkill value 4, and steal costs the glove's
        // getItem value 22.
        int sp = 0;
        int id = mc.skillID;
        if (id >= 10)
        {
            sp = l.getSkill(id, 4);
        }
        else if (id == 2)
        {
            sp = l.getItem(gd.p.equipGrove, 22);
        }
        return sp;
    }

    private bool isUseSkillSp(MapChara mc)
    {
        if (mc.sp >= getSkillSp(mc))
        {
            return true;
        }
        return false;
    }

    //--------------------------------
    //必殺技
    //--------------------------------

    private void hissatu()
    {
        // Starts the special-attack banner. The effect level is 1 plus the highest threshold
        // gd.fMax reaches; e.g. fMax 65 passes 60 and gives 4, anything below 20 gives 1.
        hissatu_c = 1;
        hissatu_h = 0;
        hissatu_x = Etc.getFrameIncrement(5);
        hissatu_xx = 0;

        int n = 1;
        int[] per = { 20, 40, 60, 80, 100 };
        for (int i = per.Length - 1; i >= 0; i--)
        {
            if (gd.fMax >= per[i])
            {
                n = i + 2;
                break;
            }
        }
        this.efhissatu = new EfSpecialAttack.EfSpecialAttack(n, w, tDd, g);
    }

    private bool isHissatuEnd()
    {
        if (hissatu_c == 0)
        {
            return true;
        }
        return false;
    }

    private void drawHissatu()
    {
        // The banner opens from its centre line over hissatu_wait steps, then scrolls as two
        // halves that wrap at 240 px. The effect appears once hissatu_c passes hissatu_wait, and
        // hissatu_c past 30 resets to 0, which isHissatuEnd reports as finished.
        if (hissatu_c > 0)
        {
            if (hissatu_h < this.img_sys[9].getHeight())
            {
                hissatu_h = hissatu_h + img_sys[9].getHeight() / hissatu_wait;
            }
            else
            {
                hissatu_h = img_sys[9].getHeight();
            }
            if (hissatu_h < this.img_sys[9].getHeight())
            {
                tDd.drawScaledImage(g, img_sys[9]
                    , 0, 120 - hissatu_h / 2, 240, hissatu_h
                    , 0, 0, 240, img_sys[9].getHeight());
            }
            else
            {
                tDd.drawImage(g, img_sys[9], 0, (30 + 53), hissatu_xx, 0, 240 - hissatu_xx, img_sys[9].getHeight());
                tDd.drawImage(g, img_sys[9], 240 - hissatu_xx, (30 + 53), 0, 0, hissatu_xx, img_sys[9].getHeight());
            }

            if (hissatu_c > hissatu_wait)
            {
                efhissatu.draw(hissatu_x, 85);
                if (hissatu_x > 0)
                {
                    hissatu_x--;
                }
            }

            hissatu_xx = (hissatu_xx + 15) % 240;
            hissatu_c = hissatu_c + Etc.getFrameIncrement();
            if (hissatu_c > 30)
            {
                hissatu_c = 0;
            }
        }
    }

    //--------------------------------
    //バーシステム
    //--------------------------------
    public void drawBar()
    {
        // Animates the timing bar. Phase 1 grows the base bar, slides in the type label and nudges
        // in the rank label and letter; phase 2 builds icons that slide left and scores a key
        // press against the icon at the front; phase 3 reverses the opening; phase 5 clears
        // bar_on. The drawing below runs every frame of every phase.
        if (bar_on)
        {
            int n;

            if (bar_s == 0)
            {
                bar_basebar_h = 0;
                bar_s2 = 0;
                bar_type = buttle_type;

                bar_s++;
                this.so.se(18);
            }
            else if (bar_s == 1)
            {
                if (bar_s2 == 0)
                {
                    // The base bar grows from its centre line until it reaches full image height.
                    bar_basebar_h = bar_basebar_h + img_bar[0].getHeight() / Etc.getFrameIncrement(3);
                    if (bar_basebar_h >= this.img_bar[0].getHeight())
                    {
                        bar_basebar_h = this.img_bar[0].getHeight();
                        bar_s2++;
                        bar_sankaku = true;
                        bar_subbar_x = 240;
                        bar_startwait = 0.15f;
                    }
                }
                else if (bar_s2 == 1)
                {
                    bar_subbar_x = bar_subbar_x - img_bar[8].getWidth() / Etc.getFrameIncrement(2);
                    if (bar_subbar_x <= 240 - this.img_bar[8].getWidth())
                    {
                        bar_subbar_x = 240 - this.img_bar[8].getWidth();
                        bar_s2++;
                        bar_rank_x = 96;
                    }
                }
                else if (bar_s2 == 2)
                {
                    bar_rank_x = bar_rank_x + 2 * Etc.getFrameIncrement();
                    if (bar_rank_x >= 100)
                    {
                        bar_s2++;
                        bar_ranka_x = 133;
                    }
                }
                else if (bar_s2 == 3)
                {
                    bar_ranka_x = bar_ranka_x + 2 * Etc.getFrameIncrement();
                    if (bar_ranka_x >= 137)
                    {
                        bar_s2++;
                    }
                }
                else if (bar_s2 == 4)
                {
                    bar_s2 = 0;
                    bar_s++;
                }
            }
            else if (bar_s == 2)
            {
                if (bar_s2 == 0)
                {
                    bar_s2 = 1;
                    this.makeActionBarIcon();
                }
                else if (bar_s2 == 1)
                {

                    // Key presses are ignored until the short start delay has run out.
                    bar_startwait -= UnityEngine.Time.deltaTime;
                    if (bar_startwait <= 0)
                    {
                        if (keys.Select())
                        {
                            this.actionBarKey(4);
                        }
                        else if (keys.Down())
                        {
                            this.actionBarKey(0);
                        }
                        else if (keys.Left())
                        {
                            this.actionBarKey(1);
                        }
                        else if (keys.Up())
                        {
                            this.actionBarKey(2);
                        }
                        else if (keys.Right())
                        {
                            this.actionBarKey(3);
                        }
                    }

                    //まだバーが出ていれば
                    moveActionBarIcon();

                    // Finished once every icon has been answered or has run off the left edge.
                    if (bar_icon_index >= bar_icon.Length)
                    {
                        bar_s2++;
                        bar_c = 0;
                        bar_sankaku = false;
                        bar_result_x = 240;
                    }
                }
                else if (bar_s2 == 2)
                {
                    bar_c++;
                    if (bar_c > 0)
                    {
                        bar_s2++;
                        bar_c = 0;
                        // The average score picks the result sound: 100 and 90-plus have their
                        // own.
                        n = bar_icon_point / bar_icon.Length;
                        if (n == 100)
                        {
                            so.se(16);
                        }
                        else if (n >= 90)
                        {
                            so.se(15);
                        }
                    }
                }
                else if (bar_s2 == 3)
                {
                    bar_c = bar_c + Etc.getFrameIncrement();
                    if (bar_c > 15)
                    {
                        bar_s2++;
                        bar_c = 0;
                    }
                }
                else if (bar_s2 == 4)
                {
                    bar_s2++;
                    bar_c = 0;
                }
                else if (bar_s2 == 5)
                {
                    bar_s2 = 0;
                    bar_s = 3;
                    // Average score per icon; e.g. scores 100, 90 and 80 on three icons give 270 /
                    // 3 = 90.
                    bar_point = bar_icon_point / bar_icon.Length;
                }
            }
            else if (bar_s == 3)
            {
                if (bar_s2 == 0)
                {
                    bar_ranka_x = bar_ranka_x - 2 * Etc.getFrameIncrement();
                    if (bar_ranka_x <= 133)
                    {
                        bar_s2++;
                        bar_ranka_x = 0;
                    }
                }
                else if (bar_s2 == 1)
                {
                    bar_rank_x = bar_rank_x - 2 * Etc.getFrameIncrement();
                    if (bar_rank_x <= 96)
                    {
                        bar_s2++;
                        bar_rank_x = 0;
                    }
                }
                else if (bar_s2 == 2)
                {
                    bar_subbar_x = bar_subbar_x + img_bar[8].getWidth() / Etc.getFrameIncrement(2);
                    if (bar_subbar_x >= 240)
                    {
                        bar_s2++;
                    }
                }
                else if (bar_s2 == 3)
                {
                    bar_basebar_h = bar_basebar_h - img_bar[0].getHeight() / Etc.getFrameIncrement(3);
                    if (bar_basebar_h <= 0)
                    {
                        bar_basebar_h = 0;
                        bar_s2 = 0;
                        bar_s = 5;
                    }
                }

            }
            else if (bar_s == 4)
            {
            }
            else if (bar_s == 5)
            {
                bar_s = 0;
                bar_on = false;
            }

            int j;
            int a;
            int x = 0;
            int y = (30 + 127);
            int bi = 0;
            if (bar_type == Dangeon.BAR_T_GARD)
            {
                bi = 11;
            }
            // While opening or closing the base bar is scaled around its centre line; the guard
            // bar uses img_bar[11].
            if (bar_basebar_h > 0)
            {
                y = y + this.img_bar[bi].getHeight() / 2 - bar_basebar_h / 2;
            }
            if (bar_basebar_h == this.img_bar[bi].getHeight())
            {
                tDd.drawImage(g, img_bar[bi], x, y);
            }
            else if (bar_basebar_h > 0)
            {
                tDd.drawScaledImage(g, img_bar[bi], x, y, img_bar[bi].getWidth(), bar_basebar_h);
            }
            if (bar_s == 2 && bar_s2 == 1)
            {
                // The icon at the front is also drawn in the fixed judging slot at (5, 162).
                if (bar_icon_index < bar_icon.Length)
                {
                    tDd.drawImage(g, img_bar[1], 5, 162
                        , 0 + (32 * bar_icon[bar_icon_index][3]), 32, 32, 32);
                }
                for (j = 0; j < bar_icon.Length; j++)
                {
                    if (bar_icon[j][2] == 1)
                    {
                        if (bar_icon[j][4] == 0)
                        {
                            tDd.drawImage(g, img_bar[1]
                            , bar_icon[j][0], bar_icon[j][1]
                            , (0 + (32 * bar_icon[j][3])), 0, 32, 32);
                        }
                        else
                        {
                            // An answered icon grows by 4 px and loses 0.2 alpha per frame step,
                            // then hides after 5; it stops moving while this plays.
                            tDd.setAlpha(img_bar[1], 1f - 0.2f * bar_icon[j][4]);
                            tDd.drawScaledImage(g, img_bar[1]
                            , bar_icon[j][0] - bar_icon[j][4] * 2, bar_icon[j][1] - bar_icon[j][4] * 2
                            , 32 + bar_icon[j][4] * 4, 32 + bar_icon[j][4] * 4
                            , (0 + (32 * bar_icon[j][3])), 0, 32, 32);
                            tDd.setAlpha(img_bar[1], 1f);
                            bar_icon[j][4] = bar_icon[j][4] + Etc.getFrameIncrement();
                            if (bar_icon[j][4] > 5)
                            {
                                bar_icon[j][2] = 0;
                            }
                        }
                        if (bar_icon[j][4] == 0)
                        {
                            bar_icon[j][0] = bar_icon[j][0] - bar_icon_speed * Etc.getFrameIncrement();
                        }
                        // An icon that reaches x -11 unanswered is dropped and scores nothing,
                        // because only actionBarKey adds points.
                        if (bar_icon[j][0] <= -11)
                        {
                            bar_icon[j][2] = 0;
                            bar_icon_index++;
                        }
                    }
                }
            }
            if (bar_sankaku)
            {
                tDd.drawImage(g, img_bar[2], 16, 155);
            }
            // Pop-up of the last score, shifted left by its digit count and rising as its counter
            // runs down.
            if (bar_icon_ef_point_c > 0)
            {
                a = 13;
                if (bar_icon_ef_point < 10)
                {
                    a = 4;
                }
                else if (bar_icon_ef_point < 100)
                {
                    a = 9;
                }
                tDd.drawImageNumScale(g, img_bar[5], bar_icon_ef_point, 21 - a
                    , 144 - (7 - bar_icon_ef_point_c), 1.5f);

                bar_icon_ef_point_c = bar_icon_ef_point_c - Etc.getFrameIncrement();
            }
            if (bar_rank_x > 0)
            {
                tDd.drawImage(g, img_bar[6], bar_rank_x, 148);
            }
            if (bar_ranka_x > 0)
            {
                tDd.drawImage(g, img_bar[7], bar_ranka_x, 148
                    , 0 + (bar_rank * 9), 0, 9, 8);
            }
            if (bar_subbar_x > 0)
            {
                tDd.drawImage(g, img_bar[8 + bar_type], bar_subbar_x, 170);
            }
            // Result number slides in from the right and snaps to x 40; a is the width of 1, 2 or
            // 3 digits so the suffix image follows the number.
            if (bar_s == 2 && bar_s2 == 3)
            {
                n = bar_icon_point / bar_icon.Length;
                tDd.drawImageNum(g, img_bar[3], n
                    , bar_result_x, 167);
                a = 42;
                if (n < 10)
                {
                    a = 14;
                }
                else if (n < 100)
                {
                    a = 28;
                }
                tDd.drawImage(g, img_bar[4], bar_result_x + a + 2, 173);
                int rn = 4 / Etc.getFrameIncrement();
                if (rn < 1)
                {
                    rn = 1;
                }
                if (bar_result_x > 40)
                {
                    bar_result_x = bar_result_x - 200 / rn;
                    if (bar_result_x <= 50)
                    {
                        bar_result_x = 40;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the rank from equipment or the skill, then derives icon count, speed, launch gap and
    /// directions from it. E.g. rank 7 gives 3 icons at speed 32 / 11 = 2 and one direction; rank 0
    /// gives 3 + 3 = 6 icons at speed 32 / 10 = 3 with up to 5 directions.
    /// </summary>
    private void makeActionBarIcon()
    {
        if (bar_type == Dangeon.BAR_T_ATTACK)
        {
            bar_rank = l.getItem(gd.p.equipSword, 27);
        }
        else if (bar_type == Dangeon.BAR_T_GARD)
        {
            if (gd.p.equipShield == null)
            {
                // Without a shield the guard rank is fixed at 4.
                bar_rank = 4;
            }
            else
            {
                bar_rank = l.getItem(gd.p.equipShield, 26);
            }
        }
        else if (bar_type == Dangeon.BAR_T_MAGIC)
        {
            bar_rank = l.getSkill(gd.p.skillID, 10);
        }


        int n, i, j;
        int number = 10;
        int lv = 0;
        lv = gd.getLvF(gd.dangeonF);
        // Every five levels the floor's level is above the player lowers the rank by one; e.g.
        // floor level 30 and player level 20 take off 2, and a player above the floor's level
        // gains rank.
        bar_rank = bar_rank - (lv - gd.p.lv) / 5;
        if (bar_rank < 0)
        {
            bar_rank = 0;
        }
        else if (bar_rank > 7)
        {
            bar_rank = 7;
        }
        // Weapon and shield chances can add 1 or 2 ranks after clamping; the cap at 7 is applied
        // again below.
        if (bar_type == Dangeon.BAR_T_ATTACK)
        {
            if (tCw.kakuritu(l.getItem(gd.p.equipSword, 23)))
            {
                bar_rank = bar_rank + 2;
            }
            else if (tCw.kakuritu(l.getItem(gd.p.equipSword, 22)))
            {
                bar_rank = bar_rank + 1;
            }
        }
        else if (bar_type == Dangeon.BAR_T_GARD)
        {
            if (gd.p.equipShield != null)
            {
                if (tCw.kakuritu(l.getItem(gd.p.equipShield, 21)))
                {
                    bar_rank = bar_rank + 2;
                }
                else if (tCw.kakuritu(l.getItem(gd.p.equipShield, 20)))
                {
                    bar_rank = bar_rank + 1;
                }
            }
        }

        if (bar_rank > 7)
        {
            bar_rank = 7;
        }

        number = 10;
        int[] dir = { 0, 1, 2, 3, 4 };
        int dirnum = 1;
        bar_icon_speed = 4;
        bar_icon_interval = 15;
        bar_icon_range = 2;
        int ba = 3, bb = 7;
        int bb2 = 12;
        int bb3 = 10;
        int bc = 15;
        int bd = 2, bd2 = 6;

        // Icon count falls with rank (3 to 6). The step divisor n rises with rank but is capped at
        // 12 - config_speed, so a higher speed setting means faster icons.
        number = ba + (int)((bb - ba) / 8f * (7 - bar_rank));
        n = bb3 + (int)((bb2 - bb3) / 8f * (bar_rank));
        if (n > bb2 - gd.config_speed)
        {
            n = bb2 - gd.config_speed;
        }

        bar_icon_speed = 32 / n;
        bar_icon_interval = Etc.getFrameIncrement(bc - (7 - bar_rank));

        // Always 2 + (int)3.5 = 5 here.
        bar_icon_range = bd + (int)((bd2 - bd) / 8f * 7f);

        // The number of directions in use is 8 - rank, at most 5; rank 7 uses one.
        dirnum = 8 - bar_rank;
        if (dirnum > dir.Length)
        {
            dirnum = dir.Length;
        }
        // Ten random swaps shuffle dir, so the first dirnum entries are a random subset of the
        // five keys.
        for (i = 0; i < 10; i++)
        {
            int start = tCw.random(dir.Length);
            int end = tCw.random(dir.Length);
            j = dir[start];
            dir[start] = dir[end];
            dir[end] = j;
        }
        bar_icon = Etc.newInt(number, 10);
        for (i = 0; i < bar_icon.Length; i++)
        {
            // Icons start at x 150 on the bar's line and are shown only once moveActionBarIcon
            // launches them.
            bar_icon[i][0] = 150;
            bar_icon[i][1] = 162;//(30+132)
            bar_icon[i][3] = dir[tCw.random(dirnum)];
        }
        bar_icon_index = 0;
        bar_icon_indexMake = 0;
        bar_icon_c = 0;
        bar_icon_point = 0;
    }

    private void moveActionBarIcon()
    {
        // Launches the next icon when the countdown hits 0 and sets the next gap: the frames one
        // icon needs to cross 32 px, plus a random extra, plus 4.
        if (bar_icon_indexMake < bar_icon.Length)
        {
            if (bar_icon_c == 0)
            {
                bar_icon[bar_icon_indexMake][2] = 1;
                bar_icon_indexMake++;
                int n = 32 / bar_icon_speed;
                bar_icon_c = n + tCw.random(bar_icon_interval) + 4;
            }
        }

        bar_icon_c--;
    }

    /// <summary>
    /// Scores the front icon. A wrong key gives 0. A right key starts from 100 and loses 10 for
    /// each window it misses as the window around x 21 widens by 2; e.g. icon x 8 puts its centre
    /// at 24, outside 19..23 but inside 18..24, so it scores 90. The icon is then marked answered
    /// and the index moves on.
    /// </summary>
    private void actionBarKey(int x)
    {
        if (bar_icon_index < bar_icon.Length)
        {
            int n = 100;
            if (bar_icon[bar_icon_index][3] == x)
            {
                for (int i = bar_icon_range; i < 32; i = i + 2)
                {
                    int j = bar_icon[bar_icon_index][0] + 16;
                    int m = 21;
                    if (j >= m - i / 2 && j <= m + i / 2)
                    {
                        break;
                    }

                    n = n - 10;
                    if (n == 0)
                    {
                        break;
                    }
                }
            }
            else
            {
                n = 0;
            }
            bar_icon[bar_icon_index][4] = 1;
            actionBarPoint(n);
            bar_icon_index++;
            if (n == 100)
            {
                so.se(14);
            }
            else if (n >= 90)
            {
                so.se(13);
            }
            else if (n >= 80)
            {
                so.se(12);
            }
            else
            {
                so.se(11);
            }
        }
    }

    private void actionBarPoint(int x)
    {

        // Adds to the running total and starts the pop-up for this single score.
        bar_icon_point += x;
        bar_icon_ef_point = x;
        bar_icon_ef_point_c = 7;
    }

    private void useItem()
    {
        // Handles an item chosen elsewhere. gd.useItem is cleared before anything else so the
        // effect applies only once, and group2 picks the effect: HP, SP, lamp, floor protection,
        // action-gauge speed or parameter boosts.
        if (gd.useItem != null)
        {
            int n;
            string[] ipara = new string[] { "HP", "SP", "力", "守", "魔", "探" }
            ;
            Item item = gd.useItem;
            gd.useItem = null;
            mes(gd.p.name + "は" + l.getItemS(item, 1) + "を使った！");
            if (item.group2 == 0)
            {
                n = item.getP();
                mes("HPが" + n + "回復した！");
                pointMake(n, gd.p, PointSys.RECOVER);
                gd.p.recover(n);
                so.se(8);
            }
            else if (item.group2 == 1)
            {
                n = item.getP();
                mes("SPが" + n + "回復した！");
                gd.p.recoverSp(n);
            }
            else if (item.group2 == 2)
            {
            }
            else if (item.group2 == 3)
            {
                mes(l.getItemS(item, 1) + "が辺りを明るく照らす！");
                gd.lamp = item.getP();
            }
            else if (item.group2 == 4)
            {
                mes("痛い床が少し怖くなくなった！");
                gd.poison = item.getP();
                gd.poisonP = l.getItem(item, 20);
            }
            else if (item.group2 == 5)
            {
                mes("アクションゲージの速度が上がった！");
                // The speed-up lasts getP() * 40 frame increments, counted down in task while the
                // field is not stopped.
                gd.p.m_acSpeedTime = item.getP() * 40;
                gd.p.m_acSpeed = l.getItem(item, 20);
            }
            else if (item.group2 == 6)
            {
                // Group 6 reads six getItem values from 19, each scaled by getP(n), and raises the
                // matching parameter in ipara order for every positive result.
                for (int i = 0; i < 6; i++)
                {
                    n = l.getItem(item, 19 + i);
                    n = item.getP(n);
                    if (n > 0)
                    {
                        mes(ipara[i] + "が" + n + "上がった！");
                        gd.p.upPara(n, i);
                    }
                }
            }
        }
    }

    //MES
    public static void setTextSpeed(int x)
    {
        // Takes effect the next time a message window opens, when drawMes step 0 recomputes its
        // timings.
        textspeed = x;
    }
    /// <summary>
    /// Message window state machine: the window opens, shows queued lines two per page with each
    /// row revealed in turn, then closes, and reopens at once if new lines arrived while it was
    /// closing.
    /// </summary>
    private void drawMes()
    {
        if (on_mes)
        {
            if (mes_s == 0)
            {
                mes_win_frame = Etc.getFrameIncrement(8 + textspeed_w_table[textspeed]);
                mes_mes_wait = Etc.getFrameIncrement(40 + textspeed_meswait_table[textspeed]);
                mes_wait = mes_win_frame;
                mes_s++;
            }
            else if (mes_s == 1)
            {
                // Each frame grows the window by width / frames and half-height / frames; the
                // image is two stacked halves, so the window is half its height.
                mes_w = mes_w + this.img_sys[0].getWidth() / mes_win_frame;
                mes_h = mes_h + this.img_sys[0].getHeight() / 2 / mes_win_frame;
                mes_wait--;
                if (mes_wait == 0)
                {
                    mes_s++;
                }
            }
            else if (mes_s == 2)
            {
                // Takes one or two queued lines; with the queue empty it goes straight to closing.
                if (mesList.size() > 0)
                {
                    mesPP[0] = (string)mesList.elementAt(0);
                    mesList.removeElementAt(0);
                    if (mesList.size() > 0)
                    {
                        mesPP[1] = (string)mesList.elementAt(0);
                        mesList.removeElementAt(0);
                    }
                    mes_row = 0;
                    mes_wait = mes_mes_wait;
                    mes_s++;
                }
                else
                {
                    mes_s = 4;
                    mes_wait = mes_win_frame;

                }
            }
            else if (mes_s == 3)
            {
                if (mes_row < 2)
                {
                    // The copy must come before the halving below, because once the wait is halved
                    // it no longer equals mes_mes_wait and the row would never be copied.
                    if (mes_wait == mes_mes_wait)
                    {
                        mesP[mes_row] = mesPP[mes_row];
                    }
                    // With more text waiting, each row's wait is cut to half so a backlog scrolls
                    // faster.
                    if (mesList.size() > 0 || (mes_row == 0 && mesPP[1].Length > 0))
                    {
                        if (mes_wait >= mes_mes_wait / 2)
                        {
                            mes_wait = mes_mes_wait / 2;
                        }
                    }
                    mes_wait--;
                    if (mes_wait == 0)
                    {
                        mes_wait = mes_mes_wait;
                        mes_row++;
                        // A page with one line skips the empty second row.
                        if (mes_row == 1 && mesPP[mes_row].Length == 0)
                        {
                            mes_row++;
                        }
                    }
                }
                else
                {
                    mesP[0] = "";
                    mesP[1] = "";
                    mesPP[0] = "";
                    mesPP[1] = "";
                    mes_s = 2;
                }
            }
            else if (mes_s == 4)
            {
                mes_w = mes_w - this.img_sys[0].getWidth() / mes_win_frame;
                mes_h = mes_h - this.img_sys[0].getHeight() / 2 / mes_win_frame;
                mes_wait--;
                if (mes_wait == 0)
                {
                    mes_s++;
                    mes_w = 0;
                    mes_h = 0;
                }
            }
            else if (mes_s == 5)
            {
                on_mes = false;
                mes_s = 0;
                // New lines queued during closing reopen the window on the next frame.
                if (mesList.size() > 0)
                {
                    on_mes = true;
                }
            }

            //背景
            if (mes_s == 1 || mes_s == 4)
            {
                // The lower half of the window image is drawn at 0.6 alpha as the backdrop, the
                // upper half opaque on top.
                tDd.setAlpha(this.img_sys[0], 0.6f);
                tDd.drawScaledImage(g, img_sys[0], (10 + (img_sys[0].getWidth() - mes_w) / 2), (24 + (img_sys[0].getHeight() / 2 - mes_h) / 2), mes_w, (mes_h), 0, img_sys[0].getHeight() / 2, img_sys[0].getWidth(), img_sys[0].getHeight() / 2);
                tDd.setAlpha(this.img_sys[0], 1f);
                tDd.drawScaledImage(g, img_sys[0], (10 + (img_sys[0].getWidth() - mes_w) / 2), (24 + (img_sys[0].getHeight() / 2 - mes_h) / 2), mes_w, (mes_h), 0, 0, img_sys[0].getWidth(), img_sys[0].getHeight() / 2);
            }
            else if (mes_s == 2 || mes_s == 3)
            {
                tDd.setAlpha(img_sys[0], 0.6f);
                tDd.drawImage(g, img_sys[0], (10), (24), 0, img_sys[0].getHeight() / 2, img_sys[0].getWidth(), img_sys[0].getHeight() / 2);
                tDd.setAlpha(img_sys[0], 1f);
                tDd.drawImage(g, img_sys[0], (10), (24), 0, 0, img_sys[0].getWidth(), img_sys[0].getHeight() / 2);
            }

            //文字
            int m1 = 0, m2 = 0;
            // During the first frames of a row its text is offset right by the frames elapsed,
            // e.g. 3 px three frames in.
            if (mes_row == 0)
            {
                if (mes_wait > mes_mes_wait - 5)
                {
                    m1 = 5 - (5 - (mes_mes_wait - mes_wait));
                }
            }
            else if (mes_row == 1)
            {
                if (mes_wait > mes_mes_wait - 5)
                {
                    m2 = 5 - (5 - (mes_mes_wait - mes_wait));
                }
            }

            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, mesP[0], 15 + m1, 41);
            tDd.drawString(g, mesP[1], 15 + m2, 53);

            //▼
            if (mes_s == 2 || mes_s == 3)
            {
                if (fc % 4 == 0)
                {
                    mes_iconY++;
                }
                if (mes_iconY >= 2)
                {
                    mes_iconY = 0;
                }
                tDd.drawImage(g, img_sys[1], (240 - this.img_sys[1].getWidth()) / 2, (59 + mes_iconY));
            }
        }
    }

    public void mes(string str)
    {
        // Queues one line and makes drawMes run; lines already queued are shown first.
        mesList.addElement(str);
        on_mes = true;
    }

    //Steps
    private void stepsStart(MapItem mi)
    {
        // Pauses the field until steps() reaches its final step.
        steps_s = 1;
        stop = true;
        steps_ob = mi;
    }

    private void steps()
    {
        // Stairs sequence: a locked stairs needs a matching key and a yes; then the player chooses
        // to go on or go home, and a cancel just resumes the field. Going on or home sets scene to
        // S_END with owari_next 0 or 1.
        if (steps_s > 0)
        {
            if (steps_s == 1)
            {
                if (steps_ob.stepsLv > 0)
                {
                    gd.p.hukidashi(1);
                    // Locked stairs ask gd.haveKey for a key of the stairs' level; without one the
                    // stairs stay locked.
                    steps_key = gd.haveKey(steps_ob.stepsLv);
                    if (steps_key != null)
                    {
                        steps_s = 2;
                    }
                    else
                    {
                        mes("カギがかかっている。");
                        steps_s = 99;
                    }
                }
                else
                {
                    steps_s = 10;
                }
            }
            else if (steps_s == 2)
            {
                mes("カギ付き階段だ！");
                mes(l.getItemS(steps_key, 1) + "Lv" + steps_key.lv + "を使う？");
                string[] options = { "はい", "いいえ" };
                info(options);
                steps_s++;
            }
            else if (steps_s == 3)
            {
                // checkInfo returns -1 until the prompt closes, so this step repeats each frame;
                // any value above 0 means no or cancel.
                int n = checkInfo();
                if (n == 0)
                {
                    gd.removeItemBag(steps_key);
                    steps_ob.unLock();
                    steps_s = 10;
                }
                else if (n > 0)
                {
                    steps_s = 99;
                }
            }
            else if (steps_s == 10)
            {
                faceHappy();
                mes("次の階層に進む？");
                string[] options = { "進む", "ホームに戻る" };
                info(options);
                steps_s++;
            }
            else if (steps_s == 11)
            {
                int n = checkInfo();
                // Cancel returns 2, the option count, because drawInfo stores info_mes.Length on a
                // cancel key.
                if (n == 2)
                {//戻る 
                    steps_s = 99;
                }
                else if (n >= 0)
                {
                    steps_s = 99;
                    scene = Dangeon.S_END;
                    if (n == 0)
                    {
                        owari_next = 0;
                        so.se(10);
                    }
                    else if (n == 1)
                    {
                        owari_next = 1;
                    }
                }
            }
            else if (steps_s == 99)
            {
                steps_s = 0;
                stop = false;
            }
        }
    }

    //ORB
    private void orbStart(MapItem mi)
    {
        // Pauses the field until orb() reaches its final step.
        orb_s = 1;
        stop = true;
        orb_ob = mi;
    }

    /// <summary>
    /// Orb sequence: a filled tile only shows a message; otherwise an orb from gd.haveOrb of the
    /// tile's level can be placed after a yes, which fills the tile and creates stairs of the level
    /// the orb object reports.
    /// </summary>
    private void orb()
    {
        if (orb_s > 0)
        {
            if (orb_s == 1)
            {
                if (orb_ob.orbOn)
                {
                    mes("オーブがはめこまれている。");
                    orb_s = 99;
                }
                else
                {
                    orb_s = 10;
                }
            }
            else if (orb_s == 10)
            {
                gd.p.hukidashi(1);
                orb_item = gd.haveOrb(orb_ob.orbLv);
                if (orb_item != null)
                {
                    orb_s = 20;
                }
                else
                {
                    mes("丸いくぼみのあるタイルだ。");
                    orb_s = 99;
                }
            }
            else if (orb_s == 20)
            {
                mes("丸いくぼみにオーブをはめれそうだ。");
                mes(l.getItemS(orb_item, 1) + "Lv" + orb_item.lv + "を使う？");
                string[] options = { "はい", "いいえ" };
                info(options);
                orb_s++;
            }
            else if (orb_s == 21)
            {
                int n = checkInfo();
                if (n == 0)
                {
                    gd.removeItemBag(orb_item);
                    orb_ob.setOrb();
                    // The new stairs go in the first empty mapItem slot on a random floor cell.
                    makeSteps(orb_ob.stepsLv);
                    mes("どこかに階段が出現したようだ。");
                    orb_s = 99;
                }
                else if (n > 0)
                {
                    orb_s = 99;
                }
            }
            else if (orb_s == 99)
            {
                orb_s = 0;
                stop = false;
            }
        }
    }

    /// <summary>
    /// Draws the status display: floor number and score at the top, and at the bottom the face, HP
    /// and SP bars, action gauge and count, and the current skill icon with its SP cost.
    /// </summary>
    private void drawGUI()
    {
        int i;
        int x = 0;
        int y = 3;

        //階数
        tDd.drawImage(g, img_gui[0], (x), (y), 0, img_gui[0].getHeight() / 2, img_gui[0].getWidth(), img_gui[0].getHeight() / 2);
        tDd.drawImage(g, img_gui[0], (x), (y), 0, 0, img_gui[0].getWidth(), img_gui[0].getHeight() / 2);
        tDd.drawImageNum(g, img_gui[1], gd.dangeonF, x + 13, y + 4);
        string str = "" + gd.dangeonF;
        i = str.Length;
        // The floor suffix follows the digits at 7 px each; e.g. floor 123 puts it at x + 13 + 21.
        tDd.drawImage(g, img_gui[2], x + 13 + 7 * i, y + 4);

        //SCORE
        str = "" + gd.score;
        // Score centred on the 240-pixel screen using 6 px per digit.
        x = (240 - (img_gui[3].getWidth() + 6 * str.Length)) / 2;
        y = 7;
        tDd.drawImage(g, img_gui[3], x, y);
        tDd.drawImageNum(g, img_gui[4], gd.score, x + img_gui[3].getWidth(), y);

        //じめ
        tDd.drawImage(g, img_in_back, -5, 210);

        x = 1;
        y = 211;
        i = 5;
        // Face 5 is normal, 6 at 10 percent HP or less, 7 at 0 HP; a hurt timer switches to 8 and
        // a happy timer to 9, checked in that order so happy wins.
        if (gd.p.hp == 0)
        {
            i = 7;
        }
        else if (gd.p.hp * 100 / gd.p.hpMax <= 10)
        {
            i = 6;
        }
        if (face_damage > 0)
        {
            i = 8;
            face_damage--;
        }
        if (face_happy > 0)
        {
            i = 9;
            face_happy--;
        }

        tDd.drawImage(g, img_gui[i], x, y);

        x = 41;
        y = 211;
        tDd.drawImage(g, img_gui[11], x, y);
        tDd.drawImageNum(g, img_gui[4], gd.p.hp, x + 15, y);

        tDd.drawImage(g, img_gui[12], x, y + 9);
        tDd.setColor(g, 0, 255, 0, 255);
        if (gd.p.hp > 0)
        {
            // 37 px at full HP; e.g. 45 of 90 HP gives 50 percent and an 18 px bar.
            tDd.fillRect(g, x + 1, y + 10, 37 * (gd.p.hp * 100 / gd.p.hpMax) / 100, 1);
        }

        tDd.drawImage(g, img_gui[13], x, y + 12);
        tDd.drawImageNum(g, img_gui[14], gd.p.sp, x + 12, y + 12);

        tDd.drawImage(g, img_gui[12], x, y + 18);
        tDd.setColor(g, 162, 275, 255, 255);
        if (gd.p.sp > 0)
        {
            tDd.fillRect(g, x + 1, y + 19, 37 * (gd.p.sp * 100 / gd.p.spMax) / 100, 1);
        }

        tDd.drawImage(g, img_gui[15], x, y + 21);
        i = 0;
        // A full gauge pulses by raising green and blue through 50 to 148 as fc changes.
        if (gd.p.ac == 100)
        {
            i = fc % 50 * 2 + 50;
        }
        tDd.setColor(g, 255, 0 + i, 0 + i);
        if (gd.p.ac > 0)
        {
            tDd.fillRect(g, x + 1, y + 23, 35 * gd.p.ac / 100, 3);
        }

        // Two-digit gauge levels sit 3 px further left.
        if (gd.p.acLv >= 10)
        {
            i = 0;
        }
        else
        {
            i = 3;
        }
        tDd.drawImageNum(g, img_gui[14], gd.p.acNum, x + 39 + i, y + 21);

        //スキル
        if (gd.p.skill != null)
        {
            x = 206;
            y = 202;
            tDd.drawImage(g, img_gui[16], x, y);
            tDd.drawImage(g, img_gui[17], x + (img_gui[16].getWidth()
                - img_gui[17].getWidth()) / 2, y);
            int sp = getSkillSp(gd.p);
            // Icon column in a nine-frame sheet: skills 10 and above use their getSkill value 7
            // plus 2, lower ids use id - 1 (attack 0, steal 1).
            i = gd.p.skill[gd.p.skillPos];
            if (i >= 10)
            {
                i = l.getSkill(i, 7) + 2;
            }
            else
            {
                i--;
            }

            //名前
            if (gui_skillChange_wait > 0)
            {
                // The name shows for about one second after a change and slides with the icon.
                gui_skillChange_wait -= UnityEngine.Time.deltaTime;
                str = "攻撃";
                if (gd.p.skillID == 2)
                {
                    str = "盗む・探索";
                }
                else if (gd.p.skillID >= 10)
                {
                    str = l.getSkillS(gd.p.skillID, 1);
                }
                tDd.drawStringHuti(g, str
                    , (x + gui_skillChange_x) - str.Length * 12 - 5
                , (y + 36) - 7 - 1 + 4);
            }

            tDd.drawImage(g, img_gui[19], x + gui_skillChange_x, y + 2
                , 0 + img_gui[19].getWidth() / 9 * i, 0, img_gui[19].getWidth() / 9, img_gui[19].getHeight());
            // The slide offset set by a skill change counts down one pixel per frame.
            if (gui_skillChange_x > 0)
            {
                gui_skillChange_x--;
            }

            tDd.drawImage(g, img_gui[18], x - 2, y + 18);
            // The SP cost badge only appears for skills that cost something.
            if (sp > 0)
            {
                tDd.drawImage(g, img_gui[20], (x + 31) - 30 - 1, (y + 36) - 7 - 1);
                tDd.drawImageNumSpace(g, img_gui[14], sp, x + 31 - 18 - 1, y + 36 - 7 - 1, 3);
            }
        }
    }

    public void faceDamage()
    {
        // Frames of hurt face, counted down by drawGUI.
        face_damage = Etc.getFrameIncrement(20);
    }

    public void faceHappy()
    {
        // Also shows speech balloon 2 on the player.
        face_happy = Etc.getFrameIncrement(20);
        gd.p.hukidashi(2);
    }

    public void effectLvup()
    {
        // drawLvup counts this down once per frame.
        lvup_c = Etc.getFrameIncrement(30);
    }

    /// <summary>
    /// The level-up label blinks between the two halves of its image every 4 fc ticks and rises
    /// into place over its first five frames.
    /// </summary>
    private void drawLvup()
    {
        if (lvup_c > 0)
        {
            int w = img_sys[5].getWidth();
            int h = img_sys[5].getHeight() / 2;
            int n = 0;
            if (fc % 8 < 4)
            {
                n = 1;
            }
            int y = 5;
            if (30 - lvup_c < 5)
            {
                y = 30 - lvup_c;
            }
            tDd.drawImage(g, img_sys[5], (240 - w) / 2, 110 - y, 0, 0 + h * n, w, h);

            lvup_c--;
        }
    }

    //Bom
    public void addBom(MapChara mc)
    {
        // Collected characters get one shared explosion animation the next time bom runs in task.
        bom_v.addElement(mc);
    }

    public void bom()
    {
        // Gathers every queued character's screen centre into one animation call and empties the
        // queue.
        if (bom_v.size() > 0)
        {
            int[][] pos = Etc.newInt(bom_v.size(), 2);
            for (int i = 0; i < pos.Length; i++)
            {
                int[] a = ((MapChara)bom_v.elementAt(i)).getScreenC();
                pos[i][0] = a[0];
                pos[i][1] = a[1];
            }
            bom_v.removeAllElements();
            anime.anime(9, pos);
        }
    }

    //INFO
    private void info(string[] str)
    {
        // Opens a prompt strip; info_selectEnd stays -1 until the player chooses or the notice
        // times out.
        info_c = 0;
        info_mes = str;
        info_s = 1;
        info_select = 0;
        info_selectEnd = -1;
    }

    private void info(string str)
    {
        info(new string[] { str });
    }

    private int checkInfo()
    {
        // Returns the finished choice once and resets it, so repeated calls see -1 until the next
        // prompt closes.
        int n = info_selectEnd;
        if (info_selectEnd >= 0)
        {
            info_selectEnd = -1;
        }
        return n;
    }

    /// <summary>
    /// Prompt strip: it grows 3 px per step, then either times out (single text) or lets Left and
    /// Right choose with wrap-around, Select confirm, and Up, Down or the first number key cancel.
    /// It then shrinks and publishes the choice for checkInfo.
    /// </summary>
    private void drawInfo()
    {
        if (info_s > 0)
        {
            int x = 0;
            string[] str = new string[] { "" };
            if (info_s == 1)
            {
                if (info_c < 3)
                {
                    x = x + (3 * info_c);
                }
                else
                {
                    info_s++;
                    info_c = -1;
                }
                info_c += Etc.getFrameIncrement();
            }
            else if (info_s == 2)
            {
                x = 14;
                str = info_mes;

                // A single text is a timed notice with no choice; it closes by itself.
                if (str.Length == 1)
                {
                    info_c += Etc.getFrameIncrement();
                    if (info_c > 25)
                    {
                        info_c = 0;
                        info_s++;
                    }
                }
                else
                {
                    if (keys.Select())
                    {
                        info_s = 3;
                    }
                    else if (keys.Left())
                    {
                        info_select--;
                        if (info_select < 0)
                        {
                            info_select = info_mes.Length - 1;
                        }
                    }
                    else if (keys.Right())
                    {
                        info_select++;
                        if (info_select >= info_mes.Length)
                        {
                            info_select = 0;
                        }
                    }
                    else if (keys.Up() || keys.Down()
                        || keys.num1()
                        )
                    {
                        // Cancel stores the option count, a value past the last index that callers
                        // treat as no.
                        info_select = info_mes.Length;
                        info_s = 3;
                    }
                }
            }
            else if (info_s == 3)
            {
                if (info_c < 3)
                {
                    x = x + (12 - (3 * info_c));
                }
                else
                {
                    info_s = 0;//うごかない
                    info_c = -1;
                    info_selectEnd = info_select;
                }
                info_c += Etc.getFrameIncrement();
            }
            tDd.setColor(g, 61, 63, 66, 0.85f);
            tDd.fillRect(g, 0, 120 - x / 2, 240, x);

            // Options are laid out left to right from x 10, each after the previous one's 12 px
            // per character plus 10 px.
            int n = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (i == info_select)
                    tDd.setColor(g, 255, 255, 255);
                else
                    tDd.setColor(g, 150, 150, 150);

                if (i == 0)
                    n = 10;
                else if (i > 0)
                    n += 12 * str[i - 1].Length + 10;
                tDd.drawString(g, str[i], n, 125);
            }
        }
    }
}
