/*
 * Shows a 60-pixel ad banner along the bottom of the screen while GUIAbout reports the game as not
 * unlocked and fewer than one koin. AdsScrollerLoop walks the fetched entries one at a time: it
 * requests each tracking URL, loads the entry's logo into sectexture, then starts ActivateScroll,
 * which slides the shown entry left while the next one follows it in. OnGUI draws both entries at
 * offsets driven by scroll. After each full pass, RetrieveAds refills the parallel arrays from an
 * XML feed, or falls back to a single built-in entry when the feed lists no featured results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[System.Serializable]
public class AdTextOneRiot:MonoBehaviour{
	
	/// <summary>
	/// Parallel arrays, each reallocated to qty entries in RetrieveAds, so the same index in each
	/// refers to the same ad.
	/// </summary>
	private string[] title;
	private string[] body;
	private string[] link;
	private float[] bid;
	private string[] turl;
	private string[] img;
	private string[] track;
	
	/// <summary>
	/// Stays 0 until the first successful fetch, which keeps OnGUI from drawing and the scroller's
	/// inner loop from indexing the still-null arrays.
	/// </summary>
	private int qty = 0;
	private string[] keywords;
	private string keyword;
	
	public GUIStyle titleStyle;
	public GUIStyle bodyStyle;
	public GUIStyle boldStyle;
	/// <summary>
	/// Index of the entry being scrolled in next, shared by the coroutines and OnGUI.
	/// </summary>
	public static int higherbid;
	private bool heightset = false;
	public Texture2D backAd;
	private string myPubIP;
	
	public string maintitle = string.Empty;
	public string mainbody = string.Empty;
	public string mainlink = string.Empty;
	public string mainurl = string.Empty;
	public string maintrack = string.Empty;
	/// <summary>
	/// Horizontal pixel offset: 0 at rest, falling toward -Screen.width during a transition.
	/// </summary>
	private int scroll = 0;
	public Texture2D maintexture = null;
	public Texture2D sectexture = null;
	public Texture2D oneriotimage;
	/// <summary>
	/// Keeps Update from starting a second LoadLogo while one is still pending.
	/// </summary>
	private bool logoloading = false;
	
	public void Awake() {
		// Keeps the banner and its running coroutines alive across scene loads.
		DontDestroyOnLoad(this);
		heightset = false;
	}
	
	public void Start () {
		StartCoroutine(AdsScrollerLoop());			
	}
	
	public IEnumerator LoadLogo(){
		WWW www;
		if(higherbid >= 0 && img != null && img[higherbid] != null){
			www = new WWW("http://www.gamestudio.example/AdSupport/GifToJpg.php?image="+WWW.EscapeURL(img[higherbid]));
			yield return www;
			if(www.error == null)
				maintexture = www.texture;
		}
		// If the download failed, maintexture stays null, so this pause limits Update to starting
		// a new attempt about once a second.
		yield return new WaitForSeconds(1);
		logoloading = false;
	}
	
    public void Update() {
		if(!GUIAbout.unlocked && GUIAbout.koins < 1){
	        // A full-height camera means the strip has not been carved out yet. Raising yMin to 60
	        // frees the bottom strip, and the second assignment pins the top edge back to the
	        // screen height.
	        if (qty > 0 && Camera.main.pixelRect.height == Screen.height) {
	            Rect cr = Camera.main.pixelRect;
	            cr.yMin = 60;
	            Camera.main.pixelRect = cr;
	            Rect cr2 = Camera.main.pixelRect;
	            cr2.yMax = Screen.height;
	            Camera.main.pixelRect = cr2;
	        }
			// Logo loading runs only outside scene 0.
			if(!maintexture && Application.loadedLevel > 0 && !logoloading){
				logoloading = true; 
				StartCoroutine(LoadLogo());
			}
		} else {
            // Once the game is unlocked or has koins, the camera gets the full screen back and the
            // banner removes itself.
            Rect cr = Camera.main.pixelRect;
            cr.yMin = 0;
            Camera.main.pixelRect = cr;
            Rect cr2 = Camera.main.pixelRect;
            cr2.yMax = Screen.height;
            Camera.main.pixelRect = cr2;
			Destroy(this.gameObject);
		}
    }
	
	public IEnumerator AdsScrollerLoop () {
		int i;
	  	WWW www;		
		// On the first pass qty is 0, so the loop goes straight to RetrieveAds.
		for(;;){
			for(i=0;i<qty;i++){
				higherbid = i;
				if(track[higherbid] != null){
					www = new WWW(track[higherbid]);
					yield return www;
				}
				if(img[higherbid] != null){
					www = new WWW("http://www.gamestudio.example/AdSupport/GifToJpg.php?image="+WWW.EscapeURL(img[higherbid]));
					yield return www;
					if(www.error == null)
						sectexture = www.texture;
				}
				// The scroll runs alongside this loop, and each entry then stays on screen for 25
				// seconds.
				StartCoroutine(ActivateScroll());
				yield return new WaitForSeconds(25);				
			}			
			// RetrieveAds is started, not awaited. If it has not finished within 5 seconds, the
			// next pass uses the previous arrays.
			StartCoroutine(RetrieveAds());
			yield return new WaitForSeconds(5);	
		}
	}
	
	public IEnumerator ActivateScroll(){
		// The step is about 1000 pixels per second. At 60 fps each frame moves about 17 px, so a
		// 1024-wide screen takes about 61 frames.
		while ((scroll > (Screen.width * -1))) {
			scroll -= (int)UnityEngine.Mathf.Round(Time.deltaTime * 1000);
			yield return null;
		}
		// With the outgoing entry off screen, the incoming one becomes main, and resetting scroll
		// puts it at the rest position.
		maintitle = title[higherbid];
		mainbody = body[higherbid];
		mainlink = link[higherbid];
		mainurl = turl[higherbid];
		maintexture = sectexture;
		scroll = 0;
		yield return null;
	}
	
	public void OnGUI(){
		if (qty > 0){
			GUI.DrawTexture(new Rect(-50,Screen.height - 60,Screen.width+100,60), backAd);
			// The source badge is hidden only for the built-in fallback entry.
			if(turl[0] != "www.gamestudio.example")
				GUI.DrawTexture(new Rect(Screen.width - 70,Screen.height - 55,50,50), oneriotimage);
			//Start of Main
			GUI.Label(new Rect(90 + scroll,Screen.height - 56,Screen.width-200,20),maintitle,boldStyle);
			GUI.Label(new Rect(90 + scroll,Screen.height - 38,Screen.width-180,32),mainbody,bodyStyle);
			if (GUI.Button(new Rect(Screen.width/2 + scroll,Screen.height - 54,Screen.width/2-20,20),mainurl,titleStyle) && mainlink != null){
				Application.OpenURL(mainlink);
			}
			if(maintexture){
				if (GUI.Button(new Rect(18 + scroll,Screen.height - 57,54,54), string.Empty)){
					Application.OpenURL(mainlink);
				}
				GUI.DrawTexture(new Rect(20 + scroll,Screen.height - 55,50,50), maintexture);
			}
			//Start of next
			GUI.Label(new Rect(90 + Screen.width + scroll,Screen.height - 54,Screen.width-200,20),title[higherbid],boldStyle);
			GUI.Label(new Rect(90 + Screen.width + scroll,Screen.height - 38,Screen.width-180,32),body[higherbid],bodyStyle);
			if (GUI.Button(new Rect(Screen.width/2 + Screen.width + scroll,Screen.height - 56,Screen.width/2-20,20),turl[higherbid],titleStyle)){
				Application.OpenURL(link[higherbid]);
			}
			if(sectexture){
				if (GUI.Button(new Rect(18 + Screen.width + scroll,Screen.height - 57,54,54), string.Empty)){
					Application.OpenURL(link[higherbid]);
				}
				GUI.DrawTexture(new Rect(20 + Screen.width + scroll,Screen.height - 55,50,50), sectexture);
			}
		}
	}
	
	public IEnumerator RetrieveAds () {
		WWW www;
		
			www = new WWW("http://www.gamestudio.example/KenoPool/OneRiot.php");
			yield return www;
			
			if(www.error == null){
				XMLParser parser = new XMLParser();
				Hashtable hash = parser.Parse(www.data);
				// The parsed Hashtable maps each element name to a list of child dictionaries, and
				// text content is stored under "_text".
				object resultList = FirstChild(hash["search-results"], "featured-result-list");
	   			if(resultList != null && ((IList)FirstChild(resultList, "featured-result")).Count > 0){
	   				IList results = (IList)FirstChild(resultList, "featured-result");
	   				qty = results.Count;	    				
					// Reset before the arrays shrink, so OnGUI never indexes past the new qty.
					higherbid = 0;
					title = new string[qty];
					body = new string[qty];
					link = new string[qty];
					bid = new float[qty];
					turl = new string[qty];
					img = new string[qty];
					track = new string[qty];
	    				for(int i = 0; i < qty; i++){
	    					IDictionary result = (IDictionary)results[i];
	    					title[i] = CleanText(UnityEngine.WWW.UnEscapeURL(TextOf(result, "title")));
	    					body[i] = CleanText(UnityEngine.WWW.UnEscapeURL(TextOf(result, "snippet")));
	    					link[i] = TextOf(result, "redirect-url").Replace("&amp;","&");
	    					turl[i] = UnityEngine.WWW.UnEscapeURL(TextOf(result, "source")).Replace("&amp;","&");
	    					// Spaces in the source label become underscores.
	    					turl[i] = turl[i].Replace(" ","_");
		    				track[i] = TextOf(result, "tracking-url").Replace("&amp;","&");
							img[i] = TextOf((IDictionary)((IList)result["source-logo"])[0], "url").Replace("&amp;","&");
					}
	    			} else {
	    				// The fallback entry has null img and track, so the scroller skips the
	    				// ping and the logo fetch for it.
	    				qty = 1;
					title = new string[qty];
					body = new string[qty];
					link = new string[qty];
					bid = new float[qty];
					turl = new string[qty];
					track = new string[qty];
					img = new string[qty];
					higherbid = 0;
					title[0] = "Play More Games";
					body[0] = "Visit Gamestudio's website and select from our catalog.";
					link[0] = "http://www.gamestudio.example/Games/";
					turl[0] = "www.gamestudio.example";
					img[0] = null;
				}
			} 
			
		yield return null;
	}
	
	/// <summary>
	/// Looks up name in the first node of the list.
	/// </summary>
	private static object FirstChild(object nodes, string name) {
		return ((IDictionary)((IList)nodes)[0])[name];
	}
	
	private static string TextOf(IDictionary node, string name) {
		return (string)FirstChild(node[name], "_text");
	}
	
	/// <summary>
	/// Decodes the listed entities, then strips the rest. "&amp;amp;" is replaced twice, so
	/// "&amp;amp;amp;" becomes "&amp;". The two regexes then delete numeric entities of 2 to 6
	/// digits and named entities of 2 to 6 letters. Bold tags are removed last, which also catches
	/// "&amp;lt;b&amp;gt;" after it has been decoded to "&lt;b&gt;".
	/// </summary>
	public string CleanText(string tex) {
		string condParsed = tex;
		condParsed = condParsed.Replace("&nbsp;"," ");
		condParsed = condParsed.Replace("&lt;","<");
		condParsed = condParsed.Replace("&gt;",">");
		condParsed = condParsed.Replace("&amp;","&");
		condParsed = condParsed.Replace("&amp;","&");
		condParsed = condParsed.Replace("&cent;","");
		condParsed = condParsed.Replace("&pound;","");
		condParsed = condParsed.Replace("&yen;","");
		condParsed = condParsed.Replace("&euro;","?");
		condParsed = condParsed.Replace("&copy;","");
		condParsed = condParsed.Replace("&reg;","");
		condParsed = condParsed.Replace("&quot;","\"");
		condParsed = condParsed.Replace("&apos;","'");
		condParsed = condParsed.Replace("&iexcl;","");
		condParsed = condParsed.Replace("&#8217;","'");
		condParsed = condParsed.Replace("&#8482;","?");
		condParsed = condParsed.Replace("&#169;","");
		condParsed = Regex.Replace(condParsed, "&#[0-9]{2,6};", string.Empty, RegexOptions.IgnoreCase);
		condParsed = Regex.Replace(condParsed, "&[a-zA-Z]{2,6};", string.Empty, RegexOptions.IgnoreCase);
		condParsed = condParsed.Replace("<b>","");
		condParsed = condParsed.Replace("</b>","");
		return condParsed;
	}
}
