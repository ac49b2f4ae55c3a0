// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): no scene is loaded; the scene
// asked for is recorded and logged.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The scene the last LoadScene asked for (null before any).</summary>
		public static string requestedScene { get; private set; }

		public static void LoadScene(string sceneName)
		{
			requestedScene = sceneName;
			Debug.Log("[scene] load " + sceneName);
		}
	}
}
