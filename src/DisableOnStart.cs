using UnityEngine;

public class DisableOnStart : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Hides only the mesh; the object and its scripts stay active.
        GetComponent<MeshRenderer>().enabled = false;
	}
}
