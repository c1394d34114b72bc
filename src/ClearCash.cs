using UnityEngine;

public class ClearCash : MonoBehaviour {

	public Color PressedColor = Color.yellow, ResetColor = Color.red;
	float tim;

	// Use this for initialization
	void Start () {
		// Starts disabled so Update only runs after Pressed; the colour resets one second later.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		tim += Time.deltaTime;
		if(tim > 1) {
			GetComponent<MeshRenderer>().material.color = ResetColor;
		}
	}

	public void Pressed()
	{
		this.enabled = true;
		tim = 0;
		GetComponent<MeshRenderer>().material.color = PressedColor;
	}
}
