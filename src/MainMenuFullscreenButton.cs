/*
 * A menu button that switches the window in and out of fullscreen. Its Show can place it forward,
 * meaning it is registered with a different listener value and moved 5 units nearer in z, or place
 * it back at its placed depth.
 */
using UnityEngine;

public class MainMenuFullscreenButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "full_screen_pushed";
	private const string NORMAL = "full_screen";
	
	private exSprite sprite;
	private float normalZ;
		
	public void Show() {
        Show(false);
	}

    public void Show(bool forward) {
        // The button is removed first, so a repeated Show re-registers it instead of adding it
        // twice.
        BoxButtonListener.GetInstance().RemoveButton(this);
        if (forward) {
            BoxButtonListener.GetInstance().AddButton(this, 3);
        }
        else {
            BoxButtonListener.GetInstance().AddButton(this, 1);
        }
        Vector3 v = transform.localPosition;
        // normalZ is read in Awake, so repeated Show calls never stack the -5 shift.
        v.z = normalZ + (forward ? -5 : 0);
        transform.localPosition = v;
    }
	
	public void Hide() {
        BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	public void SetScale(float scale) {
		// The frame sprite gets 0.9 of the scale, and child 0 gets that times
		// MAIN_MENU_BUTTON_SCALER. The hit box is taken from child 0's size and centred by
		// negative half offsets.
		scale *= 0.9f;
		Vector2 s = new Vector2(scale, scale);
		GetComponent<exSprite>().scale = s;
		transform.GetChild(0).GetComponent<exSprite>().scale = s * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
		foreach (exSprite a in transform.GetComponentsInChildren<exSprite>()) {
			a.ForceUpdateMesh(a.transform.GetComponent<MeshFilter>().sharedMesh);
		}
		width = transform.GetChild(0).GetComponent<exSprite>().width * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
        height = transform.GetChild(0).GetComponent<exSprite>().height * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
        offset_x = width/-2;
        offset_y = height/-2;
	}
	
	public void SetBadgeValue(float f) {
	}

	void Awake() {
		sprite = transform.GetComponent<exSprite>();
        normalZ = transform.localPosition.z;
	}

	public override void Down() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
		// Screen.fullScreen is flipped first, and then the normal sprite and scale are restored.
		Screen.fullScreen = !Screen.fullScreen;
		Out();
	}
	
	public override void Out() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}
}
