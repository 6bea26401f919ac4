// Stand-in for the ex2D plugin: exPlane and exSpriteBase, the sized, anchored quad every ex2D sprite and font is.
using UnityEngine;

/// <summary>
/// A quad of width × height placed around the object's origin by its anchor and moved by offset.
/// Enabling and disabling the component shows and hides its renderer, as ex2D does.
/// </summary>
public class exPlane : MonoBehaviour
{
	public enum Anchor
	{
		TopLeft, TopCenter, TopRight,
		MidLeft, MidCenter, MidRight,
		BotLeft, BotCenter, BotRight,
	}

	public float width = 1f;
	public float height = 1f;
	public Anchor anchor = Anchor.MidCenter;
	public Vector2 offset = Vector2.zero;

	/// <summary>Like ex2D, each plane gets a mesh of its own on its MeshFilter, built from its fields.</summary>
	protected void Awake()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null) return;
		Mesh mesh = new Mesh();
		mesh.name = name;
		filter.sharedMesh = mesh;
		UpdateMesh(mesh);
	}

	protected void OnEnable()
	{
		if (renderer != null) renderer.enabled = true;
	}

	protected void OnDisable()
	{
		if (renderer != null) renderer.enabled = false;
	}

	/// <summary>Writes the plane's quad into the mesh (corners bottom-left, top-left, top-right, bottom-right, two triangles); the mesh's bounds follow.</summary>
	public void UpdateMesh(Mesh mesh)
	{
		if (mesh == null) return;
		Rect r = GetLocalRect();
		Vector3[] vertices = new Vector3[4];
		vertices[0] = Corner(r, 0f, 0f);
		vertices[1] = Corner(r, 0f, 1f);
		vertices[2] = Corner(r, 1f, 1f);
		vertices[3] = Corner(r, 1f, 0f);
		mesh.vertices = vertices;
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
	}

	/// <summary>Rebuilds the mesh whatever changed; here the same as UpdateMesh.</summary>
	public void ForceUpdateMesh(Mesh mesh)
	{
		UpdateMesh(mesh);
	}

	/// <summary>The quad's rect in local space: its size placed by the anchor, then moved by offset.</summary>
	protected virtual Rect GetLocalRect()
	{
		return AnchoredRect(width, height);
	}

	protected virtual Vector3 Corner(Rect r, float u, float v)
	{
		return new Vector3(r.x + r.width * u, r.y + r.height * v, 0f);
	}

	protected Rect AnchoredRect(float w, float h)
	{
		float x, y;
		switch (anchor)
		{
			case Anchor.TopLeft: case Anchor.MidLeft: case Anchor.BotLeft: x = 0f; break;
			case Anchor.TopRight: case Anchor.MidRight: case Anchor.BotRight: x = -w; break;
			default: x = -w * 0.5f; break;
		}
		switch (anchor)
		{
			case Anchor.TopLeft: case Anchor.TopCenter: case Anchor.TopRight: y = -h; break;
			case Anchor.BotLeft: case Anchor.BotCenter: case Anchor.BotRight: y = 0f; break;
			default: y = -h * 0.5f; break;
		}
		return new Rect(x + offset.x, y + offset.y, w, h);
	}
}

/// <summary>The base of sprites and fonts: a plane drawn scaled and sheared.</summary>
public class exSpriteBase : exPlane
{
	public Vector2 scale = Vector2.one;
	/// <summary>How far the top edge leans sideways (x) and the right edge up (y) relative to the opposite edge.</summary>
	public Vector2 shear = Vector2.zero;

	protected override Rect GetLocalRect()
	{
		return AnchoredRect(width * scale.x, height * scale.y);
	}

	protected override Vector3 Corner(Rect r, float u, float v)
	{
		return new Vector3(r.x + r.width * u + shear.x * v, r.y + r.height * v + shear.y * u, 0f);
	}
}
