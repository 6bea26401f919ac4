using UnityEngine;

/// <summary>
/// The combo popup, a pooled object ("_effects/Combo") shown on the UI camera: it shows the combo
/// count while the combo lasts and the coins it paid when it ends; its visual returns it to the pool
/// when the coin animation ends.
/// </summary>
public class Combo : PlayObject
{
	private Cmp_ComboVisual visual;

	public override string GetKeyName()
	{
		return "_effects/Combo";
	}

	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			visual = GetComponentInChildren<Cmp_ComboVisual>();
		}
	}

	/// <summary>
	/// Shows the count of the running combo.
	/// </summary>
	public void UpdateComboNumber(int comboNumber)
	{
		visual.UpdateComboNumber(comboNumber);
	}

	/// <summary>
	/// Shows the coins the ended combo paid.
	/// </summary>
	public void UpdateCointNumber(int coins)
	{
		visual.UpdateCoinNumber(coins);
	}
}
