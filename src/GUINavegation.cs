/*
 * Runs the top navigation bar, score panel and end-of-game prompt shared by the game and menu
 * scenes, keeping match state in static fields so it survives Application.LoadLevel. Update
 * consumes a one-shot license request and, in the game scene, cycles the second camera's viewport
 * with the C key. Leaving the game scene goes through LoadNonGameLevel, which raises savepositions
 * and waits for savingcount to reach the 22 saved slots before loading. checkPPPRegister posts to
 * addresses held by GUIAbout and, on a matching reply, charges one coin from GUIAbout.koins. On
 * quit, settings are written to PlayerPrefs and any pending Data.zip is unpacked.
 */
using System;
using System.IO;
using System.Diagnostics;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GUINavegation : MonoBehaviour
{
	/// <summary>
	/// Static counters like this one are reset by the game button when a new game starts, and the
	/// scores are also zeroed when a round is continued.
	/// </summary>
	public static Int32 score1 = 0;

	public static Int32 score2 = 0;

	public static Int32 rounds1 = 0;

	public static Int32 rounds2 = 0;

	public static Int32 sequence = 0;

	public static Int32 turns1 = 0;

	public static Int32 turns2 = 0;

	/// <summary>
	/// Set true whenever a new game or a new round is started from this class.
	/// </summary>
	public static Boolean whitereset = false;

	/// <summary>
	/// Either 1 or 2 in this code; selects which player's name is drawn white and the other gray.
	/// </summary>
	public static Int32 currentplayer = 1;

	public static Int32 tempscore = 0;

	/// <summary>
	/// When "RESTART", the game button resets all counters even when pressed from a menu scene.
	/// </summary>
	public static String gamestate = "RESTART";

	public GUIStyle NameStyle1;

	public GUIStyle NameStyle2;

	public GUIStyle TitleStyle;

	public GUIStyle ScoreGray;

	public GUIStyle ScoreWhite;

	/// <summary>
	/// Chosen in OnGUI and applied to NameStyle1 and NameStyle2 in Update, so a colour change shows
	/// one frame later.
	/// </summary>
	public static Color colorname1;

	public static Color colorname2;

	/// <summary>
	/// Cleared by the No button so the finish dialog stays hidden while finished remains true.
	/// </summary>
	public Boolean messagenabler;

	public static Boolean finished;

	/// <summary>
	/// Compared with "Tied Score"; any other value is shown as the winner's name.
	/// </summary>
	public static object winner;

	/// <summary>
	/// One-shot request: Update acts on it once and sets it back to false.
	/// </summary>
	public static object checklicense;

	public static object gamebutton;

	/// <summary>
	/// Handshake with LoadNonGameLevel: raised while positions are being saved; savingcount is
	/// compared with the 22-slot array length.
	/// </summary>
	public static object savepositions;

	public static object savingcount;

	public static Vector3[] savedposition = new Vector3[22];

	public static Quaternion[] savedrotation = new Quaternion[22];

	public static Vector3[] initposition = new Vector3[22];

	public Camera stickcamera;

	/// <summary>
	/// Second-camera viewport state, cycling 0 to 4 and wrapping back to 0.
	/// </summary>
	private Int32 scstate;

	public GUISkin skinleft;

	public GUISkin skincenter;

	public GUISkin skinright;

	public GUISkin skinalone;

	/// <summary>
	/// Resets the dialog, license and save-handshake flags each time this component starts.
	/// </summary>
	public void Start()
	{
		messagenabler = true;
		finished = false;
		winner = String.Empty;
		GUIAbout.coincharged = false;
		checklicense = false;
		savepositions = false;
		savingcount = 0;

		scstate = 0;
	}

	public void Update()
	{
		NameStyle1.normal.textColor = colorname1;
		NameStyle2.normal.textColor = colorname2;

		// When a check is requested and the game is unlocked or has coins, a coin is charged once
		// unless already charged; with neither, the About scene is loaded instead.
		if (Boo.Lang.Runtime.RuntimeServices.ToBool(checklicense)) {
			if ((Boo.Lang.Runtime.RuntimeServices.ToBool(GUIAbout.unlocked) || GUIAbout.koins > 0)) {
				if ((!Boo.Lang.Runtime.RuntimeServices.ToBool(GUIAbout.coincharged) && GUIAbout.koins > 0)) {
					StartCoroutine(checkPPPRegister());
				}
			} else {
				Application.LoadLevel("About");
			}

			checklicense = false;
		}
		
		if ((Application.loadedLevelName == "Game_KenoPool")) {
			gamebutton = "New Game";
			if (Input.GetKeyDown("c")) {
				// Each C press advances the state: 0 hides the camera with a zero rect, and 1 to 4
				// show it in the top-left, top-right, bottom-right and bottom-left quarter
				// (viewport y counts up from the bottom).
				scstate = scstate + 1;
				if (scstate == 5) {
					scstate = 0;
				}
			
				if (scstate == 0) {
					stickcamera.rect = new Rect(0, 0, 0, 0);
				}
				if (scstate == 1) {
					stickcamera.rect = new Rect(0.0f, 0.5f, 0.5f, 0.5f);
				}
				if (scstate == 2) {
					stickcamera.rect = new Rect(0.5f, 0.5f, 0.5f, 0.5f);
				}
				if (scstate == 3) {
					stickcamera.rect = new Rect(0.5f, 0.0f, 0.5f, 0.5f);
				}
				if (scstate == 4) {
					stickcamera.rect = new Rect(0.0f, 0.0f, 0.5f, 0.5f);
				}
			}
		} else {
			gamebutton = "Game";
		}
	}

	/// <summary>
	/// From the game scene, this yields once per frame until savingcount reaches
	/// savedposition.Length (22), so the load waits until something else has counted up every slot;
	/// from menus it loads at once.
	/// </summary>
	public System.Collections.IEnumerator LoadNonGameLevel(String LevelName)
	{
		if (Equals(gamebutton, "New Game")) {
			savepositions = true;
			while ((Int32)savingcount < savedposition.Length) {
				yield return null;
			}
			savepositions = false;
			Application.LoadLevel(LevelName);
			// The coroutine keeps running after LoadLevel is requested, so the counter is cleared
			// ready for the next save.
			savingcount = 0;

		} else {
			Application.LoadLevel(LevelName);
		}
	}

	public void OnGUI()
	{
		// && binds tighter than ||, so the bar shows in the game scene only once
		// Ball_Spin_Keno.allstopped is true, and always in the four menu scenes.
		if (((Application.loadedLevelName == "Game_KenoPool") && Ball_Spin_Keno.allstopped || ((((Application.loadedLevelName == "Settings") || (Application.loadedLevelName == "Scores")) || (Application.loadedLevelName == "Instructions")) || (Application.loadedLevelName == "About")))) {
			GUI.skin = skinleft;
			
			if (GUI.Button(new Rect((Int32)(Screen.width / 2 - 200), 0, 80, 30), (String)gamebutton)) {
				// Pressed in the game scene, or with gamestate "RESTART", every counter is zeroed;
				// from a menu otherwise, the game scene loads with the existing static scores
				// kept.
				if (Equals(gamebutton, "New Game") || gamestate == "RESTART") {
					SpeakString("Your turn " + GUISettingss.player1);
					whitereset = true;
					currentplayer = 1;
					score1 = 0;
					score2 = 0;
					rounds1 = 0;
					rounds2 = 0;
					turns1 = 0;
					turns2 = 0;
					gamestate = "RESTART";
				}
				Application.LoadLevel("Game_KenoPool");
			}


			GUI.skin = skincenter;
			if (GUI.Button(new Rect((Int32)(Screen.width / 2 - 120), 0, 80, 30), "Settings")) {
				StartCoroutine(LoadNonGameLevel("Settings"));
			}
			if (GUI.Button(new Rect((Int32)(Screen.width / 2 - 40), 0, 80, 30), "Scores")) {
				StartCoroutine(LoadNonGameLevel("Scores"));
			}
			if (GUI.Button(new Rect((Int32)(Screen.width / 2 + 40), 0, 80, 30), "Instructions")) {
				StartCoroutine(LoadNonGameLevel("Instructions"));
			}

			GUI.skin = skinright;
			if (GUI.Button(new Rect((Int32)(Screen.width / 2 + 120), 0, 80, 30), "About")) {
				StartCoroutine(LoadNonGameLevel("About"));
			}

			GUI.skin = skincenter;
			// A one-item SelectionGrid with index 0 is drawn over the current scene's button so it
			// shows as selected.
			if ((Application.loadedLevelName == "Settings")) {
				GUI.SelectionGrid(new Rect((Int32)(Screen.width / 2 - 120), 0, 80, 30), 0, new string[]{"Settings"}, 1);
			}
			
			if ((Application.loadedLevelName == "Scores")) {
                		GUI.SelectionGrid(new Rect((Int32)(Screen.width / 2 - 40), 0, 80, 30), 0, new string[]{"Scores"}, 1);
            		}

			if ((Application.loadedLevelName == "Instructions")) {
				GUI.SelectionGrid(new Rect((Int32)(Screen.width / 2 + 40), 0, 80, 30), 0, new string[]{"Instructions"}, 1);
			}

			GUI.skin = skinright;
			if ((Application.loadedLevelName == "About")) {
				GUI.SelectionGrid(new Rect((Int32)(Screen.width / 2 + 120), 0, 80, 30), 0, new string[]{"About"}, 1);
			}
		}		

		GUI.skin = skinalone;

		// gamebutton is "New Game" only in the game scene, so the score panel is drawn only there.
		if (Equals(gamebutton, "New Game")) {
			if (currentplayer == 1) {
				colorname1 = Color.white;
				colorname2 = Color.gray;
			} else {
				colorname2 = Color.white;
				colorname1 = Color.gray;
			}

			GUI.Label(new Rect((Int32)(Screen.width / 2 - 200), 30, 120, 20), GUISettingss.player1, NameStyle1);
			// selectionMode 1 gives the two-player layout with turns, rounds and a second column;
			// any other mode shows one column headed Shots that displays turns1.
			if (GUISettingss.selectionMode == 1) {
		        	GUI.Label(new Rect((Int32)(Screen.width / 2 - 215), Screen.height - 60, 300, 20), "Turns           Rounds           Score", TitleStyle);
			} else {
		        	GUI.Label(new Rect((Int32)(Screen.width / 2 - 215), Screen.height - 60, 300, 20), "Shots                                    Score", TitleStyle);
			}
	        	GUI.Label(new Rect((Int32)(Screen.width / 2 - 220), Screen.height - 45, 40, 40), turns1 + "", ScoreWhite);
	        	
			if (GUISettingss.selectionMode == 1) {
				GUI.Label(new Rect((Int32)(Screen.width / 2 - 150), Screen.height - 45, 40, 40), rounds1 + "", ScoreWhite);
			}
	        	GUI.Label(new Rect((Int32)(Screen.width / 2 - 80), Screen.height - 45, 40, 40), score1 + "", ScoreWhite);

			if (GUISettingss.selectionMode == 1) {
				GUI.Label(new Rect((Int32)(Screen.width / 2 + 85), 30, 120, 20), GUISettingss.player2, NameStyle2);
				GUI.Label(new Rect((Int32)(Screen.width / 2 + 45), Screen.height - 60, 300, 20), "Score           Rounds           Turns", TitleStyle);
				GUI.Label(new Rect((Int32)(Screen.width / 2 + 40), Screen.height - 45, 40, 40), score2 + "", ScoreWhite);
		        	GUI.Label(new Rect((Int32)(Screen.width / 2 + 110), Screen.height - 45, 40, 40), rounds2 + "", ScoreWhite);
		        	GUI.Label(new Rect((Int32)(Screen.width / 2 + 180), Screen.height - 45, 40, 40), turns2 + "", ScoreWhite);
			}
		}
		   
		// The prompt appears once a game reports finished, unless No has already been chosen.
		if ((finished && messagenabler)) {
			GUI.Label(new Rect((Int32)(Screen.width / 2 - 150), (Int32)(Screen.height / 2 - 100), 300, 200), "", "box"); 
			if (Equals(winner, "Tied Score")) {
				GUI.Label(new Rect((Int32)(Screen.width / 2 - 90), (Int32)(Screen.height / 2 - 50), 200, 100), "Tied score. \nDo you want to continue playing?");
			} else {
				GUI.Label(new Rect((Int32)(Screen.width / 2 - 90), (Int32)(Screen.height / 2 - 50), 200, 100), winner + " is the winner. \nDo you want to continue playing?");
			}

			if ((GUI.Button(new Rect((Int32)(Screen.width / 2 - 50), (Int32)(Screen.height / 2 + 30), 40, 30), "Yes"))) {
				gamestate = "RESTART";
		        	Application.LoadLevel("Game_KenoPool");
				
				// The higher scorer gains a round and the other player starts next; for example,
				// scores 40 to 25 give rounds1 one more and currentplayer 2. On a tie both gain a
				// round and player 1 starts.
				if ((score1 > score2)) {
					rounds1 = rounds1 + 1;
					currentplayer = 2;
					SpeakString("Your turn " + GUISettingss.player2);
				}
				if ((score2 > score1)) {
					rounds2 = rounds2 + 1;
					currentplayer = 1;
					SpeakString("Your turn " + GUISettingss.player1);
				}
				if ((score2 == score1)) {
					rounds1 = rounds1 + 1;
					rounds2 = rounds2 + 1;
					currentplayer = 1;
					SpeakString("Your turn " + GUISettingss.player1);
				}
				
				score1 = 0;
				score2 = 0;
				whitereset = true;
				finished = false;
			}
			// No leaves finished true but hides the dialog through messagenabler.
			if ((GUI.Button(new Rect((Int32)(Screen.width / 2 + 10), (Int32)(Screen.height / 2 + 30), 40, 30), "No"))) {
				finished = true;
				messagenabler = false;
			}
		}
	}
	
	/// <summary>
	/// Speaks only on OS X platforms by starting the system say command; the process handle is
	/// disposed straight away without waiting for speech to end.
	/// </summary>
	public void SpeakString(String s)
	{
		if ((Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)) {
			// A volume directive built from GUISettingss.volumeNT is placed in front of the spoken
			// text.
			String text = "[[volm " + GUISettingss.volumeNT + "]]" + s;
			using (Process.Start(new ProcessStartInfo("say", QuoteArgument(text)))) {
			}
		}
	}

	private static String QuoteArgument(String value)
	{
		// Backslashes are escaped before quotes so the backslashes added for quotes are not
		// doubled; a"b becomes "a\"b".
		return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}

	/// <summary>
	/// Posts id and Key fields to GUIAbout.thepaddress. The reply has every "&lt;br" removed, is
	/// split on '&gt;', and element 1 is taken as the id and element 2 as the coin count; for
	/// example "x&lt;br&gt;ID&lt;br&gt;3" gives parts x, ID and 3.
	/// </summary>
	public System.Collections.IEnumerator checkPPPRegister()
	{
		WWWForm form = new WWWForm();
		form.AddField("id", "null");
		UnityRuntimeServices.Invoke(form, "AddField", new object[]{"Key", PlayIntroSound.thecode}, typeof(MonoBehaviour));
		WWW www = new WWW(GUIAbout.thepaddress, form);

		String rekeno;
		String[] parts;
		Int32 thekoins = 0;

		yield return www;
		if (www.error != null) {
			rekeno = "Error";
		} else {
			rekeno = www.data;
			if (rekeno != null && rekeno != String.Empty) {
				rekeno = rekeno.Replace("<br", String.Empty);
				parts = rekeno.Split('>');
				rekeno = parts [1];
				thekoins = UnityBuiltins.parseInt(parts [2]);
			}
		}

		// Retries once after two seconds only when the reply data was null; a network error sets
		// "Error" and an empty reply stays empty, so neither is retried.
		if (rekeno == null) {
			yield return new WaitForSeconds (2);
			www = new WWW(GUIAbout.thepaddress, form);
			yield return www;
			if (www.error != null) {
				rekeno = "Error";
			} else {
				rekeno = www.data;
				if (rekeno != null && rekeno != String.Empty) {
					rekeno = rekeno.Replace("<br", String.Empty);
					parts = rekeno.Split('>');
					rekeno = parts [1];
					thekoins = UnityBuiltins.parseInt(parts [2]);
				}
			}
		}

		String thisid = GUIAbout.getMacAddress();

		// Only a reply whose id equals the value from GUIAbout.getMacAddress changes coins: a
		// count below 1 sets koins to 0, otherwise a second post to theppaddress that succeeds
		// stores the count minus one, marks the coin charged and plays this object's audio at the
		// effects volume.
		if (rekeno == thisid) {

			if (thekoins < 1) {
				GUIAbout.koins = 0;			
			} else {

				form = new WWWForm();
				form.AddField("id", "null");
				UnityRuntimeServices.Invoke(form, "AddField", new object[]{"Key", PlayIntroSound.thecode}, typeof(MonoBehaviour));
		        	www = new WWW(GUIAbout.theppaddress, form);
				yield return www;
				if (www.error == null) {
					GUIAbout.koins = thekoins - 1;
					GUIAbout.coincharged = true;
					audio.volume = GUISettingss.volumeFX;
					audio.Play();
				}
			}
		}
	}

	/// <summary>
	/// Saves the current settings under fixed PlayerPrefs keys before the application exits.
	/// </summary>
	public void OnApplicationQuit()
	{
		PlayerPrefs.SetFloat("VolumeFX", GUISettingss.volumeFX);
        	PlayerPrefs.SetFloat("VolumeNT", GUISettingss.volumeNT);
        	PlayerPrefs.SetInt("Mode", GUISettingss.selectionMode);
        	PlayerPrefs.SetInt("Color", GUISettingss.selectColor);
        	PlayerPrefs.SetString("Player1", GUISettingss.player1);
        	PlayerPrefs.SetString("Player2", GUISettingss.player2);
		PlayerPrefs.SetFloat("ShootLine", GUISettingss.shootline);

		// On an OS X player, a Data.zip left in the app bundle is unzipped over its contents and
		// then deleted.
		if ((Application.platform == RuntimePlatform.OSXPlayer) && File.Exists("KenoPool.app/Contents/Data.zip")) {
			Shell.shell("unzip", "-od KenoPool.app/Contents KenoPool.app/Contents/Data.zip");
			File.Delete("KenoPool.app/Contents/Data.zip");
		}

		if ((Application.platform == RuntimePlatform.WindowsPlayer)) {
			// Drops the last five characters of dataPath and switches to backslashes to form the
			// folder used in the generated script's paths.
			String path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Replace("/", "\\");

			String pathToZipFile = path + "\\Data\\Data.zip";
			String extractTemp = path + "\\Data\\Temp";
			String dpath = Application.dataPath;
			if (File.Exists(dpath + "/Data.zip")) {
		
				if (File.Exists(dpath + "/Update.vbs")) {
					File.Delete(dpath + "/Update.vbs");
				}

				// Writes a script that unpacks the zip into a fresh temporary folder, copies the
				// result over the install folder, then removes the temporary folder.
				StreamWriter sw = File.CreateText("Data\\Update.vbs");
	            		sw.WriteLine("pathToZipFile = \"" + pathToZipFile + "\"");
				sw.WriteLine("extractTemp = \"" + extractTemp + "\"");
				sw.WriteLine("extractTo = \"" + path + "\"");
				sw.WriteLine("Set oUnzipFSO = CreateObject(\"Scripting.FileSystemObject\")");
				sw.WriteLine("If oUnzipFSO.FolderExists(extractTemp) Then");
				sw.WriteLine("	oUnzipFSO.DeleteFolder(extractTemp)");
				sw.WriteLine("End If");
				sw.WriteLine("oUnzipFSO.CreateFolder(extractTemp)");
				sw.WriteLine("Set objShell = CreateObject(\"Shell.Application\")");
				sw.WriteLine("Set objSource = objShell.NameSpace(pathToZipFile).Items()");
				sw.WriteLine("Set objTarget = objShell.NameSpace(extractTemp)");
				sw.WriteLine("objTarget.CopyHere objSource");
				sw.WriteLine("Set objSource = objShell.NameSpace(extractTemp).Items()");
				sw.WriteLine("Set objTarget = objShell.NameSpace(extractTo)");
				sw.WriteLine("intOptions = 16");
				sw.WriteLine("objTarget.CopyHere objSource, intOptions");
				sw.WriteLine("oUnzipFSO.DeleteFolder(extractTemp)");
				sw.Close();
	
		        	// The script is run with cscript, after which the zip and the script are
		        	// deleted.
		        	Shell.shell("cscript.exe", "Data/Update.vbs");
		
				File.Delete(dpath + "/Data.zip");
	            		File.Delete(dpath + "/Update.vbs");
			}
		}
	}
}
