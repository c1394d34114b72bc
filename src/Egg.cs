/*
 * Gives an egg a random shell material at start, shared by both renderers, and hides all its
 * items. OpenEgg marks the VendingItem as open, flips and enlarges the top, and reveals one random
 * item.
 */
using UnityEngine;

public class Egg : MonoBehaviour {

	public MeshRenderer MR;
	public MeshRenderer MR2;
	public Transform Top;
	public Material[] Mats;
	public GameObject[] Items;

	// Use this for initialization
	void Start () {

		Material[] m = MR.materials;
		m [0] = Mats [Random.Range (0, Mats.Length)];
		MR.materials = m;
		MR2.materials = m;

		for (int i = 0; i < Items.Length; i++) {
			Items [i].SetActive (false);
		}
	}
	
	public void OpenEgg (){
		GetComponent<VendingItem> ().IsOpen = true;
		Top.eulerAngles = new Vector3 (180, 0, 0);
		Top.localScale = new Vector3 (1.05f, 1.05f, 1.05f);
		Items [Random.Range (0, Items.Length)].SetActive (true);
	}
}
