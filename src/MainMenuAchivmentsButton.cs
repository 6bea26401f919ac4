/*
 * A menu button that only swaps between its pushed and normal sprites and size. It deactivates its
 * whole hierarchy in both Awake and Start, and it joins or leaves the shared button listener on
 * Show and Hide.
 */
using UnityEngine;

public class MainMenuAchivmentsButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "achievements_pushed";
	private const string NORMAL = "achievements";
	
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
		// The 0.9 factor applies to the frame sprite, and child 0 gets a further
		// MAIN_MENU_BUTTON_SCALER factor. The hit box is sized from child 0 and offset by half its
		// size so that it stays centred.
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
        // The button stays hidden until the background's OnShow activates it again.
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
		// The mesh is rebuilt straight after the sprite change, so the new frame shows before the
		// next draw.
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
        Out();
	}
	
	public override void Out() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}
}
