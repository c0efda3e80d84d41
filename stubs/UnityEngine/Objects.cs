// Stand-in for the engine's object model (not the engine): objects, components, behaviours and the
// frame loop that the host program drives. It runs the game's scripts and nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static void Destroy(Object o)
		{
			GameObject go = o as GameObject;
			// Destruction happens at once here, and a destroyed component stays in its object's
			// list, so GetComponent keeps returning it; Unity delays destruction to the end of the
			// frame and then removes the component.
			if (go == null) { o.destroyed = true; return; }
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			Engine.objects.Remove(go);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Component c = o as Component;
			((GameObject)(c != null ? c.gameObject : o)).kept = true;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;
		// An inactive object runs nothing; once active it gets Awake and Start in the next frame.
		public bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// Awake and Start wait for the next Engine.Frame here, whereas Unity calls Awake while
		/// AddComponent runs on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			// As the engine's serializer does: public fields of serializable classes are never null.
			foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (f.GetValue(c) == null && t.IsClass && t.IsSerializable && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					f.SetValue(c, Activator.CreateInstance(t));
				}
			}
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T) return (T)c;
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				// A message that no behaviour has a method for is dropped silently here, while
				// Unity's default SendMessage logs an error for it.
				if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		private Vector3 euler;

		public Vector3 eulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Normal(value.x), Normal(value.y), Normal(value.z)); }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(euler.x, euler.y, euler.z); }
			set { eulerAngles = value.eulerAngles; }
		}

		private static float Normal(float angle)
		{
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal bool done;
		internal int frame;
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine, frame = Engine.frameCount };
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public static void print(object message)
		{
			Engine.Report("print " + message);
		}
	}

	// The frame loop the host drives: levels, the engine's callbacks in their order, coroutines.
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static int frameCount;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<string> levelNames = new List<string>();
		internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string pendingLevel;

		// What the stand-in reports (sounds, links, external calls, level loads, script errors).
		public static Action<string> Reporter = Console.WriteLine;

		public static void Report(string line)
		{
			if (Reporter != null) Reporter(line);
		}

		public static void RegisterLevel(string name, Action build)
		{
			levelNames.Add(name);
			levels[name] = build;
		}

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in objects) if (go.name == name) return go;
			return null;
		}

		public static void Frame()
		{
			frameCount++;
			// Time advances by a fixed 0.02 seconds each frame here, whatever the real elapsed
			// time, whereas Unity measures deltaTime.
			Time.time += FrameTime;
			Time.deltaTime = FrameTime;
			foreach (MonoBehaviour b in Behaviours()) if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			foreach (MonoBehaviour b in Behaviours()) if (!b.started) { b.started = true; Call(b, "Start", null); }
			foreach (GameObject go in objects) if (go.active && go.rigidbody != null) go.rigidbody.PhysicsStep();
			foreach (MonoBehaviour b in Behaviours()) Call(b, "Update", null);
			foreach (Coroutine co in coroutines.ToArray()) if (Ready(co)) Step(co);
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour b in Behaviours()) Call(b, "LateUpdate", null);
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnGUI", null);
			GUI.EndFrame();
			Input.EndFrame();
			if (pendingLevel != null) Load(pendingLevel);
		}

		// Removes every object not kept by DontDestroyOnLoad and builds the level.
		public static void Load(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray()) if (!go.kept) Object.Destroy(go);
			Application.loadedLevelName = name;
			Application.loadedLevel = levelNames.IndexOf(name);
			Report("level " + name);
			levels[name]();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit", null);
		}

		private static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.active) continue;
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			}
			return list;
		}

		internal static void Call(MonoBehaviour b, string methodName, object value)
		{
			if (b.destroyed) return;
			MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (m == null) return;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Report("exception in " + b.GetType().Name + "." + methodName + ": " + e.InnerException.Message);
			}
		}

		private static bool Ready(Coroutine co)
		{
			if (co.done || co.owner.destroyed) { co.done = true; return false; }
			// A coroutine whose object is inactive is paused here and resumes once the object is
			// active again; Unity stops such coroutines when the object is deactivated.
			if (!co.owner.gameObject.active || co.frame == frameCount) return false;
			if (co.wait is WaitForSeconds) return Time.time >= co.resumeAt - 0.0001f;
			return true;
		}

		internal static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				co.done = true;
				Report("exception in " + co.owner.GetType().Name + " coroutine: " + e.Message);
				return;
			}
			co.wait = co.routine.Current;
			co.frame = frameCount;
			if (co.wait is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)co.wait).seconds;
		}
	}
}
