/*
 * Wraps Unity IAP for a list of consumable products. setItems and onTestMode configure it. start
 * registers each ID under the same name for the Apple, Google Play and Amazon stores and calls
 * UnityPurchasing.Initialize. That finishes asynchronously in OnInitialized, which stores the
 * controller that getItemData and buy depend on, and isGotItems lets a caller poll for it. buy
 * resets buyresult to NONE, then the store callbacks set SUCCESS, CANCEL or FAILED for the caller
 * to poll through the isBuy methods.
 */
using UnityEngine;
using UnityEngine.Purchasing;


public class MyPurchase : IStoreListener
{

    /// <summary>
    /// テストモードを設定。
    /// すべての課金は必ずスルーになり成功する。テスト専用の消費されないアイテム。test.android... を指定すると消費型アイテムのテストも可能。
    /// </summary>
    public void onTestMode(bool b)
    {
        testmode_on = b;
    }

    /// <summary>
    /// 購入するアイテムリストを作る。
    /// </summary>
    bool testmode_on;
 
    /// <summary>
    /// Must be called before start, which reads both items and publickey.
    /// </summary>
    public void setItems(string[] items,string publickey)
    {
        this.items = items;
        this.publickey = publickey;
    }
    string[] items;
    string publickey = string.Empty;

    /// <summary>
    /// 通信を始めストアから必要情報を取得するのでタイミングを調整する。
    /// 設定した後取得完了前にメソッドを呼ぶと以下の関数が実行されない。
    /// </summary>
    public void start()
    {
        // In test mode the fake store runs in its StandardUser UI mode, and below, Microsoft mock
        // billing is switched on.
        var ss = StandardPurchasingModule.Instance();
        if (testmode_on)
        {
            ss.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        }
        //初期構成
        var builder = ConfigurationBuilder.Instance(ss);
        if (testmode_on)
        {
            builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        }
        //アンドロイド用ライセンスキーセット
        if (Application.platform == RuntimePlatform.Android)
        {
            builder.Configure<UnityEngine.Purchasing.IGooglePlayConfiguration>().SetPublicKey(publickey);
        }
        //商品リストをセット
        foreach (string item in items)
        {
            // Each product is Consumable, so it can be bought again and again, and it keeps one ID
            // across all three stores.
            builder.AddProduct(item, ProductType.Consumable, new IDs(){
                { item, AppleAppStore.Name },
                { item, GooglePlay.Name },
                { item, AmazonApps.Name },
            });


        }


        UnityPurchasing.Initialize(this, builder);

    }
    UnityEngine.Purchasing.IStoreController controller;

    //商品情報のメタデーター取得
    public ProductMetadata[] getItemData()
    {
        // Copies metadata in controller.products.all order, the same order buy indexes. controller
        // is null until OnInitialized, so call this only once isGotItems returns true.
        ProductMetadata[] pms = new ProductMetadata[controller.products.all.Length];
        for (int i = 0; i < pms.Length; i++)
        {
            pms[i] = controller.products.all[i].metadata;
        }
        return pms;
    }

    //商品数を返す。
    public int getItemNum()
    {
        return items.Length;
    }

    public bool isGotItems()
    {
        if (controller == null)
        {
            return false;
        }
        return true;
    }

    //購入。
    //引数は商品リストのインデックス
    public void buy(int index)
    {
        // Resetting first keeps an earlier purchase's result from being read as this one's.
        buyresult = BuyResult.NONE;
        controller.InitiatePurchase(controller.products.all[index]);
    }
    public enum BuyResult
    {
        NONE,
        SUCCESS,
        CANCEL,
        FAILED
    }

    BuyResult buyresult = BuyResult.NONE;
    public bool isBuySuccess()
    {
        return buyresult == BuyResult.SUCCESS;
    }
    public bool isBuyCancel()
    {
        return buyresult == BuyResult.CANCEL;
    }
    public bool isBuyFailed()
    {
        return buyresult == BuyResult.FAILED;
    }

  

    //以下、ストア通信終了後呼ばれるインターフェース処理

    /// <summary>
    /// アイテム一覧等の通信完了時に呼ばれる
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    /// <summary>
    /// 初期化失敗時に呼び出される。
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("初期化失敗");
    }

    /// <summary>
    /// 失敗時に呼び出される
    /// </summary>
    /// <param name="i">失敗した商品</param>
    /// <param name="p">失敗理由</param>
    public void OnPurchaseFailed(UnityEngine.Purchasing.Product i, UnityEngine.Purchasing.PurchaseFailureReason p)
    {
        // A user cancel and unavailable purchasing are both reported as CANCEL. Every other reason
        // is FAILED.
        if (p == PurchaseFailureReason.UserCancelled || p == PurchaseFailureReason.PurchasingUnavailable)
        {
            buyresult = BuyResult.CANCEL;
            Debug.Log("購入キャンセル" + i.metadata.localizedTitle + " " + i.metadata.localizedPriceString);
        }
        else
        {
            buyresult = BuyResult.FAILED;
            Debug.Log("失敗(キャンセル以外)" + i.metadata.localizedTitle + " " + i.metadata.localizedPriceString);
        }
    }

    /// <summary>
    /// 購入完了時に呼び出されるメソッド
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // e is not inspected, so the caller decides which product succeeded from its own index.
        // Returning Complete tells Unity IAP the transaction is finished rather than pending.
        buyresult = BuyResult.SUCCESS;
        return PurchaseProcessingResult.Complete;
    }

    //ここまで


    public static AndroidStore androidstore;

}
