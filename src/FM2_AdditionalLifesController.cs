using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of hearts on the UI, one per extra life (FM2_BonusLife.AdditionalLifes). A heart icon
/// given to it flies from where it appeared to the next slot of the row; hearts beyond the extra
/// lives left (spent or reset) are removed.
/// </summary>
public class FM2_AdditionalLifesController : MonoBehaviour
{
	public static FM2_AdditionalLifesController Instance { get; private set; }

	/// <summary>
	/// The first slot, in this object's local space; the next ones follow at slotSpacing.
	/// </summary>
	[SerializeField]
	private Vector3 firstSlot = Vector3.zero;

	[SerializeField]
	private Vector3 slotSpacing = new Vector3(1f, 0f, 0f);

	/// <summary>
	/// World units per second a heart flies to its slot.
	/// </summary>
	[SerializeField]
	private float flySpeed = 10f;

	private readonly List<FM2_Icon> hearts = new List<FM2_Icon>();

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Puts a heart in the row, starting at position. copyIcon: the caller keeps its icon (and
	/// removes it later), so the row takes a copy of it.
	/// </summary>
	public void AddBonusLife(Vector3 position, FM2_Icon icon, bool copyIcon)
	{
		if (icon == null)
		{
			return;
		}
		FM2_Icon heart = copyIcon ? (FM2_Icon)Instantiate(icon) : icon;
		heart.transform.parent = transform;
		heart.transform.position = position;
		hearts.Add(heart);
	}

	private Vector3 SlotPosition(int index)
	{
		return transform.TransformPoint(firstSlot + slotSpacing * index);
	}

	private void Update()
	{
		hearts.RemoveAll(h => h == null);
		int lives = Mathf.Max(0, FM2_BonusLife.AdditionalLifes);
		while (hearts.Count > lives)
		{
			FM2_Icon last = hearts[hearts.Count - 1];
			hearts.RemoveAt(hearts.Count - 1);
			Destroy(last.gameObject);
		}
		for (int i = 0; i < hearts.Count; i++)
		{
			Transform t = hearts[i].transform;
			t.position = Vector3.MoveTowards(t.position, SlotPosition(i), flySpeed * Time.deltaTime);
		}
	}
}
