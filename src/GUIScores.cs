/*
 * Fetches a score list over HTTP, shows it in a scrollable text area, and offers a name field and
 * Post button when the current points beat the score parsed from the list's last line. Start
 * begins getScores, which stores the response text in puntajes and parses lastscore and
 * secondscore from it. OnGUI reads those fields each frame. On Post it starts postScore, and if
 * points also beat secondscore, postWinner. Both posts sign name plus score with an MD5 hash from
 * Md5.Md5Sum, and postScore refreshes the list once its request ends.
 */
using System;

[System.Serializable]
public class GUIScores : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance. OnGUI sets it true after a post and from then on
	/// draws only the list heading instead of the form.
	/// </summary>
	public static bool posted = false;
	/// <summary>
	/// Static, so other classes can set it. OnGUI offers posting only when it is above zero and
	/// above lastscore.
	/// </summary>
	public static int points = 0;
	/// <summary>
	/// Appended after name and score in the hashed text of both postScore and postWinner. It never
	/// appears in the query itself.
	/// </summary>
	private string secretKey = "YOUR_SECRET_KEY";
	private string addScoreUrl = "http://www.games.example/KenoPool/addscore.php?";
	private string highscoreUrl = "http://www.games.example/KenoPool/display.php";
	private string addWinnerUrl = "http://www.games.example/KenoPool/addwinner.php?";
	public virtual void Start()
	{
		StartCoroutine_Auto(getScores());
	}
	
	/// <summary>
	/// Builds the query as name (URL-escaped), score and hash, but hashes the unescaped name joined
	/// directly to the score and then the key. For example, name "Ann" with score 250 hashes
	/// "Ann250" followed by secretKey.
	/// </summary>
	public virtual System.Collections.IEnumerator postScore(object name, object score)
	{
		string hash = Md5.Md5Sum((object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", name, score), (object)secretKey));
		object post_url = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(addScoreUrl, "name="), UnityEngine.WWW.EscapeURL((string)Boo.Lang.Runtime.RuntimeServices.Coerce(name, typeof(string))))
		, "&score="), score), (object)"&hash="), (object)hash);
		UnityEngine.WWW hs_post = new UnityEngine.WWW((string)Boo.Lang.Runtime.RuntimeServices.Coerce(post_url, typeof(string)));
		yield return hs_post;
		// The message lasts only briefly, because getScores, started just below, sets its loading
		// text at once and then its own result.
		if (hs_post.error != null)
		{
			puntajes = "You need to be connected to the \nInternet to post your score.";
		}
		// Runs after the request finishes, whether it failed or not, so the list reflects the new
		// score when the post succeeded.
		StartCoroutine_Auto(getScores());
	}
	
	/// <summary>
	/// Signs the same name-plus-score text as postScore. The email goes in the query but not in the
	/// hash, and the response is not inspected.
	/// </summary>
	public virtual System.Collections.IEnumerator postWinner(object email, object name, object score)
	{
		string hash = Md5.Md5Sum((object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", name, score), (object)secretKey));
		object post_url = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", (object)Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(addWinnerUrl, "email="), UnityEngine.WWW.EscapeURL((string)Boo.Lang.Runtime.RuntimeServices.Coerce(email, typeof(string)))), (object)"&name="), (object)UnityEngine.WWW.EscapeURL((string)Boo.Lang.Runtime.RuntimeServices.Coerce(name, typeof(string))))
		, (object)"&score="), score), (object)"&hash="), (object)hash);
		UnityEngine.WWW hs_post = new UnityEngine.WWW((string)Boo.Lang.Runtime.RuntimeServices.Coerce(post_url, typeof(string)));
		yield return hs_post;
	}
	
	public virtual System.Collections.IEnumerator getScores()
	{
		// Set before waiting so the text area shows a status while the request is pending.
		puntajes = "Loading Scores";
		UnityEngine.WWW www_Scores = new UnityEngine.WWW(highscoreUrl);
		yield return www_Scores;
		// On error, linecount, lastscore and secondscore keep their previous values, which start
		// at 3, 100 and 100.
		if (www_Scores.error != null)
		{
			puntajes = "You need to be connected to the \nInternet to get the scores list.";
		}
		else
		{
			puntajes = www_Scores.data;
			// Splits on newline (char 10). linecount is one less than the number of pieces, which
			// counts lines when the data ends with a newline. For example, "A 500\nB 300\nC 200\n"
			// gives 4 pieces and linecount 3. Lines[2] is "C 200", and its last space-separated
			// token gives lastscore 200.
			object Lines = UnityScript.Lang.UnityRuntimeServices.Invoke(puntajes, "Split", new object[]{((char) 10)}, typeof(UnityEngine.MonoBehaviour));
			linecount = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)Boo.Lang.Runtime.RuntimeServices.GetProperty(Lines, "length"), (object)1));
			object Components = UnityScript.Lang.UnityRuntimeServices.Invoke((object)Boo.Lang.Runtime.RuntimeServices.GetSlice(Lines, string.Empty, new object[]{checked(linecount - 1)}), "Split", new object[]{((char) 32)}, typeof(UnityEngine.MonoBehaviour));
			object value_lastscore = Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)Boo.Lang.Runtime.RuntimeServices.GetProperty(Components, "length"), (object)1);
			lastscore = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)typeof(UnityScript.Lang.UnityBuiltins), "parseInt", new object[]{Boo.Lang.Runtime.RuntimeServices.GetSlice(Components, string.Empty, new object[]{value_lastscore})}, typeof(UnityEngine.MonoBehaviour)));
			// Only with more than two pieces is secondscore taken from the last token of Lines[1];
			// in the example above, "B 300" gives 300. Otherwise secondscore keeps its old value.
			if (Boo.Lang.Runtime.RuntimeServices.ToBool((object)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", (object)Boo.Lang.Runtime.RuntimeServices.GetProperty(Lines, "length"), (object)2)))
			{
				secondscore = Boo.Lang.Runtime.RuntimeServices.UnboxInt32((object)UnityScript.Lang.UnityRuntimeServices.Invoke((object)typeof(UnityScript.Lang.UnityBuiltins), "parseInt", new object[]{Boo.Lang.Runtime.RuntimeServices.GetSlice((object)Boo.Lang.Runtime.RuntimeServices.Invoke((object)Boo.Lang.Runtime.RuntimeServices.GetSlice(Lines, string.Empty, new object[]{1}), "Split", new object[]{((char) 32)}), string.Empty, new object[]{Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", (object)Boo.Lang.Runtime.RuntimeServices.GetProperty(Boo.Lang.Runtime.RuntimeServices.Invoke((object)Boo.Lang.Runtime.RuntimeServices.GetSlice(Lines, string.Empty, new object[]{1}), "Split", new object[]{((char) 32)}), "length"), (object)1)})}, typeof(UnityEngine.MonoBehaviour)));
			}
		}
	}
	
	public virtual void OnGUI()
	{
		UnityEngine.GUI.skin = skinrest;
		// The form needs all four conditions: no post yet this run, positive points, points above
		// the last listed score, and GUIAbout.unlocked being truthy.
		if (!posted && points > 0 && points > lastscore && Boo.Lang.Runtime.RuntimeServices.ToBool(GUIAbout.unlocked))
		{
			UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 110), (float) (UnityEngine.Screen.height / 2 - 210), 400, 40)), "                    Your Score: " + points + "\nWrite in your name and post your score");
			nameString = UnityEngine.GUI.TextField(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 110), (float) (UnityEngine.Screen.height / 2 - 170), 180, 30)), nameString);
			// Clicks are ignored while the field still holds the default "Your Name".
			if (UnityEngine.GUI.Button(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 + 75), (float) (UnityEngine.Screen.height / 2 - 170), 40, 30)), "Post") && nameString != "Your Name")
			{
				object name = nameString;
				// Names longer than 19 characters are cut to their first 19 before being hashed
				// and sent.
				if (nameString.Length > 19)
				{
					name = nameString.Substring(0, 19);
				}
				StartCoroutine_Auto(postScore(name, points));
				posted = true;
				// The winner post uses PlayIntroSound.theemail and is sent only when points also
				// exceed the score parsed from the list's second line.
				if (points > secondscore)
				{
					StartCoroutine_Auto(postWinner(PlayIntroSound.theemail, name, points));
				}
				// This refresh starts immediately, so it may finish before the posted score is
				// stored. postScore's own refresh, run after its request, covers that case.
				StartCoroutine_Auto(getScores());
			}
		}
		else
		{
			UnityEngine.GUI.Label(checked(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 110), (float) (UnityEngine.Screen.height / 2 - 170), 400, 40)), "                  Top 100 Scores");
		}
		// Content height is 16 pixels per line. For example, linecount 100 gives 1600 pixels
		// scrolled inside a 250-pixel-high view.
		scrollViewVector = checked(UnityEngine.GUI.BeginScrollView(new UnityEngine.Rect((float) (UnityEngine.Screen.width / 2 - 110), (float) (UnityEngine.Screen.height / 2 - 130), 220, 250), scrollViewVector, new UnityEngine.Rect((float) 0, (float) 0, 200, checked(linecount * 16))));
		UnityEngine.GUI.TextArea(new UnityEngine.Rect((float) 0, (float) 0, 200, checked(linecount * 16)), (string) puntajes, CustomTextBox);
		UnityEngine.GUI.EndScrollView();
	}
	
	public string nameString = "Your Name";
	
	public UnityEngine.Vector2 scrollViewVector = UnityEngine.Vector2.zero;
	
	/// <summary>
	/// Sizes the scroll content until the first successful download sets it.
	/// </summary>
	public int linecount = 3;
	
	public UnityEngine.GUIStyle CustomTextBox;
	
	/// <summary>
	/// Threshold the current points must exceed before the post form appears. It comes from the
	/// list's last line.
	/// </summary>
	public int lastscore = 100;
	
	public int secondscore = 100;
	
	public UnityEngine.GUISkin skinleft;
	
	public UnityEngine.GUISkin skinright;
	
	public UnityEngine.GUISkin skinrest;
	
	/// <summary>
	/// Holds either a status message or the raw downloaded text. OnGUI casts it to string for the
	/// text area.
	/// </summary>
	public object puntajes;
}
