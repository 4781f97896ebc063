/*
 * Loads five CSV tables once in the constructor and serves rows and cells from them by id. Each
 * get...Data method scans its table for a row whose first column matches the id and returns null
 * when none does. For the experience table, the match is the first row whose first column is at
 * least the id. The S getters index into that row and the int getters parse the cell. getExpNext
 * and getExpEnemy interpolate linearly between rows of the experience table.
 */
using System;
using EvteDor;

public class Library
{
		public string[][] item;
		public string[][] enemy; 
		public string[][] skill;
		public string[][] exp;
		public string[][] objectt;

		tips_Doja3_work tDw = new tips_Doja3_work();
        tips_CLDC1_work tCw = new tips_CLDC1_work();
        tips_CLDC1_240 tC2 = new tips_CLDC1_240();
        tips_txt_load ttl = new tips_txt_load();
 
		public Library()
		{
			load();
		}

		
		private void load()
		{
			item = loadFile("data/itemData.csv");
			enemy = loadFile("data/enemyData.csv"); 
			skill = loadFile("data/skillData.csv");
			exp = loadFile("data/expData.csv");
			objectt = loadFile("data/objectData.csv");
		}
        /// <summary>
        /// Filters like the exchange screen's loader: trimmed lines under 2 characters and lines
        /// starting with // are skipped, and the remaining rows are copied into an array of exact
        /// length.
        /// </summary>
        private string[][] loadFile(string path)
        {
            string data = ttl.load_txt(path);
            string[] line = tCw.split(data, "\n");
            string[][] a = new string[line.Length][];
            int count = 0;

            for (int i = 0; i < a.Length; i++)
            {
                line[i] = line[i].Trim();

                if (line[i].Length < 2)
                { continue; }

                if (line[i].indexOf("//") == 0)
                { continue; }

				a[count] =tCw.split(line[i], ",");
				count++;
            }
            string[][] result = new string[count][];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = a[i];
            }
            return result;
        }

		/// <summary>
		/// Column 4 is a row's top level and column 3 its value; levels in between are interpolated
		/// from the previous row. With a previous row of 10 and 1000, this row 20 and 3000, level
		/// 15 gives (2000 / 10) * 5 + 1000 = 2000. The step is divided before it is multiplied, so
		/// it is truncated first. A level above every row yields 0.
		/// </summary>
		public int getExpNext(int lv)
		{
			if (lv == 1)
			{
				return tCw.parse(exp[0][3]);
			}

				for (int i = 0; i < exp.Length; i++)
				{
					int level_max=tCw.parse(exp[i][4]);

					if (lv <= level_max)
					{
						int exp_max = tCw.parse(exp[i][3]);

						int exp_p = tCw.parse(exp[i - 1][3]);
						int lv_max = tCw.parse(exp[i][4]);

						int exp_next = exp_p + ((exp_max - exp_p) / (lv_max-tCw.parse(exp[i-1][4])) * (lv - tCw.parse(exp[i-1][4])));

						if (lv_max-lv==0)
						{
							exp_next = exp_max;
						}

						return exp_next;
					}


				}
				return 0;
			

		}
		public int getExpEnemy(int x, int ff)
		{
			// x indexes rate, so it must be 0 to 5; a rate of 100 leaves the value unchanged and
			// 50 halves it.
			int[] rate = { 50, 100, 170, 250, 500, 5000 };
			int exp = getExp(ff, 2);

			if (ff==1)
			{
			}
			else if (ff>=201 && ff<=210)
			{
				if (ff % 10 == 0)
				{
					exp = getExp(ff, 2);
				}
				else
				{
					exp = getExp(1, 2) + ((getExp(ff, 2) - getExp(1, 2)) / 10 * (ff%10));
				}
			}
			else
			{
				// Values between multiples of ten are interpolated from ff - 10, floored at 1. If
				// getExp(13, 2) is 100 and getExp(23, 2) is 300, ff 23 gives 100 + 200 / 10 * 3 =
				// 160, and x 0 then halves it to 80.
				if (ff % 10 == 0)
				{
					exp = getExp(ff, 2);
				}
				else
				{
					int lv_p = ff - 10;
					if (lv_p <= 0)
					{
						lv_p = 1;
					}
					exp = getExp(lv_p, 2) + ((getExp(ff, 2) - getExp(lv_p, 2)) / 10 * (ff % 10));
				}
			}
			exp = (exp * rate[x]) / 100;
			// Any result below 1 is raised to 1.
			if (exp<1)
			{
				exp = 1;
			}
			return exp;
		}

		public string[] getExpData(int id)
		{
			// Returns the first row whose column 0 is at least id, so ids between two rows share
			// the higher row. Past the last row it returns null, and getExpS and getExp then throw
			// NullReferenceException.
			for (int i = 0; i < exp.Length; i++) {
				if (id <= Integer.parseInt(exp[i][0])) {
					return exp[i];
				}
			}
			return null;
		}
		public string getExpS(int id, int index)
		{
			return getExpData(id)[index];
		}
		public int getExp(int id, int index)
		{

			return Integer.parseInt(getExpS(id, index));
		}

        //アイテム詳細--------------------------
		public string[] getItemData(int id)
		{
			// Matches column 0 exactly; an unknown id returns null, and the getItemS and getItem
			// overloads then throw NullReferenceException.
			for (int i = 0; i < item.Length; i++)
			{
				if (id == Integer.parseInt(item[i][0]))
				{
					return item[i];
				}
			}
			return null;
		}
		public string[] getItemData(Item i)
		{
			return getItemData(i.id);
		}
		public string getItemS(int id, int index)
		{
			return getItemData(id)[index];
		}
		public int getItem(int id, int index)
		{

			return Integer.parseInt(getItemS(id, index));
		}
		public string getItemS(Item i,int index)
		{
			return getItemS(i.id, index);
		}
		public int getItem(Item i,int index)
		{
			return getItem(i.id, index);
		}

        //スキル詳細---------------------------
		public string[] getSkillData(int id)
		{
			for (int i = 0; i < skill.Length; i++)
			{
				if (id == Integer.parseInt(skill[i][0]))
				{
					return skill[i];
				}
			}
			return null;
		}
		public string getSkillS(int id, int index)
		{
			return getSkillData(id)[index];
		}
		public int getSkill(int id, int index)
		{

			return Integer.parseInt(getSkillS(id, index));
		}

        //敵詳細------------------------------
		public string[] getEnemyData(int id)
		{
			for (int i = 0; i < enemy.Length; i++)
			{
				if (id == Integer.parseInt(enemy[i][0]))
				{
					return enemy[i];
				}
			}
			return null;
		}
		public string[] getEnemyData(MapChara i)
		{
			return getEnemyData(i.e_id);
		}
		public string getEnemyS(int id, int index)
		{
			return getEnemyData(id)[index];
		}
		public int getEnemy(int id, int index)
		{

			return Integer.parseInt(getEnemyS(id, index));
		}
		public string getEnemyS(MapChara i, int index)
		{
			return getEnemyS(i.e_id, index);
		}
		public int getEnemy(MapChara i, int index)
		{
			return getEnemy(i.e_id, index);
		}

        //オブジェクト詳細---------------------
		public string[] getObjectData(int id)
		{
			for (int i = 0; i < objectt.Length; i++)
			{
				if (id == Integer.parseInt(objectt[i][0]))
				{
					return objectt[i];
				}
			}
			return null;
		}
		public string getObjectS(int id, int index)
		{
			return getObjectData(id)[index];
		}
		public int getObject(int id, int index)
		{

			return Integer.parseInt(getObjectS(id, index));
		}
}
