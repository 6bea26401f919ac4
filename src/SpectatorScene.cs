/*
 * A group of spectators that is shown and hidden as a unit. Show activates the hierarchy according
 * to the seating quality setting and re-randomizes each spectator. Hide either destroys the group
 * when it is unique or disables each spectator and deactivates everything but the root.
 */
using UnityEngine;

public class SpectatorScene : MonoBehaviour
{
	[SerializeField]
	public float points = 100;
	
	private Spectator[] children;

	[SerializeField]
	private bool unique;
	
	public bool IsUnique()
	{
		return unique;
	}

	void Awake()
	{
		// Collected once in Awake, so spectators added later are not refreshed or disabled.
		children = GetComponentsInChildren<Spectator>();
		useGUILayout = false;
	}

	public void Show()
	{
		gameObject.SetActiveRecursively(QualityEnabler.EnableSeatingObjects);
		
		foreach (Spectator child in children)
			child.Refresh();
	}

	public bool Hide()
	{
		if (unique)
		{
			Destroy(gameObject);
			gameObject.SetActiveRecursively(false);
			// The root is reactivated after the recursive deactivation, so only its children stay
			// inactive.
			gameObject.active = true;
			return false;
		}

		foreach (Spectator child in children)
			child.Disable();

		gameObject.SetActiveRecursively(false);
		gameObject.active = true;
		return true;
	}
}
