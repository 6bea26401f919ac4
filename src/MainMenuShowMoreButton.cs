/*
 * A toggle that opens or closes a group of MainMeniInterpolator buttons. Awake lines the button
 * and the group up 2.5 units inside the right edge of the view. Click flips opened and shows or
 * hides each interpolator. Update turns the button from 0° to 180° following the first
 * interpolator's progress and turns the plate the other way. SetScale flips the main sprite
 * vertically and sizes the touch box from the plate.
 */
using UnityEngine;

public class MainMenuShowMoreButton : BoxButton, IMainMenuButton
{
	[SerializeField]
	private exSprite plate;
	[SerializeField]
	private MainMeniInterpolator[] buttons;
	private bool opened;

	public bool Opened
	{
		get
		{
			return opened;
		}
	}

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		GetComponent<exSprite>().enabled = true;
		transform.GetChild(0).GetComponent<exSprite>().enabled = true;
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		GetComponent<exSprite>().enabled = false;
		transform.GetChild(0).GetComponent<exSprite>().enabled = false;
	}

	public void SetScale(float scale)
	{
		Vector2 scaleVector = new Vector2(scale, scale);
		Vector2 scaleVectorFlip = scaleVector;
		// Negating y draws the main sprite upside down at 1.1 times the scale, while the child
		// sprite is drawn upright at 1.2 times.
		scaleVectorFlip.y *= -1f;
		
		GetComponent<exSprite>().scale = scaleVectorFlip * 1.1f;
		GetComponent<exSprite>().ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		
		transform.GetChild(0).GetComponent<exSprite>().scale = scaleVector * 1.2f;
		transform.GetChild(0).GetComponent<exSprite>().ForceUpdateMesh(transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh);

		// Unlike the other menu buttons, the scale is not reduced to 90% here, and the size comes
		// from the plate.
		offset_x = (width = plate.width * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
		offset_y = (height = plate.height * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
	}

	public void SetBadgeValue(float f)
	{
	}

	public override void Down()
	{
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
		Out();

		// The state flips first, so the first click opens the group.
		opened = !opened;
		foreach (MainMeniInterpolator interpolator in buttons)
		{
			if (opened)
			{
				interpolator.Show(false);
			}
			else
			{
				interpolator.Hide(false);
			}
		}
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	private void Awake()
	{
		Camera camera = Camera.allCameras[0];
		// Half the visible width of an orthographic camera is size × aspect; for size 5 and aspect
		// 1.5 that is 7.5, which puts x at 5.
		float halfWidth = camera.orthographicSize * camera.aspect;
		float x = halfWidth - 2.5f;

		Vector3 startPosition = transform.localPosition;
		startPosition.x = x;
		transform.localPosition = startPosition;

		foreach (MainMeniInterpolator interpolator in buttons)
		{
			startPosition = interpolator.transform.localPosition;
			startPosition.x = x;
			interpolator.transform.localPosition = startPosition;
		}
	}

	private void Update()
	{
		// buttons must hold at least one element. Quaternion.Lerp clamps its factor to 0..1, so an
		// interpol of 0.5 gives 90°.
		float interpol = buttons[0].Interpol;
		transform.rotation = Quaternion.Lerp(0f.RotationWithDegrees(), 180f.RotationWithDegrees(), interpol);
		// Giving the plate the inverse rotation as its local rotation cancels the button's turn,
		// so the plate does not spin with it when it is a direct child.
		plate.transform.localRotation = Quaternion.Inverse(transform.rotation);
	}
}
