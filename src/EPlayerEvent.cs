/// <summary>
/// Events the player sends to its IPlayer listeners through PlayerEvent.
/// </summary>
public enum EPlayerEvent
{
	/// <summary>The player left the ground without a jump.</summary>
	Fly,
	/// <summary>Hit while running.</summary>
	DamageRun,
	/// <summary>Hit while in the air.</summary>
	DamageJump,
	/// <summary>Gliding started.</summary>
	LevitationStart,
	/// <summary>Gliding ended.</summary>
	LevitationEnd,
	/// <summary>Tried to glide without the cape: the player falls.</summary>
	LevitationNoCloak
}
