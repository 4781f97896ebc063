/*
 * The alchemy book, laid out like the item book: a paged two-column list of 22 entries over the
 * item rows that have materials (column 12 onward), in library order. A recipe not yet made shows
 * question marks; a made one shows its name, and the detail pane lists its materials and how many
 * times it was made. In mode 1 Select on a made recipe stores it for getSelectItem and ends (the
 * recipe alchemy of HomeAl). Callers keep calling exe until isEnd returns true.
 */
public class MenuBookAlchemy : HomeSubBase{
	tips_Doja5_draw tDd=new tips_Doja5_draw();	
	tips_Doja3_work tDw=new tips_Doja3_work();
	tips_CLDC1_work tCw=new tips_CLDC1_work();

	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Keys k;
	Library l;
	
	Image[] img;
	//1はレシピ選択
	int mode;
	Item recipe;
	Item[] book;
	int select_item;
	int page;
	int pageMax;
	
	bool on=true;
	
	public MenuBookAlchemy(Graphics g,EvteDor.MySound s,GameData gd,Keys k,int mode){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		
		this.mode=mode;
		
		init();
	}
	
	public MenuBookAlchemy(Graphics g,EvteDor.MySound s,GameData gd,Keys k){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		init();
	}
	
	public Item getSelectItem(){
		return recipe;
	}
	
	void init(){
		img=MenuList.loadImage();
		
		//素材のある行がレシピ
		Vector v=new Vector();
		for(int i=0;i<l.item.Length;i++){
			if(tCw.parse(l.item[i][12])>0){
				v.addElement(new Item(gd,tCw.parse(l.item[i][0]),1));
			}
		}
		book=new Item[v.size()];
		for(int i=0;i<book.Length;i++){
			book[i]=(Item)v.elementAt(i);
		}
		
		pageMax=MenuList.getPageMax(book.Length);
		
		string softL="戻る";
		if(mode==1){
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
	
	void key(){
		if(k.SOFT1() || k.num1()){
			end();
		}
		
		if(k.Select()){
			int i=select_item+page*22;
			if(mode==1 && i<book.Length && gd.getBookAlchemy(book[i].id,1)>0){
				s.se(0);
				recipe=book[i];
				end();
			}
		}
		else{
			MenuList.key(k,s,ref select_item,ref page,pageMax);
		}
	}
	
	//描画
    public void draw() {
        MenuList.draw(g,img,"錬金",gd.bookAlchemyC[0]+gd.bookAlchemyC[2],gd.bookAlchemyC[1]+gd.bookAlchemyC[3],page,pageMax,select_item);
        
        //レシピリスト
        tDd.setColor(g,255,255,255);
        for(int i=0;i<22;i++){
            int j=i+page*22;
            if(j>=book.Length)break;
            string id_s="？？？？？？？";
            if(gd.getBookAlchemy(book[j].id,1)>0){
                id_s=l.getItemS(book[j],1);
            }
            tDd.drawString(g,id_s,9+111*(i/11),60+12*(i%11));
        }
        
        //詳細 素材と作成数
        int n=select_item+page*22;
        if(n<book.Length && gd.getBookAlchemy(book[n].id,1)>0){
            for(int i=0;i<5;i++){
                int id=l.getItem(book[n],12+i);
                if(id==0)break;
                tDd.drawString(g,l.getItemS(id,1),7+113*(i/3),197+12*(i%3));
            }
            tDd.drawString(g,"作成数"+tCw.space(gd.getBookAlchemy(book[n].id,1),3),120,221);
        }
        
        tDd.unlock(g);
    }
}
