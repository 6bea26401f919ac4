/// <summary>
/// Flying coin control.
/// </summary>
using UnityEngine;

public class CoinControl : MonoBehaviour
{
	public UnityEngine.ParticleSystem	endEffect;

	public Vector3	targetOffset;

	//--------------------------------------------------------------
	public Vector3 startOffset
	{
		get
		{
			return _startOffset;
		}
		set
		{
			// Setting startOffset also resets the current position, so it should be set before the
			// coin starts moving.
			_startOffset  = value;
			currentOffset = value;
		}
	}

	//--------------------------------------------------------------
	public Vector3 startVelocity
	{
		get
		{
			return _startVelocity;
		}
		set
		{
			// Likewise resets the running velocity.
			_startVelocity   = value;
			velocity         = value;
		}
	}

	//--------------------------------------------------------------
	private void Start()
	{
		selfTransform = transform;
	}
	
	//--------------------------------------------------------------
	private void Update()
    {
		Vector3 diff = targetOffset - currentOffset;
		// Scales each step to 60 fps frame units; k is 1 at 60 fps.
		float k = Time.deltaTime * 60;
		
		if ( diff.sqrMagnitude > 0.1f )
		{			
			// Acts as a damped spring: velocity loses 15% each frame and gains 2% of the remaining
			// gap times k. The coin stops within about 0.32 units of the target (squared 0.1).
			velocity         *= 0.85f;
			velocity         += diff * 0.02f * k;
			currentOffset    += velocity * k;
			
			selfTransform.position = currentOffset;
		}
		else
		{
			// The end effect plays only if its object is active; the coin is destroyed either way.
			if ( endEffect != null && endEffect.gameObject.active )
			{
				endEffect.transform.position = targetOffset;
				endEffect.Play();
			}
		
			Destroy( gameObject );
		}
	}

	//--------------------------------------------------------------
	private Vector3				_startOffset;
	private Vector3				_startVelocity;
	private Vector3 			currentOffset;
	private Vector3				velocity;
	private Transform			selfTransform;
}
