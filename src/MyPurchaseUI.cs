/*
 * Runs the medal shop screen as a small state machine polled from Update. init starts MyPurchase
 * and shows the current medal count. In WAIT_STARTITEMGET, waitGetItem waits for the store, builds
 * one button per product and moves to WAIT. A button press in WAIT starts a purchase and moves to
 * BUY. There buyCheck waits for the result, credits medals on success, shows ob_failed on failure
 * and returns to WAIT. buttonEnd copies the balance into gd and closes the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MyPurchaseUI : MonoBehaviour
{
    enum Scene
    {
        NONE,
        WAIT_STARTITEMGET,
        WAIT,
        BUY
    };

    Scene scene = Scene.WAIT_STARTITEMGET;
    int selected_index = -1;

    [Tooltip("テストモード切り替え")]
    public bool testmode = false;
    [Tooltip("アイテムIDをセット。全ストア同じIDにすること。googleplayのテストは次のＩＤを使うandroid.test.purchased　googleはテスト時に本ＩＤテストができない")]
    public string[] itemIDs;
    [Tooltip("googleplay用の公開鍵　アプリのＡＰＩページのライセンスキーのこと")]
    public string googleplay_publickey=string.Empty;
    [Tooltip("各アイテムで手に入るメダル数を設定。ストア登録時と同じ順序でないといけない。")]
    public int[] itemAddMedalNum;

    public MyPurchaseUIItem item_base;
    public RectTransform rect_item_back; 
    public GameObject ob_failed;
    public Text text_mymedal;

    MyPurchase purchase;
    MyMedal medal;
    GameData gd;
    // Use this for initialization
    void Start()
    {
        init();
        
    }

    public void setGameData(GameData gd)
    {
        this.gd = gd;
    }

    /// <summary>
    /// gd must already be set through setGameData. The unread marker -1 is stored as 0.
    /// </summary>
    public void buttonEnd()
    {
        My.GameData.seCancel();
        gd.medal = medal.getNum();
        if (gd.medal < 0)
        {
            gd.medal = 0;
        }
        tempQVGA3_Canvas.stop(false);
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        waitGetItem();
        buyCheck();
    }

    public void init()
    {
        purchase = new MyPurchase();
        purchase.onTestMode(testmode);
        purchase.setItems(itemIDs,googleplay_publickey);
        purchase.start();
        medal = new MyMedal();
        upMyMedalNum();

    }


    /// <summary>
    /// アイテム取得を待つ。
    /// </summary>
    void waitGetItem()
    {
        if (scene!=Scene.WAIT_STARTITEMGET)
        {
            return;
        }
        if (!purchase.isGotItems())
        {
            return;
        }
        makeAllButtons(purchase.getItemData());
        scene = Scene.WAIT;
    }

    void makeAllButtons(UnityEngine.Purchasing.ProductMetadata[] pms)
    {
        Vector2 size = rect_item_back.sizeDelta;
        // The list area grows 80 per product plus 100, so 3 products give a height of 340.
        size.y = pms.Length * 80 + 100;
        rect_item_back.sizeDelta = size;
        for (int i = 0; i < pms.Length; i++)
        {
            makeButton(pms[i], i);
        }
    }

    /// <summary>
    /// ボタンを生成
    /// </summary>
    void makeButton(ProductMetadata pm,int index)
    {
        // Each button is a clone of item_base under the same parent, moved 75 per index below the
        // template, so index 2 sits 150 lower. Scale is reset to one after reparenting.
        GameObject temp = Instantiate(item_base.gameObject) as GameObject;
        temp.transform.SetParent(item_base.transform.parent);
        temp.transform.localScale = Vector3.one;
        RectTransform rt = temp.GetComponent<RectTransform>();
        Vector3 anchorscale = item_base.gameObject.GetComponent<RectTransform>().anchoredPosition3D;
        anchorscale.y -= index * 75;
        rt.anchoredPosition3D = anchorscale;

        MyPurchaseUIItem itemc = temp.GetComponent<MyPurchaseUIItem>();
        itemc.init(pm.localizedTitle, pm.localizedPriceString, index, buttonItem);
        temp.SetActive(true);
    }

    public void buttonItem(int index)
    {
        // Presses are ignored while products are loading or a purchase is pending, so only one
        // purchase runs at a time.
        if (scene!=Scene.WAIT)
        {
            return;
        }
        My.GameData.seOK();
        scene = Scene.BUY;
        buynow_index = index;
        selected_index = index;
        purchase.buy(index);

    }
    int buynow_index = -1;

    void buyCheck()
    {
        if (scene!=Scene.BUY)
        {
            return;
        }
        if (purchase.isBuySuccess())
        {
            // The count and money are set before add, because add's save writes all three values.
            // The localized price is truncated to an int, so 1.99 becomes 1. itemAddMedalNum must
            // follow the store's product order.
            medal.addPurchaseNum();
            medal.addMoney((int)purchase.getItemData()[selected_index].localizedPrice);
            medal.add(itemAddMedalNum[buynow_index]);
            upMyMedalNum();
            scene = Scene.WAIT;
        }
        else if (purchase.isBuyCancel())
        {
            
            scene = Scene.WAIT;
        }
        else if (purchase.isBuyFailed())
        {
            scene = Scene.WAIT;
            // Only a failure that is not a cancel shows the failure panel, and buttonFailed hides
            // it again.
            ob_failed.SetActive(true);
        }
    }

    public void buttonFailed()
    {
        My.GameData.seCancel();
        ob_failed.SetActive(false);
    }

    void upMyMedalNum()
    {
        // Shows 0 instead of -1 when no save has been read yet.
        int a = medal.getNum();
        if (a<0)
        {
            a = 0;
        }
        text_mymedal.text = "x" + a ;
    }
}
