/*
 * Runs the medal exchange screen on the home menu. It reads rows from a CSV table where column 0
 * is the name, 1 the description, 3 the reward type, 4 the stock and 5 the unlock rule. Each exe()
 * call reads one key, then redraws the screen. key() moves the cursor or calls swap(), which
 * checks medals, unlock state and remaining stock, applies the reward for the row's type, and then
 * charges one medal through medalSwap(). Purchase counts live in gd.swapBuyNum, indexed by row
 * position, and every outcome is shown as a banner set by mes().
 */
using System;
using EvteDor;
public class HomeSwap : HomeSubBase {
    		private tips_Doja5_draw tDd = new tips_Doja5_draw();
		private tips_Doja3_work tDw = new tips_Doja3_work();
		private tips_CLDC1_work tCw = new tips_CLDC1_work();
		private tips_CLDC1_240 tC2 = new tips_CLDC1_240();
		private tips_txt_load ttl = new tips_txt_load(); 

		/// <summary>
		/// end() clears this flag; once it is false, exe() does nothing and isEnd() reports true so
		/// the owner can leave this screen.
		/// </summary>
		private bool on = true; 
		private Graphics g;
		private MySound s;
		private GameData gd;
		private Keys k;
		private Library l;

		private commonVolumeDraw cv;

		/// <summary>
		/// Slot 0 is drawn behind the title text, slot 1 is the description box at the bottom, slot
		/// 2 is the medal icon and slot 3 is the digit strip used to print the medal count.
		/// </summary>
		private Image[] img;
		private int fc;

		/// <summary>
		/// Rows of the exchange table; a row's index is also its index into gd.swapBuyNum, so
		/// reordering or removing CSV rows changes which purchase count belongs to which reward.
		/// </summary>
		private string[][] data;
		/// <summary>
		/// Cursor row, which key() keeps between 0 and data.Length - 1.
		/// </summary>
		private int select;
		/// <summary>
		/// mes_on shows the banner and mes_c is its remaining count; mes() sets the count to 80, a
		/// key press forces it to 0, and draw() hides the banner once it is zero or less.
		/// </summary>
		private bool mes_on;
		private int mes_c;

		private string mes_s = string.Empty;

		public HomeSwap(Graphics g, MySound s, GameData gd, Keys k, commonVolumeDraw cv)
		{
			this.g = g;
			this.s = s;
			this.gd = gd;
			this.k = k;
			l = gd.l;

			this.cv = cv;

			// The loop below prefixes each path with img/ and adds a .gif suffix, so the order of
			// this list fixes the img slots that draw() uses.
			string[] imgName = { "home/home_titlewin", "dangeon/menu/item/menu_item_notice", "home/medal", "dangeon/num6x10" };
			img = new Image[imgName.Length];

			//画像読み込み
			for (int i = 0; i < imgName.Length; i++)
			{
				img[i] = tDd.load_image("img/" + imgName[i] + ".gif");
			}
            data = loadFile("data/swapData.csv");



			// Sets the first soft-key label on the shared frame.
			tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
		}
		public void exe()
		{
			if (!on)
			{
				return;
			}
			// Input is handled before drawing, so a cursor move or a purchase shows in the same
			// frame.
			key();  
			task();
			draw();

			fc++;
			tCw.sleepWait(0);
		}

		void end()
		{
			on = false;
		}
		public bool isEnd()
		{
			return !on;
		}
		private void key()
		{
			// SOFT1 or key 1 either dismisses an open banner or closes the screen; because Keys
			// clears the stored key on a match, the Select check below sees nothing in this same
			// call.
			if (k.SOFT1() || k.num1())
			{
				if (mes_on)
				{
					mes_c = 0;
					return;
				}
				end();
			}

			// While a banner is shown, Select only dismisses it, so a second press is needed
			// before another trade can happen.
			if (k.Select())
			{
				s.se(0);

                if (mes_on)
                {
                    mes_c = 0;
                    return;
                }


                // swap() returns false for every refusal; the message only separates having no
                // medals from all other causes, such as a locked row, no stock, the level cap or a
                // missing required item.
                if (swap())
                {
                    mes(data[select][0] + "を交換した！");
                    RankingSendData.getRankingSendData().change++;
                }
                else
                {
                    if (gd.medal == 0)
                    {
                        mes("メダルを持っていない！");
                    }
                    else
                    {
                        mes("在庫なしか、道具をこれ以上持てない！");
                    }
                }
			}

			else if (k.Up())
			{
				s.se(2);
				select--;
				// Movement clamps instead of wrapping: Up on row 0 stays at 0, and Down on the
				// last row stays there.
				if (select < 0) select = 0;
			}
			else if (k.Down())
			{
				s.se(2);
				select++;
				if (select >= data.Length) select = data.Length - 1;
			}
			if (k.Right())
			{

			}
			else if (k.Left())
			{

			}
		} 

		private void task()
		{

		}

		public void draw()
		{
			int i, stock,x,y; string stock_s=string.Empty;
			string[] desc = { string.Empty, string.Empty };

			//背景描画
			tDd.setColor(g,72, 72, 72);
			tDd.fillRect(g, 0, 0, 240, 240);

			// The cursor bar's top is 27 + 12 * select, so for row 0 it spans y 27 to 39, around
			// the first text baseline at 38 set below.
			drawSelect(4, 22 + 12 * select + 1 + 4, 232, 12);

			tDd.setColor(g,255, 255, 255);

			for (i = 0; i < data.Length; i++)
			{
				y = 34 + 12 * i + 4;

                // getStock returns -1 for unlimited stock, which is shown with the infinity label
                // instead of a number.
                stock = getStock(i);

                if (stock == -1)
                {
                    stock_s = "在庫∞";
                }
                else
                {
                    stock_s = "在庫" + stock;
                }

                // Rows that are sold out or still locked are drawn grey but can still be selected;
                // swap() is what refuses them.
                if (stock == 0 || !isOK(i)){
                    tDd.setColor(g, 170, 170, 170);
                }
                else{
                    tDd.setColor(g, 255, 255, 255);
                }

				tDd.drawString(g, data[i][0],6, y);
				tDd.drawString(g, stock_s,198,y);
			}

			// The description box is centred horizontally and sits 3 pixels above the bottom of
			// the 240 by 240 screen.
			x = (240 - img[1].getWidth()) / 2;
			y = 240 - img[1].getHeight() - 3;
			tDd.drawImage(g, img[1], x, y);

            // A description longer than 19 characters wraps once: a 25-character text becomes
            // lines of 19 and 6, and the second line takes all the rest however long it is.
            if (data[select][1].Length > 19)
            {
                desc[0] = data[select][1].substring(0,19);
                desc[1] = data[select][1].substring(19);
            }
            else
            {
                desc[0] = data[select][1];
            }

			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, desc[0], x + 4, y + 12 + 4);
            tDd.drawString(g, desc[1], x + 4, y + 12 + 4 + 12);

			tDd.drawImage(g, img[2], 158, 5);
			tDd.drawImageNumSpace(g, img[3], gd.medal, 175, 9, 8);

			tDd.drawImage(g, img[0], 0, 2);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, "交換屋",3, 16);

			if (mes_on)
			{
				tDd.setColor(g, 61, 63, 66, 0.5f);
				tDd.fillRect(g,0, 112, 240, 16);
				tDd.setColor(g,255, 255, 255);
				// Centring assumes 12 pixels per character: a 10-character message starts at (240
				// - 120) / 2 = 60.
				tDd.drawString(g, mes_s, (240 - 12 * mes_s.Length) / 2, 125);

				// The banner is switched off only after it has been drawn, so when key() zeroes
				// mes_c it still shows in that frame and disappears from the next.
				if (mes_c <= 0)
				{
					mes_on = false;
				}
			}

			cv.draw();
			tDd.unlock(g);

		}
		/// <summary>
		/// Trims each line, drops lines shorter than 2 characters and lines starting with //, and
		/// splits the rest on commas. A 6-line file with one blank line and one comment line
		/// returns 4 rows, in file order.
		/// </summary>
		private string[][] loadFile(string path)
		{
			string text = ttl.load_txt(path);
			string[] line = tCw.split(text, "\n");
			string[][] a = new string[line.Length][];
			int count = 0;

			for (int i = 0; i < a.Length; i++)
			{
				line[i] = line[i].Trim();

				if (line[i].Length < 2)
				{ continue; }

				if (line[i].IndexOf("//") == 0)
				{ continue; }

				a[count] = tCw.split(line[i], ",");
				count++;
			}
			string[][] result = new string[count][];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = a[i];
			}
			return result;
		}
        //在庫取得
        private int getStock(int i)
        {
            // Column 4 holds the total stock, with -1 meaning unlimited; otherwise the remainder
            // is the total minus purchases, so a stock of 3 with 1 bought gives 2.
            int a = tCw.parse(data[i][4]);
            if (a == -1)
            {
                return -1;
            }
            return a-gd.swapBuyNum[i];
        }
        //封印解除チェック
        private bool isOK(int i)
        {
            // In column 5, a value of 0 means always available and 1 means available only once
            // gd.addDangeon is 1, which reward type 1 sets; any other value keeps the row locked.
            int a = tCw.parse(data[i][5]);

            if (a == 0)
            {
                return true;
            }
            else if (a == 1 && gd.addDangeon == 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Two overlapping rectangles, one a pixel shorter at top and bottom and one a pixel
        /// narrower at each side, leave the four corner pixels unfilled.
        /// </summary>
        private void drawSelect(int x,int y,int w,int h)
        {
            tDd.setColor(g, 83, 128, 255);
            tDd.fillRect(g,x, y + 1, w, h - 2);
            tDd.fillRect(g, x + 1, y, w - 2, h);
        }
        //交換
        private bool swap()
        {
            // Each branch below applies its reward and charges a medal only after every check
            // passes; a reward type outside 1 to 12 falls through to false without charging.
            if (gd.medal > 0 && isOK(select))
            {
                int i=getStock(select);

                if (i>0 || i == -1)
                {
                    int a = tCw.parse(data[select][3]);

                    //効果タイプ別処理
                    if (a == 1)
                    {
                        // Type 1 sets two flags: addDangeon unlocks rows whose column 5 is 1, and
                        // limit raises the level cap checked by type 4 from 99 to 999.
                        gd.addDangeon = 1;
                        gd.limit = 1;
                        medalSwap();
                        return true;
                    }

                    else if (a == 2)
                    {
                        medalSwap();
                        gd.itemMax += 30;
                        return true;
                    }
                    else if (a == 3)
                    {
                        medalSwap();
                        gd.sokoMax += 100;
                        return true;
                    }
                    else if (a == 4)
                    {
                        // The level reward is refused at the cap for the current limit: level 99
                        // or higher while limit is 0, level 999 or higher while limit is 1, and
                        // always when limit has any other value.
                        if (gd.limit == 0 && gd.p.lv < 99 || gd.limit == 1 && gd.p.lv < 999)
                        {
                            medalSwap();
                            gd.p.lvUp(20);
                            return true;
                        }
                        return false;
                    }
                    else if (a == 5)
                    {
                        // Bundle types 5 to 12 each require a specific item already held, checked
                        // by gd.isHaveItem, and add their items to storage one at a time through
                        // addSoko2.
                        if (gd.isHaveItem(9))
                        {
                            gd.addSoko2(new Item(gd, 125, 1));
                            gd.addSoko2(new Item(gd, 125, 1));
                            gd.addSoko2(new Item(gd, 125, 1));
                            gd.addSoko2(new Item(gd, 132, 1));
                            gd.addSoko2(new Item(gd, 132, 1));
                            gd.addSoko2(new Item(gd, 132, 1));
                            gd.addSoko2(new Item(gd, 141, 1));
                            gd.addSoko2(new Item(gd, 141, 1));
                            gd.addSoko2(new Item(gd, 141, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 6)
                    {
                        if (gd.isHaveItem(9))
                        {
                            gd.addSoko2(new Item(gd, 127, 1));
                            gd.addSoko2(new Item(gd, 127, 1));
                            gd.addSoko2(new Item(gd, 127, 1));
                            gd.addSoko2(new Item(gd, 134, 1));
                            gd.addSoko2(new Item(gd, 134, 1));
                            gd.addSoko2(new Item(gd, 134, 1));
                            gd.addSoko2(new Item(gd, 142, 1));
                            gd.addSoko2(new Item(gd, 142, 1));
                            gd.addSoko2(new Item(gd, 142, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 7)
                    {
                        if (gd.isHaveItem(9))
                        {
                            gd.addSoko2(new Item(gd, 129, 1));
                            gd.addSoko2(new Item(gd, 129, 1));
                            gd.addSoko2(new Item(gd, 129, 1));
                            gd.addSoko2(new Item(gd, 136, 1));
                            gd.addSoko2(new Item(gd, 136, 1));
                            gd.addSoko2(new Item(gd, 136, 1));
                            gd.addSoko2(new Item(gd, 143, 1));
                            gd.addSoko2(new Item(gd, 143, 1));
                            gd.addSoko2(new Item(gd, 143, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 8){

                        if (gd.isHaveItem(3))
                        {
                            gd.addSoko2(new Item(gd, 27, 1));
                            gd.addSoko2(new Item(gd, 57, 1));
                            gd.addSoko2(new Item(gd, 74, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 9)
                    {
                        if (gd.isHaveItem(3))
                        {
                            gd.addSoko2(new Item(gd, 817, 1));
                            gd.addSoko2(new Item(gd, 917, 1));
                            gd.addSoko2(new Item(gd, 1009, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 10)
                    {
                        if (gd.isHaveItem(3))
                        {
                            gd.addSoko2(new Item(gd, 849, 1));
                            gd.addSoko2(new Item(gd, 949, 1));
                            gd.addSoko2(new Item(gd, 1023, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    else if (a == 11)
                    {
                        if (gd.isHaveItem(13))
                        {
                            gd.addSoko2(new Item(gd, 163, 1));
                            gd.addSoko2(new Item(gd, 163, 1));
                            gd.addSoko2(new Item(gd, 163, 1));

                            gd.addSoko2(new Item(gd, 152, 1));
                            gd.addSoko2(new Item(gd, 152, 1));
                            gd.addSoko2(new Item(gd, 152, 1));

                            gd.addSoko2(new Item(gd, 200, 1));
                            gd.addSoko2(new Item(gd, 201, 1));
                            gd.addSoko2(new Item(gd, 202, 1));
                            gd.addSoko2(new Item(gd, 210, 1));
                            gd.addSoko2(new Item(gd, 211, 1));
                            gd.addSoko2(new Item(gd, 212, 1));
                            gd.addSoko2(new Item(gd, 213, 1));

                            medalSwap();
                            return true;
                        }
                        return false;
                    }

                    else if (a == 12)
                    {
                        if (gd.isHaveItem(6))
                        {
                            gd.addSoko2(new Item(gd, 181, 1));
                            gd.addSoko2(new Item(gd, 182, 1));
                            gd.addSoko2(new Item(gd, 183, 1));
                            gd.addSoko2(new Item(gd, 184, 1));
                            gd.addSoko2(new Item(gd, 185, 1));
                            gd.addSoko2(new Item(gd, 186, 1));
                            medalSwap();
                            return true;
                        }
                        return false;
                    }
                    
                }
            }
            return false;
        }
        private void medalSwap()
        {
            // Every trade costs exactly one medal whatever the row, and the purchase count stops
            // rising at 99.
            gd.addMedal(-1);
            gd.swapBuyNum[select]++;
            if (gd.swapBuyNum[select] > 99)
            {
                gd.swapBuyNum[select] = 99;
            }
        }
		private void mes(string str)
		{
			mes_on = true;
			// draw() waits for this count to reach zero before it hides the banner.
			mes_c = 80;
			mes_s = str;
		}
}
