using UnityEngine;

/// <summary>
/// An outfit (a helmet) as a model part or a preview. On Perseus' model (Initialize(true)) it is
/// shown only while it is the outfit worn in its slot, and it is then the worn instance that
/// OutfitManager hands out. BuildIcon makes a copy to show in the UI.
/// </summary>
public class OutfitItem : MonoBehaviour
{
	/// <summary>
	/// The outfit's name: how the inventory and the slots in prefs refer to it.
	/// </summary>
	public string outfitName;

	[SerializeField]
	private OutfitType type = OutfitType.HELMET;

	[SerializeField]
	private OutfitItemAchieveType achieveType = OutfitItemAchieveType.WIN_BATTLE;

	/// <summary>
	/// What wearing it does: a prefab holding the helmet's HelmetBase, joined to the wearer.
	/// </summary>
	[SerializeField]
	private Transform bonus;

	public Transform Bonus
	{
		get { return bonus; }
	}

	public OutfitType Type
	{
		get { return type; }
	}

	public OutfitItemAchieveType AchieveType
	{
		get { return achieveType; }
	}

	/// <summary>
	/// onModel: the item is part of a character model, so it shows only if it is the outfit worn
	/// in its slot (and becomes the worn instance); otherwise it is a preview and shows as it is.
	/// </summary>
	public void Initialize(bool onModel)
	{
		OutfitManager.Register(this);
		if (!onModel)
		{
			return;
		}
		bool worn = OutfitManager.IsWorn(this);
		SetVisible(worn);
		if (worn)
		{
			OutfitManager.SetWornInstance(this);
		}
	}

	/// <summary>
	/// A new life or level: the worn outfit is put back on view (a helmet knocked off in the last
	/// life returns to the head).
	/// </summary>
	public void LevelStart()
	{
		SetVisible(true);
	}

	/// <summary>
	/// A copy of this outfit for the UI: on the UI_Components layer, with no parent.
	/// </summary>
	public OutfitItem BuildIcon()
	{
		OutfitItem icon = (OutfitItem)Instantiate(this);
		icon.transform.parent = null;
		SetLayer(icon.transform, LayerMask.NameToLayer("UI_Components"));
		icon.SetVisible(true);
		return icon;
	}

	/// <summary>
	/// Where to put the item so that the given point of its picture (for example the middle of
	/// its top edge for UpperCenter) lands on the parent's origin: the offset from that point to
	/// the item's pivot, in world units.
	/// </summary>
	public Vector3 GetSnapPos(TextAnchor anchor)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		if (renderers.Length == 0)
		{
			return Vector3.zero;
		}
		Bounds bounds = renderers[0].bounds;
		for (int i = 1; i < renderers.Length; i++)
		{
			bounds.Encapsulate(renderers[i].bounds);
		}

		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		Vector3 point = bounds.center;
		switch (anchor)
		{
			case TextAnchor.UpperLeft: case TextAnchor.MiddleLeft: case TextAnchor.LowerLeft:
				point.x = min.x;
				break;
			case TextAnchor.UpperRight: case TextAnchor.MiddleRight: case TextAnchor.LowerRight:
				point.x = max.x;
				break;
		}
		switch (anchor)
		{
			case TextAnchor.UpperLeft: case TextAnchor.UpperCenter: case TextAnchor.UpperRight:
				point.y = max.y;
				break;
			case TextAnchor.LowerLeft: case TextAnchor.LowerCenter: case TextAnchor.LowerRight:
				point.y = min.y;
				break;
		}

		Vector3 snap = transform.position - point;
		snap.z = 0f;
		return snap;
	}

	private void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}

	private static void SetLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root)
		{
			SetLayer(child, layer);
		}
	}

	private void OnDestroy()
	{
		OutfitManager.Unregister(this);
	}
}
