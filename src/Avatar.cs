using UnityEngine;

/// <summary>
/// The leaderboard friend's avatar that HighscoreManager shows running beside the player. Hide
/// takes it off at once; AnimateHide lets its Interpolator (if it has one) carry it away first.
/// </summary>
public class Avatar : MonoBehaviour, IInterpolationListener
{
	public static Avatar Instance { get; private set; }

	private Interpolator interpolator;

	private void Awake()
	{
		Instance = this;
		interpolator = GetComponent<Interpolator>();
		if (interpolator != null)
		{
			interpolator.SetListener(this);
		}
	}

	/// <summary>
	/// Hides the avatar at once: its renderers are switched off and any running hide animation
	/// stops.
	/// </summary>
	public void Hide()
	{
		if (interpolator != null)
		{
			interpolator.Stop();
		}
		SetVisible(false);
	}

	/// <summary>
	/// Plays the hide animation and hides the avatar at its end; without an Interpolator it hides
	/// at once.
	/// </summary>
	public void AnimateHide()
	{
		if (interpolator == null)
		{
			Hide();
			return;
		}
		interpolator.SetState(InterpolationState.Hide);
		interpolator.Play();
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.Hide)
		{
			SetVisible(false);
		}
	}

	private void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = visible;
		}
	}
}
