using UnityEngine;

/// <summary>
/// One imported frame of a frame animation: the object drawn and the frame number it shows on.
/// </summary>
public struct FrameObject
{
	public GameObject gm;
	public int frame;
}
