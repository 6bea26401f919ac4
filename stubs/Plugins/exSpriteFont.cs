// Stand-in for the ex2D plugin: exSpriteFont, bitmap text with a top and bottom colour.
using UnityEngine;

/// <summary>
/// A line (or lines) of bitmap text. With no font data here, every character advances by the same
/// width, so the text's size follows its length.
/// </summary>
public class exSpriteFont : exSpriteBase
{
	/// <summary>How far each character advances, before scale.</summary>
	public const float CharAdvance = 20f;
	/// <summary>The height of one line, before scale.</summary>
	public const float LineHeight = 32f;

	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;

	/// <summary>The text's rect in local space: longest line × advance × scale.x wide, lines × line height × scale.y high, placed by the anchor.</summary>
	public Rect boundingRect
	{
		get
		{
			int columns = 0, lines = 1, current = 0;
			string s = text ?? "";
			for (int i = 0; i < s.Length; ++i)
			{
				if (s[i] == '\r') continue;
				if (s[i] == '\n') { ++lines; current = 0; continue; }
				if (++current > columns) columns = current;
			}
			return AnchoredRect(columns * CharAdvance * scale.x, lines * LineHeight * scale.y);
		}
	}

	protected override Rect GetLocalRect()
	{
		return boundingRect;
	}
}
