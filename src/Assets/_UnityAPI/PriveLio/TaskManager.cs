using System;
using System.Collections;
using UnityEngine;

namespace PriveLio
{
	public class TaskManager : MonoBehaviour
	{
		private static TaskManager instance;

		private static TaskManager Instance {
			get {
				if (instance == null) {
					instance = new GameObject ("TaskManager").AddComponent<TaskManager> ();
				}
				return instance;
			}
		}

		public static void DoNextFrame (Action action, int frames)
		{
			Instance.StartCoroutine (AfterFrames (action, frames));
		}

		public static void DoSecondsAfter (Action action, float seconds)
		{
			Instance.StartCoroutine (AfterSeconds (action, Time.time + seconds));
		}

		private static IEnumerator AfterFrames (Action action, int frames)
		{
			for (int i = 0; i < frames; ++i) {
				yield return null;
			}
			action ();
		}

		private static IEnumerator AfterSeconds (Action action, float time)
		{
			do {
				yield return null;
			} while (Time.time < time);
			action ();
		}
	}
}
