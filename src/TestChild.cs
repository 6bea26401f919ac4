/*
 * Prints the names of this object and of whatever trigger or collision it enters.
 */
using UnityEngine;

public class TestChild : MonoBehaviour {

	void OnTriggerEnter (Collider collider) {
		print(gameObject.name + " collid with " + collider.name);
	}
	
	void OnCollisionEnter (Collision col) {
		print(gameObject.name + " collid with " + col.collider.name);
	}
	
}
