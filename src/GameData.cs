/*
 * The whole state of one game: the tables (Library), the player, the bag and the warehouse, gold,
 * medals and score, the floors reached, the books, the story flags and the settings that screens
 * share. The canvas makes a fresh one at start and for a new game; continue makes one and loads
 * the save. save writes every public number, flag and array of this object and of the player
 * (items as id and level) as JSON to gamedata.dat in the save folder, and load reads it back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using EvteDor;

/// <summary>
/// Each stored Item's bag and index must match the slot that holds it, because removeItem and
/// moveItem find the slot through them. put keeps this true on insert, and load restores it.
/// </summary>
public class GameData
{
	public Library l;
	public MapChara p;

	// タイトルで選んだもの
	public bool hajimekara, tudukikara;
	// セーブデータがあれば1
	public int saveari;

	// 鞄と倉庫（nullは空き。Item.bagは0が鞄、1が倉庫、Item.indexが位置）
	public int itemMax = 30, sokoMax = 100;
	/// <summary>
	/// The arrays start at itemMax and sokoMax in length. If a max is raised later, put grows the
	/// array on the next insert.
	/// </summary>
	public Item[] item;
	public Item[] soko;
	// ダンジョンのメニューで使う道具
	public Item useItem;

	/// <summary>
	/// gold and score are capped at 99999999, while medal only copies the MyMedal count.
	/// </summary>
	public int gold, medal, score;

	// 階層
	public int dangeonF = 1;
	/// <summary>
	/// fMax tracks the deepest floor reached from 1 to 200, and fMax2 tracks floors 201 to 300;
	/// nextF raises both.
	/// </summary>
	public int fMax = 1, fMax2 = 201;
	public int selectF = 1, selectF2 = 201;
	// 追加ダンジョン(201F～)が開いたら1。addDangeon200は101Fが出たら1、知らせたら2
	public int addDangeon, addDangeon200;
	// 1ならLv上限999
	public int limit;
	// 100層ごとの攻略
	public int[] clear = new int[3];
	public bool[] clearInfo = new bool[3];
	public bool gameover;
	public bool homeToDangeon;

	// ダンジョンの中
	public int encount;
	public bool encountBgm;
	public int lamp;
	public int poison, poisonP;

	public int config_speed;
	// 錬金に使える道具の数。alchemyUpは知らせる数
	public int alchemyNum = 3, alchemyUp;
	public int[] swapBuyNum = new int[20];

	// 図鑑 [i][0]ID [i][1]数。C[0]見つけた数 C[1]全部の数（通常）、C[2] C[3]（追加・特殊）
	public int[][] bookItem, bookEnemy, bookAlchemy;
	/// <summary>
	/// Counter slots are: 0 found and 1 total for the normal half, 2 found and 3 total for the
	/// extra half. The constructor fills slots 1 and 3; got, upBookAlchemy and upBookEnemy fill
	/// slots 0 and 2.
	/// </summary>
	public int[] bookItemC = new int[4], bookEnemyC = new int[4], bookAlchemyC = new int[4];
	public int bookItemComp, bookEnemyComp, bookAlchemyComp, bookAllComp;

	// 調達したい道具のID（0は空き）
	public int[] supply = new int[10];

	// ストーリー
	public int storyID;
	public bool storyToDangeon;
	public int storyComp_op;
	public int[] storyComp_ops = new int[3];
	public int[] storyComp_steps = new int[30];
	public int[] storyComp_tu = new int[4];

	/// <summary>
	/// These lists are private, so toSave skips them. They gather items between calls of
	/// checkFirstItem and checkSupplyComp.
	/// </summary>
	private Vector firstItem = new Vector();
	private Vector supplyComp = new Vector();

	private MyWork w = new MyWork();
	private tips_CLDC1_work tCw = new tips_CLDC1_work();
	private string path = "gamedata.dat";

	public GameData(MySound so)
	{
		l = new Library();
		item = new Item[itemMax];
		soko = new Item[sokoMax];

		bookItem = makeBook(l.item);
		bookEnemy = makeBook(l.enemy);
		// The alchemy book has one row per item, so any item id can be looked up in it.
		bookAlchemy = makeBook(l.item);
		for (int i = 0; i < l.item.Length; i++)
		{
			bookItemC[isExtraItem(l.item[i]) ? 3 : 1]++;
			// Only items whose column 12 parses above zero count toward the alchemy totals.
			// upBookAlchemy applies the same test to the found counts.
			if (tCw.parse(l.item[i][12]) > 0)
			{
				bookAlchemyC[isExtraAlchemy(l.item[i]) ? 3 : 1]++;
			}
		}
		for (int i = 0; i < l.enemy.Length; i++)
		{
			bookEnemyC[isExtraEnemy(l.enemy[i]) ? 3 : 1]++;
		}

		p = new MapChara(null, this, null);
		p.makeP();
		p.setIndex(1);

		// saveari becomes 1 only if the save file already exists. Otherwise it keeps its default
		// of 0.
		if (w.isDFileMobile(My.GameData.getSaveFolderPath() + path))
		{
			saveari = 1;
		}
	}

	/// <summary>
	/// Each row is {id parsed from column 0, count 0}. getBook returns the row itself, so
	/// incrementing b[1] updates the book.
	/// </summary>
	private int[][] makeBook(string[][] table)
	{
		int[][] book = new int[table.Length][];
		for (int i = 0; i < table.Length; i++)
		{
			book[i] = new int[] { tCw.parse(table[i][0]), 0 };
		}
		return book;
	}

	// 追加ダンジョンの道具・魔物、特殊錬金は図鑑の後ろ半分
	private bool isExtraItem(string[] it)
	{
		return tCw.parse(it[4]) == 1;
	}
	private bool isExtraAlchemy(string[] it)
	{
		return tCw.parse(it[17]) == 1;
	}
	private bool isExtraEnemy(string[] e)
	{
		// Enemies whose column 5 parses above 200 count in the extra half.
		return tCw.parse(e[5]) > 200;
	}

	//お金・メダル・スコア------------------
	public void addGold(int x)
	{
		gold += x;
		if (gold > 99999999) gold = 99999999;
	}

	// メダルは財布(MyMedal)と同じ数にする
	public void addMedal(int x)
	{
		// medal is read back from the wallet after adding, so it always matches MyMedal, not the
		// old medal plus x.
		MyMedal m = new MyMedal();
		m.add(x);
		medal = m.getNum();
	}

	public void addScore(int x)
	{
		score += x;
		if (score > 99999999) score = 99999999;
	}

	//道具--------------------------------
	// 鞄に入れる。いっぱいならfalse
	public bool addItem(Item it)
	{
		// got runs only on success, so a full bag records nothing in the book or supply list.
		if (!put(ref item, itemMax, it, 0))
		{
			return false;
		}
		got(it);
		return true;
	}

	// 倉庫に入れる。倉庫がいっぱいなら鞄に
	public bool addSoko2(Item it)
	{
		// The warehouse is tried first and the bag second. The call fails only when both are full;
		// for example, a full warehouse with 29 of 30 bag slots used still succeeds into the bag.
		if (!put(ref soko, sokoMax, it, 1) && !put(ref item, itemMax, it, 0))
		{
			return false;
		}
		got(it);
		return true;
	}

	// 鞄と倉庫の間で移す（図鑑には数えない）。入らなければfalse
	public bool moveItem(Item it)
	{
		// The source array and slot are read before put, because put overwrites it.bag and the
		// index.
		Item[] from = it.bag == 0 ? item : soko;
		int i = it.index;
		if (!(it.bag == 0 ? put(ref soko, sokoMax, it, 1) : put(ref item, itemMax, it, 0)))
		{
			return false;
		}
		from[i] = null;
		return true;
	}

	// 交換屋で鞄や倉庫が広がったら配列も広げる
	private bool put(ref Item[] a, int max, Item it, int bag)
	{
		// Array.Resize keeps the existing slots and appends null ones. For example, if itemMax
		// goes from 30 to 40, the bag grows to 40 slots here.
		if (a.Length < max)
		{
			Array.Resize(ref a, max);
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] == null)
			{
				a[i] = it;
				it.bag = bag;
				// Recording bag and index here lets removeItem and moveItem clear this exact slot
				// later.
				it.setIndex(i);
				return true;
			}
		}
		return false;
	}

	// 入手：図鑑に記録し、初めてなら知らせる。調達したい道具なら調達完了
	private void got(Item it)
	{
		int[] b = getBook(bookItem, it.id);
		// A count of 0 means this item is obtained for the first time. The found counter rises and
		// the item is queued for checkFirstItem.
		if (b[1] == 0)
		{
			bookItemC[isExtraItem(l.getItemData(it.id)) ? 2 : 0]++;
			firstItem.addElement(it);
		}
		b[1]++;
		// Only the first matching supply slot is cleared. A second slot holding the same id waits
		// for another pickup.
		for (int i = 0; i < supply.Length; i++)
		{
			if (supply[i] == it.id)
			{
				supply[i] = 0;
				supplyComp.addElement(it);
				break;
			}
		}
	}

	private int[] getBook(int[][] book, int id)
	{
		for (int i = 0; i < book.Length; i++)
		{
			if (book[i][0] == id)
			{
				return book[i];
			}
		}
		return null;
	}

	public void removeItem(Item it)
	{
		if (it.bag == 0)
		{
			item[it.index] = null;
		}
		else
		{
			soko[it.index] = null;
		}
	}

	public void removeItemBag(Item it)
	{
		item[it.index] = null;
	}

	public void removeAllBag()
	{
		for (int i = 0; i < item.Length; i++)
		{
			item[i] = null;
		}
	}

	// 鞄か倉庫に1つ入るか
	public bool isHaveItem()
	{
		return isHaveItem(1);
	}

	// 鞄と倉庫にn個入るか
	public bool isHaveItem(int n)
	{
		// Free space sums both stores against their maxima. For example, with 28 of 30 bag slots
		// and 100 of 100 warehouse slots used, 2 are free, so isHaveItem(3) is false.
		return itemMax - count(item) + sokoMax - count(soko) >= n;
	}

	private int count(Item[] a)
	{
		int n = 0;
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] != null) n++;
		}
		return n;
	}

	// 持っている中で一番Lvの低いもの
	public Item getItemSmall(int id)
	{
		Item small = null;
		foreach (Item[] a in new Item[][] { item, soko })
		{
			for (int i = 0; i < a.Length; i++)
			{
				// The strict less-than keeps the first item found at the lowest Lv. The bag is
				// searched before the warehouse, so the bag wins a tie.
				if (a[i] != null && a[i].id == id && (small == null || a[i].lv < small.lv))
				{
					small = a[i];
				}
			}
		}
		return small;
	}

	public int getHaveItemNum(int id)
	{
		int n = 0;
		foreach (Item[] a in new Item[][] { item, soko })
		{
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i] != null && a[i].id == id) n++;
			}
		}
		return n;
	}

	// 鞄の鍵（小分類0）で、Lvがlv以上の一番低いもの
	public Item haveKey(int lv)
	{
		return haveKeyItem(0, lv);
	}

	// 鞄のオーブ（小分類1）で、Lvがlv以上の一番低いもの
	public Item haveOrb(int lv)
	{
		return haveKeyItem(1, lv);
	}

	private Item haveKeyItem(int group2, int lv)
	{
		Item key = null;
		for (int i = 0; i < item.Length; i++)
		{
			Item it = item[i];
			// Only the bag is searched. For example, with keys at Lv 2, 5 and 7, haveKey(4)
			// returns the Lv 5 key.
			if (it != null && it.group == Item.G_KEY && it.group2 == group2 && it.lv >= lv
				&& (key == null || it.lv < key.lv))
			{
				key = it;
			}
		}
		return key;
	}

	//階層--------------------------------
	// 次の階へ。最深階を更新し、101Fが初めて開いたら知らせと錬金の数を1つ増やす
	public void nextF()
	{
		dangeonF++;
		// fMax only rises, so the 101 branch fires once per game. alchemyUp records the new count
		// for the notice.
		if (dangeonF <= 200 && dangeonF > fMax)
		{
			fMax = dangeonF;
			if (fMax == 101)
			{
				addDangeon200 = 1;
				alchemyNum++;
				alchemyUp = alchemyNum;
			}
		}
		else if (dangeonF > 200 && dangeonF <= 300 && dangeonF > fMax2)
		{
			fMax2 = dangeonF;
		}
	}

	// 階の強さ（Lv）
	public int getLvF(int f)
	{
		return l.getExp(f, 1);
	}

	// 階で見つかる道具のLv：10階ごとに1つ上がる
	public int getItemLvF(int f)
	{
		// Floors 1 to 10 give Lv 1, floor 11 gives Lv 2, and floor 25 gives Lv 3.
		return (f - 1) / 10 + 1;
	}

	// 盗んだ道具のLv：階のLvから0～x-1下がる
	public int getItemLvF(int f, int x)
	{
		// For example, on floor 25 the base is 3. Subtracting 2 gives 1, and subtracting 3 gives
		// 0, which is raised to 1.
		int lv = getItemLvF(f) - tCw.random(x);
		if (lv < 1)
		{
			lv = 1;
		}
		return lv;
	}

	//図鑑--------------------------------
	public int getBookItem(int id, int col)
	{
		// col 0 is the id and col 1 is the count.
		return getBook(bookItem, id)[col];
	}

	public int getBookAlchemy(int id, int col)
	{
		return getBook(bookAlchemy, id)[col];
	}

	// 錬金でできた数を足す。初めてのレシピなら錬金図鑑の数も
	public void upBookAlchemy(int id)
	{
		int[] b = getBook(bookAlchemy, id);
		string[] it = l.getItemData(id);
		if (b[1] == 0 && tCw.parse(it[12]) > 0)
		{
			bookAlchemyC[isExtraAlchemy(it) ? 2 : 0]++;
		}
		b[1]++;
	}

	// 倒した魔物を魔物図鑑に
	public void upBookEnemy(int id)
	{
		int[] b = getBook(bookEnemy, id);
		if (b[1] == 0)
		{
			bookEnemyC[isExtraEnemy(l.getEnemyData(id)) ? 2 : 0]++;
		}
		b[1]++;
	}

	// 前に呼ばれてから初めて入手した道具。なければnull
	public Item[] checkFirstItem()
	{
		return take(firstItem);
	}

	// 前に呼ばれてから調達が済んだ道具。なければnull
	public Item[] checkSupplyComp()
	{
		return take(supplyComp);
	}

	/// <summary>
	/// The queue is copied and then emptied, so each item is reported once. An empty queue gives
	/// null, not an empty array.
	/// </summary>
	private Item[] take(Vector v)
	{
		if (v.size() == 0)
		{
			return null;
		}
		Item[] a = new Item[v.size()];
		for (int i = 0; i < a.Length; i++)
		{
			a[i] = (Item)v.elementAt(i);
		}
		v.removeAllElements();
		return a;
	}

	//セーブ・ロード----------------------
	public void save()
	{
		// Ranking data is refreshed before the write. The player goes in as its own dictionary
		// under "p", because toSave skips MapChara fields. The system data is saved right after.
		RankingSendData.getRankingSendData().up(this);
		saveari = 1;
		Dictionary<string, object> d = toSave(this);
		d["p"] = toSave(p);
		w.saveDmobile(My.GameData.getSaveFolderPath() + path, LitJson.JsonMapper.ToJson(d));
		saveSysData();
	}

	// 図鑑コンプの印を残す
	public void saveSub2()
	{
		save();
	}

	// 設定・ランキングなど(My.GameData.sd)
	public void saveSysData()
	{
		GameObject.Find("GameData").GetComponent<My.GameData>().save();
	}

	// メダルは財布から
	public void load()
	{
		// Only keys present in the file are assigned, so a field the file lacks keeps the value
		// the constructor gave it.
		LitJson.JsonData d = LitJson.JsonMapper.ToObject(w.loadDmobile(My.GameData.getSaveFolderPath() + path));
		fromSave(this, d);
		fromSave(p, d["p"]);
		// Saved items hold only id and Lv, so their indexes are rebuilt from their positions, and
		// warehouse items get bag 1 explicitly.
		for (int i = 0; i < item.Length; i++)
		{
			if (item[i] != null) item[i].setIndex(i);
		}
		for (int i = 0; i < soko.Length; i++)
		{
			if (soko[i] == null) continue;
			soko[i].bag = 1;
			soko[i].setIndex(i);
		}
		// The medal count comes from the wallet, not the file, and a negative value is raised to
		// 0.
		medal = new MyMedal().getNum();
		if (medal < 0)
		{
			medal = 0;
		}
	}

	// 公開フィールドのうち数・フラグ・文字列とその配列。道具は{ID,Lv}
	private Dictionary<string, object> toSave(object o)
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		// Only public instance fields are read, so private state such as the pending lists is
		// never written.
		foreach (FieldInfo fi in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			object v = fi.GetValue(o);
			if (fi.FieldType == typeof(Item))
			{
				v = toSave((Item)v);
			}
			else if (fi.FieldType == typeof(Item[]))
			{
				// An empty slot becomes null inside the int[][] and comes back as null on load.
				v = Array.ConvertAll((Item[])v, toSave);
			}
			else if (saveType(fi.FieldType) == null)
			{
				continue;
			}
			d[fi.Name] = v;
		}
		return d;
	}

	private int[] toSave(Item it)
	{
		if (it == null)
		{
			return null;
		}
		return new int[] { it.id, it.lv };
	}

	private void fromSave(object o, LitJson.JsonData d)
	{
		foreach (string name in d.Keys)
		{
			// Keys come from toSave's field names, so each key names a field of the same type.
			FieldInfo fi = o.GetType().GetField(name);
			Type t = saveType(fi.FieldType);
			if (t == null)
			{
				continue;
			}
			object v;
			// Scalars are cast directly. Arrays round-trip through JSON text into the type chosen
			// by saveType, and a JSON null stays null.
			if (t == typeof(int)) v = (int)d[name];
			else if (t == typeof(bool)) v = (bool)d[name];
			else if (t == typeof(string)) v = (string)d[name];
			else v = d[name] == null ? null : LitJson.JsonMapper.ToObject(d[name].ToJson(), t);
			if (fi.FieldType == typeof(Item))
			{
				v = fromSave((int[])v);
			}
			else if (fi.FieldType == typeof(Item[]))
			{
				v = Array.ConvertAll((int[][])v, fromSave);
			}
			fi.SetValue(o, v);
		}
	}

	private Item fromSave(int[] a)
	{
		if (a == null)
		{
			return null;
		}
		return new Item(this, a[0], a[1]);
	}

	// 保存する型（道具は数の配列で）。保存しないものはnull
	private Type saveType(Type t)
	{
		// The same mapping serves both directions: Item is stored as int[] and Item[] as int[][].
		// Any other type returns null and is skipped.
		if (t == typeof(Item)) return typeof(int[]);
		if (t == typeof(Item[])) return typeof(int[][]);
		if (t == typeof(int) || t == typeof(bool) || t == typeof(string)
			|| t == typeof(int[]) || t == typeof(bool[]) || t == typeof(int[][]))
		{
			return t;
		}
		return null;
	}
}
