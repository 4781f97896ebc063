/*
 * Keeps a medal balance, a purchase count and a money total, and saves them to one slot. save
 * turns the object into JSON with LitJson, appends a tab and a MyWork.hash of that JSON with
 * getSalt(), and passes the whole string through w.ango with getKey() and get4(). load runs
 * w.hukugo, splits on the tab, recomputes the hash and copies the values back only when it
 * matches. medal = -1 marks "not read yet", so add, use and the getters first call loadQuiq, which
 * loads only while medal is negative.
 */
using UnityEngine;

public class MyMedal
{
    MyWork w;
    public int purchase_num;
    public int money;
    /// <summary>
    /// -1 is the marker tested by loadQuiq. When no save exists, load leaves it at -1, so each
    /// later read tries load again.
    /// </summary>
    public int medal = -1;
    public int medal2 = 156156;
    public string medal3 = "154845dfsdfa546541651fasf456";
    string path = "systemdatap.dat";
    string getKey()
    {
        return "ENCRYPTION_KEY_PLACEHOLDER_32CHR";
    }
    string get4()
    {
        return "ENCRYPTION_IV__PLACEHOLDER_32CHR";
    }
    string getSalt()
    {
        return "HASHING_SALT___PLACEHOLDER_32CHR";
    }
    /// <summary>
    /// w is created lazily, on first use, because save and load both need it and no constructor
    /// builds it.
    /// </summary>
    void initTool()
    {
        if (w != null)
        {
            return;
        }
        w = new MyWork();
    }


    public void add(int x)
    {
        loadQuiq();
        // On a first add with no save, medal goes from -1 to 0, so add(5) ends at 5.
        if (medal < 0)
        {
            medal = 0;
        }
        // A negative amount is a withdrawal and goes through use's balance check instead.
        if (x < 0)
        {
            use(-x);
            return;
        }
        medal += x;
        // A sum past int.MaxValue wraps negative, so it is pinned to int.MaxValue.
        if (medal < 0)
        {
            medal = int.MaxValue;
        }
        save();
    }

    public void use(int x)
    {
        loadQuiq();
        // Asking for more than the balance changes nothing and saves nothing. For example, use(10)
        // with 7 medals leaves 7.
        if (x > medal)
        {
            return;
        }
        medal -= x;
        if (medal < 0)
        {
            medal = 0;
        }
        save();
    }

    public bool isUse(int x)
    {
        loadQuiq();
        return medal >= x;
    }

    public int getNum()
    {
        loadQuiq();
        return medal;
    }

    /// <summary>
    /// This and addMoney only change memory. The next save writes them.
    /// </summary>
    public void addPurchaseNum()
    {
        purchase_num++;
    }

    public int getPurchaseNum()
    {
        loadQuiq();
        return purchase_num;
    }
    public void addMoney(int x)
    {
        money += x;
    }
    public int getMoney()
    {
        loadQuiq();
        return money;
    }
    public void save()
    {
        initTool();
        if (medal<0)
        {
            medal = 0;
        }
        // LitJson writes the public fields, so medal2 and medal3 go into the JSON too. load copies
        // back only medal, purchase_num and money.
        string saveStr = LitJson.JsonMapper.ToJson(this);
        saveStr = saveStr + "\t" + MyWork.hash(saveStr, getSalt());
        saveStr = w.ango(saveStr, getKey(), get4());
        // WebGL stores the string under the key path with savePref. Other platforms write a file
        // at the save folder plus path.
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            w.savePref(path, saveStr);
        }
        else
        {
            w.saveDmobile(My.GameData.getSaveFolderPath() + path, saveStr);
        }
        //ファイル保存
    }

    public void load()
    {
        initTool();
        string loadolString = string.Empty;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            if (!w.isSaveData(path))
            {
                return;
            }
            loadolString = w.loadPref(path);
        }
        else
        {
            if (!w.isDFileMobile(My.GameData.getSaveFolderPath() + path))
            {
                return;
            }
            loadolString = w.loadDmobile(My.GameData.getSaveFolderPath() + path);
        }
        // An exception from hukugo, a missing tab or a hash mismatch ends load with the current
        // values untouched.
        try
        {
            loadolString = w.hukugo(loadolString, getKey(), get4());
        }
        catch (System.Exception)
        {
            return;
        }
        string[] kugiri = loadolString.Split('\t');
        if (kugiri.Length < 2)
        {
            return;
        }
        string check = MyWork.hash(kugiri[0].Trim(), getSalt());
        kugiri[1] = w.trimSuper(kugiri[1]);
        check = check.Trim();
        if (!kugiri[1].Equals(check))
        {
            return;
        }
        
        

        MyMedal se = LitJson.JsonMapper.ToObject<MyMedal>(kugiri[0]);
        medal = se.medal;
        purchase_num = se.purchase_num;
        money = se.money;
    }

    void loadQuiq()
    {
        if (medal<0)
        {
            load();
        }
    }

}
