using UnityEngine;

/// <summary>
/// A place on a model (the manikin's head, the player's head) that wears one outfit:
/// SetOutfitInstance replaces the outfit hanging there with a copy of the given one. On a pooled
/// wearer each initialization hangs the helmet worn in the saved outfit, and what it does joins
/// the wearer.
/// </summary>
public class OutfitLinker : ComponentBase
{
	private OutfitItem instance;

	public override void Initialize(bool firstInit)
	{
		SetOutfitInstance(OutfitManager.GetOutfitInTypeSlot(OutfitType.HELMET, null));
	}

	/// <summary>
	/// Removes the current outfit and hangs a copy of item here at the linker's origin; null only
	/// removes.
	/// </summary>
	public void SetOutfitInstance(OutfitItem item)
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
		if (item == null)
		{
			return;
		}
		instance = (OutfitItem)Instantiate(item);
		Transform t = instance.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		instance.gameObject.layer = gameObject.layer;
		instance.Initialize(playObject != null);
		if (playObject != null && instance.Bonus != null)
		{
			// The wearer's AddComponentBase starts the part as a reused one; it is new here.
			playObject.AddComponentBase(instance.Bonus).Initialize(playObject, true);
		}
	}
}
