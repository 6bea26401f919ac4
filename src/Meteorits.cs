/*
 * Singleton that launches its meteors in turn, wrapping to the first after the last. HideAll stops
 * every meteor and restarts the rotation.
 */
using UnityEngine;

public class Meteorits : MonoBehaviour
{
	[SerializeField] Meteor[] meteors;
	int curIndex;

	public static Meteorits Instance { get; private set; }

	public void AddMeteor()
	{
		// If the meteor picked after the wrap is still flying, it ignores Show, so that call
		// launches nothing.
		if (curIndex == meteors.Length)
			curIndex = 0;

		meteors[curIndex].Show();
		curIndex++;
	}

	public void HideAll()
	{
		curIndex = 0;
		foreach (Meteor m in meteors)
		{
			m.Hide();
		}
	}


	void Awake()
	{
		Instance = this;
	}
}
