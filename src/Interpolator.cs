using UnityEngine;

/// <summary>
/// Moves its object between two values as t runs from 0 to 1 (ShowUp, Loop) or back (Hide, Back) at
/// Speed per second; the curve maps t to the blend, and the flags choose what is blended: the local
/// position, the local rotation (from and to as Euler angles) or the local scale. The listener hears
/// each end; a Loop then starts over.
/// </summary>
public class Interpolator : MonoBehaviour
{
	public AnimationCurve Curve;
	public float Speed = 1f;
	public bool LerpPosition = true;
	public bool LerpRotation;
	public bool LerpScale;

	[SerializeField]
	protected Vector3 from;
	[SerializeField]
	protected Vector3 to;

	protected InterpolationState state = InterpolationState.ShowUp;
	protected float t;
	private IInterpolationListener listener;

	public bool isPlaying { get; private set; }

	/// <summary>
	/// The blend at the current t, as the curve gives it.
	/// </summary>
	public float Interpol
	{
		get { return Curve != null ? Curve.Evaluate(t) : t; }
	}

	protected void Awake()
	{
	}

	public void SetFrom(Vector3 value)
	{
		from = value;
	}

	public void SetTo(Vector3 value)
	{
		to = value;
	}

	public void SetState(InterpolationState value)
	{
		state = value;
	}

	public InterpolationState GetState()
	{
		return state;
	}

	public void SetListener(IInterpolationListener value)
	{
		listener = value;
	}

	public void Play()
	{
		t = state == InterpolationState.Hide || state == InterpolationState.Back ? 1f : 0f;
		isPlaying = true;
		Apply();
	}

	public void Stop()
	{
		isPlaying = false;
	}

	protected void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		bool forward = state == InterpolationState.ShowUp || state == InterpolationState.Loop;
		t = Mathf.Clamp01(t + (forward ? Speed : -Speed) * Time.deltaTime);
		bool ended = forward ? t >= 1f : t <= 0f;
		if (ended && state == InterpolationState.Loop)
		{
			Apply();
			t = 0f;
			if (listener != null)
			{
				listener.InterpolationEnd(state, this);
			}
			return;
		}
		Apply();
		if (ended)
		{
			isPlaying = false;
			if (listener != null)
			{
				listener.InterpolationEnd(state, this);
			}
		}
	}

	private void Apply()
	{
		Vector3 value = from + (to - from) * Interpol;
		if (LerpPosition)
		{
			transform.localPosition = value;
		}
		if (LerpRotation)
		{
			transform.localRotation = Quaternion.Euler(value);
		}
		if (LerpScale)
		{
			transform.localScale = value;
		}
	}
}
