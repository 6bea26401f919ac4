/*
 * Adds a downward acceleration of 20 units per second squared to the play object's rigidbody
 * velocity every frame.
 */
using UnityEngine;

public class Cmp_CustomGravity : ComponentBase
{
    private Rigidbody m_rigidbody;
	private Vector3 m_gravity = new Vector3(0f, -20f, 0f);

    public override void Initialize(bool firstInit)
    {
	    m_rigidbody = playObject.rigidbody;
    }

    void Update()
    {
		m_rigidbody.velocity += Time.deltaTime * m_gravity;
	}
}
