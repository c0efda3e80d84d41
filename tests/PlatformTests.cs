using System.IO.Compression;
using Xunit;

// What runs on macOS only, on the platform setting and the stand-ins for `say` and `pbpaste`.
public class PlatformTests : IClassFixture<WebFixture>
{
	private readonly Web web;

	public PlatformTests(WebFixture fixture)
	{
		web = fixture.Web;
	}

	// Without its archive on the server the update is not said to be installed.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheUpdateIsDownloadedAndUnpackedOnQuit(bool published)
	{
		// The version file is replaced on a fresh copy of the root, and the archive is only added
		// when published is true, so the two cases differ in one file alone.
		string root = Web.Root(("www.quabetix.com/KenoPool/downloads/version.txt", "3.0.1.0"));
		if (published)
		{
			using (ZipArchive zip = ZipFile.Open(Path.Combine(root, "www.quabetix.com/KenoPool/downloads/Data.zip"), ZipArchiveMode.Create))
			{
				using (StreamWriter entry = new StreamWriter(zip.CreateEntry("newdata.txt").Open())) entry.Write("new data");
			}
		}
		string folder = Directory.CreateTempSubdirectory("game").FullName;
		// The game folder holds KenoPool.app/Contents, which is where the test expects the
		// archive's entry to end up.
		string contents = Path.Combine(folder, "KenoPool.app/Contents");
		Directory.CreateDirectory(contents);
		using (Web update = new Web(root))
		{
			// Host.Run appends quit after these waits, and the download and unpacking are checked
			// only afterwards, against the output and the folder.
			string output = Host.Run(update, "wait 2; screen; wait 5", folder, "OSXPlayer");
			Assert.Equal(published, output.Contains("Update Installed."));
		}
		Assert.Equal(published, File.Exists(Path.Combine(contents, "newdata.txt")));
		// In both cases no Data.zip may be left beside the unpacked files.
		Assert.False(File.Exists(Path.Combine(contents, "Data.zip")));
	}

	[Fact]
	public void NewGameAndAHoledBallAreSpoken()
	{
		// The player name is typed with its quotes, and the spoken turn line must carry them
		// unchanged.
		string output = Host.Run(web, "wait 6; click Settings; wait 0.1; type 1 Ann \"Red\"; click Game; wait 0.1; pocket 3 3", null, "OSXPlayer");
		Assert.Contains("say volume 1: Your turn Ann \"Red\"\n", output);
		Assert.Matches("say volume 1: [A-Za-z ]+ shot!", output);
	}

	[Fact]
	public void CmdVPastesIntoAnEmptyField()
	{
		string output = Host.Run(web, "wait 6; click About; wait 0.1; type 1; hold left cmd 1; key v; wait 0.5; screen", null, "OSXPlayer", "paste@example.com");
		Assert.Contains("[field 1: paste@example.com]", output);
	}

	[Fact]
	public void TheWidgetTakesItsPreferencesAndShowsThePreview()
	{
		// Sending the callbacks to Intro stands in for the widget handing over its stored email
		// and key code, so the same refusal as a stored wrong key is expected.
		string output = Host.Run(web, "wait 0.1; send Intro _EmailCallback someone@example.com; send Intro _KeyCodeCallback NOTAVALIDKEYCODE; wait 1.5; screen; "
			+ "wait 5; click About; wait 0.1; screen; key r; send GUI _PasteEmailCallback from the widget; screen", null, "OSXDashboardPlayer");
		Assert.Contains("Email or KeyCode is not correct.", output);
		Assert.Contains("Keno Pool Preview", output);
		Assert.Contains("[Download]", output);
		// Only the last About screen is searched: the one drawn after the pasted email arrived.
		string registration = output.Substring(output.LastIndexOf("screen About"));
		Assert.Contains("[field 1: Email]", registration);
		Assert.Contains("from the widget", registration);
	}
}
