/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class VendingMachine : MonoBehaviour {
	
	void Start () {

	}

	void Update () {

	}
}
