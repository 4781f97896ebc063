// Game state and saving (issue 4): new game and continue from the title, and the rules of GameData
// they rest on (bag and warehouse, floors, books, save and load, medals joined with the wallet).
using UnityEngine;
using Xunit;

public class GameDataTests
{
	/// <summary>
	/// Each test gets its own save folder under the "gamedatatests" group, so saves from one test
	/// are never read by another. The fresh flag is passed through as given.
	/// </summary>
	static string Folder(string name, bool fresh = true) { return Play.Folder("gamedatatests", name, fresh); }

	/// <summary>
	/// Three frames are run before returning so that the title's GameData is already on the canvas
	/// when callers read it.
	/// </summary>
	static Player.Scene Start(string folder)
	{
		Player.Scene s = Player.Scene.Build(folder);
		s.Frames(3);
		return s;
	}

	static tempQVGA3_Canvas C(Player.Scene s) { return s.Main.canvas; }

	[Fact]
	public void NewGameStartsFreshWithWalletMedalsAndGoesToTheOpeningStory()
	{
		Player.Scene s = Player.Scene.Build(Folder("new"));
		// The medals go into the wallet after the scene is built but before its frames run. The
		// new game still reports 2, so its medal count comes from the wallet.
		new MyMedal().add(2);
		s.Frames(3);
		GameData title = C(s).gd;
		Assert.Equal(0, title.saveari);
		s.Key(KeyCode.Return);
		s.Frames(2);
		GameData gd = C(s).gd;
		// Starting a new game puts a new GameData object on the canvas rather than resetting the
		// title's one.
		Assert.NotSame(title, gd);
		Assert.Equal(2, gd.medal);
		Assert.Equal(1, gd.fMax);
		Assert.Equal(Sene.STORY, C(s).sn.scene);
		Assert.Equal(0, gd.storyID);
		Assert.Equal(1, gd.saveari);
	}

	[Fact]
	public void NewGameOverASaveAsksFirstAndNoKeepsIt()
	{
		string f = Folder("over");
		Player.Scene s = Start(f);
		s.Key(KeyCode.Return);
		s.Frames(2);
		C(s).gd.addGold(500);
		C(s).gd.save();

		// The same folder string is built again, so the save written above is found and saveari
		// reads 1.
		s = Start(f);
		GameData title = C(s).gd;
		Assert.Equal(1, title.saveari);
		// With a save present, the cursor starts on continue, so Up moves it to new game.
		s.Key(KeyCode.UpArrow);
		s.Key(KeyCode.Return);      // warning
		s.Frames(5);
		// While the warning is shown, the title's GameData is still in place.
		Assert.Same(title, C(s).gd);
		s.Key(KeyCode.Return);      // closes it; yes/no opens on no
		s.Frames(8);
		s.Key(KeyCode.Return);      // no
		s.Frames(8);
		Assert.Same(title, C(s).gd);
		Assert.Equal(sn(s).TITLE, sn(s).scene);

		s.Key(KeyCode.Return);
		s.Frames(5);
		s.Key(KeyCode.Return);
		s.Frames(8);
		// Left moves the yes/no choice from no to yes.
		s.Key(KeyCode.LeftArrow);   // yes
		s.Key(KeyCode.Return);
		s.Frames(8);
		Assert.NotSame(title, C(s).gd);
		Assert.Equal(Sene.STORY, sn(s).scene);
		// A GameData built with null reads the save from disk. Gold 0 shows that answering yes
		// replaced the save that held 500 gold.
		GameData back = new GameData(null);
		back.load();
		Assert.Equal(0, back.gold);
	}

	static Sene sn(Player.Scene s) { return C(s).sn; }

	[Fact]
	public void ContinueLoadsTheSaveThatHomeWroteInAnEarlierRun()
	{
		string f = Folder("continue");
		Player.Scene s = Start(f);
		s.Key(KeyCode.Return);
		s.Frames(2);
		s.PadKey(Display.KEY_SOFT2);    // skip the opening story
		s.Frames(3);
		Assert.Equal(Sene.HOME, sn(s).scene);
		GameData gd = C(s).gd;
		gd.addGold(1234);
		s.PadKey(Display.KEY_SOFT2);    // home's title key saves
		s.Frames(2);
		Assert.Equal(sn(s).TITLE, sn(s).scene);

		s = Start(f);
		s.Key(KeyCode.Return);          // the cursor starts on continue
		s.Frames(2);
		gd = C(s).gd;
		Assert.Equal(Sene.HOME, sn(s).scene);
		Assert.Equal(1234, gd.gold);
		// Skipping the opening story still marks it complete, and that mark survives the save.
		Assert.Equal(1, gd.storyComp_op);
		Assert.Equal(2, GameObject.Find("GameData").GetComponent<My.GameData>().sd.playnum);   // a new game and a continue
	}

	[Fact]
	public void ContinueWithoutASaveDoesNothing()
	{
		Player.Scene s = Start(Folder("nosave"));
		GameData title = C(s).gd;
		// Down moves the cursor onto continue. With no save, Return leaves both the GameData
		// object and the scene unchanged.
		s.Key(KeyCode.DownArrow);
		s.Key(KeyCode.Return);
		s.Frames(3);
		Assert.Same(title, C(s).gd);
		Assert.Equal(sn(s).TITLE, sn(s).scene);
	}

	[Fact]
	public void BagAndWarehouseFillUpAndRoomIsCounted()
	{
		Start(Folder("bag"));
		// The scene only prepares the folder; the GameData tested here is a separate one built
		// with null.
		GameData gd = new GameData(null);
		// The bag holds 30, so the 31st item is refused. isHaveItem(100) still holds because the
		// 100 warehouse slots are all free, while isHaveItem(101) does not.
		for (int i = 0; i < 30; i++) Assert.True(gd.addItem(new Item(gd, 121, 1)));
		Assert.False(gd.addItem(new Item(gd, 121, 1)));
		Assert.True(gd.isHaveItem(100));
		Assert.False(gd.isHaveItem(101));
		for (int i = 0; i < 100; i++) Assert.True(gd.addSoko2(new Item(gd, 200, 1)));
		Assert.False(gd.isHaveItem());
		Assert.False(gd.addSoko2(new Item(gd, 200, 1)));

		// Removing an item leaves a null hole at its index; later items keep their places.
		Item fifth = gd.item[5];
		gd.removeItem(fifth);
		Assert.Null(gd.item[5]);
		Assert.NotNull(gd.item[6]);
		Assert.True(gd.addSoko2(new Item(gd, 200, 2)));    // warehouse full: into the bag's hole
		Assert.Equal(0, gd.item[5].bag);
		Assert.Equal(5, gd.item[5].index);
		// 29 of id 121 plus 101 of id 200 (100 in the warehouse and 1 in the bag hole) gives 130.
		Assert.Equal(130, gd.getHaveItemNum(121) + gd.getHaveItemNum(200));

		// Raising itemMax by 30 opens 30 new bag slots, so room for 30 is reported again.
		gd.itemMax += 30;
		Assert.True(gd.isHaveItem(30));
		Assert.True(gd.addItem(new Item(gd, 152, 2)));
		// The item added with a second argument of 2 lands in item[30], the first new slot.
		// haveKey(2) returns that same object.
		Assert.Same(gd.item[30], gd.haveKey(2));
		Assert.Null(gd.haveKey(3));
		// Only the bag is emptied, including the id-200 item in slot 5, so the warehouse's 100 of
		// id 200 remain.
		gd.removeAllBag();
		Assert.Equal(0, gd.getHaveItemNum(121));
		Assert.Equal(100, gd.getHaveItemNum(200));
	}

	[Fact]
	public void NextFloorKeepsTheDeepestFloorsAndOpens101Once()
	{
		Start(Folder("floors"));
		GameData gd = new GameData(null);
		// From floor 99, fMax becomes 100. From 100 it becomes 101, and addDangeon200 and
		// alchemyUp are set. From floor 5 the deeper fMax is kept.
		gd.dangeonF = 99;
		gd.nextF();
		Assert.Equal(100, gd.fMax);
		Assert.Equal(0, gd.addDangeon200);
		gd.nextF();
		Assert.Equal(101, gd.fMax);
		Assert.Equal(1, gd.addDangeon200);
		Assert.Equal(4, gd.alchemyUp);
		gd.dangeonF = 5;
		gd.nextF();
		Assert.Equal(101, gd.fMax);
		// From floor 200, fMax stays at 101 and fMax2 takes 201.
		gd.dangeonF = 200;
		gd.nextF();
		Assert.Equal(101, gd.fMax);
		Assert.Equal(201, gd.fMax2);
		gd.dangeonF = 230;
		gd.nextF();
		Assert.Equal(231, gd.fMax2);
	}

	[Fact]
	public void BooksCountFromTheTablesAndReportFirstFindsOnce()
	{
		Start(Folder("books"));
		GameData gd = new GameData(null);
		// The totals in index 1 and 3 are filled when the GameData is built.
		Assert.True(gd.bookItemC[1] > 0 && gd.bookItemC[3] > 0 && gd.bookAlchemyC[1] > 0 && gd.bookEnemyC[1] > 0);
		Assert.Null(gd.checkFirstItem());
		// A supply request for id 200. One copy in the bag and one in the warehouse yield one
		// first find and one completed request, each reported once only.
		gd.supply[0] = 200;
		gd.addItem(new Item(gd, 200, 1));
		gd.addSoko2(new Item(gd, 200, 1));
		Assert.Single(gd.checkFirstItem());
		Assert.Null(gd.checkFirstItem());
		Assert.Single(gd.checkSupplyComp());
		Assert.Null(gd.checkSupplyComp());
		// Both copies are counted in the item book.
		Assert.Equal(2, gd.getBookItem(200, 1));
		Assert.Equal(1, gd.bookItemC[0]);
		// After 249 once and 125 twice, bookAlchemyC[0] reads 1 and 125's count reads 2.
		gd.upBookAlchemy(249);
		gd.upBookAlchemy(125);
		gd.upBookAlchemy(125);
		Assert.Equal(1, gd.bookAlchemyC[0]);
		Assert.Equal(2, gd.getBookAlchemy(125, 1));
		gd.upBookEnemy(114);
		gd.upBookEnemy(114);
		Assert.Equal(new[] { 0, 1 }, new[] { gd.bookEnemyC[0], gd.bookEnemyC[2] });
	}

	[Fact]
	public void SaveAndLoadRoundTripAndMedalsFollowTheWallet()
	{
		Start(Folder("roundtrip"));
		GameData gd = new GameData(null);
		// +3 then -1 leaves 2, in both the game and the wallet.
		gd.addMedal(3);
		gd.addMedal(-1);
		Assert.Equal(2, gd.medal);
		Assert.Equal(2, new MyMedal().getNum());
		gd.addGold(77);
		gd.addItem(new Item(gd, 5, 4));
		gd.addSoko2(new Item(gd, 163, 2));
		gd.dangeonF = 41;
		gd.clear[0] = 1;
		gd.storyComp_steps[3] = 1;
		gd.p.lv = 7;
		gd.save();
		// Five medals are added after the save, and the loaded game shows 7. The medal count is
		// therefore read from the wallet, not from the save.
		new MyMedal().add(5);

		GameData back = new GameData(null);
		Assert.Equal(1, back.saveari);
		back.load();
		Assert.Equal(77, back.gold);
		Assert.Equal(7, back.medal);
		Assert.Equal(5, back.item[0].id);
		Assert.Equal(4, back.item[0].lv);
		Assert.Equal(1, back.soko[0].bag);
		Assert.Equal(41, back.dangeonF);
		Assert.Equal(1, back.clear[0]);
		Assert.Equal(1, back.storyComp_steps[3]);
		Assert.Equal(1, back.getBookItem(5, 1));
		Assert.Equal(7, back.p.lv);
	}
}
