// Stand-in for the Unity engine: frames, script calls, coroutines, scene loads, time, pads and the screen print (own code, not Unity's).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	// What the host (the example, the tests) calls to do Unity's part.
	public static class Engine
	{
		public const float FrameTime = 1f / 60;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<GameObject> destroys = new List<GameObject>();
		internal static double now, unscaledNow;
		internal static int? pendingLoad;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public int frame; }
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		// Called with the scene's index once it has loaded.
		public static event Action<int> Loaded;

		// Like Unity's build settings: the builder of each scene.
		public static void Register(int scene, Action build) { scenes[scene] = build; }

		// A fresh run: no objects, time 0, time scale 1, no pads pressed.
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); destroys.Clear(); routines.Clear();
			now = unscaledNow = 0;
			frame = 0;
			pendingLoad = null;
			Time.timeScale = 1;
			Application.loadedLevel = 0;
			Input.Clear();
			Physics2D.touching.Clear();
		}

		// Destroys every object not kept by DontDestroyOnLoad, then builds the scene.
		public static void Load(int scene)
		{
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(root);
			Application.loadedLevel = scene;
			scenes[scene]();
			Loaded?.Invoke(scene);
		}

		// Takes a built object out of the scene: a prefab, which nothing updates, shows or collides.
		public static GameObject Asset(GameObject prefab)
		{
			prefab.asset = true;
			Unlist(prefab);
			return prefab;
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Step();
		}

		public static void Step()
		{
			frame++;
			now += Time.deltaTime;
			unscaledNow += FrameTime;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (Live(b) && !b.started)
				{
					Wake(b);
					b.started = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per Step, before Update. Unity runs it on its own
			// fixed timestep, zero or several times per frame.
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "FixedUpdate");
			Physics2D.Step();
			foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b) && b.started) Call(b, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && now >= r.at) { routines.Remove(r); Resume(r); }
			}
			foreach (GameObject go in destroys.ToArray()) { Kill(go); go.transform.parent = null; }
			destroys.Clear();
			if (pendingLoad.HasValue)
			{
				int scene = pendingLoad.Value;
				pendingLoad = null;
				Load(scene);
			}
			Input.EndFrame();
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			Resume(new Routine { owner = owner, body = body });
		}

		static void Resume(Routine r)
		{
			if (!r.body.MoveNext()) return;
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.at = now + (wait == null ? 0 : wait.seconds);
			r.frame = frame;
			routines.Add(r);
		}

		static bool Live(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		// Script methods are found by reflection, whatever their access; what they throw is not caught.
		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo method;
			if (!methods.TryGetValue((b.GetType(), name), out method))
				methods[(b.GetType(), name)] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject below in Tree(child.gameObject)) yield return below;
		}

		static void Kill(GameObject root)
		{
			foreach (GameObject go in Tree(root)) go.destroyed = true;
			Unlist(root);
		}

		// Takes the object and its children out of the scene: nothing of theirs updates any more.
		static void Unlist(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				objects.Remove(go);
				behaviours.RemoveAll(b => b.go == go);
			}
		}

		// Copies the object with its children and components into the scene; references inside the
		// copied hierarchy point at the copies.
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			List<Component> made = new List<Component>();
			GameObject copy = Copy(original, null, copies, made);
			foreach (Component c in made)
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c), mapped;
						Object[] array = value as Object[];
						if (value != null && copies.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
						else if (array != null && array.Any(e => e != null && copies.ContainsKey(e)))
						{
							Object[] remapped = (Object[])array.Clone();
							for (int i = 0; i < remapped.Length; i++)
								if (remapped[i] != null && copies.TryGetValue(remapped[i], out mapped)) remapped[i] = (Object)mapped;
							f.SetValue(c, remapped);
						}
					}
				}
			}
			foreach (MonoBehaviour b in made.OfType<MonoBehaviour>()) if (b.gameObject.activeInHierarchy) Wake(b);
			return copy;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> copies, List<Component> made)
		{
			GameObject go = new GameObject(source.name) { active = source.active };
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localAngle = source.transform.localAngle;
			go.transform.localScale = source.transform.localScale;
			copies[source] = go;
			copies[source.transform] = go.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component copy = c.CopyTo(go);
				go.components.Add(copy);
				if (copy is MonoBehaviour) behaviours.Add((MonoBehaviour)copy);
				copies[c] = copy;
				made.Add(copy);
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, copies, made);
			return go;
		}

		// The screen: the active objects of the scene, a line each, with what a player would see of
		// them, where a camera or an object with a collider is; a word narrows it to the paths that
		// hold it.
		public static string Show(string word = null)
		{
			StringBuilder screen = new StringBuilder();
			foreach (GameObject root in objects.Where(o => o.transform.parent == null)) Print(root, "", word, screen);
			return screen.ToString();
		}

		static void Print(GameObject go, string path, string word, StringBuilder screen)
		{
			if (!go.activeSelf) return;
			path += go.name;
			if (word == null || path.Contains(word))
			{
				screen.Append(path);
				foreach (Component c in go.components) screen.Append(Describe(c));
				screen.AppendLine();
			}
			foreach (Transform child in go.transform.children) Print(child.gameObject, path + "/", word, screen);
		}

		static string Describe(Component c)
		{
			if (c is UI.Text) return "  text \"" + ((UI.Text)c).text + "\" alpha " + F(((UI.Text)c).color.a);
			if (c is UI.Image) return "  image " + N(((UI.Image)c).sprite) + " colour " + C(((UI.Image)c).color);
			if (c is UI.RawImage) return "  raw image colour " + C(((UI.RawImage)c).color);
			Renderer renderer = c as Renderer;
			if (renderer != null)
			{
				SpriteRenderer sprite = c as SpriteRenderer;
				return (sprite != null ? "  sprite " + N(sprite.sprite) : "  colour " + C(renderer.material.color)) + (renderer.enabled ? "" : " hidden");
			}
			Camera cam = c as Camera;
			if (cam != null)
				return "  camera rect (" + F(cam.rect.x) + ", " + F(cam.rect.y) + ", " + F(cam.rect.width) + ", " + F(cam.rect.height) + ") size " + F(cam.orthographicSize) + (cam.enabled ? " on" : " off") + At(c);
			if (c is Collider2D) return At(c) + " scale " + F(c.transform.localScale.x);
			AudioSource source = c as AudioSource;
			if (source != null && source.isPlaying) return "  playing " + source.clip.name + " at " + F(source.volume);
			return "";
		}

		static string At(Component c) { return "  at (" + F(c.transform.position.x) + ", " + F(c.transform.position.y) + ")"; }
		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
		static string N(Object o) { return o == null ? "none" : o.name; }
		static string C(Color c) { return "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ", " + F(c.a) + ")"; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A fixed 60 frames a second, scaled by timeScale.
	public static class Time
	{
		public static float timeScale = 1;

		/// <summary>
		/// Always one sixtieth of a second times timeScale, unlike Unity, which measures each
		/// frame's real length.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// Takes effect at the end of the frame.
		public static void LoadLevel(int index) { Engine.pendingLoad = index; }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720, unlike Unity, which reports the actual window or display size.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error, where Unity writes to its console and log.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }

		/// <summary>
		/// Draws nothing, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	// The pads; the host sets them, edges last one frame.
	public static class Input
	{
		static readonly HashSet<string> s_Held = new HashSet<string>(), s_Down = new HashSet<string>(), s_Up = new HashSet<string>();
		static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		public static bool GetButtonDown(string name) { return s_Down.Contains(name); }
		public static bool GetButtonUp(string name) { return s_Up.Contains(name); }

		public static float GetAxis(string name)
		{
			float value;
			return s_Axes.TryGetValue(name, out value) ? value : 0;
		}

		/// <summary>
		/// Returns the value the host set, unsmoothed, exactly as GetAxis does here. In Unity,
		/// GetAxis can be smoothed by the input settings, and only GetAxisRaw skips that.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		public static void SetButton(string name, bool pressed)
		{
			if (pressed && s_Held.Add(name)) s_Down.Add(name);
			if (!pressed && s_Held.Remove(name)) s_Up.Add(name);
		}

		public static void SetAxis(string name, float value) { s_Axes[name] = value; }

		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }

		internal static void Clear() { s_Held.Clear(); s_Axes.Clear(); EndFrame(); }
	}
}
