/*
 * The password shop (暗号屋). Text typed on the keyboard is gathered each frame from
 * Input.inputString into tips_IME (backspace deletes), and Select trades what was entered: each
 * password Home hands out gives its rare item into the warehouse once, and SaveData.ango keeps
 * which ones were used. A wrong or used password, or a full bag and warehouse, is refused with a
 * banner that Select or SOFT1 dismisses. SOFT1 closes the screen.
 */
using UnityEngine;

public class Angoya : HomeSubBase {
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_Doja3_work tDw = new tips_Doja3_work();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	private tips_IME ime = new tips_IME();
	private My.GameData mgd;

	private bool on = true;
	private Graphics g;
	private EvteDor.MySound s;
	private GameData gd;
	private Keys k;
	private Library l;
	private commonVolumeDraw cv;

	private Image[] img;

	//暗号と交換する道具 順番がSaveData.angoの添字
	private string[] ango = { "シロセイハ", "シロキワマル", "シロアンノウン", "シロノカミ" };
	private int[] angoItem = { 57, 74, 817, 849 };

	private bool mes_on;
	private string mes_s = string.Empty;

	public Angoya(Graphics g, EvteDor.MySound s, GameData gd, Keys k, commonVolumeDraw cv)
	{
		this.g = g;
		this.s = s;
		this.gd = gd;
		this.k = k;
		l = gd.l;
		this.cv = cv;

		string[] imgName = { "home/home_titlewin", "dangeon/menu/item/menu_item_notice" };
		img = new Image[imgName.Length];
		for (int i = 0; i < imgName.Length; i++)
		{
			img[i] = tDd.load_image("img/" + imgName[i] + ".gif");
		}

		mgd = GameObject.Find("GameData").GetComponent<My.GameData>();

		tDw.setSoftLabel(commonCanvas.frame, "戻る", string.Empty);
	}

	public void exe()
	{
		if (!on)
		{
			return;
		}
		key();
		draw();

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
		// 入力された文字
		string str = ime.ime_any("0", 0, commonCanvas.frame);
		foreach (char c in Input.inputString)
		{
			if (c == '\b')
			{
				if (str.Length > 0) str = str.Substring(0, str.Length - 1);
			}
			else if (c != '\n' && c != '\r')
			{
				str += c;
			}
		}
		ime.processIMEEvent(0, str);

		if (k.SOFT1() || k.num1())
		{
			if (mes_on)
			{
				mes_on = false;
				return;
			}
			end();
		}

		if (k.Select())
		{
			s.se(0);
			if (mes_on)
			{
				mes_on = false;
				return;
			}
			change(str);
		}
	}

	//交換
	private void change(string str)
	{
		for (int i = 0; i < ango.Length; i++)
		{
			if (str == ango[i])
			{
				if (mgd.sd.ango[i])
				{
					mes("その暗号は使用済みだ！");
				}
				else if (!gd.isHaveItem())
				{
					mes("鞄も倉庫もいっぱいだ！");
				}
				else
				{
					mgd.sd.ango[i] = true;
					gd.addSoko2(new Item(gd, angoItem[i], 1));
					mes(l.getItemS(angoItem[i], 1) + "と交換した！");
					ime.processIMEEvent(0, "");
				}
				return;
			}
		}
		mes("暗号が違う！");
	}

	public void draw()
	{
		//背景描画
		tDd.setColor(g, 72, 72, 72);
		tDd.fillRect(g, 0, 0, 240, 240);

		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "暗号を入力して決定！", 60, 80);

		//入力欄
		tDd.setColor(g, 61, 63, 66);
		tDd.fillRect(g, 40, 92, 160, 18);
		tDd.setColor(g, 255, 255, 255);
		string str = ime.ime_any("0", 0, commonCanvas.frame);
		tDd.drawString(g, str, (240 - 6 * tCw.length2(str)) / 2, 106);

		int x = (240 - img[1].getWidth()) / 2;
		int y = 240 - img[1].getHeight() - 3;
		tDd.drawImage(g, img[1], x, y);
		tDd.drawString(g, "キーボードで暗号を入力。", x + 4, y + 12 + 4);
		tDd.drawString(g, "暗号ひとつにつき一回交換できる。", x + 4, y + 12 + 4 + 12);

		tDd.drawImage(g, img[0], 0, 2);
		tDd.setColor(g, 255, 255, 255);
		tDd.drawString(g, "暗号屋", 3, 16);

		if (mes_on)
		{
			tDd.setColor(g, 61, 63, 66, 0.5f);
			tDd.fillRect(g, 0, 112, 240, 16);
			tDd.setColor(g, 255, 255, 255);
			tDd.drawString(g, mes_s, (240 - 6 * tCw.length2(mes_s)) / 2, 125);
		}

		cv.draw();
		tDd.unlock(g);
	}

	private void mes(string str)
	{
		mes_on = true;
		mes_s = str;
	}
}
