using UnityEngine;

/// <summary>
/// A place on a model (the manikin's head) that wears one outfit: SetOutfitInstance replaces the
/// outfit hanging there with a copy of the given one.
/// </summary>
public class OutfitLinker : MonoBehaviour
{
	private OutfitItem instance;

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
		instance.Initialize(false);
	}
}
