/*
 * A character on a dungeon floor: the player (made once by makeP and kept in gd.p from floor to
 * floor) or an enemy (made by makeE from the enemy table). It holds its cell, which it keeps in
 * d.mapC, its facing, its values (HP, SP, level, 力 守 魔 探), skills and the action gauge, and
 * draws itself at its screen position. The player walks one cell per move while Dangeon slides the
 * camera, picks up items, treads traps, carries the lamp and gains experience; its equipment is the
 * best sword, shield, glove and ring in the bag. An enemy notices the player nearby, walks up to
 * it and starts a battle through Dangeon when its gauge is full and the player is in range; at 0 HP
 * it leaves the map and gives its experience. Nothing moves or fills while Dangeon is stopped.
 */
using EvteDor;

/// <summary>
/// Each frame, task advances the character by one step. The player re-equips, ends a walk once
/// Dangeon clears its scroll flag, and fills its gauge. An enemy instead advances its own 32-pixel
/// walk, updates whether it has noticed the player, fills its gauge, and then either starts a
/// battle or steps. A character's cell is mirrored in d.mapC under the value given to setIndex, so
/// that index should be set before setPos writes it. The gauge ac runs from 0 to 100 and is split
/// into acLv segments.
/// </summary>
public class MapChara
{
	public static int T_PLAYER = 1;
	public static int T_ENEMY = 2;

	private Graphics g;
	private GameData gd;
	private Dangeon d;
	private Library l;
	private tips_Doja5_draw tDd = new tips_Doja5_draw();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();

	/// <summary>
	/// Steps indexed by muki: 0 is +y, 1 is -x, 2 is -y, 3 is +x; muki also picks the sprite row in
	/// draw.
	/// </summary>
	private int[] mukiX = new int[] { 0, -1, 0, 1 };
	private int[] mukiY = new int[] { 1, 0, -1, 0 };

	private int index;
	public int type;
	public string name;

	//位置
	public int mapX, mapY;
	public int muki = 0;
	public bool on_scroll = false;
	public float walkSpeed = 4f;
	/// <summary>
	/// Pixels covered so far in an enemy's current step; the step ends at 32.
	/// </summary>
	private float walkC = 0;

	//パラメータ
	public int hp, hpMax, sp, spMax, lv, exp;
	public int power, gard, gardm, serch;

	//アクションゲージ
	public int ac = 0;
	public int acLv = 1;
	public int acNum = 0;
	/// <summary>
	/// Fractional gauge carried between frames, so slow rates still add whole points over time.
	/// </summary>
	private float acRest = 0;
	public int m_acSpeedTime = 0;
	public int m_acSpeed = 0;
	/// <summary>
	/// Gauge rate in percent; the player keeps 100, enemies read it from column 12.
	/// </summary>
	private int acSpeed = 100;

	//スキル
	public int[] skill;
	public int skillPos = 0;
	public int skillID = 1;

	//強化魔法（x100）
	private int helpP = 100, helpG = 100, helpM = 100, helpA = 0;

	//装備
	public Item equipSword, equipShield, equipGrove;
	private Item equipRing;

	public MapChara[] target;

	//敵
	public int e_id;
	public int e_steel = 0;
	private bool e_move;
	private bool encount = false;
	private int move_c = 0;

	//行動
	private int action = 0;
	private int action_c = 0;

	//画像
	private Image img, img_lv, img_hpbar, img_num, img_hukidashi;
	private int hukidashi_kind, hukidashi_c;

	public MapChara(Graphics g, GameData gd, Dangeon d)
	{
		this.g = g;
		this.gd = gd;
		this.d = d;
		this.l = gd.l;
	}

	public void setG(Graphics g)
	{
		this.g = g;
	}

	public void setD(Dangeon d)
	{
		// 新しい階：強化魔法と歩きは引き継がない
		this.d = d;
		on_scroll = false;
		helpP = 100;
		helpG = 100;
		helpM = 100;
		helpA = 0;
	}

	public void setIndex(int x)
	{
		index = x;
	}

	public void setImgHukidashi(Image img)
	{
		img_hukidashi = img;
	}

	public void setPos(int[] x)
	{
		// The old cell is cleared only if it still holds this index, so another occupant that
		// moved in is not erased.
		if (d.mapC[mapX][mapY] == index)
		{
			d.mapC[mapX][mapY] = 0;
		}
		mapX = x[0];
		mapY = x[1];
		d.mapC[mapX][mapY] = index;
		if (type == T_PLAYER)
		{
			d.mapWalk[mapX][mapY] = true;
		}
	}

	public void makeP()
	{
		type = T_PLAYER;
		name = "シロ";
		lv = 1;
		exp = 0;
		hp = hpMax = 30;
		sp = spMax = 10;
		power = 5;
		gard = 2;
		gardm = 2;
		serch = 0;
		img = tDd.load_image("img/dangeon/c1.gif");
		setSkill();
	}

	public void makeE(int id, Image img, Image img_lv, Image img_hpbar, Image img_num)
	{
		type = T_ENEMY;
		e_id = id;
		this.img = img;
		this.img_lv = img_lv;
		this.img_hpbar = img_hpbar;
		this.img_num = img_num;
		name = l.getEnemyS(id, 1);
		hp = hpMax = l.getEnemy(id, 2);
		power = l.getEnemy(id, 3);
		gard = l.getEnemy(id, 4);
		sp = spMax = l.getEnemy(id, 7);
		gardm = l.getEnemy(id, 8);
		lv = l.getEnemy(id, 9);
		acSpeed = l.getEnemy(id, 12);
		// Column 18 being zero means the enemy may walk; otherwise it never leaves its cell.
		e_move = l.getEnemy(id, 18) == 0;
		if (l.getEnemy(id, 11) > 0)
		{
			skill = new int[] { 1, l.getEnemy(id, 11) };
		}
		else
		{
			skill = new int[] { 1 };
		}
		muki = tCw.random(4);
		move_c = tCw.random(40);
	}

	//スキル一覧：攻撃、盗む・探索、覚えたLv順の魔法
	private void setSkill()
	{
		Vector v = new Vector();
		for (int i = 0; i < l.skill.Length; i++)
		{
			int a = tCw.parse(l.skill[i][3]);
			if (a > 0 && a <= lv)
			{
				v.addElement(new Integer(tCw.parse(l.skill[i][0])));
			}
		}
		// Slots 0 and 1 are always attack (1) and skill 2, followed by every library skill whose
		// column 3 is between 1 and lv. At lv 5 with two such rows the list is {1,2,a,b}; skillPos
		// falls back to 0 if it now points past the end.
		skill = new int[v.size() + 2];
		skill[0] = 1;
		skill[1] = 2;
		for (int i = 0; i < v.size(); i++)
		{
			skill[i + 2] = ((Integer)v.elementAt(i)).intValue();
		}
		if (skillPos >= skill.Length)
		{
			skillPos = 0;
		}
		skillID = skill[skillPos];
	}

	public void changeSkill()
	{
		skillPos = (skillPos + 1) % skill.Length;
		skillID = skill[skillPos];
	}

	//鞄の中で一番強い剣・盾・手袋・指輪を装備する（剣と手袋は鞄になければ木の剣・布の手袋）
	private void equip()
	{
		Item[] e = new Item[4];
		for (int i = 0; i < gd.item.Length; i++)
		{
			Item it = gd.item[i];
			if (it != null && it.group == Item.G_EQUIP)
			{
				// Each group2 slot keeps the item with the highest getP; on a tie the first found
				// stays.
				if (e[it.group2] == null || e[it.group2].getP() < it.getP())
				{
					e[it.group2] = it;
				}
			}
		}
		// The defaults are created fresh on every call; pick keeps the previous object when id and
		// level match.
		if (e[0] == null) e[0] = new Item(gd, 1, 1);
		if (e[2] == null) e[2] = new Item(gd, 61, 1);
		// The sound is skipped on the first call, when equipSword is still null, and plays only
		// when some slot changes.
		if (equipSword != null && (isNew(e[0], equipSword) || isNew(e[1], equipShield) || isNew(e[2], equipGrove) || isNew(e[3], equipRing)))
		{
			d.so.se(5);
		}
		equipSword = pick(e[0], equipSword);
		equipShield = pick(e[1], equipShield);
		equipGrove = pick(e[2], equipGrove);
		equipRing = pick(e[3], equipRing);
	}

	//同じ道具なら前のままにする（鞄にない木の剣・布の手袋を毎回作り直さないため）
	private Item pick(Item a, Item b)
	{
		if (a != null && b != null && a.id == b.id && a.lv == b.lv)
		{
			return b;
		}
		return a;
	}

	private bool isNew(Item a, Item b)
	{
		return a != null && (b == null || a.id != b.id || a.lv != b.lv);
	}

	//装備の基本値（小分類ごと）
	private int getEquip(Item it)
	{
		if (it == null)
		{
			return 0;
		}
		return it.getP();
	}

	public int getPower()
	{
		// Example: power 5, sword getP 3, helpP 150 gives (5+3)*150/100 = 12.
		return (power + getEquip(equipSword)) * helpP / 100;
	}

	public int getGard()
	{
		return (gard + getEquip(equipShield)) * helpG / 100;
	}

	public int getGardm()
	{
		return (gardm + getEquip(equipRing)) * helpM / 100;
	}

	public int getSerch()
	{
		return serch + getEquip(equipGrove);
	}

	//強化魔法：何度呼ばれても同じ値になる
	public void helpMagic(int id)
	{
		int a = l.getSkill(id, 10);
		if (a > 0) helpP = a;
		a = l.getSkill(id, 11);
		if (a > 0) helpG = a;
		a = l.getSkill(id, 12);
		if (a > 0) helpM = a;
		a = l.getSkill(id, 13);
		// A column value of 130 gives helpA 30, i.e. a 30 percent faster gauge.
		if (a > 0) helpA = a - 100;
	}

	//SP（Dangeon.getSkillSpと同じ数え方）
	public void useSp()
	{
		int n = 0;
		// Skill ids of 10 or more cost column 4 of the skill table, skill 2 costs column 22 of the
		// equipped glove, and attack costs nothing.
		if (skillID >= 10)
		{
			n = l.getSkill(skillID, 4);
		}
		else if (skillID == 2)
		{
			n = l.getItem(gd.p.equipGrove, 22);
		}
		useSp(n);
	}

	public void useSp(int n)
	{
		sp -= n;
		if (sp < 0) sp = 0;
	}

	//アクションゲージ：acLv個に区切り、1回の行動で1区切り使う
	public bool isUseAG()
	{
		// Example: acLv 2 and ac 50 gives 1 usable segment, while ac 49 gives 0.
		return ac * acLv / 100 > 0;
	}

	public bool useAG()
	{
		if (!isUseAG())
		{
			return false;
		}
		// With acLv 3 each use removes 33, so ac 100 becomes 67 and acNum becomes 2.
		ac -= 100 / acLv;
		acNum = ac * acLv / 100;
		return true;
	}

	private void addAG()
	{
		if (type == T_PLAYER)
		{
			// The player gains a segment every 10 levels: lv 25 gives acLv 3.
			acLv = 1 + lv / 10;
		}
		int s = acSpeed + helpA;
		if (m_acSpeedTime > 0)
		{
			s += m_acSpeed - 100;
		}
		// Dividing by acLv keeps each segment filling at the same pace however many there are; at
		// rate 100 and acLv 1, ac gains one point per frame increment.
		acRest += Etc.getFrameIncrement() * s / 100f / acLv;
		while (acRest >= 1 && ac < 100)
		{
			ac++;
			acRest -= 1;
		}
		if (ac >= 100)
		{
			acRest = 0;
		}
		// For the player, a sound plays when a new segment completes.
		int n = ac * acLv / 100;
		if (n > acNum && type == T_PLAYER)
		{
			d.so.se(19);
		}
		acNum = n;
	}

	public void recover(int n)
	{
		hp += n;
		if (hp > hpMax) hp = hpMax;
	}

	public void recoverSp(int n)
	{
		sp += n;
		if (sp > spMax) sp = spMax;
	}

	//0HP 1SP 2力 3守 4魔 5探
	public void upPara(int n, int kind)
	{
		if (kind == 0) { hpMax += n; hp += n; }
		else if (kind == 1) { spMax += n; sp += n; }
		else if (kind == 2) power += n;
		else if (kind == 3) gard += n;
		else if (kind == 4) gardm += n;
		else if (kind == 5) serch += n;
	}

	public void lvUp(int n)
	{
		for (int i = 0; i < n; i++)
		{
			lv++;
			hpMax += 5;
			spMax += 1;
			power += 1;
			// lv has already been incremented here, so the two guards rise only on odd levels, and
			// search rises on every fifth level.
			gard += lv % 2;
			gardm += lv % 2;
			if (lv % 5 == 0) serch++;
		}
		hp = hpMax;
		sp = spMax;
		setSkill();
	}

	//経験値（expDataの3列が次のLvまでの値、0は上限）
	public void addExp(int e)
	{
		// The level cap is 99, or 999 when gd.limit is 1; a next-level value of 0 also stops the
		// loop.
		int max = 99;
		if (gd.limit == 1) max = 999;
		exp += e;
		d.mes(name + "は経験値" + e + "を得た！");
		// The skill count before levelling is saved so that entries beyond it after setSkill are
		// announced as learned.
		int n = skill.Length;
		while (lv < max && l.getExpNext(lv) > 0 && exp >= l.getExpNext(lv))
		{
			exp -= l.getExpNext(lv);
			lvUp(1);
			d.effectLvup();
			d.so.se(7);
			d.mes(name + "はLv" + lv + "になった！");
		}
		for (int i = n; i < skill.Length; i++)
		{
			d.mes(l.getSkillS(skill[i], 1) + "を覚えた！");
		}
	}

	public void damage(int p)
	{
		// A character already at 0 HP ignores further hits, so dead and over run only once.
		if (hp <= 0)
		{
			return;
		}
		hp -= p;
		if (type == T_PLAYER)
		{
			d.faceDamage();
			if (hp <= 0)
			{
				hp = 0;
				d.over();
			}
		}
		else
		{
			// Any hit makes an enemy notice the player, even from far away.
			setEncount(true);
			if (hp <= 0)
			{
				hp = 0;
				dead();
			}
		}
	}

	private void dead()
	{
		// The map cell and the mapChara slot are cleared first so the enemy stops blocking and
		// acting at once.
		d.mapC[mapX][mapY] = 0;
		d.mapChara[index] = null;
		d.addBom(this);
		setEncount(false);
		d.mes(name + "を倒した！");
		gd.upBookEnemy(e_id);
		gd.p.addExp(l.getExpEnemy(l.getEnemy(e_id, 10), l.getEnemy(e_id, 5)));
		if (e_id == d.boss)
		{
			Dangeon.killedBoss();
			d.makeSteps(0);
			d.mes("どこかに階段が出現したようだ。");
		}
	}

	//戦闘音楽：気づいている敵の数
	private void setEncount(bool x)
	{
		// gd.encount is changed only on a real transition, keeping the count of noticing enemies
		// balanced.
		if (encount != x)
		{
			encount = x;
			gd.encount += x ? 1 : -1;
		}
	}

	public void actionAttack()
	{
		action = 1;
		action_c = 10;
	}

	public void actionMagic()
	{
		action = 2;
		action_c = 10;
	}

	public bool actionEnd()
	{
		action_c -= Etc.getFrameIncrement();
		return action_c <= 0;
	}

	public void hukidashi(int kind)
	{
		hukidashi_kind = kind;
		// hukidashi_c is decremented once per draw call.
		hukidashi_c = Etc.getFrameIncrement(40);
	}

	//歩く（プレイヤー）：false は壁か人で進めないとき
	public bool move(int dir)
	{
		// While a step is scrolling, move reports success without acting, so a held key is not
		// treated as blocked.
		if (on_scroll || d.scroll)
		{
			return true;
		}
		muki = dir;
		if (!walk(dir))
		{
			return false;
		}
		d.scroll = true;
		d.scrollMuki = dir;
		return true;
	}

	private bool walk(int dir)
	{
		muki = dir;
		int[] a = { mapX + mukiX[dir], mapY + mukiY[dir] };
		// The target cell must be passable and free in mapC.
		if (!d.isTuro(a) || d.mapC[a[0]][a[1]] != 0)
		{
			return false;
		}
		setPos(a);
		on_scroll = true;
		walkC = 0;
		return true;
	}

	//歩き終わり（プレイヤー）：拾う、罠、明かり、階段を見つける
	private void walkEnd()
	{
		int i = d.itemMap[mapX][mapY];
		if (i > 0 && d.mapItem[i] != null && d.mapItem[i].type == MapItem.T_ITEM)
		{
			Item it = d.mapItem[i].item;
			if (gd.addItem(it))
			{
				d.mes(l.getItemS(it, 1) + "Lv" + it.lv + "を拾った！");
				d.so.se(6);
				d.itemMap[mapX][mapY] = 0;
				d.mapItem[i] = null;
			}
			else
			{
				d.mes("鞄がいっぱいで拾えない！");
			}
		}
		if (d.map[mapX][mapY] == 4)
		{
			// Example: hpMax 30 gives 30/10+1 = 4 damage; a poisonP of 50 halves that to 2 and
			// uses one charge of gd.poison.
			int p = hpMax / 10 + 1;
			if (gd.poison > 0)
			{
				p = p * (100 - gd.poisonP) / 100;
				gd.poison--;
			}
			d.mes("痛い床だ！");
			d.pointMake(p, this, 0);
			damage(p);
		}
		if (gd.lamp > 0)
		{
			gd.lamp--;
		}
		for (i = 1; i < d.mapItem.Length; i++)
		{
			MapItem mi = d.mapItem[i];
			// Stairs within 5 cells on both axes get recorded in d.stepsPos.
			if (mi != null && mi.type == MapItem.T_STEPS && tCw.abs(mi.mapX - mapX) <= 5 && tCw.abs(mi.mapY - mapY) <= 5)
			{
				d.stepsPos[0] = mi.mapX;
				d.stepsPos[1] = mi.mapY;
			}
		}
	}

	public void task()
	{
		if (type == T_PLAYER)
		{
			// equip runs before the stop check, so the equipment stays current even while Dangeon
			// is stopped.
			equip();
			// walkEnd runs once, on the first task after Dangeon clears d.scroll.
			if (on_scroll && !d.scroll)
			{
				on_scroll = false;
				walkEnd();
			}
			if (d.stop)
			{
				return;
			}
			if (action_c > 0)
			{
				action_c -= Etc.getFrameIncrement();
			}
			addAG();
			return;
		}

		if (d.stop)
		{
			return;
		}
		if (on_scroll)
		{
			walkC += walkSpeed * Etc.getFrameIncrementF();
			// At walkSpeed 4, a step ends after 8 frame units.
			if (walkC >= 32)
			{
				on_scroll = false;
			}
			return;
		}
		MapChara p = gd.p;
		int dx = p.mapX - mapX;
		int dy = p.mapY - mapY;
		// Within 4 cells the enemy notices and beyond 7 it forgets; between those it keeps its
		// current state.
		if (tCw.abs(dx) <= 4 && tCw.abs(dy) <= 4)
		{
			setEncount(true);
		}
		else if (tCw.abs(dx) > 7 || tCw.abs(dy) > 7)
		{
			setEncount(false);
		}
		addAG();
		move_c -= Etc.getFrameIncrement();
		if (!encount)
		{
			if (move_c <= 0 && e_move)
			{
				walk(tCw.random(4));
				move_c = 40 + tCw.random(40);
			}
			return;
		}
		//プレイヤーの方を向く
		int m;
		// The enemy faces along the larger distance, with ties going horizontal; for example dx
		// -3, dy 2 gives 1.
		if (tCw.abs(dx) >= tCw.abs(dy))
		{
			m = dx > 0 ? 3 : 1;
		}
		else
		{
			m = dy > 0 ? 0 : 2;
		}
		muki = m;
		if (ac >= 100)
		{
			// The enemy uses plain attack when it has only attack or when its SP is below the cost
			// of skill[1].
			if (skill.Length == 1 || sp < l.getSkill(skill[1], 4))
			{
				skillID = 1;
			}
			else
			{
				skillID = skill[tCw.random(skill.Length)];
			}
			// If the player is not in range, the gauge stays full and the enemy keeps walking
			// toward it.
			if (d.isTarget(this))
			{
				ac = 0;
				acNum = 0;
				d.buttleStart(index);
				// SP is paid only when the battle actually stopped Dangeon.
				if (skillID >= 10 && d.stop)
				{
					useSp();
				}
				return;
			}
		}
		if (move_c <= 0 && e_move)
		{
			// When the direct step is blocked, the enemy tries the other axis toward the player;
			// chasing repeats every 20 frame units, faster than the 40 or more used when
			// wandering.
			if (!walk(m))
			{
				if (m == 0 || m == 2)
				{
					walk(dx > 0 ? 3 : 1);
				}
				else
				{
					walk(dy > 0 ? 0 : 2);
				}
			}
			move_c = 20;
		}
	}

	//画面上の位置
	private int getScreenX()
	{
		if (type == T_PLAYER)
		{
			return 104;
		}
		// Five cells from the camera gives -56+160 = 104, the player's fixed position; the scroll
		// offset slides the whole field.
		int x = -56 + 32 * (mapX - d.cameraX) + (int)d.scrollX;
		if (on_scroll)
		{
			// During a step the sprite is pulled back by the distance still left, so it glides in
			// from the old cell.
			x -= mukiX[muki] * (32 - (int)walkC);
		}
		return x;
	}

	private int getScreenY()
	{
		if (type == T_PLAYER)
		{
			return 104;
		}
		int y = -56 + 32 * (mapY - d.cameraY) + (int)d.scrollY;
		if (on_scroll)
		{
			y -= mukiY[muki] * (32 - (int)walkC);
		}
		return y;
	}

	//攻撃は前に踏み込み、魔法は跳ねる
	private int getActionOffset()
	{
		if (action_c <= 0)
		{
			return 0;
		}
		int n = action_c;
		// action_c counts down from 10, and the offset rises then falls; action_c 8 gives 2*2 = 4
		// px and action_c 5 gives the peak of 10 px.
		if (n > 5) n = 10 - n;
		if (n < 0) n = 0;
		return n * 2;
	}

	public int[] getScreenC()
	{
		int[] a = { getScreenX() + 16, getScreenY() + 16 };
		return a;
	}

	public int getScreenXC()
	{
		return getScreenX() + 16;
	}

	public int getScreenYB()
	{
		return getScreenY() + 32;
	}

	public void draw()
	{
		int x = getScreenX();
		int y = getScreenY();
		if (action == 1)
		{
			x += mukiX[muki] * getActionOffset();
			y += mukiY[muki] * getActionOffset();
		}
		else
		{
			y -= getActionOffset();
		}
		int[] anime = { 1, 0, 1, 2 };
		int c = 1;
		if (on_scroll)
		{
			float w = walkC;
			if (type == T_PLAYER)
			{
				w = tCw.abs((int)d.scrollX) + tCw.abs((int)d.scrollY);
			}
			// The walking frame changes every 8 px in the sequence 1,0,1,2; the player measures
			// distance by the field scroll instead.
			c = anime[(int)(w / 8) % 4];
		}
		tDd.drawImage(g, img, x, y, 32 * c, 32 * muki, 32, 32);

		if (type == T_ENEMY)
		{
			tDd.drawImage(g, img_hpbar, x + 2, y - 4);
			tDd.setColor(g, 255, 0, 0);
			// The red bar is scaled to 26 px: hp 15 of 30 draws 13.
			tDd.fillRect(g, x + 3, y - 3, 26 * hp / hpMax, 1);
			tDd.setColor(g, 255, 255, 0);
			tDd.fillRect(g, x + 3, y - 1, 26 * ac / 100, 1);
			tDd.drawImage(g, img_lv, x, y + 25);
			tDd.drawImageNum(g, img_num, lv, x + img_lv.getWidth(), y + 25);
		}

		if (hukidashi_c > 0)
		{
			int s = img_hukidashi.getHeight();
			// Bubble frames are squares the size of the image height, and column kind-1 is chosen.
			tDd.drawImage(g, img_hukidashi, x + 16, y - s, s * (hukidashi_kind - 1), 0, s, s);
			hukidashi_c--;
		}
	}
}
