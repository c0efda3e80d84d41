// Stand-in for the engine's application services (not the engine): levels, platform, saved preferences,
// web requests and coroutine waits. Links and external calls are reported, not carried out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, LinuxPlayer
	}

	public static class Application
	{
		public static int loadedLevel = -1;
		public static string loadedLevelName = "";

		// The platform setting: UNITY_PLATFORM, LinuxPlayer unless it says otherwise.
		public static RuntimePlatform platform
		{
			get
			{
				// Unity reports the platform the game really runs on; here a setting that names no
				// RuntimePlatform member makes Enum.Parse throw.
				string setting = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
				return string.IsNullOrEmpty(setting) ? RuntimePlatform.LinuxPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), setting);
			}
		}

		public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); } }

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void OpenURL(string url) { Engine.Report("open " + url); }
		public static void ExternalCall(string functionName, params object[] args) { Engine.Report("external " + functionName + "(" + string.Join(", ", args) + ")"); }
	}

	// Kept in the file that UNITY_PLAYERPREFS names (PlayerPrefs.txt in the working folder by default).
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> prefs;

		private static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) prefs[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				}
				return prefs;
			}
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		private static void Set(string key, string value)
		{
			Prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in prefs) lines.Add(p.Key + "\t" + Uri.EscapeDataString(p.Value));
			File.WriteAllLines(FilePath, lines);
		}

		private static string Get(string key)
		{
			string value;
			return Prefs.TryGetValue(key, out value) ? value : null;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue) { return Get(key) ?? defaultValue; }
		public static int GetInt(string key, int defaultValue) { string v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// Real HTTP, done before the coroutine goes on; it honours the standard http_proxy setting. The web stand-in
	// behind that setting speaks plain HTTP, so an https address reaches it as an http one (no TLS here).
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		public readonly byte[] bytes = new byte[0];
		public readonly string error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			if (url == null) throw new ArgumentNullException("url");
			if (url.StartsWith("https://") && Environment.GetEnvironmentVariable("http_proxy") != null) url = "http://" + url.Substring(8);
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
				using (HttpResponseMessage response = client.Send(request))
				{
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string data { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Always a new blank texture, whatever was downloaded, unlike Unity, which decodes the
		/// response as an image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(); } }
		/// <summary>
		/// The request has already finished in the constructor, so isDone is always true and
		/// progress is 1, where Unity's WWW runs in the background.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
	}
}
