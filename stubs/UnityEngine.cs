// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, and Engine, the frame loop that does the engine's part. Nothing is drawn; AudioSource.Play
// prints "sound <name>".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class HideInInspector : Attribute {}
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header){} }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max){} }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip){} }
	public class CreateAssetMenu : Attribute {}

	public struct Vector2 { public float x, y; public Vector2(float x, float y){ this.x = x; this.y = y; } }
	public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; } }

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
		public static float SmoothStep(float from, float to, float t){
			t = Math.Clamp(t, 0f, 1f);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}
	}

	public static class Random {
		internal static System.Random seeded;
		public static int Range(int min, int max) => seeded.Next(min, max);
		public static float Range(float min, float max) => min + (float)seeded.NextDouble() * (max - min);
	}

	/// <summary>
	/// deltaTime stays 0.02 on every frame here, unlike Unity, where it is the measured frame time.
	/// </summary>
	public static class Time { public static float time, deltaTime = 0.02f, fixedDeltaTime = 0.02f; }
	public static class Screen { public static int width = 1080, height = 1920; }
	public enum RuntimePlatform { Android, WebGLPlayer }
	public static class Application { public static RuntimePlatform platform; }
	public enum TouchPhase { Began }
	public enum KeyCode { LeftArrow, RightArrow }
	public struct Touch { public TouchPhase phase; public Vector2 position; }

	// What is pressed holds for one frame: Engine.frame clears it.
	public static class Input {
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly List<KeyCode> keys = new List<KeyCode>();
		public static readonly List<int> buttons = new List<int>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int i) => touches[i];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
	}

	public class Object {
		internal bool destroyed;
		public static implicit operator bool(Object o) => o != null && !o.destroyed;

		public static GameObject Instantiate(GameObject original){
			var copy = original.copy();
			Engine.wake(copy);
			return copy;
		}

		// Takes effect at the end of the frame.
		public static void Destroy(GameObject obj){ Engine.destroying.Add(obj); }
	}

	public class ScriptableObject : Object {}

	public class GameObject : Object {
		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name){
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add(this);
		}

		public void SetActive(bool value){
			activeSelf = value;
			Engine.wake(this);
		}

		public T AddComponent<T>() where T : Component, new(){
			// Awake waits for the next wake or frame in this stub, unlike Unity, which calls Awake
			// inside AddComponent on an active object.
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		internal GameObject copy(){
			var g = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			foreach(var c in components){
				var k = c.clone();
				k.gameObject = g;
				g.components.Add(k);
			}
			g.transform.position = transform.position;
			g.transform.localScale = transform.localScale;
			foreach(var child in transform.children)
				child.gameObject.copy().transform.parent = g.transform;
			return g;
		}
	}

	public class Component : Object {
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component clone(){
			var k = (Component)MemberwiseClone();
			k.awake = k.started = false;
			return k;
		}
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { public void StartCoroutine(IEnumerator routine){ Engine.step(routine); } }
	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds){ this.seconds = seconds; } }

	// Positions are world positions: a child doesn't follow its parent.
	public class Transform : Component {
		public Vector3 position, localScale = new Vector3(1f, 1f, 1f);
		internal readonly List<Transform> children = new List<Transform>();
		Transform above;

		public Transform parent {
			get { return above; }
			set {
				above?.children.Remove(this);
				above = value;
				value?.children.Add(this);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		/// <summary>
		/// Only a direct child with that exact name is found here; Unity's Find also follows paths
		/// such as "a/b".
		/// </summary>
		public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
	}

	public class Camera : Behaviour { public float orthographicSize = 5f; }
	public class Renderer : Component { public bool enabled = true; }
	public class SpriteRenderer : Renderer {}
	/// <summary>
	/// Play does nothing here, while Unity's starts emitting particles.
	/// </summary>
	public class ParticleSystem : Component { public void Play(){} }

	// Records what was asked. A state in events sends its method to the object, as the clip's
	// animation event would.
	public class Animator : Behaviour {
		public string state, trigger;
		public Dictionary<string, string> events = new Dictionary<string, string>();

		/// <summary>
		/// The event fires at once here, whereas Unity runs it when the clip reaches the event's
		/// time.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime){
			state = stateName;
			if(events.TryGetValue(stateName, out var method))
				Engine.send(gameObject, method);
		}

		public void SetTrigger(string name){ trigger = name; }
	}

	public class AudioSource : Behaviour { public void Play(){ Console.WriteLine("sound " + gameObject.name); } }
	public static class AudioListener { public static float volume = 1f; }
	public class Rigidbody2D : Component {}
	public class Collider2D : Behaviour { public Vector2 size = new Vector2(1f, 1f); }
	public class CircleCollider2D : Collider2D {}

	// The engine's part: the scene and its frame loop.
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		static readonly List<(IEnumerator routine, float at)> waiting = new List<(IEnumerator, float)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		public static void clear(){
			scene.Clear();
			destroying.Clear();
			waiting.Clear();
			touching.Clear();
			Time.time = 0f;
			Random.seeded = new System.Random(1);
			Application.platform = RuntimePlatform.Android;
			AudioListener.volume = 1f;
		}

		// Keeps an object and its children out of the scene: only its copies join it.
		public static void prefab(GameObject obj){
			scene.Remove(obj);
			foreach(var child in obj.transform.children)
				prefab(child.gameObject);
		}

		public static void frame(){
			// wake recurses into children, so the roots reach every object
			foreach(var g in scene.Where(g => g.transform.parent == null).ToList())
				wake(g);
			foreach(var c in behaviours().Where(c => !c.started)){
				c.started = true;
				call(c, "Start");
			}
			foreach(var c in behaviours())
				call(c, "FixedUpdate");
			contacts();
			foreach(var c in behaviours())
				call(c, "Update");
			// A coroutine started during this frame's Update and yielding anything but
			// WaitForSeconds is resumed in the same frame here, while Unity resumes it on the next
			// frame.
			foreach(var w in waiting.Where(w => w.at <= Time.time).ToList()){
				waiting.Remove(w);
				step(w.routine);
			}
			foreach(var g in destroying)
				destroy(g);
			destroying.Clear();
			Time.time += Time.deltaTime;
			Input.touches.Clear();
			Input.keys.Clear();
			Input.buttons.Clear();
		}

		static bool active(GameObject g){
			for(var t = g.transform; t != null; t = t.parent)
				if(!t.gameObject.activeSelf)
					return false;
			return true;
		}

		/// <summary>
		/// Behaviours with enabled false still get Start, FixedUpdate and Update here; Unity skips
		/// disabled ones.
		/// </summary>
		static List<MonoBehaviour> behaviours() => scene.Where(active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		internal static void wake(GameObject g){
			if(!active(g))
				return;
			foreach(var c in g.components.Where(c => !c.awake).ToList()){
				c.awake = true;
				call(c, "Awake");
			}
			foreach(var child in g.transform.children.ToList())
				wake(child.gameObject);
		}

		internal static void step(IEnumerator routine){
			if(routine.MoveNext())
				waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
		}

		static void destroy(GameObject g){
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			scene.Remove(g);
			foreach(var child in g.transform.children.ToList())
				destroy(child.gameObject);
			g.transform.parent = null;
		}

		// OnTriggerEnter2D when two colliders begin to overlap: to each one's object and to the
		// object above it that holds a Rigidbody2D.
		static void contacts(){
			// Every collider is an axis-aligned box of its size, circles included, and pairs meet
			// without a Rigidbody2D or trigger flag, unlike Unity's physics.
			var colliders = scene.Where(active).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for(var i = 0; i < colliders.Count; i++){
				for(var j = i + 1; j < colliders.Count; j++){
					Collider2D a = colliders[i], b = colliders[j];
					Vector3 p = a.transform.position, q = b.transform.position;
					if(Math.Abs(p.x - q.x) * 2f < a.size.x + b.size.x && Math.Abs(p.y - q.y) * 2f < a.size.y + b.size.y)
						now.Add((a, b));
				}
			}
			foreach(var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList()){
				enter(a, b);
				enter(b, a);
			}
			touching = now;
		}

		static void enter(Collider2D self, Collider2D other){
			send(self.gameObject, "OnTriggerEnter2D", other);
			var body = self.transform.parent;
			while(body != null && !body.GetComponent<Rigidbody2D>())
				body = body.parent;
			if(body != null)
				send(body.gameObject, "OnTriggerEnter2D", other);
		}

		internal static void send(GameObject g, string message, params object[] args){
			foreach(var c in g.components.OfType<MonoBehaviour>().ToList())
				call(c, message, args);
		}

		static void call(Component c, string message, params object[] args){
			var method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(c, args);
		}
	}
}

namespace UnityEngine.Events {
	public class UnityEvent {
		Action calls;
		public void AddListener(Action call){ calls += call; }
		public void Invoke(){ calls?.Invoke(); }
	}

	public class UnityEvent<T> {
		Action<T> calls;
		public void AddListener(Action<T> call){ calls += call; }
		public void Invoke(T arg){ calls?.Invoke(arg); }
	}
}
