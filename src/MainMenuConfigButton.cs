/*
 * A gear button that, on each click, opens or closes a column of sliding buttons, and spins
 * according to how far the second of those buttons has travelled. On waking it lines itself and
 * that column up at one x offset measured from the right edge of the view.
 */
using UnityEngine;

public class MainMenuConfigButton : BoxButton, IMainMenuButton {
	private bool opened = false;
	[SerializeField]
    private exSprite plate;
    [SerializeField]
    private MainMeniInterpolator[] buttons;
	
	public void Show() {
        BoxButtonListener.GetInstance().AddButton(this, 2);
        GetComponent<exSprite>().enabled = true;
        transform.GetChild(0).GetComponent<exSprite>().enabled = true;
	}
	
	public void Hide() {
        BoxButtonListener.GetInstance().RemoveButton(this);
        GetComponent<exSprite>().enabled = false;
        transform.GetChild(0).GetComponent<exSprite>().enabled = false;
	}
	
	private void Awake() {
		Camera camera = Camera.allCameras[0];
        // The half-width of the view in world units; the gear and its buttons sit 5.70 units in
        // from the right edge.
        float halfWidth = camera.orthographicSize * camera.aspect;
        // For example, orthographicSize 5 and aspect 1.6 give a half-width of 8 and an x of 2.3.
        float x = halfWidth - 5.70f;
        Vector3 p = transform.localPosition;
        p.x = x;
		transform.localPosition = p;

        foreach (var b in buttons) {
            p = b.transform.localPosition;
            p.x = x;
            b.transform.localPosition = p;
        }
	}
	
	public void SetScale(float scale) {
		Vector2 s = new Vector2(scale, scale);
		// The gear sprite gets 1.1 and its child gets 1.2. The hit box follows the plate's size,
		// scaled by 1.2 and MAIN_MENU_BUTTON_SCALER.
		GetComponent<exSprite>().scale = s * 1.1f;
		GetComponent<exSprite>().ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.GetChild(0).GetComponent<exSprite>().scale = s * 1.2f;
		transform.GetChild(0).GetComponent<exSprite>().ForceUpdateMesh(transform.GetChild(0).GetComponent<MeshFilter>().sharedMesh);
        width = plate.width * scale * 1.2f * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
        height = plate.height * scale * 1.2f * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
        offset_x = width / -2.0f;
        offset_y = height / -2.0f;
	}
	
	public void SetBadgeValue(float f) {
	}
	
	public override void Down() {
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
		Out();
		// Each click flips the state. The buttons move without growing, so they keep full size the
		// whole way.
		opened = !opened;
        foreach (var b in buttons) {
            if (opened) {
                b.Show(false);
            }
            else {
                b.Hide(false);
            }
        }
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
	
	void Update() {
        // The array needs at least two entries. At t 1 the halved value gives a blend halfway from
        // 0 to 180 degrees, which is a 90 degree turn.
        float t = buttons[1].Interpol;
        transform.rotation = Quaternion.Lerp(Quaternion2DHelper.RotationWithDegrees(0f), Quaternion2DHelper.RotationWithDegrees(180), t / 2);
        // The plate is given the inverse rotation, so it stays upright while the gear turns.
        plate.transform.localRotation = Quaternion.Inverse(transform.rotation);
	}
}
