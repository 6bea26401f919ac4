/// <summary>
/// A background layer that StadionBackground moves along with the camera: dx is how far the camera
/// moved this frame and px the x behind which pieces are recycled to the other end.
/// </summary>
public interface IBackgroundLayer
{
	void UpdateLayer(float dx, float px);
}
