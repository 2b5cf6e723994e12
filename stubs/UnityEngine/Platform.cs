// Stand-in for the Unity engine (UnityEngine): time, input, screen, preferences, the console and
// WWW. The host (Host) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { RightArrow = 275, LeftArrow = 276 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown;

		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can be down here; any other button always gives false, while Unity reports
		/// buttons 1 and 2 as well.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		internal static void Clear()
		{
			touches.Clear();
			keys.Clear();
			mouseDown = false;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
	}

	public enum SystemLanguage { English, French, Italian, Portuguese, Spanish }

	public static class Application
	{
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
	}

	// Values are kept as text, as a settings file gives them.
	public static class PlayerPrefs
	{
		/// <summary>
		/// Kept in memory only; unlike Unity, nothing is saved to disk between runs.
		/// </summary>
		internal static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
		public static int GetInt(string key) { int v; return int.TryParse(GetString(key), out v) ? v : 0; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogError(object message)
		{
			Host.errors++;
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception) { LogError(exception); }

		/// <summary>
		/// Draws nothing here; Unity shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	// Loads at once: an HTTP(S) GET, or a file for file:// and jar:file://FOLDER!/assets/NAME.
	// A yield on it waits one frame.
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly string url;
		private readonly byte[] bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					HttpResponseMessage response = client.GetAsync(url).Result;
					bytes = response.Content.ReadAsByteArrayAsync().Result;
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				else
					bytes = File.ReadAllBytes(url.StartsWith("jar:file://") ? url.Substring(11).Replace("!/", "/") : url.Substring(7));
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public string error { get; private set; }
		public int size { get { return bytes.Length; } }
		public string data { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>
		/// Each read gives a new blank 2x2 texture named after the URL's file; Unity decodes the
		/// loaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) }; } }
	}
}
