// Medal shop and wallet (issue 9): the shop opened from home against the billing stand-in, and
// MyMedal's encrypted wallet file.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MedalTests
{
	static string Folder(string name) { return Play.Folder("medaltests", name); }

	/// <summary>Title, new game (or continue, where the cursor starts over a save), the opening
	/// story skipped, home.</summary>
	static void Home(Player.Scene s, bool proceed = false)
	{
		s.Frames(3);
		s.Key(KeyCode.Return);
		s.Frames(2);
		// A continue goes straight to home, so soft key 2 (the story skip) is pressed only for a
		// new game.
		if (!proceed) s.PadKey(Display.KEY_SOFT2);
		s.Frames(3);
	}

	/// <summary>Home's seventh entry, the medal shop.</summary>
	static MyPurchaseUI OpenShop(Player.Scene s, bool proceed = false)
	{
		Home(s, proceed);
		// Six Downs from the first entry reach the seventh.
		for (int i = 0; i < 6; i++) s.Key(KeyCode.DownArrow);
		s.Key(KeyCode.Return);
		s.Frames(2);
		return GameObject.Find("MyPurchaseUI(Clone)").GetComponent<MyPurchaseUI>();
	}

	static MyPurchaseUIItem[] Items(MyPurchaseUI ui)
	{
		// Only active rows under rect_item_back are kept, so hidden children are not counted among
		// the five products.
		return ui.rect_item_back.Cast<Transform>().Select(t => t.GetComponent<MyPurchaseUIItem>()).Where(i => i.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void ShopOpensFromHomeListingProductsWithPricesAndMedalsHeld()
	{
		var s = Player.Scene.Build(Folder("list"));
		new MyMedal().add(3);
		MyPurchaseUI ui = OpenShop(s);
		MyPurchaseUIItem[] items = Items(ui);
		Assert.Equal(5, items.Length);
		Assert.Equal("Fake title for medal10", items[2].text_name.text);
		Assert.Equal("$0.01", items[2].text_price.text);
		Assert.Equal("x3", ui.text_mymedal.text);
		Click(ui.gameObject, "button_end");
	}

	[Fact]
	public void PurchaseAnsweredUnpaidShowsFailureAndLeavesMedals()
	{
		var s = Player.Scene.Build(Folder("unpaid"));
		new MyMedal().add(3);
		MyPurchaseUI ui = OpenShop(s);
		// UnityPurchasing.paid is false here, so the purchase is answered unpaid: the failure
		// panel shows and the count stays x3.
		Items(ui)[2].button.onClick.Invoke();
		Host.Frame();
		Assert.True(ui.ob_failed.activeSelf);
		Assert.Equal("x3", ui.text_mymedal.text);
		Click(ui.ob_failed, "button_ok");
		Assert.False(ui.ob_failed.activeSelf);
		Click(ui.gameObject, "button_end");
		// Unity's == reports a destroyed object as null while the C# reference is still set, so
		// Assert.Null would not pass here.
		Assert.True(ui == null);
		Assert.Equal(3, s.Main.canvas.gd.medal);
		Assert.Equal(3, new MyMedal().getNum());
		// Home takes keys again: the same entry opens the shop anew.
		s.Key(KeyCode.Return);
		Click(GameObject.Find("MyPurchaseUI(Clone)"), "button_end");
	}

	[Fact]
	public void PaidPurchaseSetUpByTestCreditsThePack()
	{
		var s = Player.Scene.Build(Folder("paid"));
		MyPurchaseUI ui = OpenShop(s);
		// paid is static, so it is set only around the click and reset in finally to keep it out
		// of other tests.
		UnityPurchasing.paid = true;
		try
		{
			Items(ui)[2].button.onClick.Invoke();
			Host.Frame();
		}
		finally { UnityPurchasing.paid = false; }
		Assert.False(ui.ob_failed.activeSelf);
		// The medal10 pack takes the wallet from 0 to 10 and counts one purchase.
		Assert.Equal("x10", ui.text_mymedal.text);
		Click(ui.gameObject, "button_end");
		Assert.Equal(10, s.Main.canvas.gd.medal);
		MyMedal m = new MyMedal();
		Assert.Equal(10, m.getNum());
		Assert.Equal(1, m.getPurchaseNum());
	}

	[Fact]
	public void WalletRoundTripsAndATamperedFileIsNotBelieved()
	{
		string dir = Folder("wallet");
		Player.Scene.Build(dir);
		new MyMedal().add(7);
		// 7 added, 2 used, leaves 5.
		new MyMedal().use(2);
		Assert.Equal(5, new MyMedal().getNum());

		string file = dir + "systemdatap.dat";
		// The file has no plain "medal" text. Decrypted with hukugo it holds "medal":5.
		Assert.DoesNotContain("medal", File.ReadAllText(file));
		MyWork w = new MyWork();
		string key = "ENCRYPTION_KEY_PLACEHOLDER_32CHR", iv = "ENCRYPTION_IV__PLACEHOLDER_32CHR";
		string plain = w.hukugo(File.ReadAllText(file), key, iv);
		Assert.Contains("\"medal\":5", plain);
		// An edited count re-encrypted with ango, an encrypted text without the expected content,
		// and a file that is not encrypted at all each make getNum return -1.
		File.WriteAllText(file, w.ango(plain.Replace("\"medal\":5", "\"medal\":500"), key, iv));
		Assert.Equal(-1, new MyMedal().getNum());
		File.WriteAllText(file, w.ango("no tab", key, iv));
		Assert.Equal(-1, new MyMedal().getNum());
		File.WriteAllText(file, "garbage!");
		Assert.Equal(-1, new MyMedal().getNum());
	}

	[Fact]
	public void MedalsSpentAtHomeStayRightAcrossARestart()
	{
		string dir = Folder("restart");
		var s = Player.Scene.Build(dir);
		new MyMedal().add(4);
		Home(s);
		// Gacha (home's fifth entry), the medal row.
		for (int i = 0; i < 4; i++) s.Key(KeyCode.DownArrow);
		s.Key(KeyCode.Return);
		s.Key(KeyCode.DownArrow);
		s.Key(KeyCode.Return);
		// One gacha pull on the medal row takes 4 medals to 3.
		Assert.Equal(3, s.Main.canvas.gd.medal);

		// The second build reuses the folder, so the wallet from the first run is read again.
		// proceed is true because this start continues rather than starts anew.
		s = Player.Scene.Build(dir);
		MyPurchaseUI ui = OpenShop(s, true);
		Assert.Equal("x3", ui.text_mymedal.text);
		Assert.Equal(3, s.Main.canvas.gd.medal);
	}
}
