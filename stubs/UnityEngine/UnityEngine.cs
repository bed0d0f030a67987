// Stand-in for the Unity engine: the members the scripts call, and a player loop that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class Time
	{
		public static float time;
		public static float realtimeSinceStartup;
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static float dpi = 420f;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class Random
	{
		private static System.Random random = new System.Random ();

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("Warning: " + message);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> prefs = new Dictionary<string, string> ();

		public static bool HasKey (string key) { return prefs.ContainsKey (key); }
		public static string GetString (string key) { return prefs.GetValueOrDefault (key, string.Empty); }
		public static void SetString (string key, string value) { prefs [key] = value; }
		public static void Save () { }
		public static void DeleteAll () { prefs.Clear (); }
	}

	public class WWW
	{
		private static HttpClient client = new HttpClient ();
		private Task download;
		public string error;
		public string text;

		public WWW (string url)
		{
			download = Download (url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		private async Task Download (string url)
		{
			try {
				HttpResponseMessage response = await client.GetAsync (url);
				text = await response.Content.ReadAsStringAsync ();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception exception) {
				error = exception.Message;
			}
		}
	}

	public class GameObject
	{
		public GameObject (string name)
		{
		}

		public T AddComponent<T> () where T : MonoBehaviour, new ()
		{
			T behaviour = new T ();
			PlayerLoop.Add (behaviour);
			return behaviour;
		}
	}

	public class MonoBehaviour
	{
		public void StartCoroutine (IEnumerator routine)
		{
			PlayerLoop.Start (routine);
		}

		public void SendMessage (string methodName, SendMessageOptions options)
		{
			if (!PlayerLoop.Call (this, methodName) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogWarning ("SendMessage " + methodName + " has no receiver!");
			}
		}
	}

	// What Unity does to scripts: Awake when added, Start before the first Update, then frames and pauses.
	public static class PlayerLoop
	{
		private static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		private static List<MonoBehaviour> starting = new List<MonoBehaviour> ();
		private static List<IEnumerator> routines = new List<IEnumerator> ();

		internal static void Add (MonoBehaviour behaviour)
		{
			behaviours.Add (behaviour);
			starting.Add (behaviour);
			Call (behaviour, "Awake");
		}

		internal static void Start (IEnumerator routine)
		{
			if (routine.MoveNext ()) {
				routines.Add (routine);
			}
		}

		internal static bool Call (MonoBehaviour behaviour, string methodName, params object[] args)
		{
			MethodInfo method = behaviour.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) {
				return false;
			}
			method.Invoke (behaviour, args);
			return true;
		}

		public static void Frame (float deltaTime)
		{
			Time.time += deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			IEnumerator[] due = routines.ToArray ();
			MonoBehaviour[] started = starting.ToArray ();
			starting.Clear ();
			foreach (MonoBehaviour behaviour in started) {
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
				Call (behaviour, "Update");
			}
			foreach (IEnumerator routine in due) {
				WWW www = routine.Current as WWW;
				if ((www == null || www.isDone) && !routine.MoveNext ()) {
					routines.Remove (routine);
				}
			}
		}

		public static void Pause (bool pause)
		{
			foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
				Call (behaviour, "OnApplicationPause", pause);
			}
		}

		// A new scene: every behaviour and coroutine goes.
		public static void Clear ()
		{
			behaviours.Clear ();
			starting.Clear ();
			routines.Clear ();
		}
	}
}
