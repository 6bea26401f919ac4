using UnityEngine;

/// <summary>
/// A digit drawn by one mesh: SetNumber rewrites that mesh (on the object's MeshFilter) with the
/// glyph of a number from 0 to 9.
/// </summary>
public class Digit : MonoBehaviour
{
	[SerializeField]
	private Mesh[] numbers = new Mesh[10];

	public void SetNumber(int number, bool show = true)
	{
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		Mesh glyph = numbers[number];
		mesh.Clear();
		mesh.vertices = glyph.vertices;
		mesh.uv = glyph.uv;
		mesh.colors32 = glyph.colors32;
		mesh.triangles = glyph.triangles;
		if (show)
		{
			renderer.enabled = true;
		}
	}
}
