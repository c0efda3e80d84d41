/*
 * Draws a fixed block of help text in a 600 by 400 scroll box centred on the screen on every GUI
 * pass, keeping the scroll offset in a field so it persists between frames.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GUIInstructions : MonoBehaviour
{

	/// <summary>
	/// Fed back into BeginScrollView each frame and replaced by its return value, so the user's
	/// scrolling survives the next OnGUI call; starts at zero.
	/// </summary>
	public Vector2 scrollViewVector;

	public GUIStyle CustomTextBox;


    /// <summary>
    /// Held as object, so it is cast back to String when handed to TextArea.
    /// </summary>
    public object instructions;

	public GUISkin skinrest;

	
	public GUIInstructions()
	{
                scrollViewVector = Vector2.zero;
        }

	public void OnGUI()
	{
		// The text is rebuilt on every OnGUI call by assigning the first part and then appending
		// the scoring rules.
		instructions = "To shoot, drag away from the white ball (cue ball) and release the mouse. You will see a line that indicates the direction and strength of your shot. If necessary, you may move the cursor off the window to get enough strength. To shoot with spin (or \"English\") use the sample ball at the top of the table. The red dot represents the point of impact on the cue ball when looking from the shooter's perspective. Drag the red dot within the sample ball before each shot, or use the arrow keys. When the sample ball is yellow you are shooting with \"Masse\" spin, which means that point of impact is now from the top perspective. You can also use the following commands with your keyboard:\n\nArrow Keys: Increase or decrease spin\n\"L\" Line: Toggles the shot line width\nEsc key: Cancels the current shot\n\"M\" Masse: Top perspective for masse shots\n\"N\" Numbers: Rotate the balls to show their numbers\n\"C\" Camera: Toggles and rotates the second camera position";
		instructions = instructions + "\n\nKeno Pool is played by shooting the cue ball and hitting the numbered balls in any order. The game finishes when all balls are holed in the Keno board. Points are scored according to the holed ball color and number as follows:\n\n5 points for any non matching ball\n10 points for any ball with a different number but the same color\n20 points for any ball with the same number\n30 points for any ball in the Keno hole\n40 points for the 8 Ball in the Keno hole\n\nTwo points are deducted each time the white ball falls into a hole. When a shot does not hole a numbered ball the current player loses his/her turn when playing 2 Player mode, or an incremental quantity (1,2,4,8 and 16) of points is deducted in Solitaire mode.\n\nAfter finishing a Single Player game, the Scores are loaded, and if your score is within the first 100, you will be prompted to enter your name and post your score.";
		
		GUI.skin = skinrest;
		
		// The view's position uses integer halves of the screen size; on a 1024 by 768 screen it
		// sits at x 212, y 184. The 710-high content rect sets the scroll range, allowing at most
		// 310 pixels of vertical scroll inside the 400-high view.
		scrollViewVector = GUI.BeginScrollView(new Rect((Int32)(Screen.width / 2 - 300), (Int32)(Screen.height / 2 - 200), 600, 400), scrollViewVector, new Rect(0, 0, 550, 710));
                GUI.TextArea(new Rect(0, 0, 550, 800), (String)instructions, CustomTextBox);
		
		// Must pair with the BeginScrollView above, or the GUI layout stack is left unbalanced.
		GUI.EndScrollView();
	}
}
