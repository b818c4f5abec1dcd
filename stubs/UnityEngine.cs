// Stand-in for the Unity engine (UnityEngine): the objects, components and frame loop that the
// game's scripts call, in plain C#. Unity can't run here; EngineLoop does the part of its player
// loop that the scripts rely on, for the start (example/) and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		//NOTE: as in Unity, a destroyed object tests false
		public static implicit operator bool(Object obj) { return obj != null && !obj.destroyed; }

		//NOTE: removed at the end of the frame
		public static void Destroy(Object obj) { EngineLoop.destroyQueue.Add(obj); }

		public static void Destroy(Object obj, float t) { EngineLoop.after(t, () => Destroy(obj)); }

		//NOTE: clones the object with its components and children; a component gives the clone's matching component
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = (original as GameObject) ?? (original as Component).gameObject;
			GameObject clone = source.clone(null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			EngineLoop.sync(clone);
			if (original is GameObject)
				return clone as T;
			return clone.components[source.components.IndexOf(original as Component)] as T;
		}

		internal Object copy() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineLoop.objects.Add(this);
		}

		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			EngineLoop.sync(this);
		}

		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// The new component gets no Awake and no OnEnable until the next sync or Frame, unlike
		/// Unity, which calls them inside AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		//NOTE: active objects only, as Unity
		public static GameObject FindGameObjectWithTag(string tag) { return EngineLoop.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

		public static GameObject Find(string name) { return EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

		//NOTE: calls the method of that name on each behaviour of the object, public or not
		public void SendMessage(string methodName, object value = null)
		{
			// Behaviours on an inactive object are called too, unlike Unity, which sends no
			// messages to inactive objects.
			bool taken = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
				taken |= behaviour.call(methodName, value);
			if (!taken)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject clone(Transform parent)
		{
			GameObject copy = (GameObject)this.copy();
			copy.components = new List<Component>();
			foreach (Component component in components)
			{
				// MemberwiseClone copies the fields shallowly, so a field that points at the
				// original's child or list still points there, unlike Unity, which points
				// references inside the copied hierarchy at the new copies.
				Component c = (Component)component.copy();
				c.gameObject = copy;
				copy.components.Add(c);
				if (c is MonoBehaviour behaviour)
					behaviour.started = behaviour.enableSent = false;
			}
			copy.transform = (Transform)copy.components[0];
			copy.transform.children = new List<Transform>();
			copy.transform.parentTransform = null;
			copy.transform.SetParent(parent);
			EngineLoop.objects.Add(copy);
			foreach (Transform child in transform.children)
				child.gameObject.clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		internal Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentTransform; } }

		public Vector3 position
		{
			// The world position is the parent's position plus the local offset; the parent's
			// rotation and scale are ignored, unlike Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		//NOTE: keeps the world position, as Unity does by default
		public void SetParent(Transform parent)
		{
			Vector3 world = position;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			position = world;
			EngineLoop.sync(gameObject);
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; (this as MonoBehaviour)?.sync(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started, enableSent;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public void Invoke(string methodName, float time) { EngineLoop.after(time, () => { if (this) call(methodName); }); }

		//NOTE: OnEnable when the behaviour comes to be active and enabled, OnDisable when it stops
		internal void sync()
		{
			bool live = enabled && !destroyed && gameObject.activeInHierarchy;
			if (live == enableSent)
				return;
			enableSent = live;
			call(live ? "OnEnable" : "OnDisable");
		}

		internal bool call(string methodName, object value = null)
		{
			MethodInfo method;
			if (!methods.TryGetValue((GetType(), methodName), out method))
			{
				for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length < 2);
				methods[(GetType(), methodName)] = method;
			}
			if (method == null)
				return false;
			object[] args = null;
			if (method.GetParameters().Length == 1)
			{
				Type wanted = method.GetParameters()[0].ParameterType;
				// A value of another type is converted with Convert.ChangeType, so the string "1"
				// reaches a float parameter as 1; Unity's SendMessage does no such conversion.
				args = new[] { value == null || wanted.IsInstanceOfType(value) ? value : Convert.ChangeType(value, wanted, CultureInfo.InvariantCulture) };
			}
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}
	}

	//NOTE: the frame loop that Unity runs: the start and the tests call Frame, Run and Reset
	public static class EngineLoop
	{
		public const float frameTime = 0.02f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<(float at, Action call)> timers = new List<(float, Action)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		//NOTE: the active objects, for the start's show
		public static List<GameObject> scene { get { return objects.Where(o => o.activeInHierarchy).ToList(); } }

		internal static void after(float delay, Action call) { timers.Add((Time.time + delay, call)); }

		internal static void sync(GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
				behaviour.sync();
			foreach (Transform child in go.transform.children.ToList())
				sync(child.gameObject);
		}

		static IEnumerable<MonoBehaviour> liveBehaviours()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
		}

		public static void Frame()
		{
			// Each frame is a fixed 0.02 s, unlike Unity, where deltaTime is the measured frame
			// time.
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			foreach (GameObject go in objects.ToList())
				foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
					behaviour.sync();
			foreach (MonoBehaviour behaviour in liveBehaviours().Where(b => !b.started))
			{
				behaviour.started = true;
				behaviour.call("Start");
			}
			foreach (MonoBehaviour behaviour in liveBehaviours().Where(b => b.started))
				if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					behaviour.call("Update");
			foreach (var timer in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList())
			{
				timers.Remove(timer);
				timer.call();
			}
			// Triggers are checked after Update and the timers, unlike Unity, which runs 2D
			// physics and its trigger calls before Update.
			triggers();
			foreach (Object obj in destroyQueue.ToList())
				remove(obj);
			destroyQueue.Clear();
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / frameTime); i++)
				Frame();
		}

		//NOTE: OnTriggerEnter2D on both objects when two boxes begin to overlap and one is a trigger
		static void triggers()
		{
			List<Collider2D> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// No Rigidbody2D is needed, so two fixed boxes can trigger, unlike Unity,
					// where one of the pair must have one.
					if (!(a.isTrigger || b.isTrigger) || !a.overlaps(b.min, b.max))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
						behaviour.call("OnTriggerEnter2D", b);
					foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
						behaviour.call("OnTriggerEnter2D", a);
				}
			touching = now;
		}

		static void remove(Object obj)
		{
			obj.destroyed = true;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject go = (GameObject)obj;
			foreach (Transform child in go.transform.children.ToList())
				remove(child.gameObject);
			go.transform.parentTransform?.children.Remove(go.transform);
			foreach (Component c in go.components)
				c.destroyed = true;
			objects.Remove(go);
		}

		//NOTE: an empty scene, a new clock, empty prefs and fresh services, for each test
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			timers.Clear();
			touching.Clear();
			Time.time = 0;
			PlayerPrefs.reset();
			Social.reset();
			GoogleMobileAds.Api.RewardBasedVideoAd.reset();
			Firebase.Analytics.FirebaseAnalytics.events.Clear();
			UnityEngine.Purchasing.UnityPurchasing.storeApproves = false;
			Unity.Notifications.Android.AndroidNotificationCenter.sent.Clear();
			MobileNativeDialog.open = null;
			Application.platform = RuntimePlatform.Android;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

	public static class Application
	{
		//NOTE: the game's platform
		public static RuntimePlatform platform = RuntimePlatform.Android;

		//NOTE: no browser here: the address is logged
		public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 screen, unlike Unity, which gives the device's size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }

		//NOTE: one world unit a pixel, centred on the camera
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
		}
	}

	public static class PlayerPrefs
	{
		//NOTE: one file, so that values carry over between launches as on a phone
		public static string file = "PlayerPrefs.txt";
		static Dictionary<string, object> prefs;

		static Dictionary<string, object> values
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (string[] line in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
							prefs[line[0]] = line[1] == "int" ? (object)int.Parse(line[2]) : line[2];
				}
				return prefs;
			}
		}

		public static int GetInt(string key) { return values.TryGetValue(key, out object value) && value is int number ? number : 0; }

		public static string GetString(string key) { return values.TryGetValue(key, out object value) && value is string text ? text : ""; }

		public static void SetInt(string key, int value) { values[key] = value; }

		public static void SetString(string key, string value) { values[key] = value; }

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		/// <summary>
		/// Only this call writes the file, unlike Unity, which also saves on quit.
		/// </summary>
		public static void Save() { File.WriteAllLines(file, values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value)); }

		internal static void reset() { prefs = new Dictionary<string, object>(); }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;

		internal Vector2 min { get { return (Vector2)transform.position - size / 2; } }
		internal Vector2 max { get { return (Vector2)transform.position + size / 2; } }

		internal bool overlaps(Vector2 a, Vector2 b)
		{
			return Math.Min(a.x, b.x) <= max.x && min.x <= Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= max.y && min.y <= Math.Max(a.y, b.y);
		}
	}

	public static class Physics2D
	{
		//NOTE: the first box of an active object, on a layer in the mask, that the area overlaps
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			return EngineLoop.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
				.SelectMany(o => o.components.OfType<Collider2D>()).FirstOrDefault(c => c.enabled && c.overlaps(pointA, pointB));
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Only logs the name; no animation plays, unlike Unity's Animator.
		/// </summary>
		public void SetTrigger(string name) { Debug.Log("[Animator] " + gameObject.name + ": " + name); }
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		//NOTE: no speaker here: the sound is logged
		public void PlayOneShot(AudioClip clip) { Debug.Log("[Sound] " + clip.name); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
}
