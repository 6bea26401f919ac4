/*
 * A main-menu button that opens the iCloud menu on a click and closes it on the next click. It
 * enlarges while pressed and returns to normal size when released. It publishes itself through the
 * static Instance set in Awake, and turns its GameObject off in Awake and again in Start. SetScale
 * resizes the button, plate and alarm sprites and recomputes the touch box. Refresh picks the
 * NORMAL or PUSHED frame from the iCloud activation flag.
 */
using UnityEngine;

public class MainMenuIcloudButton : BoxButton, IMainMenuButton
{
	private const string PUSHED = "icloud_pushed";
	private const string NORMAL = "icloud";

	private exSprite sprite;

	[SerializeField]
	private exSprite plate;

	[SerializeField]
	private exSprite alarm;

	public static MainMenuIcloudButton Instance { get; private set; }

	public void Show()
	{
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
	}

	public void SetScale(float scale)
	{
		// Every size below uses 90% of the requested scale; for scale 1, a child width of 2 and a
		// scaler of 1, width becomes 1.8 and offset_x becomes -0.9, which centres the box on the
		// button.
		scale *= 0.9f;
		Vector2 scaleVector = new Vector2(scale, scale);

		GetComponent<exSprite>().scale = scaleVector;
		plate.scale = scaleVector * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;
		// The alarm sprite is drawn at three quarters of the button scale.
		alarm.scale = scaleVector * 0.75f;

		foreach (exSprite sprite in transform.GetComponentsInChildren<exSprite>())
		{
			// Each exSprite in the hierarchy, the button itself included, writes its new scale
			// into its shared mesh.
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
		transform.localScale = Vector3.one * 1.1f;
	}

	public override void Click()
	{
        Out();
        // The same button both opens and closes the menu, depending on the menu's Showed flag.
        if (iCloudMenu.Instance.Showed)
        {
            iCloudMenu.Instance.Hide();
        }
        else
        {
            iCloudMenu.Instance.Show();
        }
	}

	public override void Out()
	{
		transform.localScale = Vector3.one;
	}

    public void Refresh()
    {
        // NORMAL is shown while iCloud is activated and PUSHED while it is not.
        sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(Game_iCloudManager.GetInstance().IsActivated ? NORMAL : PUSHED), false);
        sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
    }

	private void Start()
	{
		gameObject.SetActiveRecursively(false);
	}

	private void Awake()
	{
        // Instance is only valid once this object has run Awake.
        Instance = this;
        sprite = GetComponent<exSprite>();
        if (gameObject != null)
        {
            gameObject.SetActiveRecursively(false);
        }
	}
}
