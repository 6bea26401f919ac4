using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Emits particle bursts from shared particle systems: the first burst of an effect makes one live
/// copy of its prefab, and every later burst moves that copy to the spot and emits from it. A copy
/// lost with its scene is made again on the next burst.
/// </summary>
public static class ParticleEffectManager
{
	private static readonly Dictionary<ParticleSystem, ParticleSystem> copies = new Dictionary<ParticleSystem, ParticleSystem>();

	/// <summary>
	/// Emits count particles of the effect at position; nothing when the effect is not set.
	/// </summary>
	public static void EmitParticle(ParticleSystem effect, int count, Vector3 position)
	{
		if (effect == null)
		{
			return;
		}

		ParticleSystem copy;
		if (!copies.TryGetValue(effect, out copy) || copy == null)
		{
			copy = (ParticleSystem)Object.Instantiate(effect, position, Quaternion.identity);
			copies[effect] = copy;
		}

		copy.transform.position = position;
		copy.Emit(count);
	}
}
