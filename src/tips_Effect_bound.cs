/*
 * Computes a bouncing y position, one step per call, with gravity 2. bounds keeps separate state
 * per id in arrays of boundsMax entries, while bound uses single fields for one object. The reset
 * methods set the state back to 0, so the next call starts a new drop.
 */
using UnityEngine;


using EvteDor;
// エフェクト

public class tips_Effect_bound{

		private tips_Doja35_draw tDd = new tips_Doja35_draw();
		private tips_CLDC1_work tCw = new tips_CLDC1_work();
	
		public int bound_y;
		public int bound_sene;
		public int bound_speed;
		public int bound_time;
		public static int boundsMax = 50;
		public int[] bounds_y = new int[boundsMax];
		public int[] bounds_sene = new int[boundsMax];
		public int[] bounds_speed = new int[boundsMax];
		public int[] bounds_time = new int[boundsMax];

		public tips_Effect_bound(){
		}
		
		// 跳ねる処理
		public int bounds(int y, int w, int id){
			var tY = bounds_y;
			var tS = bounds_sene;
			var tSpeed = bounds_speed;
			var tT = bounds_time;
			int gra = 2;
			if (tS[id] == 0) {
				tT[id] = 0;
				tSpeed[id] = 0;
				tY[id] = y - w;
				tS[id] = 1;
			} else if (tS[id] == 1) {
				tSpeed[id] = gra * tT[id];
				tY[id] += tSpeed[id];
				if (tY[id] >= y) {
					tT[id] = 0;
					tY[id] = y;
					tS[id] = 2;
					if (tSpeed[id] <= 0){
						tS[id] = 3;
					}
				}
			} else if (tS[id] == 2) {
				tSpeed[id] -= gra * tT[id];
				tY[id] -= tSpeed[id];
				if (tSpeed[id] <= 0) {
					tSpeed[id] = 0;
					tT[id] = 0;
					tS[id] = 1;
				}
			} else if (tS[id] == 3) {
			} 
			if (tS[id] != 3){
				tT[id]++;
			}
			return tY[id];
		}
	
		public void boundsReset(int id){
			bounds_sene[id] = 0;
		}

		// 跳ねる処理(1個だけの使用を仮定した処理)

		public int bound(int y, int w) {
			int gra = 2;
			if (bound_sene == 0) {
				bound_time = 0;
				bound_speed = 0;
				bound_y = y - w;
				bound_sene = 1;
			} else if (bound_sene == 1) {
				bound_speed = gra * bound_time;
				bound_y += bound_speed;
				if (bound_y >= y) {
					bound_time = 0;
					bound_y = y;
					bound_sene = 2;
					if (bound_speed <= 0){
						bound_sene = 3;
					}
				}
			} else if (bound_sene == 2) {
				bound_speed -= gra * bound_time;
				bound_y -= bound_speed;
				if (bound_speed <= 0) {
					bound_speed = 0;
					bound_time = 0;
					bound_sene = 1;
				}
			} else if (bound_sene == 3) {
			} 
			if (bound_sene != 3){
				bound_time++;
			}
			return bound_y;
		}

		public void boundReset(int id){
			bound_sene = 0;
		}
}
