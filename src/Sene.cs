/*
 * The game's scene ids, beside commonSene's title, explain, main and end.
 */
public class Sene : commonSene {
	public static int HOME = 3; // ホーム
	public static int DANGEON = 4; // ダンジョン
	public static int STORY = 5; // ストーリー
}
