// The home village (issue 5) as the player runs it: new game, the opening skipped, then each home
// screen opened from Home's menu and worked with keys (Return is Select, X is soft key 1, 3 is soft
// key 2's number key); then the rules the screens rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class HomeTests
{
	// New game, the opening story skipped: Home with its cursor on the first entry.
	static Player.Scene Home(string name) { return Play.Home("hometests", name); }

	static GameData G(Player.Scene s) { return s.Main.canvas.gd; }


	// Items into the bag; the first-find notices are taken so that no banner holds the menu.
	static void Give(Player.Scene s, params int[] ids)
	{
		foreach (int id in ids) G(s).addItem(new Item(G(s), id, 1));
		G(s).checkFirstItem();
	}

	static void Keys(Player.Scene s, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys) s.Key(k);
	}

	// Moves Home's cursor down n entries and opens that entry.
	static void Open(Player.Scene s, int n)
	{
		for (int i = 0; i < n; i++) s.Key(KeyCode.DownArrow);
		s.Key(KeyCode.Return);
	}

	const KeyCode Sel = KeyCode.Return, Back = KeyCode.X, Soft2 = KeyCode.Alpha3, Up = KeyCode.UpArrow,
		Down = KeyCode.DownArrow, Left = KeyCode.LeftArrow, Right = KeyCode.RightArrow;

	[Fact]
	public void EveryMenuEntryOpensItsScreenAndReturnsAndTitleSaves()
	{
		Player.Scene s = Home("menu");
		for (int i = 0; i < 12; i++)
		{
			s.Key(Sel);
			s.Frames(2);
			if (i == 6 || i == 9)
			{
				GameObject shop = GameObject.Find(i == 6 ? "MyPurchaseUI(Clone)" : "Ranking(Clone)");
				Assert.NotNull(shop);
				UnityEngine.Object.Destroy(shop);
			}
			else
			{
				Assert.NotEqual("ﾀｲﾄﾙ", s.SoftLabels[1]);
				s.Key(Back);
			}
			s.Frames(2);
			Assert.Equal(new[] { "", "ﾀｲﾄﾙ" }, new[] { s.SoftLabels[0], s.SoftLabels[1] });
			s.Key(Down);
		}
		s.PadKey(Display.KEY_SOFT2);
		Assert.Equal(s.Main.canvas.sn.TITLE, s.Main.canvas.sn.scene);
		Assert.Equal(1, new GameData(commonCanvas.so).saveari);
	}

	[Fact]
	public void AlchemyFreeAndByRecipe()
	{
		Player.Scene s = Home("alchemy");
		GameData gd = G(s);
		Give(s, 1, 201);
		Open(s, 0);
		// free: the add row picks from the bag twice, then soft key 2 makes 鉄の剣 (1 + 201)
		Keys(s, Sel, Sel, Down, Sel);
		Keys(s, Down, Sel, Down, Down, Sel);
		s.Key(Soft2);
		s.Frames(2);
		Assert.Equal(0, gd.getHaveItemNum(1) + gd.getHaveItemNum(201));
		Assert.Equal(5, gd.soko[0].id);
		Assert.Equal(1, gd.getBookAlchemy(5, 1));
		// by recipe: the book in mode 1 gives the recipe, its materials are taken from the bag
		Give(s, 1, 201);
		Keys(s, Sel, Sel, Sel, Down, Sel, Sel, Sel);
		s.Key(Soft2);
		s.Frames(2);
		Assert.Equal(2, gd.getHaveItemNum(5));
		Assert.Equal(0, gd.getHaveItemNum(1) + gd.getHaveItemNum(201));
		Assert.Equal(2, gd.getBookAlchemy(5, 1));
	}

	[Fact]
	public void SupplyRequestIsMadeDeletedAndItsCompletionTakenByHome()
	{
		Player.Scene s = Home("supply");
		GameData gd = G(s);
		Give(s, 1);
		Open(s, 1);
		// row 1: the item book in mode 1, the equipment tab, its first entry 木の剣
		Keys(s, Sel, Down, Sel);
		Assert.Equal(1, gd.supply[0]);
		Keys(s, Down, Sel, Down, Sel, Soft2);
		Assert.Equal(0, gd.supply[1]);
		s.Key(Back);
		gd.addSoko2(new Item(gd, 1, 1));
		s.Frames(10);
		Assert.Equal(0, gd.supply[0]);
		Assert.Null(gd.checkSupplyComp());
	}

	[Fact]
	public void DungeonEntryByLatestAndChosenFloor()
	{
		Player.Scene s = Home("dangeon");
		GameData gd = G(s);
		Open(s, 2);
		s.Key(Sel);
		s.Frames(2);
		Assert.Equal(1, gd.dangeonF);
		Assert.Equal(Sene.STORY, s.Main.canvas.sn.scene);

		s = Home("dangeon2");
		gd = G(s);
		gd.storyComp_ops = new[] { 1, 1, 1 };
		gd.fMax = 30;
		Open(s, 2);
		Keys(s, Down, Sel, Up, Up, Right, Sel);
		s.Frames(2);
		Assert.Equal(13, gd.dangeonF);
		Assert.Equal(Sene.DANGEON, s.Main.canvas.sn.scene);

		// the added dungeon's rows once it is open
		s = Home("dangeon3");
		gd = G(s);
		gd.storyComp_ops = new[] { 1, 1, 1 };
		gd.addDangeon = 1;
		gd.fMax2 = 230;
		Open(s, 2);
		Keys(s, Down, Down, Sel);
		s.Frames(2);
		Assert.Equal(230, gd.dangeonF);
		Assert.Equal(Sene.DANGEON, s.Main.canvas.sn.scene);
	}

	[Fact]
	public void ItemsMoveBetweenBagAndWarehouseAndSell()
	{
		Player.Scene s = Home("items");
		GameData gd = G(s);
		Give(s, 1, 121);
		Open(s, 3);
		// 木の剣 to the warehouse, then sold from there
		Keys(s, Down, Sel, Sel);
		Assert.Equal(1, gd.soko[0].id);
		Assert.Null(gd.item[0]);
		Keys(s, Up, Right, Down, Sel, Down, Sel);
		Assert.Null(gd.soko[0]);
		Assert.Equal(20, gd.gold);
		// 薬草 back from the bag: the other way round
		Keys(s, Up, Left, Down, Sel, Sel, Up, Right, Down, Sel, Sel);
		Assert.Equal(121, gd.item[0].id);
	}

	[Fact]
	public void InDungeonMenuUsesAnItemShowsStatusBookSupplyAndEscapesHome()
	{
		Player.Scene s = Home("dmenu");
		GameData gd = G(s);
		gd.storyComp_ops = new[] { 1, 1, 1 };
		Give(s, 121);
		Open(s, 2);
		s.Key(Sel);
		s.Frames(40);
		Assert.Equal(Sene.DANGEON, s.Main.canvas.sn.scene);
		gd.p.hp = 1;
		s.Key(Back);
		s.Frames(30);
		// items: 薬草 is used, leaves the bag, the menu closes and the dungeon heals
		Keys(s, Sel, Down, Sel);
		s.Frames(40);
		Assert.Null(gd.item[0]);
		Assert.Null(gd.useItem);
		Assert.True(gd.p.hp > 1);
		// status, book and supply open and close; then escape home
		s.Key(Back);
		s.Frames(30);
		for (int i = 1; i < 4; i++)
		{
			s.Key(Left);
			s.Frames(6);
			s.Key(Sel);
			Assert.Equal("戻る", s.SoftLabels[0]);
			s.Key(Back);
			Assert.Equal("閉じる", s.SoftLabels[0]);
		}
		s.Key(Left);
		s.Frames(6);
		s.Key(Sel);
		s.Frames(20);
		Assert.Equal(Sene.HOME, s.Main.canvas.sn.scene);
	}

	[Fact]
	public void GachaForGoldOrMedalAndRefusedWithout()
	{
		Player.Scene s = Home("gacha");
		GameData gd = G(s);
		gd.gold = 250;
		Open(s, 4);
		s.Key(Sel);
		s.Frames(25);
		Assert.Equal(50, gd.gold);
		Assert.NotNull(gd.soko[0]);
		Keys(s, Sel, Sel);
		s.Frames(25);
		Assert.Equal(50, gd.gold);
		Assert.Null(gd.soko[1]);
		// the medal row: refused without one, then one medal buys a pull
		Keys(s, Sel, Down, Sel);
		s.Frames(25);
		Assert.Null(gd.soko[1]);
		gd.addMedal(1 - gd.medal);
		Keys(s, Sel, Sel);
		s.Frames(25);
		Assert.Equal(0, gd.medal);
		Assert.NotNull(gd.soko[1]);
		// no room in the bag or the warehouse: refused before paying
		gd.gold = 200;
		while (gd.isHaveItem()) gd.addSoko2(new Item(gd, 200, 1));
		Keys(s, Sel, Up, Sel);
		Assert.True((bool)F(F(Cm(s), "homesub"), "on_mes"));
		s.Frames(25);
		Assert.Equal(200, gd.gold);
	}

	[Fact]
	public void BooksToggleAutoSellAndShowEnemiesAndAlchemy()
	{
		Player.Scene s = Home("books");
		GameData gd = G(s);
		Give(s, 1);
		My.GameData mgd = GameObject.Find("GameData").GetComponent<My.GameData>();
		Open(s, 5);
		// both halves of the item book complete read 100: num6x7 painted with each digit's value
		Color[] px = PixelDraw.loadImg("img/dangeon/num6x7.gif").colors;
		for (int i = 0; i < px.Length; i++) px[i] = new Color(i % 64 / 6 / 10f, 0, 0);
		int[] c = gd.bookItemC;
		gd.bookItemC = new[] { c[1], c[1], c[3], c[3] };
		s.Frames(1);
		PixelDraw.imgDispose("img/dangeon/num6x7.gif");
		Assert.Equal(new[] { 0.1f, 0f, 0f }, new[] { 38, 44, 50 }.Select(x => GameMain.screen.GetPixel(x, 239 - 126).r));
		gd.bookItemC = c;
		ItemOptionData.setAutoSell(new SaveData(), 1, true);	// before the option list is built
		Keys(s, Sel, Down, Sel);
		Assert.True(ItemOptionData.isAutoSell(mgd.sd, 1));
		s.Key(Back);
		for (int i = 0; i < 2; i++)
		{
			Keys(s, Right, Sel);
			Assert.Equal("戻る", s.SoftLabels[0]);
			s.Key(Back);
			Assert.Equal("閉じる", s.SoftLabels[0]);
		}
		s.Key(Back);
		// back to the title (it saves; the cursor is on continue): the new Home sells 木の剣 from the bag
		s.PadKey(Display.KEY_SOFT2);
		s.Key(Sel);
		s.Frames(3);
		gd = G(s);
		Assert.Null(gd.item[0]);
		Assert.Equal(20, gd.gold);
	}

	[Fact]
	public void MedalExchangeAndItsRefusals()
	{
		Player.Scene s = Home("swap");
		GameData gd = G(s);
		Open(s, 7);
		// 鞄拡張 (row 1, stock 3): refused without a medal, then three trades, then out of stock
		Keys(s, Down, Sel, Sel);
		Assert.Equal(30, gd.itemMax);
		gd.addMedal(4 - gd.medal);
		for (int i = 0; i < 4; i++) Keys(s, Sel, Sel);
		Assert.Equal(120, gd.itemMax);
		Assert.Equal(1, gd.medal);
		Assert.Equal(3, gd.swapBuyNum[1]);
		// 星の装備 (row 8) stays locked until the added dungeon is open (row 0)
		for (int i = 0; i < 7; i++) s.Key(Down);
		Keys(s, Sel, Sel);
		Assert.Equal(1, gd.medal);
		gd.addMedal(1);
		for (int i = 0; i < 8; i++) s.Key(Up);
		Keys(s, Sel, Sel);
		Assert.Equal(1, gd.addDangeon);
		for (int i = 0; i < 8; i++) s.Key(Down);
		s.Key(Sel);
		Assert.Equal(3, gd.getHaveItemNum(817) + gd.getHaveItemNum(917) + gd.getHaveItemNum(1009));
		Assert.Equal(0, gd.medal);
	}

	[Fact]
	public void PasswordShopTradesARightPasswordOnceAndRefusesAWrongOne()
	{
		Player.Scene s = Home("ango");
		GameData gd = G(s);
		My.GameData mgd = GameObject.Find("GameData").GetComponent<My.GameData>();
		Open(s, 8);
		foreach (string typed in new[] { "シロセイ", "ハ", "\b", "ハ" })
		{
			Host.Type(typed);
			s.Frames(1);
		}
		s.Key(Sel);
		Assert.Equal(57, gd.soko[0].id);
		Assert.True(mgd.sd.ango[0]);
		foreach (string typed in new[] { "シロセイハ", "シロノカミダ" })
		{
			s.Key(Sel);
			Host.Type(typed);
			s.Frames(1);
			s.Key(Sel);
		}
		Assert.Null(gd.soko[1]);
	}

	[Fact]
	public void SettingsChangeAndStay()
	{
		Player.Scene s = Home("conf");
		GameData gd = G(s);
		int bgm = commonCanvas.so.volumeBgm, se = commonCanvas.so.volumeSe;
		Open(s, 10);
		Keys(s, Left, Down, Left, Down, Right, Right, Back);
		Open(s, 0);
		Assert.True(commonCanvas.so.volumeBgm < bgm);
		Assert.True(commonCanvas.so.volumeSe < se);
		Assert.Equal(2, gd.config_speed);
		bgm = commonCanvas.so.volumeBgm;
		se = commonCanvas.so.volumeSe;
		s.Key(Back);
		s.Frames(2);
		s.PadKey(Display.KEY_SOFT2);                // home's title key saves
		s = Continue("conf");
		Assert.Equal(new[] { bgm, se }, new[] { commonCanvas.so.volumeBgm, commonCanvas.so.volumeSe });
	}

	// Starts again with the save folder of Home(name) and continues from the title.
	static Player.Scene Continue(string name)
	{
		Player.Scene s = Player.Scene.Build(Folder("hometests", name, false));
		s.Frames(3);
		s.Key(Sel);
		s.Frames(3);
		return s;
	}

	[Fact]
	public void AHundredFloorsClearPaysItsMedalOnceAcrossARestart()
	{
		Player.Scene s = Home("clear");
		G(s).clear[0] = 1;
		G(s).clearInfo[0] = true;                  // as floor 100's stairs leave it
		G(s).save();
		Continue("clear");
		Assert.Equal(1, new MyMedal().getNum());
		Continue("clear");
		Assert.Equal(1, new MyMedal().getNum());
	}

	[Fact]
	public void HelpPagesPageThroughAndTheLastTopicIsReached()
	{
		Player.Scene s = Home("help");
		Open(s, 11);
		object help = F(Cm(s), "homesub");
		// the first topic's body is two pages of 17 lines
		Keys(s, Sel, Right, Right);
		Assert.Equal(1, F(help, "page"));
		Keys(s, Left, Left);
		Assert.Equal(0, F(help, "page"));
		s.PadKey(Display.KEY_SOFT2);
		for (int i = 0; i < 20; i++) s.Key(Down);
		Assert.Equal(17, (int)F(help, "select") + (int)F(help, "shift"));
	}

	// Free alchemy of these items (put in the bag in order); returns what was made.
	static Item Craft(Player.Scene s, params Item[] items)
	{
		foreach (Item it in items) G(s).addItem(it);
		G(s).checkFirstItem();
		object al = F(Cm(s), "homesub");
		s.Key(Sel);
		for (int j = 0; j < items.Length; j++)
		{
			Keys(s, Sel, Down);
			for (int i = 0; i < j; i++) s.Key(Down);
			Keys(s, Sel, Down);
		}
		s.Key(Soft2);
		while ((bool)F(al, "on_info")) s.Key(Sel);
		return (Item)F(al, "newItem");
	}

	[Fact]
	public void AlchemyMergesLevelsAndMatchesFormulasInAnyOrder()
	{
		Player.Scene s = Home("alrules");
		GameData gd = G(s);
		gd.alchemyNum = 5;
		Open(s, 0);
		// same id: levels add, +1 for three, +3 for four, capped by column 28 (木の剣: 10)
		Item it = Craft(s, new Item(gd, 1, 1), new Item(gd, 1, 1));
		Assert.Equal(new[] { 1, 2 }, new[] { it.id, it.lv });
		it = Craft(s, new Item(gd, 1, 2), new Item(gd, 1, 2), new Item(gd, 1, 2));
		Assert.Equal(new[] { 1, 7 }, new[] { it.id, it.lv });
		it = Craft(s, new Item(gd, 1, 3), new Item(gd, 1, 3), new Item(gd, 1, 3), new Item(gd, 1, 3));
		Assert.Equal(new[] { 1, 10 }, new[] { it.id, it.lv });
		Assert.Equal(0, gd.getBookAlchemy(1, 1));
		// a formula in either order; once made, the special formula of the same materials
		Assert.Equal(5, Craft(s, new Item(gd, 201, 1), new Item(gd, 1, 1)).id);
		Assert.Equal(12, Craft(s, new Item(gd, 5, 1), new Item(gd, 202, 1)).id);
		Assert.Equal(27, Craft(s, new Item(gd, 202, 1), new Item(gd, 5, 1)).id);
		// no formula: 失敗作
		Assert.Equal(249, Craft(s, new Item(gd, 200, 1), new Item(gd, 201, 1)).id);
		Assert.Equal(0, gd.getHaveItemNum(200) + gd.getHaveItemNum(201) + gd.getHaveItemNum(202));
	}

	[Fact]
	public void ExchangeRefusesAtTheLevelCapAndWithoutRoom()
	{
		Player.Scene s = Home("swaprules");
		GameData gd = G(s);
		gd.addMedal(1 - gd.medal);
		gd.p.lv = 99;
		Open(s, 7);
		Keys(s, Down, Down, Down, Sel, Sel);
		Assert.Equal(99, gd.p.lv);
		gd.p.lv = 98;
		Keys(s, Sel, Sel);
		Assert.Equal(118, gd.p.lv);
		// 回復セット needs room for 9
		gd.addMedal(1);
		for (int i = 0; i < 122; i++) gd.addSoko2(new Item(gd, 200, 1));
		Keys(s, Down, Sel, Sel);
		Assert.Equal(1, gd.medal);
		Assert.Equal(0, gd.getHaveItemNum(125));
	}

}
