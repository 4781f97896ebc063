/*
 * Unity-side work helper: random numbers and chances, colours, the platform, short text helpers,
 * loading prefabs, the once-a-day check, button callbacks, and the wallet's storage: Rijndael
 * (256-bit block, CBC, zero padding) encryption to Base64 text and back, salted SHA-256 digests as hex text,
 * files and PlayerPrefs. Used both as a component and with new.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

public class MyWork : MonoBehaviour
{
    public delegate void ClickMethod();
    public delegate void ClickMethodInt(int index);

    // 乱数 0〜n-1
    public int random(int n)
    {
        return UnityEngine.Random.Range(0, n);
    }

    // 確率 percent％でtrue
    public bool kakuritu(int percent)
    {
        return random(100) < percent;
    }

    // 色 a は 0〜255
    public Color newColor(int r, int g, int b, int a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    // 色 a は 0〜1
    public Color newColor(int r, int g, int b, float a)
    {
        return new Color(r / 255f, g / 255f, b / 255f, a);
    }

    public static bool isPhone()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    /// <summary>
    /// Cuts text into pieces of at most num half-width units (a full-width character counts 2).
    /// </summary>
    public static string[] splitNumHankaku(string text, int num)
    {
        tips_CLDC1_work tCw = new tips_CLDC1_work();
        List<string> list = new List<string>();
        string s = string.Empty;
        foreach (char c in text)
        {
            if (tCw.length2(s + c) > num)
            {
                list.Add(s);
                s = string.Empty;
            }
            s = s + c;
        }
        list.Add(s);
        return list.ToArray();
    }

    // 0埋め
    public string zero(int x, int digits)
    {
        return x.ToString().PadLeft(digits, '0');
    }

    public UnityEngine.Object loadR(string path)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// Makes a copy of the prefab at path under parent, keeping its UI layout.
    /// </summary>
    public static GameObject loadInstantiateUIStatic(string path, Transform parent)
    {
        GameObject ob = (GameObject)Instantiate(Resources.Load(path));
        ob.transform.SetParent(parent, false);
        return ob;
    }

    /// <summary>
    /// True once a day: when today (0:00 reset) is later than lastday, which then becomes today.
    /// </summary>
    public bool isOverTimeDay(ref string lastday)
    {
        string today = DateTime.Now.ToString("yyyyMMdd");
        if (string.CompareOrdinal(today, lastday) > 0)
        {
            lastday = today;
            return true;
        }
        return false;
    }

    public void setButtonClick(Button button, ClickMethodInt method, int index)
    {
        button.onClick.AddListener(() => method(index));
    }

    // 暗号
    public string ango(string text, string key, string iv)
    {
        return Convert.ToBase64String(rijndael(true, Encoding.UTF8.GetBytes(text), key, iv));
    }

    // 復号
    public string hukugo(string text, string key, string iv)
    {
        return Encoding.UTF8.GetString(rijndael(false, Convert.FromBase64String(text), key, iv));
    }

    private static byte[] rijndael(bool encrypt, byte[] data, string key, string iv)
    {
        PaddedBufferedBlockCipher cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new ZeroBytePadding());
        cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(key)), Encoding.UTF8.GetBytes(iv)));
        return cipher.DoFinal(data);
    }

    // ソルト付きハッシュ（16進）
    public static string hash(string text, string salt)
    {
        byte[] h = System.Security.Cryptography.SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(text + salt));
        return hashToString(BitConverter.ToString(h));
    }

    // ハッシュの文字をそろえる
    public static string hashToString(string h)
    {
        return h.Replace("-", string.Empty).ToLowerInvariant();
    }

    // 前後の空白と制御文字を取る
    public string trimSuper(string s)
    {
        return s.Trim().Trim('\0').Trim();
    }

    public void saveDmobile(string path, string data)
    {
        File.WriteAllText(path, data);
    }

    public string loadDmobile(string path)
    {
        return File.ReadAllText(path);
    }

    public bool isDFileMobile(string path)
    {
        return File.Exists(path);
    }

    public void savePref(string key, string data)
    {
        PlayerPrefs.SetString(key, data);
        PlayerPrefs.Save();
    }

    public string loadPref(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public bool isSaveData(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
