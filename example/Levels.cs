// The host's part of the engine: builds the six levels in code as the scene files would (art is blank
// placeholders) and fills the scripts' public fields as the scenes do.
using UnityEngine;

/// <summary>
/// Every method here only creates objects and sets fields; nothing is kept between calls, so each
/// call builds a fresh copy of its level.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Sixteen hole names: indices 0 to 14 hold "1" to "15" and index 15 holds "Keno". Table uses
	/// each one both in the object name "Hole " + name and as the detector's mynumber, and a hole's
	/// index also fixes its position.
	/// </summary>
	public static readonly string[] Holes = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15", "Keno" };

	/// <summary>
	/// Each level name is paired with a method that creates that level's objects. Settings, Scores
	/// and Instructions differ only in the screen script added to the menu object.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterLevel("Intro", Intro);
		Engine.RegisterLevel("Game_KenoPool", Table);
		Engine.RegisterLevel("Settings", () => { MainCamera(); Menu().AddComponent<GUISettingss>(); });
		Engine.RegisterLevel("Scores", () => { MainCamera(); Menu().AddComponent<GUIScores>(); });
		Engine.RegisterLevel("Instructions", () => { MainCamera(); Menu().AddComponent<GUIInstructions>(); });
		Engine.RegisterLevel("About", About);
	}

	/// <summary>
	/// The name "Main Camera" is what Camera.main searches for. Raising the camera 20 units on y
	/// puts it above the table, which lies in the x-z plane.
	/// </summary>
	private static Camera MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.transform.position = new Vector3(0, 20, 0);
		return camera.AddComponent<Camera>();
	}

	/// <summary>
	/// Builds the menu object for the menu screens and for the table: a one-second "coin" clip on
	/// its AudioSource and the GUINavegation script.
	/// </summary>
	private static GameObject Menu()
	{
		GameObject gui = new GameObject("GUI");
		gui.AddComponent<AudioSource>().clip = new AudioClip("coin", 1f);
		gui.AddComponent<GUINavegation>();
		return gui;
	}

	/// <summary>
	/// Each ad object starts inactive. Every ad gets a backAd texture, and the OneRiot ad also gets
	/// oneriotimage.
	/// </summary>
	private static void Intro()
	{
		MainCamera();
		GameObject intro = new GameObject("Intro");
		intro.AddComponent<AudioSource>().clip = new AudioClip("intro", 3f);
		intro.AddComponent<PlayIntroSound>().MyVideoTexture = new MovieTexture(4f);
		AdController ads = new GameObject("Ads").AddComponent<AdController>();
		ads.clicksor = Ad("Clicksor");
		ads.clicksor.AddComponent<AdTextClicksor>().backAd = new Texture2D();
		ads.localpages = Ad("LocalPages");
		ads.localpages.AddComponent<AdTextLocalPages>().backAd = new Texture2D();
		ads.oneriot = Ad("OneRiot");
		AdTextOneRiot oneriot = ads.oneriot.AddComponent<AdTextOneRiot>();
		oneriot.backAd = new Texture2D();
		oneriot.oneriotimage = new Texture2D();
	}

	private static GameObject Ad(string name)
	{
		GameObject ad = new GameObject(name);
		ad.active = false;
		return ad;
	}

	private static void About()
	{
		MainCamera();
		GUIAbout about = Menu().AddComponent<GUIAbout>();
		about.Title = new Texture2D();
		about.VideoLogo = new MovieTexture(4f);
	}

	/// <summary>
	/// The Rigidbody and Collider are what the table scripts and the host's pocket and settle
	/// commands reach through rigidbody and collider.
	/// </summary>
	private static GameObject Ball(string name, Vector3 position)
	{
		GameObject ball = new GameObject(name);
		ball.transform.position = position;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		return ball;
	}

	/// <summary>
	/// Ball 0 is the cue ball at z = 4. Balls 1 to 15 form the rack on the other side of the
	/// origin, at negative z.
	/// </summary>
	private static void Table()
	{
		Camera camera = MainCamera();
		GameObject[] balls = new GameObject[16];
		balls[0] = Ball("Ball 0", new Vector3(0, 0, 4));
		// The rack: five rows towards the Keno board, ball 5 in its centre.
		int n = 1;
		for (int row = 0; row < 5; row++)
		{
			for (int j = 0; j <= row; j++, n++)
			{
				// Row r holds r + 1 balls, so the five rows fill balls[1] to balls[15]. For
				// example, row 2 holds n = 4 and 5, and ball 5 lands at x = (1 - 1) * 0.6 = 0, z =
				// -2 - 2 * 0.52 = -3.04. The back row, at z = -4.08, spans x from -1.2 to 1.2.
				balls[n] = Ball("Ball " + n, new Vector3((j - row / 2f) * 0.6f, 0, -2 - row * 0.52f));
			}
		}
		GameObject spin = new GameObject("Spin Ball");
		spin.transform.position = new Vector3(8, 0, 8);
		Material ballColor = new Material("SpinBall");

		Ball_Spin_Keno spinner = spin.AddComponent<Ball_Spin_Keno>();
		spinner.BallColor = ballColor;
		Ball_Control_Keno control = balls[0].AddComponent<Ball_Control_Keno>();
		control.ShotLine = balls[0].AddComponent<LineRenderer>();
		control.SpinBall = spin;
		Camera_Control_Keno view = camera.gameObject.AddComponent<Camera_Control_Keno>();
		view.SpinBall = spin.transform;
		view.Cloth = new Material("Cloth");
		view.Banda = new Material("Banda");
		// The three scripts are filled by reflection through public fields named Ball0 to Ball15.
		// If one of them lacks such a field, GetField returns null and SetValue throws. The camera
		// script receives transforms, the other two receive the objects.
		for (int i = 0; i < 16; i++)
		{
			string field = "Ball" + i;
			typeof(Ball_Spin_Keno).GetField(field).SetValue(spinner, balls[i]);
			typeof(Ball_Control_Keno).GetField(field).SetValue(control, balls[i]);
			typeof(Camera_Control_Keno).GetField(field).SetValue(view, balls[i].transform);
		}

		// The Keno board below the table (z below -7.2, x outside -2..2): holes 1 to 8 on the left, 9 to 15 and Keno on the right.
		for (int i = 0; i < Holes.Length; i++)
		{
			GameObject hole = new GameObject("Hole " + Holes[i]);
			// Holes 1 to 8 step left from x = -2.5 to -9.5, and holes 9 to 15 and Keno step right
			// from x = 2.5 to 9.5, all at y = -1, z = -8.5.
			hole.transform.position = new Vector3(i < 8 ? -2.5f - i : 2.5f + (i - 8), -1, -8.5f);
			hole.AddComponent<Collider>();
			hole.AddComponent<AudioSource>();
			Hole_Detector detector = hole.AddComponent<Hole_Detector>();
			detector.mynumber = Holes[i];
			detector.holed = new AudioClip("holed", 1f);
			detector.spitted = new AudioClip("spitted", 1f);
		}
		// The six cushions are given no position. They are reached by name as "Cushion 1" to
		// "Cushion 6", each with a half-second cushion clip.
		for (int i = 1; i <= 6; i++)
		{
			GameObject cushion = new GameObject("Cushion " + i);
			cushion.AddComponent<Collider>();
			cushion.AddComponent<AudioSource>().clip = new AudioClip("cushion", 0.5f);
			cushion.AddComponent<Cushion_Hit>();
		}

		// The second camera has a zero-size viewport rect and is handed to the table's menu object
		// as stickcamera.
		GameObject stick = new GameObject("Stick Camera");
		Camera stickCamera = stick.AddComponent<Camera>();
		stickCamera.rect = new Rect(0, 0, 0, 0);
		Menu().GetComponent<GUINavegation>().stickcamera = stickCamera;
	}
}
