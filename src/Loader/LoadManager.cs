using UnityEngine;

namespace Loader
{
	/// <summary>
	/// Scene loads go through the loading scene: LoadLevelAsync remembers the scene left and opens the
	/// loading scene, whose LoadManager then loads the scene MainMenuStats.SceneToLoad names.
	/// </summary>
	public class LoadManager : MonoBehaviour
	{
		public const string LOADING_SCENE = "LoadingScene";
		public const string MAIN_MENU_SCENE = "MainMenu";
		public const string GAME_SCENE = "DefaultScene";

		/// <summary>
		/// The scene that was open before the last load.
		/// </summary>
		public static string lastScene = string.Empty;

		public static void LoadLevelAsync(string sceneName)
		{
			lastScene = Application.loadedLevelName;
			Application.LoadLevel(sceneName);
		}

		private void Start()
		{
			Application.LoadLevel(MainMenuStats.SceneToLoad == LoadingScene.Game ? GAME_SCENE : MAIN_MENU_SCENE);
		}
	}
}
