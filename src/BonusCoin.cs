/*
 * Bonus subclass whose activation spawns a MegaCoin at the bonus position through
 * PlayObjectStorage, immediately calls its OnCollected, and plays a pickup sound. Each Awake
 * overwrites the static instance, so Instance returns the most recently awakened BonusCoin, and a
 * second activation while Activated returns early.
 */
using UnityEngine;

/// <summary>
/// Bonus class for coins.
/// Activates additional coin.
/// </summary>
public class BonusCoin : Bonus
{
	private const string SOUNDS_BONUS_COIN = "Objects/Coin/TakeSuper";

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
	
	public override void Initialize(bool firstInit = false)
	{
		// The base always receives false here, whatever firstInit the caller passed.
		base.Initialize(false);
		timeBeforeDeavtivateAnimation = 0.6f;
	}

	public override string GetKeyName()
	{
		return "_obstacles/bonusCoin";
	}

	protected override void ActivateBonus()
    {
        if (state == States.Activated)
        {
            return;
        }
		useTime = false;

		base.ActivateBonus();
		(PlayObjectStorage.GetInstance().CreatePlayObjectByName("_obstacles/MegaCoin", transform.position, Quaternion.identity, null, false) as MegaCoin).OnCollected();

		PlaySound(SOUNDS_BONUS_COIN);
    }

    protected override void OnDeactivate()
    {
        if (state == States.Activated)
        {

            base.OnDeactivate();
        }
    }
	
	public override bool ChanceToCreate
	{
		get
		{
			return true;
		}
	}

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
	
	public override void DestroyThis()
	{
		// Deactivation runs before the scale reset and base teardown, and it only reaches the base
		// while still Activated.
		OnDeactivate();
		SetNormalScale();
		base.DestroyThis();
	}
}
