using UnityEngine;

namespace PriveLio
{
	// a scene or popup of the game: the one opened last is current
	public class Scene : MonoBehaviour
	{
		private static Scene currentScene;
		private static Scene currentPopup;

		public static Scene CurrentScene () { return currentScene; }

		public static Scene CurrentPopup () { return currentPopup; }

		public void Open (bool popup)
		{
			if (popup) {
				currentPopup = this;
			} else {
				currentScene = this;
			}
		}

		public void Close ()
		{
			if (currentPopup == this) {
				currentPopup = null;
			}
			if (currentScene == this) {
				currentScene = null;
			}
		}
	}
}
