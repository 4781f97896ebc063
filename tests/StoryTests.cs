// Story scenes (issue 7) as the player reaches them: the opening after a new game played to its end
// with Select, the floor-1 story on the way into the dungeon, and the skip soft key.
using UnityEngine;
using Xunit;
using static Play;

public class StoryTests
{
	static Player.Scene NewGame(string name)
	{
		Player.Scene s = Player.Scene.Build(Play.Folder("storytests", name));
		s.Frames(2);
		s.Key(KeyCode.Return);		// はじめから
		s.Frames(3);
		return s;
	}

	// Presses Select until the story has left; returns the story as it ended.
	static Story PlayToEnd(Player.Scene s)
	{
		Story st = Assert.IsType<Story>(Cm(s));
		for (int i = 0; i < 100 && Cm(s) == st; i++)
		{
			s.Key(KeyCode.Return);
			s.Frames(8);
		}
		return st;
	}

	[Fact]
	public void OpeningPlaysToItsEndAndGoesHome()
	{
		Player.Scene s = NewGame("opening");
		Assert.Equal(0, s.Main.canvas.gd.storyID);
		Story st = PlayToEnd(s);
		Assert.Equal(((string[])F(st, "data")).Length, (int)F(st, "pos"));
		Assert.IsType<EvteDor.Home>(Cm(s));
		Assert.Equal(1, s.Main.canvas.gd.storyComp_op);
		// a move to the slot the character already holds does not hold the script
		var c = new StoryChara(s.Main.canvas.g, "シロ", "左");
		c.move("左");
		c.draw();
		Assert.False(c.wait);
	}

	[Fact]
	public void FirstEntryToFloorOnePlaysItsStoryThenTheDungeon()
	{
		Player.Scene s = NewGame("floor1");
		PlayToEnd(s);
		GameData gd = s.Main.canvas.gd;
		gd.dangeonF = 1;
		gd.homeToDangeon = true;
		s.Frames(2);
		Assert.Equal(100, gd.storyID);
		PlayToEnd(s);
		Assert.IsType<Dangeon>(Cm(s));
		Assert.False(gd.storyToDangeon);
	}

	[Fact]
	public void SkipEndsTheStoryAtOnce()
	{
		Player.Scene s = NewGame("skip");
		Assert.IsType<Story>(Cm(s));
		s.PadKey(Display.KEY_SOFT2);
		Assert.IsType<EvteDor.Home>(Cm(s));
	}
}
