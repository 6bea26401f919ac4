/*
 * Bonus subclass that turns on the magnet flag in PropertiesResolverMagnet for the bonus's active
 * time, plays a sound and adds magnet achievement progress. Deactivation clears the flag only if
 * the bonus was Activated.
 */
using UnityEngine;

/// <summary>
/// Bonus class for magnet bonus.
/// Saves state, changes application states and activates/deactivates magnet.
/// </summary>
public class BonusMagnet : Bonus
{
	private const string SOUNDS_BONUS_MAGNET = "Objects/MagnetBonus";

	private static Bonus instance;

	public static Bonus Instance {
		get {
			return instance;
		}
	}

	private void Awake()
	{
		instance = this; // Initializes singleton.
	}

	#region implemented abstract members of Bonus

	public override string GetKeyName()
	{
		return "_obstacles/bonusMagnet";
	}

	protected override void ActivateBonus()
    {
        if (state == States.Activated)
        {
            return;
        }
		
		// Duration is re-read from the resolver on each activation.
		activeTime = PropertiesResolverMagnet.ValueActiveTimeBonus;

		PropertiesResolverMagnet.ValueUseBonus = true;
		
		base.ActivateBonus();
		
		PlaySound(SOUNDS_BONUS_MAGNET);

        AchievementsListener.AddProgress(AchNames.MAGNET, 10);
    }

    protected override void OnDeactivate()
    {
        if (state == States.Activated)
        {
            PropertiesResolverMagnet.ValueUseBonus = false;
            base.OnDeactivate();
        }
    }
	
	public override bool ChanceToCreate
	{
		get
		{
			// Random.Range with ints excludes the upper bound, so rolls run from 1 to 99; a total
			// of 50 passes on 50 of the 99 rolls.
			return Random.Range(1, 100) <= PropertiesResolverMagnet.ValueViewChanceTotal;
		}
	}

	#endregion
}
