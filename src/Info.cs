/*
 * A scrolling info panel that slides into view, auto-scrolls, and lets the user drag it or turn
 * the wheel within a 64-unit range. Show and Hide register or unregister the child link buttons
 * and plates, toggle the screen toner, and drive one Interpolator between the start position and a
 * point 15 units lower. The object is deactivated only when that interpolator reports the end of
 * Hide. LateUpdate waits for the animation, auto-scrolls until a touch or wheel turn, and then
 * hands movement to Scroll.
 */
using UnityEngine;

public class Info : MonoBehaviour, IInterpolationListener {
    private const float DELAY = 0.5f;

    [SerializeField]
    private Transform tooltipHeader;

    [SerializeField]
    private InfoPlate plate;

    [SerializeField]
    private InfoTooltipPlate tooltipPlate;

    private Interpolator inter;
    private Interpolator headerInterpolator;

	private Vector3 startPosition;

    /// <summary>
    /// Set by the tooltip plate's Down or by a wheel turn. Once it is true, auto-scroll stops and
    /// Scroll moves the panel until the next Show or Hide resets it.
    /// </summary>
    private bool wasTouch = false;
    public bool WasTouch { set { wasTouch = value; } }

	private Vector3 topPos, botPos;
	private Vector3 previousMousePosition;
	private Transform selfTransform;
	private InfoButton[] links;
	private float velocity;
	
	private float min, max;

    /// <summary>
    /// Seconds since Show, counted even at zero time scale. Auto-scroll waits until this passes
    /// DELAY.
    /// </summary>
    private float delay;

	public static Info Instance { get; private set; }

	public void Show() {

		if (gameObject.active)
			return;

        velocity = 0;
        delay = 0;
		foreach(InfoButton b in links) {
			b.Activated = true;
		}
        tooltipPlate.Activated = plate.Activated = true;
		wasTouch = false;
		gameObject.SetActiveRecursively(true);
		MainMenuToner.Instane.Enabled = true;

        // Closes the iCloud menu if it is open, so the two panels are not shown together.
        if (iCloudMenu.Instance != null && iCloudMenu.Instance.Showed) {
            iCloudMenu.Instance.Hide();
        }

		inter.SetTo(startPosition);
		// Slides in from 15 units below the resting position.
		inter.SetFrom(startPosition - new Vector3(0, 15f, 0));
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();

		if(headerInterpolator != null) {
			headerInterpolator.SetState(InterpolationState.ShowUp);
			headerInterpolator.Play();
		}
    }

	public void Hide() {
		if (!gameObject.active)
			return;
		
        velocity = 0;
        wasTouch = false;
		foreach(InfoButton b in links) {
			b.Activated = false;
		}
        tooltipPlate.Activated = plate.Activated = false;
		MainMenuToner.Instane.Enabled = false;
		
		// Uses the current scrolled position, not startPosition, as the To point of the hide
		// motion.
		inter.SetTo(selfTransform.localPosition);
		inter.SetFrom(startPosition - new Vector3(0, 15f, 0));
		inter.SetState(InterpolationState.Hide);
		inter.Play();
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator) {
		// Deactivation waits for the hide animation, because deactivating inside Hide would stop
		// the interpolator on this object mid-motion.
		if(interpolator == inter && state == InterpolationState.Hide)	
			gameObject.SetActiveRecursively(false);
	}
	
	private void Scroll() {
        if (!wasTouch)
			return;
		
		// Snaps a tiny leftover velocity to zero.
		if(Mathf.Abs(velocity) <= 0.001f)
			velocity = 0;

		if(Input.GetMouseButtonDown(0))
			previousMousePosition = Input.mousePosition;
		
		if(Input.GetMouseButton(0)) {
			// While the button is held, velocity is the vertical mouse movement in pixels since
			// the previous frame.
			velocity = (Input.mousePosition - previousMousePosition).y;
			previousMousePosition = Input.mousePosition;
		}

		// frame independance
		float v = velocity * (Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime);
		
		// Clamps the step so y stays within [min, max]. For example, y = max - 1 and v = 3 give v
		// = 1, which lands exactly on max.
		if(selfTransform.localPosition.y + v <= min)
			v = (selfTransform.localPosition.y - min) * -1f;
		
		if(selfTransform.localPosition.y + v >= max)
			v = (selfTransform.localPosition.y - max) * -1f;
		
		selfTransform.localPosition += new Vector3(0f, v, 0f);

		// Velocity decays by 6% per frame, so a released drag coasts to a stop.
		if(!Input.GetMouseButtonDown(0))
			velocity *= 0.94f;
		
		// Windows mouse wheel support		
		
		float scrollWheel = -Input.GetAxis("Mouse ScrollWheel") * 2.5f;
		
		// The wheel moves velocity a tenth of the way toward the scaled wheel value each frame
		// instead of setting it outright.
		if(scrollWheel != 0f) {
			velocity = velocity + (scrollWheel - velocity) * 0.1f;
		}
	}

	#region UNITY

	private void LateUpdate() {
		if (!gameObject.active)
			return;

		// No scrolling happens while the slide animation runs.
		if(inter.isPlaying)
			return;

        // Falls back to fixedDeltaTime when the time scale is 0, because deltaTime is then 0 and
        // the delay would never elapse.
        delay += Time.timeScale == 0 ? Time.fixedDeltaTime : Time.deltaTime;
        if(!wasTouch && delay > DELAY) {
            // Auto-scrolls toward botPos at up to one unit per second.
            selfTransform.localPosition = Vector3.MoveTowards(
                                        selfTransform.localPosition, 
                                        botPos, 
                                        Time.deltaTime);
			// Если колесико мыши прокрутилось - даем prev >  getaxis прокрутиться до конца.
			float scrollWheel = -Input.GetAxis("Mouse ScrollWheel") * 2.5f;
			if(scrollWheel != 0f) {
				// A wheel turn during auto-scroll hands control to Scroll so the wheel input takes
				// effect.
				wasTouch = true;
			}
        }
		Scroll();
	}
	
	void Awake() {
		selfTransform = transform;
		links = selfTransform.GetComponentsInChildren<InfoButton>();
		startPosition = selfTransform.localPosition;
		inter = selfTransform.GetComponent<Interpolator>();
		Instance = this;
		inter.SetListener(this);
		
		// The scroll range runs from the start position up to 64 units above it, and auto-scroll
		// heads for the top of that range.
		botPos = topPos = startPosition;
		botPos.y += 64;
		max = botPos.y;
		min = startPosition.y;

        if (tooltipHeader != null)
        {
            headerInterpolator = tooltipHeader.GetComponent<Interpolator>();
            if (headerInterpolator != null) {
                // The header animation moves it 2 units up from its scene position.
                headerInterpolator.SetFrom(tooltipHeader.localPosition);
                headerInterpolator.SetTo(tooltipHeader.localPosition + new Vector3(0, 2));
            }
        }
        // Starts inactive; Show activates it.
        gameObject.SetActiveRecursively(false);
    }
	#endregion
}
