// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager and Scene: there are no scene files,
// loading a scene only changes the active scene's name (kept in Host.SceneName).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Host.SceneName }; }
		public static void LoadScene(string sceneName) { Host.SceneName = sceneName; }
	}
}
