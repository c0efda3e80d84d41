/*
 * Acts as a pocket trigger. It pulls bodies inside downward, and when a ball settles it scores it
 * once for the current player by comparing the ball's number with mynumber. It then marks the ball
 * in Ball_Control_Keno.pocketed and plays a sound and spoken praise. Ball 0 instead costs two
 * points and switches on spitting mode, which pushes bodies up and out with random force until
 * OnTriggerEnter clears the mode.
 */
using System;

[System.Serializable]
public class Hole_Detector : UnityEngine.MonoBehaviour
{
	public string mynumber;
	private bool spitball;
	/// <summary>
	/// True until this pocket scores a ball; any later ball settling here is not scored.
	/// </summary>
	private bool empty;
	public UnityEngine.AudioClip holed;
	public UnityEngine.AudioClip spitted;
	public virtual void Start()
	{
		spitball = false;
		empty = true;
		phrases = new string[]{"Splendid shot!", "Wonderful shot!", "Outstanding shot!", "Very Good shot!", "Excellent shot!", "Beautiful shot!", "Marvelous shot!", "Big shot!", "Huge shot!", "Sweet shot!", "Lovely shot!", "Super shot!", "Cool shot!", "Awesome shot!", "Great shot!", "Fantastic shot!"}
		;
	}
	
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.attachedRigidbody)
		{
			spitball = false;
		}
	}
	
	public virtual void OnTriggerStay(UnityEngine.Collider other)
	{
		if (other.attachedRigidbody)
		{
			if (spitball)
			{
				other.attachedRigidbody.AddForce(UnityEngine.Random.Range(0, 300), 300, UnityEngine.Random.Range(-500, 500));
			}
			else if (other.rigidbody.velocity.magnitude < 0.1f)
			{
				other.attachedRigidbody.AddForce(0, -1000f, 0);
			}
			else
			{
				other.attachedRigidbody.AddForce(0, -100f, 0);
			}
		}
		if (other.rigidbody.velocity.magnitude < 0.1f && !spitball)
		{
			// The ball number is read from the object's name starting at the sixth character.
			string number_detected = other.name.Substring(5);
			if (number_detected == "0")
			{
				spitball = true;
				ChangeScore(-2);
				audio.clip = spitted;
				audio.volume = GUISettingss.volumeFX;
				audio.Play();
			}
			else if (empty)
			{
				if (!Ball_Control_Keno.pocketed[UnityScript.Lang.UnityBuiltins.parseInt(number_detected)])
				{
					// A "Keno" pocket scores 40 for ball 8 and 30 for any other ball. Elsewhere, a
					// matching number scores 20, a number eight above or below scores 10, and the
					// rest score 5. For example, pocket "3" with ball 11 gives 10.
					if (mynumber == "Keno")
					{
						if (number_detected == "8")
						{
							ChangeScore(40);
						}
						else
						{
							ChangeScore(30);
						}
					}
					else if (number_detected == mynumber)
					{
						ChangeScore(20);
					}
					else if (checked(UnityScript.Lang.UnityBuiltins.parseInt(number_detected) == UnityScript.Lang.UnityBuiltins.parseInt(mynumber) + 8 || UnityScript.Lang.UnityBuiltins.parseInt(number_detected) == UnityScript.Lang.UnityBuiltins.parseInt(mynumber) - 8))
					{
						ChangeScore(10);
					}
					else
					{
						ChangeScore(5);
					}
					Ball_Control_Keno.pocketed[UnityScript.Lang.UnityBuiltins.parseInt(number_detected)] = true;
					Ball_Spin_Keno.penalty = 1;
					Ball_Spin_Keno.ballpocketed = true;
					audio.clip = holed;
					audio.volume = GUISettingss.volumeFX;
					audio.Play();
					// The integer Random.Range excludes its upper bound, so indexes 0 to 15 cover
					// all 16 phrases.
					string word = ((string[]) phrases)[UnityEngine.Random.Range(0, 16)];
					SpeakString(word);
					empty = false;
				}
			}
		}
	}
	
	/// <summary>
	/// A currentplayer of 1 updates score1 and any other value updates score2. Checked addition
	/// throws on overflow.
	/// </summary>
	public virtual void ChangeScore(int points)
	{
		if (GUINavegation.currentplayer == 1)
		{
			GUINavegation.score1 = checked(GUINavegation.score1 + points);
		}
		else
		{
			GUINavegation.score2 = checked(GUINavegation.score2 + points);
		}
	}
	
	public virtual void SpeakString(string s)
	{
		// Only on macOS platforms: runs the system "say" command with an embedded volume command
		// taken from the narrator slider. Other platforms stay silent.
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXDashboardPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXWebPlayer)
		{
			System.Diagnostics.Process.Start("say", "\"[[volm " + GUISettingss.volumeNT + "]]" + s + "\"");
		}
	}
	
	public object phrases;
}
