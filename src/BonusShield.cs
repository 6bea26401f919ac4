using UnityEngine;

/// <summary>
/// Bonus class for the shield.
/// While active it keeps the current player invulnerable; in the Hermes battle it takes one attack
/// in the hero's stead and is then deactivated by the battle.
/// </summary>
public class BonusShield : Bonus
{
	private const string SOUNDS_BONUS_SHIELD = "Objects/ShieldBonus";

	/// <summary>Chance in percent that a shield bonus is created where the level offers one.</summary>
	private const float VIEW_CHANCE = 30f;

	/// <summary>
	/// Invulnerability given each update; it is renewed every frame, so the protection ends this
	/// long after the shield does.
	/// </summary>
	private const float PROTECTION_TIME = 0.1f;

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

	public override string GetKeyName()
	{
		return "_obstacles/bonusShield";
	}

	protected override void ActivateBonus()
	{
		if (state == States.Activated)
		{
			return;
		}

		base.ActivateBonus();
		Protect();

		PlaySound(SOUNDS_BONUS_SHIELD);
	}

	protected override void OnDeactivate()
	{
		if (state == States.Activated)
		{
			base.OnDeactivate();
		}
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		if (state == States.Activated)
		{
			Protect();
		}
	}

	/// <summary>
	/// The player object changes with every rider switch, so the one in GameInfo is protected anew
	/// each time.
	/// </summary>
	private void Protect()
	{
		PlayObject player = GameInfo.GetInstance().Player;
		if (player != null)
		{
			player.SetInvulnerableTime(PROTECTION_TIME);
		}
	}

	public override bool ChanceToCreate
	{
		get
		{
			// Random.Range with int arguments excludes 100, so the roll is 1 to 99.
			return Random.Range(1, 100) <= VIEW_CHANCE + PropertiesResolverShield.ValueViewChanceHelmet;
		}
	}
}
