// Stand-in for the engine's (Unity's) scene manager. The host names the scenes of the build in
// buildList and builds each scene's objects when sceneLoaded says it is loaded. A load takes effect
// at the start of the next frame, as the engine's does.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static readonly List<string> buildList = new List<string> ();
		public static event Action<Scene> sceneLoaded;
		static Scene _active;
		static int _pending = -1;

		public static Scene GetActiveScene () => _active;

		public static void LoadScene (int sceneBuildIndex) => LoadScene (sceneBuildIndex >= 0 && sceneBuildIndex < buildList.Count ? buildList[sceneBuildIndex] : "#" + sceneBuildIndex);

		public static void LoadScene (string sceneName)
		{
			if (buildList.Contains (sceneName)) {
				_pending = buildList.IndexOf (sceneName);
			} else {
				Console.WriteLine ("Scene '" + sceneName + "' couldn't be loaded: it is not in the build");
			}
		}

		internal static void Apply ()
		{
			if (_pending < 0) {
				return;
			}
			Engine.objects.RemoveAll (g => {
				GameObject root = g;
				while (root.transform.parent != null) {
					root = root.transform.parent.gameObject;
				}
				g.destroyed = !root.keep;
				return g.destroyed;
			});
			_active = new Scene { name = buildList[_pending], buildIndex = _pending };
			_pending = -1;
			sceneLoaded?.Invoke (_active);
		}
	}
}
