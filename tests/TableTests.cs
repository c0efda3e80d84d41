/*
 * Drives the game inside this test process. Program.Run takes the commands, and the scene comes
 * from the levels that TableFixture registered. Every engine report lands in the static
 * TableFixture.Reports list. Tests in the "Table" collection share one fixture and run one after
 * another. Game state lives in static fields that survive level loads, so each test resets it
 * through NewTable before acting. Some tests also rewrite files in the fixture's shared root
 * folder and must put them back.
 */
using UnityEngine;
using Xunit;

// The table through the scene the host builds and the host's own commands, in this process.
[Collection("Table")]
public class TableTests
{
	/// <summary>
	/// This is the same static list that the fixture's Reporter fills, so it sees every report;
	/// NewTable clears it.
	/// </summary>
	private readonly List<string> reports = TableFixture.Reports;

	private static void Run(string commands)
	{
		// Commands are separated by "; ", as in the process tests, and each one is handed to
		// Program.Run in turn.
		foreach (string command in commands.Split("; ")) Program.Run(command);
	}

	/// <summary>
	/// Resets the static game state, loads the table and runs a short wait so every behaviour gets
	/// Awake and Start. It then clears the reports and returns the cue ball's controller. The tests
	/// use mode 0 for one player and mode 1 for two.
	/// </summary>
	private static Ball_Control_Keno NewTable(int mode = 0)
	{
		GUISettingss.selectionMode = mode;
		GUINavegation.gamestate = "RESTART";
		GUINavegation.score1 = GUINavegation.score2 = 0;
		GUINavegation.currentplayer = 1;
		GUINavegation.rounds1 = GUINavegation.rounds2 = GUINavegation.turns1 = GUINavegation.turns2 = 0;
		Ball_Spin_Keno.Masse = false;
		GUIAbout.unlocked = false;
		Engine.Load("Game_KenoPool");
		Run("wait 0.1");
		TableFixture.Reports.Clear();
		return Engine.Find("Ball 0").GetComponent<Ball_Control_Keno>();
	}

	private static Vector3 Position(int ball)
	{
		return Engine.Find("Ball " + ball).transform.position;
	}

	[Fact]
	public void ADragOnTheCueBallShootsAwayFromItAndLockedOpensAbout()
	{
		NewTable();
		Run("drag Ball 0 612 517; drop Ball 0");
		string force = Assert.Single(reports, r => r.StartsWith("force Ball 0"));
		// Only the start of the force is checked: dragging to 612 517 must give a force of -500
		// along x.
		Assert.StartsWith("force Ball 0 (-500.0, 0.0,", force);
		Assert.Equal(1, GUINavegation.turns1);
		// With the game locked, the shot is followed by a switch to About one frame later.
		Run("wait 0.1");
		Assert.Equal("About", Application.loadedLevelName);
	}

	[Fact]
	public void AShotTurnedAwayByTheLicenceLeavesTheGameUnstartedSoGameRacksANewTable()
	{
		NewTable();
		// The cue ball back on its spot and sixteen distinct ball positions show that the table
		// was racked afresh.
		Run("drag Ball 0 612 517; drop Ball 0; wait 0.1; click Game; wait 0.1");
		Assert.Equal("Game_KenoPool", Application.loadedLevelName);
		Assert.Equal("RESTART", GUINavegation.gamestate);
		Assert.Equal(0, GUINavegation.turns1);
		Assert.Equal(new Vector3(0, 0, 4), Position(0));
		Assert.Equal(16, Enumerable.Range(0, 16).Select(Position).Distinct().Count());
	}

	[Fact]
	public void EscCancelsOnlyTheAimUnderWay()
	{
		NewTable();
		GUIAbout.unlocked = true;
		// Escape during the drag cancels that shot. Escape with no aim under way must leave the
		// next drag and drop free to shoot.
		Run("drag Ball 0 512 400; key escape; drop Ball 0");
		Assert.DoesNotContain(reports, r => r.StartsWith("force"));
		Run("key escape; drag Ball 0 612 517; drop Ball 0");
		Assert.Single(reports, r => r.StartsWith("force Ball 0"));
	}

	[Fact]
	public void TheSampleBallsTiltIsGivenAsSpin()
	{
		foreach (bool masse in new[] { false, true })
		{
			Rigidbody cue = NewTable().rigidbody;
			Ball_Spin_Keno.Masse = masse;
			// Holding up and right tilts the sample ball. The spin then shows on different axes
			// depending on Masse: (0, -5, 3.3) without it and (3.3, 0, -5) with it.
			Run("hold up 0.2; hold right 0.3; wait 0.4; drag Ball 0 612 517; drop Ball 0");
			Assert.Equal(masse ? "(3.3, 0.0, -5.0)" : "(0.0, -5.0, 3.3)", cue.angularVelocity.ToString());
			Assert.Equal(0.25f, Cushion_Hit.spinspeed, 3);
		}
	}

	[Fact]
	public void LeavingTheTableKeepsTheBallsAndNewGameRacksThemAgain()
	{
		NewTable();
		GUIAbout.unlocked = true;
		// The game unlocked, then a shot in which ball 3 is holed and the cue ball falls in hole
		// 2, followed by settling, leaves the game in progress.
		Run("drag Ball 0 612 517; drop Ball 0; pocket 3 3; pocket 0 2; settle; wait 0.1");
		Assert.Equal("PLAYING", GUINavegation.gamestate);
		Vector3 three = Position(3), cue = Position(0);
		Run("click Settings; wait 0.1; click Game; wait 0.1");
		Assert.Equal("Game_KenoPool", Application.loadedLevelName);
		// A round trip through Settings must leave the ball positions and the pocketed flags as
		// they were.
		Assert.Equal(three, Position(3));
		Assert.Equal(cue, Position(0));
		Assert.True(Ball_Control_Keno.pocketed[3]);
		Run("click New Game; wait 0.1");
		Assert.False(Ball_Control_Keno.pocketed[3]);
		// After New Game, ball 3 must be back among the racked balls, between z -4.1 and -2.
		Assert.InRange(Position(3).z, -4.1f, -2f);
		Assert.Equal(new Vector3(0, 0, 4), Position(0));
	}

	/// <summary>
	/// Each case pockets one ball in one hole and checks the points and the sound. The cue ball in
	/// hole 2 costs 2 points, plays the spit sound and is pushed out by a force with 300 upward.
	/// </summary>
	[Theory]
	[InlineData("3", "3", 20, "holed")]
	[InlineData("11", "3", 10, "holed")]
	[InlineData("5", "1", 5, "holed")]
	[InlineData("4", "Keno", 30, "holed")]
	[InlineData("8", "Keno", 40, "holed")]
	[InlineData("0", "2", -2, "spitted")]
	public void ABallAtRestInAHoleScoresWithItsSound(string ball, string hole, int points, string sound)
	{
		NewTable();
		Run("pocket " + ball + " " + hole);
		Assert.Equal(points, GUINavegation.score1);
		Assert.Contains("sound " + sound + " volume 1.00", reports);
		Assert.Equal(ball == "0", reports.Any(r => r.StartsWith("force Ball 0") && r.Contains(", 300.0, ")));
	}

	[Fact]
	public void ACushionSoundsLouderWithSpeed()
	{
		NewTable();
		// Two hits on the same cushion at speeds 10 and 40 must give volumes 0.43 and then 0.83.
		Run("hit 1 0 10; hit 1 0 40");
		Assert.Equal(new[] { "sound cushion volume 0.43", "sound cushion volume 0.83" }, reports.Where(r => r.StartsWith("sound cushion")));
	}

	[Fact]
	public void ScoresAreListedFromTheServerAndAPostedScoreJoinsThem()
	{
		reports.Clear();
		Engine.Load("Scores");
		Run("wait 0.1");
		Assert.Contains("Maria 480\nTom 350\nLena 220\nSam 120\nKai 60\n", GUI.LastFrame);
		Assert.DoesNotContain(reports, r => r.StartsWith("exception"));
		GUIScores scores = Engine.Find("GUI").GetComponent<GUIScores>();
		// The posted score goes into the server's in-memory list, where it stays for as long as
		// this fixture's server runs.
		scores.StartCoroutine(scores.postScore("Test Player", 345));
		Run("wait 0.1");
		Assert.Contains("Maria 480\nTom 350\nTest Player 345\nLena 220\nSam 120\nKai 60\n", GUI.LastFrame);
		Assert.Equal(6, scores.linecount);
		// After the post there are six lines, and the last one, the lowest, is 60.
		Assert.Equal(60, scores.lastscore);
	}

	[Fact]
	public void TheAdBannerOverTheTableKeepsDrawingWhenARefreshBringsFewerAds()
	{
		string feed = Path.Combine(TableFixture.Root, "www.gamestudio.example/KenoPool/OneRiot.php");
		string one = File.ReadAllText(feed);
		int start = one.IndexOf("<featured-result>"), end = one.IndexOf("</featured-result-list>");
		// The first featured result is duplicated into the feed, so the first download brings more
		// ads than the refresh that follows.
		File.WriteAllText(feed, one.Insert(end, one.Substring(start, end - start)));
		NewTable();
		GameObject ad = new GameObject("OneRiot");
		ad.AddComponent<AdTextOneRiot>().backAd = new Texture2D();
		Run("wait 10");
		// The original feed is restored in the shared root, which also leaves it as other tests
		// expect.
		File.WriteAllText(feed, one);
		Run("wait 60");
		UnityEngine.Object.Destroy(ad);
		Assert.DoesNotContain(reports, r => r.StartsWith("exception"));
	}

	// The end of a shot: a shot under way, then every ball stopped.
	private static void EndShot(bool holed)
	{
		// Setting the flags that a shot under way would set, followed by settle, ends a shot
		// without any force.
		Ball_Spin_Keno.ballpocketed = holed;
		Ball_Spin_Keno.validshot = true;
		Run("settle");
	}

	[Fact]
	public void AMissWithTwoPlayersPassesTheTurn()
	{
		NewTable(1);
		EndShot(false);
		Assert.Equal(2, GUINavegation.currentplayer);
		EndShot(false);
		Assert.Equal(1, GUINavegation.currentplayer);
	}

	[Fact]
	public void MissesWithOnePlayerCostDoublingPointsUpTo16()
	{
		NewTable();
		var scores = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			EndShot(false);
			scores.Add(GUINavegation.score1);
		}
		// The penalty doubles and stops at 16: 1, 2, 4, 8, 16 and 16 give -1, -3, -7, -15, -31 and
		// -47.
		Assert.Equal(new[] { -1, -3, -7, -15, -31, -47 }, scores);
	}

	[Fact]
	public void AHoledBallKeepsTheTurn()
	{
		NewTable(1);
		EndShot(true);
		Assert.Equal(1, GUINavegation.currentplayer);
		NewTable();
		EndShot(true);
		// A holed ball in one-player mode costs nothing.
		Assert.Equal(0, GUINavegation.score1);
	}

	[Theory]
	[InlineData(1, 50, 30, "Ann")]
	[InlineData(1, 30, 50, "Bob")]
	[InlineData(1, 40, 40, "Tied Score")]
	[InlineData(0, 120, 0, null)]
	public void TheLastBallEndsTheGame(int mode, int score1, int score2, string winner)
	{
		NewTable(mode);
		GUISettingss.player1 = "Ann";
		GUISettingss.player2 = "Bob";
		// Only the last ball is left, so a holed shot ends the game.
		for (int i = 1; i < 16; i++) Ball_Control_Keno.pocketed[i] = true;
		GUINavegation.score1 = score1;
		GUINavegation.score2 = score2;
		EndShot(true);
		if (winner != null)
		{
			Assert.Equal(winner, GUINavegation.winner);
			Assert.True(GUINavegation.finished);
			// One wait of 0.02 is a single frame, enough for the answer to take effect.
			Run("click Yes; wait 0.02");
			// The winner gains a round and a tie gives one to each player.
			Assert.Equal(new[] { winner == "Bob" ? 0 : 1, winner == "Ann" ? 0 : 1 }, new[] { GUINavegation.rounds1, GUINavegation.rounds2 });
			Assert.Equal("RESTART", GUINavegation.gamestate);
		}
		else
		{
			Run("wait 0.02");
			Assert.Equal("Scores", Application.loadedLevelName);
			// In one-player mode the game ends on the Scores level with 120 points, not yet
			// posted.
			Assert.Equal(120, GUIScores.points);
			Assert.False(GUIScores.posted);
		}
	}

	// Behind the licence check: one shot, during which all fifteen balls fall, each into its own hole.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void FifteenBallsHoledInOneVisitEndTheGameAndGameThenStartsTheNext(int mode)
	{
		NewTable(mode);
		GUIAbout.unlocked = true;
		Run("drag Ball 0 612 517; drop Ball 0");
		// Each ball n falls into hole n during the same shot.
		for (int n = 1; n <= 15; n++) Run("pocket " + n + " " + n);
		Run("settle; wait 0.1");
		if (mode == 1)
		{
			Assert.True(GUINavegation.finished);
			Assert.Equal(GUISettingss.player1, GUINavegation.winner);
			return;
		}
		Assert.Equal("Scores", Application.loadedLevelName);
		// The single player's fifteen balls give 300 points.
		Assert.Contains(GUI.LastFrame, l => l.Contains("Your Score: 300"));
		Run("click Game; wait 0.1");
		Assert.Equal(0, GUINavegation.score1);
		// Game must clear every pocketed flag and rack ball 3 again.
		Assert.DoesNotContain(true, Ball_Control_Keno.pocketed);
		Assert.InRange(Position(3).z, -4.1f, -2f);
	}
}
