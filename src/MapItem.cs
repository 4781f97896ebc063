/// <summary>
/// Holds one object lying on the dungeon map (an item, steps or an orb), told apart by type, which
/// stays 0 (matching T_ITEM as declared without a value) unless makeSteps or makeOrb sets 1 or 2. A
/// make method stores the image and the state that draw reads to pick a 32x32 cell: column
/// img_index for items, stepsLv for steps, and orbLv-1 with row 1 once setOrb lights it, so a lit
/// level-2 orb reads from (32,32). The list form of makeItem tries up to 30 random picks before
/// falling back to new Item(gd,1,1). setIndex must come before setPos, which writes index into
/// d.itemMap at the position.
/// </summary>
public class MapItem
{
    private Graphics g;
    private GameData gd;
    private Dangeon d;
    private Library l;
	private Image img;

	public int type ;
	public static int T_ITEM;
    private int index;

	public int mapX ;
	public int mapY ;

	public Item item ;
    private int img_index;

	// steps
	public int stepsLv;//stepsのレベル

	// orb
	public int orbLv;//orbのレベル
	public bool orbOn;//orb点灯？


	//map用
    private tips_Doja5_draw tDd = new tips_Doja5_draw();
    private tips_Doja3_work tDw = new tips_Doja3_work();
    private tips_CLDC1_work tCw = new tips_CLDC1_work();
    private tips_CLDC1_240 tC2 = new tips_CLDC1_240();

	public MapItem(Graphics g,GameData gd,Dangeon d)
	{
		this.g = g;
		this.gd = gd;
		this.d = d;
		this.l = gd.l;
	}
	public static int T_STEPS = 1;
	public static int T_ORB = 2;

	public void draw(int x,int y)
	{
		if(type == T_ITEM) {
			tDd.drawImage(g,img,x,y,0+32*img_index,0,32,32);
		}
		else if(type == T_STEPS) {
			tDd.drawImage(g,img,x,y,0+32*stepsLv,0,32,32);
		}
		else if(type == T_ORB) {
			int ox = 0;
			if(orbOn)ox = 1;
			tDd.drawImage(g,img,x,y,0+32*(orbLv-1),0+ox*32,32,32);
		}
		
	}

	public void makeItem(Item []list,Image img)
	{
		this.img = img;
		
		for(int a=0; a<30; a++) {
			int id = tCw.random(list.Length);
            if (l.getItem(list[id], 10) != Item.G_ALCHEMY || tCw.kakuritu(10))
            {
                item = list[id];
                break;
            }
		}
		if(item == null) item = new Item(gd,1,1);

		if(item.group == Item.G_EQUIP) {
			img_index = item.group2;
		}
		else if(item.group == Item.G_ITEM) {
			if(item.group2 == 0) img_index = 4;
			else if(item.group2 == 1) img_index = 5;
			else if(item.group2 == 6) img_index = 6;
		}
		else if(item.group == Item.G_ALCHEMY) {
			img_index = 7;
		}
	}
	public void makeItem(int id,Image img)
	{
		this.img = img;
		item = new Item(gd,id,1);
		int lv = l.getItem(item,5);
		if(lv < gd.dangeonF ) item.lv = gd.getItemLvF(gd.dangeonF) - gd.getItemLvF(lv);
		if(item.lv == 0) item.lv = 1;

		if(item.group == Item.G_EQUIP) {
			img_index = item.group2;
		}
		else if(item.group == Item.G_ITEM) {
			if(item.group2 == 0) img_index = 4;
			else if(item.group2 == 1) img_index = 5;
			else if(item.group2 == 6) img_index = 6;
		}
		else if(item.group == Item.G_ALCHEMY) {
			img_index = 7;
		}
	}
	public void makeSteps(Image img,int lv)
	{
		this.img = img;
		type = T_STEPS;
		stepsLv = lv;
		
	}

	public void makeOrb(Image img,int lv,int slv)
	{
		this.img = img;
		type = T_ORB;
		orbLv = lv;
		stepsLv = slv;
	}

	public void unLock() {
		stepsLv = 0;
	}

	public void setOrb() {
		orbOn = true;
	}

	public void setPos(int []x) {
		mapX = x[0];
		mapY = x[1];
		d.itemMap[x[0]][x[1]] = index;
	}
	public void setPos(int x,int y) {
		setPos(new int[] {x,y});
	}

	public void setIndex(int x) {
		index = x;
	}

}
