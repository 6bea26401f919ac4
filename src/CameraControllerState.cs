/// <summary>
/// How CameraControllerNew takes what the camera sticker asks for: Lerp eases the camera to it,
/// NoLerp puts the camera there at once (the sticker does its own smoothing).
/// </summary>
public enum CameraControllerState
{
	Lerp,
	NoLerp
}
