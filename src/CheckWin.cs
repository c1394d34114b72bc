/*
 * Decides the outcome of a round. CheckIfWin clears the remembered prize and waits 8.3 seconds. If
 * no Item-tagged object entered this trigger in that time, it calls CoinHandler.Restart to go back
 * to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckWin : MonoBehaviour
{
    GameObject prize;
    CoinHandler CH;


    private void OnTriggerEnter(Collider other)
    {

        if (other.tag.Equals("Item"))
        {
            Debug.Log(other.gameObject.name);
            prize = other.gameObject;
       
        }
    }
    private void OnTriggerExit(Collider other)
    {
       
    }

    public void CheckIfWin()
    {
        prize = null;
        StartCoroutine(timer());
    }


    IEnumerator timer()
    {
        yield return new WaitForSeconds(8.3f);
        // Only an entry after CheckIfWin counts, because that method set prize to null first.
        if (prize == null)
        {
            Debug.Log("DID NOT WIN!");
            CH = FindObjectOfType<CoinHandler>();
            CH.Restart();
        }
        else
        {
            Debug.Log("DID WIN!");
        }
        
    }
}
