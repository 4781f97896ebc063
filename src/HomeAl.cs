/*
 * Runs the alchemy house screen as a per-frame state machine. exe is called once per frame; while
 * a MenuItem or MenuBookAlchemy sub-menu is open, it hands control there and skips this screen's
 * own input, update and drawing. Otherwise key reads input for the current scene (menu, free
 * alchemy, recipe alchemy), task finishes a pending alchemy and feeds queued messages, and draw
 * repaints. freeAl or recipeAl must run before scene becomes 3, because task reads the newItem,
 * lvupAl and spAlchemy values that they set.
 */
using System.Drawing;

/// <summary>
/// 錬金ハウス
/// </summary>
public class HomeAl : HomeSubBase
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
    /// <summary>
    /// Cleared by end; after that exe does nothing and isEnd reports true to the caller.
    /// </summary>
    private bool on = true;

    private Image[] img;
    private int fc;
    //0:メニュー
    //1:錬金アイテム選択
    //2:レシピ選択
    //3:錬金中
    private int scene;
    /// <summary>
    /// Cursor row. In scene 1 it ranges from 0 to sozai.size(), where the extra row is the add
    /// slot, and it stays below gd.alchemyNum.
    /// </summary>
    private int select;
    //コントロール対象
    private Vector sozai = new Vector();
    //選択アイテム見分ける
    private Item yoso;
    /// <summary>
    /// Set when sozai matches a normal formula, even one whose result has never been made, so draw
    /// can still show a vague hint after yoso has been cleared.
    /// </summary>
    private bool yoso2;
    /// <summary>
    /// Set by freeAl for a same-id level-up merge; task then skips recording the result in the book
    /// and skips the first-success messages.
    /// </summary>
    private bool lvupAl;
    /// <summary>
    /// Result of isLvup: 0 means no level-up preview, 1 means the level would rise, 2 means the
    /// level is already at the cap.
    /// </summary>
    private int lvupOk;
    //レシピ選択
    private Item recipe;
    /// <summary>
    /// Recomputed by draw on every frame of scene 2 from the current holdings; key only starts
    /// recipe alchemy when it is true.
    /// </summary>
    private bool recipeOk;
    //特殊錬金かな？
    private bool spAlchemy;
    /// <summary>
    /// Result written by freeAl or recipeAl and consumed by task in scene 3.
    /// </summary>
    private Item newItem;
    //アイテムセレクト
    private MenuItem mi;
    private bool menuitem_on;
    //錬金本、背景
    private MenuBookAlchemy mba;
    /// <summary>
    /// While true, exe hands every frame to mba until it reports its end.
    /// </summary>
    private bool menubookalchemy_on;
    private Image img_backillust;
    //メッセージ表示
    private bool on_info;
    /// <summary>
    /// Frames the current message has been on screen; draw grows the banner during the first three.
    /// </summary>
    private int info_c;
    private string info_mes = string.Empty;
    /// <summary>
    /// Set when Select is pressed while a message shows; task then moves on to the next queued
    /// message.
    /// </summary>
    private bool info_key;
    /// <summary>
    /// Bounce offset from 0 to 3 for the arrow icon, stepped every fourth frame.
    /// </summary>
    private int info_y;
    /// <summary>
    /// First-in first-out queue of pending message strings, filled by info and drained by task.
    /// </summary>
    private Vector info_v = new Vector();

    public HomeAl(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
    {
        this.g = g;
        this.s = s;
        this.gd = gd;
        this.k = k;
        l = gd.l;
        this.cv = cv;

        // The indices into img are fixed by this order: draw uses img[2] as the background tile,
        // img[3] and img[4] as slot frames, and img[6] as the message arrow.
        string[] imgName = {
			//ウインドウ,メニューウインドウ,背景,素材ウインドウ,素材ウインドウ選択,説明ウインドウ,吹き出し矢印
			"home/home_titlewin", "dangeon/menu/supply/window", "home/back_al", "home/home_al_itemwin", "home/home_al_itemwinselect", "dangeon/menu/dic/menu_item_notice2", "dangeon/mes_icon"
		};
        img = new Image[imgName.Length];
        for (int i = 0; i < imgName.Length; i++)
        {
            img[i] = tDd.load_image("img/" + imgName[i] + ".gif");
        }

        tDw.setSoftLabel(commonCanvas.frame, "戻る", "");

        img_backillust = tDd.load_image("img/home/alchemy.png");
    }

    public void exe()
    {
        if (!on)
        {
            return;
        }
        // On the frame mi ends, the picked item goes into sozai and the previews are recomputed;
        // this screen's own draw is skipped for that frame.
        if (menuitem_on)
        {
            mi.exe();
            if (mi.isEnd())
            {
                Item newItem = mi.getSozai();
                if (newItem != null)
                {
                    bool isInsert = false;
                    for (int i = 0; i < sozai.size(); i++)
                    {
                        Item beforeItem = (Item)sozai.elementAt(i);
                        // The duplicate check compares index and bag, so two separate copies with
                        // the same id are allowed; only the very same held item is rejected, and a
                        // message is queued.
                        if (beforeItem.index == newItem.index && beforeItem.bag == newItem.bag)
                        {
                            info("同じ道具は指定できません！");
                            isInsert = true;
                            break;
                        }
                    }
                    if (!isInsert)
                    {
                        // A select equal to sozai.size() is the add row, so the item is appended;
                        // any lower row replaces the item already there.
                        if (select == sozai.size())
                        {
                            sozai.addElement(newItem);
                        }
                        else
                        {
                            sozai.setElementAt(newItem, select);
                        }
                        // yoso2 records that a formula matched, but yoso is cleared when
                        // gd.getBookAlchemy returns 0 for the result, so draw only names results
                        // that have been made before.
                        yoso = checkAl(sozai);
                        if (yoso != null)
                        {
                            yoso2 = true;
                            if (gd.getBookAlchemy(yoso.id, 1) == 0)
                            {
                                yoso = null;
                            }
                        }
                        lvupOk = isLvup();
                    }
                }
                tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
                menuitem_on = false;
            }
            return;
        }
        if (menubookalchemy_on)
        {
            mba.exe();
            if (!mba.isEnd())
            {
                return;
            }
            // A null selection keeps the previously chosen recipe.
            Item item = mba.getSelectItem();
            if (item != null)
            {
                recipe = item;
            }
            tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
            menubookalchemy_on = false;
            return;
        }
        key();
        // key may have opened a sub-menu this frame; in that case the frame is left undrawn and
        // the sub-menu takes over from the next exe.
        if (!menuitem_on && !menubookalchemy_on)
        {
            task();
            draw();
            fc++;
            tCw.sleepWait(0);
        }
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
        // While a message is shown, all input except Select is ignored.
        if (!on_info)
        {
            // From the menu this ends the screen; from any other scene it returns to the menu, and
            // sozai keeps its contents.
            if (k.SOFT1() || k.num1())
            {
                if (scene == 0)
                {
                    end();
                }
                else
                {
                    s.se(1);
                    scene = 0;
                    select = 0;
                    tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
                }
            }
            if (k.SOFT2() || k.num3())
            {
                // Free alchemy needs at least one material; recipe alchemy needs recipeOk as set
                // by the last draw.
                if (scene == 1)
                {
                    if (sozai.size() > 0)
                    {
                        freeAl();
                        // Scene 3 is handled by task later in this same exe call.
                        scene = 3;
                    }
                }
                else if (scene == 2)
                {
                    if (recipeOk)
                    {
                        recipeAl();
                        scene = 3;
                    }
                }
            }
            if (k.Select())
            {
                s.se(0);
                if (scene == 0)
                {
                    if (select == 0)
                    {
                        scene = 1;
                    }
                    else
                    {
                        if (select == 1)
                        {
                            scene = 2;
                        }
                    }
                    tDw.setSoftLabel(commonCanvas.frame, "ｷｬﾝｾﾙ", "錬金");
                }
                else if (scene == 1)
                {
                    // The previews are reset before the item menu opens; they are recomputed only
                    // if an item is picked.
                    yoso = null;
                    yoso2 = false;
                    lvupOk = 0;
                    mi = new MenuItem(g, s, gd, k, true, sozai);
                    menuitem_on = true;
                    return;
                }
                else if (scene == 2)
                {
                    mba = new MenuBookAlchemy(g, s, gd, k, 1);
                    menubookalchemy_on = true;
                    return;
                }
            }
            else if (k.Up())
            {
                s.se(2);
                select--;
                if (select < 0)
                {
                    select = 0;
                }
            }
            else if (k.Down())
            {
                s.se(2);
                select++;
                // Down clamps per scene: the menu stops at row 1, free alchemy stops at
                // sozai.size() and at gd.alchemyNum - 1, and recipe alchemy has a single row. For
                // example, with alchemyNum 3 and three materials, select 3 becomes 2, so no add
                // row can be reached.
                if (scene == 0 && select > 1)
                {
                    select = 1;
                }
                if (scene == 1)
                {
                    // With no materials, only the add row exists.
                    if (sozai.size() == 0)
                    {
                        select = 0;
                    }
                    else
                    {
                        if (select >= gd.alchemyNum)
                        {
                            select = gd.alchemyNum - 1;
                        }
                        else
                        {
                            if (select > sozai.size())
                            {
                                select = sozai.size();
                            }
                        }
                    }
                }
                if (scene == 2)
                {
                    select = 0;
                }
            }
            if (scene == 1)
            {
                // Left or Right removes the material on the cursor row; on the add row only
                // s.se(1) runs.
                if (k.Left() || k.Right())
                {
                    s.se(1);
                    if (sozai.size() > 0 && select < sozai.size())
                    {
                        sozai.removeElementAt(select);
                        yoso = checkAl(sozai);
                        yoso2 = false;
                        if (yoso != null)
                        {
                            yoso2 = true;
                            if (gd.getBookAlchemy(yoso.id, 1) == 0)
                            {
                                yoso = null;
                            }
                        }
                        lvupOk = isLvup();
                    }
                }
            }
            return;
        }
        // Select while a message shows marks it read; when nothing is left in the queue, the
        // banner closes.
        if (k.Select())
        {
            s.se(0);
            info_key = true;
            if (info_v.size() == 0)
            {
                on_info = false;
            }
        }
    }

    private void task()
    {
        // Shows the result, stores a fresh copy through gd.addSoko2, records it with upBookAlchemy
        // unless it was a level-up merge, clears sozai and saves.
        if (scene == 3)
        {
            if (spAlchemy)
            {
                info("特殊錬金発生！！");
            }
            string name = l.getItemS(newItem, 1) + "Lv" + newItem.lv;
            info(name + "ができた！");
            // This runs before upBookAlchemy, so a new result still counts 0 here. Item id 249 and
            // level-up merges never get the first-success messages.
            if (!lvupAl && newItem.id != 249 && gd.getBookAlchemy(newItem.id, 1) == 0)
            {
                info(name + "の作成に初成功！");
                info(name + "のレシピを入手！");
            }
            gd.addSoko2(new Item(gd, newItem.id, newItem.lv));
            if (!lvupAl)
            {
                gd.upBookAlchemy(newItem.id);
            }
            // freeAl or recipeAl already removed the materials from holdings; only the selection
            // list is cleared here.
            sozai.removeAllElements();
            scene = 0;
            select = 0;
            tDw.setSoftLabel(commonCanvas.frame, "戻る", "");
            gd.save();
            spAlchemy = false;
        }
        // Starts showing the first queued message and returns, so the message stays up at least
        // until the next Select.
        if (!on_info && info_v.size() > 0)
        {
            on_info = true;
            info_c = 0;
            info_mes = (string)info_v.elementAt(0);
            info_key = false;
            info_v.removeElementAt(0);
            return;
        }
        // Advances only after Select, and info_c is not reset, so the banner does not grow again
        // for the next message.
        if (on_info && info_key && info_v.size() > 0)
        {
            info_mes = (string)info_v.elementAt(0);
            info_key = false;
            info_v.removeElementAt(0);
        }
    }

    public void draw()
    {
        string mes = "";
        // Tiles img[2] in a 5 by 5 grid with 48-pixel steps over the 240-pixel screen.
        for (int j = 0; j < 5; j++)
        {
            for (int k = 0; k < 5; k++)
            {
                tDd.drawImage(g, img[2], 0 + k * 48, 0 + j * 48);
            }
        }
        tDd.drawImage(g, img_backillust, (240 - img_backillust.getWidth()) / 2, 20);
        tDd.drawImage(g, img[0], 0, 2);
        tDd.setColor(g, 255, 255, 255);
        tDd.drawString(g, "錬金", 3, 16);
        tDd.drawImage(g, img[5], 3, 181);

        if (scene == 0)
        {
            if (select == 0)
            {
                mes = "持っている道具を自由に選んで錬金。";
            }
            else if (select == 1)
            {
                mes = "一度作成済みの道具を錬金。";
            }
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, mes, 8, 198);
        }
        else if (scene == 1)
        {
            mes = "素材数はダンジョンを進めると増える。";
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, mes, 8, 198);
            tDd.drawString(g, "←→で素材のキャンセル。", 8, 210);
            mes = "";
            if (yoso != null)
            {
                mes = l.getItemS(yoso, 1) + "ができそうだ。";
            }
            else if (yoso == null && yoso2)
            {
                mes = "何かできそうな予感がする…。";
            }
            // lvupOk is checked last, so the level-up text replaces the formula preview.
            if (lvupOk == 1)
            {
                mes = "レベルが上がりそうだ。";
            }
            else if (lvupOk == 2)
            {
                mes = "これ以上レベルは上がらない！";
            }
            tDd.drawString(g, mes, 8, 234);
        }
        else if (scene == 2)
        {
            if (recipe == null)
            {
                mes = "決定キーでレシピ選択。";
            }
            else
            {
                mes = "";
            }
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, mes, 8, 198);
            // Lists up to five ingredient ids from columns 12 to 16 of the recipe, with how many
            // of each are held: three in the left column and the rest at x 120. recipeOk turns
            // false if any of them is held zero times.
            if (recipe != null)
            {
                int x = 8;
                int y = 198;
                recipeOk = true;
                for (int j = 0; j < 5; j++)
                {
                    int item_id = l.getItem(recipe.id, 12 + j);
                    if (item_id > 0)
                    {
                        int num = gd.getHaveItemNum(item_id);
                        if (recipeOk && num == 0)
                        {
                            recipeOk = false;
                        }
                        mes = l.getItemS(item_id, 1) + " " + num;
                        if (j < 3)
                        {
                            tDd.drawString(g, mes, x, y + 12 * j);
                        }
                        else
                        {
                            tDd.drawString(g, mes, 120, y + 12 * (j - 3));
                        }
                    }
                }
                if (recipeOk)
                {
                    mes = "素材がそろってる。";
                }
                else
                {
                    mes = "素材が足らない！";
                }
                tDd.drawString(g, mes, x, y + 36);
            }
        }
        if (scene == 0)
        {
            tDd.drawImage(g, img[1], (240 - img[1].getWidth()) / 2, (240 - img[1].getHeight()) / 2);
            // Highlight top is 108 + 12 * select + 1, so row 0 starts at 109 and row 1 at 121.
            drawSelect(43, 108 + 12 * select + 1, 154, 12);
            tDd.setColor(g, 255, 255, 255);
            tDd.drawString(g, "自由に錬金", 90, 120);
            tDd.drawString(g, "レシピで錬金", 84, 132);
        }
        else if (scene == 1)
        {
            // Draws gd.alchemyNum slots. Rows below sozai.size() show a material, the row equal to
            // it shows the add label, and later rows stay empty.
            for (int j = 0; j < gd.alchemyNum; j++)
            {
                int k = 0;
                if (j == select)
                {
                    k = 1;
                }
                tDd.setAlpha(img[3 + k], 0.6f);
                tDd.drawImage(g, img[3 + k], (240 - img[4].getWidth()) / 2, 30 + (img[4].getHeight() + 1) * j);
                tDd.resetAlpha(img[3 + k]);
                tDd.setColor(g, 255, 255, 255);
                mes = "";
                Item sozai_item = null;
                if (j < sozai.size())
                {
                    sozai_item = (Item)sozai.elementAt(j);
                }
                if (j < sozai.size())
                {
                    mes = l.getItemS(sozai_item, 1) + "Lv" + sozai_item.lv;
                }
                else if (j == sozai.size())
                {
                    mes = "追加";
                }
                // Centring assumes 12 pixels per character; a 4-character name gives x = (240 -
                // 48) / 2 = 96.
                tDd.drawString(g, mes, (240 - mes.Length * 12) / 2, 44 + (img[4].getHeight() + 1) * j);
            }
        }
        else if (scene == 2)
        {
            tDd.setAlpha(img[4], 0.6f);
            tDd.drawImage(g, img[4], (240 - img[4].getWidth()) / 2, 30);
            tDd.resetAlpha(img[4]);
            tDd.setColor(g, 255, 255, 255);
            mes = "選ぶ";
            if (recipe != null)
            {
                mes = l.getItemS(recipe, 1);
            }
            tDd.drawString(g, mes, (240 - mes.Length * 12) / 2, 44);
        }
        // The banner opens over three frames, with dy at 0, 3 and 6, then jumps to 13 on the
        // fourth frame, when the text appears.
        if (on_info)
        {
            int dy = 0;
            string info = "";
            if (info_c < 3)
            {
                dy += info_c * 3;
            }
            else
            {
                dy = 13;
                info = info_mes;
            }
            tDd.setColor(g, 0, 0, 0, 0.6f);
            tDd.fillRect(g, 0, 120 - dy / 2, 240, dy + 1);
            tDd.setColor(g, 255, 255, 255);
            // Centres the text using 6 pixels per unit returned by tCw.length2.
            tDd.drawString(g, info, (240 - 6 * tCw.length2(info)) / 2, 126);
            if (fc % 4 == 0)
            {
                info_y++;
            }
            if (info_y >= 4)
            {
                info_y = 0;
            }
            tDd.drawImage(g, img[6], 240 - img[6].getWidth() - 2, 126 - img[6].getHeight() + info_y);
            info_c++;
        }
        cv.draw();
        tDd.unlock(g);
    }

    /// <summary>
    /// Fills two overlapping rectangles, one a pixel shorter and one a pixel narrower on each side,
    /// so the four corner pixels stay unpainted.
    /// </summary>
    private void drawSelect(int x, int y, int w, int h)
    {
        tDd.setColor(g, 83, 128, 255);
        tDd.fillRect(g, x, y + 1, w, h - 2);
        tDd.fillRect(g, x + 1, y, w - 2, h);
    }

    private void info(string str)
    {
        info_v.addElement(str);
    }

    /// <summary>
    /// Returns 1 when two or more materials all share the first one's id, some later material has a
    /// level above 0, and the highest level among them is below the column 28 value of the first
    /// item. Returns 2 when that highest level has reached it, and 0 otherwise.
    /// </summary>
    private int isLvup()
    {
        int sozai_lv = 0;
        int item_lv = 0;
        if (sozai.size() >= 2)
        {
            bool isRepeat = true;
            Item item = (Item)sozai.elementAt(0);
            item_lv = item.lv;
            for (int i = 1; i < sozai.size(); i++)
            {
                Item sozai_item = (Item)sozai.elementAt(i);
                if (item.id == sozai_item.id)
                {
                    continue;
                }
                isRepeat = false;
                break;
            }
            if (isRepeat)
            {
                for (int i = 1; i < sozai.size(); i++)
                {
                    Item sozai_item = (Item)sozai.elementAt(i);
                    sozai_lv += sozai_item.lv;
                    if (item_lv < sozai_item.lv)
                    {
                        item_lv = sozai_item.lv;
                    }
                }
            }
            if (sozai_lv > 0)
            {
                int item_max = l.getItem(item, 28);
                if (item_lv < item_max)
                {
                    return 1;
                }
                return 2;
            }
        }
        return 0;
    }

    /// <summary>
    /// Decides the free-alchemy result, stores it in newItem and removes every material from
    /// holdings. Same-id materials merge into one item whose level is the sum of all levels plus 1,
    /// 3 or 5 for three, four or five materials, capped by column 28; three Lv2 items give 2+2+2+1
    /// = 7. Any other set is matched against normal formulas, and when nothing matches the result
    /// is item 249 Lv1.
    /// </summary>
    private void freeAl()
    {
        Item get_item = null;
        lvupAl = false;
        bool isRepeat = false;
        int sozai_lv = 0;
        if (sozai.size() >= 2)
        {
            bool same_id = true;
            Item first_item = (Item)sozai.elementAt(0);
            for (int i = 1; i < sozai.size(); i++)
            {
                Item sozai_item = (Item)sozai.elementAt(i);
                if (first_item.id == sozai_item.id)
                {
                    continue;
                }
                same_id = false;
                break;
            }
            if (same_id)
            {
                for (int i = 1; i < sozai.size(); i++)
                {
                    Item sozai_item = (Item)sozai.elementAt(i);
                    sozai_lv += sozai_item.lv;
                }
            }
            // sozai_lv stays 0 when the ids differ or every later material is level 0; that case
            // falls through to formula matching.
            if (sozai_lv > 0)
            {
                isRepeat = true;
                sozai_lv += first_item.lv;
                if (sozai.size() == 3)
                {
                    sozai_lv++;
                }
                else if (sozai.size() == 4)
                {
                    sozai_lv += 3;
                }
                else if (sozai.size() == 5)
                {
                    sozai_lv += 5;
                }
                int item_max = l.getItem(first_item, 28);
                if (sozai_lv > item_max)
                {
                    sozai_lv = item_max;
                }
                get_item = new Item(gd, first_item.id, sozai_lv);
                lvupAl = true;
            }
        }
        if (!isRepeat)
        {
            get_item = checkAl(sozai);
            if (get_item == null)
            {
                get_item = new Item(gd, 249, 1);
            }
            else if (gd.getBookAlchemy(get_item.id, 1) >= 1)
            {
                Item sp_item = checkAlSp(sozai);
                if (sp_item != null && gd.getBookAlchemy(sp_item.id, 1) == 0)
                {
                    get_item = sp_item;
                    spAlchemy = true;
                }
            }
        }
        newItem = get_item;
        // Removal happens here, before task runs, while gd.save is only called later in task.
        for (int i = 0; i < sozai.size(); i++)
        {
            gd.removeItem((Item)sozai.elementAt(i));
        }
    }

    /// <summary>
    /// Builds Lv1 entries for each ingredient id of the recipe. If the recipe is already in the
    /// book, the result may be swapped for an unknown special formula. It then removes one held
    /// item per ingredient, as returned by gd.getItemSmall. Otherwise the result is the recipe item
    /// itself.
    /// </summary>
    private void recipeAl()
    {
        Item get_item = null;
        Vector kari = new Vector();
        for (int i = 0; i < 5; i++)
        {
            int item_id = l.getItem(recipe.id, 12 + i);
            if (item_id > 0)
            {
                kari.addElement(new Item(gd, item_id, 1));
            }
        }
        if (gd.getBookAlchemy(recipe.id, 1) >= 1)
        {
            Item objSp = checkAlSp(kari);
            if (objSp != null && gd.getBookAlchemy(objSp.id, 1) == 0)
            {
                spAlchemy = true;
                get_item = objSp;
            }
        }
        if (get_item != null)
        {
            newItem = get_item;
        }
        else
        {
            newItem = recipe;
        }
        for (int i = 0; i < kari.size(); i++)
        {
            Item item = (Item)kari.elementAt(i);
            gd.removeItem(gd.getItemSmall(item.id));
        }
    }

    /// <summary>
    /// Scans item table rows whose column 17 is 0 and returns the first row whose ingredients match
    /// v; an empty v returns null without scanning.
    /// </summary>
    private Item checkAl(Vector v)
    {
        if (v.size() == 0)
        {
            return null;
        }
        for (int i = 0; i < l.item.Length; i++)
        {
            if (tCw.parse(l.item[i][17]) == 0)
            {
                Item item = checkAlCheck(v, i);
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as checkAl, over rows whose column 17 is 1, whose results freeAl and recipeAl
    /// treat as special.
    /// </summary>
    private Item checkAlSp(Vector v)
    {
        for (int i = 0; i < l.item.Length; i++)
        {
            if (tCw.parse(l.item[i][17]) == 1)
            {
                Item item = checkAlCheck(v, i);
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reads ingredient ids from columns 12 onward until the first 0. A row matches when v holds
    /// exactly that many items and each listed id is present somewhere in v; the result is a Lv1
    /// item with the column 0 id. For example, ingredients A and B match v [A, B], but against [A,
    /// A] only one is found, so the result is null.
    /// </summary>
    private Item checkAlCheck(Vector v, int index)
    {
        int sozai_c = 0;
        int item_count = 0;
        for (int i = 0; i < 5; i++)
        {
            int item_id = tCw.parse(l.item[index][12 + i]);
            if (item_id == 0)
            {
                break;
            }
            item_count++;
            for (int j = 0; j < v.size(); j++)
            {
                Item sozai_item = (Item)v.elementAt(j);
                if (sozai_item.id == item_id)
                {
                    sozai_c++;
                    break;
                }
            }
        }
        if (v.size() == item_count && sozai_c == item_count)
        {
            return new Item(gd, tCw.parse(l.item[index][0]), 1);
        }
        return null;
    }
}
