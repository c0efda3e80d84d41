/*
 * Turns a mouse drag on the cue ball into a shot, then settles the shot once every ball has
 * stopped. OnMouseDrag aims against the cue ball's screen position in ballposition[0], and
 * OnMouseUp calls Shoot, which adds force and spin and raises Ball_Spin_Keno.validshot. Update
 * then calls EndOfShot once that flag and Ball_Spin_Keno.allstopped are both set. Turns, scores,
 * saved positions and flags live in statics shared with GUINavegation, Ball_Spin_Keno,
 * GUISettingss and GUIScores. Awake reads Ball0 to Ball15 and SpinBall, so they must be assigned
 * before it runs.
 */
using UnityEngine;
using System;

[Serializable]
public class Ball_Control_Keno : MonoBehaviour
{
	/// <summary>
	/// Speed of each of the sixteen balls, refreshed at the start of every Update. SpinBall is not
	/// included.
	/// </summary>
	public static float[] ballmotion = new float[16];
	/// <summary>
	/// Read here only at index 0, as fractions of the screen width and height.
	/// </summary>
	public static Vector3[] ballposition = new Vector3[16];
	/// <summary>
	/// Only indices 1 to 15 decide the end of a game; the cue ball's entry is never read here.
	/// </summary>
	public static bool[] pocketed = new bool[16];
	public GameObject SpinBall;
	public GameObject Ball0;
	public GameObject Ball1;
	public GameObject Ball2;
	public GameObject Ball3;
	public GameObject Ball4;
	public GameObject Ball5;
	public GameObject Ball6;
	public GameObject Ball7;
	public GameObject Ball8;
	public GameObject Ball9;
	public GameObject Ball10;
	public GameObject Ball11;
	public GameObject Ball12;
	public GameObject Ball13;
	public GameObject Ball14;
	public GameObject Ball15;
	public LineRenderer ShotLine;
	/// <summary>
	/// Caps the drag length in pixels, so the largest force is 200 * 5 = 1000.
	/// </summary>
	public float maxdrag = 200f;
	public float shotpower = 5f;
	public float spinpower = 20f;
	private GameObject[] balls;
	private Vector3 shotdirection;
	private float shotlength;
	private bool aiming = false;
	private bool cancelled = false;
	private float shottime;
	
	public void Awake()
	{
		// Seventeen entries: balls 0 to 15, then SpinBall at 16. Saving and restoring cover all
		// seventeen, while the speed loop covers only the first sixteen.
		balls = new GameObject[]{Ball0, Ball1, Ball2, Ball3, Ball4, Ball5, Ball6, Ball7, Ball8, Ball9, Ball10, Ball11, Ball12, Ball13, Ball14, Ball15, SpinBall};
		GUINavegation.initposition[0] = Ball0.transform.position;
	}
	
	public void Start()
	{
		// On a restart every ball is left where it was placed and the penalty returns to 1.
		// Otherwise all seventeen objects take the saved position and rotation.
		if (Equals(GUINavegation.gamestate, "RESTART"))
		{
			for (int i = 0; i < 16; i++)
			{
				pocketed[i] = false;
			}
			Ball_Spin_Keno.playinitrack = true;
			Ball_Spin_Keno.penalty = 1;
		}
		else
		{
			for (int i = 0; i < balls.Length; i++)
			{
				balls[i].transform.position = GUINavegation.savedposition[i];
				balls[i].transform.rotation = GUINavegation.savedrotation[i];
			}
		}
	}
	
	public void Update()
	{
		for (int i = 0; i < 16; i++)
		{
			ballmotion[i] = balls[i].rigidbody.velocity.magnitude;
		}
		if (GUINavegation.whitereset)
		{
			Ball0.transform.position = GUINavegation.initposition[0];
			Ball0.rigidbody.velocity = Vector3.zero;
			GUINavegation.whitereset = false;
		}
		// Copies every position and rotation on each frame for as long as the flag holds.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(GUINavegation.savepositions))
		{
			for (int i = 0; i < balls.Length; i++)
			{
				GUINavegation.savedposition[i] = balls[i].transform.position;
				GUINavegation.savedrotation[i] = balls[i].transform.rotation;
			}
			GUINavegation.savingcount = GUINavegation.savedposition.Length;
		}
		// Once cancelled, further drags are ignored until the mouse is released.
		if (Input.GetKeyDown("escape") && aiming)
		{
			cancelled = true;
			ShotLine.SetWidth(0, 0);
		}
		if (Input.GetKeyDown("l"))
		{
			// Toggles the aim-line width between 0.5 and 0.1; any other value becomes 0.5.
			GUISettingss.shootline = GUISettingss.shootline == 0.5f ? 0.1f : 0.5f;
		}
		if (Input.GetKeyDown("n"))
		{
			for (int i = 0; i < 16; i++)
			{
				balls[i].transform.eulerAngles = Vector3.zero;
			}
		}
		// The shot ends when every ball has stopped, once the shot's own frames have passed.
		if (Ball_Spin_Keno.validshot && Ball_Spin_Keno.allstopped && Time.time > shottime + 0.1f)
		{
			// Cleared first so that EndOfShot runs once per shot.
			Ball_Spin_Keno.validshot = false;
			EndOfShot();
		}
	}
	
	public void OnMouseDrag()
	{
		// No aiming while balls move, while a shot is still unsettled, after the game has finished
		// or after Escape.
		if (!Ball_Spin_Keno.allstopped || Ball_Spin_Keno.validshot || GUINavegation.finished || cancelled)
		{
			return;
		}
		// The shot points away from the drag, with screen y mapped to world z. For example, with
		// the cue ball at (512, 384) and the mouse at (612, 384), drag is (100, 0), the direction
		// is (-1, 0, 0), the length is 100 and the line is 100 / 20 = 5 units long.
		Vector3 drag = Input.mousePosition - new Vector3(Screen.width * ballposition[0].x, Screen.height * ballposition[0].y, 0);
		shotdirection = new Vector3(-drag.x, 0, -drag.y).normalized;
		shotlength = Mathf.Min(drag.magnitude, maxdrag);
		aiming = true;
		ShotLine.SetPosition(0, transform.position);
		ShotLine.SetPosition(1, transform.position + shotdirection * (shotlength / 20));
		ShotLine.SetWidth(GUISettingss.shootline, GUISettingss.shootline);
	}
	
	/// <summary>
	/// Always clears aiming and cancelled and hides the line, so every press starts fresh.
	/// </summary>
	public void OnMouseUp()
	{
		if (aiming && !cancelled)
		{
			Shoot();
		}
		aiming = false;
		cancelled = false;
		ShotLine.SetWidth(0, 0);
	}
	
	public void Shoot()
	{
		rigidbody.AddForce(shotdirection * (shotlength * shotpower));
		// Angle maps 0..360 to -180..180, so a 350° tilt counts as -10°. Dividing by 60 turns a
		// 30° tilt into 0.5, which is 10 after spinpower.
		float top = Angle(SpinBall.transform.eulerAngles.x) / 60;
		float side = Angle(SpinBall.transform.eulerAngles.z) / 60;
		if (Ball_Spin_Keno.Masse)
		{
			rigidbody.angularVelocity = new Vector3(top, 0, side) * spinpower;
		}
		else
		{
			// Without masse, top spin turns about the horizontal axis across the shot direction
			// (z, -x) and side spin about y. With masse the tilt is applied as is, whatever the
			// direction.
			rigidbody.angularVelocity = new Vector3(shotdirection.z * top, side, -shotdirection.x * top) * spinpower;
		}
		Cushion_Hit.spinspeed = Mathf.Abs(side);
		Ball_Spin_Keno.ballpocketed = false;
		Ball_Spin_Keno.validshot = true;
		shottime = Time.time;
		if (GUINavegation.currentplayer == 1)
		{
			GUINavegation.turns1++;
		}
		else
		{
			GUINavegation.turns2++;
		}
		GUINavegation.checklicense = true;
	}
	
	private static float Angle(float angle)
	{
		return angle > 180 ? angle - 360 : angle;
	}
	
	public void EndOfShot()
	{
		if (Equals(GUINavegation.gamestate, "RESTART"))
		{
			GUINavegation.gamestate = "PLAYING";
		}
		// If nothing was pocketed, the two-player mode (selectionMode 1) passes the turn.
		// Otherwise score1 loses the penalty, which doubles on each miss up to 16: 1, 2, 4, 8, 16,
		// 16.
		if (!Ball_Spin_Keno.ballpocketed)
		{
			if (GUISettingss.selectionMode == 1)
			{
				GUINavegation.currentplayer = GUINavegation.currentplayer == 1 ? 2 : 1;
			}
			else
			{
				GUINavegation.score1 -= Ball_Spin_Keno.penalty;
				Ball_Spin_Keno.penalty = Math.Min(Ball_Spin_Keno.penalty * 2, 16);
			}
		}
		// The game ends only when balls 1 to 15 are all pocketed.
		for (int i = 1; i < 16; i++)
		{
			if (!pocketed[i])
			{
				return;
			}
		}
		if (GUISettingss.selectionMode == 1)
		{
			if (GUINavegation.score1 == GUINavegation.score2)
			{
				GUINavegation.winner = "Tied Score";
			}
			else
			{
				GUINavegation.winner = GUINavegation.score1 > GUINavegation.score2 ? GUISettingss.player1 : GUISettingss.player2;
			}
			GUINavegation.finished = true;
		}
		else
		{
			// In single play the score goes to the Scores screen, and gamestate is set to RESTART
			// so the next table start clears the rack state.
			GUIScores.points = GUINavegation.score1;
			GUIScores.posted = false;
			GUINavegation.gamestate = "RESTART";
			Application.LoadLevel("Scores");
		}
	}
}
