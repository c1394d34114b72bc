/*
 * Spins this transform 8 degrees per frame about its local x axis while RB moves faster than 0.1
 * units per second.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {
	
	public Rigidbody RB;
	Transform Tr;
	
	void Start () {
		Tr = transform;
	}

	void Update () {
		if (RB.velocity.magnitude > 0.1f) {
			Tr.Rotate (8f, 0, 0);
		}
	}
}
