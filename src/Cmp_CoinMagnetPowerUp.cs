/*
 * Pulls coins within 3 units toward the object each frame. It is enabled only if the market
 * controller and its magnet exist at Initialize.
 */
using UnityEngine;

public class Cmp_CoinMagnetPowerUp : ComponentBase
{
    private const float m_radius = 3f;
    private const float m_inv_radius = 1 / m_radius;

	private FM_Controller marketConstroller;
	private readonly int m_layerMask = 1 << LayerMask.NameToLayer("_obstacles/Coin");

    public override void Initialize(bool firstInit)
    {
		if(firstInit)
		{
			marketConstroller  = FM_Controller.Instance;
		}

		enabled = (marketConstroller != null) && (marketConstroller.magnet !=null);
    }
		
    void Update()
    {
		if(Time.deltaTime <= 0f)
			return;
			
		Vector3 playerPos = transform.position;
        foreach (var hit in Physics.SphereCastAll(playerPos, m_radius, Vector3.forward, 1f, m_layerMask))
        {
			Vector3 toPlayer = playerPos - hit.transform.position;
			float distance = toPlayer.magnitude;
			if(distance <= m_radius)
			{
				// The step is per frame, not scaled by time, and shrinks with distance: a coin 1.5
				// units away moves 0.5 units.
				hit.transform.Translate(toPlayer.normalized * (1f - distance * m_inv_radius));
			}
		}
	}
}
