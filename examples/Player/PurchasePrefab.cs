// The medal shop's prefab "Prefabs/MyPurchaseUI", built in code as the Unity editor wired it: the
// window with MyPurchaseUI (product IDs and the medals each pack gives: 1, 5, 10, 15, 20), its close
// button, the list back holding the inactive item button (MyPurchaseUIItem with name and price Texts
// and a Button) that the shop clones per product, the failure panel with its OK button, and the
// label of medals held.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class PurchasePrefab
    {
        public static void Register()
        {
            GameObject root = new GameObject("MyPurchaseUI", typeof(RectTransform));
            MyPurchaseUI ui = root.AddComponent<MyPurchaseUI>();
            ui.itemIDs = new string[] { "medal1", "medal5", "medal10", "medal15", "medal20" };
            ui.itemAddMedalNum = new int[] { 1, 5, 10, 15, 20 };
            ui.text_mymedal = PadScene.Add<Text>("text_mymedal", root);
            PadScene.Add<Button>("button_end", root).onClick.AddListener(ui.buttonEnd);

            ui.rect_item_back = PadScene.Add<RectTransform>("item_back", root);
            ui.item_base = PadScene.Add<MyPurchaseUIItem>("item", ui.rect_item_back.gameObject);
            ui.item_base.text_name = PadScene.Add<Text>("text_name", ui.item_base.gameObject);
            ui.item_base.text_price = PadScene.Add<Text>("text_price", ui.item_base.gameObject);
            ui.item_base.button = ui.item_base.gameObject.AddComponent<Button>();
            ui.item_base.gameObject.SetActive(false);

            ui.ob_failed = PadScene.Add<RectTransform>("failed", root).gameObject;
            PadScene.Add<Text>("text", ui.ob_failed).text = "購入できませんでした。";
            PadScene.Add<Button>("button_ok", ui.ob_failed).onClick.AddListener(ui.buttonFailed);
            ui.ob_failed.SetActive(false);

            Host.RegisterPrefab("Prefabs/MyPurchaseUI", root);
        }
    }
}
