/*
 * Provides black-overlay screen transitions, timing helpers and thin adapter classes with
 * Java-style names (Graphics, Image, Font, Frame, Display, string and Hashtable extension methods)
 * so that ported drawing code runs on Unity. Most transition methods are called once per frame
 * with the counter `on` they returned the frame before. Values of `on` below 2 reset the effect's
 * stored state, and each call draws and advances, returning 0 when finished and on+1 otherwise.
 * The bool variants return false on the finishing call. Effect state lives in instance fields, so
 * one instance runs at most one effect of each kind at a time. Graphics sends every draw to a
 * shared static PixelDraw and ImageFont, redirecting into an image's pixel buffer when the
 * Graphics came from Image.getGraphics.
 */
using System;
using System.Text;
using System.Timers;
using System.Collections;



/**
 * 描画の前処理後処理
 */
public class tips_Doja3_effect_InOut{

	/// <summary>
	/// How far each bar of In_braind has shrunk, in pixels; kept across calls and reset to 0 when
	/// the effect starts or ends.
	/// </summary>
	private int In_braind_shift;
	/// <summary>
	/// How far each odd bar of Out_braind has grown, in pixels; kept across calls and reset to 0
	/// when the effect starts or ends.
	/// </summary>
	private int Out_braind_shift;
	/// <summary>
	/// Current offset of the sliding rectangle in Out_square; it starts one full width or height
	/// away and moves toward 0.
	/// </summary>
	private int Out_square_X;
	private int Out_square_Y;
  /// <summary>
  /// Current offset of the sliding rectangle in In_square; it starts at 0 and moves away until it
  /// is a full width or height off.
  /// </summary>
  private int In_square_X;
  private int In_square_Y;
  /**
   * 2分画面に区切り、その座標管理を行うint  上書きしていいい
  */
  public int In_divide2_y;

	private tips_CLDC1_work t_w	= new tips_CLDC1_work();
	private tips_Doja3_draw t_d	= new tips_Doja3_draw();
	private Random rand	= new Random();

	/// <summary>
	/// Cell grids for the random-square effects, one int per cell (1 = drawn black, 0 = left
	/// clear); numX and numY must stay at or below 100 or the indexing throws.
	/// </summary>
	private int[][] In_random_square_masu	= Etc.newInt(100, 100);
	private int[][] Out_random_square_masu	= Etc.newInt(100, 100);
  /**
   * 2分画面に区切り、その座標管理を行うint  上書きしていいい
  */
  public int In_divide2_h	= 120;
  /**
   * ランダムで出てきて描画を埋める演出
   * @param	on	現在の描画の数
   * @param	s	１フレーム一回に描画されるマスの数
   * @param	numX	消えるマスの数
   * @param	numY	消えるマスの数
   * @param	w	灰色の四角の幅
   * @param	h	灰色の四角の高さ
   * @return	現在の描画の数
  */
  private int In_random_square(Graphics graphics, int on, int s, int numX, int numY, int w, int h){

    // Starts with every cell black and clears random cells until none are left, drawing the
    // remaining black cells each call.
    int a, b;

    // 途中ではいらない
    if (on < 2) {
      // Both on = 0 and on = 1 refill the grid, so cells cleared on the first call are black again
      // on the second and the clearing really starts there.
      for (a = 0; a < numX; a++) {
        for (b = 0; b < numY; b++) {
          In_random_square_masu[a][b] = 1;
        }
      }
    }

    if (on % s == 0) {
      // Only every s-th call clears cells: with numX = numY = 10 and s = 1, 100 / 8 = 12 cells
      // clear per call; if numX*numY is below 8*s, integer division gives 0 and no cell clears.
      int numNO = (numX * numY) / (8 * s);
      int numCount = 0;
      while (numNO > 0) {
        // 繰り返し処理
        // 乱数を発生させる
        int nx = UnityEngine.Mathf.Abs(rand.nextInt() % numX);
        // Abs of the remainder keeps the index in 0..numX-1 and 0..numY-1 even when the random
        // value is negative.
        int ny = UnityEngine.Mathf.Abs(rand.nextInt() % numY);
        if (In_random_square_masu[nx][ny] == 1) {	//消してからいらないようにする処理
          In_random_square_masu[nx][ny] = 0;
          numNO--;
        } else {
          // 無駄を減らすために終了。終了できる。
          numCount++;
        }
        // Draws that land on an already cleared cell count as misses; after numX*numY misses the
        // loop stops early and the remaining clears are left for a later call.
        if (numCount >= (numX * numY)) {
          break;
        }
      }
    }

    // 描画で0を書いていく
    int bou = 0;
    for (a = 0; a < numX; a++) {
      for (b = 0; b < numY; b++) {
        if (In_random_square_masu[a][b] == 1) {
          t_d.setColor(graphics, 0, 0, 0);
          // Cell size uses integer division, so w = 240 and numX = 7 gives 34-pixel cells covering
          // 238 pixels, leaving a 2-pixel strip never drawn.
          t_d.fillRect(graphics, 0 + w/numX*a, 0 + h/numY*b, w/numX, h/numY);
        }else {
          bou++;
        }
      }
    }

    // 終了
    if (bou >= (numX * numY)) {
      // Once every cell is clear the grid is refilled for the next run and 0 tells the caller the
      // effect has ended.
      for (a = 0; a < numX; a++) {
        for (b = 0; b < numY; b++) {
          In_random_square_masu[a][b] = 1;
        }
      }
      on = 0;
      return on;
    }

    on++;
    return on;
  }

	/**
   * ランダムで出てきて描画を埋める演出
   * @param	on	現在の描画の数
   * @param	s	１フレーム一回に描画されるマスの数
   * @param	numX	消えるマスの数
   * @param	numY	消えるマスの数
   * @param	w	灰色の四角の幅
   * @param	h	灰色の四角の高さ
   * @return	現在の描画の数
 */
  public int Out_random_square(Graphics g, int on, int s, int numX, int numY, int w, int h){

    // Mirror of In_random_square: starts with every cell clear and turns random cells black until
    // the whole area is covered.
    int a,b;
	//	途中ではいらない
    if (on < 2) {
      for (a = 0; a < numX; a++) {
        for (b = 0; b < numY; b++) {
          Out_random_square_masu[a][b] = 0;
        }
      }
    }

    if (on % s == 0) {
      // With numX = numY = 10 and s = 2, 100 / 16 = 6 cells turn black on every second call.
      int numNO = (numX * numY) / (8 * s);
      int numCount = 0;
      while (numNO > 0) {
        // 繰り返し処理
        // 乱数を発生させる
        int nx = UnityEngine.Mathf.Abs(rand.nextInt() % numX);
        int ny = UnityEngine.Mathf.Abs(rand.nextInt() % numY);
        if (Out_random_square_masu[nx][ny] == 0) {	//追加してからいらないようにする処理
          Out_random_square_masu[nx][ny] = 1;
          numNO--;
        } else {
          // 無駄を減らすために終了
          numCount++;
        }
        // After numX*numY draws that hit already black cells, the loop stops and the rest of this
        // call's quota is dropped.
        if (numCount >= (numX * numY)) {
          break;
        }
      }
    }

    // 描画で0を書いていく
    int bou = 0;

    // Counts the black cells while drawing them, so a full count means the area is covered.
    for (a = 0; a < numX; a++) {
      for (b = 0; b < numY; b++) {
        if (Out_random_square_masu[a][b] == 1) {
          t_d.setColor(g, 0, 0, 0);
          t_d.fillRect(g, 0 + w/numX*a, 0 + h/numY*b, w/numX, h/numY);
          bou++;
        }
      }
    }

    // 終了
    if (bou >= (numX * numY)) {
      // When every cell is black the grid is cleared for the next run and 0 is returned.
      for (a = 0; a < numX; a++) {
        for (b = 0; b < numY; b++) {
          Out_random_square_masu[a][b] = 0;
        }
      }
      on = 0;
      return on;
    }

    on++;
    return on;
  }

/**
 * 左右か上下からシャッターが閉まる演出
 * @param	on	現在の描画の数
 * @param	x	0か1
 * @param	s	1フレームに移動する値
 * @param	line	左右に開けるバーの数
 * @param	w	灰色の四角の幅
 * @param	h	灰色の四角の高さ
 * @return	現在の描画の数
*/
private int In_braind(Graphics graphics, int on, int x, int s, int line, int w, int h){
  // The area is cut into line*2 bars, each drawn as its full size minus the shift. With h = 240,
  // line = 3 and s = 5, bars are 40 pixels and vanish after 8 calls.
  int bou = 0;

  // 途中ではいらない
  if (on < 2) {	// 開始
    if (x == 0) {	//上下
      In_braind_shift = 0;

    } else if (x == 1) {	//左右
      In_braind_shift = 0;

    }
  }

  In_braind_shift += s;

  // When the shift reaches the bar size it is clamped there, so the bars are drawn with zero size
  // on the last call. If x is neither 0 nor 1, nothing is drawn and this end is never reached.
  if (x == 0 && (h/(line*2) - In_braind_shift) <= 0) {
    In_braind_shift = h/(line*2);
    bou = 1;
  } else if (x == 1 && (w/(line*2) - In_braind_shift) <= 0) {
    In_braind_shift = w/(line*2);
    bou = 1;
  }

  // 灰色の四角を描画
  for (int a = 0; a < line*2; a++) {
    t_d.setColor(graphics, 0, 0, 0);
    if (x == 0) {	//上下から
      // Each bar keeps its top or left edge and shrinks from the far side as the shift grows.
      t_d.fillRect(graphics, 0, 0 + h/(line*2)*a, w, h/(line*2) - In_braind_shift);
    } else if (x == 1) {	//左右から
      t_d.fillRect(graphics, 0 + w/(line*2)*a, 0, w/(line*2) - In_braind_shift, h);

    }
  }

  // 終了
  if (bou == 1) {
    on = 0;
    In_braind_shift = 0;
    return on;
  }

  on++;
  return on;
}

/**
 * 左右か上下からシャッターが開く演出
 * @param	on	現在の描画の数
 * @param	x	0か1
 * @param	s	1フレームに移動する値
 * @param	line	左右に開けるバーの数
 * @param	w	灰色の四角の幅
 * @param	h	灰色の四角の高さ
 * @return	現在の描画の数
*/
private int Out_braind(Graphics graphics, int on, int x, int s, int line, int w, int h){
  int bou = 0;
  // line is doubled before use, so the loop draws 4 × the given line count bars. With h = 240 and
  // line = 3 this gives 12 bars of 240 / 12 = 20 pixels, and s = 5 finishes in 4 calls.
  line *= 2;

  // 途中ではいらない
  if (on < 2) {	// 開始
    if (x == 0) {	//上下
      Out_braind_shift = 0;

    } else if (x == 1) {	//左右
      Out_braind_shift = 0;

    }
  }

  Out_braind_shift += s;

  // The shift is capped at one bar size, so on the finishing call the odd bars are full and the
  // area is fully black.
  if (x == 0 && Out_braind_shift >= h / (line*2)) {
    Out_braind_shift = h/(line*2);
    bou = 1;
  } else if (x == 1 && Out_braind_shift >= w/(line*2)) {
    Out_braind_shift = w/(line*2);
    bou = 1;
  }

  // 灰色の四角を描画
  for (int a = 0; a < line*2; a++) {
    t_d.setColor(graphics, 0, 0, 0);
    // Even bars are always drawn at full size; odd bars grow from their top or left edge by the
    // shift, closing the gaps between them.
    if (a % 2 == 0) {	//偶数の線は、上下に
      if (x == 0) {	//上下から
        t_d.fillRect(graphics, 0, 0 + h/(line*2)*a, w, h/(line*2));
      } else if (x == 1) {	//左右から
        t_d.fillRect(graphics, 0 + w/(line*2)*a, 0, w/(line*2), h);
      }
    }else if (a % 2 == 1) {	//奇数の線は、左右に
      if (x == 0) {	//上下から
        t_d.fillRect(graphics, 0, 0 + h/(line*2)*a, w, Out_braind_shift);
      } else if (x == 1) {	//左右から
        t_d.fillRect(graphics, 0 + w/(line*2)*a, 0, Out_braind_shift, h);
      }
    }
  }

  // 終了
  if (bou == 1) {
    on = 0;
    Out_braind_shift = 0;
    return on;
  }

  on++;
  return on;
}

/**
 * 灰色の四角が画面の上下左右から出てくる演出
 * @param	on	現在の描画の数
 * @param	x	上下左右を表す0か1か2か3
 * @param	s	1フレームに移動する値
 * @param	w	灰色の四角の幅
 * @param	h	灰色の四角の高さ
 * @return	現在の描画の数
*/
private int Out_square(Graphics graphics, int on, int x, int s, int w, int h){
  // The rectangle starts a full w or h away from the origin and moves s pixels toward 0 each call.
  // With x = 0, h = 240 and s = 40 it is drawn at Y = 200, 160 … 0, and the next call passes 0,
  // clamps and ends.
  int bou = 0;

  // 途中ではいらない
  if (on < 2) {
    // Both on = 0 and on = 1 reset the start position, so the movement made on the first call is
    // repeated on the second.
    if (x == 0) {	//上
      Out_square_X = 0;
      Out_square_Y = h;
    } else if (x == 1) {	//左
      Out_square_X = -w;
      Out_square_Y = 0;
    } else if (x == 2) {	//下
      Out_square_X = 0;
      Out_square_Y = -h;
    } else if (x == 3) {	//右
      Out_square_X = w;
      Out_square_Y = 0;
    }
  }

  if (x == 0) {
    Out_square_X = 0;
    Out_square_Y-=s;
    if (Out_square_Y < 0) {
      Out_square_Y = 0;
      bou = 1;
    }
  } else if (x == 1) {
    Out_square_X+=s;
    Out_square_Y = 0;
    if (Out_square_X > 0) {
      Out_square_X = 0;
      bou = 1;
    }
  } else if (x == 2) {
    Out_square_X = 0;
    Out_square_Y+=s;
    if (Out_square_Y > 0) {
      Out_square_Y = 0;
      bou = 1;
    }
  } else if (x == 3) {
    Out_square_X-=s;
    Out_square_Y = 0;
    if (Out_square_X < 0) {
      Out_square_X = 0;
      bou = 1;
    }
  }

  // Draws straight through Graphics rather than t_d; getColorOfRGB gives an opaque black array for
  // setColor(int[]).
  graphics.setColor(Graphics.getColorOfRGB(0, 0, 0));
  graphics.fillRect(0 + Out_square_X, 0 + Out_square_Y, w, h);

  if (bou == 1) {
    Out_square_X = 0;
    Out_square_Y = 0;
    on = 0;
    return on;
  }

  on++;
  return on;
}

/**
 * 灰色の四角が画面の上下左右から出てくる演出
 * @param	on	現在の描画の数
 * @param	x	上下左右を表す0か1か2か3
 * @param	s	1フレームに移動する値
 * @param	w	灰色の四角の幅
 * @param	h	灰色の四角の高さ
 * @return	現在の描画の数
*/
private int In_square(Graphics graphics, int on, int x, int s, int w, int h){
  // Starts with the rectangle covering the area at offset 0 and slides it out by s pixels per
  // call. It ends once the offset passes a full w or h and is clamped there.
  int bou = 0;

  // 途中ではいらない
  if (on < 2) {
    In_square_X = 0;
    In_square_Y = 0;
  }

  // x = 0 slides down, 1 left, 2 up and 3 right; any other value never moves and never ends.
  if (x == 0) {
    In_square_X = 0;
    In_square_Y+=s;
    if (In_square_Y > h) {
      In_square_Y = h;
      bou = 1;
    }
  } else if (x == 1) {
    In_square_X-=s;
    In_square_Y = 0;
    if (In_square_X < -w) {
      In_square_X = -w;
      bou = 1;
    }
  } else if (x == 2) {
    In_square_X = 0;
    In_square_Y-=s;
    if (In_square_Y < -h) {
      In_square_Y = -h;
      bou = 1;
    }
  } else if (x == 3) {
    In_square_X+=s;
    In_square_Y = 0;
    if (In_square_X > w) {
      In_square_X = w;
      bou = 1;
    }
  }

  // 灰色の四角を描画
  graphics.setColor(Graphics.getColorOfRGB(0, 0, 0));
  graphics.fillRect(0 + In_square_X, 0 + In_square_Y, w, h);

  // 終了
  if (bou == 1) {
    In_square_X = 0;
    In_square_Y = 0;
    on = 0;
    return on;
  }

  on++;
  return on;
}

/**
 * 2分画面に区切り、その座標管理を行う
 * @param	g	グラフィック
 * @param　	speed	動くスピード
 * @return	trueかfalse	終了の判定
 */
public bool In_divide2(Graphics g, int speed){
  // Draws a top band of height In_divide2_h and a bottom band starting at 120 + In_divide2_y on a
  // fixed 240-pixel-wide area, then shrinks the top band and pushes the bottom band down by speed.
  t_d.setColor(g, 0, 0, 0);
  t_d.fillRect(g, 0,0,240,In_divide2_h);
  t_d.fillRect(g, 0,120+ In_divide2_y,240,120);

  In_divide2_h-=speed;
  In_divide2_y+=speed;
  // With speed = 10, the top band reaches 0 on the 12th call; both fields are reset so the next
  // call starts the effect again, and false marks the end.
  if( In_divide2_h<=0 )
  {
    In_divide2_h=120;
    In_divide2_y=0;
    return false;
  }
  return true;

}
}

//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------

/**
 * 描画の前処理後処理
 */
public class tips_Doja4_effect_InOut : tips_Doja3_effect_InOut{

	//	喚起から入ってくる処理に色を使う
	public int feedOut_a = 0;
	//	フェードアウトの後処理から呼び出す変数
	public int feedIn_a = 255;

	/// <summary>
	/// Draw helper whose setColor takes an alpha value, used by the fades below.
	/// </summary>
	private tips_Doja4_draw tDd	= new tips_Doja4_draw();
	//	喚起から入ってくる処理に色を使う
	public bool feedIn(Graphics g, int r, int gg, int b, int w, int h, int speed){
		// Draws a full-area fill with alpha feedIn_a, then lowers it by speed. With speed 30 the
		// fill is drawn at 255, 225 … 15; the 9th call drops it to -15, resets to 255 and returns
		// false.
		tDd.setColor(g, r, gg, b, feedIn_a);
		tDd.fillRect(g, 0, 0, w, h);

		feedIn_a -= speed;
		if(feedIn_a < 0){
			feedIn_a = 255;
			return false;
		}
		return true;
	}
	//	喚起から入ってくる処理に色を使う
	public bool feedIn(Graphics g){

		// Default fade: black over 240×240, stepping 30 alpha per 40 fps frame so the fade takes
		// about the same time at any frame rate.
		return feedIn(g, 0, 0, 0, 240, 240, 30 * Etc.getFrameIncrement());

	}
	//	喚起から出て行く処理に色を使う
	public bool feedOut(Graphics g, int r, int gg, int b, int w, int h, int speed){
		// Raises alpha by speed after each fill. With speed 30 the fill is drawn at 0, 30 … 240;
		// the 9th call passes 255, resets feedOut_a to 0 and returns false.
		tDd.setColor(g, r, gg, b, feedOut_a);
		tDd.fillRect(g, 0, 0, w, h);

		feedOut_a += speed;
		if(feedOut_a > 255){
			feedOut_a = 0;
			return false;
		}
		return true;
	}
	//	喚起から出て行く処理に色を使う
	public bool feedOut(Graphics g){

		// Same fixed black 240×240 area and frame-scaled step as the default feedIn.
		return feedOut(g, 0, 0, 0, 240, 240, 30 * Etc.getFrameIncrement());

	}
}

//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------

public class tips_IME {
   /**
    * tips_IMEに入っている文字
    */
   private String ime_Str = "";

   /**
    * ime入しっている文字を取り出す
    * @param x  改行が消えたときにとらなかったら言うの数値  0が改行を消しており、1は改行を消さない
    * @param mode  特殊モード　0が記号を取らない、1は記号をとる
    * @param f     フレームワーク
    * @return  imeで入力がされた文字
    */
	public String ime_any(String x, int mode, Frame f){
		// Returns the text last stored by processIMEEvent and leaves it in place, so repeated
		// calls return the same string.
		return ime_Str;
	}


   /**
    * ime入しっている数字を取り出す
    * @param x  不必要
    * @param f     フレームワーク
    * @return  imeで入力された数字
    */
	public int ime_num(int x, Frame f){

		// Parses the stored text, then empties it, so a second call before new input parses an
		// empty string.
		int A = Integer.parseInt(ime_Str);
		ime_Str = "";

		return A;

	}


//-------------------------------------------------------------------------------

   /**
    * tips_IMEに入っている文字
    */
	public void processIMEEvent(int type, String text)
  {
    // Replaces any earlier text; only the latest input is kept for ime_any and ime_num.
    ime_Str = text;
  }



	public void paint(Graphics g)
  {
  }

}

//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------

public class tips_definitionFile{

	/// <summary>
	/// Helpers used by load1: t_tl reads the named text file, and tCw splits it into lines and then
	/// splits each line with outKanmaAll into the returned rows.
	/// </summary>
	private tips_txt_load	t_tl	= new tips_txt_load();
	private tips_CLDC1_work	tCw	= new tips_CLDC1_work();
	private tips_Doja3_draw	tDd	= new tips_Doja3_draw();
	private tips_Doja3_sound	tDs	= new tips_Doja3_sound();

	/*定義ファイル打読み込み処理読み込み*/
	public String[][] load1(String name){
	//	読み取る文字列の列数
		String Downdata = t_tl.load_txt(name);
	//	得たデータを(改行のやつで)区切るdimをもらう
		String[] a = tCw.StringLineAll(Downdata);
	//	区切ったstring[](つまり行のデータ)に対して，分ける
		return tCw.outKanmaAll(a);

	}
	/**
   	 *	定義ファイル打読み込み処理読み込み処理定義画像IMG読み込み
	 *	@param	str	str[0][N] は画像の場合の数字で、str[1][N] は文字列の画像の相対場所が入る
   	 */
	public Image[] img1(String[][] str){

		// Each row gives an image number in column 0 and a path in column 1; the number, not the
		// row order, picks the slot in the returned array.
		int i = 0;
		String path = "";

		/*イメージ*/
		Image[] img = new Image[str.Length];
		try{
			// 文字列打変換
			for(i = 0; i < str.Length; i++){
				// 整数値打返還
				path = str[i][1];
				// A number at or above str.Length makes the store throw IndexOutOfRangeException,
				// which ends the loop through the catch below.
				int num = Integer.parseInt(str[i][0]);
				img[num] = tDd.load_image(path);
				// 終了処理
				if(img[num] == null){
					// The first path that loads as null stops the loop, so later rows stay
					// unloaded and their slots stay null.
					UnityEngine.Debug.Log("img1 イメージ読み込み終了（定義ファイル） " + path);
					break;	// 終了
				}
			}
		}catch(Exception){
			// Any exception only logs and falls through, so the caller gets the array filled up to
			// the failing row.
			UnityEngine.Debug.Log("エラー");
		}

		return img;
	}

	/**
   	 *	定義ファイル打読み込み処理読み込み処理定義音源読み込み
   	 */
	public MediaSound[] sound1(	String[][] name){

	//	名前の変更
		MediaSound[] ms = new MediaSound[name.Length];

		return ms;
	}
}

/// <summary>
/// Adapter that forwards text loading to tips_Doja_load, created once per instance.
/// </summary>
public class tips_txt_load{
	private tips_Doja_load tDl;

	public tips_txt_load(){
		tDl	= new tips_Doja_load();
	}
   /**
    * 文字を読み込みをする。
    * @param		ファイル名
    */
	public String load_txt(String fileName){

		return tDl.load_txt(fileName);

	}
}

//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
//-------------------------------------------------------------------
public class AudioPresenter{
  public int SET_VOLUME = 1;
  public int CHANGE_TEMPO = 2;

  public void play(){

  }

  public void stop(){

  }

  public void pause(){

  }


  public void restart(){

  }


  public void setSound(MediaSound ms){

  }

  public void setAttribute(int mode, int volume){

  }


  public void setMediaListener(Object o){

  }



  static public AudioPresenter getAudioPresenter(int x){
    // Each call returns a new, separate instance; the int argument does not choose among shared
    // ones.
    return new AudioPresenter();
  }
}

public class Character{

  public static int digit(char c, int x){
    // Parses the single character as a decimal number, so '7' gives 7, and int.Parse throws
    // FormatException for a non-digit.
    return int.Parse(""+c);
  }
}

public class Display{

  public static int KEY_SELECT = 1;
  public static int KEY_DOWN = 2;
  public static int KEY_UP = 3;
  public static int KEY_LEFT = 4;
  public static int KEY_RIGHT = 5;
  public static int KEY_0 = 6;
  public static int KEY_1 = 7;
  public static int KEY_2 = 8;
  public static int KEY_3 = 9;
  public static int KEY_4 = 10;
  public static int KEY_5 = 11;
  public static int KEY_6 = 12;
  public static int KEY_7 = 13;
  public static int KEY_8 = 14;
  public static int KEY_9 = 15;
  public static int KEY_ASTERISK = 16;
  public static int KEY_POUND = 17;
  public static int KEY_SOFT1 = 18;
  public static int KEY_SOFT2 = 20;

}

public class Etc{
	public static String getRootPath(){
		// Relative root that every other path getter builds on by adding a sub-folder and a
		// trailing slash.
		return "EvteDor/res_fix/";
	}
	public static String getDataPath(){
		return getRootPath()+"data/";
	}
	public static String getEventPath(){
		return getRootPath()+"Event/";
	}
	public static String getImagePath(){
		return getRootPath()+"img/";
	}
	public static String getMapDataPath(){
		return getRootPath()+"MapData/";
	}
	public static String getSoundPath(){
		return getRootPath()+"sound/";
	}
	public static String getSysPath(){
		return getRootPath()+"sys/";
	}

//	int型の配列を作成する
	public static int[][] newInt( int num,int num2 ){
		int[][] temp = new int[num][];
		// Builds a jagged array with num rows of num2 zeros each; num = 0 gives an empty outer
		// array.
		for( int i=0;i<temp.Length;i++ )temp[i] = new int[num2];
		return temp;
	}

//	3次元の時
	public static int[][][] newInt( int num,int num2,int num3 ){
		int[][][] temp = new int[num][][];
		for( int i=0;i<temp.Length;i++ ){temp[i] = new int[num2][];
			// temp[0].Length is num2, since every row was just made that long; it is only read
			// after row 0 exists.
			for( int j=0;j<temp[0].Length;j++ )temp[i][j] = new int[num3];
		}return temp;
	}

	public static String[][] newString( int num,int num2 ){
		String[][] temp = new String[num][];
		for( int i=0;i<temp.Length;i++ )temp[i] = new String[num2];
		return temp;
	}

//	3次元の時
	public static String[][][] newString( int num,int num2,int num3 ){
		String[][][] temp = new String[num][][];
		for( int i=0;i<temp.Length;i++ ){temp[i] = new String[num2][];
			for( int j=0;j<temp[0].Length;j++ )temp[i][j] = new String[num3];
		}return temp;
	}

	public static bool[][] newBool( int num,int num2 ){
		bool[][] temp = new bool[num][];
		for( int i=0;i<temp.Length;i++ )temp[i] = new bool[num2];
		return temp;
	}

//	3次元の時
	public static bool[][][] newBool( int num,int num2,int num3 ){
		bool[][][] temp = new bool[num][][];
		for( int i=0;i<temp.Length;i++ ){temp[i] = new bool[num2][];
			for( int j=0;j<temp[0].Length;j++ )temp[i][j] = new bool[num3];
		}return temp;
	}

	public static double[][] newDouble( int num,int num2 ){
		double[][] temp = new double[num][];
		for( int i=0;i<temp.Length;i++ )temp[i] = new double[num2];
		return temp;
	}

//	3次元の時
	public static double[][][] newDouble( int num,int num2,int num3 ){
		double[][][] temp = new double[num][][];
		for( int i=0;i<temp.Length;i++ ){temp[i] = new double[num2][];
			for( int j=0;j<temp[0].Length;j++ )temp[i][j] = new double[num3];
		}return temp;
	}



	public static void clearInt( int[][] x ){
		// Zeroes the values in place, keeping the existing rows and their lengths.
		foreach( int[] a in x ){for( int i=0;i<a.Length;i++ ) a[i] = 0; }
	}

	public static void clearInt( int[][][] x ){
		foreach( int[][] a in x ){foreach( int[] b in a ) { for( int i=0;i<b.Length;i++ ) b[i] = 0; } }
	}

	public static void clearString( String[][] x ){
		foreach( String[] a in x ){for( int i=0;i<a.Length;i++ ) a[i] = null; }
	}

	public static void clearString( String[][][] x ){
		foreach( String[][] a in x ){foreach( String[] b in a ) { for( int i=0;i<b.Length;i++ ) b[i] = null; } }
	}

	public static void clearBool( bool[][] x ){
		foreach( bool[] a in x ){for( int i=0;i<a.Length;i++ ) a[i] = false; }
	}

	public static void clearInt( bool[][][] x ){
		// Despite the name, this overload takes bool arrays and sets every element to false.
		foreach( bool[][] a in x ){foreach( bool[] b in a ) { for( int i=0;i<b.Length;i++ ) b[i] = false; } }
	}

	public static void clearDouble( double[][] x ){
		foreach( double[] a in x ){for( int i=0;i<a.Length;i++ ) a[i] = 0.0; }
	}

	public static void clearDouble( double[][][] x ){
		foreach( double[][] a in x ){foreach( double[] b in a ) { for( int i=0;i<b.Length;i++ ) b[i] = 0.0; } }
	}


	/// <summary>
	/// Seconds per frame at the 40 fps speed that movement values are tuned for.
	/// </summary>
	private static float defaultFrameRate	= 0.025f;	// 40fps
    /**
     * 動作時間を進めるための増加値が返ってくる  一定の動きをさせたい時に使う
     * @return  一フレームに進める値
     */
	public static int getFrameIncrement() {

		// Truncates the ratio of the last frame time to 0.025 s. A 0.05 s frame gives 2, while a
		// 60 fps frame (about 0.0167 s) gives 0, which is raised to the minimum of 1.
		int value = (int) (UnityEngine.Time.deltaTime / defaultFrameRate);
		if (value < 1){
			value = 1;
		}
		return value;
	}

   /**
    * 指定フレームにする処理
    * @param		frame	目指す数
    * @return  指定フレームになるような走る数
    */
	public static int getFrameIncrement(int frame) {
		// Divides a frame count by the current step: 10 frames at step 2 gives 5 calls. The
		// minimum of 1 means at least one call is always returned.
		int value = frame / getFrameIncrement();
		if (value < 1){
			value = 1;
		}
		return value;
	}

   /**
    * 40fps 基準で返ってくる
    * @return  一定の動きに進めるための数値  浮動小数で返ってくる
    */
	public static float getFrameIncrementF() {
	   // Unrounded form of the same ratio with no minimum, so fast frames return values below 1.
	   return UnityEngine.Time.deltaTime / defaultFrameRate;
	}
}

public static class ExtentionMethod{
  public static byte[] getBytes(this String str){
    // Encodes the string as UTF-8 bytes.
    return System.Text.Encoding.UTF8.GetBytes(str.ToCharArray());
  }

  public static char charAt(this String str, int x){
    // Takes a one-character substring and parses it back to a char; an index out of range throws
    // from Substring.
    return char.Parse(str.Substring(x, 1));
  }

  public static String substring(this String str, int index, int end_index){
    // Converts a start and end index into .NET's start and length: "abcdef".substring(1, 4)
    // becomes Substring(1, 3), giving "bcd".
    return str.Substring(index, end_index - index);
  }

  public static String substring(this String str, int index){
    return str.Substring(index);
  }

  public static int indexOf(this String str, String search){
    return str.IndexOf(search);
  }

  public static Object get(this System.Collections.Hashtable hash, String key){
    // The Hashtable indexer returns null for a missing key instead of throwing.
    return hash[key];
  }

  public static void put(this System.Collections.Hashtable hash, String key, Object o){
    // The indexer adds the key or overwrites an existing value.
    hash[key] = o;
  }
}

 public class Font{
  public int size = 12;
  public int stringWidth(String str){
    // Width comes from ImageFont at this size; height is the size itself.
    return ImageFont.getStrWidth(str, size);
  }
  public int getHeight(){
    return size;
  }
}

public class Frame{

   /**
    * ソフトキーの押されているかのフラグ
    */
    public static int SOFT_KEY_1 = 1;
    public static int SOFT_KEY_2 = 2;



   /**
    * ソフトキーの文字を入れる
    * @param keyID  ↑ 1を入れる　もしくは　↓ 2を入れる
    * @param  str   入れる文字
    */
	public void setSoftLabel(int keyID, String str){
      // Key IDs are 1-based while the SoftKey enum is taken 0-based, so SOFT_KEY_1 maps to 0 and
      // SOFT_KEY_2 maps to 1.
      VirtualPad.setSoftKey(str, (VirtualPad.SoftKey)(keyID - 1));
	}
}

public class Graphics {

  /// <summary>
  /// Shared by every Graphics instance; they are only created by the parameterless constructor.
  /// </summary>
  private static MyWork w;

  public static PixelDraw pd;
  public static ImageFont ifont;
  public enum Mode { NORMAL, BUFFER };

  private PixelDraw.ImageSet buf_img = null;
  private UnityEngine.Color[] buf_c;
  private int buf_w;
  private int buf_h;
  private Mode mode;

  public static int FLIP_VERTICAL = 2;
  public static int FLIP_HORIZONTAL = 1;
  public static int FLIP_NONE = 0;

  private PixelDraw.FlipMode flipMode;

  private UnityEngine.Color color = UnityEngine.Color.black;

  public Graphics(){
    // Only the first parameterless construction creates the shared drawers, and later ones reuse
    // them. A Graphics made in this way stays in NORMAL mode and draws straight to pd.
    if(pd == null){
      pd = new PixelDraw();
      ifont = new ImageFont();
      w = new MyWork();
    }
  }

  public Graphics(PixelDraw.ImageSet buf_img){
    // Makes a Graphics that draws into the image's own pixel array. It relies on the static pd, so
    // a parameterless Graphics must have been built before it draws, and it wipes the pixels at
    // once.
    this.buf_img = buf_img;
    buf_c = buf_img.colors;
    bufPixelClear();
    buf_w = buf_img.width;
    buf_h = buf_img.height;
    mode = Mode.BUFFER;
  }

  /// <summary>
  /// In BUFFER mode each draw call is wrapped by onBufferDraw and offBufferDraw, so pd writes into
  /// this buffer only for the length of that call.
  /// </summary>
  private void bufmodeStart(){
    if(mode == Mode.NORMAL){
      return;
    }

    pd.onBufferDraw(buf_c, buf_w, buf_h);
  }


  private void bufmodeEnd(){
    if(mode == Mode.NORMAL){
      return;
    }
    pd.offBufferDraw();
  }

  public void bufPixelClear(){
    // Sets every pixel to fully transparent black; buf_c exists only on buffer-backed instances.
    UnityEngine.Color Icolor = new UnityEngine.Color(0f,0f,0f,0f);
    for(int i=0;i<buf_c.Length;i++){
      buf_c[i] = Icolor;
    }
  }

	public void drawString(String str, int x, int y){
    bufmodeStart();
    ifont.drawString(str, x, y);
    bufmodeEnd();
  }



  public void setColor(int r, int g, int b){
	  // Keeps the font colour and the fill colour in step, so text and rectangles use the same
	  // colour.
	  ifont.setColor(r, g, b);
    this.color = w.newColor(r,g,b,255);
  }


  public void setColor(int r, int g, int b, int a){
    ifont.setColor(r, g, b, a);
    this.color = w.newColor(r,g,b,a);
  }



  public void setColor(int[] rgba){

	 // Arrays of three or fewer elements are treated as opaque; longer ones take element 3 as
	 // alpha.
	 if(rgba.Length<=3){
       ifont.setColor(rgba[0], rgba[1], rgba[2], 255);
       this.color = w.newColor(rgba[0],rgba[1],rgba[2],255);
    }else{
      ifont.setColor(rgba[0], rgba[1], rgba[2], rgba[3]);
      this.color = w.newColor(rgba[0],rgba[1],rgba[2],rgba[3]/255f);
    }

  }

  public void setColor(UnityEngine.Color c){
    ifont.setColor(c);
    this.color = c;
  }


  public void drawImage(Image img, int x, int y){
    bufmodeStart();
    pd.setAlpha(img.alpha);
    pd.drawImg(img.imgset, x, y);
    bufmodeEnd();
  }

  public void drawImage(Image img, int x, int y, int xx, int yy, int w, int h){
    bufmodeStart();
    pd.setAlpha(img.alpha);
    pd.drawImg(img.imgset, x, y, xx, yy, w, h);
    bufmodeEnd();
  }




  public void fillRect(int x, int y, int w, int h){
    bufmodeStart();
    pd.fillRect(this.color, x, y, w, h);
    bufmodeEnd();
  }


  public void drawScaledImage(Image img, int x, int y, int w, int h, int x2, int y2, int w2, int h2){
    bufmodeStart();
    pd.setAlpha(img.alpha);
    pd.drawImgScale(img.imgset, x, y, w, h, x2, y2, w2, h2);
    bufmodeEnd();
  }


  public void drawScaledImageCenter(Image img, int x, int y, int w, int h){
    // Shifts the target so that (x, y) is its centre: x = 100 with w = 40 draws from 80. The whole
    // source image is used.
    drawScaledImage(img, x - (w / 2), y - (h / 2), w, h, 0, 0, img.getWidth(), img.getHeight());
  }

  public void drawScaledImageCenter(Image img, int x, int y, int w, int h, int x2, int y2, int w2, int h2){
    drawScaledImage(img, x - (w / 2), y - (h / 2), w, h, x2, y2, w2, h2);
  }



  public static int[] getColorOfRGB(int r, int g, int b){
    // Returns a new array holding the channels with alpha 255, for use with setColor(int[]).
    return new int[]{r,g,b,255};
  }

  public static int[] getColorOfRGB(int r, int g, int b, int a){
    return new int[]{r,g,b,a};
  }

  public void setFlipMode(int mode){
    // The int is cast straight to PixelDraw.FlipMode and applied to the shared drawer, so it
    // affects every Graphics instance.
    flipMode = (PixelDraw.FlipMode)mode;
    pd.setFlipMode(flipMode);
  }

}

public class HashTable{

}

public class HomeSubBase{

}

public class Image{

  public PixelDraw.ImageSet imgset;

  public float alpha = 1;

  /// <summary>
  /// Wraps a PixelDraw image set; alpha starts at 1 (opaque) and is applied each time the image is
  /// drawn.
  /// </summary>
  public Image(PixelDraw.ImageSet img){
    imgset = img;
  }

  static public Image createImage(int w, int h){
    // Backs the new image with a fresh w×h texture under an empty name.
    PixelDraw.ImageSet img = new PixelDraw.ImageSet("", new UnityEngine.Texture2D(w, h));

    return new Image(img);
  }


  public Graphics getGraphics(){
    // Each call makes a new buffer Graphics, whose constructor clears every pixel, so calling it
    // again erases what was drawn before.
    Graphics g = new Graphics(imgset);

    return g;
  }


  public int getWidth(){
    return imgset.width;
  }

  public int getHeight(){
    return imgset.height;
  }

  public void dispose(){
    // Releases the image through PixelDraw by its name.
    PixelDraw.imgDispose(imgset.name);
  }

  public void setAlpha(int a){
    // Scales 0–255 to 0–1 (128 gives about 0.502), with 255 set to exactly 1.
    alpha = a / 255f;
    if(a == 255){
      alpha = 1;
    }
  }

  public void setAlpha(float a){
    alpha = a;
  }



  public void setTransparentColor(int[] rgb){
  }

  public void setTransparentEnabled(bool b){
  }




}
