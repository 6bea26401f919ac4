/*
 * Emits count particles each time the object has moved more than distance in the XY plane since
 * the last burst, while playing and while time is not paused.
 */
using UnityEngine;


public class ParticlePerDistance : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem particleEffect;
	
	[SerializeField]
	private float distance;
	private float sqrDistance;
	
	[SerializeField]
	private int count;
	
	[SerializeField]
	private bool ZLocal; // to set object position Z as particle position Z
	
	[SerializeField]
	private float Z; // if ZLocal == FALSE
	
	private Transform selfTransform;
	
	private Vector2 prevPosition;

	public bool isPlayng{ get; private set;}
	
	void Awake()
	{
		selfTransform = transform;
		sqrDistance = distance * distance;
	}
	
	public void Play()
	{
		isPlayng = true;
		// Resetting the anchor means movement made while stopped does not fire a burst at once.
		prevPosition = selfTransform.position;
	}
	
	public void Stop()
	{
		isPlayng = false;
	}
	
	void Update()
	{
		if(isPlayng && Time.timeScale != 0f)
		{
			Vector2 currentPosition = selfTransform.position;
			
			// Comparing squared lengths against sqrDistance avoids a square root each frame.
			if((prevPosition - currentPosition).sqrMagnitude > sqrDistance)
			{
				float z = Z;
				if(ZLocal)
				{
					z = selfTransform.position.z;
				}
				ParticleEffectManager.EmitParticle(particleEffect, count, new Vector3(currentPosition.x, currentPosition.y, z));
				prevPosition = currentPosition;
			}
		}
	}
}
