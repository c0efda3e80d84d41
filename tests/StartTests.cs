using System.Text.RegularExpressions;
using Xunit;

// From the start: the host program run as the README starts it, on the web stand-in.
public class StartTests : IClassFixture<WebFixture>
{
	private readonly Web web;

	public StartTests(WebFixture fixture)
	{
		web = fixture.Web;
	}

	/// <summary>
	/// Engine.Load reports each level as "level &lt;name&gt;", so this gives the levels in the
	/// order they were loaded.
	/// </summary>
	private static string[] Levels(string output)
	{
		return output.Split('\n').Where(l => l.StartsWith("level ")).Select(l => l.Substring(6)).ToArray();
	}

	[Fact]
	public void StartOpensTheTableWithTheMenuAndRefusesAWrongStoredKey()
	{
		string folder = Directory.CreateTempSubdirectory("game").FullName;
		// A preferences file is prepared before the start, one tab-separated key and value per
		// line, holding a key code that the licence check refuses.
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "Email\tsomeone%40example.com\nKeyCode\tNOTAVALIDKEYCODE\n");
		// The first screen is taken while the intro is still up and the second after the table has
		// loaded, which is what the Substring below relies on.
		string output = Host.Run(web, "wait 2; screen; wait 5; screen", folder);
		Assert.Contains("Email or KeyCode is not correct.", output);
		// Exactly two loads are expected: nothing else may be loaded on the way to the table.
		Assert.Equal(new[] { "Intro", "Game_KenoPool" }, Levels(output));
		string table = output.Substring(output.IndexOf("screen Game_KenoPool"));
		Assert.Contains("[New Game]\n  [Settings]\n  [Scores]\n  [Instructions]\n  [About]", table);
		Assert.Contains("Shots                                    Score\n  0\n  0", table);
	}

	[Fact]
	public void MenuOpensEveryLevelAndComesBack()
	{
		// Each click is followed by a short wait, because a requested level is only loaded at the
		// end of a frame. The expected list adds the two start-up loads, and New Game reloads the
		// table.
		string output = Host.Run(web, "wait 6; click Settings; wait 0.1; click Scores; wait 0.1; click Instructions; wait 0.1; click About; wait 0.1; click Game; wait 0.1; click New Game; wait 0.1");
		Assert.DoesNotContain("nothing to click", output);
		Assert.Equal(new[] { "Intro", "Game_KenoPool", "Settings", "Scores", "Instructions", "About", "Game_KenoPool", "Game_KenoPool" }, Levels(output));
	}

	[Fact]
	public void SettingsAreSavedOnQuitAndLoadedAtTheNextStart()
	{
		string folder = Directory.CreateTempSubdirectory("game").FullName;
		// The first run changes the settings and then quits; the second run reads them back from
		// the same folder's PlayerPrefs.txt.
		Host.Run(web, "wait 6; click Settings; wait 0.1; click 2 Players; type 1 Ann; slide 1 0.3; click Red", folder);
		string output = Host.Run(web, "wait 6; click Settings; wait 0.1; screen", folder);
		Assert.Contains("colour Cloth RGBA(0.59, 0.24, 0.25, 1.00)", output);
		Assert.Contains("<2 Players*>", output);
		Assert.Contains("[field 1: Ann]", output);
		Assert.Contains("[slider 1: 0.30]", output);
		Assert.Contains("<Red*>", output);
	}

	[Fact]
	public void ACommandNamingAMissingObjectIsReportedAndTheNextLineRead()
	{
		// No hole is named "Nine", so the host must report the missing object and still carry out
		// the screen command on the next line.
		string output = Host.Run(web, "wait 6; pocket 3 Nine; screen");
		Assert.Contains("no object Hole Nine in Game_KenoPool\nscreen Game_KenoPool", output);
	}

	[Fact]
	public void InstructionsShowTheirText()
	{
		string output = Host.Run(web, "wait 6; click Instructions; wait 0.1; screen");
		Assert.Contains("To shoot, drag away from the white ball", output);
		Assert.Contains("40 points for the 8 Ball in the Keno hole", output);
	}

	[Fact]
	public void AboutChecksTheEntryAndOpensItsLinks()
	{
		string output = Host.Run(web, "wait 6; click About; wait 0.1; screen; type 1 a@b.c; type 2 SHORT; click Unlock; wait 0.1; screen; "
			+ "type 1 someone@example.com; type 2 ABCDEFGHIJKLMNOPQRSTUVWXYZABCD; click Unlock; wait 0.1; screen; "
			+ "click Buy Now; click Email; click Website; click SLA; click Support; click Blog");
		Assert.Contains("[field 1: Email]\n  Key Code\n  [field 2: Key Code]", output);
		Assert.Contains("Please fill in each field with a valid email address and key code.", output);
		Assert.Contains("Invalid Email or Key Code. Please check and try again.", output);
		string[] links = output.Split('\n').Where(l => l.StartsWith("open ")).ToArray();
		// The links must be opened in exactly the order they were clicked.
		Assert.Equal(new[] { "open http://www.quabetix.com/KenoPool/index.html", "open mailto:info@quabetix.com", "open http://www.quabetix.com/",
			"open http://www.quabetix.com/License/License.html", "open http://www.quabetix.com/Support/index.html", "open http://www.quabetix.com/Blog/index.html" }, links);
	}

	[Fact]
	public void ANewerMajorVersionIsOfferedInSettings()
	{
		// A newer version is published through a replaced version file and major-version file on a
		// separate server, and the Settings screen must offer it for download.
		string root = Web.Root(("www.quabetix.com/KenoPool/downloads/version.txt", "3.1.0.0"), ("www.quabetix.com/KenoPool/downloads/mayorversion.txt", "3"));
		using (Web published = new Web(root))
		{
			string output = Host.Run(published, "wait 6; click Settings; wait 0.1; screen");
			string settings = output.Substring(output.IndexOf("screen Settings"));
			Assert.Contains("There is a new game version 3.1.0.0", settings);
			Assert.Contains("[Download]", settings);
		}
	}

	// A file given no text is taken away: the keyword list that fails to download.
	[Theory]
	[InlineData("Clicksor", null, null, "Pool_Tables", "http://ads.example/tables")]
	[InlineData("Clicksor", "www.quabetix.example/AdSupport/KeywordsCS.txt", null, "Pool_Tables", "http://ads.example/tables")]
	[InlineData("LocalPages", null, null, "www.hall.example", "http://ads.example/hall")]
	[InlineData("LocalPages", "www.publisher.example/AdSupport/KeywordsLP.txt", null, "www.hall.example", "http://ads.example/hall")]
	[InlineData("OneRiot", null, null, "www.keno.example", "http://ads.example/keno")]
	[InlineData("OneRiot", "www.gamestudio.example/KenoPool/OneRiot.php", "<search-results></search-results>", "www.gamestudio.example", "http://www.gamestudio.example/Games/")]
	public void TheProviderShowsItsFeedAndAPressOpensTheLink(string provider, string file, string text, string banner, string link)
	{
		// Provider.txt picks the ad provider. A case with text also replaces that provider's file,
		// while a case with a file but no text removes it (see the comment above the test).
		var files = new List<(string, string)> { ("www.quabetix.example/KenoPool/Provider.txt", provider) };
		if (text != null) files.Add((file, text));
		string root = Web.Root(files.ToArray());
		if (file != null && text == null) File.Delete(Path.Combine(root, file));
		using (Web ads = new Web(root))
		{
			// The long wait gives the feed time to download before the screen is dumped and the
			// banner is clicked.
			string output = Host.Run(ads, "wait 8; screen; click " + banner);
			Assert.Contains("[" + banner + "]", output);
			Assert.Contains("open " + link, output);
			// Only the OneRiot case with empty search results reaches this check, and it expects
			// the house block, which shows the Play More Games heading twice.
			if (text != null) Assert.Contains("Play More Games\n  Visit Gamestudio's website and select from our catalog.\n  [www.gamestudio.example]\n  Play More Games", output);
			Assert.DoesNotContain("exception in", output);
		}
	}
}
