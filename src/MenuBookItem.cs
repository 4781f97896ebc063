/*
 * Builds four category lists from the item library once, then on each exe call reads keys and
 * redraws a paged two-column list with a detail pane for the highlighted entry. Navigation state
 * is select_area (0 is the category buttons, 1 is the item grid), select_sort (category 0 to 3),
 * select_item (slot 0 to 21, where 0 to 10 is the left column and 11 to 21 the right), and a page
 * number per category. A slot maps to list index select_item + page*22. Choosing an obtained item
 * either stores it and ends (mode 1) or toggles its saved auto-sell flag. Callers keep calling exe
 * until isEnd returns true.
 */
using UnityEngine;

public class MenuBookItem : HomeSubBase{
	tips_Doja5_draw tDd=new tips_Doja5_draw();	
	tips_Doja3_work tDw=new tips_Doja3_work();
	tips_CLDC1_work tCw=new tips_CLDC1_work();
	tips_CLDC1_240 tC2=new tips_CLDC1_240();
	tips_txt_load ttl=new tips_txt_load();
	private  My.GameData mgd;

	Graphics g;
	EvteDor.MySound s;
	GameData gd;
	Keys k;
	Library l;
	public static int DANGEON;
	/// <summary>
	/// In mode 1, Select stores the item and ends the screen. Any other value toggles auto-sell
	/// instead. end sets soft labels only for modes 0 and 1.
	/// </summary>
	int mode;
	
    /// <summary>
    /// Stays null until an item is picked in mode 1. It is what getSelectItem returns.
    /// </summary>
    Item picked_item;
	
	Image[] img;
	Image[] img_num;
	int fc;
	int select_area;//select_areaは0が大ボタンか1か.
	int select_sort;
	int select_item;
	int select_have;

	public static int HOME=1;

	//各ページの保存
	int[] page=new int[5];
	/// <summary>
	/// makeSort fills only indices 0 to 3, one per category, so index 4 stays 0.
	/// </summary>
	int[] pageMax=new int[5];
	
	bool on=true;
	
	/// <summary>
	/// sort[c] holds the items whose group is c+1, in library row order.
	/// </summary>
	Item[][] sort;
	
	/// <summary>
	/// Auto-sell notice state. startAutoSellEf sets it, and drawAutoSellEf counts it down.
	/// </summary>
	bool autoselldraw_on;
	float autoselldraw_time;
	string autoselldraw_text="";
	
	public MenuBookItem(Graphics g,EvteDor.MySound s,GameData gd,Keys k,int mode){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		
		this.mode=mode;
		
		init();
	}
	
	/// <summary>
	/// This overload leaves mode at its default of 0.
	/// </summary>
	public MenuBookItem(Graphics g,EvteDor.MySound s,GameData gd,Keys k){
		this.g=g;
		this.s=s;
		this.gd=gd;
		this.k=k;
		l=gd.l;
		init();
	}
	
	public Item getSelectItem(){
		return picked_item;
	}
	
	void init(){
		// Draw calls use fixed indices into this table (0, 1, 2, 5, 6, 8 to 11, 15, 18, 20, 21),
		// so entries must keep their positions. Empty names are skipped and leave null slots.
		string[] img_s={
			"menu_window",	//0
			"dic/menu_selectbar2",	//1
			"menu_page",	//2
			"",	//3
			"",	//4
			
			"item/menu_item_icon_base",	//5
			"item/menu_item_icon_base_select",	//6
			
			"item/menu_item_icon_new",	//7
			"item/menu_item_icon_equip",	//8
			"item/menu_item_icon_item",	//9
			"item/menu_item_icon_key",	//10
			"item/menu_item_icon_alchemy",	//11
			
			"",		//12
			"",		//13
			"",		//14
			"dic/menu_item_notice2",//15
			"",		//16
			"",		//17
			
			"gold",
			"",
			"menu_numsep",
			"dic/star"
		};
		img=new Image[img_s.Length];
		for(int i=0;i<img_s.Length;i++){
			if(img_s[i].Length==0)continue;
			img[i]=tDd.load_image("img/dangeon/menu/"+img_s[i]+".gif");
		}
		
		string[] img_num_s={
			"num6x7",	//0
			"num6x10"	//1
		};
		img_num=new Image[img_num_s.Length];
		for(int i=0;i<img_num_s.Length;i++){
			img_num[i]=tDd.load_image("img/dangeon/"+img_num_s[i]+".gif");
		}
		
		//道具ソート
		makeSort();
		
		string softL="戻る";
		if(mode==1){
			softL="ｷｬﾝｾﾙ";
		}
        tDw.setSoftLabel(commonCanvas.frame,softL,"");
        // Looked up by object name. Its sd holds the persisted auto-sell flags that key and draw
        // read and write.
        mgd=UnityEngine.GameObject.Find("GameData").GetComponent<My.GameData>();
	}
	
	/// <summary>
	/// Runs key, task, then draw every frame. Once on is false it returns immediately, so the
	/// labels set by end stay.
	/// </summary>
	public void exe(){
		if(!on){
			return;
		}
		key();
		task();
		draw();
		
		fc++;
		
		tCw.sleepWait(0);
	}
	/// <summary>
	/// Clearing on makes isEnd true and stops exe.
	/// </summary>
	void end(){
		if(mode==0){
			tDw.setSoftLabel(commonCanvas.frame,"閉じる","");
		}
		else if(mode==1){
			tDw.setSoftLabel(commonCanvas.frame,"戻る","削除");
		}
		on=false;
	}
	
	public bool isEnd(){
		return !on;
	}
	//道具ソート
	void makeSort(){
		int i,j;
		
		Item[] item=null;
		
		int item_max=l.item.Length;
		item=new Item[l.item.Length];
		for(i=0;i<item.Length;i++){
			// Each library row gives one Item, built from the integer in the row's first column.
			item[i]=new Item(gd,Integer.parseInt(l.item[i][0]),1);
		}
		
		sort=new Item[4][];
	
		//0:戦闘のみ
		Item[] item0=new Item[item.Length];
		j=0;
		for(i=0;i<item_max;i++){
			if(item[i]!=null && item[i].group==Item.G_EQUIP){
				item0[j]=item[i];j++;
			}
		}
		// An empty group still yields a one-element array whose only slot is null.
		if(j==0)j=1;
		Item[] item0_1=new Item[j];
		for(i=0;i<j;i++){
			item0_1[i]=item0[i];
		}
		//1:戦闘以外
		Item[] item1=new Item[item.Length];
		j=0;
		for(i=0;i<item_max;i++){
			if(item[i]!=null && item[i].group==Item.G_ITEM){
				item1[j]=item[i];j++;
			}
		}
		if(j==0)j=1;
		Item[] item1_1=new Item[j];
		for(i=0;i<j;i++){
			item1_1[i]=item1[i];
		}
		//2:素材
		Item[] item2=new Item[item.Length];
		j=0;
		for(i=0;i<item_max;i++){
			if(item[i]!=null && item[i].group==Item.G_KEY){
				item2[j]=item[i];j++;
			}
		}
		if(j==0)j=1;
		Item[] item2_1=new Item[j];
		for(i=0;i<j;i++){
			item2_1[i]=item2[i];
		}
		//3:クエスト
		Item[] item3=new Item[item.Length];
		j=0;
		for(i=0;i<item_max;i++){
			if(item[i]!=null && item[i].group==Item.G_ALCHEMY){
				item3[j]=item[i];j++;
			}
		}
		if(j==0)j=1;
		Item[] item3_1=new Item[j];
		for(i=0;i<j;i++){
			item3_1[i]=item3[i];
		}
		
		sort[0]=item0_1;
		sort[1]=item1_1;
		sort[2]=item2_1;
		sort[3]=item3_1;
		
		//ページ最大計算
		for(i=0;i<pageMax.Length-1;i++){
			// A page holds 22 entries. For example, 23 items gives 23/22+1 = 2 pages, while 22
			// items gives 2 and is then reduced to 1 because it is an exact multiple.
			pageMax[i]=sort[i].Length / 22 +1;

			if(sort[i].Length!=0 && sort[i].Length % 22 ==0){
				pageMax[i]--;
			}
			
			//0ページは考慮
			if(pageMax[i]==0){
				pageMax[i]=1;
			}
		}
	}
	
	void key(){
		// Ends without touching picked_item, so in mode 1 getSelectItem returns null unless an
		// item was picked earlier.
		if(k.SOFT1() || k.num1()){
			end();
		}
		
		if(k.Select()){
			s.se(0);
			
			if(select_area==1){
				int i=select_item+page[select_sort]*11*2;
				// Slots past the end of the list, and items with an obtained count of 0, ignore
				// Select.
				if(i<gd.bookItem.Length && i<sort[select_sort].Length && sort[select_sort][i]!=null && gd.getBookItem(sort[select_sort][i].id,1) > 0){
					if(mode==1){
						picked_item=sort[select_sort][i];

						end();
					}
					else{
						bool autosell=ItemOptionData.isAutoSell(mgd.sd,sort[select_sort][i].id);
						ItemOptionData.setAutoSell(mgd.sd,sort[select_sort][i].id,!autosell);
						sort[select_sort][i].autosell=!autosell;
						// Clearing autosell_setok lets the next draw resync this entry from the
						// saved flag.
						sort[select_sort][i].autosell_setok=false;//抽出されていたら、autosellは正しく表示できません それを回避する
						
						startAutoSellEf(!autosell);
					}
				}
			}
		}
		
		// In the grid, Left from the left column moves to the same row of the right column on the
		// previous page. For example, slot 3 on page 2 becomes slot 14 on page 1. On page 0
		// nothing moves. In the button row, the category wraps from 0 to 3.
		if(k.Left()){
			 s.se(2);
			
			if(select_area==0){
			//select_areaは0が大ボタンか1か
				select_sort--;
                if (select_sort < 0) {
                    select_sort = 3;
                }
			
			}
			else if(select_item<11){
			//Aが選択状態で上側だったら
				page[select_sort]--;
				if(page[select_sort]<0){
					page[select_sort]=0;
				}
				else{
					select_item+=11;//サブボタン下側へ
				}
			}
			else{
				select_item-=11;
			}
		}
		else if(k.Right()){
			 s.se(2);
			
			if(select_area==0){
				select_sort++;
				if(select_sort>3){select_sort=0;}
			}
			else if(select_item>=11){
			//Aが選択状態で下側だったら
				page[select_sort]++;
				//最大値は  小数の切捨て　+1した数
				if(page[select_sort]>=pageMax[select_sort]){
					page[select_sort]=pageMax[select_sort]-1;
				}
				else{
					select_item-=11;//サブボタン上側へ
				}
			}
			else{
				select_item+=11;
			}
		}
		else if(k.Up()){
			 s.se(2);
	
			// From the top row of either column, Up returns to the category buttons and resets the
			// slot to 0.
			if(select_area==1 && (select_item==0 || select_item==11)){
			//Aが上側選択状態でサブボタンの上側だったら
				select_area=0;
				select_item=0;
			}
			else{
				if(select_area==1){
					select_item--;
					if(select_item<0){
						select_item=0;
					}
				}
			}
		}
		else if(k.Down()){
			 s.se(2);
			
			// Entering the grid keeps the current slot. Within the grid, Down from slot 10
			// continues to slot 11, the top of the right column, and stops at 21.
			if(select_area==0){
				select_area=1;
			}else{
				if(select_area==1){
					select_item++;
					if(select_item>=22){
						 select_item=22-1;
					}
				}
			}
		}
	}
	
	//処理
	void task(){
	}
	
	//描画
    public void draw() {

        //---背景
        tDd.drawImage(g, img[0],0,0);
        
        
        //---文字
        tDd.setColor(g,255,255,255);
        tDd.drawString(g,"道具",108,17);
        
        
        //---個数
        int x,y;

        x=3;
        y=14;
        // Draws bookItemC[0]+bookItemC[2] and bookItemC[1]+bookItemC[3] as three-digit numbers,
        // separated by the img[20] image.
        tDd.drawImageNumSpace(g,img_num[0],gd.bookItemC[0]+gd.bookItemC[2],x,y,3);
        tDd.drawImage(g,img[20],x+18,y);
        tDd.drawImageNumSpace(g,img_num[0],gd.bookItemC[1]+gd.bookItemC[3],x+18+img[20].getWidth(),y,3);
        
        
        //---ソートボタン
        x=3;
        y=22;
        for(int i=0;i<4;i++){
            if(select_sort==i){
                // Buttons sit one pixel apart. Their icons come from img[8] to img[11].
                tDd.drawImage(g,img[6],x+(1+img[5].getWidth())*i,y);	//鉄板
            }
            else{
                tDd.drawImage(g,img[5],x+(1+img[5].getWidth())*i,y);	//鉄板
            }
            tDd.drawImage(g,img[7+i+1],x+(1+img[5].getWidth())*i,y);	//アイコン
        }

        //ページ
        tDd.drawImage(g,img[2],202,43);	//背景
        // Pages are shown 1-based against pageMax.
        tDd.drawImageNumSpace(g,img_num[0],page[select_sort]+1,206,43,2);	//右上
        tDd.drawImageNumSpace(g,img_num[0],pageMax[select_sort],222,43,2);	//右下

        //サブボタンの選択状態を描画
        if(select_area==1){
            if(select_item<11){
                tDd.drawImage(g,img[1],9,49+12*select_item);
            }
            else{//左に◆つく
                tDd.drawImage(g,img[1], 120 ,49+12*(select_item-11));
            }
        }
        
        //アイテムリスト
        x=9;
        y=49+11;
        // Items not yet obtained show as question marks. Auto-sell items are drawn in the
        // 255,217,112 colour.
        for(int i=0;i<22;i++){
        	tDd.setColor(g,255,255,255);
            int j=i+page[select_sort]*11*2;
            string id_s="";
            
            if(j<sort[select_sort].Length && sort[select_sort][j]!=null){
                if(gd.getBookItem(sort[select_sort][j].id,1)>0){
                	//持っている
                    id_s=l.getItemS(sort[select_sort][j],1);
                    
                    if(sort[select_sort][j].autosell){
                        tDd.setColor(g,255,217,112);
                    }else if(!sort[select_sort][j].autosell_setok && ItemOptionData.isAutoSell(mgd.sd,sort[select_sort][j].id)){
                        //抽出されていたら、autosellは正しく表示できません それを回避する
                    	sort[select_sort][j].autosell=true;
                        // The saved flag is copied into the Item only once, until key clears
                        // autosell_setok again.
                        sort[select_sort][j].autosell_setok=true;
                        tDd.setColor(g,255,217,112);
                    }
                    
                }
                else{
                	//持っていない
                    id_s="？？？？？？？";
                }
            }
            
            if(id_s.Length>0){
                if(i<11){
                    tDd.drawString(g,id_s,x,y+12*i);
                }
                else{
                    tDd.drawString(g,id_s,120,y+12*(i-11));
                }
            }
        }
        
        tDd.drawImage(g,img[15],3,180);

        //サブボタンの選択状態を描画
        if(select_area==1){
        	string[] id2_s={"",""};
        	string count_s="";
        	string rare_s="";
        	
        	int pop_b=0;
        	int rare_b=0;
        	
        	// When the slot is past the list or the item is not obtained, every string stays empty
        	// and only the notice image is drawn.
        	int i=select_item+page[select_sort]*11*2;
                if(i<sort[select_sort].Length && sort[select_sort][i]!=null && gd.getBookItem(sort[select_sort][i].id,1)>0){
            		id2_s[0]=l.getItemS(sort[select_sort][i],2);
            		
            		if(select_sort==0){
	                    //武器の場合崩す
            			string[] kind={"力","守","探","魔"};
            			// up is 10% of column 19 (at least 1) times (lv-1). For example, column 19
            			// = 25 and lv 3 gives 2*2 = 4, which is shown as "+25+4".
            			int up=l.getItem(sort[select_sort][i],19)*10/100;
	                    if(up==0){
	                    	up=1;
	                    }
	                    up*=(sort[select_sort][i].lv-1);
	                    
	                    if(up==0){
	                        id2_s[0]=kind[l.getItem(sort[select_sort][i],18)]+"+"+l.getItem(sort[select_sort][i],19)+" "+id2_s[0];
	                    }
	                    else{
	                        id2_s[0]=kind[l.getItem(sort[select_sort][i],18)]+"+"+l.getItem(sort[select_sort][i],19)+"+"+up+" "+id2_s[0];
	                    }
            		}

                    // Names longer than 19 characters continue on a second line. Any text beyond
                    // 38 characters also stays on that second line.
                    if(id2_s[0].Length>19){
                        id2_s[1]=id2_s[0].Substring(19);
                        id2_s[0]=id2_s[0].Substring(0,19);
                    }
                    else{
                        id2_s[0]=id2_s[0];
                    }
                    
                    // Column 5 is shown as a floor with "F以降". A value of 0 shows "なし".
                    int j=l.getItem(sort[select_sort][i],5);
                    if(j==0){
                        count_s="なし    ";
                    }
                    else{
                        count_s= "" +tCw.space(j,3) + "F以降";
                    }
                    
                    // Column 8 is drawn after the img[18] icon, and column 6 sets how many stars
                    // are filled.
                    pop_b=l.getItem(sort[select_sort][i],8);
                    
        			count_s="入手数" + tCw.space(gd.getBookItem(sort[select_sort][i].id,1),3) + " 出現" + count_s;
                    rare_s="レア";
                    rare_b=l.getItem(sort[select_sort][i],6);
                }
            
	            tDd.setColor(g,255,255,255);
	            x=7;
	            y=221;
	            //文字数->幅は6x^2、改行して2文字多い場合は気をつける
	            if(count_s.Length>0){
		            tDd.drawString(g,count_s,x,y-24);
		            // Positions assume 6 pixels per unit of tCw.length2.
		            tDd.drawImage(g,img[18],x+tCw.length2(count_s)*6+6,y-24-12+4);
		            tDd.drawImageNumSpace(g,img_num[1],pop_b,x+tCw.length2(count_s)*6+6+12,y-24-12+4,7);
		            tDd.drawString(g,rare_s,x,y-12);
		            //星の数だけ黄色星描画
		            for(i=0;i<3;i++){
		                int j=1;
		                if(i<rare_b){
		                    j=0;
		                }
		                tDd.drawImage(g,img[21],x+24+12*i,y-12-12,0+12*j,0,12,12);
		            }
		            
		            tDd.drawString(g,id2_s[0],x,y);
		            tDd.drawString(g,id2_s[1],x,y+12);
		        }
        }
        
        //自動売却確認用
        drawAutoSellEf();
        tDd.unlock(g);
    }
	
	
	/// <summary>
	/// The notice text reflects the new state and is shown for 2 seconds.
	/// </summary>
	void startAutoSellEf(bool autosellon){
		autoselldraw_on=true;
		autoselldraw_time=2f;
		
		autoselldraw_text="自動売却"+( autosellon ? "on" : "off");
	}
	
	void drawAutoSellEf(){
		if(!autoselldraw_on)return;
		
		int length = 6 * tCw.length2(autoselldraw_text);
        // The box is right-aligned to end 10 pixels before x = 240.
        int x=240 - length - 10;
        int y=165;        
	        
        tDd.setColor(g,61,63,66);
        tDd.fillRect(g,x,y,6*tCw.length2(autoselldraw_text)+6,15);
        
        tDd.setColor(g,255,255,255);
        tDd.drawString(g,autoselldraw_text,x+3,y+2+12);
        
        // The timer only decreases while draw runs, so the notice lasts about 2 seconds of drawn
        // frames.
        autoselldraw_time-=Time.deltaTime;
        
        if(autoselldraw_time<=0){
        	autoselldraw_on=false;
        }
    }
	
	//アイテム選択
	Item selectItem(){
        int i=select_item+page[select_sort]*13;//2ページ分同時に扱うためページ切り替え時は注意

        if(i<sort[select_sort-1].Length){
            return sort[select_sort-1][select_item+page[select_sort]*13];//2ページ分同時に扱うためページ切り替え時は注意
        }
        return null;
    }
}
