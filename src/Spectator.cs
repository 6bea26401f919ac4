/*
 * Base for crowd members. On Start it places each one just in front of the BackGround-tagged
 * object, with larger local y giving larger z, and then calls Refresh.
 */
using UnityEngine;
using System;

public abstract class Spectator : MonoBehaviour
{
	public static System.Random random = new System.Random(DateTime.Now.Millisecond);

	protected static float z = -1000f;
	
	private void Start()
	{
		// -1000 means "not yet found"; the lookup runs once and the result is shared by every
		// spectator.
		if (z < -100f)
			z = GameObject.FindGameObjectWithTag("BackGround").transform.position.z - 2f;
		Transform t = transform;
		Vector3 pos = t.position;
		// Background z 10 gives z 8, so a spectator at local y 0 ends up at 8.1.
		pos.z = z + 0.01f * (t.localPosition.y + 10);
		t.position = pos;
		
		Refresh();
	}

	public abstract void Refresh();
	
	public abstract void Disable();
}
