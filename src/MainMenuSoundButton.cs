/*
 * A main-menu toggle for SoundsPlayer's SoundsOn flag, built like the music button. Awake shows
 * NORMAL when sounds are on and PUSHED when they are off. Click inverts the flag and picks the
 * frame again from the new value. Down and Out only scale the button. Show and Hide add or remove
 * it from the BoxButtonListener and switch all of its exSprites on or off.
 */
using UnityEngine;

public class MainMenuSoundButton : BoxButton, IMainMenuButton
{
    private const string PUSHED = "sound_gold_pushed";
    private const string NORMAL = "sound_gold";

    /// <summary>
    /// Cached in Awake; Click and Awake change only this sprite's frame.
    /// </summary>
    private exSprite sprite;
	
    public void Show()
    {
        BoxButtonListener.GetInstance().AddButton(this, 1);

        // Every exSprite under the button is enabled, the button itself included.
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>())
        {
            child.enabled = true;
        }
    }

    public void Hide()
    {
        BoxButtonListener.GetInstance().RemoveButton(this);

        // Removal from the listener comes with hiding every sprite, so a hidden button is neither
        // drawn nor pressed.
        foreach (exSprite child in transform.GetComponentsInChildren<exSprite>())
        {
            child.enabled = false;
        }
    }

    public void SetScale(float scale)
    {
        // The scale is 90% of the request; for scale 2 every sprite gets 1.8, and the child gets
        // 1.8 times the scaler.
        scale *= 0.9f;
        Vector2 scaleVector = new Vector2(scale, scale);

        GetComponent<exSprite>().scale = scaleVector;
        transform.GetChild(0).GetComponent<exSprite>().scale = scaleVector * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;

        foreach (exSprite sprite in transform.GetComponentsInChildren<exSprite>())
        {
            sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
        }

        // Width and height come from the first child; the offsets are minus half of them, so the
        // touch box is centred.
        offset_x = (width = transform.GetChild(0).GetComponent<exSprite>().width * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
        offset_y = (height = transform.GetChild(0).GetComponent<exSprite>().height * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
    }

    public void SetBadgeValue(float f)
    {
    }

    public override void Down()
    {
        // A held button is drawn at 1.21 times its size.
        transform.localScale = Vector3.one * 1.1f * 1.1f;
    }

    public override void Click()
    {
        Out();

        // After the flip, the frame follows the new value: on gives NORMAL, off gives PUSHED.
        SoundsPlayer.Instance.SoundsOn = !SoundsPlayer.Instance.SoundsOn;

        if (SoundsPlayer.Instance.SoundsOn)
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
        }
        else
        {
            sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
        }
        sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
    }

    public override void Out()
    {
        transform.localScale = Vector3.one;
    }

    private void Awake()
    {
        sprite = transform.GetComponent<exSprite>();
        // The frame is set from the current flag at start-up, before any click.
        if (SoundsPlayer.Instance.SoundsOn)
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
