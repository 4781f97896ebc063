// The dungeon (issue 6): a floor built and walked, a fight to an enemy's death, game over back home,
// stairs with a key, a floor above 100; then the rules the fights rest on.
using System.Reflection;
using UnityEngine;
using Xunit;
using static Play;

public class DangeonTests
{
	static Player.Scene Enter(int floor)
	{
		Player.Scene s = Player.Scene.Build(Play.Folder("dangeontests", ""));
		s.Frames(3);
		s.Main.canvas.gd.dangeonF = floor;
		s.Main.canvas.sn.nextSene = Sene.DANGEON;
		s.Frames(15);
		return s;
	}

	static Dangeon D(Player.Scene s)
	{
		return (Dangeon)Cm(s);
	}

	static int[] Dx = { 0, -1, 0, 1 }, Dy = { 1, 0, -1, 0 };
	static KeyCode[] Arrow = { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow };

	// Only the player is left on the floor; returns a direction the player can walk.
	static int Alone(Dangeon d)
	{
		for (int i = 2; i < d.mapChara.Length; i++)
		{
			if (d.mapChara[i] != null) d.mapC[d.mapChara[i].mapX][d.mapChara[i].mapY] = 0;
			d.mapChara[i] = null;
		}
		d.gd.encount = 0;                           // the removed enemies may have noticed the player
		MapChara p = d.gd.p;
		for (int m = 0; m < 4; m++)
		{
			if (d.isTuro(new int[] { p.mapX + Dx[m], p.mapY + Dy[m] })) return m;
		}
		return -1;
	}

	// An enemy of this id in the cell the player faces (direction m); the only enemy on the floor.
	static MapChara Foe(Dangeon d, int id, int m)
	{
		MapChara p = d.gd.p;
		p.muki = m;
		Image img = d.tDd.load_image("img/dangeon/c1.gif");
		MapChara e = new MapChara(d.g, d.gd, d);
		e.makeE(id, img, img, img, img);
		e.setIndex(2);
		d.mapChara = new MapChara[] { null, p, e };
		e.setPos(new int[] { p.mapX + Dx[m], p.mapY + Dy[m] });
		return e;
	}

	// Waits for the timing bar and answers every icon in its best window, as a sure player would.
	static void PlayBar(Player.Scene s, Dangeon d)
	{
		KeyCode[] key = { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Return };
		for (int t = 0; t < 200 && !(bool)F(d, "bar_on"); t++) s.Frames(1);
		for (int t = 0; t < 1000 && (bool)F(d, "bar_on"); t++)
		{
			int[][] icon = (int[][])F(d, "bar_icon");
			int i = (int)F(d, "bar_icon_index");
			if ((int)F(d, "bar_s") == 2 && icon != null && i < icon.Length && icon[i][2] == 1 && icon[i][0] + 16 >= 19 && icon[i][0] + 16 <= 23)
			{
				s.Key(key[icon[i][3]]);
			}
			else s.Frames(1);
		}
	}

	static void Until(Player.Scene s, System.Func<bool> f)
	{
		for (int t = 0; t < 600 && !f(); t++) s.Frames(1);
	}

	[Fact]
	public void FloorIsBuiltWalkedAndTheCameraFollows()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		MapChara p = d.gd.p;
		Assert.Equal(Dangeon.S_MAIN, d.scene);
		Assert.Equal(1, d.mapC[p.mapX][p.mapY]);
		int m = Alone(d);
		int x = p.mapX, y = p.mapY;
		Host.Press(Arrow[m]);
		s.Frames(12);
		Host.Release(Arrow[m]);
		s.Frames(12);
		Assert.NotEqual(x * 1000 + y, p.mapX * 1000 + p.mapY);
		Assert.Equal(0, d.mapC[x][y]);
		Assert.Equal(1, d.mapC[p.mapX][p.mapY]);
		Assert.Equal(p.mapX - 5, d.cameraX);
		Assert.Equal(p.mapY - 5, d.cameraY);
		Assert.True(d.mapWalk[p.mapX][p.mapY]);
		s.Key(KeyCode.Alpha7);           // whole floor map pauses the field
		Assert.True(d.stop);
		s.Key(KeyCode.Alpha7);
		Assert.False(d.stop);
	}

	[Fact]
	public void AFightWithAPerfectBarKillsTheEnemyAndGivesExperience()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		MapChara p = d.gd.p;
		int m = Alone(d);
		MapChara e = Foe(d, 100, m);
		int x = e.mapX, y = e.mapY;
		p.ac = 100;
		s.Frames(1);
		s.Key(KeyCode.Return);                      // attack: the aim overlay
		Until(s, () => (int)F(d, "buttle_s") == 10);
		s.Key(KeyCode.Return);                      // confirm: the bar
		PlayBar(s, d);
		Assert.Equal(100, (int)F(d, "bar_point"));
		Until(s, () => !d.stop);
		Assert.NotNull(F(d, "efhissatu"));          // the special-attack banner
		Assert.Null(d.mapChara[2]);
		Assert.Equal(0, d.mapC[x][y]);
		Assert.Equal(0, d.gd.encount);
		Assert.Equal(2, p.exp);                     // slime: floor 1 exp 2, rate 100
		Assert.Equal(1, System.Array.Find(d.gd.bookEnemy, b => b[0] == 100)[1]);
		Assert.True(p.ac < 100);
	}

	[Fact]
	public void AnEnemyAttacksAndTheGuardBarAnswers()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		MapChara p = d.gd.p;
		int m = Alone(d);
		MapChara e = Foe(d, 102, m);
		p.hp = p.hpMax = 100;
		e.ac = 100;
		Until(s, () => (bool)F(d, "bar_on"));
		Assert.Equal(1, (int)F(d, "bar_type"));     // guard bar
		Assert.Equal(1, d.gd.encount);
		Until(s, () => !d.stop);
		Assert.True(p.hp < 100);                    // goblin 7 against guard 2+3, bar missed: 7 - 0
		Assert.Equal(0, e.ac);
	}

	[Fact]
	public void AnEnemyCastsMagicWithItsLastSp()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		int m = Alone(d);
		MapChara e = Foe(d, 103, m);                // fire costs 3
		e.skill = new[] { 10, 10 };
		e.sp = 5;
		e.ac = 100;
		Until(s, () => d.stop);
		Assert.True(d.stop);
		Assert.Equal(10, e.skillID);
		Assert.Equal(2, e.sp);
	}

	[Fact]
	public void GameOverDropsAGraveLosesTheBagAndGoesHome()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		GameData gd = d.gd;
		gd.storyComp_op = 1;
		MapChara p = gd.p;
		int m = Alone(d);
		gd.addItem(new Item(gd, 121, 1));
		p.hp = 1;
		d.map[p.mapX + Dx[m]][p.mapY + Dy[m]] = 4;  // a painful floor ahead
		Host.Press(Arrow[m]);
		s.Frames(12);
		Host.Release(Arrow[m]);
		Assert.Equal(0, p.hp);
		Assert.Equal(Dangeon.S_OVER, d.scene);
		Until(s, () => s.Main.canvas.sn.scene == Sene.HOME);
		s.Frames(3);
		Assert.False(gd.gameover);
		Assert.All(gd.item, it => Assert.Null(it));
		Assert.Equal(7, gd.dangeonF);
		Assert.Equal(p.hpMax, p.hp);
	}

	[Fact]
	public void LockedStairsOpenWithAKeyAndLeadToTheNextFloor()
	{
		Player.Scene s = Enter(7);                  // floor 7: stairs of level 1
		Dangeon d = D(s);
		GameData gd = d.gd;
		MapChara p = gd.p;
		Alone(d);
		MapItem st = System.Array.Find(d.mapItem, mi => mi != null && mi.type == MapItem.T_STEPS);
		Assert.Equal(1, st.stepsLv);
		st.mapX = p.mapX;
		st.mapY = p.mapY;
		gd.addItem(new Item(gd, 152, 1));
		s.Key(KeyCode.Return);
		Until(s, () => (int)F(d, "steps_s") == 3 && (int)F(d, "info_s") == 2);
		s.Key(KeyCode.Return);                      // はい: use the key
		Until(s, () => (int)F(d, "steps_s") == 11 && (int)F(d, "info_s") == 2);
		Assert.Null(gd.haveKey(1));
		s.Key(KeyCode.Return);                      // 進む
		Until(s, () => gd.dangeonF == 8 && d.scene == Dangeon.S_MAIN);
		Assert.Equal(8, gd.dangeonF);
		Assert.Same(p, d.mapChara[1]);
		Assert.Equal(1, d.mapC[p.mapX][p.mapY]);
	}

	[Fact]
	public void AFloorAboveAHundredIsBuiltFromTheCodesRules()
	{
		Player.Scene s = Enter(157);
		Dangeon d = D(s);
		Assert.Equal(Dangeon.S_MAIN, d.scene);
		Assert.True(d.mapW >= 40);
		for (int i = 2; i < d.mapChara.Length; i++)
		{
			MapChara e = d.mapChara[i];
			if (e == null) continue;
			Assert.Equal(i, d.mapC[e.mapX][e.mapY]);
			Assert.True(e.hp > 0);
		}
		s.Frames(40);
		Assert.Equal(Dangeon.S_MAIN, d.scene);
	}

	// The rules the fights rest on ------------------------------------------------------------

	static void Reflect(Dangeon d, int me, int bar)
	{
		typeof(Dangeon).GetField("buttle_me", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, me);
		typeof(Dangeon).GetField("bar_point", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(d, bar);
		typeof(Dangeon).GetMethod("buttleReflect", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, null);
	}

	[Fact]
	public void DamageCountsPowerGuardTheBarAndElements()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		GameData gd = d.gd;
		MapChara p = gd.p;
		int m = Alone(d);
		MapChara e = Foe(d, 109, m);                // thunder enemy: power 25, guard 10
		s.Frames(1);
		Assert.Equal(5 + 5, p.getPower());          // base 5 + wooden sword 5
		p.target = new MapChara[] { e };
		e.hp = 500;
		Reflect(d, 1, 85);                          // rate 125: 12 - 10
		Assert.Equal(498, e.hp);
		gd.addItem(new Item(gd, 12, 1));            // fire sword 25; the slime is weak to fire
		s.Frames(1);
		MapChara slime = Foe(d, 100, m);
		slime.hp = 500;
		p.target = new MapChara[] { slime };
		Reflect(d, 1, 85);                          // (5+25)*125/100*2 - 1
		Assert.Equal(500 - 73, slime.hp);
		e = Foe(d, 109, m);
		e.target = new MapChara[] { p };
		p.hp = p.hpMax = 1000;
		Reflect(d, 2, 85);                          // 25 - guard 2 * 125%
		Assert.Equal(1000 - 23, p.hp);
		gd.addItem(new Item(gd, 57, 1));            // thunder shield 40: the enemy's power halves
		s.Frames(1);
		p.hp = 1000;
		e.power = 225;
		Reflect(d, 2, 85);
		Assert.Equal(1000 - 60, p.hp);              // 225/2 - 42*125%
		p.helpMagic(15);                            // 力 x1.5, twice is still x1.5
		p.helpMagic(15);
		Assert.Equal((5 + 25) * 150 / 100, p.getPower());
	}

	[Fact]
	public void SkillsCostSpAndTheGaugeAndLevelsComeFromTheExpTable()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		MapChara p = d.gd.p;
		Alone(d);
		s.Frames(1);
		p.sp = 10;
		p.skillID = 2;
		p.useSp();                                  // steal: glove column 22
		Assert.Equal(7, p.sp);
		p.skillID = 10;
		p.useSp();                                  // fire: skill column 4
		Assert.Equal(4, p.sp);
		p.ac = 99;
		Assert.False(p.useAG());
		p.ac = 100;
		Assert.True(p.useAG());
		Assert.False(p.isUseAG());
		p.addExp(9);
		Assert.Equal(1, p.lv);
		p.addExp(1);                                // 10 to level 2
		Assert.Equal(2, p.lv);
		Assert.Equal(0, p.exp);
		Assert.Equal(35, p.hpMax);
		p.lvUp(1);                                  // level 3 learns fire
		Assert.Contains(10, p.skill);
	}

	[Fact]
	public void StealSucceedsOnceByEnemyAndGloveChance()
	{
		Player.Scene s = Enter(7);
		Dangeon d = D(s);
		GameData gd = d.gd;
		MapChara p = gd.p;
		int m = Alone(d);
		gd.addItem(new Item(gd, 74, 1));            // shadow glove: +50, slime 50: always
		MapChara e = Foe(d, 100, m);
		p.skillPos = 1;
		p.skillID = 2;
		p.sp = 10;
		p.ac = 100;
		s.Frames(1);
		s.Key(KeyCode.Return);
		Assert.Equal(1, e.e_steel);
		Assert.Equal(1, gd.getHaveItemNum(121));
		Assert.Equal(9, p.sp);
		p.ac = 100;
		s.Frames(1);
		s.Key(KeyCode.Return);                      // nothing left to steal
		Assert.Equal(1, gd.getHaveItemNum(121));
	}
}
