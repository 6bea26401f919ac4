/*
 * Keeps a static log that Print appends to and trims to a screen-height-dependent number of lines,
 * and that LateUpdate copies into the attached GUIText each frame.
 */
using UnityEngine;

public class Console : MonoBehaviour
{
	private static string output = string.Empty;

	public static void Print(string text, string obj = "")
	{
		if (text == null || text == string.Empty)
		{
			return;
		}
		
		output += (output != string.Empty ? "\n" : string.Empty) + text + (obj != string.Empty ? " - [" + obj + "]" : string.Empty);
		
		int line = 1, index = 0;
		// The limit is 51 lines on a 768-pixel-high screen and scales linearly, so a 1536-pixel
		// screen allows 102.
		int maxLines = Mathf.RoundToInt(51 * (Screen.height / 768f));//768f - it's my screen height
		
		for (int i = output.Length - 1; i >= 0; --i)
		{
			if (output[i] == '\n')
			{
				line++;
				if (line >= maxLines)
				{
					index = i;
					break;
				}
			}
		}
		
		if (index > 0)
		{	
			output = output.Substring(index); 
		}
	}
	
	public static void Clear()
	{
		output = string.Empty;
	}
	
	private void LateUpdate()
	{
		guiText.material.color = Color.black;
		guiText.text = output;
	}
}
