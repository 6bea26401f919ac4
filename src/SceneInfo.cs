using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A designed stretch of level, kept as a prefab: its direct children are the PlayObjects to place,
/// laid out from the scene's origin (its left edge), and its fields say when the generator may pick it.
/// The generator never instantiates the prefab itself; it takes each object from the pool by key name.
/// </summary>
public class SceneInfo : MonoBehaviour
{
	/// <summary>
	/// The group a scene belongs to; the generator switches whole groups on and off at each
	/// difficulty step. LENGTH is the number of groups.
	/// </summary>
	public enum SceneListType
	{
		DEFAULT,
		BARRIERS,
		ROPER,
		POWER,
		LENGTH
	}

	/// <summary>
	/// One object of the scene: its pool key and its place relative to the scene's origin.
	/// </summary>
	public struct SceneObject
	{
		public string KeyName;
		public Vector3 Position;
		public Quaternion Rotation;
	}

	[SerializeField]
	private SceneListType listType = SceneListType.DEFAULT;

	/// <summary>
	/// The speed window, in hundredths of PlayerVelocityInfo.VelocityCoef (0..100): the scene is
	/// picked only while the run speed is inside it.
	/// </summary>
	[SerializeField]
	private int perseySpeed = 0;
	[SerializeField]
	private int perseySpeed2 = 100;

	/// <summary>
	/// How many entries the scene gets in the generator's weighted pool.
	/// </summary>
	[SerializeField]
	private int priority = 1;

	/// <summary>
	/// Run distance (metres) from which the scene may be picked.
	/// </summary>
	[SerializeField]
	private float createFromDistance = 0f;

	[SerializeField]
	private bool availableAtDay = true;
	[SerializeField]
	private bool availableAtNight = true;

	/// <summary>
	/// The scene's frame as laid out in the editor: length and height from its origin.
	/// </summary>
	[SerializeField]
	private Vector2 size;

	private SceneObject[] objects;
	private Vector2 contentSize;

	public SceneListType ListType
	{
		get { return listType; }
	}

	public int PerseySpeed
	{
		get { return perseySpeed; }
	}

	public int PerseySpeed2
	{
		get { return perseySpeed2; }
	}

	public int Priority
	{
		get { return priority; }
	}

	public float CreateFromDistance
	{
		get { return createFromDistance; }
	}

	public bool AvailableAtDay
	{
		get { return availableAtDay; }
	}

	public bool AvailableAtNight
	{
		get { return availableAtNight; }
	}

	/// <summary>
	/// The objects to place, read once from the prefab's children.
	/// </summary>
	public SceneObject[] Objects
	{
		get
		{
			if (objects == null)
			{
				CollectObjects();
			}
			return objects;
		}
	}

	/// <summary>
	/// The stretch the scene really takes: the editor frame, widened to the farthest object placed
	/// in it (a frame left at zero is just the objects' extent).
	/// </summary>
	public Vector2 RealSize
	{
		get
		{
			if (objects == null)
			{
				CollectObjects();
			}
			return new Vector2(Mathf.Max(size.x, contentSize.x), Mathf.Max(size.y, contentSize.y));
		}
	}

	/// <summary>
	/// The farthest object from the scene's origin along x: the part of the scene that is not empty
	/// space.
	/// </summary>
	public float ContentLength
	{
		get
		{
			if (objects == null)
			{
				CollectObjects();
			}
			return contentSize.x;
		}
	}

	private void CollectObjects()
	{
		List<SceneObject> found = new List<SceneObject>();
		Transform self = transform;
		Vector3 origin = self.position;
		contentSize = Vector2.zero;

		foreach (Transform child in self)
		{
			PlayObject po = child.GetComponent<PlayObject>();
			if (po == null)
			{
				continue;
			}

			SceneObject so = new SceneObject();
			so.KeyName = po.GetKeyName();
			so.Position = child.position - origin;
			so.Rotation = child.rotation;
			found.Add(so);

			contentSize.x = Mathf.Max(contentSize.x, so.Position.x);
			contentSize.y = Mathf.Max(contentSize.y, so.Position.y);
		}

		objects = found.ToArray();
	}
}
