/*
 * Answers pointer queries with the mouse. Position ignores the index, while the down, up and held
 * checks use it as the mouse button number.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms.Impl;

public static class InputSwitcher
{
	public static Vector2 GetPointerPosition(int index = 0)
	{
		return Input.mousePosition;
	}
	
	public static bool GetPointerDown(int index = 0)
	{
		return Input.GetMouseButtonDown(index);
	}
	
	public static bool GetPointerUp(int index = 0)
	{
		return Input.GetMouseButtonUp(index);
	}
	
	public static bool GetPointerMove(int index = 0)
	{
		return Input.GetMouseButton(index);
	}
}
