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
            ui.text_mymedal = Add<Text>("text_mymedal", root);
            Add<Button>("button_end", root).onClick.AddListener(ui.buttonEnd);

            ui.rect_item_back = (RectTransform)Add<RectTransform>("item_back", root).transform;
            ui.item_base = Add<MyPurchaseUIItem>("item", ui.rect_item_back.gameObject);
            ui.item_base.text_name = Add<Text>("text_name", ui.item_base.gameObject);
            ui.item_base.text_price = Add<Text>("text_price", ui.item_base.gameObject);
            ui.item_base.button = ui.item_base.gameObject.AddComponent<Button>();
            ui.item_base.gameObject.SetActive(false);

            ui.ob_failed = Add<RectTransform>("failed", root).gameObject;
            Add<Text>("text", ui.ob_failed).text = "購入できませんでした。";
            Add<Button>("button_ok", ui.ob_failed).onClick.AddListener(ui.buttonFailed);
            ui.ob_failed.SetActive(false);

            Host.RegisterPrefab("Prefabs/MyPurchaseUI", root);
        }

        /// <summary>A UI child of parent carrying T.</summary>
        static T Add<T>(string name, GameObject parent) where T : Component
        {
            GameObject g = new GameObject(name, typeof(RectTransform));
            g.transform.SetParent(parent.transform);
            return g.GetComponent<T>() ?? g.AddComponent<T>();
        }
    }
}
