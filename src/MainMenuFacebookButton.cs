/*
 * A menu button that shows its pushed and normal sprites and, on click, opens a fixed web address
 * through the platform's URL handler. It deactivates its hierarchy in Awake and Start, and it
 * joins or leaves the shared button listener on Show and Hide.
 */
using UnityEngine;

public class MainMenuFacebookButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "fb_pushed";
	private const string NORMAL = "fb";
	
	private exSprite sprite;
		
	public void Show() {
		BoxButtonListener.GetInstance().AddButton(this, 0);
	}
	
	public void Hide() {
        BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	private void Start() {
		gameObject.SetActiveRecursively(false);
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
        // The button stays inactive until the menu background activates the hierarchy.
        if (gameObject != null) {
            gameObject.SetActiveRecursively(false);
        } else {
            Vector3 p = transform.localPosition;
            Camera cu = Camera.allCameras[0];
            p.y = (cu.orthographicSize * -0.45f + 3.1f) / 2;
	        transform.localPosition = p;
        }
	}

	public override void Down() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
		// The sprite is restored before the page opens, because opening the page may take the app
		// out of focus.
		Out();
        OpenUrl("https://m.facebook.com/examplegamepage");
	}
	
	public override void Out() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}

    /// <summary>
    /// This passes the address to Application.OpenURL, which hands it to the system browser.
    /// </summary>
    public static void OpenUrl(string url) {
        Application.OpenURL(url);
    }
}
