/*
 * Draws the settings screen each frame and writes the choices into static fields that other
 * classes read: game mode, player names, effect and narrator volumes, and table color. Mode and
 * color are each drawn as several SelectionGrid pieces with separate skins, whose indexes are
 * offset so the pieces act as one radio group. A mode change sets GUINavegation.gamestate to
 * "RESTART". When PlayIntroSound's published major version differs from the running one, a
 * Download button opens a platform-specific address.
 */
using System;

[System.Serializable]
public class GUISettingss : UnityEngine.MonoBehaviour
{
	public static float volumeFX = 1f;
	public static float volumeNT = 1f;
	public static float shootline = 0.5f;
	public static string player1 = "Player 1";
	public static string player2 = "Player 2";
	/// <summary>
	/// 0 means one player and 1 means two players, matching the GameMode indexes.
	/// </summary>
	public static int selectionMode = 0;
	/// <summary>
	/// Index into ClothColor, from 0 to 4.
	/// </summary>
	public static int selectColor = 0;
	public string[] GameMode = new string[]{"1 Player", "2 Players"};
	public string[] ClothColor = new string[]{"Blue", "Green", "Red", "Yellow", "Orange"};
	public virtual void OnGUI()
	{
		// Captured before the grids run so that a click in this frame shows up as a difference
		// below.
		prevMode = selectionMode;
		UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 200), (float) (UnityEngine.Screen.height / 2 - 100), 80, 20)), "Mode");
		UnityEngine.GUI.skin = skintop;
		// This one-item grid shows index 0. When the mode is 1, the out-of-range value comes back
		// unchanged unless this button is clicked, which returns 0.
		selectionMode = UnityEngine.GUI.SelectionGrid(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 200), (float) (UnityEngine.Screen.height / 2 - 70), 80, 30)), selectionMode, new string[]{GameMode[0]}, 1);
		UnityEngine.GUI.skin = skinbottom;
		// The second grid gets the mode minus 1 and adds 1 back. With mode 0 it gets -1, returns
		// -1, and the mode stays 0; a click returns 0, making it 1.
		selectionMode = checked(1 + UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 200), (float) (UnityEngine.Screen.height / 2 - 40), 80, 30), selectionMode - 1, new string[]{GameMode[1]}, 1));
		if (!(selectionMode == prevMode))
		{
			GUINavegation.gamestate = "RESTART";
		}
		UnityEngine.GUI.skin = skinrest;
		UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 - 100), 100, 20)), "Players");
		player1 = UnityEngine.GUI.TextField(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 - 70), 150, 30)), player1);
		player2 = UnityEngine.GUI.TextField(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 - 30), 150, 30)), player2);
		UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 + 10), 150, 20)), "Sound Effects Volume");
		volumeFX = UnityEngine.GUI.HorizontalSlider(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 + 40), 150, 30)), volumeFX, 0f, 1f);
		UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 + 60), 150, 20)), "Narrator Volume");
		// Range 0 to 2, wider than the effects slider. Hole_Detector passes this value into the
		// spoken-phrase volume command.
		volumeNT = UnityEngine.GUI.HorizontalSlider(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 75), (float) (UnityEngine.Screen.height / 2 + 90), 150, 30)), volumeNT, 0f, 2f);
		UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 + 120), (float) (UnityEngine.Screen.height / 2 - 100), 80, 20)), "Table Color");
		UnityEngine.GUI.skin = skintop;
		selectColor = UnityEngine.GUI.SelectionGrid(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 + 120), (float) (UnityEngine.Screen.height / 2 - 70), 80, 30)), selectColor, new string[]{ClothColor[0]}, 1);
		UnityEngine.GUI.skin = skinmiddle;
		// Same offset scheme for color, using offsets 1 and 4 for the middle and bottom grids.
		// Tracing selectColor 2: the top grid returns 2 unchanged, the middle gets 1 and returns
		// 1, giving 2, and the bottom gets -2 and returns -2, giving 2.
		selectColor = checked(1 + UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 + 120), (float) (UnityEngine.Screen.height / 2 - 40), 80, 90), selectColor - 1, new string[]{ClothColor[1], ClothColor[2], ClothColor[3]}, 1));
		UnityEngine.GUI.skin = skinbottom;
		selectColor = checked(4 + UnityEngine.GUI.SelectionGrid(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 + 120), (float) (UnityEngine.Screen.height / 2 + 50), 80, 30), selectColor - 4, new string[]{ClothColor[4]}, 1));
		UnityEngine.GUI.skin = skinrest;
		// Uses object Equals on the static version values, so the values must compare equal as
		// objects, not just look alike.
		if (!Equals(PlayIntroSound.publmayorversion, PlayIntroSound.mayorversion))
		{
			UnityEngine.GUI.Label(new UnityEngine.Rect(checked(UnityEngine.Screen.width / 2 - 100), UnityEngine.Camera.main.pixelRect.height - 75, 350, 50), "There is a new game version " + PlayIntroSound.publishedversion);
			string UpdaterText = string.Empty;
			// On the Mac standalone player, a running gameversion equal to previousversion labels
			// the button as an updater and selects the updater download.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer && Equals(PlayIntroSound.gameversion, PlayIntroSound.previousversion))
			{
				UpdaterText = " Updater";
			}
			// Each platform with no branch below gets a button that does nothing when clicked.
			if (UnityEngine.GUI.Button(new UnityEngine.Rect(checked(UnityEngine.Screen.width / 2 - 75), UnityEngine.Camera.main.pixelRect.height - 50, 150, 20), "Download" + UpdaterText))
			{
				if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXDashboardPlayer)
				{
					UnityEngine.Application.OpenURL("http://www.games.example/Billiards/downloads/MacWidget/Billiards.wdgt.zip");
				}
				if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer && Equals(PlayIntroSound.gameversion, PlayIntroSound.previousversion))
				{
					UnityEngine.Application.OpenURL("http://www.games.example/Billiards/downloads/MacOSX/Billiards_Updater.zip");
				}
				if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer && !Equals(PlayIntroSound.gameversion, PlayIntroSound.previousversion))
				{
					UnityEngine.Application.OpenURL("http://www.games.example/Billiards/downloads/MacOSX/Billiards.zip");
				}
				if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
				{
					UnityEngine.Application.OpenURL("http://www.games.example/MacPinball/downloads/Windows/Billiards.zip");
				}
			}
		}
	}
	
	/// <summary>
	/// Mode from the start of the current frame, compared after the grids to detect a change.
	/// </summary>
	public int prevMode;
	
	public UnityEngine.GUISkin skintop;
	
	public UnityEngine.GUISkin skinmiddle;
	
	public UnityEngine.GUISkin skinbottom;
	
	public UnityEngine.GUISkin skinrest;
}
