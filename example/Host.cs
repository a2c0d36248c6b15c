// The host's console: starts the game at a scene and carries out typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	// Starts a run at build index 0 or the scene named, with PlayerPrefs and ghosts in dataPath
	// (null: PERSISTENT_DATA_PATH or the temp folder).
	public static void Start(string scene, string dataPath)
	{
		Engine.Reset(dataPath);
		Scenes.Register();
		int index = scene == null ? 0 : Engine.IndexOf(scene);
		if (index < 0)
			throw new ArgumentException("no scene " + scene);
		Engine.LoadLevel(index);
	}

	public static int Main(string[] args)
	{
		try
		{
			Start(args.Length > 0 ? args[0] : null, null);
		}
		catch (ArgumentException e)
		{
			Console.Error.WriteLine(e.Message);
			return 2;
		}
		string line;
		while (!Engine.Quitted && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (line.Trim() == "quit")
				break;
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		return 0;
	}

	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0])
		{
			case "frames": Frames(int.Parse(w[1], inv)); break;
			case "wait": Frames((int)Math.Round(float.Parse(w[1], inv) / Time.deltaTime)); break;
			case "click":
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, inv, out float x))
					Engine.Click(x, float.Parse(w[2], inv));
				else
				{
					GUIRecord r = Engine.LastGUI.Where(g => g.text.Replace('\n', ' ') == rest)
						.OrderBy(g => g.kind == "Button" && g.enabled ? 0 : 1).FirstOrDefault();
					if (r == null)
						throw new ArgumentException("nothing drawn with the label " + rest);
					Engine.Click(r.rect.center.x, r.rect.center.y);
				}
				// One frame takes the click, the next draws what it led to.
				Frames(2);
				break;
			case "key": Engine.Key(w[1]); break;
			case "release": Engine.Release(w[1]); break;
			case "axis": Engine.Axis(w[1], float.Parse(w[2], inv)); break;
			case "touch": Engine.Touch(float.Parse(w[1], inv), float.Parse(w[2], inv)); break;
			case "untouch": Engine.Untouch(); break;
			case "move":
			case "set":
			case "get":
				int n = Named(w);
				string path = string.Join(" ", w, 1, n - 1);
				if (w[0] == "move")
					Find(path).transform.position = new Vector3(float.Parse(w[n], inv), float.Parse(w[n + 1], inv), float.Parse(w[n + 2], inv));
				else if (w[0] == "set")
					Member(path, w[n], w[n + 1], string.Join(" ", w.Skip(n + 2)));
				else
					Console.WriteLine(Format(Member(path, w[n], w[n + 1], null)));
				break;
			case "screen": Engine.SetScreen(int.Parse(w[1], inv), int.Parse(w[2], inv)); break;
			case "gui":
				foreach (GUIRecord r in Engine.LastGUI)
					Console.WriteLine("  " + r.ToString().Replace("\n", "\\n"));
				break;
			case "objects":
				foreach (GameObject go in Engine.Objects)
					Console.WriteLine("  " + Path(go) + ": " + string.Join(", ", go.GetComponents<Component>().Select(c => c.GetType().Name)));
				break;
			case "prefs":
				foreach (var p in Engine.Prefs.OrderBy(p => p.Key))
					Console.WriteLine("  " + p.Key + " = " + Format(p.Value));
				break;
			default: throw new ArgumentException("unknown command " + w[0]);
		}
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.Quitted; i++)
			Engine.Frame();
	}

	static string Path(GameObject go) { return go.transform.parent ? Path(go.transform.parent.gameObject) + "/" + go.name : go.name; }

	// A name, or a path from a root such as a_player_Bike/Bike.
	public static GameObject Find(string path)
	{
		GameObject go = Lookup(path);
		if (!go)
			throw new ArgumentException("no object " + path);
		return go;
	}

	static GameObject Lookup(string path) { return Engine.Objects.FirstOrDefault(o => Path(o) == path) ?? GameObject.Find(path); }

	// OBJECT is the longest run of words after the command that names an object, such as Main Camera;
	// returns the index of the word after it.
	static int Named(string[] w)
	{
		for (int n = w.Length; n > 1; n--)
			if (Lookup(string.Join(" ", w, 1, n - 1)))
				return n;
		throw new ArgumentException("no object " + string.Join(" ", w.Skip(1)));
	}

	// Reads a field or property of a component, public or not, each dot a step into the value before
	// (material.color); with a value, writes the last step first.
	public static object Member(string path, string component, string member, string value)
	{
		object o = Find(path).GetComponents<Component>().FirstOrDefault(k => k.GetType().Name == component)
			?? throw new ArgumentException("no component " + component + " on " + path);
		string[] steps = member.Split('.');
		for (int i = 0; i < steps.Length; i++)
			o = Step(o, steps[i], i == steps.Length - 1 ? value : null);
		return o;
	}

	static object Step(object o, string member, string value)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			FieldInfo f = t.GetField(member, all);
			PropertyInfo p = f == null ? t.GetProperty(member, all) : null;
			if (f == null && p == null)
				continue;
			Type type = f != null ? f.FieldType : p.PropertyType;
			if (value != null)
			{
				object v = Parse(type, value);
				if (f != null) f.SetValue(o, v); else p.SetValue(o, v);
			}
			return f != null ? f.GetValue(o) : p.GetValue(o);
		}
		throw new ArgumentException("no member " + member + " on " + o.GetType().Name);
	}

	// A Vector3 is given as x,y,z and a rotation as Euler angles x,y,z.
	static object Parse(Type type, string value)
	{
		if (type == typeof(Vector3) || type == typeof(Quaternion))
		{
			float[] v = value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, inv)).ToArray();
			Vector3 e = new Vector3(v[0], v[1], v[2]);
			return type == typeof(Vector3) ? (object)e : Quaternion.Euler(e.x, e.y, e.z);
		}
		if (type.IsEnum)
			return Enum.Parse(type, value);
		return Convert.ChangeType(value, type, inv);
	}

	static string Format(object v)
	{
		if (v is float f)
			return f.ToString("0.###", inv);
		if (v is Array a)
			return "[" + string.Join(", ", a.Cast<object>().Select(Format)) + "]";
		return v == null ? "null" : v.ToString();
	}
}
