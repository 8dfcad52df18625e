// Stand-in for the Unity engine's services (not rebuilt here): time, input, screen, application,
// player prefs, debug log, immediate-mode GUI records and textures. The host program sets what the
// engine would read from the machine (input, screen size, data path).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum KeyCode
	{
		None, Escape, Return, Space, Q, E, F11, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> down = new HashSet<string>();

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		// The key is down for the next frame only.
		public static void PressKey(string name)
		{
			down.Add(name.ToLowerInvariant());
		}

		internal static void EndFrame()
		{
			down.Clear();
		}

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static bool GetKey(string name)
		{
			return down.Contains(name.ToLowerInvariant());
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKey(key.ToString());
		}

		public static bool GetKeyDown(string name)
		{
			return GetKey(name);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return GetKey(key);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static string loadedLevelName = string.Empty;
		public static bool quitRequested;
		static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");

		// The folder always exists, as on a machine where the game is installed.
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(dataPath).FullName; }
			set { dataPath = value; }
		}

		// The level is switched at the end of the frame by the host's scene loader.
		public static void LoadLevel(string name)
		{
			EngineHost.pendingLevel = name;
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		// There is no renderer: the screenshot is a blank file of that name.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(filename, new byte[0]);
		}
	}

	// Kept in "PlayerPrefs.txt" under persistentDataPath: one "key<TAB>type<TAB>value" line each.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static Dictionary<string, object> Prefs()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
			if (prefs != null && loadedFrom == file) return prefs;
			prefs = new Dictionary<string, object>();
			loadedFrom = file;
			if (File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					string[] f = line.Split('\t');
					if (f.Length < 3) continue;
					prefs[f[0]] = f[1] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture) : f[1] == "f" ? (object)float.Parse(f[2], CultureInfo.InvariantCulture) : f[2];
				}
			}
			return prefs;
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Get(key, defaultValue);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			Prefs()[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs()[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Prefs()[key] = value;
		}

		public static void DeleteAll()
		{
			Prefs().Clear();
		}

		public static void Save()
		{
			File.WriteAllLines(loadedFrom ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Prefs().Select(p =>
				p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		public static bool pauseRequested;

		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("ERROR: " + message);
		}

		public static void Break()
		{
			pauseRequested = true;
		}
	}

	public enum ScaleMode
	{
		StretchToFill, ScaleAndCrop, ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	// Records what OnGUI drew in the current frame; there is no renderer.
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<KeyValuePair<Texture, Rect>> drawn = new List<KeyValuePair<Texture, Rect>>();

		public static void DrawTexture(Rect position, Texture image)
		{
			drawn.Add(new KeyValuePair<Texture, Rect>(image, position));
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			DrawTexture(position, image);
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
	}

	public class Font : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}
	}

	// There is no video decoder: the movie plays for the duration that the host sets.
	public class MovieTexture : Texture
	{
		public float duration;
		float startedAt = -1f;

		public bool isPlaying
		{
			get { return startedAt >= 0f && Time.time - startedAt < duration; }
		}

		public void Play()
		{
			startedAt = Time.time;
		}

		public void Stop()
		{
			startedAt = -1f;
		}
	}
}
