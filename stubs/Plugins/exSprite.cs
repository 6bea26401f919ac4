// Stand-in for the ex2D plugin: exSprite, a plane showing one element of an atlas.
using UnityEngine;

/// <summary>
/// Shows the atlas element at index; SetSprite switches the element and takes its size.
/// </summary>
public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public int index = -1;
	public Color color = Color.white;
	public bool useTextureOffset = true;

	public void SetSprite(exAtlas atlas, int index)
	{
		SetSprite(atlas, index, true);
	}

	/// <summary>Sets the atlas and element index; when the atlas has an element there, width and height become its size.</summary>
	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
	{
		this.atlas = atlas;
		this.index = index;
		this.useTextureOffset = useTextureOffset;
		if (atlas == null || atlas.elements == null || index < 0 || index >= atlas.elements.Length) return;
		exAtlas.Element el = atlas.elements[index];
		if (el == null) return;
		width = el.rotated ? el.trimRect.height : el.trimRect.width;
		height = el.rotated ? el.trimRect.width : el.trimRect.height;
	}
}
