/*
 * Test helper that gives an object a gravity-free Rigidbody joined to its parent's Rigidbody, and
 * keeps it awake and still every frame.
 */
using UnityEngine;

public class TestCollider : MonoBehaviour {

	void Awake () {
		// Setup runs only when no Rigidbody exists yet.
		if (rigidbody == null) {
			var rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			rigidbody.mass = 1;
			
			
			
			var join = gameObject.AddComponent<FixedJoint>();
			join.connectedBody = transform.parent.rigidbody;
		}
	}
	
	void Update () {
		rigidbody.WakeUp();
		rigidbody.velocity = Vector3.zero;
	}
	
	void OnCollisionEnter (Collision other) {
		if (gameObject.name == "body_A") {
			var contact = other.contacts[0];
			print(contact.otherCollider.name);
			print(contact.thisCollider.name);
		}
	}
}
