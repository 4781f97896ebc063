// On-screen pad layout (issue 10): VirtualPadPositioning as the scene holds it, switching with the
// device orientation, edited with its handles (VirtualPadCtr.Ctr), reset, and saved.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PadTests
{
	static Player.Scene Build(string name, bool fresh = true, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		// Host.Orientation is set through the type, not per scene, so it is reset to portrait
		// before each build whatever an earlier test left.
		Host.Orientation = DeviceOrientation.Portrait;
		Player.Scene s = Player.Scene.Build(Play.Folder("padtests", name, fresh), platform);
		s.Frames(2);
		return s;
	}

	static VirtualPadPositioning Vpp { get { return GameObject.Find("VirtualPadPositioning").GetComponent<VirtualPadPositioning>(); } }
	static SaveData Sd { get { return GameObject.Find("GameData").GetComponent<My.GameData>().sd; } }

	/// <summary>
	/// Picks the part-th child of ob_setting that has a Ctr and is active. Children without one, or
	/// inactive ones, do not count toward the index.
	/// </summary>
	static VirtualPadCtr.Ctr Handle(int part)
	{
		return Vpp.ob_setting.transform.Cast<Transform>().Select(t => t.GetComponent<VirtualPadCtr.Ctr>())
			.Where(c => c != null && c.gameObject.activeSelf).ElementAt(part);
	}

	/// <summary>Presses on `on` (the handle or its corner knob) at from and drags to to.</summary>
	static void Drag(VirtualPadCtr.Ctr c, GameObject on, Vector2 from, Vector2 to)
	{
		// One press then one drag with delta to - from. pointerEnter decides what is pressed: the
		// handle itself moves the part, and its ob_size knob resizes it.
		var e = new PointerEventData(EventSystem.current) { pointerEnter = on, position = from };
		c.OnPointerDown(e);
		e.delta = to - from;
		e.position = to;
		c.OnDrag(e);
	}

	static Vector3 Pos(GameObject part) { return part.GetComponent<RectTransform>().anchoredPosition3D; }

	[Fact]
	public void SwitchingOrientationShowsTheMatchingPadWithItsSavedLayout()
	{
		Player.Scene s = Build("orientation", true, RuntimePlatform.Android);
		VirtualPadPositioning v = Vpp;
		Assert.True(v.portrait_ob.activeSelf);
		Assert.False(v.landscape_ob.activeSelf);
		// The scaler matches width (0) in portrait and height (1) in landscape.
		Assert.Equal(0f, v.canvasScaler.matchWidthOrHeight);
		// Layout data for landscape part 1 is put into the save data before turning. The first
		// landscape showing applies it: position (5, 6), scale 2.
		Sd.landscape[1] = new VirtualPadPositioning.PartsData();
		Sd.landscape[1].setData(new Vector3(5, 6, 0), new Vector3(2, 2, 0));

		Host.Orientation = DeviceOrientation.LandscapeLeft;
		s.Frames(2);
		Assert.False(v.portrait_ob.activeSelf);
		Assert.True(v.landscape_ob.activeSelf);
		Assert.Equal(1f, v.canvasScaler.matchWidthOrHeight);
		Assert.Equal(new Vector3(5, 6, 0), Pos(v.l_parts[1]));
		Assert.Equal(new Vector3(2, 2, 0), v.l_parts[1].transform.localScale);

		// A part moved while editing stays moved when the device turns away and back before
		// editing ends (the landscape layout is applied on its first showing only, as portrait's).
		Click(s.Canvas, "button_setting");
		// Dragging 10 in x from (5, 6) is saved as (15, 6, 0) when editing ends, even though the
		// device turned to portrait and back between.
		Drag(Handle(1), Handle(1).gameObject, Vector2.zero, new Vector2(10, 0));
		Host.Orientation = DeviceOrientation.Portrait;
		s.Frames(2);
		Host.Orientation = DeviceOrientation.LandscapeRight;
		s.Frames(2);
		Click(s.Canvas, "button_setting");
		Assert.Equal(new float[] { 15, 6, 0 }, Sd.landscape[1].pos);
	}

	[Fact]
	public void MovedAndResizedPartIsSavedWhenEditingEndsAndComesBackAfterRestart()
	{
		Player.Scene s = Build("edit");
		GameObject part = Vpp.l_parts[1];
		Vector3 p0 = Pos(part);
		Click(s.Canvas, "button_setting");
		Assert.True(Vpp.ob_setting.activeSelf);
		VirtualPadCtr.Ctr c = Handle(1);
		// Each handle sits on the part it edits.
		Assert.Equal(part.transform.position, c.transform.position);

		// A drag of (30, -20) moves the part's anchored position by the same amount.
		Drag(c, c.gameObject, Vector2.zero, new Vector2(30, -20));
		Assert.Equal(p0 + new Vector3(30, -20, 0), Pos(part));
		Vector3 centre = part.transform.position;
		// Pressing 10 right of the centre and releasing at 25 gives a scale of 2.5, the ratio 25 /
		// 10 of the two distances.
		Drag(c, c.ob_size, centre + new Vector3(10, 0, 0), centre + new Vector3(25, 0, 0));
		Assert.Equal(2.5f, part.transform.localScale.x, 3);

		Click(s.Canvas, "button_setting");
		Assert.False(Vpp.ob_setting.activeSelf);
		// Ending the edit destroys the handles; Unity's == then reports them as null.
		Assert.True(c == null);

		// fresh false keeps the folder, so the layout saved above is loaded on restart.
		Build("edit", false);
		Assert.Equal(p0 + new Vector3(30, -20, 0), Pos(Vpp.l_parts[1]));
		Assert.Equal(2.5f, Vpp.l_parts[1].transform.localScale.x, 3);
	}

	[Fact]
	public void ResetPutsTheDefaultLayoutBack()
	{
		Player.Scene s = Build("reset");
		GameObject part = Vpp.l_parts[1];
		Click(s.Canvas, "button_setting");
		Drag(Handle(1), Handle(1).gameObject, Vector2.zero, new Vector2(30, -20));
		Click(Vpp.ob_setting, "button_reset");
		// Reset restores part 1 to (-408, -178) with scale 1.284, and its handle follows the part.
		Assert.Equal(new Vector3(-408, -178, 0), Pos(part));
		Assert.Equal(1.284f, part.transform.localScale.x, 3);
		Assert.Equal(part.transform.position, Handle(1).transform.position);
		Click(s.Canvas, "button_setting");
		// The reset layout reaches the save data only when editing ends.
		Assert.Equal(new float[] { -408, -178, 0 }, Sd.landscape[1].pos);
	}
}
