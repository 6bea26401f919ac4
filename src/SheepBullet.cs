using UnityEngine;

/// <summary>
/// A sheep shot from the slingshot (PlayerExtenser): it flies as it was launched and goes back to
/// the pool once left behind.
/// </summary>
public class SheepBullet : PlayObject
{
	public override string GetKeyName()
	{
		return "_other/SheepBullet";
	}
}
