// The title screen (issue 3) as the player runs it: start with the landscape fading in and the
// speech bubble, the cursor wrapping onto the web link, the exit soft key, the volume key. The art
// is absent, so a test colours a blank placeholder image to see where it is drawn.
using UnityEngine;
using Xunit;

public class TitleTests
{
    static readonly Color B = new Color(0, 0, 1), G = new Color(0, 1, 0);

    static Player.Scene Start(string name, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
    {
        Player.Scene s = Player.Scene.Build(Play.Folder("titletests", name), platform);
        s.Frames(2);
        return s;
    }

    // Colours a placeholder image; the title loads it from the image cache.
    static void Paint(string name, Color c)
    {
        Color[] px = PixelDraw.loadImg(name).colors;
        for (int i = 0; i < px.Length; i++) px[i] = c;
    }

    static Color P(int x, int y) { return GameMain.screen.GetPixel(x, 239 - y); }

    [Fact]
    public void StartShowsExitLabelLandscapeFadingInAndLaterTheBubble()
    {
        Paint("img/title/map/sky1.gif", Color.red);
        Paint("img/title/hukidashi.png", B);
        try
        {
            Player.Scene s = Start("start");
            Assert.Equal("終了", s.SoftLabels[0]);
            Assert.Equal(Color.black, P(10, 10));
            s.Frames(200);
            Assert.Equal(Color.red, P(10, 10));
            Assert.NotEqual(B, P(120, 120));
            s.Frames(1020);
            Assert.Equal(B, P(120, 120));
        }
        finally
        {
            PixelDraw.imgDispose("img/title/map/sky1.gif");
            PixelDraw.imgDispose("img/title/hukidashi.png");
        }
    }

    [Fact]
    public void CursorWrapsBothWaysAndTheThirdEntryOpensTheWebLink()
    {
        Player.Scene s = Start("cursor");
        s.Key(KeyCode.DownArrow);
        s.Key(KeyCode.DownArrow);
        s.Key(KeyCode.Return);
        s.Key(KeyCode.DownArrow);
        s.Key(KeyCode.UpArrow);
        s.Key(KeyCode.Return);
        Assert.Equal(new[] { "https://studio.example", "https://studio.example" }, Host.OpenedUrls);
    }

    [Fact]
    public void PhoneOpensThePhonePage()
    {
        Player.Scene s = Start("phone", RuntimePlatform.Android);
        s.Key(KeyCode.UpArrow);
        s.Key(KeyCode.Return);
        Assert.Equal(new[] { "https://studio.example/m/" }, Host.OpenedUrls);
    }

    [Fact]
    public void ExitSoftKeyQuits()
    {
        Player.Scene s = Start("exit");
        s.PadKey(Display.KEY_SOFT1);
        Assert.True(Host.Quit);
    }

    [Fact]
    public void VolumeKeyStepsTheVolumeAndShowsTheIndicator()
    {
        Paint("sys_volume.gif", G);
        try
        {
            Player.Scene s = Start("volume");
            int v = commonCanvas.so.volumeAll;
            s.PadKey(Display.KEY_ASTERISK);
            s.Frames(8);
            Assert.Equal((v + 20) % 120, commonCanvas.so.volumeAll);
            Assert.Equal(G, P(193, 224));
            s.Frames(60);
            Assert.NotEqual(G, P(193, 224));
        }
        finally
        {
            PixelDraw.imgDispose("sys_volume.gif");
        }
    }
}
