using UnityEngine;

/// <summary>
/// An objective's icon: its sprite shows the atlas element named after the IconType, and its child
/// sprites are the difficulty stars.
/// </summary>
public class IconController : MonoBehaviour
{
	private exSprite sprite;
	private IconType currentIcon;

	private void Awake()
	{
		sprite = GetComponent<exSprite>();
	}

	public IconType GetCurrentIcon()
	{
		return currentIcon;
	}

	public void SetIcon(IconType icon)
	{
		currentIcon = icon;
		if (sprite == null)
		{
			sprite = GetComponent<exSprite>();
		}
		if (sprite == null || sprite.atlas == null)
		{
			return;
		}
		int index = sprite.atlas.GetIndexByName(icon.ToString());
		if (index < 0)
		{
			Debug.LogWarning("IconController: no sprite " + icon);
			return;
		}
		sprite.SetSprite(sprite.atlas, index);
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter != null)
		{
			sprite.ForceUpdateMesh(filter.sharedMesh);
		}
	}

	/// <summary>
	/// Shows as many stars as the difficulty (1 to 4): the first children are switched on, the
	/// rest off.
	/// </summary>
	public void SetStarsByDifficult(int difficult)
	{
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			exSprite star = transform.GetChild(i).GetComponent<exSprite>();
			if (star != null)
			{
				star.enabled = i < difficult;
			}
		}
	}
}
