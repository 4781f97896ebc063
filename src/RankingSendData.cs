/*
 * The counts that the net ranking sends beside the score: deepest floor, level, enemies defeated,
 * play time in seconds and game overs, and the number of medal exchanges. It lives in the system
 * data (My.GameData.sd); up copies the counts from the game before a score is sent or saved.
 */
using System;
using UnityEngine;

public class RankingSendData
{
	public int op_score, op_f, op_lv, op_kill, op_time, op_over;
	public int change;
	// 遊んだ時間をここから数える
	public DateTime time_start;

	public static RankingSendData getRankingSendData()
	{
		return GameObject.Find("GameData").GetComponent<My.GameData>().sd.rankSendData;
	}

	// はじめから
	public void afterNew()
	{
		time_start = DateTime.Now;
	}

	// つづきから：やめていた間は数えない
	public void afterLoad()
	{
		time_start = DateTime.Now;
	}

	public void up(GameData gd)
	{
		op_score = gd.score;
		op_f = gd.fMax;
		if (gd.addDangeon == 1 && gd.fMax == 200) op_f = gd.fMax2;
		op_lv = gd.p.lv;
		op_kill = 0;
		for (int i = 0; i < gd.bookEnemy.Length; i++)
		{
			op_kill += gd.bookEnemy[i][1];
		}
		int s = (int)(DateTime.Now - time_start).TotalSeconds;
		op_time += s;
		time_start = time_start.AddSeconds(s);
	}
}
