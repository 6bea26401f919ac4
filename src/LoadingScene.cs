/// <summary>
/// The scenes the loading scene can load next.
/// </summary>
public enum LoadingScene
{
	MainMenu,
	Game
}
