/*
 * Draws an about and unlock screen with Unity's immediate-mode GUI and checks license keys against
 * remote endpoints. Each frame, OnGUI picks one of three layouts. The first is the unlocked view,
 * shown when the static unlocked is set or koins is above zero. The second is a preview on the
 * Dashboard player. Otherwise it shows email and key-code fields. Pressing Unlock compares the key
 * with three generatePassword results and, off the widget, reads a hardware address and starts
 * checkRegister. That coroutine posts the key, retries once after two seconds if no data came
 * back, and reads the reply into the static unlocked, koins and expiration, saving the credentials
 * to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class GUIAbout : MonoBehaviour {	
	public string emailString = "Email";
	public string keycodeString = "Key Code"; 	
	public string messageString = "";
	public GUIStyle CustomTextBox;
	public GUIStyle CustomText;
	public GUIStyle TitleText;
	public Texture2D Title;	
	public MovieTexture VideoLogo;	
	/// <summary>
	/// Static, so every instance shares it. It is set by checkRegister or the widget path and
	/// cleared by Cmd+L in Update.
	/// </summary>
	public static bool unlocked;
	/// <summary>
	/// Set only when Unlock is pressed. It is sent to the server and tells getMacAddress which tool
	/// output to parse. A platform not listed in OnGUI leaves the earlier value, which starts as
	/// null.
	/// </summary>
	public static string theplatform;
	/// <summary>
	/// Filled by getMacAddress. A server reply equal to it means this machine already holds the
	/// key.
	/// </summary>
	public static string themacaddress;
	/// <summary>
	/// Coin balance from the pay-per-play reply. Any value above zero shows the unlocked layout
	/// even while unlocked is false.
	/// </summary>
	public static int koins = 0;
	public static object coincharged;
	
	public static string AsciiChars = "                                 ! #$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[ ]^_`abcdefghijklmnopqrstuvwxyz{|}~ ";
	public static string themaddress = "http://www.quabetix.com/pppelmfhustyeurmnv/SQLCheck.php";
	/// <summary>
	/// Pay-per-play check, used by checkRegister's second branch.
	/// </summary>
	public static string thepaddress = "http://www.quabetix.com/pppelmfhustyeurmnv/PPPCheck.php";
	public static string theppaddress = "http://www.quabetix.com/pppelmfhustyeurmnv/PPPSubs.php";
	/// <summary>
	/// Subscription check, used by checkRegister's first branch.
	/// </summary>
	public static string thesaddress = "http://www.quabetix.com/pppelmfhustyeurmnv/MSSCheck.php";	
	public string theabouttext;
	/// <summary>
	/// Subtracted from the about label's y in OnGUI: 0 when unlocked, 10 for the preview and 30 for
	/// the form, so longer text starts higher.
	/// </summary>
	public int textposition;
	/// <summary>
	/// Holds the last server reply or "Error". A null value means no data arrived, which triggers
	/// the retry in checkRegister.
	/// </summary>
	public string theresult;
	/// <summary>
	/// End date taken from the subscription reply. OnGUI shows it only when it is non-empty.
	/// </summary>
	public static string expiration = "";
	/// <summary>
	/// Set true by pressing R in the Dashboard player, which swaps the preview layout for the
	/// registration form. Nothing here sets it back to false.
	/// </summary>
	public bool RegisterWidget = false;
	public GUISkin skinrest;

	public void Update () {	
		// Both fields must be cleared to relock, because OnGUI treats either one as unlocked. The
		// key press counts only while a command key is held.
		if (Input.GetKeyDown("l")) if (Input.GetKey("left cmd") || Input.GetKey("right cmd")) {		
		unlocked = false;
		koins = 0;
		}
		// Cmd+V on any Mac player starts PasteFix.
		if (Input.GetKeyDown("v")) if (Input.GetKey("left cmd") || Input.GetKey("right cmd")) if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer) {						
		StartCoroutine(PasteFix());
		}
	}

	/// <summary>
	/// Waits 0.2 s so the text field can process the key press first. It then writes the
	/// Shell.shell("pbpaste") result into the focused field, but only if that field is still empty,
	/// so typed text is kept. The focus names come from SetNextControlName in OnGUI.
	/// </summary>
	public IEnumerator PasteFix() {
	yield return new WaitForSeconds(0.2f);
	if (GUI.GetNameOfFocusedControl() == "email" && emailString == "") emailString = Shell.shell("pbpaste", "");
	if (GUI.GetNameOfFocusedControl() == "keycode" && keycodeString == "") keycodeString = Shell.shell("pbpaste", "");		
	}

	public void _PasteEmailCallback(string pref_string) {
		messageString = pref_string;
	}
		
	public void OnGUI() {
		// Assigned at the start of every pass, so all controls drawn below use this skin.
		GUI.skin = skinrest;

		if (Input.GetKeyDown("r") && Application.platform == RuntimePlatform.OSXDashboardPlayer) RegisterWidget = true; 
		// Coin mode and license or subscription mode share this layout.
		if (unlocked || koins > 0) {		
		GUI.Box(new Rect(Screen.width / 2 - 128 * 2, Screen.height / 2 - 180, 512, 512), VideoLogo);

		VideoLogo.loop = true;		
		VideoLogo.Play();
		textposition = 0;
		
		if (koins > 0) GUI.Label(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 260, 350, 50), koins + " game coins"); 		 		
		// Requiring koins to be 0 limits the expiry line to non-coin unlocks.
		if (koins == 0 && unlocked && expiration != "") GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 260, 350, 50), "Subscription expires on " + expiration); 		 
		
		theabouttext = "Thank you for supporting our developing efforts.\n\nWrite any comments to info@quabetix.com.\n\n\nFind more games and information at www.quabeTix.com.\n\n\nRead the Software License Agreement.\n\n\nKnow how to get product support.\n\n\nCheck what's new in this version."; 
		} else if (Application.platform == RuntimePlatform.OSXDashboardPlayer && !RegisterWidget) {
		GUI.Box(new Rect(Screen.width / 2 - 128 * 2, Screen.height / 2 - 180, 512, 512), VideoLogo);			

		VideoLogo.loop = true;		
		VideoLogo.Play();
		textposition = 10;
		theabouttext = "If you enjoy this widget preview, we recommend to download the full game application with more features to explore.\n\nWrite any comments to info@quabetix.com.\n\n\nFind more games and information.\n\n\nRead the Software License Agreement.\n\n\nKnow how to get product support.\n\n\nCheck what's new in this version."; 
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 40, 70, 30), "Download")) Application.OpenURL("http://www.quabetix.com/KenoPool/downloads/MacOSX/KenoPool.zip");		
		} else {
		GUI.Label(new Rect(Screen.width / 2 - 155, Screen.height / 2 - 150, 100, 30), "Email", CustomText);
		// Naming the field lets PasteFix tell which field has focus.
		GUI.SetNextControlName("email");
		emailString = GUI.TextField(new Rect(Screen.width / 2 - 155, Screen.height / 2 - 130, 300, 30), emailString);
		GUI.Label(new Rect(Screen.width / 2 - 155, Screen.height / 2 - 80, 100, 30), "Key Code", CustomText);
		GUI.SetNextControlName("keycode");
		keycodeString = GUI.TextField(new Rect(Screen.width / 2 - 155, Screen.height / 2 - 60, 300, 30), keycodeString);
		GUI.Label(new Rect(Screen.width / 2 - 155, Screen.height / 2 - 190, 350, 50), messageString);
		
		// The Unlock button is drawn only when the key field has text, because && skips the
		// GUI.Button call otherwise.
		if (keycodeString != "" && GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 - 10, 70, 30), "Unlock")) {
		// Spaces and newlines are removed everywhere, not only at the ends, so a pasted, wrapped
		// key still matches. For example, " ab c\n" becomes "abc".
		emailString = emailString.Trim();
		emailString = emailString.Replace(" ", "");
		emailString = emailString.Replace("\n", "");
		keycodeString = keycodeString.Trim();
		keycodeString = keycodeString.Replace(" ", "");
		keycodeString = keycodeString.Replace("\n", "");
		
		// The minimum lengths apply after stripping. Shorter input never reaches generatePassword
		// or the server.
		if (emailString.Length < 6 || keycodeString.Length < 30) {
		messageString = "Please fill in each field with a valid email address and key code.";
		
		} else {
		if (Application.platform == RuntimePlatform.OSXEditor) theplatform = "Mac OS X - Editor";
		if (Application.platform == RuntimePlatform.OSXWebPlayer) theplatform = "Mac OS X - Web";	
		if (Application.platform == RuntimePlatform.OSXPlayer ) theplatform = "Mac OS X";
		if (Application.platform == RuntimePlatform.OSXDashboardPlayer) theplatform = "Mac OS X - Widget";
		if (Application.platform == RuntimePlatform.WindowsPlayer) theplatform = "Windows";
		if (Application.platform == RuntimePlatform.WindowsWebPlayer) theplatform = "Windows - Web";		
		
		// The key is accepted locally if it equals any of the three results. checkRegister repeats
		// the comparisons in the order Subscription, PayPerPlay, then the rest, to pick which
		// server check to run.
		string gotthat = generatePassword(emailString, "Subscription");		
		string gotthis = generatePassword(emailString, "Keno");
		string gotthe = generatePassword(emailString, "PayPerPlay");
		
		if (gotthis != keycodeString && gotthe != keycodeString && gotthat != keycodeString) {		
		messageString = "Invalid Email or Key Code. Please check and try again.";
		unlocked = false;		
		} else {		
		// The widget unlocks with no server check. It stores the pair through the host page's
		// widget preference call instead of PlayerPrefs.
		if (theplatform == "Mac OS X - Widget") {
		unlocked = true;
		Application.ExternalCall("widget.setPreferenceForKey", emailString, "Email");
		Application.ExternalCall("widget.setPreferenceForKey", keycodeString, "KeyCode");		
		} else {
		// Must run before checkRegister, which compares replies with themacaddress.
		themacaddress = getMacAddress();
		StartCoroutine(checkRegister());	
		}
		}
		}
		}		
		// These settings belong to the form branch, so the text shown beside the fields asks for a
		// purchase.
		textposition = 30;
		theabouttext = "If you enjoy this game and want to unlock the unlimited version, please support our efforts by purchasing a license, some game coins or a monthly subscription service.\n\nWrite any comments to info@quabetix.com.\n\n\nFind more games and information.\n\n\nRead the Software License Agreement.\n\n\nKnow how to get product support.\n\n\nCheck what's new in this version."; 
		
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 40, 70, 30), "Buy Now")) Application.OpenURL("http://www.quabetix.com/KenoPool/index.html");		
		}
		
		// The title and version labels are drawn in all three layouts.
		if (Application.platform == RuntimePlatform.OSXDashboardPlayer && !RegisterWidget) GUI.Label(new Rect(Screen.width / 2 - 110, Screen.height / 2 - 240, 220, 40), "Keno Pool Preview", TitleText); else GUI.Label(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 240, 200, 40), "Keno Pool", TitleText);
		GUI.Label(new Rect(Screen.width / 2 - 155 + 110, Screen.height / 2 - 210, 200, 40), "Version " + PlayIntroSound.gameversion, CustomText);
		// The label's y is the screen center plus 40, minus textposition.
		GUI.Label(new Rect(Screen.width / 2 - 155, Screen.height / 2 + 40 - textposition, 240, 300), theabouttext, CustomText);
		
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 80, 70, 30), "Email")) Application.OpenURL("mailto:info@quabetix.com");	
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 120, 70, 30), "Website")) Application.OpenURL("http://www.quabetix.com/");
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 160, 70, 30), "SLA")) Application.OpenURL("http://www.quabetix.com/License/License.html");
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 200, 70, 30), "Support")) Application.OpenURL("http://www.quabetix.com/Support/index.html");
		if (GUI.Button(new Rect(Screen.width / 2 + 90, Screen.height / 2 + 240, 70, 30), "Blog")) Application.OpenURL("http://www.quabetix.com/Blog/index.html");
		}
	
	/// <summary>
	/// Posts the game, OS, key and hardware address to the registration endpoint. On a network
	/// error it sets a message and theresult to "Error"; otherwise it stores the raw reply.
	/// </summary>
	public IEnumerator gameRegistration() {
	WWWForm form;
	WWW www;		
	
	form = new WWWForm();	
	form.AddField("id", "null");
	form.AddField("Game", "Keno Pool");
	form.AddField("OS", theplatform);
	form.AddField("Key", keycodeString);		
	form.AddField("MAC", themacaddress);	
		
	www = new WWW("http://www.quabetix.com/pppelmfhustyeurmnv/SQLMod.php", form);			
	yield return www;	
	
	if (www.error != null) {
	messageString = "You need to be connected to the Internet to register your Game.";
	theresult = "Error";
	} else {
	theresult = www.data;
	}
	}
	
	/// <summary>
	/// Same as gameRegistration, without the Game field, for pay-per-play keys.
	/// </summary>
	public IEnumerator PPPRegistration() {
	WWWForm form;
	WWW www;

	form = new WWWForm();	
	form.AddField("id", "null");
	form.AddField("OS", theplatform);
	form.AddField("Key", keycodeString);		
	form.AddField("MAC", themacaddress);	
		
	www = new WWW("http://www.quabetix.com/pppelmfhustyeurmnv/PPPMod.php", form);			
	yield return www;	
	
	if (www.error != null) {
	messageString = "You need to be connected to the Internet to finish the registration.";
	theresult = "Error";
	} else {
	theresult = www.data;
	}
	}
	
	/// <summary>
	/// Same as PPPRegistration, for subscription keys.
	/// </summary>
	public IEnumerator MSSRegistration() {
	WWWForm form;
	WWW www;
	
	form = new WWWForm();	
	form.AddField("id", "null");
	form.AddField("OS", theplatform);
	form.AddField("Key", keycodeString);		
	form.AddField("MAC", themacaddress);		
		
	www = new WWW("http://www.quabetix.com/pppelmfhustyeurmnv/MSSMod.php", form);			
	yield return www;	
	
	if (www.error != null) {
	messageString = "You need to be connected to the Internet to finish the registration.";
	theresult = "Error";
	} else {
	theresult = www.data;
	}
	}			

/// <summary>
/// Each branch posts the key, waits for the reply, retries once, then maps the reply to a state. A
/// reply of "" means unknown, "Unassigned" means free to claim, this machine's address means
/// already claimed here, and any other text means another machine.
/// </summary>
public IEnumerator checkRegister() {
string[] split;		
WWWForm form;
WWW www;
string thedate = null;
string theschool = null;
int credits = 0;

		if (generatePassword(emailString, "Subscription") == keycodeString) {		
		form = new WWWForm();	
		form.AddField("id", "null");
		form.AddField("Key", keycodeString);			
		www = new WWW(thesaddress, form);			
		yield return www;	
	
		if (www.error != null) {		
		messageString = "You need to be connected to the Internet to register your license.";
		theresult = "Error";		
		} else {
		theresult = www.data;		
		// Removing "<br" and splitting on '>' breaks "x<br>A<br>B<br>C" into "x","A","B","C". So
		// split[1] is the status, split[2] the date and split[3] the flag tested against
		// "EXPIRED". A null or empty reply skips parsing.
		if (theresult != null && theresult != "") {			
		theresult = theresult.Replace("<br", "");
		split = theresult.Split('>');		
		theresult = split[1];
		thedate = split[2];
		theschool = split[3];
		}
		}
			
		// Retries only when the request finished without error but gave no data. It reuses the
		// same form after a 2 s wait.
		if (theresult == null) {
		yield return new WaitForSeconds(2);
		
		www = new WWW(thesaddress, form);			
		yield return www;	
	
		if (www.error != null) {
		messageString = "You need to be connected to the Internet to register your license.";
		theresult = "Error";
		} else {
		theresult = www.data;
		if (theresult != null && theresult != "") {	
		theresult = theresult.Replace("<br", "");
		split = theresult.Split('>');		
		theresult = split[1];
		thedate = split[2];
		theschool = split[3];
		}
		}
		}				
				
		// Still null after the retry, so the user is asked to try again.
		if (theresult == null) messageString = "Please wait one second and try again.";
		if (theresult == "") messageString = "This license is not registered as a previous purchase.";			
		// An expired subscription blocks both unlock paths below.
		if (theschool == "EXPIRED") messageString = "This subscription has expired. Please visit www.quabetix.com to renew it."; else {			
		if (theresult == "Unassigned") {		
		// StartCoroutine returns at the registration's first yield. So the check below still sees
		// this check's "Unassigned" reply, not the registration reply, and unlocks at once.
		StartCoroutine(MSSRegistration());	
										
		if (theresult != "Error") {					
		unlocked = true;
		expiration = thedate;									
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);
		}
		}
																
		// The key is already registered to this machine, so it unlocks without registering again.
		if (theresult == themacaddress) {			
		unlocked = true;
		expiration = thedate;									
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);	
		}
		}
						
		// Any other non-empty reply is read as another machine's address.
		if (theresult != "Error" && theresult != null && theresult != themacaddress && theresult != "" && theresult != "Unassigned") messageString = "There is another computer registered with these credentials.";
		} else if (generatePassword(emailString, "PayPerPlay") == keycodeString) {						
		// Cleared before the request, so a failed check leaves coin mode off.
		koins = 0;
		
		form = new WWWForm();	
		form.AddField("id", "null");
		form.AddField("Key", keycodeString);			
		www = new WWW(thepaddress, form);			
		yield return www;	
	
		if (www.error != null) {		
		messageString = "You need to be connected to the Internet to register your license.";
		theresult = "Error";		
		} else {
		theresult = www.data;		
		if (theresult != null && theresult != "") {			
		theresult = theresult.Replace("<br", "");
		split = theresult.Split('>');		
		theresult = split[1];
		// The second field is the coin count, parsed as an integer.
		credits = int.Parse(split[2]);
		}
		}
			
		if (theresult == null) {
		yield return new WaitForSeconds(2);
		
		www = new WWW(thepaddress, form);			
		yield return www;	
	
		if (www.error != null) {
		messageString = "You need to be connected to the Internet to register your license.";
		theresult = "Error";
		} else {
		theresult = www.data;
		if (theresult != null && theresult != "") {	
		theresult = theresult.Replace("<br", "");
		split = theresult.Split('>');		
		theresult = split[1];
		credits = int.Parse(split[2]);
		}
		}
		}				
				
		if (theresult == null) {
		print(theresult);
		messageString = "Please wait one second and try again.";
		}
		if (theresult == "") messageString = "This license is not registered as a previous purchase.";			
		
		if (theresult == "Unassigned") {		
		StartCoroutine(PPPRegistration());	
										
		if (theresult != "Error") {					
		// Coin mode keeps unlocked false, since koins alone unlocks the display. A balance below 1
		// sets koins back to 0 and shows the purchase message.
		unlocked = false;
		koins = credits;
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);	
		if (credits < 1) {
		messageString = "Your game coins are finished. Please visit www.quabetix.com to purchase some more."; 
		koins = 0;
		}
		}
		}
																
		if (theresult == themacaddress) {			
		unlocked = false;
		koins = credits;
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);	
		if (credits < 1) {
		messageString = "Your game coins are finished. Please visit www.quabetix.com to purchase some more.";
		koins = 0;
		}
		}		
						
		if (theresult != "Error" && theresult != null && theresult != themacaddress && theresult != "" && theresult != "Unassigned") messageString = "There is another computer registered with these credentials.";	
		} else {
		// This branch sends the game name and keeps the raw reply without splitting. The whole
		// reply is compared with "Unassigned" and the hardware address.
		form = new WWWForm();	
		form.AddField("id", "null");
		form.AddField("Game", "Keno Pool");
		form.AddField("Key", keycodeString);		
			
		www = new WWW(themaddress, form);			
		yield return www;	
	
		if (www.error != null) {
		messageString = "You need to be connected to the Internet to register your Game.";
		theresult = "Error";
		} else {
		theresult = www.data;
		}
	
		if (theresult == null) {
		yield return new WaitForSeconds(2);
		
		www = new WWW(themaddress, form);			
		yield return www;	
		
		if (www.error != null) {
		messageString = "You need to be connected to the Internet to register your Game.";
		theresult = "Error";
		} else {
		theresult = www.data;
		}
		}
	
		if (theresult == null) {
		print(theresult);
		messageString = "Please wait one second and try again.";
		}
		if (theresult == "") messageString = "This license is not registered as a previous purchase.";			
		
		if (theresult == "Unassigned") {		
		// Same ordering as the subscription branch: the unlock below sees "Unassigned", not the
		// registration's reply.
		StartCoroutine(gameRegistration());	
										
		if (theresult != "Error") {					
		unlocked = true;
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);	
		}
		}
																
		if (theresult == themacaddress) {	
		unlocked = true;		
		PlayerPrefs.SetString("Email", emailString);
		PlayerPrefs.SetString("KeyCode", keycodeString);	
		}		
						
		// Any remaining non-empty, non-error reply is read as another machine's address.
		if (theresult != "Error" && theresult != null && theresult != themacaddress && theresult != "" && theresult != "Unassigned") messageString = "There is another computer registered with this license.";					
		}					
	}
	
	/// <summary>
	/// Reads the tool output through Shell.shell, using ipconfig /all on Windows and ifconfig en0
	/// elsewhere, and cuts 17 characters, the length of "aa:bb:cc:dd:ee:ff". The cut starts 37
	/// characters after "Physical Address" begins, or 6 after "ether" begins (the label plus a
	/// space). It needs theplatform to be set first.
	/// </summary>
	public static string getMacAddress() {
	string themac;
	
	if (theplatform == "Windows" || theplatform == "Windows - Web") {
	themac = Shell.shell("ipconfig", "/all");

	themac = themac.Substring(themac.IndexOf("Physical Address") + 37, 17);
	} else {	
	themac = Shell.shell("/sbin/ifconfig", "en0");

	themac = themac.Substring(themac.IndexOf("ether") + 6, 17);
	}
 
	return themac;
	}
}
