/*
 * Singleton that reveals its volcanos one per AddVolcano call, in array order, each enabled and
 * played from the ShowUp state. Hide disables them all and restarts the order.
 */
using UnityEngine;

public class SmallVolcanoManager : MonoBehaviour 
{
	[SerializeField]private Interpolator[] volcanos;
	int curIndex;

	public static SmallVolcanoManager Instance { get; private set; }

	public void AddVolcano()
	{
		// Calls after the last volcano do nothing until Hide resets the index.
		if (curIndex < volcanos.Length)
		{
			volcanos[curIndex].GetComponentInChildren<exSprite>().enabled = true;
			volcanos[curIndex].SetState(InterpolationState.ShowUp);
			volcanos[curIndex].Play();
			curIndex++;
		}
	}

	public void Hide()
	{
		foreach (Interpolator v in volcanos)
			v.GetComponentInChildren<exSprite>().enabled = false;
		
		curIndex = 0;
	}


	void Awake()
	{
		Instance = this;
	}
}
