/*
 * Two ad components that run only while GUIAbout.unlocked is false and GUIAbout.koins is below 1.
 * AdController waits for PlayIntroSound.allchecks, downloads a provider name and switches on the
 * matching ad object. AdTextClicksor first fetches the device's public IP and a keyword list, then
 * repeats a 20-second cycle: it requests text ads, picks the highest bid and ten seconds later
 * slides that ad in over the current one. While ads exist, it shrinks the main camera to leave a
 * 60-pixel strip at the bottom for the ad bar; once the game is unlocked or koins exist, it
 * restores the full view and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AdController : MonoBehaviour
{
	private string provider = string.Empty;
	public GameObject oneriot;
	public GameObject localpages;
	public GameObject clicksor;
	public IEnumerator Start()
	{
		// Polls once per frame, so nothing is requested until the intro checks have finished.
		while (!PlayIntroSound.allchecks)
		{
			yield return null;
		}
		if (!GUIAbout.unlocked && GUIAbout.koins < 1)
		{
			WWW w = new WWW("http://www.quabetix.example/KenoPool/Provider.txt");
			yield return w;
			// If the request fails, provider stays empty and none of the three objects is
			// activated.
			if (w.error == null)
			{
				provider = w.data;
			}
			if (provider == "OneRiot")
			{
				oneriot.active = true;
			}
			if (provider == "LocalPages")
			{
				localpages.active = true;
			}
			if (provider == "Clicksor")
			{
				clicksor.active = true;
			}
		}
		yield break;
	}
}

[System.Serializable]
public class AdTextClicksor : MonoBehaviour
{
	private string[] title;
	private string[] body;
	private string[] link;
	private float[] bid;
	private int qty = 0;
	private string[] keywords = new string[] { string.Empty };
	private string keyword;
	public GUIStyle titleStyle;
	public GUIStyle bodyStyle;
	private int higherbid;
	private bool heightset;
	public Texture2D backAd;
	private string myPubIP;
	public string maintitle = string.Empty;
	public string mainbody = string.Empty;
	public string mainlink = string.Empty;
	private int scroll = 0;
	public void Awake()
	{
		// Keeps the ad bar alive across scene loads, so the fetch and scroll cycle is not
		// restarted on each scene.
		UnityEngine.Object.DontDestroyOnLoad(this);
		heightset = false;
	}

	public IEnumerator Start()
	{
		WWW www = new WWW("http://www.quabetix.example/AdSupport/MyIP.php");
		yield return www;
		if (www.error == null)
		{
			myPubIP = www.data;
			myPubIP = myPubIP.Replace(" ", string.Empty);
		}
		WWW keywordsWww = new WWW("http://www.quabetix.example/AdSupport/KeywordsCS.txt");
		yield return keywordsWww;
		if (keywordsWww.error == null)
		{
			keywords = keywordsWww.data.Split('\n');
		}
		// The loop starts only after both requests finish, so the first ad query already has the
		// IP and keyword list.
		StartCoroutine(AdsScrollerLoop());
	}

	public void Update()
	{
		if (!GUIAbout.unlocked && GUIAbout.koins < 1)
		{
			// The height test makes the viewport change happen once; after the first shrink the
			// height no longer equals Screen.height.
			if (qty > 0 && Camera.main.pixelRect.height == Screen.height)
			{
				Rect topRect = Camera.main.pixelRect;
				// Pixel rects count from the bottom, so yMin 60 frees the strip that OnGUI fills
				// at Screen.height - 60.
				topRect.yMin = 60;
				Camera.main.pixelRect = topRect;
				Rect bottomRect = Camera.main.pixelRect;
				bottomRect.yMax = Screen.height;
				Camera.main.pixelRect = bottomRect;
			}
		}
		else
		{
			Rect topRect = Camera.main.pixelRect;
			topRect.yMin = 0;
			Camera.main.pixelRect = topRect;
			Rect bottomRect = Camera.main.pixelRect;
			bottomRect.yMax = Screen.height;
			Camera.main.pixelRect = bottomRect;
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public IEnumerator RetrieveAds()
	{
		// Random.Range with int bounds excludes the upper bound, so any index in the list can be
		// picked.
		keyword = keywords[UnityEngine.Random.Range(0, keywords.Length)];
		WWW w = new WWW("http://xml.clicksor.com/newServing/getAdAPI.php?tok=YOUR_CLICKSOR_TOKEN&btype=T&nid=1&pid=YOUR_PUBLISHER_ID&sid=YOUR_SITE_ID&zone=&ip=" + myPubIP + "&keyword=" + WWW.EscapeURL(keyword) + "&ref=http://www.quabetix.example&ua=Unity&adu=0&size=3&spid=xxx&ttl=1");
		yield return w;
		if (w.error == null)
		{
			XMLParser xmlParser = new XMLParser();
			Hashtable hashtable = xmlParser.Parse(w.data);
			higherbid = 0;
			// The parser returns nested tables in which each element name maps to a list of tables
			// and an element's text sits under "_text".
			Hashtable xmlNode = (Hashtable)((IList)hashtable["XML"])[0];
			IList results = (IList)xmlNode["RESULTS"];
			if (results != null && ((Hashtable)results[0])["LISTING"] != null && ((IList)((Hashtable)results[0])["LISTING"]).Count > 0)
			{
				IList listings = (IList)((Hashtable)results[0])["LISTING"];
				qty = listings.Count;
				title = new string[qty];
				body = new string[qty];
				link = new string[qty];
				bid = new float[qty];
				float highestBid = 0f;
				for (int i = 0; i < qty; i++)
				{
					Hashtable listing = (Hashtable)listings[i];
					title[i] = WWW.UnEscapeURL((string)((Hashtable)((IList)listing["TITLE"])[0])["_text"]).Replace("&amp;", "&");
					// Spaces in titles are replaced with underscores before display.
					title[i] = title[i].Replace(" ", "_");
					body[i] = WWW.UnEscapeURL((string)((Hashtable)((IList)listing["DESCRIPTION"])[0])["_text"]).Replace("&amp;", "&");
					link[i] = ((string)((Hashtable)((IList)listing["REDIRECT"])[0])["_text"]).Replace("&amp;", "&");
					bid[i] = UnityBuiltins.parseFloat((string)((Hashtable)((IList)listing["BID"])[0])["_text"]);
					// A strictly greater test keeps the first of equal bids: bids 0.2, 0.5, 0.5
					// select index 1. If no bid is above 0, index 0 is used.
					if (bid[i] > highestBid)
					{
						highestBid = bid[i];
						higherbid = i;
					}
				}
			}
			else
			{
				// When no listings come back, one house ad is shown so the bar is never left
				// empty.
				qty = 1;
				title = new string[qty];
				body = new string[qty];
				link = new string[qty];
				title[0] = "Play_More_Games";
				body[0] = "Visit quabeTix's website\nand select from our catalog.";
				link[0] = "http://www.quabetix.example/Games/";
			}
		}
		yield break;
	}

	public IEnumerator ActivateScroll()
	{
		while (scroll > Screen.width * -1)
		{
			// Moves about 1000 pixels per second; on an 800-pixel screen at 60 fps that is about
			// 17 pixels per frame, so the slide takes about 0.8 seconds.
			scroll = (int)(scroll - Mathf.Round(Time.deltaTime * 1000f));
			yield return null;
		}
		// The incoming ad is drawn one screen width to the right, so when scroll reaches
		// -Screen.width it sits exactly where the main ad sits. Copying it into the main fields
		// and resetting scroll to 0 hides the swap.
		maintitle = title[higherbid];
		mainbody = body[higherbid];
		mainlink = link[higherbid];
		scroll = 0;
	}

	public void OnGUI()
	{
		// Nothing is drawn until a fetch has filled qty.
		if (qty > 0)
		{
			GUI.DrawTexture(new Rect(-50f, Screen.height - 60, Screen.width + 100, 60f), backAd);
			if (GUI.Button(new Rect(Screen.width / 2 - 150 + scroll, Screen.height - 56, 300f, 20f), maintitle, titleStyle) && mainlink != null)
			{
				Application.OpenURL(mainlink);
			}
			GUI.Label(new Rect(20 + scroll, Screen.height - 38, Screen.width - 40, 40f), mainbody, bodyStyle);
			// The second button and label draw the next ad, offset by one screen width so it
			// follows the current ad as scroll moves.
			Rect position = new Rect(Screen.width / 2 - 150 + Screen.width + scroll, Screen.height - 56, 300f, 20f);
			if (GUI.Button(position, title[higherbid], titleStyle))
			{
				Application.OpenURL(link[higherbid]);
			}
			Rect position2 = new Rect(20 + Screen.width + scroll, Screen.height - 38, Screen.width - 40, 40f);
			GUI.Label(position2, body[higherbid], bodyStyle);
		}
	}

	public IEnumerator AdsScrollerLoop()
	{
		while (true)
		{
			StartCoroutine(RetrieveAds());
			yield return new WaitForSeconds(10f);
			StartCoroutine(ActivateScroll());
			yield return new WaitForSeconds(10f);
		}
	}
}
