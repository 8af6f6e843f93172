// A stand-in for the Unity engine, which is not on these machines and is not rebuilt here: only
// the members that the game's scripts call, plus the engine's frame loop (Awake, Start, Update,
// coroutines and InvokeRepeating on a game clock). It draws nothing; play/ prints the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// 1/64 s is exact in binary floats, so 0.5 s and 2 s land on frames with no drift.
		public const float frame = 1f / 64;
		public static float time;
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static List<Timer> timers = new List<Timer> ();

		internal class Timer
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public float at, rate;
		}

		public static void Reset ()
		{
			behaviours.Clear ();
			timers.Clear ();
			PlayerPrefs.values.Clear ();
			time = 0;
		}

		internal static void Add (MonoBehaviour behaviour)
		{
			behaviours.Add (behaviour);
			Call (behaviour, "Awake");
		}

		// One frame: Start before a behaviour's first Update, then Update, then the coroutines and
		// invokes that are due.
		public static void Step ()
		{
			time += frame;
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (!b.started) {
					b.started = true;
					Call (b, "Start");
				}
				Call (b, "Update");
			}
			foreach (Timer t in timers.ToArray ()) {
				if (t.at > time || !timers.Contains (t))
					continue;
				if (t.routine == null) {
					t.at += t.rate;
					Call (t.owner, t.method);
				} else {
					timers.Remove (t);
					Run (t.owner, t.routine);
				}
			}
		}

		internal static void Run (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext ())
				timers.Add (new Timer { owner = owner, routine = routine, at = time + ((WaitForSeconds)routine.Current).seconds });
		}

		static void Call (MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke (b, null);
		}
	}

	public class GameObject
	{
		public bool activeSelf = true;

		public GameObject gameObject { get { return this; } }

		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public T AddComponent<T> () where T : MonoBehaviour, new ()
		{
			T component = new T { gameObject = this };
			Engine.Add (component);
			return component;
		}
	}

	public class MonoBehaviour
	{
		public GameObject gameObject;
		internal bool started;

		public void StartCoroutine (IEnumerator routine)
		{
			Engine.Run (this, routine);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.timers.Add (new Engine.Timer { owner = this, method = methodName, at = Engine.time + time, rate = repeatRate });
		}

		public void CancelInvoke ()
		{
			Engine.timers.RemoveAll (t => t.owner == this && t.routine == null);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public void Normalize ()
		{
			float length = (float)Math.Sqrt (x * x + y * y);
			if (length > 0) {
				x /= length;
				y /= length;
			}
		}
	}

	// The host sets the pointer and the button for one frame.
	public static class Input
	{
		public static Vector2 mousePosition;
		public static bool buttonDown;
		public static bool buttonUp;

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && buttonDown;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return button == 0 && buttonUp;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int> ();

		public static int GetInt (string key)
		{
			return values.GetValueOrDefault (key);
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}
	}

	public static class Application
	{
		public static string persistentDataPath = "";

		// There is no store or browser here: the address is printed.
		public static void OpenURL (string url)
		{
			Console.WriteLine ("OpenURL " + url);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text
	{
		public string text = "";
		public int fontSize;
	}
}
