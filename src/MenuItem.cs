/*
 * The bag and the warehouse, laid out and keyed like MenuBookItem: tab buttons (select_area 0) and
 * a paged two-column list of 22 entries (select_area 1) with a detail pane for the highlighted
 * item. In the dungeon (no mode) only the bag is listed, and Select on a usable item sets
 * gd.useItem and takes it out of the bag, so Menu closes and Dangeon applies it. At home (HOME)
 * the bag and the warehouse are listed, and Select opens a command window that moves the item to
 * the other side or sells it. For alchemy both are listed, the items already chosen are drawn
 * grey, and Select ends with the pick that getSozai returns. Callers keep calling exe until isEnd
 * returns true.
 */
public class MenuItem : HomeSubBase{
	tips_Doja5_draw tDd=new tips_Doja5_draw();	
	tips_Doja3_work tDw=new tips_Doja3_work();
	tips_CLDC1_work tCw=new tips_CLDC1_work();

	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Keys k;
	Library l;
	
	//0:ダンジョン 1:ホーム 2:錬金の素材選択
	public static int HOME=1;
	int mode;
	Vector chosen;
	Item sozai;
	
	Image[] img;
	Image[] img2;
	int select_area;
	int select_sort;	//0:鞄 1:倉庫
	int select_item;
	int[] page=new int[2];
	
	bool on=true;
	
	//コマンド（移す・売る）
	bool on_command;
	int select_command;
	Item command_item;
	
	//知らせ
	bool mes_on;
	float mes_time;
	string mes_s="";
	
	public MenuItem(Graphics g,EvteDor.MySound s,GameData gd,Keys k){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		init();
	}
	
	public MenuItem(Graphics g,EvteDor.MySound s,GameData gd,Keys k,int mode){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		this.mode=mode;
		init();
	}
	
	public MenuItem(Graphics g,EvteDor.MySound s,GameData gd,Keys k,bool alchemy,Vector chosen){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		if(alchemy)mode=2;
		this.chosen=chosen;
		init();
	}
	
	public Item getSozai(){
		return sozai;
	}
	
	void init(){
		img=MenuList.loadImage();
		string[] img_s={
			"item/menu_item_icon_base",	//0
			"item/menu_item_icon_base_select",	//1
			"gold"	//2
		};
		img2=new Image[img_s.Length];
		for(int i=0;i<img_s.Length;i++){
			img2[i]=tDd.load_image("img/dangeon/menu/"+img_s[i]+".gif");
		}
		
		string softL="戻る";
		if(mode==2){
			softL="ｷｬﾝｾﾙ";
		}
		tDw.setSoftLabel(commonCanvas.frame,softL,"");
	}
	
	public void exe(){
		if(!on){
			return;
		}
		key();
		draw();
		
		tCw.sleepWait(0);
	}
	
	void end(){
		tDw.setSoftLabel(commonCanvas.frame,"閉じる","");
		on=false;
	}
	
	public bool isEnd(){
		return !on;
	}
	
	/// <summary>
	/// Sells a held item (bag or warehouse): it is removed and its price, item column 8, is added
	/// to the gold. Returns the price.
	/// </summary>
	public static int sellBag(GameData gd,Library l,Item item){
		int gold=l.getItem(item,8);
		gd.removeItem(item);
		gd.addGold(gold);
		return gold;
	}
	
	//今のタブの道具（空きを詰める）
	Item[] getList(){
		Item[] a=gd.item;
		if(select_sort==1)a=gd.soko;
		Vector v=new Vector();
		for(int i=0;i<a.Length;i++){
			if(a[i]!=null)v.addElement(a[i]);
		}
		Item[] list=new Item[v.size()];
		for(int i=0;i<list.Length;i++){
			list[i]=(Item)v.elementAt(i);
		}
		return list;
	}
	
	//錬金で選んである道具か（HomeAlと同じく位置で見分ける）
	bool isChosen(Item item){
		if(chosen==null)return false;
		for(int i=0;i<chosen.size();i++){
			Item c=(Item)chosen.elementAt(i);
			if(c.index==item.index && c.bag==item.bag)return true;
		}
		return false;
	}
	
	void key(){
		if(on_command){
			keyCommand();
			return;
		}
		
		if(k.SOFT1() || k.num1()){
			end();
			return;
		}
		
		Item[] list=getList();
		
		if(k.Select()){
			int i=select_item+page[select_sort]*22;
			if(select_area==1 && i<list.Length){
				s.se(0);
				select(list[i]);
			}
		}
		else if(select_area==1){
			if((select_item==0 || select_item==11) && k.Up()){
				s.se(2);
				select_area=0;
				select_item=0;
			}
			else{
				MenuList.key(k,s,ref select_item,ref page[select_sort],MenuList.getPageMax(list.Length));
			}
		}
		else if(k.Left() || k.Right()){
			s.se(2);
			//ダンジョンでは鞄だけ
			if(mode!=0)select_sort=1-select_sort;
		}
		else if(k.Down()){
			s.se(2);
			select_area=1;
		}
	}
	
	//道具を選んだ
	void select(Item item){
		if(mode==0){
			//ダンジョンでは道具だけ使える
			if(item.group==Item.G_ITEM){
				gd.useItem=item;
				gd.removeItem(item);
				end();
			}
			else{
				mes("ここでは使えない！");
			}
		}
		else if(mode==HOME){
			on_command=true;
			select_command=0;
			command_item=item;
		}
		else{
			sozai=item;
			end();
		}
	}
	
	void keyCommand(){
		if(k.SOFT1() || k.num1()){
			s.se(1);
			on_command=false;
		}
		else if(k.Up() || k.Down()){
			s.se(2);
			select_command=1-select_command;
		}
		else if(k.Select()){
			on_command=false;
			string name=l.getItemS(command_item,1);
			if(select_command==0){
				s.se(0);
				if(!gd.moveItem(command_item)){
					mes((command_item.bag==0 ? "倉庫" : "鞄")+"がいっぱいだ！");
				}
				else if(command_item.bag==0){
					mes(name+"を鞄に入れた！");
				}
				else{
					mes(name+"を倉庫に預けた！");
				}
			}
			else{
				s.se(3);
				mes(name+"を売った！"+sellBag(gd,l,command_item)+"ゴールド入手！");
			}
			page[select_sort]=System.Math.Min(page[select_sort],MenuList.getPageMax(getList().Length)-1);
		}
	}
	
	//描画
    public void draw() {
        Item[] list=getList();
        
        int max=gd.itemMax;
        if(select_sort==1)max=gd.sokoMax;
        MenuList.draw(g,img,"道具",list.Length,max,page[select_sort],MenuList.getPageMax(list.Length),select_area==1 ? select_item : -1);
        
        //---鞄・倉庫ボタン
        string[] sort_s={"鞄","倉庫"};
        int x;
        int y=22;
        for(int i=0;i<2;i++){
            if(mode==0 && i==1)break;
            x=3+(1+img2[0].getWidth())*i;
            if(select_sort==i){
                tDd.drawImage(g,img2[1],x,y);
            }
            else{
                tDd.drawImage(g,img2[0],x,y);
            }
            tDd.setColor(g,255,255,255);
            tDd.drawString(g,sort_s[i],x+(img2[0].getWidth()-12*sort_s[i].Length)/2,y+(img2[0].getHeight()+12)/2);
        }
        
        //道具リスト 錬金で選んだものは灰色
        for(int i=0;i<22;i++){
            int j=i+page[select_sort]*22;
            if(j>=list.Length)break;
            tDd.setColor(g,255,255,255);
            if(isChosen(list[j])){
                tDd.setColor(g,170,170,170);
            }
            tDd.drawString(g,l.getItemS(list[j],1)+"Lv"+list[j].lv,9+111*(i/11),60+12*(i%11));
        }
        
        //詳細
        int n=select_item+page[select_sort]*22;
        if(select_area==1 && n<list.Length){
            Item item=list[n];
            string name=l.getItemS(item,1)+"Lv"+item.lv;
            if(item.group==Item.G_EQUIP){
                name=Item.S_EQUIP[item.group2]+"+"+item.getP()+" "+name;
            }
            string[] setumei={l.getItemS(item,2),""};
            if(setumei[0].Length>19){
                setumei[1]=setumei[0].Substring(19);
                setumei[0]=setumei[0].Substring(0,19);
            }
            x=7;
            y=197;
            tDd.setColor(g,255,255,255);
            tDd.drawString(g,name,x,y);
            tDd.drawString(g,setumei[0],x,y+12);
            tDd.drawString(g,setumei[1],x,y+24);
            tDd.drawString(g,"売値",x,y+36);
            tDd.drawImage(g,img2[2],x+30,y+36-12+4);
            tDd.drawImageNumSpace(g,img[5],l.getItem(item,8),x+30+12,y+36-12+4,7);
        }
        
        //コマンド
        if(on_command){
            string[] command_s={"倉庫へ預ける","売る"};
            if(command_item.bag==1)command_s[0]="鞄に入れる";
            tDd.setColor(g,61,63,66);
            tDd.fillRect(g,140,120,90,30);
            tDd.setColor(g,83,128,255);
            tDd.fillRect(g,142,122+13*select_command,86,13);
            tDd.setColor(g,255,255,255);
            for(int i=0;i<2;i++){
                tDd.drawString(g,command_s[i],146,134+13*i);
            }
        }
        
        drawMes();
        tDd.unlock(g);
    }
	
	/// <summary>
	/// The notice is shown for 2 seconds, as MenuBookItem's auto-sell notice.
	/// </summary>
	void mes(string str){
		mes_on=true;
		mes_time=2f;
		mes_s=str;
	}
	
	void drawMes(){
		if(!mes_on)return;
		
		int length=6*tCw.length2(mes_s);
        int x=240-length-10;
        int y=165;
        
        tDd.setColor(g,61,63,66);
        tDd.fillRect(g,x,y,length+6,15);
        
        tDd.setColor(g,255,255,255);
        tDd.drawString(g,mes_s,x+3,y+2+12);
        
        mes_time-=UnityEngine.Time.deltaTime;
        if(mes_time<=0){
        	mes_on=false;
        }
    }
}
