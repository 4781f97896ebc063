// Runs the game in the player: builds the scene, runs frames (one each 1/40 s of real time, as a
// device would, so that the ranking server's replies come in between them), presses the keys and
// works the UI parts asked for, writes the screen to a PNG and prints the soft-key labels, the UI
// texts and what the host recorded.
//   --frames N        frames to run (default 200)
//   --key F:KEY       press a Unity KeyCode at frame F (repeatable), e.g. 100:DownArrow
//   --pad F:CODE      tap an on-screen pad key (Display.KEY_* number) at frame F (repeatable)
//   --save DIR        the save folder (persistentDataPath; default ./save)
//   --platform NAME   a RuntimePlatform name (default WindowsPlayer)
//   --png FILE        where the last frame goes (default screen.png)
//   --type F:TEXT     type text at frame F (the password shop reads it)
//   --ranking-server PORT   run the ranking server stand-in on 127.0.0.1:PORT and point RANKING_URL at it
//   --click F:NAME    click the active UI Button named NAME at frame F; NAME#K is the K-th of that name, from 0
//   --text F:NAME:TEXT      enter TEXT into the active InputField named NAME (NAME#K as for --click)
//   --orientation F:NAME    the device's orientation (a DeviceOrientation name) from frame F
//   --drag F:NAME:DX:DY     press the pointer on the active object named NAME, drag it by (DX, DY), release
//   --seed N          seed Unity's Random (default: the clock, as Unity does)
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = 200;
            string save = "save", png = "screen.png";
            var platform = RuntimePlatform.WindowsPlayer;
            var keys = new List<(int, KeyCode)>();
            var pads = new List<(int, int)>();
            var typed = new List<(int, string)>();
            var acts = new List<(int, Action)>();
            int seed = Environment.TickCount;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--frames": frames = int.Parse(v); break;
                    case "--save": save = v; break;
                    case "--png": png = v; break;
                    case "--platform": platform = Enum.Parse<RuntimePlatform>(v); break;
                    case "--key": keys.Add((int.Parse(v.Split(':')[0]), Enum.Parse<KeyCode>(v.Split(':')[1]))); break;
                    case "--pad": pads.Add((int.Parse(v.Split(':')[0]), int.Parse(v.Split(':')[1]))); break;
                    case "--type": typed.Add((int.Parse(v.Split(':')[0]), v.Substring(v.IndexOf(':') + 1))); break;
                    case "--click": acts.Add((At(v), () => Find<Button>(Rest(v)).onClick.Invoke())); break;
                    case "--text": acts.Add((At(v), () => { string[] a = Rest(v).Split(':', 2); Find<InputField>(a[0]).text = a[1]; })); break;
                    case "--orientation": acts.Add((At(v), () => Host.Orientation = Enum.Parse<DeviceOrientation>(Rest(v)))); break;
                    case "--drag": acts.Add((At(v), () => Drag(Rest(v).Split(':')))); break;
                    case "--seed": seed = int.Parse(v); break;
                    case "--ranking-server":
                        new RankingServer(int.Parse(v), My.GameData.getCakeK(), My.GameData.getCakeF(), My.GameData.getCakeS()).Start();
                        Environment.SetEnvironmentVariable("RANKING_URL", "http://127.0.0.1:" + v + "/");
                        break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            Scene scene = Scene.Build(save, platform);
            UnityEngine.Random.InitState(seed);
            var clock = System.Diagnostics.Stopwatch.StartNew();
            for (int f = 0; f < frames && !Host.Quit; f++)
            {
                foreach (var (at, k) in keys) { if (at == f) Host.Press(k); if (at + 1 == f) Host.Release(k); }
                foreach (var (at, k) in pads) { if (at == f) scene.Pad.vpadButtonDown(k); if (at + 1 == f) scene.Pad.vpadButtonUp(k); }
                foreach (var (at, t) in typed) { if (at == f) Host.Type(t); }
                foreach (var (at, a) in acts) { if (at == f) a(); }
                Host.Frame();
                System.Threading.Thread.Sleep(Math.Max(0, (f + 1) * 25 - (int)clock.ElapsedMilliseconds));
            }
            scene.SavePng(png);
            Console.WriteLine("frames run: " + Time.frameCount);
            Console.WriteLine("soft keys: [" + string.Join("] [", scene.SoftLabels) + "]");
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Except(scene.Pad.text_soft)) Console.WriteLine("text " + t.name + ": " + t.text);
            Console.WriteLine("scene: " + scene.Main.canvas?.sn.scene);
            Console.WriteLine("quit: " + Host.Quit);
            foreach (string u in Host.OpenedUrls) Console.WriteLine("url: " + u);
            foreach (string l in Host.Log) Console.WriteLine("log: " + l);
            Console.WriteLine("screen: " + png);
            return 0;
        }

        static int At(string v) { return int.Parse(v.Split(':')[0]); }
        static string Rest(string v) { return v.Substring(v.IndexOf(':') + 1); }

        /// <summary>The active T whose object is named name, or name#K: the K-th of that name, from 0.</summary>
        static T Find<T>(string name) where T : Component
        {
            string[] n = name.Split('#');
            return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == n[0]).ElementAt(n.Length > 1 ? int.Parse(n[1]) : 0);
        }

        /// <summary>As the EventSystem does: the press and the drag go to the nearest handler at or above the object.</summary>
        static void Drag(string[] a)
        {
            GameObject g = Find<Transform>(a[0]).gameObject;
            var e = new PointerEventData(EventSystem.current) { pointerEnter = g, position = g.transform.position };
            Handler<IPointerDownHandler>(g)?.OnPointerDown(e);
            e.delta = new Vector2(float.Parse(a[1]), float.Parse(a[2]));
            e.position = new Vector2(e.position.x + e.delta.x, e.position.y + e.delta.y);
            Handler<IDragHandler>(g)?.OnDrag(e);
        }

        static T Handler<T>(GameObject g) where T : class
        {
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponent<T>() != null) return t.gameObject.GetComponent<T>();
            }
            return null;
        }
    }
}
