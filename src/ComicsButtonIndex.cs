using UnityEngine;

/// <summary>
/// One of the buttons ComicsButtonReplay fans out: it shows the comic's number and replays that
/// comic when clicked. Its Interpolator slides it between the "from" point (folded under the
/// replay button) and the "to" point of the fan.
/// </summary>
public class ComicsButtonIndex : BoxButton, IInterpolationListener
{
	private int index;
	private Vector3 lerpFrom;
	private Interpolator interpolator;
	private exSpriteFont label;

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// Finds the parts once; the replay button may set the index and points before Awake has run
	/// (on an inactive copy).
	/// </summary>
	private void Init()
	{
		if (interpolator != null)
		{
			return;
		}
		// The hit box is centred on the pivot, as on the replay button.
		offset_x = -width * 0.5f;
		offset_y = -height * 0.5f;
		interpolator = GetComponent<Interpolator>();
		if (interpolator == null)
		{
			interpolator = gameObject.AddComponent<Interpolator>();
		}
		interpolator.LerpPosition = true;
		interpolator.SetListener(this);
		label = GetComponentInChildren<exSpriteFont>();
	}

	/// <summary>
	/// Sets which comic (0-based) the button replays; its label shows the number from 1.
	/// </summary>
	public void SetIndex(int index)
	{
		Init();
		this.index = index;
		if (label != null)
		{
			label.text = (index + 1).ToString();
			MeshFilter filter = label.GetComponent<MeshFilter>();
			if (filter != null)
			{
				label.ForceUpdateMesh(filter.sharedMesh);
			}
		}
	}

	public void SetLerpFrom(Vector3 from)
	{
		Init();
		lerpFrom = from;
		interpolator.SetFrom(from);
	}

	public void SetLerpTo(Vector3 to)
	{
		Init();
		interpolator.SetTo(to);
	}

	/// <summary>
	/// Activates the button, registers it for presses and slides it out to its place in the fan.
	/// </summary>
	public void ShowUp()
	{
		Init();
		gameObject.SetActiveRecursively(true);
		BoxButtonListener.GetInstance().AddButton(this, 1);
		interpolator.SetState(InterpolationState.ShowUp);
		interpolator.Play();
	}

	/// <summary>
	/// Stops taking presses and slides back under the replay button; it deactivates when there.
	/// </summary>
	public void Hide()
	{
		Init();
		BoxButtonListener.GetInstance().RemoveButton(this);
		if (!gameObject.active)
		{
			return;
		}
		interpolator.SetState(InterpolationState.Hide);
		interpolator.Play();
	}

	/// <summary>
	/// Hides at once, without the slide.
	/// </summary>
	public void ForceHide()
	{
		Init();
		BoxButtonListener.GetInstance().RemoveButton(this);
		interpolator.Stop();
		interpolator.SetState(InterpolationState.Hide);
		transform.localPosition = lerpFrom;
		gameObject.SetActiveRecursively(false);
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
	{
		if (state == InterpolationState.Hide)
		{
			gameObject.SetActiveRecursively(false);
		}
	}

	public override void Down()
	{
		transform.localScale = new Vector3(1.1f, 1.1f, 1f);
	}

	public override void Click()
	{
		Out();
		Comics.Instance.ShowTextureWithDelegate(index, null);
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}
}
