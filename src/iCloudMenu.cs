/*
 * A side panel that fits itself to the left part of the view and lays out its enabler, reset and
 * cancel buttons and its text. It also draws an immediate-mode, two-step yes/no confirmation whose
 * step is held in CurrentDialog. The reset button sets the first step, OnGUI moves on to the
 * second step, and a second yes hands over to iCloudResetButton.SecondQuestionResult. Show and
 * Hide reset the dialog and switch the child planes and buttons.
 */
using UnityEngine;

public class iCloudMenu : MonoBehaviour
{
	public static iCloudMenu Instance { get; private set; }
	/// <summary>
	/// Showed reads the background sprite's enabled flag.
	/// </summary>
	public bool Showed { get { return sprite.enabled; } }
	public DialogType CurrentDialog { get; set; }
	
	[SerializeField]
	private iCloudEnablerButton enablerButton;
	[SerializeField]
	private iCloudResetButton resetButton;
	[SerializeField]
	private iCloudCancelButton cancelButton;
	[SerializeField]
	private iCloudPushButton pushButton;
	[SerializeField]
	private exSpriteFont headText;
	[SerializeField]
	private exSpriteFont text;
	// Bg
	private exSprite sprite;
	// Camera
	private Camera cam;
	/// <summary>
	/// This is the number of button heights that fit in the view height. It is also added to the
	/// panel's height in world units.
	/// </summary>
	private const float BUTTONS_IN_SCREEN = 10;
	void Awake() {
		Instance = this;
		sprite = GetComponent<exSprite>();
		cam = Camera.allCameras[0];
		// The panel is centred in the left 55% of the viewport, at depth 5 from the camera.
		transform.position = cam.ViewportToWorldPoint(new Vector3(0.275f, 0.5f, 5));
			
		float width = cam.ViewportToWorldPoint(new Vector3(0.55f, 0, 0)).x - cam.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
		// The height is twice the world y of the top edge, which is the full view height when the
		// camera is centred on y 0.
		float height = cam.ViewportToWorldPoint(new Vector3(0, 1f, 0)).y * 2;
			
		sprite.scale = new Vector2(width / sprite.width, (height + BUTTONS_IN_SCREEN) / sprite.height);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		
		// Example: orthographicSize 5 and button sprite height 1 give 10 / (10 * 1) = 1. The button's
		// sprite is read here, as its own Awake may not have run yet.
		float scale = cam.orthographicSize * 2 / (BUTTONS_IN_SCREEN * enablerButton.GetComponent<exSprite>().height);
		text.scale = new Vector2(scale, scale) * 0.6f;
		headText.scale = new Vector2(scale, scale);
		
		// Positions are fractions of the view height, relative to the panel's centre, and z -2
		// keeps them in front of the background.
		enablerButton.transform.localPosition = new Vector3(0, height * -0.25f, -2);
		resetButton.transform.localPosition = new Vector3(0, height * 0.45f, -2);
		cancelButton.transform.localPosition = new Vector3(0, height * -0.4f, -2);
		headText.transform.localPosition = new Vector3(0, height * 0.3f, -2);
		text.transform.localPosition = new Vector3(0, height * 0.15f, -2);
		enablerButton.SetScale(scale);
		resetButton.SetScale(scale);
		cancelButton.SetScale(scale);
		
		// reset mesh
		foreach (exSprite s in GetComponentsInChildren<exSprite>()) {
			s.ForceUpdateMesh(s.transform.GetComponent<MeshFilter>().sharedMesh);
		}
		foreach (exSpriteFont s in GetComponentsInChildren<exSpriteFont>()) {
			s.ForceUpdateMesh(s.transform.GetComponent<MeshFilter>().sharedMesh);
		}
	}

	public void Show() {
		// An open confirmation is dropped each time the panel is shown.
		CurrentDialog = DialogType.None;
		foreach (exPlane plane in GetComponentsInChildren<exPlane>()) {
            plane.enabled = true;
        }
		enablerButton.Refresh();
		enablerButton.Show();
		resetButton.Show();
		cancelButton.Show();
		// The push button is hidden even while the panel is shown.
		pushButton.Hide();
    }
	
  	public void Hide() {
		CurrentDialog = DialogType.None;
		enablerButton.Hide();
		resetButton.Hide();
		cancelButton.Hide();
		pushButton.Hide();
		foreach (exPlane plane in GetComponentsInChildren<exPlane>()) {
		    plane.enabled = false;
		}
    }

	void OnGUI () {
		// The box is a quarter of the screen in each direction, offset by one and a half quarters,
		// which centres it. For example, on an 800 by 600 screen it is 200 by 150 at (300, 225),
		// with its buttons at y 300.
		float buttonHeight = Screen.height * 0.25f;
        float buttonWidth = Screen.width * 0.25f;
        float offsetY = buttonHeight;
        switch (CurrentDialog) {
		case DialogType.None:
            break;
        case DialogType.FirstReally:
            GUI.Box(new Rect(1.5f * buttonWidth, 1.5f * buttonHeight, buttonWidth, buttonHeight), "Are you sure you want to delete the data?");
            if (GUI.Button(new Rect(1.5f * buttonWidth + BUTTONS_IN_SCREEN, offsetY*2, buttonWidth / 2 - 15, buttonHeight * 0.3f), "Yes")) {
                // The first yes only moves on to the second question, so a deletion needs two
                // confirmations.
                CurrentDialog = DialogType.SecondReally;
            }
            if (GUI.Button(new Rect(1.5f * buttonWidth + buttonWidth / 2 + 5, offsetY*2, buttonWidth / 2 - 15, buttonHeight * 0.3f), "No")) {
                CurrentDialog = DialogType.None;
            }
            break;
        case DialogType.SecondReally:
            GUI.Box(new Rect(1.5f * buttonWidth, 1.5f * buttonHeight, buttonWidth, buttonHeight), "Are you REALLY sure you want to delete the data?");
            if (GUI.Button(new Rect(1.5f * buttonWidth + BUTTONS_IN_SCREEN, offsetY*2, buttonWidth / 2 - 15, buttonHeight * 0.3f), "Yes")) {
                // Only this yes starts the reset, and CurrentDialog is left unchanged here.
                iCloudResetButton.SecondQuestionResult("Yes");
            }
            if (GUI.Button(new Rect(1.5f * buttonWidth + buttonWidth / 2 + 5, offsetY*2, buttonWidth / 2 - 15, buttonHeight * 0.3f), "No")) {
                CurrentDialog = DialogType.None;
            }
            break;
        }
	}
}
