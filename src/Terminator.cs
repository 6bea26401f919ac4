/*
 * Singleton that shows its main sprite and, separately, a laser sprite. Hide disables every sprite
 * in its hierarchy, so both must be shown again afterward.
 */
using UnityEngine;

public class Terminator : MonoBehaviour
{
	#region Constants and Properties

	public static Terminator Instance { get; private set; }

	[SerializeField]private exSprite termSprite;
	[SerializeField]private exSprite laser;

	#endregion



	public void Show()
	{
		termSprite.enabled = true;
	}

	public void ShowLaser()
	{
		laser.enabled = true;
	}
	
	public void Hide()
	{
		foreach (exSprite s in GetComponentsInChildren<exSprite>())
			s.enabled = false;
	}



	void Awake()
	{
		Instance = this;
	}
}
