// The ranking window's prefabs as the Unity editor would hold them, built in code on the Unity
// stand-in and registered for Resources.Load: Prefabs/Ranking (RankingWindow and its rows),
// Prefabs/nowloading and Prefabs/InfoWindow (MyWindowCtr's OK popup).
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Prefab roots are built with no parent, and each is registered under the same path that
    /// Resources.Load asks for.
    /// </summary>
    public static class RankingPrefabs
    {
        public static void Register()
        {
            Host.RegisterPrefab("Prefabs/Ranking", Ranking());
            // The loading prefab is a bare RectTransform object with no other component.
            Host.RegisterPrefab("Prefabs/nowloading", Part("nowloading", null));
            Host.RegisterPrefab("Prefabs/InfoWindow", InfoWindow());
        }

        /// <summary>
        /// Every object gets RectTransform first, then the requested types. For example,
        /// Part("line", g, typeof(RankingWindowLine), typeof(Button)) creates a GameObject with
        /// [RectTransform, RankingWindowLine, Button]. A null parent leaves the object at the root,
        /// as a prefab root needs.
        /// </summary>
        static GameObject Part(string name, GameObject parent, params System.Type[] types)
        {
            // The array is one longer than types: slot 0 holds RectTransform, and CopyTo puts the
            // caller's types from slot 1 on.
            var t = new System.Type[types.Length + 1];
            t[0] = typeof(RectTransform);
            types.CopyTo(t, 1);
            var g = new GameObject(name, t);
            if (parent != null) g.transform.SetParent(parent.transform);
            return g;
        }

        static Text Text(string name, GameObject parent)
        {
            return Part(name, parent, typeof(Text)).GetComponent<Text>();
        }

        /// <summary>
        /// The listener is a method group bound to an existing component, so the component that
        /// owns the handler must be built before the button.
        /// </summary>
        static void Button(string name, GameObject parent, UnityEngine.Events.UnityAction click)
        {
            Part(name, parent, typeof(Button)).GetComponent<Button>().onClick.AddListener(click);
        }

        static GameObject Ranking()
        {
            // CanvasGroup sits on the root because GOEffectFadeOutNormalToThin lowers that group's
            // alpha. Disabling the effect below keeps its Update from running, so the window does
            // not fade out as soon as it appears.
            GameObject root = Part("Ranking", null, typeof(CanvasGroup), typeof(RankingWindow), typeof(GOEffectFadeOutNormalToThin));
            RankingWindow w = root.GetComponent<RankingWindow>();
            w.ef_out = root.GetComponent<GOEffectFadeOutNormalToThin>();
            w.ef_out.enabled = false;
            w.text_stageName = Text("Text_stageName", root);
            w.text_rankingName = Text("Text_rankingName", root);
            w.text_entryNum = Text("Text_entryNum", root);
            w.text_name = Text("Text_name", root);
            w.text_score = Text("Text_score", root);
            w.text_rank = Text("Text_rank", root);
            Button("Button_top", root, w.button_top);
            Button("Button_near", root, w.button_near);
            Button("Button_cancel", root, w.button_cancel);
            w.ob_top = Part("top", root);
            w.ob_near = Part("near", root);
            // Only the top page shows at first; the near page stays hidden until it is switched
            // to.
            w.ob_near.SetActive(false);
            // The top page gets 30 rows and the near page 21.
            w.line_top = Lines(w.ob_top, 30);
            w.line_my = Lines(w.ob_near, 21);
            return root;
        }

        static RankingWindowLine[] Lines(GameObject parent, int n)
        {
            // Each Lines call makes its own set of four sprites, shared by every row in that call.
            var okan = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
            var lines = new RankingWindowLine[n];
            for (int i = 0; i < n; i++)
            {
                // Each row is itself a Button whose click goes to that row's
                // RankingWindowLine.button.
                GameObject g = Part("line", parent, typeof(RankingWindowLine), typeof(Button));
                lines[i] = g.GetComponent<RankingWindowLine>();
                lines[i].sprites_okan = okan;
                g.GetComponent<Button>().onClick.AddListener(lines[i].button);
                Part("back", g, typeof(UnityEngine.UI.Image));
                Text("Text_rank", g);
                // The okan image is nested inside back_rank.
                Part("okan", Part("back_rank", g, typeof(UnityEngine.UI.Image)), typeof(UnityEngine.UI.Image));
                Text("Text_name", g);
                Text("Text_score", g);
                // The level, time and replay texts are grouped under one child named sub.
                GameObject sub = Part("sub", g);
                Text("Text_lv", sub);
                Text("Text_time", sub);
                Text("Text_replay", sub);
            }
            return lines;
        }

        static GameObject InfoWindow()
        {
            // The visible parts hang under the child named window, not under the root that carries
            // MyWindowCtr.
            GameObject root = Part("InfoWindow", null, typeof(MyWindowCtr));
            MyWindowCtr c = root.GetComponent<MyWindowCtr>();
            c.window = Part("window", root);
            // text_baseImage takes the RectTransform of the back Image, not the Image itself.
            c.text_baseImage = Part("back", c.window, typeof(UnityEngine.UI.Image)).GetComponent<RectTransform>();
            c.text_title = Text("Text_title", c.window);
            c.text_coment = Text("Text_coment", c.window);
            Button("Button_ok", c.window, c.okClick);
            return root;
        }
    }
}
