// Stands in for the Unity engine's immediate-mode GUI, input, screen, time, application, prefs and
// log; it is not the engine. The GUI draws nothing: it records each control and answers the host's
// queued click.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }

	// One control of an OnGUI pass: its kind, text or texture name, rect on screen and GUI.color's alpha.
	public class GUIRecord
	{
		public string kind, text;
		public Rect rect;
		public bool enabled;
		public float alpha;
		public override string ToString() { return kind + " \"" + text + "\" " + rect + (enabled ? "" : " disabled"); }
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin;
		public static int depth;
		public static bool enabled = true;
		public static Color color = Color.white;
		internal static List<GUIRecord> pass = new List<GUIRecord>();
		internal static Vector2? click;

		internal static void Reset()
		{
			matrix = Matrix4x4.identity;
			enabled = true;
			color = Color.white;
			depth = 0;
		}

		static string Name(Texture t) { return t ? t.name : ""; }

		static Rect Record(string kind, Rect r, string text)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			Rect screen = new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
			pass.Add(new GUIRecord { kind = kind, text = text ?? "", rect = screen, enabled = enabled, alpha = color.a });
			return screen;
		}

		// True when this control is the first enabled one to hold the queued click.
		static bool Takes(Rect screen)
		{
			if (!enabled || click == null || !screen.Contains(click.Value))
				return false;
			click = null;
			return true;
		}

		public static bool Button(Rect r, string text) { return Takes(Record("Button", r, text)); }
		public static bool Button(Rect r, Texture image) { return Takes(Record("Button", r, Name(image))); }
		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Label(Rect r, Texture image) { Record("Label", r, Name(image)); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void Box(Rect r, Texture image) { Record("Box", r, Name(image)); }
		public static void DrawTexture(Rect r, Texture image) { Record("Texture", r, Name(image)); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Record("Texture", r, Name(image)); }

		public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue)
		{
			Rect screen = Record("Slider", r, value.ToString("0.###", CultureInfo.InvariantCulture));
			Vector2? at = click;
			if (!Takes(screen))
				return value;
			return leftValue + (at.Value.x - screen.x) / screen.width * (rightValue - leftValue);
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static List<Touch> touchList = new List<Touch>();
		internal static bool keyPressed, mousePressed;

		/// <summary>
		/// An unknown key name gives false here, while Unity throws an ArgumentException for a key
		/// name it does not know.
		/// </summary>
		public static bool GetKey(string name) { return keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
		/// <summary>
		/// An axis the host never set gives 0 here, while Unity throws an ArgumentException when
		/// the named axis is not set up in its input manager.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		/// <summary>
		/// This returns the same value as GetAxis; Unity's raw value skips the smoothing that
		/// GetAxis applies to keyboard and joystick input.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static bool anyKeyDown { get { return keyPressed || mousePressed; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 700;
	}

	public static class Time
	{
		public const float step = 0.02f;
		/// <summary>
		/// Every frame here lasts exactly step, 0.02 seconds, while Unity's deltaTime is the
		/// measured duration of the last frame.
		/// </summary>
		public static float deltaTime { get { return step; } }
		public static float fixedDeltaTime { get { return step; } }
		public static float time { get; internal set; }
	}

	public static class Application
	{
		static string dataPath;

		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.IndexOf(name)); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void Quit() { Engine.quit = true; Engine.Print("Quit"); }
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }

		// PERSISTENT_DATA_PATH, else a folder under the system's temp folder; a host may set another.
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			internal set { dataPath = value; PlayerPrefs.values = null; }
		}
	}

	// Kept in a plain file in persistentDataPath, one "key<TAB>type<TAB>value" a line.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
							values[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
				}
				return values;
			}
		}

		/// <summary>
		/// This rewrites the whole file on every SetInt or SetFloat; Unity keeps changes in memory
		/// and writes them on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Values[key] = value;
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + (p.Value is int i
				? "int\t" + i.ToString(CultureInfo.InvariantCulture) : "float\t" + ((float)p.Value).ToString("R", CultureInfo.InvariantCulture))));
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("Debug.Log: " + message); }
		public static void LogError(object message) { Engine.Print("Debug.LogError: " + message); }
	}
}
