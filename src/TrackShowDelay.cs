/// <summary>
/// Track show delay.
/// </summary>
using UnityEngine;

public class TrackShowDelay : MonoBehaviour
{
	//--------------------------------------------------------------
	public float delay
	{
		get
		{
			return _delay;
		}
		set
		{
			// Setting the delay also restarts the countdown.
			currentDelay = _delay = value;
		}
	}
	
	//--------------------------------------------------------------
	private void Start()
	{
		// Start copies delay again; the default is 2 s.
		currentDelay = delay;
		selfTransform = transform;
		scale = transform.localScale;
	}

	//--------------------------------------------------------------
	private void Update()
	{
		currentDelay -= Time.deltaTime;
		// The object is destroyed once less than 0.01 s remains.
		if ( currentDelay <= 0.01f )
		{
			Destroy( gameObject );
		}
		else
		{
			transform.localScale = new Vector3( scale.x, scale.y, scale.z );
		}
	}

	//--------------------------------------------------------------
	private Transform	selfTransform;
	private Vector3 	scale;

	private float	currentDelay;

	private float	_delay = 2f;
}
