/*
 * Singleton that reveals a mountain in two sprite groups and records the last phase passed to
 * Show. Hide disables every sprite in its hierarchy and records MountainPhase.Hide.
 */
using UnityEngine;

public class RightMountain : MonoBehaviour
{
    #region Constants and Properties

    public static RightMountain Instance { get; private set; }

	[SerializeField]private exSprite[] firstPhase;
	[SerializeField]private exSprite[] secondPhase;

    public MountainPhase CurrentState { get; private set; }

    #endregion



	public void Show(MountainPhase phase)
	{
		// Show only enables sprites and never disables the other group, so Body then HeadHand
		// shows both. Any other phase just updates CurrentState.
		switch (phase)
		{
			case MountainPhase.Body:
				foreach (exSprite s in firstPhase)
					s.enabled = true;
				break;
			case MountainPhase.HeadHand:
				foreach (exSprite s in secondPhase)
					s.enabled = true;
				break;
		}
		CurrentState = phase;
	}

	public void Hide()
	{
		foreach (exSprite s in GetComponentsInChildren<exSprite>())
			s.enabled = false;
		CurrentState = MountainPhase.Hide;
	}


	#region monobehaviors

    void Awake()
    {
		Instance = this;
    }

	#endregion
}
