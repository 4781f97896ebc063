/*
 * Runs the home screen: each call to exe() handles one frame. While a sub-screen chosen from the
 * menu is open, exe() only forwards to it until its isEnd() turns true. Otherwise it turns pending
 * events (dungeon return, auto-sell, floor clears, book completion, new items) into a queue of
 * popup messages and moves to the story or dungeon scene when flagged. It then handles menu input
 * and draws the HomeBack background, menu, money, the tubu speech bubble, header, help line and
 * message popup. The select field indexes both label arrays and picks which sub-screen or Unity
 * prefab window opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



namespace EvteDor {
public class Home : commonMain {
	/// <summary>
	/// Component found on the scene object named "GameData"; only its sd field is used, for the
	/// auto-sell check.
	/// </summary>
	private My.GameData mgd;
	private Library l;
	private Keys k;

	/// <summary>
	/// Menu labels; the index here is the select value, and the order must match the select
	/// branches in exe() and the help texts in menuh.
	/// </summary>
	private string[] menu={
		"錬金",
		"調達",
		"ダンジョン",
		"道具",
		"ガチャペンゾ",
		"図鑑",
		"メダル屋",
		"交換屋",
		"暗号屋",
		"ネットランキング",
		"コンフィグ",
		"説明"
	};

	/// <summary>
	/// Help line for each menu entry, drawn at the bottom for the current select; entry 8 is
	/// replaced on phones by the constructor.
	/// </summary>
	private string[] menuh={
		"道具を使って錬金する",
		"錬金に必要な道具を集めるのに便利",
		"いざダンジョンへ！",
		"鞄と倉庫の道具を確認する",
		"貴重な道具が出てくるガチャガチャ",
		"コンプリートを目指そう",
		"有料！注意！",
		"メダルとレアなものを交換できる",
		"暗号とレアなものを交換できる",
		"毎日一回順位報酬をもらえる",
		"各種設定",
		"ゲームのマニュアル"
	};

	/// <summary>
	/// Frame counter, bumped only at the end of a fully drawn frame, so early-return frames are not
	/// counted; drives the every-10-frame checks and the blink timers.
	/// </summary>
	private int fc=0;
	private Image[] img;
	private Image[] img_num;

	private HomeBack hback;

	private bool autosell_ok;



	 // セレクト関連			 
	private int select;					// セレクト
	/// <summary>
	/// Page of the tubu lines being shown, three lines per page.
	/// </summary>
	private int mesP;						// メッセージ位置


	 // メッセージ関連			 
	private int mesC;						// メッセージカウント
	/// <summary>
	/// Index 0..3 into the blink table that picks the enemy sprite frame.
	/// </summary>
	private int mesA;						// 明滅

	// トビー関連
	private bool on_tubu;		// トビー用の装備を拾っているか
	/// <summary>
	/// Equipment text cut into pieces of at most 8 characters.
	/// </summary>
	private Vector tubu;			// トビーの装備名
	private Image enemy;		// トビー



	 // ホームサブ関連			 
	private HomeSubBase homesub;				// ホームサブ
	/// <summary>
	/// While true, exe() only runs the active sub-screen (or waits for the prefab window) and
	/// returns.
	/// </summary>
	private bool homesub_on;					// ホームサブ表示中
 
 	// インフォ関連
	private bool on_info;					// インフォ表示中
	private int info_c;						// カウント
	private string info_mes=string.Empty;				// メッセージ
	/// <summary>
	/// Set when Select is pressed during a popup, asking the display step to load the next queued
	/// message.
	/// </summary>
	private bool info_key;					// メッセージ更新中
	/// <summary>
	/// Vertical bob offset 0..3 for the popup arrow.
	/// </summary>
	private int info_y;						// 矢印位置
	/// <summary>
	/// FIFO queue of messages added by info() and shown one at a time.
	/// </summary>
	private Vector info_v=new Vector();			// 情報

	// インフォアウトウィンドウ
	private GameObject ob_outob;							// アウトする情報

	/// <summary>
	/// Loads images, builds the tubu bubble text, creates the background, refills the player's HP
	/// and SP, saves, and starts the home BGM.
	/// </summary>
	public Home(
		Sene s,Graphics gr,Keys k,commonVolumeDraw cv,
		GameData gd,MySound so,Frame f
	) : base(
		s,gr,k,cv,gd,so,f
	) {

		l=gd.l;
		this.k=k;

		mgd=GameObject.Find("GameData").GetComponent<My.GameData>();

		int i=0;


		 // ソフトラベル						 
		tDw.setSoftLabel(f,string.Empty,"ﾀｲﾄﾙ");


		 // 画像							 
		string[] s_img={
			string.Empty,
			"home/home_f",
			"home/home_hukidashi",
			"home/home_menu",
			"home/home_menu_select",
			"home/home_money",
			"home/home_q",
			"dangeon/in_scoreP",
			"dangeon/mes_icon"
		};

		// Entries with an empty path leave a null slot, so img[0] stays null and the other indices
		// match the path list.
		img=new Image[s_img.Length];

		for (i=0;i<img.Length;i++) {

			if (s_img[i].Length>0) {
				img[i]=tDd.load_image("img/"+s_img[i]+".gif");
			}

		}


		 // 数字							 
		string[] s_num={
			"dangeon/num6x10"
		};

		img_num=new Image[s_num.Length];

		for (i=0;i<img_num.Length;i++) {

			if (s_num[i].Length>0) {
				img_num[i]=tDd.load_image("img/"+s_num[i]+".gif");
			}

		}


		int enemyID=0;

		 // トビー関連メッセージの作成
		on_tubu=false;
		enemy=null;
		string str=string.Empty;

		mesP=0;
		mesC=0;
		mesA=0;
		tubu=new Vector();

		// トビー用の装備を拾っているか
		{
			// The bubble is shown only when the enemy book counts are nonzero; the enemy is picked
			// at random among entries whose column 1 is positive.
			if (gd.bookEnemyC[0]>0 || gd.bookEnemyC[2]>0) {

				Vector book_v=new Vector();
				for (i=0;i<gd.bookEnemy.Length;i++) {
					if (gd.bookEnemy[i][1]>0) {
						book_v.addElement(new Integer(gd.bookEnemy[i][0]));
					}
				}
				enemyID=((Integer)book_v.elementAt(tCw.random(book_v.size()))).intValue();

				on_tubu=true;
			}
		}

		// トビー関連メッセージの作成
		if (on_tubu) {

			  // トビー専属の敵の画像					 
			enemy=tDd.load_image("img/dangeon/c"+l.getEnemy(enemyID,24)+".gif");


			 // 装備リストの作成						 
			str=l.getEnemyS(enemyID,28).Trim();

			// Cuts the text into 8-character pieces; e.g. 20 characters give 8, 8 and 4, while
			// exactly 16 give 8, 8 and an empty last piece.
			for (i=0;;i++) {
				if (str.Length>=8) {
					tubu.addElement(str.substring(0,8));
					str=str.substring(8);
				}
				else {
					tubu.addElement(str);
					break;
				}
			}

		}

		hback=new HomeBack(
			new MyWork(),g,tDd,
			gd
		);


		// 暗号屋の表示文字			 
		if (MyWork.isPhone()) {
			// Index 8 is the cipher shop entry.
			menuh[8]="スマホ版では使えません(>_<;)";
		}


		 // セレクト関連			 
		select=0;			// セレクト


		 // 体力復活				 
		gd.p.recover(9999);
		// Passing 9999 to both recover calls refills HP and SP before the home screen is shown.
		gd.p.recoverSp(9999);

		// Any ac below 100 is set to 99, e.g. 40 becomes 99; values of 100 and up stay.
		if (gd.p.ac<100) gd.p.ac=99;

		// Saves the refilled state before the first frame.
		gd.save();


		 // bgm						 
		so.bgm("home.mld");
	}

	public void exe() {

		int i,j;
		string str=string.Empty;

		// Only the active sub-screen runs here; the home screen is neither drawn nor given input
		// by this method until it ends.
		if (homesub_on) {

			 // 錬金				 
			if (select==0) {
				((HomeAl)homesub).exe();
				if (((HomeAl)homesub).isEnd()) homesub_on=false;
			}

			 // 調達				 
			else if (select==1) {
				((MenuSupply)homesub).exe();
				if (((MenuSupply)homesub).isEnd()) homesub_on=false;
			}

			 // とびら				 
			else if (select==2) {
				((HomeDan)homesub).exe();
				if (((HomeDan)homesub).isEnd()) homesub_on=false;
			}

			 // 道具				 
			else if (select==3) {
				((MenuItem)homesub).exe();
				// Item, swap and cipher screens save the game when closed.
				if (((MenuItem)homesub).isEnd()) {
					gd.save();
					homesub_on=false;
				}
			}

			 // ガチャペンゾ			 
			else if (select==4) {
				((HomeGatya)homesub).exe();
				if (((HomeGatya)homesub).isEnd()) homesub_on=false;
			}

			 // 図鑑				 
			else if (select==5) {
				((MenuBook)homesub).exe();
				if (((MenuBook)homesub).isEnd()) homesub_on=false;
			}

			 // メダル屋			 
			else if (select==6) {
				// The medal shop has no sub-screen object; it ends once the prefab window is gone,
				// and allOff(false) undoes the allOff(true) set when it opened.
				if (isOutObEnd()) {
					homesub_on=false;
					InputKey.allOff(false);
				}
			}

			 // 交換屋				 
			else if (select==7) {
				((HomeSwap)homesub).exe();
				if (((HomeSwap)homesub).isEnd()) {
					homesub_on=false;
					gd.save();
				}
			}

			 // 暗号屋				 
			else if (select==8) {
				((Angoya)homesub).exe();
				if (((Angoya)homesub).isEnd()) {
					homesub_on=false;
					gd.save();
				}
			}

			 // ネトラン			 
			else if (select==9) {
				if (isOutObEnd()) {
					homesub_on=false;
					InputKey.allOff(false);
				}
			}

			 // コンフィグ			 
			else if (select==10) {
				((HomeConf)homesub).exe();
				if (((HomeConf)homesub).isEnd()) {
					homesub_on=false;
				}
			}

			 // 説明				 
			else if (select==11) {
				((HomeHelp)homesub).exe();
				if (((HomeHelp)homesub).isEnd()) {
					homesub_on=false;
				}
			}

			// Restores the soft label on the frame the sub-screen closes.
			if (!homesub_on) {
				tDw.setSoftLabel(f,string.Empty,"ﾀｲﾄﾙ");
			}

			return;
		}


		 // オープニング済みか		 
		if (gd.storyComp_op==0) {
			// Set before the scene change so the opening story plays only once.
			gd.storyComp_op=1;

			sn.nextSene=Sene.STORY;
			return;
		}





		 // ﾀﾞﾝｼﾞｮﾝから帰還		
		{

			// On a gameover frame the else-if skips auto-sell; autosell_ok is still false, so
			// auto-sell runs on the next frame instead, at most once per Home instance.
			if (gd.gameover) {
				gd.gameover=false;

				info("鞄の中身がすっからかんだ…。");

				// 鞄・倉庫を空にする
				gd.removeAllBag();
			}


			 // 自動売却				 
			else if (!autosell_ok) {

				autosell_ok=true;

				j=0;

				for (i=0;i<gd.item.Length;i++) {

					if (gd.item[i]==null) continue;

					if (ItemOptionData.isAutoSell(mgd.sd,gd.item[i].id)) {
						// j adds up what each auto-sold item returns; the message appears only if
						// the total is above zero.
						j+=MenuItem.sellBag(gd,l,gd.item[i]);
					}

				}

				if (j>0) {

					so.se(3);

					info("自動売却！"+j+"ゴールド入手！");

				}

			}



			 // 錬金レベルアップ			 
			if (gd.alchemyUp>0) {

				info("錬金に使えるアイテム数が"+gd.alchemyUp+"になった！");
				gd.alchemyUp=0;
				gd.save();

			}


			 // 階層攻略				 
			for (i=0;i<gd.clearInfo.Length;i++) {

				// Only the first cleared entry is handled per frame because of the break; the
				// others follow on later frames. Entry i reports floor (i+1)*100, e.g. i=1 gives
				// 200, and takes cipher s[i], so i must stay below 3.
				if (gd.clearInfo[i]) {

					gd.clearInfo[i]=false;
					gd.save();

					j=(i+1)*100;

					info(""+j+"層を攻略した！");

					 // メダルの加算				
					gd.addMedal(1);
					info("メダルを１枚入手！");


					 // 暗号の追加				
					string[] s={
						"シロセイハ",
						"シロキワマル",
						"シロアンノウン"
					};
					info("暗号を入手！「"+s[i]+"」");


					break;
				}
			}

			 // 101Fオープン			 
			if (gd.addDangeon200==1) {
				// Moving the flag from 1 to 2 makes the message show once.
				gd.addDangeon200=2;
				gd.save();

				info("101Fが出現した！！");
			}


			 // 道具の図鑑コンプ			 
			if (gd.bookItemComp==0
			 && gd.bookItemC[0]+gd.bookItemC[2]==gd.bookItemC[1]+gd.bookItemC[3]
			) {

				// The flag is set so the bonus is given once; the test compares the sum of count
				// entries 0 and 2 with the sum of entries 1 and 3.
				gd.bookItemComp=1;
				gd.saveSub2();

				i=500000;
				gd.addScore(i);

				info("道具図鑑をコンプリート！！");
				info("スコア+"+i);
			}


			 // 魔物の図鑑コンプ			 
			if (gd.bookEnemyComp==0
			 && gd.bookEnemyC[0]+gd.bookEnemyC[2]==gd.bookEnemyC[1]+gd.bookEnemyC[3]
			) {

				gd.bookEnemyComp=1;
				gd.saveSub2();

				i=30000;
				gd.addScore(i);

				info("魔物図鑑をコンプリート！！");
				info("スコア+"+i);
			}


			 // 錬金の図鑑コンプ			 
			if (gd.bookAlchemyComp==0
			 && gd.bookAlchemyC[0]+gd.bookAlchemyC[2]==gd.bookAlchemyC[1]+gd.bookAlchemyC[3]
			) {

				gd.bookAlchemyComp=1;
				gd.saveSub2();

				i=1000000;
				gd.addScore(i);

				info("錬金図鑑をコンプリート！！");
				info("スコア+"+i);
			}


			 // すべての図鑑コンプ			 
			if (gd.bookAllComp==0
			 && gd.bookItemComp==1
			 && gd.bookEnemyComp==1
			 && gd.bookAlchemyComp==1
			) {
				// Can fire in the same frame as the last single book completion, since those flags
				// are set above.
				gd.bookAllComp=1;
				gd.saveSub2();

				i=2000000;
				gd.addScore(i);

				info("全図鑑をコンプリート！！！");
				info("スコア+"+i);

				info("暗号を入手！「シロノカミ」");
			}

		}

		 // ダンジョン行く				 
		if (gd.homeToDangeon) {
			gd.homeToDangeon=false;

			 // ストーリーのあるフロアか		 
			{
				// Floors that start each section; entering one whose story is unseen plays story
				// 100+i first, e.g. floor 101 gives storyID 101.
				int[] fs={1,101,201};						// 各階の最初の階数
				for (i=0;i<3;i++) {
					if (gd.dangeonF==fs[i]
					 && gd.storyComp_ops[i]==0
					) {
						gd.storyID=100+i;
						gd.storyComp_ops[i]=1;
						gd.storyToDangeon=true;
						
						sn.nextSene=Sene.STORY;

                        return;
					}
				}
			}
			
			sn.nextSene=Sene.DANGEON;

            return;
        }

		 // 200以降クリアでスペシャル追加		
		if (gd.addDangeon==1
		 && gd.fMax2>=202
		) {

			// Checked every frame: once addDangeon is 1 and fMax2 reaches 202, alchemyNum is at
			// least 5.
			if (gd.alchemyNum<5) gd.alchemyNum=5;

		}


		// Menu keys work only while no popup is open; during a popup Select pages through the
		// messages.
		if (!on_info) {

			 // ゲームタイトルに				 
			if (keys.SOFT2()) {

				gd.save();
				keys.reset();

				sn.nextSene=sn.TITLE;
				return;
			}

			 // セレクト決定					 
			if (keys.Select()) {

				so.se(0);

				homesub_on=true;


				 // 錬金				 
				if (select==0) {
					homesub=new HomeAl(g,so,gd,k,cVD);
				}

				 // 調達				 
				else if (select==1) {
					homesub=new MenuSupply(g,so,gd,k);
				}

				 // とびら				 
				else if (select==2) {
					homesub=new HomeDan(g,so,gd,k,cVD);
				}

				 // 道具				 
				else if (select==3) {
					homesub=new MenuItem(g,so,gd,k,MenuItem.HOME);
				}

				 // ガチャペンゾ			 
				else if (select==4) {
					homesub=new HomeGatya(g,so,gd,k,cVD);
				}

				 // 図鑑				 
				else if (select==5) {
					homesub=new MenuBook(g,so,gd,k);
				}

				 // メダル屋			 
				else if (select==6) {
					// allOff(true) is set before opening the prefab window and undone when it
					// closes.
					InputKey.allOff(true);
					medalShop();
				}

				 // 交換屋				 
				else if (select==7) {
					homesub=new HomeSwap(g,so,gd,k,cVD);
				}

				 // 暗号屋				 
				else if (select==8) {
					homesub=new Angoya(g,so,gd,k,cVD);
				}

				 // ネトラン			 
				else if (select==9) {
					InputKey.allOff(true);
					ranking();
				}

				 // コンフィグ			 
				else if (select==10) {
					homesub=new HomeConf(g,so,gd,k,cVD);
				}

				 // 説明				 
				else if (select==11) {
					homesub=new HomeHelp(g,so,gd,k,cVD);
				}

				return;
			}







			if (keys.Up()) {

				so.se(2);

				select=select-1;
				// Wraps around, e.g. Up from 0 goes to 11.
				if (select<0) select=menu.Length-1;
			}
			else if (keys.Down()) {

				so.se(2);

				select=select+1;
				if (select>=menu.Length) select=0;
			}
		}
		else {
			// With the queue empty, Select closes the popup; otherwise info_key makes the display
			// step load the next message in this same frame.
			if (k.Select()) {

				so.se(0);

				info_key=true;

				 // 次の情報がなければ終了		
				if (info_v.size()==0) {
					on_info=false;
				}
			}
		}



		 // アイテム獲得情報			 
		if (fc%10==0) checkFirstItem();

		 // 調達完了情報			 
		if (fc%10==0) checkSupplyComp();




		 // 背景						
		hback.draw();


		 // メニュー表示				 
		if (true) {
			// The two halves of the menu sprite are drawn at the same spot, the lower half at 0.6
			// alpha first as a see-through backing, then the upper half on top.
			tDd.setAlpha(img[3],0.6f);
			tDd.drawImage(g,img[3],3,18,0,0+img[3].getHeight()/2,img[3].getWidth(),img[3].getHeight()/2);
			tDd.resetAlpha(img[3]);

			tDd.drawImage(g,img[3],3,18,0,0,img[3].getWidth(),img[3].getHeight()/2);

			// The cursor moves 12 pixels per row, the same spacing as the labels drawn at 37+12*i.
			tDd.drawImage(g,img[4],6,26+select*12);

			tDd.setColor(g,255,255,255);
			for (i=0;i<menu.Length;i++) {
				tDd.drawString(g,menu[i],8,37+12*i);
			}
		}

		 // 所持金						 
		if (true) {
			tDd.setAlpha(img[5],0.6f);
			tDd.drawImage(g,img[5],167,192,0,0+img[5].getHeight()/2,img[5].getWidth(),img[5].getHeight()/2);
			tDd.resetAlpha(img[5]);

			tDd.drawImage(g,img[5],167,192,0,0,img[5].getWidth(),img[5].getHeight()/2);

			// Gold and medals are drawn as 8-digit fields, one row apart.
			tDd.drawImageNumSpace(g,img_num[0],gd.gold,168+16,196,8);

			tDd.drawImageNumSpace(g,img_num[0],gd.medal,168+16,196+12,8);
		}








		 // トビーメッセージ			 
		if (on_tubu) {
			tDd.setAlpha(img[2],0.6f);
			tDd.drawImage(g,img[2],120,25);
			tDd.resetAlpha(img[2]);


			 // 文字						 
			tDd.setColor(g,255,255,255);
			// Shows lines mesP*3 to mesP*3+2; missing lines on the last page are skipped.
			for (i=mesP*3;i<mesP*3+3;i++) {
				if (i<tubu.size()) tDd.drawString(g,(string)tubu.elementAt(i),128,39+12*(i-mesP*3));
			}



			 // カウント				 
			mesC++;
			// Every 161 frames the page advances and wraps; e.g. 5 lines give pages 0, 1, then 0
			// again.
			if (mesC>160) {
				mesC=0;
				mesP++;

				if (mesP*3>=tubu.size()) mesP=0;
			}



			 // トビー明滅				 
			int[] table={
				0,1,2,1
			};

			// mesA steps every 5 frames and wraps at 4; the table turns 0,1,2,3 into frames
			// 0,1,2,1, so the 32-pixel sprite frame swings back and forth.
			if (fc%5==0) mesA++;
			if (mesA==4) mesA=0;

			if (enemy.alpha<1) tDd.resetAlpha(enemy);

			tDd.drawImage(g,enemy,120+img[2].getWidth()/2-16,75,0+32*table[mesA],0,32,32);
		}







		 // タイトルTOP				 
		if (true) {
			tDd.setColor(g,0,0,0,0.6f);
			tDd.fillRect(g,0,0,240,16);

			tDd.drawImage(g,img[1],2,4);

			tDd.setColor(g,255,255,255);
			
			i=gd.fMax;
			// After floor 200 with addDangeon set, the header shows fMax2 instead of fMax.
			if (gd.addDangeon==1 && gd.fMax==200) i=gd.fMax2;
			tDd.drawString(g,"到達深度"+i+"F",12,13);

			tDd.drawImage(g,img[7],120,3);
			tDd.drawImageNumSpace(g,img_num[0],gd.score,120+12,3,8);
		}

		 // 操作説明					 
		if (true) {
			tDd.setColor(g,0,0,0,0.6f);
			tDd.fillRect(g,0,224,240,16);

			tDd.drawImage(g,img[6],2,227);

			tDd.setColor(g,255,255,255);
			tDd.drawString(g,menuh[select],15,237);
		}





		 // メッセージの表示			 
		{

			// The first message is loaded when the popup is idle; later ones only after Select set
			// info_key.
			if (!on_info && info_v.size()>0) {
				on_info=true;
				info_c=0;

				info_mes=(string)info_v.elementAt(0);
				info_key=false;

				info_v.removeElementAt(0);
			}
			else if (on_info && info_key && info_v.size()>0) {

				info_mes=(string)info_v.elementAt(0);
				info_key=false;

				info_v.removeElementAt(0);
			}

			if (on_info) {
				i=0;
				str=string.Empty;
				// Opening animation: info_c 0, 1, 2 draw bars 1, 4 and 7 pixels high around y=120
				// with no text; from 3 on the bar is 14 pixels high and the message shows.
				if (info_c<3) {
					i+=3*info_c;
				}
				else {
					i=13;
					str=info_mes;
				}

				tDd.setColor(g,0,0,0,0.6f);
				tDd.fillRect(g,0,120-i/2,240,i+1);

				tDd.setColor(g,255,255,255);
				// Centred on the 240-pixel screen assuming 6 pixels per unit that tCw.length2
				// returns.
				tDd.drawString(g,str,(240-6*tCw.length2(str))/2,126);


				// The arrow moves down one pixel every 4 frames and wraps after 3.
				if (fc%4==0) info_y++;
				if (info_y>=4) info_y=0;
				tDd.drawImage(g,img[8],240-img[8].getWidth()-2,126-img[8].getHeight()+info_y);

				info_c++;
			}
		}












		tCw.sleepWait(0);

		 // アウト処理				 
		cVD.draw();

		tDd.unlock(g);
		fc++;
	}

	/// <summary>
	/// Queues a message; messages show in the order they were queued.
	/// </summary>
	private void info(string str) {
		info_v.addElement(str);
	}

	/// <summary>
	/// Each newly found item queues three messages and adds its column-7 value to the score.
	/// </summary>
	public void checkFirstItem() {
		Item[] item=gd.checkFirstItem();

		// アイテムがあったら, 図鑑表示
		if (item!=null) {
			for (int i=0;i<item.Length;i++) {
				int value=l.getItem(item[i],7);

				info("初めて"+l.getItemS(item[i],1)+"を入手！");
				info("図鑑に記述した！");
    			info("スコア+"+value);


				 // スコア加算
				gd.addScore(value);
			}
		}
	}

	/// <summary>
	/// Queues one message per item that gd.checkSupplyComp() returns.
	/// </summary>
	public void checkSupplyComp() {
		Item[] item=gd.checkSupplyComp();

		// アイテムがあったら, 情報表示
		if (item!=null) {
			for (int i=0;i<item.Length;i++) {
				info(l.getItemS(item[i],1)+"が調達完了！");
			}
		}
	}



	 // アウトオブジェクト									 

	private bool isOutObEnd() {
		// Unity's overloaded == makes a destroyed GameObject compare equal to null, so this
		// becomes true once the prefab window is destroyed.
		return ob_outob==null;
	}
	private void medalShop() {
		// The window is created under the scene's Canvas, given the game data, and kept in
		// ob_outob so exe() can poll for its end.
		GameObject ob=MyWork.loadInstantiateUIStatic("Prefabs/MyPurchaseUI",GameObject.Find("Canvas").transform);
		MyPurchaseUI ui=ob.GetComponent<MyPurchaseUI>();
		ui.setGameData(gd);

		ob_outob=ob;
	}
	private void ranking() {
		GameObject ob=MyWork.loadInstantiateUIStatic("Prefabs/Ranking",GameObject.Find("Canvas").transform);
		RankingWindow ui=ob.GetComponent<RankingWindow>();
		ui.setGameData(gd);

		ob_outob=ob;
	}

}
}



 // Homeの背景								
class HomeBack {
	/// <summary>
	/// Animated home background. draw() paints back to front: sky, stars, clouds, birds, smoke,
	/// ground, grass sprites, then a stripe over the whole screen.
	/// </summary>
	private MyWork w;
	private Graphics g;
	private tips_Doja5_draw tDd;
	private GameData gd;


	private Image img_base;
	private Image img_sky;
	private Image img_star;

	private Image img_bird;

	private Image img_glass;
	private Image img_smoke;

	private Image[] img_cloud=new Image[3];

	private Image img_stripe;



	private CloudSys clouds;
	private SmokeSys smokes;

	private Anime[] anime_bird=new Anime[8];
	private Anime[] anime_glass=new Anime[3];

	/// <summary>
	/// Colour of the stripe overlay drawn last.
	/// </summary>
	private UnityEngine.Color stripe=new UnityEngine.Color(20/255f,20/255f,30/255f);

	// w:乱数 g:画面 tdd:描画 gd:ゲームデータ
	public HomeBack(
		MyWork w,Graphics g,tips_Doja5_draw tdd,
		GameData gd
	) {
		this.w=w;
		this.g=g;
		tDd=tdd;
		this.gd=gd;

		loadImage();

		// x,y pairs, one for each of the 8 bird animations.
		int[] ps_bird={
			115,115,
			125,125,
			105,125,
			160,70,
			170,80,
			150,80,
			225,98,
			212,51,
		};

		for (int i=0;i<anime_bird.Length;i++) {
			anime_bird[i]=new Anime(img_bird,ps_bird[i*2],ps_bird[i*2+1]);
		}

		int[] ps_glass={
			125,204,
			43,208,
			104,210,
		};

		for (int i=0;i<anime_glass.Length;i++) {
			anime_glass[i]=new Anime(img_glass,ps_glass[i*2],ps_glass[i*2+1]);
		}

		if (true) {
			clouds=new CloudSys(w,img_cloud);
			smokes=new SmokeSys(w,img_smoke);
		}
	}

	private void loadImage() {
		 // 床設定					
		int n=1;
		// Variant 2 is used only when fMax is at least 50 and w.kakuritu(35) is true; sky, stars
		// and ground always use the same variant.
		if (gd.fMax>=50
		 && w.kakuritu(35)
		) {
			n=2;
		}

		img_base=tDd.load_image("img/home/home_base"+n+".png");
		img_sky=tDd.load_image("img/home/home_sky"+n+".png");
		img_star=tDd.load_image("img/home/home_star"+n+".png");

		img_bird=tDd.load_image("img/home/home_bird.png");

		img_glass=tDd.load_image("img/home/home_glass.png");

		img_smoke=tDd.load_image("img/home/home_smoke.png");

		for (int i=0;i<img_cloud.Length;i++) {
			img_cloud[i]=tDd.load_image("img/home/home_cloud"+(i+1)+".png");
		}
	}

	public void draw(){
		tDd.drawImage(g,img_sky,0,0);
		tDd.drawImage(g,img_star,0,0);

		clouds.draw(g,tDd);

		for (int i=0;i<anime_bird.Length;i++) {
			anime_bird[i].draw(g,tDd);
		}

		smokes.draw(g,tDd);


		tDd.drawImage(g,img_base,0,0);

		for (int i=0;i<anime_glass.Length;i++) {
			anime_glass[i].draw(g,tDd);
		}


		// Drawn last so the stripes cover every layer.
		PixelDraw.pixelDrawStripeAll(stripe,1,1);
	}



	/// <summary>
	/// Loops a three-frame horizontal sprite sheet in the order 1,0,1,2, going forward every 0.15 s
	/// of real time rather than per frame.
	/// </summary>
	class Anime {
		private Image img;
		private int index;
		private float frame_c;

		private int x;
		private int y;
		private int width;
		private int height;

		private int[] table={1,0,1,2};
		private float framewait=0.15f;
			public Anime(
				Image img,int x,int y
			) {
				this.img=img;

				this.x=x;
				this.y=y;

				// Each frame is one third of the sheet width.
				width=img.getWidth()/3;
				height=img.getHeight();
			}

			public void draw(
				Graphics g,tips_Doja5_draw tDd
			) {
				tDd.drawImage(g,img,x,y,0+width*table[index],0,width,height);

				frame_c+=Time.deltaTime;
				if (frame_c<framewait) return;

				// Resetting to 0 drops any overshoot, so frames last slightly longer than 0.15 s.
				frame_c=0;
				index++;
				if (index>=table.Length) index=0;
			}
	}



	 // 雲											
	class CloudSys {
		private MyWork w;
		private Image[] imgs;

		private List<Cloud> list_cloud=new List<Cloud>();

		private int[] imgindex={
			0,1,2
		};
		private int[] posY={
			125,92,40
		};
		private int[] range={
			15,40,60
		};
		private float[] size={
			1,1,1
		};
		private float[] size_range={
			0.3f,0.3f,0.3f
		};
		private float[] speed={
			7,12,20
		};
		private float[] speed_range={
			5,5,8
		};
		/// <summary>
		/// Countdown per lane; it starts at 0, so every lane spawns a cloud on the first draw.
		/// </summary>
		private float[] time_y=new float[3];
		/// <summary>
		/// Min,max pairs per lane, multiplied by 3 when used: lane 0 waits 9 to 15 s, lane 1 6 to
		/// 12 s, lane 2 3 to 9 s.
		/// </summary>
		private float[] time_y_range={
			3,5,2,4,1,3
		};
		public CloudSys(
			MyWork w,Image[] imgs
		) {
			this.w=w;
			this.imgs=imgs;

		}

		public void draw(
			Graphics g,tips_Doja5_draw tDd
		) {
			for (int i=0;i<list_cloud.Count;i++) {
				list_cloud[i].draw(g,tDd);

				if (list_cloud[i].isDead()) {
					// i-- keeps the next cloud from being skipped after a removal.
					list_cloud.RemoveAt(i);
					i--;
				}
			}

			makeClouds();
		}

		private void makeClouds() {
			for (int i=0;i<time_y.Length;i++) {
				time_y[i]-=Time.deltaTime;

				if (time_y[i]>0) continue;

				time_y[i]=UnityEngine.Random.Range(
					time_y_range[i*2],
					time_y_range[i*2+1]
				)*3;

				makeCloud(i);
			}
		}
		private void makeCloud(int y) {
			// For lane 0, y is 125 plus up to ±7.5 cut to an int, scale is 0.7 to 1, and speed is
			// 7 ±2.5 pixels per second.
			Cloud c=new Cloud(
				imgs[imgindex[y]],
				(int)(posY[y]+addRange(range[y])),
				size[y]+addRangeMinus(size_range[y]),
				speed[y]+addRange(speed_range[y])
			);

			// Keeps the list ordered by y from largest to smallest, so lower clouds are drawn
			// first and higher ones on top; a cloud with equal y goes after the existing ones.
			for (int j=0;j<list_cloud.Count;j++) {

				if (list_cloud[j].y<c.y) {
					list_cloud.Insert(j,c);
					break;
				}
				else if (j==list_cloud.Count-1) {
					list_cloud.Add(c);
					break;
				}
			}

			 // リストが空なら追加							
			if (list_cloud.Count<1) {
				list_cloud.Add(c);
			}
		}
		private float addRange(float range) {
			return UnityEngine.Random.Range(-range/2,range/2);
		}
		private float addRangeMinus(float range) {
			return UnityEngine.Random.Range(-range,0);
		}



		/// <summary>
		/// Starts at x=240 and moves left by speed pixels per second until x drops below -150.
		/// </summary>
		class Cloud {
			private Image img;
			private float x;
			public int y;
			private float size;
			private float speed;

			private bool dead;

			private int width;
			private int height;

			public Cloud(
				Image img,int y,float size,float speed
			) {
				this.img=img;
				x=240;
				this.y=y;
				this.size=size;
				this.speed=speed;

				width=(int)(img.getWidth()*size);
				height=(int)(img.getHeight()*size);
			}

			public void draw(
				Graphics g,tips_Doja5_draw tDd
			) {
				 // 描画							
				tDd.drawImage(g,img,(int)x,y);


				 // 移動							
				x-=speed*Time.deltaTime;
				if (x<-150) {
					dead=true;
				}

			}
			public bool isDead() {
				return dead;
			}
		}
	}


	 // 煙											
	class SmokeSys {
		private MyWork w;
		private Image img;

		private List<Smoke> list_smoke=new List<Smoke>();
		public SmokeSys(
			MyWork w,Image img
		) {
			this.w=w;
			this.img=img;

		}

		public void draw(
			Graphics g,tips_Doja5_draw tDd
		) {
			for (int i=0;i<list_smoke.Count;i++) {
				list_smoke[i].draw(g,tDd);

				if (list_smoke[i].isDead()) {
					list_smoke.RemoveAt(i);
					i--;
				}
			}

			makeSmoke();
		}

		private void makeSmoke() {
			if (!w.kakuritu(5)) return;

			Smoke s=new Smoke(
				img
			);

			list_smoke.Add(s);
		}




		class Smoke {
			private Image img;
			private float x;
			private float y;
			private float speed;

			private float width;
			private float height;

			private float scale_c;			// 大きさ変える時間
			private float lifetime;		// 寿命
			private bool dead;

			private int dir=1;					// 拡大縮小の向き
			private float scale_time=0.3f;		// 拡大縮小時間
			private float scale=1;				// 拡大縮小
			private float scale_range=0.1f;

			public Smoke(
				Image img
			) {
				this.img=img;

				// Size is 0.3 to 1.25 times the image.
				float percent=UnityEngine.Random.Range(0.3f,1.25f);

				width=img.getWidth()*percent;
				height=img.getHeight()*percent;				
				// The int overload of Random.Range excludes its max, so x is 207 to 216, lifetime
				// 3 to 5 s and speed 5 to 14.
				x=212+UnityEngine.Random.Range(-5,5);
				y=116;

				lifetime=UnityEngine.Random.Range(3,6);
				speed=UnityEngine.Random.Range(5,15);
			}

			public void draw(
				Graphics g,tips_Doja5_draw tDd
			) {
				// Fades out over the last half second; e.g. lifetime 0.25 gives alpha 0.5.
				if (lifetime<0.5f) {
					tDd.setAlpha(img,lifetime/0.5f);
				}
				tDd.drawScaledImageC(g,img,(int)x,(int)y,(int)(width*scale),(int)(height*scale));
				if (lifetime<0.5f) {
					tDd.resetAlpha(img);
				}

				lifetime-=Time.deltaTime;
				if (lifetime<=0) {
					setDead();
				}

				 // 移動							
				y-=speed*Time.deltaTime;
				// A puff also dies on rising above y=70; at speed 10 from y=116 that takes 4.6 s.
				if (y<70) {
					setDead();
				}


				 // 拡大縮小							
				if (dir==1) {
					// Scale swings between 0.7 and 0.9, growing for 0.3 s and then shrinking for
					// 0.3 s as dir flips.
					scale=scale_range*2*(scale_c/scale_time)+0.7f;
				}
				else {
					scale=scale_range*2*((scale_time-scale_c)/scale_time)+0.7f;
				}

				scale_c+=Time.deltaTime;
				if (scale_c<scale_time) return;

				scale_c=0;
				dir*=-1;
			}
			private void setDead() {
				dead=true;
			}
			public bool isDead() {
				return dead;
			}
		}
	}
}
