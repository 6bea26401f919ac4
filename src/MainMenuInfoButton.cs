/*
 * A main-menu button that opens the Info screen. Show and Hide add it to and remove it from the
 * BoxButtonListener. Down switches to the pushed frame and enlarges the button, while Out restores
 * the normal frame and size. Click runs Out before showing Info. Awake caches the sprite and lifts
 * the button upward.
 */
using UnityEngine;

public class MainMenuInfoButton : BoxButton, IMainMenuButton
{
	private const string PUSHED = "info_pushed";
	private const string NORMAL = "info";

	private exSprite sprite;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 0);
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
	}

	public void SetScale(float scale)
	{
		scale *= 0.9f;
		Vector2 scaleVector = new Vector2(scale, scale);
	
		GetComponent<exSprite>().scale = scaleVector;
		transform.GetChild(0).GetComponent<exSprite>().scale = scaleVector * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;

		foreach (exSprite sprite in transform.GetComponentsInChildren<exSprite>())
		{
			sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
		}

		offset_x = (width = transform.GetChild(0).GetComponent<exSprite>().width * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
		offset_y = (height = transform.GetChild(0).GetComponent<exSprite>().height * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
	}

	public void SetBadgeValue(float f)
	{
	}

	public override void Down()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		// 1.1 × 1.1 enlarges the button to 1.21 times its normal size while it is held.
		transform.localScale = Vector3.one * 1.1f * 1.1f;
	}

	public override void Click()
	{
		// Out runs first, so the button is back to its normal frame and size before Info covers
		// the menu.
		Out();
		Info.Instance.Show();
	}

	public override void Out()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}

	private void Awake()
	{
		sprite = transform.GetComponent<exSprite>();
		// The button moves up by 2 × 2 = 4 units once, every time Awake runs.
		transform.position += new Vector3(0f, 2f * 2f);
	}
}
