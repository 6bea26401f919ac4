/*
 * A main-menu button that opens the market and carries a count badge. Awake builds the badge under
 * the first child sprite and moves the badge tree onto the UI_Components layer with the badge
 * materials. It then registers the button with MarketVisualModel. Click activates MarketPlace and
 * sets the model's Showed flag. Update closes MarketPlace whenever that flag is cleared while the
 * market is still showing. SetBadgeValue moves and grows the badge between two fixed poses.
 */
using UnityEngine;

public class MainMenuMarketButton : BoxButton, MarketVisualModel.MarketPlaceBadge, IMainMenuButton
{
	private const string PUSHED = "matket_pushed";
	private const string NORMAL = "market";

	[SerializeField]
	private MarketUI_Opening opening;

	private exSprite sprite;
	private exSprite child0;

	private MarketGUI_Badge badge;

	[SerializeField]
	private Material badgeMaterial;

	[SerializeField]
	private Material badgeFontMaterial;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 0);
		MarketVisualModel.Instance.UpdateBadges();
	}

	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
	}

	public void SetScale(float scale)
	{
		// SetScale can run before Awake, so child0 is fetched here if Awake has not cached it yet.
		if (child0 == null)
		{
			child0 = transform.GetChild(0).GetComponent<exSprite>();
		}
		scale *= 0.9f;
		Vector2 scaleVector = new Vector2(scale, scale);
		
		GetComponent<exSprite>().scale = scaleVector;
		child0.scale = scaleVector * MainMenuBackground.MAIN_MENU_BUTTON_SCALER;

		foreach (exSprite sprite in transform.GetComponentsInChildren<exSprite>())
		{
			sprite.ForceUpdateMesh(sprite.transform.GetComponent<MeshFilter>().sharedMesh);
		}

		// The touch box is based on the plate child at 90% of the requested scale times the
		// scaler, with a negative half offset so the box is centred.
		offset_x = (width = child0.width * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
		offset_y = (height = child0.height * scale * MainMenuBackground.MAIN_MENU_BUTTON_SCALER) / -2f;
	}
	
	public void SetBadgeValue(float f)
	{
		// f is inverted before it drives the pose: f = 1 gives the base pose (scale 0.6, the Awake
		// position), f = 0 gives scale 0.8 at the raised position, and f = 0.5 gives scale 0.7
		// halfway between.
		f = 1f - f;

		

		Transform badgeTransform = badge.transform;
		badgeTransform.localScale = Vector3.Lerp(new Vector3(0.6f, 0.6f, 1f), new Vector3(0.8f, 0.8f, 1f), f);
		badgeTransform.localPosition = Vector3.Lerp(new Vector3(0.5028896f, 0.5188549f, -0.6334499f), new Vector3(0.5904436f, 0.6122465f, -0.6334499f), f);
	}

	public override void Down()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(PUSHED), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		// While pressed, the button is drawn at 1.21 times its normal size.
		transform.localScale = Vector3.one * 1.1f * 1.1f;
	}

	public override void Click()
	{
		Out();
		
		MarketPlace.Instance.gameObject.SetActiveRecursively(true);
		MarketPlace.Instance.Show(-1);
		MarketVisualModel.Instance.Showed = true;
	}

    private void Update()
    {
        // Closing is driven by the model flag, so once other code clears Showed, the market is
        // hidden on the next frame.
        if (!MarketVisualModel.Instance.Showed && MarketPlace.Instance.IsShowed)
        {
            MarketPlace.Instance.Hide();
        }
    }

	public override void Out()
	{
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(NORMAL), false);
		sprite.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
		transform.localScale = Vector3.one;
	}

	private void SetLayerToBadge(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		
		Renderer r = root.renderer;
		// A renderer that already uses badgeFontMaterial keeps it; every other renderer in the
		// subtree gets badgeMaterial.
		if(r != null && r.sharedMaterial != badgeFontMaterial)
			r.sharedMaterial = badgeMaterial;
		
		// Iterate over all children.
		foreach (Transform child in root)
		{
			SetLayerToBadge(child, layer);
		}
	}

	public bool NeedUpdate()
	{
		// Always true, so the model treats this badge as needing an update every time it asks.
		return true;
	}

	public void UpdateBadge(int count)
	{
		badge.SetValue(count);
	}

	private void Awake()
	{
		sprite = transform.GetComponent<exSprite>();
		child0 = transform.GetChild(0).GetComponent<exSprite>();
		badge = MarketGUI_Badge.CreateBadge(MarketVisualModel.Instance.BadgeModel, MarketVisualModel.Instance.CategoryTextFont, badgeFontMaterial, child0.transform, new Vector3(0.5028896f, 0.5188549f, -0.6334499f));
		// The starting scale and position match the f = 1 end of SetBadgeValue.
		badge.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
		SetLayerToBadge(badge.transform, LayerMask.NameToLayer("UI_Components"));
		// Registration happens after the badge exists, because UpdateBadge dereferences badge.
		MarketVisualModel.Instance.AddMarketPlace(this);
	}
}
