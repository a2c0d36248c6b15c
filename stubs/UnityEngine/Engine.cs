// Stands in for the Unity engine's player loop, scene loading and physics events; it is not the
// engine. This is the small API a host uses: register scenes in build order, load one, run frames,
// queue clicks, keys, axes and touches, set the screen, and read the GUI record and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static int pendingLoad = -1;
		static bool anyLoaded;
		internal static bool quit;

		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> log = new List<string>();
		public static List<GUIRecord> LastGUI { get; private set; } = new List<GUIRecord>();
		public static bool Quitted { get { return quit; } }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o); } }
		public static IEnumerable<KeyValuePair<string, object>> Prefs { get { return PlayerPrefs.Values; } }

		// Ends every scene object and all input, and starts a new run with the prefs of dataPath.
		public static void Reset(string dataPath)
		{
			scenes.Clear();
			objects.Clear();
			pendingAwake.Clear();
			destroys.Clear();
			touching.Clear();
			log.Clear();
			LastGUI = new List<GUIRecord>();
			pendingLoad = -1;
			anyLoaded = quit = false;
			Time.time = 0;
			Input.keys.Clear();
			Input.axes.Clear();
			Input.touchList.Clear();
			Input.keyPressed = Input.mousePressed = false;
			GUI.click = null;
			Application.persistentDataPath = dataPath;
		}

		public static void RegisterScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static int IndexOf(string name) { return scenes.FindIndex(s => s.Key == name); }

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void Click(float x, float y) { GUI.click = new Vector2(x, y); }
		public static void Key(string name) { Input.keyPressed |= Input.keys.Add(name.ToLowerInvariant()); }
		public static void Release(string name) { Input.keys.Remove(name.ToLowerInvariant()); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Touch(float x, float y) { Input.touchList.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began }); }
		public static void Untouch() { Input.touchList.Clear(); }

		internal static void Print(string line)
		{
			log.Add(line);
			if (Output != null)
				Output(line);
		}

		internal static void AddToScene(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c.gameObject.inScene)
				pendingAwake.Add(c);
		}

		// Keeps an object and its children out of the scene, to be copied by Instantiate.
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
			{
				t.gameObject.inScene = false;
				objects.Remove(t.gameObject);
				pendingAwake.RemoveAll(c => c.gameObject == t.gameObject);
			}
			return go;
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (MonoBehaviour b in batch.OfType<MonoBehaviour>())
					if (b && !b.awoken)
					{
						b.awoken = true;
						b.Call("Awake");
					}
			}
		}

		static MonoBehaviour[] Behaviours() { return Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray(); }

		// Runs a message on each started, enabled behaviour in the scene.
		static void Pass(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.enabled && b.started)
					b.Call(message);
		}

		// Loads a scene at once; a host uses this to start, the game's scripts use Application.LoadLevel.
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.parent && !go.keepOnLoad)
					DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Print("Loaded scene " + index + " " + scenes[index].Key);
			scenes[index].Value();
			FlushAwake();
			if (anyLoaded)
				foreach (MonoBehaviour b in Behaviours())
					if (b)
						b.Call("OnLevelWasLoaded", index);
			anyLoaded = true;
		}

		public static void LoadLevel(string name) { LoadLevel(IndexOf(name)); }

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count)
				Debug.LogError("Level couldn't be loaded because it is not in the build settings.");
			else
				pendingLoad = index;
		}

		// One frame of the player loop.
		public static void Frame()
		{
			FlushAwake();
			Input.mousePressed = GUI.click != null;
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.enabled && !b.started)
				{
					b.started = true;
					b.Call("Start");
				}
			// FixedUpdate runs exactly once a frame here, ahead of Update; Unity runs it as many
			// times as fixed steps fit in the frame, which can be none or several.
			Pass("FixedUpdate");
			// Only OnTriggerEnter and OnCollisionEnter are ever sent; Unity also sends the Stay
			// and Exit messages, which this stub never sends.
			PhysicsEvents();
			Pass("Update");
			Pass("LateUpdate");
			foreach (Camera cam in Objects.Select(o => o.camera).Where(c => c && c.enabled).ToArray())
				cam.gameObject.Send("OnPreCull", null);

			GUI.pass = new List<GUIRecord>();
			// Each behaviour's OnGUI runs once a frame here; Unity calls it several times a frame,
			// once for layout and once for each event.
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.enabled && b.started && MonoBehaviour.Find(b.GetType(), "OnGUI") != null)
				{
					GUI.Reset();
					b.Call("OnGUI");
				}
			LastGUI = GUI.pass;
			GUI.click = null;
			Input.keyPressed = Input.mousePressed = false;
			for (int i = 0; i < Input.touchList.Count; i++)
				Input.touchList[i] = new Touch { position = Input.touchList[i].position, phase = TouchPhase.Stationary };

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			Time.time += Time.step;
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				LoadLevel(index);
			}
		}

		// Each collider is a box at its object's position; WheelColliders take no part in events or rays.
		internal static Collider[] Boxes() { return Objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c && !(c is WheelCollider)).ToArray(); }

		// A pair of boxes that starts to overlap, with a rigidbody on either side, sends trigger or
		// collision events.
		static void PhysicsEvents()
		{
			Collider[] all = Boxes();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || ra == rb || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.Send("OnTriggerEnter", b);
						b.gameObject.Send("OnTriggerEnter", a);
					}
					else
					{
						a.gameObject.Send("OnCollisionEnter", Hit(a, b, rb));
						b.gameObject.Send("OnCollisionEnter", Hit(b, a, ra));
					}
				}
			touching = now;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
			return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
		}

		static Collision Hit(Collider receiver, Collider other, Rigidbody otherBody)
		{
			Vector3 p = receiver.transform.position, q = other.transform.position;
			return new Collision
			{
				rigidbody = otherBody,
				contacts = new[] { new ContactPoint { point = (p + q) * 0.5f, normal = (q - p).normalized } }
			};
		}

		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				if (go.transform.parent)
					go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
				c.gameObject.components.Remove(c);
			obj.destroyed = true;
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}

		// Copies the object with its children and components into the scene; references inside the
		// copy point to the copy. Awake runs on the copy at once.
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Copy(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
							f.SetValue(c, mapped);
			FlushAwake();
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { layer = source.layer };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = go;
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
				copy.Copied();
				go.components.Add(copy);
				Added(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform t = Copy(child.gameObject, map).transform;
				Vector3 local = t.localPosition;
				Quaternion localRot = t.localRotation;
				t.parent = go.transform;
				t.localPosition = local;
				t.localRotation = localRot;
			}
			return go;
		}
	}
}
