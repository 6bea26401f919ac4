/*
 * A pendulum-like weight: each LateUpdate it falls slightly and is pulled back onto a circle
 * around its anchor. It exposes its x offset and angle to Cmp_BonusCloakVisual.
 */
using UnityEngine;

public class Cmp_CloakWeight : MonoBehaviour
{
	[SerializeField]
	private Transform anchor;

	private float dist;

	private void Awake()
	{
		dist = (anchor.position - transform.position).magnitude;
	}

	public float DeltaX
	{
		get {
			return anchor.position.x - transform.position.x;
		}
	}

	public float Angle
	{
		get {
			Vector2 del = transform.position - anchor.position;
			// Adding 90 makes a weight hanging straight below its anchor read 0, since del (0,-1)
			// gives -90.
			return Mathf.Atan2(del.y, del.x) * 180 / Mathf.PI + 90;
		}
	}

	private void LateUpdate()
	{
		Vector3 pos = transform.position;
		pos.y -= Random.Range(4.5f, 5f) * Time.deltaTime;
		transform.position = anchor.position + (pos - anchor.position).normalized * dist * 0.9f;
		Debug.DrawLine(anchor.position, transform.position, Color.blue);
	}
}
