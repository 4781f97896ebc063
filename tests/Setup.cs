// The game and the Unity stand-in keep static state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the test classes share: save folders, the screen the canvas runs, private fields,
/// buttons, and the way from the title to home.</summary>
static class Play
{
	/// <summary>A save folder under the temp folder, emptied unless fresh is false.</summary>
	public static string Folder(string group, string name, bool fresh = true)
	{
		string d = System.IO.Path.Combine(System.IO.Path.GetTempPath(), group, name) + System.IO.Path.DirectorySeparatorChar;
		if (fresh && System.IO.Directory.Exists(d)) System.IO.Directory.Delete(d, true);
		return d;
	}

	/// <summary>Title, new game, the opening story skipped: home with its cursor on the first entry.</summary>
	public static Player.Scene Home(string group, string name)
	{
		Player.Scene s = Player.Scene.Build(Folder(group, name));
		s.Frames(2);
		s.Key(UnityEngine.KeyCode.Return);
		s.Frames(3);
		s.PadKey(Display.KEY_SOFT2);
		s.Frames(3);
		return s;
	}

	/// <summary>The screen the canvas runs (its private cm).</summary>
	public static object Cm(Player.Scene s)
	{
		return typeof(tempQVGA3_Canvas).GetField("cm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s.Main.canvas);
	}

	public static object F(object o, string name)
	{
		return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
	}

	public static void Click(UnityEngine.GameObject parent, string button)
	{
		parent.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		UnityEngine.Host.Frame();
	}
}
