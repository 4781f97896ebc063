// The scene that the Unity editor would hold for the game, built in code on the Unity stand-in:
// the "GameData" object, the "Canvas" with the on-screen pad, an EventSystem and the start
// object. Then frames are run and keys pressed as a player would.
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class Scene
    {
        public GameMain Main;
        public VirtualPad Pad;
        public GameObject Canvas;

        public static Scene Build(string saveFolder, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
        {
            Host.Reset();
            // A new run starts with the game's static input and sound state as a fresh process has it.
            InputKey.allOff(false);
            commonCanvas.so = new EvteDor.MySound();
            commonCanvas.keys.reset();
            commonCanvas.keys.reset2();
            Host.Platform = platform;
            Directory.CreateDirectory(saveFolder);
            Host.PersistentDataPath = saveFolder;
            var s = new Scene();
            new GameObject("EventSystem", typeof(EventSystem));
            new GameObject("GameData", typeof(My.GameData));
            s.Canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var pad = new GameObject("VirtualPad", typeof(RectTransform));
            pad.transform.SetParent(s.Canvas.transform);
            s.Pad = pad.AddComponent<VirtualPad>();
            s.Pad.text_soft = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                var t = new GameObject("Text_soft" + i, typeof(RectTransform));
                t.transform.SetParent(pad.transform);
                s.Pad.text_soft[i] = t.AddComponent<Text>();
            }
            PadScene.Build(s.Canvas);
            PurchasePrefab.Register();
            RankingPrefabs.Register();
            s.Main = new GameObject("GameMain").AddComponent<GameMain>();
            return s;
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) Host.Frame();
        }

        /// <summary>Presses a key for one frame and releases it on the next.</summary>
        public void Key(KeyCode k)
        {
            Host.Press(k); Host.Frame();
            Host.Release(k); Host.Frame();
        }

        /// <summary>Presses an on-screen pad key (a Display.KEY_* code) as a tap would.</summary>
        public void PadKey(int displayKey)
        {
            Pad.vpadButtonDown(displayKey); Host.Frame();
            Pad.vpadButtonUp(displayKey); Host.Frame();
        }

        public string[] SoftLabels { get { return System.Array.ConvertAll(Pad.text_soft, t => t.text); } }

        public void SavePng(string path)
        {
            File.WriteAllBytes(path, GameMain.screen.EncodeToPNG());
        }
    }
}
