/// <summary>
/// Scrolls a background made of tile rows that slide in alternating directions. draw moves and
/// draws every tile, drops tiles that have left the screen, and adds a fresh column of eleven tiles
/// once the newest one has moved far enough. Each tile image is picked at random. The constructor
/// runs 130 updates without drawing, so the first frame already shows a filled screen.
/// </summary>
internal class StoryBack {
    private enum TileType {
        NONE = 0,
        CHARA = 1,
        MARK = 2
    }

    /// <summary>
    /// A tile moves by speed times Time.deltaTime, so its speed is in pixels per second and does
    /// not depend on frame rate. It is marked dead past x -60 or 300, after it has been drawn that
    /// frame.
    /// </summary>
    private class Tile {
        private Image img;
        public float x;
        public int y;
        private float speed;
        private bool dead = false;
        
        public Tile(Image img, int x, int y, float speed) {
            this.img = img;
            this.x = x;
            this.y = y;
            this.speed = speed;
        }
        
        public void draw(Graphics g, tips_Doja5_draw tDd) {
            // predraw is static, so it is shared by every StoryBack; it hides tiles during the
            // pre-roll.
            if (!predraw) {
                tDd.drawImage(g, img, (int)x, y);
            }
            
            x += this.speed * UnityEngine.Time.deltaTime;
            if (x < -60 || x > 300) {
                dead = true;
            }
        }
        
        public bool isDead() {
            return dead;
        }
    }
    
    private MyWork w;
    private Image[] img_tile_c = new Image[5];
    private Image[] img_tile_m = new Image[8];
    /// <summary>
    /// Each index's value is passed to w.kakuritu when that image is chosen; the arrays match the
    /// image arrays in length.
    /// </summary>
    private int[] per_c = new int[]{ 50, 40, 30, 30, 1 };
    private int[] per_m = new int[]{ 50,50,40,30,20,10,5,1 };
    private System.Collections.Generic.List<Tile> list_tile = new System.Collections.Generic.List<Tile>();
    private int makeNextTile_count = 0;
    /// <summary>
    /// Pixels per second; even rows move right and odd rows move left.
    /// </summary>
    private float speed = 75;
    
    public StoryBack(Graphics g, tips_Doja5_draw tDd) {
        w = new MyWork();
        for (int i = 0; i < img_tile_c.Length; i++) {
            img_tile_c[i] = tDd.load_image("img/story/back/c" + (i+1) + ".gif");
        }
        for (int j = 0; j < img_tile_m.Length; j++) {
            img_tile_m[j] = tDd.load_image("img/story/back/m" + (j+1) + ".gif");
        }
        
        // Each pre-roll call advances by the Time.deltaTime current at construction.
        predraw = true;
        for (int k = 0; k < 130; k++) {
            draw(g, tDd);
        }
        predraw = false;
    }
    
    private static bool predraw = true;
    public void draw(Graphics g, tips_Doja5_draw tDd) {
        // i-- after RemoveAt keeps the tile that moved into slot i from being skipped.
        for (int i = 0; i < list_tile.Count; i++) {
            list_tile[i].draw(g, tDd);
            if (list_tile[i].isDead()) {
                list_tile.RemoveAt(i);
                i--;
            }
        }
        
        makeNextTile();
    }

    private void makeNextTile() {
        // The newest tile is row 10, an even row that starts at -56 and moves right. A new column
        // is added once it has passed -26, 30 pixels on, about 0.4 s at 75 px/s.
        if (list_tile.Count > 0 && list_tile[list_tile.Count-1].x < -26) {
            return;
        }
        for (int i = 0; i < 11; i++) {
            list_tile.Add(makeTile(i, makeNextTile_count));
        }
        makeNextTile_count++;
    }
    
    private Tile makeTile(int row, int makecount) {
        Image img = getTileImage(row, makecount);
        
        int x, y;
        float speed;
        // Rows sit 32 pixels apart, from y -56 to 264. Even rows enter from x -56 and odd rows
        // from x 264.
        y = -56 + row * 32;
        if (row % 2 == 0) {
            x = -56;
            speed = this.speed;
        } else {
            x = 264;
            speed = -this.speed;
        }
        
        return new Tile(img, x, y, speed);
    }
    
    private Image getTileImage(int row, int makecount) {
        TileType tiletype = TileType.NONE;
        
        // The tile type alternates by row and by batch, like a checkerboard. A random index is
        // drawn and accepted only when w.kakuritu returns true for its value; otherwise the loop
        // draws again.
        while (true) {
			if (row % 2 == 0) {
				if (makecount % 2 == 0) {
					tiletype = TileType.CHARA;
				} else {
					tiletype = TileType.MARK;
				}
			} else {
				if (makecount % 2 == 0) {
					tiletype = TileType.MARK;
				} else {
					tiletype = TileType.CHARA;
				}
			}
			
			int num = 0;
			if (tiletype == TileType.CHARA) {
				num = w.random(img_tile_c.Length);
				
				if (w.kakuritu(per_c[num])) {
					return img_tile_c[num];
				}
			} else {
				num = w.random(img_tile_m.Length);
				
				if (w.kakuritu(per_m[num])) {
					return img_tile_m[num];
				}
			}
		}
    }
}
