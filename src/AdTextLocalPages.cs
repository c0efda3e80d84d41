/*
 * Shows a text ad banner at the bottom of the screen while the player has no unlock and no coins.
 * Start fetches the public IP and a keyword list, then starts a loop that every twenty seconds
 * requests listings for a random keyword and slides the best-bid ad into view. RetrieveAds fills
 * parallel arrays and picks higherbid. OnGUI draws the current ad plus the next one a screen width
 * to its right, both shifted by scroll. Update shrinks the main camera for the 60-pixel strip, or
 * restores it and destroys the object.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class AdTextLocalPages : MonoBehaviour {
  /// <summary>
  /// Parallel arrays with one slot per listing. All of them are replaced together in RetrieveAds,
  /// and index i in each describes the same ad.
  /// </summary>
  private String[] title;
  private String[] body;
  private String[] link;
  private float[] bid;
  private String[] turl;
  private String[] img;
  /// <summary>
  /// Stays 0 until the first successful retrieval; OnGUI and the camera shrink both wait for qty
  /// &gt; 0.
  /// </summary>
  private int      qty;

  /// <summary>
  /// Starts with one empty entry, so the random pick in RetrieveAds has an element even if the
  /// keyword download fails.
  /// </summary>
  private 	string[]    keywords = new string[] { string.Empty };
  private 	string 	    keyword;    
  public	GUIStyle 	titleStyle;
  public	GUIStyle 	bodyStyle;
  public	GUIStyle 	boldStyle;

  /// <summary>
  /// Index of the listing with the largest positive bid. Ties keep the earlier index, and it stays
  /// 0 when no bid is above 0.
  /// </summary>
  private int		higherbid     = 0;
  private bool		heightset;
  	
  public Texture2D backAd;
  private String myPubIP;
	
	/// <summary>
	/// The ad drawn at the scroll offset. These fields are copied from the winning listing only
	/// when a slide finishes.
	/// </summary>
	public string maintitle			  = string.Empty;
  public string mainbody			  = string.Empty;
  public string mainlink      = string.Empty;
  public string mainurl       = string.Empty;
  /// <summary>
  /// Horizontal pixel offset, running from 0 down past -Screen.width during a slide.
  /// </summary>
  public int    scroll        = 0;

  public Texture2D maintexture;
  public Texture2D sectexture;
  
  public void Awake(){
    // Keeps the banner and its coroutines alive across scene loads.
    DontDestroyOnLoad(this);
    heightset = false;
  }
  
  IEnumerator Start() {
    // Ask information to server QuabeTix and reading its text file mapping the game locations key words
    var ipWww   = new WWW("http://www.publisher.example/AdSupport/MyIP.php");
    // On error myPubIP stays null, and the ad query then carries an empty IP value.
    yield return ipWww;
    if (ipWww.error == null) {
      myPubIP    = ipWww.data;
      myPubIP    = myPubIP.Replace(" ","");
    }
    var keywordsWww  = new WWW("http://www.publisher.example/AdSupport/KeywordsLP.txt");
    yield return keywordsWww;
    if (keywordsWww.error == null) {
      // Each line becomes a keyword; a trailing newline adds an empty last entry.
      keywords      = keywordsWww.data.Split('\n');
    }
    // The loop starts only after both requests finish, so the first ad query can use the
    // downloaded keywords.
    StartCoroutine (AdsScrollerLoop());
  }
  
  public void Update() {
    if (!RuntimeServices.ToBool(GUIAbout.unlocked) && (GUIAbout.koins < 1)) {
      if (qty > 0) { // if user's "coins" less than 1 and an addblock has been recieved make visible
        // The height equals the screen height only while the view is not yet shrunk, so the change
        // is applied once rather than every frame.
        if (Camera.main.pixelRect.height == Screen.height) {  // don't allow double elevation
          Rect tmpRect = Camera.main.pixelRect;
          // Pixel rects start at the bottom, so raising yMin by 60 frees the strip that OnGUI
          // draws. Reading the rect back and setting yMax keeps the top at the screen edge.
          tmpRect.yMin = 60;  // RESET THE MAIN CAMERA TO HAVE SPACE FOR THE ADSPACE
          Camera.main.pixelRect = tmpRect;
          tmpRect      = Camera.main.pixelRect;
          tmpRect.yMax = Screen.height;  // RESET THE MAIN CAMERA TO HAVE SPACE FOR THE ADSPACE
          Camera.main.pixelRect = tmpRect;
        }
      }
    } else {
      // make sure the camera is back to normal in case the unlock is active or coins are available
      Rect tmpRect = Camera.main.pixelRect;
      tmpRect.yMin = 0;  
      Camera.main.pixelRect = tmpRect;
      tmpRect      = Camera.main.pixelRect;
      tmpRect.yMax = Screen.height;
      Camera.main.pixelRect = tmpRect;
      // Removes the whole object, so the banner and its coroutines stop for good.
      Destroy(this.gameObject);
    }
  }
  
  IEnumerator AdsScrollerLoop () {
    while (true) {
      // rotate to new ad
      StartCoroutine (RetrieveAds());
      // RetrieveAds is not awaited; the ten seconds give the request time to finish before the
      // slide reads the arrays.
      yield return new WaitForSeconds (10);
      StartCoroutine (ActivateScroll());
      yield return new WaitForSeconds (10);
    }
  }
    
  IEnumerator ActivateScroll (){
    // At 60 fps deltaTime is about 0.0167, so each frame moves round(16.7)=17 px; a 1024-px screen
    // takes about 61 frames, roughly one second.
    while(scroll > Screen.width * -1 ) {
      scroll = (int)(scroll - Mathf.Round(Time.deltaTime * 1000));
      yield return null;
    }
    //swap back and reset
    maintitle = title[higherbid];
    mainbody  = body[higherbid];
    mainlink  = link[higherbid];
    mainurl   = turl[higherbid];
    scroll = 0;
  }
  
  public void OnGUI(){
    if (qty > 0 ) {
      GUI.DrawTexture (new Rect(-50, Screen.height - 60, Screen.width + 100, 60), backAd);

      GUI.Label(new Rect(20 + scroll, Screen.height - 56, Screen.width-40, 20), maintitle, boldStyle); 
      GUI.Label(new Rect(20 + scroll, Screen.height - 38, Screen.width-40, 16), mainbody, bodyStyle); 
  		// The button shows the display URL, but a click opens the redirect link.
  		if (GUI.Button(new Rect((Screen.width/2)-150 + scroll, Screen.height - 20, 300, 20), mainurl, titleStyle)){
  			if (mainlink != null) {
  				OpenAdLink(mainlink);
  			}
  		}						

      // This copy is drawn one screen width to the right and enters view as scroll goes negative.
      GUI.Label(new Rect(20 + Screen.width   + scroll, Screen.height - 56, Screen.width-40, 20), title[higherbid], boldStyle); 
      GUI.Label(new Rect(20 + Screen.width   + scroll, Screen.height - 38, Screen.width-40, 20), body[higherbid], bodyStyle); 
 			if (GUI.Button(new Rect((Screen.width/2)-150 + Screen.width   + scroll, Screen.height - 20, 300, 20), turl[higherbid], titleStyle)){
 				OpenAdLink(link[higherbid]);
 			}	
    }
  }	
  
	IEnumerator RetrieveAds()	{
	  // CHoose a random key word to find ad file.
	  keyword = keywords[UnityEngine.Random.Range(0, keywords.Length)]; 
    // Ask the ad feed for listings matching the key word
    var adsWww = new WWW("http://clickforensics.localpages.com/xml.php?" +
                                             "affiliate=YOUR_AFFILIATE_ID" +
                                             "&subid=1234" +
                                             "&Terms="+WWW.EscapeURL(keyword)+
                                             "&IP="+myPubIP+
                                             "&rpp=5"+
                                             "&ua=Safari");              
    yield return adsWww;
    // On error the previous arrays and qty are kept.
    if (adsWww.error == null) {
      var xmlparser = new XMLParser(); 
      var node = xmlparser.Parse(adsWww.data); 
      var results  = XmlPath(node["dsxout"], 0, "results");
      object listing = null;
      int listings = 0;
      if (RuntimeServices.ToBool(results)) {
        listing  = XmlPath(results, 0, "listing");
        // The listing count is read from the node's length property.
        listings = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(listing, "length"));
      }
      if (listings > 0) {
        qty  = listings;
        title             = new String[qty];
        body              = new String[qty];
        link              = new String[qty];
        bid               = new float[qty];
        turl              = new String[qty];
        img               = new String[qty];
        float winbid = 0;
        higherbid    = 0;
          
        for(var i=0; i<qty; i++){
          title[i]       = WWW.UnEscapeURL(ListingText(listing, i, "title")).Replace("&amp;", "&");
          body[i]        = WWW.UnEscapeURL(ListingText(listing, i, "description")).Replace("&amp;", "&");
          link[i]        = ListingText(listing, i, "redirect").Replace("&amp;", "&");
          bid[i]         = UnityScript.Lang.UnityBuiltins.parseFloat(ListingText(listing, i, "bid")); 
          turl[i]        = WWW.UnEscapeURL(ListingText(listing, i, "url")).Replace("&amp;", "&");
          // Spaces in the display URL become underscores.
          turl[i]        = turl[i].Replace(" ", "_");
          img[i]         = ListingText(listing, i, "img").Replace("&amp;", "&");
          if (bid[i] > winbid) {  
            winbid       = bid[i];
            higherbid    = i;
          }
        }
      }else {
	      // With no listings, a single built-in house ad replaces the arrays; its bid stays 0.
	      qty = 1;
	      higherbid = 0;
	      title             = new String[qty];
	      body              = new String[qty];
	      link              = new String[qty];
	      bid               = new float[qty];
	      turl              = new String[qty];
	      img               = new String[qty];
	      
	      title[0]          = "Play More Games";
        body[0]           = "Visit quabeTix's website and select from our catalog.";
        link[0]           = "http://www.publisher.example/Games/";
        turl[0]           = "www.publisher.example";
        img[0]            = "http://www.publisher.example/images/quabeTixBanner.png";
      }
    } // check error
	}

  // Walks the parsed XML tree along the given keys and indices
  private static object XmlPath(object node, params object[] keys) {
    foreach (var key in keys) {
      // Integer keys pick among repeated elements and string keys pick a child by name, e.g.
      // dsxout, 0, results.
      node = RuntimeServices.GetSlice(node, string.Empty, new object[] { key });
    }
    return node;
  }

  // Text content of a field of the listing at the given index
  private static string ListingText(object listing, int index, string field) {
    // Reads field[0]._text and coerces it to string.
    return (string)RuntimeServices.Coerce(XmlPath(listing, index, field, 0, "_text"), typeof(string));
  }

  // Opens an ad link only when it is an absolute web address
  private static void OpenAdLink(string url) {
    Uri uri;
    // Only absolute http or https addresses are opened; empty, relative or other-scheme links are
    // ignored.
    if (!string.IsNullOrEmpty(url)
        && Uri.TryCreate(url, UriKind.Absolute, out uri)
        && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
      Application.OpenURL(url);
    }
  }
}// main
