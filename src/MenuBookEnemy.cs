/*
 * The enemy book, laid out like the item book: a paged two-column list of 22 entries over
 * gd.bookEnemy in its order, where [i][0] is the enemy id and [i][1] how many were defeated
 * (0 shows question marks), and a detail pane for the highlighted entry with its picture, first
 * floor and count. Keys move over the list as MenuList says. Callers
 * keep calling exe until isEnd returns true.
 */
public class MenuBookEnemy : HomeSubBase{
	tips_Doja5_draw tDd=new tips_Doja5_draw();	
	tips_Doja3_work tDw=new tips_Doja3_work();
	tips_CLDC1_work tCw=new tips_CLDC1_work();

	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Keys k;
	Library l;
	
	Image[] img;
	int select_item;
	int page;
	int pageMax;
	
	bool on=true;
	
	public MenuBookEnemy(Graphics g,EvteDor.MySound s,GameData gd,Keys k){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		
		img=MenuList.loadImage();
		
		pageMax=MenuList.getPageMax(gd.bookEnemy.Length);
		
		tDw.setSoftLabel(commonCanvas.frame,"戻る","");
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
		
		MenuList.key(k,s,ref select_item,ref page,pageMax);
	}
	
	//描画
    public void draw() {
        MenuList.draw(g,img,"魔物",gd.bookEnemyC[0]+gd.bookEnemyC[2],gd.bookEnemyC[1]+gd.bookEnemyC[3],page,pageMax,select_item);
        
        //魔物リスト
        tDd.setColor(g,255,255,255);
        for(int i=0;i<22;i++){
            int j=i+page*22;
            if(j>=gd.bookEnemy.Length)break;
            string id_s="？？？？？？？";
            if(gd.bookEnemy[j][1]>0){
                id_s=l.getEnemyS(gd.bookEnemy[j][0],1);
            }
            tDd.drawString(g,id_s,9+111*(i/11),60+12*(i%11));
        }
        
        //詳細
        int n=select_item+page*22;
        if(n<gd.bookEnemy.Length && gd.bookEnemy[n][1]>0){
            int id=gd.bookEnemy[n][0];
            int c=l.getEnemy(id,24);
            tDd.drawImage(g,tDd.load_image("img/dangeon/c"+c+".gif"),7,185,0,0,32,32);
            tDd.drawString(g,l.getEnemyS(id,1),45,197);
            tDd.drawString(g,"出現"+tCw.space(l.getEnemy(id,5),3)+"F",45,209);
            tDd.drawString(g,"倒した数"+tCw.space(gd.bookEnemy[n][1],4),45,221);
        }
        
        tDd.unlock(g);
    }
}
