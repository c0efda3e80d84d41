/*
 * Sets up and runs the sixteen-ball scene around one rotatable object: it shuffles the starting
 * layout once, tilts this object from axis input or mouse drags, and works out whether every ball
 * has come to rest. State sits in public static fields, so it is shared by every instance and
 * outlives a scene reload. Start resets part of it each time, and more of it only when
 * GUINavegation.gamestate equals "RESTART". Each Update runs the one-time shuffle, recomputes
 * allstopped, applies input to this object's rotation, tints the shared ball material and, when
 * distributeflag is set, moves balls that are past z -7.2 along x by group. Two coroutines change
 * shotcount after a short delay.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class Ball_Spin_Keno : MonoBehaviour
{
	/// <summary>
	/// Read as fractions of the screen, not pixels. OnMouseDrag multiplies x by Screen.width and y
	/// by Screen.height, so 0.5 means the centre of that axis.
	/// </summary>
	public static Vector3 spinballposition;
	/// <summary>
	/// A material asset whose colour Update sets every frame, so the tint shows on every renderer
	/// that uses this material.
	/// </summary>
	public Material BallColor;
	/// <summary>
	/// Ball0 to Ball15 are read by AllStopped by their index in Ball_Control_Keno.ballmotion.
	/// InitRack moves only Ball1 to Ball15, and the distribute step never touches Ball0 or Ball8.
	/// </summary>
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
	/// <summary>
	/// Flipped by the m key. While true, the ball material is drawn in a yellow tint instead of
	/// white.
	/// </summary>
	public static bool Masse = false;
	/// <summary>
	/// Kept between 1 and maxshots by the two coroutines at the end of the file.
	/// </summary>
	public static int shotcount = 1;
	public static int maxshots = 1;
	/// <summary>
	/// Recomputed every frame by AllStopped. It is true only when all sixteen balls pass that
	/// method's test.
	/// </summary>
	public static bool allstopped = true;
	public static bool validshot = false;
	public static bool ballpocketed = false;
	public static bool nineback = false;
	public static String groupballs1 = "None";
	/// <summary>
	/// Read once by the next Update, which moves balls by group and then clears the flag, so each
	/// set causes a single pass.
	/// </summary>
	public static bool distributeflag = false;
	public static bool allin1 = false;
	public static bool allin2 = false;
	public static int penalty = 1;
	/// <summary>
	/// Static and never set back to true in this file, so the shuffle runs on the first Update
	/// only, even after a reload.
	/// </summary>
	public static bool playinitrack = true;
	
	/// <summary>
	/// Statics outlive the component. Without these assignments, values from the last round would
	/// carry into the new scene.
	/// </summary>
	public void Start()
	{
		// Shot counts, the group string and both allin flags are cleared only on a restart. On any
		// other start they keep their values.
		if (Equals(GUINavegation.gamestate, "RESTART"))
		{
			Masse = false;
			shotcount = 1;
			maxshots = 1;
			groupballs1 = "None";
			allin1 = false;
			allin2 = false;
		}
		// These per-shot flags are reset on every start, whatever gamestate holds.
		allstopped = true;
		validshot = false;
		ballpocketed = false;
		nineback = false;
		distributeflag = false;
	}
	
	/// <summary>
	/// Swaps Ball8 and Ball5, then permutes the other fourteen starting spots at random. Ball8
	/// keeps its new spot and Ball0 is never moved.
	/// </summary>
	public void InitRack()
	{
		Vector3 x = Ball8.transform.position;
		Ball8.transform.position = Ball5.transform.position;
		Ball5.transform.position = x;
		// index[k] is the slot that ball k's current position goes to. Slot 0 is never used.
		int[] index = new int[16];
		Vector3[] positions = new Vector3[16];
		// Pins Ball8 to its own slot, so its swapped position stays put in the permutation.
		index[8] = 8;
		for (int i = 1; i <= 15; i++)
		{
			// Skips slot 8 by stepping the loop counter, so index[8] is never overwritten.
			if (i == 8)
			{
				i++;
			}
			index[i] = UnityEngine.Random.Range(1, 16);
			{
				bool duplicate = true;
				// Rejection sampling: draw again until the value is not 8 and has not already been
				// used by an earlier ball. The values 1 to 15 without 8 then give a permutation of
				// the fourteen remaining slots.
				while (duplicate)
				{
					duplicate = false;
					// The int overload of Random.Range excludes its upper bound, so this draws
					// from 1 to 15.
					index[i] = UnityEngine.Random.Range(1, 16);
					if (index[i] == 8)
					{
						duplicate = true;
					}
					if (i > 1)
					{
						// For i of 9 or more, j also reaches 8. That entry holds 8, which this
						// draw has already rejected.
						for (int j = 1; j <= i - 1; j++)
						{
							if (index[i] == index[j] && !(i == j))
							{
								duplicate = true;
							}
						}
					}
				}
			}
		}
		// Scatter step: each ball's old position is stored at its drawn slot. For example,
		// index[1]=3 puts Ball1's spot in positions[3].
		positions[index[1]] = Ball1.transform.position;
		positions[index[2]] = Ball2.transform.position;
		positions[index[3]] = Ball3.transform.position;
		positions[index[4]] = Ball4.transform.position;
		positions[index[5]] = Ball5.transform.position;
		positions[index[6]] = Ball6.transform.position;
		positions[index[7]] = Ball7.transform.position;
		positions[index[8]] = Ball8.transform.position;
		positions[index[9]] = Ball9.transform.position;
		positions[index[10]] = Ball10.transform.position;
		positions[index[11]] = Ball11.transform.position;
		positions[index[12]] = Ball12.transform.position;
		positions[index[13]] = Ball13.transform.position;
		positions[index[14]] = Ball14.transform.position;
		positions[index[15]] = Ball15.transform.position;
		// Gather step: ball m takes positions[m]. In the example above, Ball3 ends up where Ball1
		// began.
		Ball1.transform.position = positions[1];
		Ball2.transform.position = positions[2];
		Ball3.transform.position = positions[3];
		Ball4.transform.position = positions[4];
		Ball5.transform.position = positions[5];
		Ball6.transform.position = positions[6];
		Ball7.transform.position = positions[7];
		Ball8.transform.position = positions[8];
		Ball9.transform.position = positions[9];
		Ball10.transform.position = positions[10];
		Ball11.transform.position = positions[11];
		Ball12.transform.position = positions[12];
		Ball13.transform.position = positions[13];
		Ball14.transform.position = positions[14];
		Ball15.transform.position = positions[15];
	}
	
	/// <summary>
	/// Tilts this object toward the mouse while dragging. The pixel offset from the
	/// spinballposition point is clamped to ±60 and used directly as degrees.
	/// </summary>
	public void OnMouseDrag()
	{
		float distX = Input.mousePosition.x - (Screen.width * spinballposition.x);
		float distY = Input.mousePosition.y - (Screen.height * spinballposition.y);
		// Limits each offset to a 60-pixel box. A drag 100 px right gives distX 60, then z = -60
		// (stored by Unity as 300).
		if (distX > 60)
		{
			distX = 60;
		}
		if (distX < -60)
		{
			distX = - 60;
		}
		if (distY > 60)
		{
			distY = 60;
		}
		if (distY < -60)
		{
			distY = - 60;
		}
		// Rightward drags give a negative z rotation, while upward drags give a positive x
		// rotation.
		Vector3 spinAngles = transform.eulerAngles;
		spinAngles.z = distX*- 1;
		transform.eulerAngles = spinAngles;
		Vector3 tiltAngles = transform.eulerAngles;
		tiltAngles.x = distY;
		transform.eulerAngles = tiltAngles;
	}
	
	/// <summary>
	/// Recomputes allstopped from scratch every time it is called.
	/// </summary>
	public void AllStopped()
	{
		// && binds tighter than ||, so each ball passes when it is at z below -7.2 with |x| above
		// 2, or when its ballmotion entry is under 0.5. A single failing ball makes allstopped
		// false.
		if ((Ball0.transform.position.z < 7.2f*- 1 && ((Ball0.transform.position.x > 2f) || (Ball0.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[0] < .5f)
			&& (Ball1.transform.position.z < 7.2f*- 1 && ((Ball1.transform.position.x > 2f) || (Ball1.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[1] < .5f)
			&& (Ball2.transform.position.z < 7.2f*- 1 && ((Ball2.transform.position.x > 2f) || (Ball2.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[2] < .5f)
			&& (Ball3.transform.position.z < 7.2f*- 1 && ((Ball3.transform.position.x > 2f) || (Ball3.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[3] < .5f)
			&& (Ball4.transform.position.z < 7.2f*- 1 && ((Ball4.transform.position.x > 2f) || (Ball4.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[4] < .5f)
			&& (Ball5.transform.position.z < 7.2f*- 1 && ((Ball5.transform.position.x > 2f) || (Ball5.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[5] < .5f)
			&& (Ball6.transform.position.z < 7.2f*- 1 && ((Ball6.transform.position.x > 2f) || (Ball6.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[6] < .5f)
			&& (Ball7.transform.position.z < 7.2f*- 1 && ((Ball7.transform.position.x > 2f) || (Ball7.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[7] < .5f)
			&& (Ball8.transform.position.z < 7.2f*- 1 && ((Ball8.transform.position.x > 2f) || (Ball8.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[8] < .5f)
			&& (Ball9.transform.position.z < 7.2f*- 1 && ((Ball9.transform.position.x > 2f) || (Ball9.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[9] < .5f)
			&& (Ball10.transform.position.z < 7.2f*- 1 && ((Ball10.transform.position.x > 2f) || (Ball10.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[10] < .5f)
			&& (Ball11.transform.position.z < 7.2f*- 1 && ((Ball11.transform.position.x > 2f) || (Ball11.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[11] < .5f)
			&& (Ball12.transform.position.z < 7.2f*- 1 && ((Ball12.transform.position.x > 2f) || (Ball12.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[12] < .5f)
			&& (Ball13.transform.position.z < 7.2f*- 1 && ((Ball13.transform.position.x > 2f) || (Ball13.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[13] < .5f)
			&& (Ball14.transform.position.z < 7.2f*- 1 && ((Ball14.transform.position.x > 2f) || (Ball14.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[14] < .5f)
			&& (Ball15.transform.position.z < 7.2f*- 1 && ((Ball15.transform.position.x > 2f) || (Ball15.transform.position.x < 2f*- 1)) || Ball_Control_Keno.ballmotion[15] < .5f))
		{
			allstopped = true;
		}
		else
		{
			allstopped = false;
		}
	}
	
	/// <summary>
	/// Order per frame: one-time shuffle, rest check, keyboard tilt, material tint, then group
	/// distribution.
	/// </summary>
	public void Update()
	{
		if (playinitrack)
		{
			InitRack();
			playinitrack = false;
		}
		// Runs before any position changes in this frame, so allstopped reflects where the balls
		// were at the start of the frame.
		AllStopped();
		// Each held vertical direction turns the x angle by 1 degree per frame, clamped at ±60.
		if (Input.GetAxis("Vertical") < .1f*- 1)
		{
			float tmpAngle = transform.eulerAngles.x;
			// eulerAngles returns 0 to 360, so values over 180 are mapped to negatives. For
			// example, 300 becomes -60; minus 1 gives -61, which then snaps back to -60.
			if (tmpAngle > 180)
			{
				tmpAngle -= 360;
			}
			Vector3 angles = transform.eulerAngles;
			angles.x = tmpAngle - 1;
			transform.eulerAngles = angles;
			// The clamp compares the value before wrapping. Writing -60 back is stored by Unity as
			// 300.
			if (tmpAngle - 1 < - 60)
			{
				Vector3 limitAngles = transform.eulerAngles;
				limitAngles.x = - 60;
				transform.eulerAngles = limitAngles;
			}
		}
		// Mirrors the branch above: +1 degree per frame with a ceiling of 60.
		if (Input.GetAxis("Vertical") > .1f)
		{
			float tmpAngle = transform.eulerAngles.x;
			if (tmpAngle > 180)
			{
				tmpAngle -= 360;
			}
			Vector3 angles = transform.eulerAngles;
			angles.x = tmpAngle + 1;
			transform.eulerAngles = angles;
			if (tmpAngle + 1 > 60)
			{
				Vector3 limitAngles = transform.eulerAngles;
				limitAngles.x = 60;
				transform.eulerAngles = limitAngles;
			}
		}
		// Positive horizontal input lowers z. This matches OnMouseDrag, where a drag to the right
		// also gives a negative z.
		if (Input.GetAxis("Horizontal") > .1f)
		{
			float tmpAngle = transform.eulerAngles.z;
			if (tmpAngle > 180)
			{
				tmpAngle -= 360;
			}
			Vector3 angles = transform.eulerAngles;
			angles.z = tmpAngle - 1;
			transform.eulerAngles = angles;
			if (tmpAngle - 1 < - 60)
			{
				Vector3 limitAngles = transform.eulerAngles;
				limitAngles.z = - 60;
				transform.eulerAngles = limitAngles;
			}
		}
		// Negative horizontal input raises z by 1 degree per frame, up to 60.
		if (Input.GetAxis("Horizontal") < .1f*- 1)
		{
			float tmpAngle = transform.eulerAngles.z;
			if (tmpAngle > 180)
			{
				tmpAngle -= 360;
			}
			Vector3 angles = transform.eulerAngles;
			angles.z = tmpAngle + 1;
			transform.eulerAngles = angles;
			if (tmpAngle + 1 > 60)
			{
				Vector3 limitAngles = transform.eulerAngles;
				limitAngles.z = 60;
				transform.eulerAngles = limitAngles;
			}
		}
		// GetKeyDown fires only on the frame the key goes down, so holding m toggles once.
		if (Input.GetKeyDown("m"))
		{
			Masse = !Masse;
		}
		// The colour is written again every frame, whether or not Masse changed.
		if (Masse == true)
		{
			BallColor.SetColor("_Color", new Color(.7f, .7f, .1f, 1f));
		}
		else
		{
			BallColor.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
		}
		if (distributeflag)
		{
			// Solid means balls 1 to 7 are pushed to negative x and balls 9 to 15 to positive x.
			if (Equals(groupballs1, "Solid"))
			{
				if (Ball1.transform.position.z < 7.2f*- 1 && Ball1.transform.position.x > 1)
				{
					// New x = 4 - x. For example, x=5 becomes -1 and x=1.5 becomes 2.5, so only
					// balls at x above 2 actually change sides.
					float tempnewx = (Ball1.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball1.transform.position;
					newPosition.x = tempnewx;
					Ball1.transform.position = newPosition;
				}
				if (Ball2.transform.position.z < 7.2f*- 1 && Ball2.transform.position.x > 1)
				{
					float tempnewx = (Ball2.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball2.transform.position;
					newPosition.x = tempnewx;
					Ball2.transform.position = newPosition;
				}
				if (Ball3.transform.position.z < 7.2f*- 1 && Ball3.transform.position.x > 1)
				{
					float tempnewx = (Ball3.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball3.transform.position;
					newPosition.x = tempnewx;
					Ball3.transform.position = newPosition;
				}
				if (Ball4.transform.position.z < 7.2f*- 1 && Ball4.transform.position.x > 1)
				{
					float tempnewx = (Ball4.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball4.transform.position;
					newPosition.x = tempnewx;
					Ball4.transform.position = newPosition;
				}
				if (Ball5.transform.position.z < 7.2f*- 1 && Ball5.transform.position.x > 1)
				{
					float tempnewx = (Ball5.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball5.transform.position;
					newPosition.x = tempnewx;
					Ball5.transform.position = newPosition;
				}
				if (Ball6.transform.position.z < 7.2f*- 1 && Ball6.transform.position.x > 1)
				{
					float tempnewx = (Ball6.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball6.transform.position;
					newPosition.x = tempnewx;
					Ball6.transform.position = newPosition;
				}
				if (Ball7.transform.position.z < 7.2f*- 1 && Ball7.transform.position.x > 1)
				{
					float tempnewx = (Ball7.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball7.transform.position;
					newPosition.x = tempnewx;
					Ball7.transform.position = newPosition;
				}
				if (Ball9.transform.position.z < 7.2f*- 1 && Ball9.transform.position.x < - 1)
				{
					// New x = -x - 4. For example, x=-5 becomes 1.
					float tempnewx = (Ball9.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball9.transform.position;
					newPosition.x = tempnewx;
					Ball9.transform.position = newPosition;
				}
				if (Ball10.transform.position.z < 7.2f*- 1 && Ball10.transform.position.x < - 1)
				{
					float tempnewx = (Ball10.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball10.transform.position;
					newPosition.x = tempnewx;
					Ball10.transform.position = newPosition;
				}
				if (Ball11.transform.position.z < 7.2f*- 1 && Ball11.transform.position.x < - 1)
				{
					float tempnewx = (Ball11.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball11.transform.position;
					newPosition.x = tempnewx;
					Ball11.transform.position = newPosition;
				}
				if (Ball12.transform.position.z < 7.2f*- 1 && Ball12.transform.position.x < - 1)
				{
					float tempnewx = (Ball12.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball12.transform.position;
					newPosition.x = tempnewx;
					Ball12.transform.position = newPosition;
				}
				if (Ball13.transform.position.z < 7.2f*- 1 && Ball13.transform.position.x < - 1)
				{
					float tempnewx = (Ball13.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball13.transform.position;
					newPosition.x = tempnewx;
					Ball13.transform.position = newPosition;
				}
				if (Ball14.transform.position.z < 7.2f*- 1 && Ball14.transform.position.x < - 1)
				{
					float tempnewx = (Ball14.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball14.transform.position;
					newPosition.x = tempnewx;
					Ball14.transform.position = newPosition;
				}
				if (Ball15.transform.position.z < 7.2f*- 1 && Ball15.transform.position.x < - 1)
				{
					float tempnewx = (Ball15.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball15.transform.position;
					newPosition.x = tempnewx;
					Ball15.transform.position = newPosition;
				}
			}
			// Stripe is the mirror case: balls 1 to 7 go to positive x and balls 9 to 15 to
			// negative x, using the same two formulas swapped.
			if (Equals(groupballs1, "Stripe"))
			{
				if (Ball1.transform.position.z < 7.2f*- 1 && Ball1.transform.position.x < - 1)
				{
					float tempnewx = (Ball1.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball1.transform.position;
					newPosition.x = tempnewx;
					Ball1.transform.position = newPosition;
				}
				if (Ball2.transform.position.z < 7.2f*- 1 && Ball2.transform.position.x < - 1)
				{
					float tempnewx = (Ball2.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball2.transform.position;
					newPosition.x = tempnewx;
					Ball2.transform.position = newPosition;
				}
				if (Ball3.transform.position.z < 7.2f*- 1 && Ball3.transform.position.x < - 1)
				{
					float tempnewx = (Ball3.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball3.transform.position;
					newPosition.x = tempnewx;
					Ball3.transform.position = newPosition;
				}
				if (Ball4.transform.position.z < 7.2f*- 1 && Ball4.transform.position.x < - 1)
				{
					float tempnewx = (Ball4.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball4.transform.position;
					newPosition.x = tempnewx;
					Ball4.transform.position = newPosition;
				}
				if (Ball5.transform.position.z < 7.2f*- 1 && Ball5.transform.position.x < - 1)
				{
					float tempnewx = (Ball5.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball5.transform.position;
					newPosition.x = tempnewx;
					Ball5.transform.position = newPosition;
				}
				if (Ball6.transform.position.z < 7.2f*- 1 && Ball6.transform.position.x < - 1)
				{
					float tempnewx = (Ball6.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball6.transform.position;
					newPosition.x = tempnewx;
					Ball6.transform.position = newPosition;
				}
				if (Ball7.transform.position.z < 7.2f*- 1 && Ball7.transform.position.x < - 1)
				{
					float tempnewx = (Ball7.transform.position.x*- 1) - 4;
					Vector3 newPosition = Ball7.transform.position;
					newPosition.x = tempnewx;
					Ball7.transform.position = newPosition;
				}
				if (Ball9.transform.position.z < 7.2f*- 1 && Ball9.transform.position.x > 1)
				{
					float tempnewx = (Ball9.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball9.transform.position;
					newPosition.x = tempnewx;
					Ball9.transform.position = newPosition;
				}
				if (Ball10.transform.position.z < 7.2f*- 1 && Ball10.transform.position.x > 1)
				{
					float tempnewx = (Ball10.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball10.transform.position;
					newPosition.x = tempnewx;
					Ball10.transform.position = newPosition;
				}
				if (Ball11.transform.position.z < 7.2f*- 1 && Ball11.transform.position.x > 1)
				{
					float tempnewx = (Ball11.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball11.transform.position;
					newPosition.x = tempnewx;
					Ball11.transform.position = newPosition;
				}
				if (Ball12.transform.position.z < 7.2f*- 1 && Ball12.transform.position.x > 1)
				{
					float tempnewx = (Ball12.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball12.transform.position;
					newPosition.x = tempnewx;
					Ball12.transform.position = newPosition;
				}
				if (Ball13.transform.position.z < 7.2f*- 1 && Ball13.transform.position.x > 1)
				{
					float tempnewx = (Ball13.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball13.transform.position;
					newPosition.x = tempnewx;
					Ball13.transform.position = newPosition;
				}
				if (Ball14.transform.position.z < 7.2f*- 1 && Ball14.transform.position.x > 1)
				{
					float tempnewx = (Ball14.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball14.transform.position;
					newPosition.x = tempnewx;
					Ball14.transform.position = newPosition;
				}
				if (Ball15.transform.position.z < 7.2f*- 1 && Ball15.transform.position.x > 1)
				{
					float tempnewx = (Ball15.transform.position.x*- 1) + 4;
					Vector3 newPosition = Ball15.transform.position;
					newPosition.x = tempnewx;
					Ball15.transform.position = newPosition;
				}
			}
			// Cleared even when groupballs1 is neither group, so the request is used up either
			// way.
			distributeflag = false;
		}
	}
	
	/// <summary>
	/// Must be run through StartCoroutine. After 0.1 s it lowers shotcount, with a floor of 1.
	/// </summary>
	public IEnumerator ShotCounterDown()
	{
		yield return new WaitForSeconds(.1f);
		shotcount--;
		if (shotcount < 1)
		{
			shotcount = 1;
		}
	}
	
	/// <summary>
	/// After 0.3 s it raises shotcount, capped at maxshots. With maxshots at 1 the count stays at
	/// 1.
	/// </summary>
	public IEnumerator ShotCounterUp()
	{
		yield return new WaitForSeconds(.3f);
		shotcount++;
		if (shotcount > maxshots)
		{
			shotcount = maxshots;
		}
	}
}
