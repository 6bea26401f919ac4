/*
 * Singleton scene actor built from a boat sprite, a figure sprite and a group of zombie sprites.
 * Show turns on the boat and figure with the normal image at the alive anchor. SetZombies swaps
 * the figure to the dead image at the dead anchor and turns on every sprite under zombies. Hide
 * clears Showed and turns off all sprites in this hierarchy.
 */
using UnityEngine;

public class Haron : MonoBehaviour
{
    #region Constants
	#endregion

	private const string HARON_NORMAL = "haron_alone";
	private const string HARON_DEAD = "haron_dead";

    #region Properties and Variables

    public static Haron Instance { get; private set; }
    public bool Showed { get; private set; }

	[SerializeField]private exSprite boat;
	[SerializeField]private exSprite haron;
	[SerializeField]private Transform zombies;

	[SerializeField]private Transform haronAlive;
	[SerializeField]private Transform haronDead;

	#endregion



	public void Show()
	{
		Showed = true;

		boat.enabled = haron.enabled = true;
		haron.SetSprite(haron.atlas, haron.atlas.GetIndexByName(HARON_NORMAL));
		haron.transform.localPosition = haronAlive.localPosition;
	}

	public void SetZombies()
	{
		haron.SetSprite(haron.atlas, haron.atlas.GetIndexByName(HARON_DEAD));
		haron.transform.localPosition = haronDead.localPosition;

		foreach (exSprite s in zombies.GetComponentsInChildren<exSprite>())
			s.enabled = true;
	}

	public void Hide()
	{
		Showed = false;
		foreach (exSprite s in GetComponentsInChildren<exSprite>())
			s.enabled = false;
	}


	#region monobehaviors

	void Awake()
	{
		Instance = this;
	}

	#endregion
}
