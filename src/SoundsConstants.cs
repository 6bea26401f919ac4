/*
 * Holds shared sound constants: volume levels from 0.15 to 1.0 for effects and music themes, a 0.6
 * coefficient for runner replicas, and a 10 to 16 range for the interval between Persey replicas.
 */
using UnityEngine;

public class SoundsConstants 
{
	public const float PERSEY_VOLUME_BATTLE_HERMES = 1.0f;
	
	public const float HERMES_VOLUME_FLY_OUT_CIRCLE = 1.0f;
	
	public const float BONUS_VOLUME = 1.0f;
	
	public const float BULL_LAUNCH_VOLUME = 1.0f;

	public const float BULL_MOO_VOLUME = 1.0f;
	
	public const float SHEEP_FLY_LAND_VOLUME = 1.0f;
	
	public const float SHEEP_FLY_PLANE_VOLUME = 1.0f;

	public const float PERSEY_JUMP_ON_SUPPORT = 0.7f;
	
	public const float PERSEY_JUMP_VARIANT_2 = 1.0f;
	
	public const float PERSEY_JUMPON_SIMPLE = 1.0f;
	
	public const float MENU_THEME_VOLUME = 0.55f;
	
	public const float GAME_THEME_VOLUME = 0.56f;

	public const float GAME_THEME_2_VOLUME = 0.4f;
	
	public const float HERMES_RUN_THEME_VOLUME = 0.4f;
	
	public const float HERMES_THEME_VOLUME = 0.4f;
	
	public const float GAME_OVER_THEME = 0.15f;
	
	public const float MUSIC_AFTER_FINISH = 0.2f;
	
	/// <summary>
	/// Lower end of the replica interval range; keep it no greater than PERSEY_MAX_REPLIC_INTERVAL.
	/// </summary>
	public const float PERSEY_MIN_REPLIC_INTERVAL = 10f;
	
	public const float PERSEY_MAX_REPLIC_INTERVAL = 16f;
	
	public const float RUNNER_REPLIC_VOLUME_COEF = 0.6f;
}
