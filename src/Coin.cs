/*
 * Moves a coin in two legs, first to Target at 8 units per second, then to Target2 while turning
 * toward its rotation. On reaching Target2 it plays the insert sound, adds CoinValueInCents to the
 * GameManager's money and deactivates itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

    public Transform Target, Target2;
    Transform Tr;
    GameManager GM;
    public bool ToFinalTarget;
    public int CoinValueInCents = 1;

	// Use this for initialization
	void Start () {
        GM = FindObjectOfType<GameManager>();
        Tr = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
        if(ToFinalTarget)
        {
            Tr.position = Vector3.MoveTowards(Tr.position, Target2.position, 8f * Time.deltaTime);
            Tr.eulerAngles = Vector3.MoveTowards(Tr.eulerAngles, Target2.eulerAngles, 10 * Time.deltaTime);

            // Arrival counts within 0.1 units; credit happens once, since the object deactivates
            // here.
            if(Vector3.Distance(Tr.position, Target2.position) < 0.1f)
            {
                GM.SM.InsertCashSound();
                GM.AddMoney(CoinValueInCents);
                GetComponent<ObjectRotater>().enabled = true;
                ToFinalTarget = false;
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            Tr.position = Vector3.MoveTowards(Tr.position, Target.position, 8f * Time.deltaTime);

            if(Vector3.Distance(Tr.position ,Target.position) < 0.1f)
            {
                ToFinalTarget = true;
                // Spinning stops for the final approach so the rotation can settle on Target2's
                // angles.
                GetComponent<ObjectRotater>().enabled = false;
            }
        }
	}
}
