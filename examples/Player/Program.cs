// Runs the game in the player: builds the scene, runs frames, presses the keys asked for, writes
// the screen to a PNG and prints the soft-key labels and what the host recorded.
//   --frames N        frames to run (default 200)
//   --key F:KEY       press a Unity KeyCode at frame F (repeatable), e.g. 100:DownArrow
//   --pad F:CODE      tap an on-screen pad key (Display.KEY_* number) at frame F (repeatable)
//   --save DIR        the save folder (persistentDataPath; default ./save)
//   --platform NAME   a RuntimePlatform name (default WindowsPlayer)
//   --png FILE        where the last frame goes (default screen.png)
//   --type F:TEXT     type text at frame F (the password shop reads it)
//   --ranking-server PORT   run the ranking server stand-in on 127.0.0.1:PORT and point RANKING_URL at it
using System;
using System.Collections.Generic;
using UnityEngine;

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
                    case "--ranking-server":
                        new RankingServer(int.Parse(v), My.GameData.getCakeK(), My.GameData.getCakeF(), My.GameData.getCakeS()).Start();
                        Environment.SetEnvironmentVariable("RANKING_URL", "http://127.0.0.1:" + v + "/");
                        break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            Scene scene = Scene.Build(save, platform);
            for (int f = 0; f < frames && !Host.Quit; f++)
            {
                foreach (var (at, k) in keys) { if (at == f) Host.Press(k); if (at + 1 == f) Host.Release(k); }
                foreach (var (at, k) in pads) { if (at == f) scene.Pad.vpadButtonDown(k); if (at + 1 == f) scene.Pad.vpadButtonUp(k); }
                foreach (var (at, t) in typed) { if (at == f) Host.Type(t); }
                Host.Frame();
            }
            scene.SavePng(png);
            Console.WriteLine("frames run: " + Time.frameCount);
            Console.WriteLine("soft keys: [" + string.Join("] [", scene.SoftLabels) + "]");
            Console.WriteLine("scene: " + scene.Main.canvas?.sn.scene);
            Console.WriteLine("quit: " + Host.Quit);
            foreach (string u in Host.OpenedUrls) Console.WriteLine("url: " + u);
            foreach (string l in Host.Log) Console.WriteLine("log: " + l);
            Console.WriteLine("screen: " + png);
            return 0;
        }
    }
}
