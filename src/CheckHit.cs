/*
 * Advances the tutorial to step 8 when an object tagged Item enters this trigger, but the collider
 * stays off for the first 2.6 seconds after spawning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckHit : MonoBehaviour
{
    GameManager GM;
    void Awake()
    {
        // The trigger is off until the coroutine runs, so it cannot fire before Start has found
        // GM.
        GetComponent<BoxCollider>().enabled=false;
        StartCoroutine(WaitToSpawn());
    }
    private void Start()
    {
        GM = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
 }


    private void OnTriggerEnter(Collider other)
    {

        if (other.tag.Equals("Item"))
        {
            Debug.Log(other.gameObject.name);
            GM.tutorialint = 8;
            GM.NextTutorial();
        }
    }
    IEnumerator WaitToSpawn()
    {
        yield return new WaitForSeconds(2.6f); GetComponent<BoxCollider>().enabled = true;
        
    }
}
