// The on-screen pad's scene objects, built in code as the Unity editor wired them: the CanvasScaler,
// a portrait and a landscape root each holding the five parts (screen, cross, pad, soft keys, sound)
// in VirtualPadPositioning.Parts order, the settings button, and the edit panel (ob_setting) holding
// the reset button and the inactive handle (VirtualPadCtr.Ctr with its corner knob) cloned per part.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class PadScene
    {
        static readonly string[] parts = { "screen", "cross", "pad", "soft", "sound" };

        public static void Build(GameObject canvas)
        {
            VirtualPadPositioning vpp = Add<VirtualPadPositioning>("VirtualPadPositioning", canvas);
            vpp.canvasScaler = canvas.AddComponent<CanvasScaler>();
            vpp.portrait_ob = Add<RectTransform>("portrait", canvas).gameObject;
            vpp.landscape_ob = Add<RectTransform>("landscape", canvas).gameObject;
            vpp.p_parts = new GameObject[parts.Length];
            vpp.l_parts = new GameObject[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                vpp.p_parts[i] = Add<RectTransform>(parts[i], vpp.portrait_ob).gameObject;
                vpp.l_parts[i] = Add<RectTransform>(parts[i], vpp.landscape_ob).gameObject;
            }
            Add<Button>("button_setting", canvas).onClick.AddListener(vpp.buttonSetting);

            vpp.ob_setting = Add<RectTransform>("setting", canvas).gameObject;
            Add<Button>("button_reset", vpp.ob_setting).onClick.AddListener(vpp.buttonReset);
            vpp.ctr_base = Add<VirtualPadCtr.Ctr>("ctr", vpp.ob_setting);
            vpp.ctr_base.ob_size = Add<RectTransform>("size", vpp.ctr_base.gameObject).gameObject;
            vpp.ctr_base.ob_size.transform.localPosition = new Vector3(50, 50, 0);   // the handle's corner
            vpp.ctr_base.gameObject.SetActive(false);
            vpp.ob_setting.SetActive(false);
        }

        /// <summary>A UI child of parent carrying T.</summary>
        internal static T Add<T>(string name, GameObject parent) where T : Component
        {
            GameObject g = new GameObject(name, typeof(RectTransform));
            g.transform.SetParent(parent.transform);
            return g.GetComponent<T>() ?? g.AddComponent<T>();
        }
    }
}
