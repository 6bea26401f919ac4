/*
 * A menu button that takes the pushed look while held and the normal look on release or leave, and
 * does nothing more on click. It is deactivated at Start and registers with the shared button
 * listener when shown.
 */
using UnityEngine;

public class MainMenuAchieveButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "kongregate_pushed";
	private const string NORMAL = "kongregate";
	
	private exSprite sprite;
	
	[SerializeField]
	private Transform fButton;
	
	[SerializeField]
	private Interpolator animator;
    private Vector3 startPosition;
    private Vector3 targetPosition;

    public void Show() {
        BoxButtonListener.GetInstance().AddButton(this, 0);
		// It copies the scale from fButton's sprite, so this button matches that one.
		SetScale(fButton.GetComponent<exSprite>().scale.x);
    }
	
	public void Hide() {
        BoxButtonListener.GetInstance().RemoveButton(this);
	}
	
	private void Start() {
		gameObject.SetActiveRecursively(false);
	}
	
	public void SetScale(float scale) {
		// For example, scale 1 gives 0.9 on the frame and 1.125 on child 0. A child sprite width
		// of 80 then gives a hit width of 90 and offset_x of -45, which centres the box.
		scale *= 0.9f;
		Vector2 s = new Vector2(scale, scale);
		GetComponent<exSprite>().scale = s;
		transform.GetChild(0).GetComponent<exSprite>().scale = s * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
		foreach (exSprite a in transform.GetComponentsInChildren<exSprite>()) {
			// Each sprite's mesh is rebuilt so the new scale shows at once.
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
	}

	public override void Down() {
		// It is enlarged by 10% while pressed, and Out restores scale one.
		transform.localScale = Vector3.one * 1.1f;
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
	}
	
	public override void Click() {
        Out();
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
	}
}
