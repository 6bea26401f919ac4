/*
 * Turns this object about the z axis toward its anchor using a height that springs after the
 * anchor's height, so the object swings as the anchor rises or falls. SetAnchor sets the anchor
 * and starts that height at the anchor's current height.
 */
using UnityEngine;

public class Cmp_BattleCloack : MonoBehaviour 
{
	[SerializeField] private Transform anchor;
	[SerializeField] private float xOffset;
	[SerializeField] private float springForce;
	[SerializeField] private float dumpForce;
	
	private Transform selfTransform;
	private float yVeloscity;
	private float y;
	
	void Awake () 
	{
		selfTransform = transform;
		if (anchor == null)
		{
			return;
		}
	}
	
	void LateUpdate () 
	{
		if (anchor == null)
		{
			return;
		}
		
		Vector3 anchorPos = anchor.position;
		float diffY = anchorPos.y - y;
		// A gap of more than 10 units snaps the trailing height onto the anchor instead of
		// springing across it.
		if (Mathf.Abs(diffY) > 10.0f)
		{
			diffY = 0.0f;
			y = anchorPos.y;
		}
		// With the +1 below, a gap of 0 gives h 2, a gap of 2 or more gives h 1, and a gap of -2
		// gives h 3.
		float h = 1.0f - diffY / 2.0f;
		if (h < 0.0f)
		{
			h = 0.0f;
		}
		h++;
		// For a positive xOffset the x argument is negative, so the angle lies between 90 and 270
		// degrees.
		float angle = Mathf.Atan2(anchorPos.y - y, -xOffset * h) * Mathf.Rad2Deg;
		if (angle < 0.0f)
		{
			angle = 360.0f + angle;
		}
		selfTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward); 
		Debug.DrawLine( new Vector3(anchorPos.x +  xOffset, y), new Vector3(anchorPos.x + xOffset * 2, y));
		
		// Skipped while paused, so neither the spring nor the damping acts on zero-time frames.
		if (Time.deltaTime > 0)
		{			
			yVeloscity += diffY * springForce;
			yVeloscity += -yVeloscity / dumpForce;
			y += yVeloscity * Time.deltaTime;
		}		
	}
	
	public void SetAnchor(Transform anchorTransform)
	{
		anchor = anchorTransform;
		y = anchor.position.y;
	}
}
