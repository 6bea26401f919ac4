/*
 * A main-menu toggle for MusicPlayer's MusicOn flag. Awake chooses the frame from the current
 * flag, so the button matches the stored setting when it appears. Click flips the flag and then
 * shows NORMAL for on or PUSHED for off. Down and Out only change the size. Show and Hide register
 * or unregister the button and enable or disable all of its sprites.
 */
using UnityEngine;

public class MainMenuMusicButton : BoxButton, IMainMenuButton
{
	private const string PUSHED = "music_gold_pushed";
	private const string NORMAL = "music_gold";

	private exSprite sprite;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
        
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>())
        {
            child.enabled = true;
        }
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
        // Hiding both removes the button from the listener and disables every exSprite under it,
        // so it neither reacts nor draws.
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>())
        {
            child.enabled = false;
        }
    }

	public void SetScale(float scale)
	{
		// Like the other menu buttons, it uses 90% of the requested scale and takes its touch box
		// from the first child.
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
		// The button grows to 1.21 times its size while held, and Out resets it to 1.
		transform.localScale = Vector3.one * 1.1f * 1.1f;
	}

	public override void Click()
	{
		Out();

		// The flag is flipped before the frame is chosen, so turning music off shows PUSHED right
		// away.
		MusicPlayer.Instance.MusicOn = !MusicPlayer.Instance.MusicOn;

		if (MusicPlayer.Instance.MusicOn)
		{
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		}
		else
		{
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		}
		// The mesh is refreshed once, after whichever frame was set.
		sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

	private void Awake()
	{
		sprite = transform.GetComponent<exSprite>();
		if (MusicPlayer.Instance.MusicOn)
		{
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		}
		else
		{
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		}
		sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
	}
}
