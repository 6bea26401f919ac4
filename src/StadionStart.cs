/*
 * Component with a length constant and an empty Update that does no work each frame.
 */
using UnityEngine;

public class StadionStart : MonoBehaviour {
	private const float LENGTH_END = 15;
	
	void Update () {
	}
}
