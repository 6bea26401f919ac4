/*
 * The main menu's background screen. On waking it fits its sprite to the UI camera's height,
 * passes half of that scale to every child menu button, and then hides everything. OnShow and
 * OnHide switch the child buttons, link buttons, replay and video openers, and the background
 * animation on or off together. The last instance to wake is kept as a static instance.
 */
using UnityEngine;

public class MainMenuBackground : MenuScreen {
	private static MenuScreen instance;
	
	private exSprite sprite;
	
	[SerializeField]
	private MainMenuMusicButton musicButton;
	[SerializeField]
	private MainMenuSoundButton soundButton;
	[SerializeField]
	private MainMenuConfigButton configButton;
	[SerializeField]
	private MainMenuMarketButton marketButton;
	[SerializeField]
	private MainMenuHighscoresButton highscoreButton;
	[SerializeField]
	private MainMenuAchieveButton achieveButton;
	[SerializeField]
	private MainMenuFacebookButton facebookButton;
    [SerializeField]
    private MainMenuInfoButton infoButton;
	[SerializeField]
	private MainMenuShowMoreButton moreButton;
	[SerializeField]
	private MainMenuAchivmentsButton achivmentsButton;
	[SerializeField]
	private MenuBgAnim anim;
	/// <summary>
	/// This is the extra factor that menu buttons apply to their icon child and hit box on top of
	/// their own scale.
	/// </summary>
	public const float MAIN_MENU_BUTTON_SCALER = 1.25f;
	public static MenuScreen GetInstance() {
		return instance;
	}
	
	void Awake() {
		instance = this;
		sprite = GetComponent<exSprite>();
		Camera cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		// The sprite fills the view's height. For example, orthographicSize 5 and a sprite height
		// of 20 give 0.5, and the buttons then get 0.25.
		float scale = cam.orthographicSize * 2 / sprite.height;
		sprite.scale = new Vector2(scale, scale);
        foreach (BoxButton button in GetComponentsInChildren<BoxButton>()) {
            if (button is IMainMenuButton) {
                (button as IMainMenuButton).SetScale(scale * 0.5f);
            }
        }
		OnHide(false);
	}
	
	public override void OnShow() {
		MainMenuStats.LastLevelPack = -1;
		
		sprite.enabled = true;
		// The hierarchy is activated before the searches below, because GetComponentsInChildren
		// skips inactive objects by default.
		gameObject.SetActiveRecursively(true);
        foreach (BoxButton button in GetComponentsInChildren<BoxButton>()) {
            if (button is IMainMenuButton) {
                (button as IMainMenuButton).Show();
            }
        }
        // The hierarchy is activated before the searches below, because GetComponentsInChildren
        // skips inactive objects by default.
        foreach (LinkButton linkButton in GetComponentsInChildren<LinkButton>()) {
            linkButton.Show();
        }
        foreach (ComicsButtonReplay replay in GetComponentsInChildren<ComicsButtonReplay>()) {
            replay.Show();
        }
        foreach (VidoOpener video in GetComponentsInChildren<VidoOpener>()) {
            video.Show();
        }


        if (anim != null)
        {
            anim.OnShow();
        }
        else
        {
            Debug.LogWarning("Persey is null");
        }
	}
	
	public override void OnHide() {
		// The comics replay and the video button are hidden once shown, so not on waking.
		foreach (ComicsButtonReplay replay in GetComponentsInChildren<ComicsButtonReplay>()) {
			replay.Hide();
		}
		foreach (VidoOpener video in GetComponentsInChildren<VidoOpener>()) {
			video.Hide();
		}
		OnHide(true);
	}
	
	public void OnHide(bool gcControl) {
		// The buttons are hidden while they are still active, because the searches would not find
		// them after deactivation.
		foreach (BoxButton button in GetComponentsInChildren<BoxButton>()) {
			if (button is IMainMenuButton) {
                (button as IMainMenuButton).Hide();
			}
        }
        foreach (LinkButton linkButton in GetComponentsInChildren<LinkButton>()) {
            linkButton.Hide();
        }
		sprite.enabled = false;
		gameObject.SetActiveRecursively(false);
        // Only the root object is switched back on, so this screen stays alive while all of its
        // children stay off.
        gameObject.active = true;
        iCloudMenu.Instance.Hide();

        if (anim != null)
        {
            // The gcControl flag is passed straight to the animation's OnHide. Awake passes false
            // and the public OnHide passes true.
            anim.OnHide(gcControl);
        }
        else
        {
            Debug.LogWarning("Persey is null");
        }
	}

}
