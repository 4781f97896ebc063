/*
 * Generates mazes as x by y int grids in which carved cells are set to 1. make digs passages two
 * cells at a time from the centre. make2 adds random one-cell walks to make's result to open
 * rooms. make3 is make without keeping cells on odd coordinates. Each method loops until the
 * carved share reaches its target percentage.
 */
using UnityEngine;

using System;

using EvteDor;

		/*
 * 迷路自動生成クラス

 */
public class tip_AutoMero{

		Random rand;

		public tip_AutoMero(){
			rand = new Random();
		}

		// 迷路生成

		public int[][] make(int x, int y, int d){

			var mero = Etc.newInt(x,y);

			int count=0;
			int next_x, next_y;
			// Starting on odd coordinates keeps the two-cell walk on odd cells, so the even cells
			// between them act as walls.
			int cur_x = x/2;
			int cur_y = y/2;
			int[] dx = {0, -2, 0, 2};
			int[] dy = {2, 0, -2, 0};
			int[] dx2 = {0, -1, 0, 1};
			int[] dy2 = {1,0, -1, 0};
			int dir;

			if (cur_x%2 == 0){
				cur_x++;
			}
			if (cur_y%2 == 0){
				cur_y++;
			}
			
			while(true){
				dir = Mathf.Abs(rand.nextInt()%4);
				next_x = cur_x + dx[dir]; 
				next_y = cur_y + dy[dir]; 
				// Targets on the outer border are rejected, so the edge rows and columns are never
				// carved.
				if (next_x > 0 && next_x < x - 1 && next_y > 0 && next_y < y - 1){
					if (mero[next_x][next_y] > 0){
						// A carved target is joined only on a 1 in 1000 roll, by opening just the
						// wall between, which makes a loop. Otherwise the walk jumps to a random
						// carved cell on odd coordinates and continues from there.
						if (Mathf.Abs(rand.nextInt()%1000) == 0){
							count++;
							mero[cur_x + dx2[dir]][cur_y + dy2[dir]] = 1;
						} else {
							while(true){
								cur_x = Mathf.Abs(rand.nextInt()%(x - 2)) + 1;
								cur_y = Mathf.Abs(rand.nextInt()%(y - 2)) + 1;
								if (cur_x < (x - 2) && cur_x%2 == 0){
									cur_x++;
								}
								if (cur_y < (y - 2) && cur_y%2 == 0){
									cur_y++;
								}
								if (mero[cur_x][cur_y] == 1 && cur_x%2 == 1 && cur_y%2 == 1){
									break;
								}
							}
						}
					} else {
						count += 2;
						mero[next_x][next_y] = 1;
						mero[cur_x + dx2[dir]][cur_y + dy2[dir]] = 1;
						cur_x = next_x;
						cur_y = next_y;
					}
				}
				// d is a percentage of all cells. A 21 by 21 grid with d 40 stops once count
				// reaches 177, since 176*100/441 is 39.
				if ((count * 100)/(x * y) >= d){
					break;
				}
			}
			
		
			return mero;
		}

		// 迷路生成2(拡張した迷路)

		public int[][] make2(int x, int y, int d, int dd, int roomSize){

		
		int[][] mero;

			int i;
			int count = 0;
			int next_x, next_y;
			int cur_x = x/2;
			int cur_y = y/2;
			int[] dx3;
			int[] dy3;
			int dir;

			// dd becomes a total target on top of d. count rises on every in-bounds walk step,
			// even onto cells already set to 1. Each walk continues while a 0 to 99 roll is below
			// roomSize.
			dd += d;
			mero = make(x, y, d);
			count = 0;
			for (i = 0; i < x; i++){
				for (int j = 0; j < y; j++){
					if (mero[i][j] == 1){
						count++;
					}
				}
			}
			cur_x = 0;
			cur_y = 0;
			dir = 0;
			dx3 = new int[] {0, -1, 0, 1};
			dy3 = new int[] {1, 0, -1, 0};
			while((count * 100) / (x * y) < dd){
				do{
					cur_x = 1 + Mathf.Abs(rand.nextInt()%(x - 1));
					cur_y = 1 + Mathf.Abs(rand.nextInt()%(y - 1));
				} while (mero[cur_x][cur_y] != 1);
				
				while (Mathf.Abs(rand.nextInt()%100) < roomSize){
					dir = Mathf.Abs(rand.nextInt()%4);
					next_x = cur_x + dx3[dir];
					next_y = cur_y + dy3[dir];
					if (next_x > 0 && next_x < x - 1 && next_y > 0 && next_y < y - 1){
						mero[next_x][next_y] = 1;
						cur_x = next_x;
						cur_y = next_y;
						count++;
					}
				}
			}
			return mero;
		}

		// 迷路生成３(途中にゴールできない可能性がある迷路)
		public int[][] make3(int x, int y, int d) {
			var mero = Etc.newInt(x,y);
			int count = 0;
			int next_x, next_y;
			int cur_x = x / 2;
			int cur_y = y / 2;
			int[] dx = new int[4] { 0, -2, 0, 2 };
			int[] dy = new int[4] { 2, 0, -2, 0 };
			int[] dx2 = new int[4] { 0, -1, 0, 1 };
			int[] dy2 = new int[4] { 1, 0, -1, 0 };
			int dir;

			while (true) {
				dir = Mathf.Abs(rand.nextInt() % 4);
				next_x = cur_x + dx[dir];
				next_y = cur_y + dy[dir];
				if (next_x > 0 && next_x < x - 1 && next_y > 0 && next_y < y - 1) {
					if (mero[next_x][next_y] > 0) {
						if (Mathf.Abs(rand.nextInt() % 1000) == 0) {
							count++;
							mero[cur_x + dx2[dir]][cur_y + dy2[dir]] = 1;
						} else {
							do {
								cur_x = Mathf.Abs(rand.nextInt() % (x - 2)) + 1;
								cur_y = Mathf.Abs(rand.nextInt() % (y - 2)) + 1;
							} while (mero[cur_x][cur_y] != 1);
						}
					} else {
						count += 2;
						mero[next_x][next_y] = 1;
						mero[cur_x + dx2[dir]][cur_y + dy2[dir]] = 1;
						cur_x = next_x;
						cur_y = next_y;
					}
				}
				if (count * 100 / (x * y) >= d) {
					break;
				}
			}
			
			return mero;
		}
}
