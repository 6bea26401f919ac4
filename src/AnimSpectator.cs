using UnityEngine;

public class AnimSpectator : Spectator
{
	public float    animRandom;
	public float[] randomPoint;

	private exSpriteAnimation exAnim;

	private void Awake()
	{
		exAnim = GetComponent<exSpriteAnimation>();
	}

	/// <summary>
	/// Picks a clip by the randomPoint weights when more than one is given (the last clip takes
	/// what the weights before it leave), otherwise uniformly. Playback starts at a random offset
	/// up to animRandom.
	/// </summary>
	public override void Refresh()
	{
		exSpriteAnimClip[] clips     = exAnim.animations.ToArray();
		float            clipCount = clips.Length;

		double w = random.NextDouble();
		float t = (float)random.NextDouble();

		int i;
		if (randomPoint.Length > 1)
		{
			float d = 0;
			for (i = 0; i < randomPoint.Length - 1; ++i)
			{
				// e.g. weights {0.3, 0.7} with w 0.5 pick clip 1.
				if (w < d + randomPoint[i])
					break;
				
				d += randomPoint[i];
			}
		}
		else
		{
			i = (int)(w * clipCount);
		}

		float start = t * animRandom;
		exAnim.Play(clips[i].name, start);
	}

	public override void Disable()
	{
	}
}
