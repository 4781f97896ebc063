/*
 * CLDC work helper: random numbers and chances, number parsing, splitting text, and the width of
 * text in half-width units (a full-width character counts 2).
 */
using System;

public class tips_CLDC1_work {

	private Random rand = new Random();

	/**
	 * 乱数  0〜n-1
	 */
	public int random(int n) {
		return rand.nextInt() % n;
	}

	/**
	 * 乱数  0〜n
	 */
	public int random2(int n) {
		return rand.nextInt() % (n + 1);
	}

	/**
	 * 確率  percent％でtrue
	 */
	public bool kakuritu(int percent) {
		return random(100) < percent;
	}

	/**
	 * 文字を整数にする  前後の空白と改行は許す
	 */
	public int parse(String s) {
		return int.Parse(s);
	}

	/**
	 * 文字の配列を整数の配列にする
	 */
	public int[] parse(String[] a) {
		int[] n = new int[a.Length];
		for (int i = 0; i < a.Length; i++) {
			n[i] = parse(a[i]);
		}
		return n;
	}

	/**
	 * 文字列で区切る  空の部分も残す
	 */
	public String[] split(String s, String delim) {
		return s.Split(new String[] { delim }, StringSplitOptions.None);
	}

	/**
	 * 半角を1、全角を2とした文字の幅
	 */
	public int length2(String s) {
		int n = 0;
		foreach (char c in s) {
			if (c < 0x80 || (c >= '\uFF61' && c <= '\uFF9F')) {
				n += 1;
			} else {
				n += 2;
			}
		}
		return n;
	}

	/**
	 * 数字を右寄せで width 桁にする  空きは空白
	 */
	public String space(int num, int width) {
		return ("" + num).PadLeft(width);
	}

	public int abs(int x) {
		return Math.Abs(x);
	}

	/**
	 * DoJaのフレーム待ち  Unityではフレームごとに呼ばれるので待たない
	 */
	public void sleepWait(int ms) {
	}

	/**
	 * 行ごとに分ける
	 */
	public String[] StringLineAll(String s) {
		return split(s.Replace("\r", ""), "\n");
	}

	/**
	 * 各行をカンマで分ける
	 */
	public String[][] outKanmaAll(String[] lines) {
		String[][] a = new String[lines.Length][];
		for (int i = 0; i < lines.Length; i++) {
			a[i] = split(lines[i], ",");
		}
		return a;
	}
}
