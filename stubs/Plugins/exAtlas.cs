// Stand-in for the ex2D plugin: exAtlas, a texture cut into named elements.
using UnityEngine;

/// <summary>
/// A texture packed with named elements; sprites refer to an element by its index.
/// </summary>
public class exAtlas : Object
{
	[System.Serializable]
	public class Element
	{
		public string name = "";
		/// <summary>The element's place in the texture, in uv (0..1).</summary>
		public Rect coords = new Rect(0f, 0f, 1f, 1f);
		/// <summary>The element's place in the texture, in pixels; its width and height are the sprite's size.</summary>
		public Rect trimRect = new Rect(0f, 0f, 1f, 1f);
		/// <summary>Packed turned by 90 degrees: width and height swap.</summary>
		public bool rotated;
	}

	public Element[] elements = new Element[0];
	public Texture2D texture;

	/// <summary>The index of the element with that name, -1 if there is none.</summary>
	public int GetIndexByName(string name)
	{
		if (elements == null) return -1;
		for (int i = 0; i < elements.Length; ++i)
			if (elements[i] != null && elements[i].name == name) return i;
		return -1;
	}
}
