// Net ranking (issue 8): the ranking window as home's entry 9 opens it, against the ranking-server
// stand-in started on loopback; then the rank reward.
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RankingTests : IDisposable
{
	/// <summary>
	/// The server's port and the address put into RANKING_URL must match.
	/// </summary>
	const string Url = "http://127.0.0.1:18431/";
	RankingServer server;

	public RankingTests()
	{
		// xUnit builds a new instance for each test, so every test, including the one without a
		// server, points the game at this loopback address.
		Environment.SetEnvironmentVariable("RANKING_URL", Url);
	}

	public void Dispose()
	{
		// server stays null in the test that never starts one.
		if (server != null) server.Stop();
		InputKey.allOff(false);	// a ranking window left open holds home's keys (a static) for the next test
	}

	void StartServer()
	{
		// The server gets the values from My.GameData's three getCake methods.
		server = new RankingServer(18431, My.GameData.getCakeK(), My.GameData.getCakeF(), My.GameData.getCakeS());
		server.Start();
	}

	static string Folder(string name) { return Play.Folder("rankingtests", name); }

	/// <summary>Title, new game, the opening skipped, this score, then home's cursor on entry 9.</summary>
	static Player.Scene Home(string folder, int score)
	{
		var s = Play.Home("rankingtests", folder);
		s.Main.canvas.gd.score = score;
		// Nine Downs from the first entry reach index 9, the ranking entry.
		for (int i = 0; i < 9; i++) s.Key(KeyCode.DownArrow);
		return s;
	}

	static RankingWindow Open(Player.Scene s)
	{
		s.Key(KeyCode.Return);
		return GameObject.Find("Ranking(Clone)").GetComponent<RankingWindow>();
	}

	static void Until(Func<bool> done)
	{
		// Polls up to 3000 frames, sleeping 1 ms each time so the server thread can answer. The
		// final assert fails the test instead of leaving it waiting forever.
		for (int i = 0; i < 3000 && !done(); i++) { Host.Frame(); Thread.Sleep(1); }
		Assert.True(done());
	}

	static void Click(string name)
	{
		GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
		Host.Frame();
	}

	static void Entry(string name)
	{
		// The name form appears only after the window has asked the server.
		Until(() => GameObject.Find("RankingEntry") != null);
		GameObject.Find("InputField_name").GetComponent<InputField>().text = name;
		Click("Button_ok");
	}

	static MyWindowCtr Info()
	{
		GameObject g = GameObject.Find("InfoWindow(Clone)");
		return g == null ? null : g.GetComponent<MyWindowCtr>();
	}

	// the popup's OK, then the window's close button
	static void Close(RankingWindow w)
	{
		Click("Button_ok");
		Until(() => Info() == null);
		Click("Button_cancel");
		Until(() => w == null);
	}

	/// <summary>
	/// Counts filled warehouse slots; null holes are skipped.
	/// </summary>
	static int Soko(GameData gd) { return Array.FindAll(gd.soko, i => i != null).Length; }

	static SaveData Sd { get { return GameObject.Find("GameData").GetComponent<My.GameData>().sd; } }

	[Fact]
	public void FirstUseRegistersTheNameAndKeepsTheUserId()
	{
		StartServer();
		var s = Home("first", 120);
		RankingWindow w = Open(s);
		Entry("あおい");
		// The rank text reads "-----" until the server's answer is shown.
		Until(() => w.text_rank.text != "-----");
		Assert.Equal("あおい", Sd.rankData.userName);
		Assert.NotEqual("", Sd.userID);
		Assert.NotEqual("", Sd.userPass);
		// The user id is written into sysdata.dat, so it is kept for later runs.
		Assert.Contains(Sd.userID, File.ReadAllText(My.GameData.getSaveFolderPath() + "sysdata.dat"));
	}

	[Fact]
	public void ScoreIsSentAndTheWindowShowsRankEntriesTopAndNear()
	{
		StartServer();
		var a = Home("playerA", 500);
		RankingWindow w = Open(a);
		Entry("A");
		Until(() => Info() != null);
		Close(w);

		// Two players in separate folders share one server: B with 900 ranks first and A with 500
		// second, so the third top row stays "-----".
		var b = Home("playerB", 900);
		w = Open(b);
		Entry("B");
		Until(() => Info() != null);
		Assert.Equal("1位", w.text_rank.text);
		Assert.Equal("2", w.text_entryNum.text);
		Assert.Equal("900", w.text_score.text);
		Assert.Equal(new[] { "B", "900" }, new[] { w.line_top[0].text_name.text, w.line_top[0].text_score.text });
		Assert.Equal(new[] { "A", "500" }, new[] { w.line_top[1].text_name.text, w.line_top[1].text_score.text });
		Assert.Equal("-----", w.line_top[2].text_name.text);
		Assert.Equal("B", w.line_my[0].text_name.text);
		Assert.Equal("2", w.line_my[1].text_rank.text);

		Click("Button_near");
		Assert.True(w.ob_near.activeSelf && !w.ob_top.activeSelf);
		Close(w);
	}

	[Fact]
	public void RankRewardIsPaidOnceADayAndRefusedWhenNotEntered()
	{
		StartServer();
		var s = Home("reward", 300);
		GameData gd = s.Main.canvas.gd;
		int gold = gd.gold, items = Soko(gd);
		RankingWindow w = Open(s);
		Entry("C");
		Until(() => Info() != null);
		string got = Info().text_coment.text;
		Assert.StartsWith("【順位報酬】", got);
		Assert.Contains("1位！\n参加者1人", got);
		// The reward is either 201 gold or a new warehouse item; both outcomes are accepted.
		if (got.Contains("ゴールド")) Assert.Equal(gold + 201, gd.gold);
		else Assert.True(Soko(gd) > items);
		gold = gd.gold; items = Soko(gd);
		Close(w);

		s.Frames(2);
		// A second open in the same run shows the rank but no reward popup, and gold and warehouse
		// count are unchanged.
		w = Open(s);
		Until(() => w.text_rank.text == "1位" && GameObject.Find("nowloading(Clone)") == null);
		Assert.Null(Info());
		Assert.Equal(gold, gd.gold);
		Assert.Equal(items, Soko(gd));
		Click("Button_cancel");
		Until(() => w == null);

		// A score of 0 gets the refusal message instead of a reward.
		var n = Home("notentered", 0);
		Open(n);
		Entry("D");
		Until(() => Info() != null);
		Assert.Equal("ランキング未参加のため順位報酬を獲得できませんでした！", Info().text_coment.text);
	}

	[Fact]
	public void ServerNotRunningSaysSoAndHomeGoesOn()
	{
		var s = Home("noserver", 100);
		RankingWindow w = Open(s);
		Entry("E");
		Until(() => Info() != null);
		// Without a server, the message shows, the window closes by itself and no user id is
		// stored. Opening it again still works and closes the same way.
		Assert.StartsWith("ネットランキングを使うことが出来ません。", Info().text_coment.text);
		Until(() => w == null);
		Assert.Equal("", Sd.userID);
		Click("Button_ok");
		Until(() => Info() == null);
		w = Open(s);
		Entry("E");
		Until(() => w == null);
	}

	[Fact]
	public void RankRewardItemsComeFromTheItemTableByFloor()
	{
		var lib = new RankRewardLib();
		var l = new Library();
		// For levels 2 and 12, each of 50 draws must have a column-5 value of at least level × 10
		// in the item table, that is 20 and 120.
		foreach (int level in new[] { 2, 12 })
		{
			for (int i = 0; i < 50; i++)
			{
				int id = lib.getReward(level);
				Assert.True(l.getItem(id, 5) >= level * 10);
			}
		}
	}
}
