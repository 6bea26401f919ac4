using UnityEngine;

/// <summary>
/// The coins a run brought (its coins plus the rewards of the missions completed in it), shown on
/// the result screen: MoveToTarget shows the count and slides it to its target place; Hide takes it
/// back.
/// </summary>
public class RSCoinResult : MonoBehaviour, IInterpolationListener
{
	[SerializeField]
	private exSpriteFont coinsText;
	/// <summary>Where the count slides to, from its place in the scene.</summary>
	[SerializeField]
	private Vector3 targetOffset = new Vector3(0f, 1f, 0f);

	private Interpolator interpolator;
	private Vector3 startPos;

	void Awake()
	{
		startPos = transform.localPosition;
		interpolator = GetComponent<Interpolator>();
		if (interpolator != null)
		{
			interpolator.SetListener(this);
			interpolator.SetFrom(startPos);
			interpolator.SetTo(startPos + targetOffset);
		}
	}

	public void MoveToTarget()
	{
		if (coinsText != null)
		{
			GameInfo info = GameInfo.GetInstance();
			coinsText.text = (info.GetCoin() + info.GetTotalCoinObjectives()).ToString();
		}
		SetVisible(true);

		if (interpolator != null)
		{
			interpolator.SetState(InterpolationState.ShowUp);
			interpolator.Play();
		}
		else
		{
			transform.localPosition = startPos + targetOffset;
		}
	}

	/// <summary>
	/// immediately hides it at its start place; otherwise it slides back first.
	/// </summary>
	public void Hide(bool immediately)
	{
		if (immediately || interpolator == null)
		{
			if (interpolator != null)
			{
				interpolator.Stop();
			}
			transform.localPosition = startPos;
			SetVisible(false);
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
		foreach (exPlane plane in GetComponentsInChildren<exPlane>())
		{
			plane.enabled = visible;
		}
	}
}
