/*
 * The scene object "GameData": holds the system data (SaveData: settings, pad layout, item
 * options, ranking) loaded from sysdata.dat in the save folder when it wakes, and saves it there.
 * Also the save folder, the UI sounds and the ranking check keys.
 */
using UnityEngine;

namespace My
{
	public class GameData : MonoBehaviour
	{
		public static bool DEBUG = false;

		public SaveData sd;

		private static string path = "sysdata.dat";

		void Awake()
		{
			MyWork w = new MyWork();
			if (w.isDFileMobile(getSaveFolderPath() + path))
			{
				sd = LitJson.JsonMapper.ToObject<SaveData>(w.loadDmobile(getSaveFolderPath() + path));
			}
			else
			{
				sd = new SaveData();
			}
		}

		public void save()
		{
			new MyWork().saveDmobile(getSaveFolderPath() + path, LitJson.JsonMapper.ToJson(sd));
		}

		public static string getSaveFolderPath()
		{
			return Application.persistentDataPath + "/";
		}

		public static void seOK()
		{
			commonCanvas.so.se(0);
		}

		public static void seCancel()
		{
			commonCanvas.so.se(1);
		}

		public static void seSelect()
		{
			commonCanvas.so.se(2);
		}

		// ランキングの返事の確かめ用（鍵・IV・ソルト）
		public static string getCakeK()
		{
			return "RANKING_KEY____PLACEHOLDER_32CHR";
		}

		public static string getCakeF()
		{
			return "RANKING_IV_____PLACEHOLDER_32CHR";
		}

		public static string getCakeS()
		{
			return "RANKING_SALT___PLACEHOLDER_32CHR";
		}
	}
}
