using UnityEngine;

/// <summary>
/// A small badge with a number (the count of new market items) hung on a button. It is hidden
/// while the number is 0.
/// </summary>
public class MarketGUI_Badge : MonoBehaviour
{
	private exSpriteFont text;

	/// <summary>
	/// Builds a badge from model (a bare object when null) under parent at localPosition, with a
	/// copy of font for its number drawn with fontMaterial. It starts at 0, hidden.
	/// </summary>
	public static MarketGUI_Badge CreateBadge(GameObject model, exSpriteFont font, Material fontMaterial, Transform parent, Vector3 localPosition)
	{
		GameObject go = model != null ? (GameObject)Instantiate(model) : new GameObject();
		go.name = "Badge";
		Transform t = go.transform;
		t.parent = parent;
		t.localPosition = localPosition;
		t.localRotation = Quaternion.identity;

		MarketGUI_Badge badge = go.GetComponent<MarketGUI_Badge>();
		if (badge == null)
		{
			badge = go.AddComponent<MarketGUI_Badge>();
		}
		if (font != null)
		{
			exSpriteFont text = (exSpriteFont)Instantiate(font);
			Transform textTransform = text.transform;
			textTransform.parent = t;
			// Just in front of the badge's plate.
			textTransform.localPosition = new Vector3(0f, 0f, -0.01f);
			textTransform.localRotation = Quaternion.identity;
			if (fontMaterial != null && text.renderer != null)
			{
				text.renderer.sharedMaterial = fontMaterial;
			}
			badge.text = text;
		}
		badge.SetValue(0);
		return badge;
	}

	public void SetValue(int value)
	{
		if (text != null)
		{
			text.text = value.ToString();
			MeshFilter filter = text.GetComponent<MeshFilter>();
			if (filter != null)
			{
				text.ForceUpdateMesh(filter.sharedMesh);
			}
		}
		bool visible = value > 0;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}
}
