// Stand-in for the game engine (UnityEngine): Application, scene loads by name through the layouts registered with Engine.
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(string name) => Engine.Load(name, false);
		public static void LoadLevelAdditive(string name) => Engine.Load(name, true);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.LoadLater(name, false);
		public static AsyncOperation LoadLevelAdditiveAsync(string name) => Engine.LoadLater(name, true);

		public static void Quit() => Debug.Log("Application.Quit");
	}
}
