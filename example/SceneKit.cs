using System;
using UnityEngine;

/// <summary>
/// The one builder helper of the host: makes GameObjects with the game's components and sets their
/// serialized fields, as a scene or prefab file would.
/// </summary>
public static class SceneKit
{
	/// <summary>A new object under a parent (or at the root), at a local position.</summary>
	public static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>Adds a component and sets its fields from name/value pairs.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	/// <summary>A unit quad whose uvs carry a tag value, so meshes can be told apart.</summary>
	public static Mesh Quad(float width, float height, float uvTag = 0f)
	{
		Mesh m = new Mesh();
		m.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(width, 0, 0), new Vector3(0, height, 0), new Vector3(width, height, 0) };
		m.uv = new Vector2[] { new Vector2(uvTag, 0), new Vector2(uvTag, 1), new Vector2(uvTag, 2), new Vector2(uvTag, 3) };
		m.colors32 = new Color32[4];
		m.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
		m.RecalculateBounds();
		return m;
	}

	/// <summary>An object drawn with a mesh: MeshFilter and MeshRenderer.</summary>
	public static GameObject Drawn(string name, Transform parent, Mesh mesh, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = Node(name, parent, x, y, z);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { new Material((Shader)null) };
		return go;
	}

	/// <summary>An ex2D sprite of a given size, with its mesh and renderer.</summary>
	public static exSprite Sprite(string name, Transform parent, float width, float height, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = Drawn(name, parent, Quad(width, height), x, y, z);
		exSprite s = go.AddComponent<exSprite>();
		s.width = width;
		s.height = height;
		return s;
	}

	/// <summary>An ex2D text with its mesh and renderer.</summary>
	public static exSpriteFont Font(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
	{
		return Add<exSpriteFont>(Drawn(name, parent, new Mesh(), x, y, z));
	}

	/// <summary>An atlas of named elements, each a unit square.</summary>
	public static exAtlas Atlas(params string[] names)
	{
		exAtlas atlas = new exAtlas();
		atlas.elements = Array.ConvertAll(names, n => { exAtlas.Element e = new exAtlas.Element(); e.name = n; return e; });
		return atlas;
	}

	/// <summary>A sprite showing the named element of an atlas, at that element's size.</summary>
	public static exSprite Sprite(string name, Transform parent, exAtlas atlas, string element, float x = 0f, float y = 0f, float z = 0f)
	{
		exSprite s = Sprite(name, parent, 1f, 1f, x, y, z);
		s.SetSprite(atlas, atlas.GetIndexByName(element), false);
		return s;
	}

	/// <summary>An animation clip of a ModelSheme: name, length, loop and events (name, time pairs).</summary>
	public static ModelSheme.AnimClip Clip(string name, float length, bool loop, params object[] events)
	{
		ModelSheme.AnimClip clip = new ModelSheme.AnimClip();
		clip.name = name;
		clip.length = length;
		clip.loop = loop;
		clip.events = new ModelSheme.AnimEventInfo[events.Length / 2];
		for (int i = 0; i < events.Length; i += 2)
		{
			clip.events[i / 2] = new ModelSheme.AnimEventInfo();
			clip.events[i / 2].name = (string)events[i];
			clip.events[i / 2].time = Convert.ToSingle(events[i + 1]);
		}
		return clip;
	}
}
