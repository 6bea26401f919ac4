using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The market's looks and open state: the badge model and font, the shader of the scrolled items,
/// whether the market UI is open (Showed), and the badges (such as the main menu's market button)
/// that show how many market items are new.
/// </summary>
public class MarketVisualModel : MonoBehaviour
{
	/// <summary>
	/// Something that shows the number of new market items.
	/// </summary>
	public interface MarketPlaceBadge
	{
		/// <summary>True while the badge wants its number.</summary>
		bool NeedUpdate();

		void UpdateBadge(int count);
	}

	private static MarketVisualModel instance;

	[SerializeField]
	private GameObject badgeModel;

	[SerializeField]
	private exSpriteFont categoryTextFont;

	[SerializeField]
	private Shader scrollItemsShaderAdd;

	private readonly List<MarketPlaceBadge> badges = new List<MarketPlaceBadge>();

	/// <summary>
	/// The scene's model; when the scene has none, a bare one is made (with no badge model, font or
	/// shader).
	/// </summary>
	public static MarketVisualModel Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (MarketVisualModel)FindObjectOfType(typeof(MarketVisualModel));
			}
			if (instance == null)
			{
				instance = new GameObject("MarketVisualModel").AddComponent<MarketVisualModel>();
			}
			return instance;
		}
	}

	public GameObject BadgeModel
	{
		get { return badgeModel; }
	}

	public exSpriteFont CategoryTextFont
	{
		get { return categoryTextFont; }
	}

	public Shader ScrollItemsShaderAdd
	{
		get { return scrollItemsShaderAdd; }
	}

	/// <summary>
	/// True while the market UI is open.
	/// </summary>
	public bool Showed { get; set; }

	public void AddMarketPlace(MarketPlaceBadge badge)
	{
		if (badge != null && !badges.Contains(badge))
		{
			badges.Add(badge);
		}
	}

	/// <summary>
	/// Gives every badge that asks for it the number of market items not seen yet.
	/// </summary>
	public void UpdateBadges()
	{
		badges.RemoveAll(IsGone);
		int count = FM_Item.NewItemsCount();
		foreach (MarketPlaceBadge badge in badges)
		{
			if (badge.NeedUpdate())
			{
				badge.UpdateBadge(count);
			}
		}
	}

	private static bool IsGone(MarketPlaceBadge badge)
	{
		object o = badge;
		return o == null || (o is Object && (Object)o == null);
	}

	private void Awake()
	{
		instance = this;
	}
}
