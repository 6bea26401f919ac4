using UnityEngine;

/// <summary>
/// Moves the game camera after the current camera sticker (Cmp_CameraStickerBase.currentCameraSticker):
/// each frame, once stickers are listened to, the sticker is given the camera's position, tilt and
/// zoom and returns the ones it wants; the camera eases to them (Lerp) or takes them at once (NoLerp).
/// Zoom is a ratio to the base orthographic size.
/// </summary>
public class CameraControllerNew : MonoBehaviour
{
	/// <summary>
	/// The lowest the camera goes when it sits on the fallen body: the low level the fall camera
	/// aims for.
	/// </summary>
	public const float MinY = 4f;

	/// <summary>
	/// Off until the first player is set up (Player.Initialize turns it on); until then the camera is
	/// left where it is.
	/// </summary>
	public static bool ListenStickers = false;

	private static CameraControllerNew instance;

	/// <summary>
	/// Searches the scene when asked before this object's Awake.
	/// </summary>
	public static CameraControllerNew Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (CameraControllerNew)FindObjectOfType(typeof(CameraControllerNew));
			}
			return instance;
		}
	}

	/// <summary>
	/// The orthographic size at zoom 1.
	/// </summary>
	[SerializeField]
	private float baseOrthographicSize = 7f;

	/// <summary>
	/// In the Lerp state, the share of the remaining way the camera goes per second.
	/// </summary>
	[SerializeField]
	private float followSpeed = 10f;

	private CameraControllerState state = CameraControllerState.Lerp;
	private Camera controlledCamera;
	private Transform selfTransform;

	/// <summary>
	/// The camera on this object.
	/// </summary>
	public Camera Camera
	{
		get
		{
			if (controlledCamera == null)
			{
				controlledCamera = camera;
			}
			return controlledCamera;
		}
	}

	public void SetState(CameraControllerState state)
	{
		this.state = state;
	}

	private void Awake()
	{
		instance = this;
		selfTransform = transform;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void LateUpdate()
	{
		Cmp_CameraStickerBase sticker = Cmp_CameraStickerBase.currentCameraSticker;
		if (!ListenStickers || sticker == null || !sticker.gameObject.active)
		{
			return;
		}

		Camera cam = Camera;
		Vector3 current = selfTransform.position;
		Quaternion currentRotation = selfTransform.rotation;
		float currentZoom = null != cam ? cam.orthographicSize / baseOrthographicSize : 1f;

		Vector2 position = current;
		Quaternion rotation = currentRotation;
		float zoom = currentZoom;
		sticker.GetCameraTransformation(ref position, ref rotation, ref zoom);

		if (state == CameraControllerState.Lerp)
		{
			float k = Mathf.Clamp01(followSpeed * Time.deltaTime);
			position = Vector2.Lerp(current, position, k);
			rotation = Quaternion.Lerp(currentRotation, rotation, k);
			zoom = Mathf.Lerp(currentZoom, zoom, k);
		}

		selfTransform.position = new Vector3(position.x, position.y, current.z);
		selfTransform.rotation = rotation;
		if (null != cam)
		{
			cam.orthographicSize = baseOrthographicSize * zoom;
		}
	}
}
