using UnityEngine;

namespace Loader
{
	/// <summary>
	/// Scene loads go through the loading scene: LoadLevelAsync remembers the scene left and opens the
	/// loading scene, whose LoadManager then loads the scene MainMenuStats.SceneToLoad names and fills
	/// that scene's object pool before the scene's objects start.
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

		/// <summary>
		/// Set once this loader has asked for the next scene (the loading scene's own load is told
		/// to it too).
		/// </summary>
		private bool loading;

		/// <summary>
		/// Kept across the load: the pool is the loaded scene's, and its objects can only be made once
		/// that scene's ground and cameras exist.
		/// </summary>
		private void Start()
		{
			loading = true;
			DontDestroyOnLoad(gameObject);
			Application.LoadLevel(MainMenuStats.SceneToLoad == LoadingScene.Game ? GAME_SCENE : MAIN_MENU_SCENE);
		}

		/// <summary>
		/// The new scene has woken but not started: its pool (the game scene has one) is filled, then
		/// this loader goes.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			if (!loading)
			{
				return;
			}
			PlayObjectStorage storage = PlayObjectStorage.GetInstance();
			if (storage != null)
			{
				while (!storage.Initialize())
				{
				}
				storage.CompleteInitialization();
			}
			Destroy(gameObject);
		}
	}
}
