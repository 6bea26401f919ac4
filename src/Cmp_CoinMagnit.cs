/*
 * Pulls coins within 7 units toward the object each frame, using a sphere cast along +z on the
 * coin layer.
 */
using UnityEngine;

public class Cmp_CoinMagnit : ComponentBase
{
    private const float m_radius = 7f;
    private const float m_inv_radius = 1 / m_radius;
	
	private readonly int m_layerMask = 1 << LayerMask.NameToLayer("_obstacles/Coin");
	
    public override void Initialize(bool firstInit) {}

    void Update()
    {
		// Pulls only while a magnet bonus or a magnet helmet is at work.
		if(Time.deltaTime <= 0f || !(PropertiesResolverMagnet.ValueUseBonus || PropertiesResolverMagnet.ValueUseHelmet))
			return;
			
		Vector3 playerPos = transform.position;
        foreach (var hit in Physics.SphereCastAll(playerPos, m_radius, Vector3.forward, 1f, m_layerMask))
        {
			Vector3 toPlayer = playerPos - hit.transform.position;
			float distance = toPlayer.magnitude;
			if(distance <= m_radius)
			{
				// A coin 3.5 units away moves 0.5 units this frame; a coin near the edge barely
				// moves.
				hit.transform.Translate(toPlayer.normalized * (1f - distance * m_inv_radius));
			}
		}
	}
}
