// The drawing toolkit, text helpers and volume steps that every screen rests on, checked through
// the game's own Graphics and tips_* helpers; pixels are read back from the screen texture.
using EvteDor;
using UnityEngine;
using Xunit;

public class ToolkitTests
{
    /// <summary>
    /// Untouched pixels read as white because the constructor fills the screen white; these colours
    /// stand out against it.
    /// </summary>
    static readonly Color R = new Color(1, 0, 0), B = new Color(0, 0, 1);
    readonly Graphics g = new Graphics();
    readonly tips_Doja5_draw tDd = new tips_Doja5_draw();
    readonly tips_CLDC1_work tCw = new tips_CLDC1_work();

    /// <summary>
    /// Each test gets a fresh instance, and the constructor paints the whole 240 by 240 screen
    /// white so that earlier tests leave nothing behind.
    /// </summary>
    public ToolkitTests()
    {
        tDd.setColor(g, 255, 255, 255);
        tDd.fillRect(g, 0, 0, 240, 240);
    }

    // A one-row image.
    static Image Row(params Color[] c)
    {
        var t = new Texture2D(c.Length, 1);
        t.SetPixels(c);
        return new Image(new PixelDraw.ImageSet("", t));
    }

    // The screen pixel at the game's x, y (y runs down).
    Color P(int x, int y)
    {
        tDd.unlock(g);
        // The texture's rows run bottom-up, so game row 0 is texture row 239.
        return GameMain.screen.GetPixel(x, 239 - y);
    }

    [Fact]
    public void ImagesClipAtTheEdgesAndFlipInPlace()
    {
        Image img = Row(R, B);
        // Drawn at x -1, only the blue second pixel lands on screen; at 239, 239 only the red
        // first pixel fits.
        tDd.drawImage(g, img, -1, 0);
        tDd.drawImage(g, img, 239, 239);
        // After flipX, the image drawn at 100 shows blue at 100 and red at 101.
        tDd.flipX(g);
        tDd.drawImage(g, img, 100, 10);
        tDd.flipReset(g);
        // The source rectangle at x 1, width 1, picks only the blue pixel.
        tDd.drawImage(g, img, 100, 11, 1, 0, 1, 1);
        Assert.Equal(B, P(0, 0));
        Assert.Equal(Color.white, P(1, 0));
        Assert.Equal(R, P(239, 239));
        Assert.Equal(B, P(100, 10));
        Assert.Equal(R, P(101, 10));
        Assert.Equal(B, P(100, 11));
        Assert.Equal(Color.white, P(101, 11));
    }

    [Fact]
    public void AlphaBlendsFillsAndImagesAndDarknessActsAtOnce()
    {
        // An alpha of 0.5f half-covers the white, giving red 0.5; the integer 255 is fully opaque.
        tDd.setColor(g, 0, 0, 0, 0.5f);
        tDd.fillRect(g, 0, 0, 2, 1);
        tDd.setColor(g, 0, 0, 0, 255);
        tDd.fillRect(g, 5, 0, 1, 1);
        Image img = Row(R);
        tDd.setAlpha(img, 0.5f);
        tDd.drawImage(g, img, 2, 0);
        tDd.resetAlpha(img);
        Assert.Equal(0.5f, P(0, 0).r, 2);
        Assert.Equal(0f, P(5, 0).r);
        Assert.Equal(new Color(1, 0.5f, 0.5f), P(2, 0));
        // The darkening hits x 0 to 2 at once, yet red drawn afterwards at x 1 stays red, and x 3
        // stays white.
        PixelDraw.canvasBrightness(0, 0, 3, 1, 1f);
        tDd.drawImage(g, img, 1, 0);
        Assert.Equal(Color.black, P(0, 0));
        Assert.Equal(R, P(1, 0));
        Assert.Equal(Color.white, P(3, 0));
    }

    [Fact]
    public void NumbersComeFromTheDigitStrip()
    {
        var c = new Color[10];
        // Digit i is a pixel whose red is i/10, so each drawn digit reads back from its colour.
        for (int i = 0; i < 10; i++) c[i] = new Color(i / 10f, 0, 0);
        Image digits = Row(c);
        tDd.drawImageNum(g, digits, 305, 10, 0);
        // 42 in a width of 4 leaves two white places before 4 and 2.
        tDd.drawImageNumSpace(g, digits, 42, 10, 1, 4);
        Assert.Equal(new[] { 0.3f, 0f, 0.5f, 1f }, new[] { P(10, 0).r, P(11, 0).r, P(12, 0).r, P(13, 0).r });
        Assert.Equal(new[] { 1f, 1f, 0.4f, 0.2f }, new[] { P(10, 1).r, P(11, 1).r, P(12, 1).r, P(13, 1).r });
    }

    [Fact]
    public void TextHelpers()
    {
        Assert.Equal(new[] { "chara", "", "b" }, tCw.split("chara::b", ":"));
        Assert.Equal(12, tCw.parse("12\r"));
        // Full-width characters count 2, half-width 1: 5 times 2 plus 4.
        Assert.Equal(10 + 4, tCw.length2("はじめから") + tCw.length2("ｽｷｯ!"));
        // At 8 units the first piece is four full-width characters.
        Assert.Equal(new[] { "ワク！　", "ワク！" }, MyWork.splitNumHankaku("ワク！　ワク！", 8));
        var hash = new System.Collections.Hashtable();
        hash.put("1", null);
        hash.put("1", "c1");
        Assert.Equal("c1", hash.get("1"));
    }

    [Fact]
    public void VolumeKeyStepsAndWrapsTheOthersStopAtTheEnds()
    {
        Player.Scene.Build(Play.Folder("toolkittests", "volume"));   // the system data it keeps its volumes in
        var so = new MySound();
        so.loadSe(new[] { "select.mld" });
        int[] seen = new int[4];
        for (int i = 0; i < 4; i++) { so.volumeUp(); seen[i] = so.volumeAll; }
        // Starting at 60, each press adds 20 and wraps from 100 to 0.
        Assert.Equal(new[] { 80, 100, 0, 20 }, seen);
        so.volumeUpBgm();
        so.volumeDownSe(); so.volumeDownSe(); so.volumeDownSe(); so.volumeDownSe(); so.volumeDownSe(); so.volumeDownSe();
        Assert.Equal(100, so.volumeBgm);
        Assert.Equal(0, so.volumeSe);
        so.se(0);
    }
}
