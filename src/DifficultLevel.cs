/// <summary>
/// A scene kept for a difficulty step. The survival generator now steps difficulty by switching
/// scene groups instead, so it keeps none (LevelGenerator.GetDifficultLevel returns null).
/// </summary>
public class DifficultLevel : SceneInfo
{
}
