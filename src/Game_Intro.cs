/*
 * Runs the intro scene. It plays a movie texture and its audio while a coroutine restores saved
 * settings, tests the stored email and key code against three license kinds, and compares server
 * replies with the value GUIAbout.getMacAddress returns. It then fetches published version numbers
 * and may download an update archive. Results pass through shared statics (GUIAbout.unlocked,
 * GUIAbout.koins, allchecks) and messageString. Update loads the game scene once allchecks is set
 * and playback has ended, or after 15 seconds. A separate Shell helper runs an external process
 * and returns its standard output.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayIntroSound : MonoBehaviour {
	
	public GUIStyle CustomText;
	public string messageString = "";
	/// <summary>
	/// Holds the latest server reply, cut down to the field after the first '&gt;' when parsed, or
	/// the marker "Error" on a network failure. Null means no data arrived, which triggers exactly
	/// one retry.
	/// </summary>
	public object theresult;
	public static object theemail;
	public static object thecode;
	public MovieTexture MyVideoTexture;
	
	/// <summary>
	/// Versions are held as object and compared with object.Equals, which compares the text of two
	/// strings. The publ* fields start as copies of the build's own values and are replaced only by
	/// a successful fetch.
	/// </summary>
	public static object gameversion;
	public static object publishedversion;
	public static object previousversion;
	public static object mayorversion;
	public static object publmayorversion;
	
	/// <summary>
	/// Becomes true only as the final step of InitializeGame; Start resets it, and the normal path
	/// in Update waits for it.
	/// </summary>
	public static bool allchecks;
	
	/// <summary>
	/// True while an update archive downloads; it blocks the 15-second timeout in Update and makes
	/// OnGUI draw the progress bar.
	/// </summary>
	public bool updating;
	private float upgprogress;
	
	public void Start () {
		updating=false;
		allchecks=false;
		StartCoroutine( InitializeGame());
	}
	
	public IEnumerator InitializeGame () {		
		if (!MyVideoTexture.isPlaying){
			MyVideoTexture.Play();		
			audio.Play();
		}
		
		// Own versions are set before any fetch, so a failed fetch leaves published equal to own
		// and no update starts.
		gameversion="3.0.0.0";
		publishedversion=gameversion;
		
		mayorversion="2";
		publmayorversion=mayorversion;

		GUIAbout.coincharged=false;
		// Each PlayerPrefs default applies when the key was never saved, e.g. both volumes start
		// at 1 and the shoot line at 0.5.
		GUISettingss.volumeFX=PlayerPrefs.GetFloat("VolumeFX", 1);
		GUISettingss.volumeNT=PlayerPrefs.GetFloat("VolumeNT", 1);
		GUISettingss.selectionMode=PlayerPrefs.GetInt("Mode", 0);
		GUISettingss.selectColor=PlayerPrefs.GetInt("Color", 0);
		GUISettingss.player1=PlayerPrefs.GetString("Player1", "Player 1");
		GUISettingss.player2=PlayerPrefs.GetString("Player2", "Player 2");
		GUISettingss.shootline=PlayerPrefs.GetFloat("ShootLine",0.5f);
		theemail=PlayerPrefs.GetString("Email", "");
		thecode=PlayerPrefs.GetString("KeyCode", "");	
		
		yield return new WaitForSeconds(1);

		// An email of six characters or fewer skips all checks and leaves the game locked.
		// Otherwise the key code is tried with the "Subscription" tag, then "PayPerPlay", then
		// "Keno".
		if (((string)theemail).Length>6) {
			string seccheck;	
		
			seccheck=GUIAbout.generatePassword(theemail,"Subscription");
			
			if (object.Equals(seccheck, thecode)){
				WWWForm form3 = new WWWForm();
				form3.AddField( "id", "null" );
				form3.AddField( "Key", (string)thecode);
		
				WWW w3 = new WWW( GUIAbout.thesaddress, form3 );
		
				yield return w3;
		
				string s2 = null;
				string s3 = null;
				if (w3.error != null) {
					theresult="Error";	
				} else {
					theresult=w3.data;
					// Removing "<br" and splitting on '>' turns "A<br>M<br>E<br>VALID" into A, M,
					// E, VALID. The compared value is then "M", s2 is "E" and s3 is "VALID".
					if (theresult!=null && !object.Equals(theresult, "")){
						theresult=((string)theresult).Replace("<br","");
						string[] s1 = ((string)theresult).Split('>');
						theresult=s1[1];
						s2 = s1[2];
						s3 = s1[3];
					}
				}
				
				// The retry reuses the same form. The request is created before the two-second
				// wait, so the wait overlaps it.
				if (theresult==null) {
					WWW w4 = new WWW( GUIAbout.thesaddress, form3 );
					yield return new WaitForSeconds(2);
					yield return w4;
						
					if (w4.error != null) {
						theresult="Error";	
					} else {
						theresult=w4.data;
						if (theresult!=null && !object.Equals(theresult, "")){
							theresult=((string)theresult).Replace("<br","");
							
							string[] s1b = ((string)theresult).Split('>');
							theresult=s1b[1];
							s2 = s1b[2];
							s3 = s1b[3];
						}
					}
				}

				if (object.Equals(theresult, " ")) messageString = "This license is not registered \nas a previous purchase.";
				if (object.Equals(theresult, "Error")) messageString = "Please connect your computer to the \nInternet to validate your subscription.";

				string calc4b = GUIAbout.getMacAddress();
				// The reply must equal this machine's getMacAddress value. s3 then picks expired
				// or valid, and a valid subscription also stores s2 as the expiration.
				if (object.Equals(theresult, calc4b) && s3=="EXPIRED") messageString = "This subscription has expired.\nPlease visit www.quabetix.com to renew it.";
				if (object.Equals(theresult, calc4b) && s3=="VALID"){				
					GUIAbout.unlocked=true;
					GUIAbout.expiration=s2;
				}	
				// Any other non-null reply except "Unassigned" means another machine holds the
				// license. "Unassigned" sets no message and unlocks nothing.
				if (theresult!=null && !object.Equals(theresult, "Error") && !object.Equals(theresult, calc4b) && !object.Equals(theresult, " ") && !object.Equals(theresult, "Unassigned")) messageString = "There is another computer \nregistered with this license.";
				
			} else {
				// Coins are zeroed before the pay-per-play check, so a failed check leaves none.
				GUIAbout.koins=0;
				
				string seccheck2;	
	
				seccheck2=GUIAbout.generatePassword(theemail,"PayPerPlay");

				if (object.Equals(seccheck2, thecode)){
					WWWForm form4 = new WWWForm();
					form4.AddField( "id", "null" );
					form4.AddField( "Key", (string)thecode);
		
					WWW w5 = new WWW( GUIAbout.thepaddress, form4 );

					yield return w5;
					
					int kcoins = 0;
					string[] s1c;
					if (w5.error != null) {
						theresult="Error";	
					} else {
						theresult=w5.data;
						if (theresult!=null && !object.Equals(theresult, "")){						
							theresult=((string)theresult).Replace("<br","");	
							
							s1c = ((string)theresult).Split('>');
							theresult=s1c[1];							
							// The coin count is the third '>' field, e.g. "A>M>12" gives 12.
							kcoins=int.Parse(s1c[2]);							
						}
					}					
					
					if (theresult==null) {
						WWW w6 = new WWW( GUIAbout.thepaddress, form4 );
						yield return new WaitForSeconds(2);
						yield return w6;
						
						if (w6.error != null) {
							theresult="Error";	
						} else {
							theresult=w6.data;
							if (theresult!=null && !object.Equals(theresult, "")){							
								theresult=((string)theresult).Replace("<br","");							
								s1c = ((string)theresult).Split('>');
								theresult=s1c[1];							
								kcoins=int.Parse(s1c[2]);							
							}
						}
					}
					
					if (object.Equals(theresult, " ")) messageString = "This license is not registered \nas a previous purchase.";
					if (object.Equals(theresult, "Error")) messageString = "Please connect your computer to the \nInternet to validate your game coins.";
					
					string calc5b = GUIAbout.getMacAddress();

					// Coins are granted only when the reply matches this machine. A count below 1
					// shows the out-of-coins message and keeps koins at 0.
					if (object.Equals(theresult, calc5b)) {
						GUIAbout.koins=kcoins;
						if (kcoins<1) {
							messageString = "Your game coins are finished. Please visit \nwww.quabetix.com to purchase some more.";
							GUIAbout.koins=0;
						}
					}
						
					if (theresult!=null && !object.Equals(theresult, "Error") && !object.Equals(theresult, calc5b) && !object.Equals(theresult, " ") && !object.Equals(theresult, "Unassigned")) messageString = "There is another computer \nregistered with this license.";
				} else {
					string seccheck3;	
		
					seccheck3=GUIAbout.generatePassword(theemail,"Keno");
			
					// A key that matches none of the three tags locks the game and shows this
					// error.
					if (!object.Equals(seccheck3, thecode)){
						GUIAbout.unlocked=false;
						messageString = "Email or KeyCode is not correct.";	
					} else {
						// On the dashboard player, a matching key alone unlocks, with no server
						// request.
						if (Application.platform == RuntimePlatform.OSXDashboardPlayer){
							GUIAbout.unlocked=true;
						} else {
							WWWForm form5 = new WWWForm();
							form5.AddField( "id", "null" );
							form5.AddField( "Game", "Keno Pool");
							form5.AddField( "Key", (string)thecode);
		
							WWW w1 = new WWW( GUIAbout.themaddress, form5 );

							yield return w1;
		
							if (w1.error != null) {
								theresult="Error";	
							} else theresult=w1.data;
						
							if (theresult==null) {
								WWW w2 = new WWW( GUIAbout.themaddress, form5 );
								yield return new WaitForSeconds(2);
								yield return w2;
						
								if (w2.error != null) {
									theresult="Error";	
								} else theresult=w2.data;
							}
							
							if (object.Equals(theresult, " ")){								
								messageString = "This license is not registered \nas a previous purchase.";
								GUIAbout.unlocked=false;
							}
						
							// Unlike the other two paths, a network error here unlocks the game,
							// so a valid Keno key still plays offline.
							if (object.Equals(theresult, "Error")) GUIAbout.unlocked=true;
						
							string calc3b = GUIAbout.getMacAddress();
						
							if (object.Equals(theresult, calc3b)) GUIAbout.unlocked=true;
						
							if (theresult!=null && !object.Equals(theresult, "Error") && !object.Equals(theresult, calc3b) && !object.Equals(theresult, " ") && !object.Equals(theresult, "Unassigned")) 
							{
								messageString = "There is another computer \nregistered with this license.";
								GUIAbout.unlocked=false;
							}
						}							
					}														
				}				
			}
		} else {
			// No message is set here, so the intro shows nothing about the lock.
			GUIAbout.unlocked=false;						
		}		
		
		//web update	
		WWW w7 = new WWW( "http://www.quabetix.com/KenoPool/downloads/version.txt");       
		// The version checks run after licensing on every path. A failed fetch keeps the published
		// value, which blocks the update.
		yield return w7;
		if (w7.error == null) publishedversion = w7.data;
		
		WWW w8 = new WWW( "http://www.quabetix.com/KenoPool/downloads/mayorversion.txt");       
		yield return w8;
		if (w8.error == null) publmayorversion = w8.data;	
		
		// The previous version is fetched only on the Mac standalone player, where OnGUI uses it
		// to choose which archive to offer.
		if (Application.platform == RuntimePlatform.OSXPlayer){
			WWW w9 = new WWW( "http://www.quabetix.com/KenoPool/downloads/preversion.txt");       
			yield return w9;
			if (w9.error == null) previousversion = w9.data;
		}
		
		// An in-place update runs only when the full version differs but the major version
		// matches. A major change is left to the Download button in OnGUI.
		if (!object.Equals(publishedversion, gameversion) && object.Equals(publmayorversion, mayorversion) && Application.platform == RuntimePlatform.OSXPlayer){
			updating=true;
			upgprogress=0.0f;
			WWW w10 = new WWW( "https://www.quabetix.com/KenoPool/downloads/Data.zip");
			
			// Polling every 0.1 s, instead of yielding the request, lets upgprogress feed the
			// progress bar.
			while(!w10.isDone)
			{
    			upgprogress=w10.progress;
    			yield return new WaitForSeconds(0.1f);
			}
			// The path is relative to the working directory, inside the app bundle.
			if (w10.error == null) System.IO.File.WriteAllBytes("KenoPool.app/Contents/Data.zip",w10.bytes);
			else print ("Error");
			
			if (w10.error == null) messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
			updating=false;
			
			yield return new WaitForSeconds(2);
		}
		
		if (!object.Equals(publishedversion, gameversion) && object.Equals(publmayorversion, mayorversion) && Application.platform == RuntimePlatform.WindowsPlayer){
			updating=true;
			upgprogress=0.0f;
			WWW w11 = new WWW( "https://www.quabetix.com/KenoPool/downloads/WData.zip");
			
			while(!w11.isDone)
			{
    			upgprogress=w11.progress;
    			yield return new WaitForSeconds(0.1f);
			}
			
			if (w11.error == null) {
    			// Drops the last five characters and switches to backslashes: "C:/G/K_Data"
    			// becomes "C:\G\K", and the archive is written to "C:\G\K\Data\Data.zip".
    			string dp=Application.dataPath.Substring(0,Application.dataPath.Length-5);
				dp=dp.Replace("/","\\");
				string fp=dp+"\\Data\\Data.zip";
				System.IO.File.WriteAllBytes(fp,w11.bytes);
			} else print ("Error");
			
			if (w11.error == null) messageString = "Update Installed. Changes will not take \nplace until you next run the Game.";
			updating=false;
			
			yield return new WaitForSeconds(2);
		}

		// Set last, after any download and its two-second pause, so the normal path in Update
		// cannot load the game mid-check.
		allchecks=true;
	}

	/// <summary>
	/// Replaces the in-memory email only; nothing is saved to PlayerPrefs.
	/// </summary>
	public void _EmailCallback( string pref_string ) {
		theemail=pref_string;
	}

	/// <summary>
	/// Replaces the in-memory key code only; nothing is saved to PlayerPrefs.
	/// </summary>
	public void _KeyCodeCallback( string pref_string ) {
		thecode=pref_string;
	}

	public void Update () {		
		// Normal exit: movie and audio have both stopped and checks are done. The GUINavegation
		// scores, rounds and turns are then reset for a fresh two-player game.
		if (!MyVideoTexture.isPlaying && !audio.isPlaying && allchecks==true ) {
			Application.LoadLevel ("Game_KenoPool");	
			GUINavegation.whitereset=true;	
			GUINavegation.currentplayer=1;
			GUINavegation.score1=0;
			GUINavegation.score2=0;
			GUINavegation.rounds1=0;
			GUINavegation.rounds2=0;
			GUINavegation.turns1=0;
			GUINavegation.turns2=0;
		}	
		// Timeout exit after 15 s of play time unless an update is downloading. The unlock state
		// is recomputed from the Keno key match alone, discarding any server result, and the scene
		// loads even if checks are unfinished.
		if (Time.time>15 && updating==false){
			GUIAbout.unlocked=false;
			string calc= GUIAbout.generatePassword(theemail,"Keno");
			if (object.Equals(calc, thecode)) GUIAbout.unlocked=true;	
			Application.LoadLevel ("Game_KenoPool");	
			GUINavegation.whitereset=true;	
			GUINavegation.currentplayer=1;
			GUINavegation.score1=0;
			GUINavegation.score2=0;
			GUINavegation.rounds1=0;
			GUINavegation.rounds2=0;
			GUINavegation.turns1=0;
			GUINavegation.turns2=0;		
		}			
	}

	public void OnGUI() {		
		// Screens wider than 550 px get a centered 600x300 video box; narrower ones get a 400x383
		// box at the top.
		if (Screen.width>550)
			GUI.Box(new Rect(Screen.width/2-300,Screen.height/2-150,600,300), MyVideoTexture);
		else GUI.Box(new Rect(Screen.width/2-200,0,400,383), MyVideoTexture);
		
		GUI.Label(new Rect(Screen.width/2-100,Screen.height/2+130,350,50), messageString);

		// A differing major version shows a notice and a Download button instead of updating in
		// place. On the Mac player, a build equal to the fetched previous version is offered the
		// updater archive.
		if (!object.Equals(publmayorversion, mayorversion)) {
			GUI.Label(new Rect(Camera.main.pixelRect.width/2-100,Camera.main.pixelRect.height-80,350,50), "There is a new game version "+publishedversion);
			string dm="";
			if (Application.platform == RuntimePlatform.OSXPlayer && object.Equals(gameversion, previousversion))  dm=" Updater";
			bool buttonpress = GUI.Button  (new Rect (Camera.main.pixelRect.width/2-75, Camera.main.pixelRect.height-50, 150,20),"Download"+dm);              
			if (buttonpress) {
				if (Application.platform == RuntimePlatform.OSXDashboardPlayer) Application.OpenURL("http://www.quabetix.com/KenoPool/downloads/MacWidget/KenoPool.wdgt.zip");
				if (Application.platform == RuntimePlatform.OSXPlayer && object.Equals(gameversion, previousversion))  Application.OpenURL("http://www.quabetix.com/KenoPool/downloads/MacOSX/KenoPool_Updater.zip");
				if (Application.platform == RuntimePlatform.OSXPlayer && !object.Equals(gameversion, previousversion))  Application.OpenURL("http://www.quabetix.com/KenoPool/downloads/MacOSX/KenoPool.zip");
				if (Application.platform == RuntimePlatform.WindowsPlayer) Application.OpenURL("http://www.quabetix.com/MacPinball/downloads/Windows/KenoPool.zip");
			}
		}
	
		if (updating){
			GUI.Label(new Rect(Camera.main.pixelRect.width/2-50,Camera.main.pixelRect.height-70,200,20), "Updating the Game...");
			// The empty button is the bar's background; the second button below it is the bar, 200
			// px wide at full progress.
			GUI.Button(new Rect(Camera.main.pixelRect.width/2-105,Camera.main.pixelRect.height-50,210,20),"");
			if (upgprogress<0.05f) upgprogress=0.05f;
			GUI.Button(new Rect(Screen.width/2-100,Screen.height-45,200*upgprogress,10),"");
		}	
	}
}

[System.Serializable]
public class Shell : MonoBehaviour
{   public Shell(){
	}
	
	/// <summary>
	/// Starts a hidden process with all three standard streams redirected and returns it running;
	/// the caller must read its output and dispose of it.
	/// </summary>
	public static System.Diagnostics.Process shellp(string filename, string arguments)
    {
    	System.Diagnostics.Process shell = new System.Diagnostics.Process();
   	    shell.StartInfo.Arguments = arguments;
        shell.StartInfo.CreateNoWindow = true;
        shell.StartInfo.UseShellExecute = false;
        shell.StartInfo.RedirectStandardOutput = true;
        shell.StartInfo.RedirectStandardInput = true;
        shell.StartInfo.RedirectStandardError = true;
        shell.StartInfo.FileName = filename;
        shell.Start();
        
        return shell;
    }

    /// <summary>
    /// Discards stderr asynchronously so the error pipe cannot fill, reads stdout until the process
    /// closes it, then waits for exit and disposes.
    /// </summary>
    public static string shell(string filename, string arguments)
    {
    	System.Diagnostics.Process xshell = shellp(filename, arguments);
   	    xshell.BeginErrorReadLine();
   	    string returnValue = xshell.StandardOutput.ReadToEnd();
   	    
   	    xshell.WaitForExit();
   	    xshell.Dispose();
        return returnValue;
    }
}
