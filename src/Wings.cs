/*
 * Rotates the object about z by w degrees each frame and reverses direction when a timer rising by
 * 100 per second passes 40, which is roughly every 0.41 s.
 */
using UnityEngine;

public class Wings : MonoBehaviour {

	float time = 0;
	public float w = 0.5f;
	
	void Awake()
	{
		useGUILayout = false;
	}

	void Update () {
		int x = (int)time;
		if (x > 40) {
			w = -w;
			x = 0;
			time = 0;
		}
		transform.Rotate(Vector3.forward * w);
		time += 100.0f * Time.deltaTime;
	}
}
