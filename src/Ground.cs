using UnityEngine;

/// <summary>
/// The ground the run happens on: a collider tagged "Ground" that moves along with the camera, so the
/// ground is under the player however far the run goes. Its top is the ground height everything
/// stands on.
/// </summary>
public class Ground : MonoBehaviour
{
	private static Ground instance;

	/// <summary>
	/// Searches the scene when asked before this object's Awake.
	/// </summary>
	public static Ground GetInstance()
	{
		if (instance == null)
		{
			instance = (Ground)FindObjectOfType(typeof(Ground));
		}
		return instance;
	}

	private Transform selfTransform;
	private Vector3 startPosition;

	/// <summary>
	/// The ground's x distance from the camera, kept while it follows.
	/// </summary>
	private float cameraOffsetX;

	private void Awake()
	{
		instance = this;
		selfTransform = transform;
		startPosition = selfTransform.position;
	}

	private void Start()
	{
		Camera cam = Camera.mainCamera;
		cameraOffsetX = null != cam ? startPosition.x - cam.transform.position.x : 0f;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// The height of the ground's top.
	/// </summary>
	public float GetHeighGround()
	{
		return collider.bounds.max.y;
	}

	/// <summary>
	/// Lets the collider pass through the ground (the fallen body lands by its animation instead).
	/// </summary>
	public void IgnoreCollision(Collider other)
	{
		Physics.IgnoreCollision(collider, other);
	}

	/// <summary>
	/// Puts the ground back where the scene had it (a restart moves the camera back to the start).
	/// </summary>
	public void InitPos()
	{
		selfTransform.position = startPosition;
	}

	private void LateUpdate()
	{
		Camera cam = Camera.mainCamera;
		if (null == cam)
		{
			return;
		}

		Vector3 pos = selfTransform.position;
		pos.x = cam.transform.position.x + cameraOffsetX;
		selfTransform.position = pos;
	}
}
