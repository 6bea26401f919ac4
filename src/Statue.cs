using UnityEngine;

/// <summary>
/// The record statue. LevelGenerator places the standing one where the run reaches the saved survival
/// record, and drops a falling one (a prefab of its own, with a body that falls) on the player who
/// died beyond the record. When the falling one lands, on the ground or on what lies there, the
/// game-over menu follows after menuDelay seconds.
/// </summary>
public class Statue : PlayObject
{
	/// <summary>
	/// The pool key: "_obstacles/HighScoreStatue", or "_obstacles/HighScoreStatueFall" on the falling
	/// prefab.
	/// </summary>
	[SerializeField]
	private string keyName = "_obstacles/HighScoreStatue";

	[SerializeField]
	private float menuDelay = 1f;

	/// <summary>
	/// Plays the sound of passing the record.
	/// </summary>
	public Cmp_StatueSounds sounds;

	private bool landed;

	public override string GetKeyName()
	{
		return keyName;
	}

	public override void Initialize(bool firstInit)
	{
		landed = false;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (landed)
		{
			return;
		}

		landed = true;
		if (null != LevelGenerator.Instance)
		{
			LevelGenerator.Instance.ShowMenu(menuDelay);
		}
	}
}
