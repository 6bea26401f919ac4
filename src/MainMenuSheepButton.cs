/*
 * Slides a sheep model up from below the screen into place. Awake sets the x of both the start and
 * target positions to 10% of the screen width, places the model at the start and plays idle. Start
 * then deactivates the object and disables this script. Once it is re-enabled, Update moves the
 * model linearly to the target.
 */
using UnityEngine;

public class MainMenuSheepButton : MonoBehaviour
{
	private const string ANIM_IDLE = "idle";

	private ModelSheme model;

	[SerializeField]
	private Transform alignTransform;

    private float t;

    [SerializeField]
	private Vector3 startPosition = new Vector3(-8f, -10f);
    [SerializeField]
	private Vector3 targetPosition = new Vector3(-8f, -3f);

    private void Awake()
	{
        if (model == null)
        {
            model = GetComponent<ModelSheme>();
        }

        // Only the x of this world point is used; the y values stay as serialized.
        Vector3 screenPos = Camera.allCameras[0].ScreenToWorldPoint(new Vector3(Screen.width * 0.1f, 0f));

        startPosition.x = targetPosition.x = screenPos.x;
        transform.position = startPosition;
        model.Play(ANIM_IDLE);
	}

	private void Start()
	{
		gameObject.SetActiveRecursively(false);
		enabled = false;
	}

    private void Update()
    {
        if (t < 1f)
        {
            // The factor 0.5 makes the slide take 2 seconds, and Mathf.Min stops t at exactly 1.
            t = Mathf.Min(1f, t + Time.deltaTime * 0.5f);

            transform.position = startPosition + (targetPosition - startPosition) * t;
        }
    }
}
