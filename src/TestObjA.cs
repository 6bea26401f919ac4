/*
 * Sets the Rigidbody moving along +x at speed once at start.
 */
using UnityEngine;

public class TestObjA : MonoBehaviour {

	public float speed;
	void Start () {
		rigidbody.velocity = speed * Vector3.right;
	}
}
