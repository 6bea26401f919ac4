/*
 * A leaderboard menu button that keeps a static reference to the last instance that woke, starts
 * inactive, and takes its pushed look when pressed. Its release only restores the normal look when
 * LeaderboardManager reports nothing shown, so the button stays pressed while the board is up.
 */
using UnityEngine;

public class MainMenuHighscoresButton : BoxButton, IMainMenuButton {
	private const string PUSHED = "leaderboards_pushed";
	private const string NORMAL = "leaderboards";
	
	private exSprite sprite;
	private float normalZ;
	/// <summary>
	/// Instance is set in Awake, so it stays null until this object has woken once.
	/// </summary>
	public static MainMenuHighscoresButton Instance { get; private set; }
	public void Show() {
        Show(false);
	}

    public void Show(bool forward) {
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
        normalZ = transform.localPosition.z;
		Instance = this;
		gameObject.SetActiveRecursively(false);
		
	}

	public override void Down() {
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
        Out();
	}
	
	public override void Out() {
		// While the leaderboard reports Showed, the pushed sprite and the 1.1 scale remain in
		// place.
		if (!LeaderboardManager.Instance.Showed) {
			sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
			sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
			transform.localScale = Vector3.one;
		}
	}
}
