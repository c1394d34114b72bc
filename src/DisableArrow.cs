/*
 * Any collider entering this trigger moves the tutorial to step 2.
 */
using UnityEngine;

public class DisableArrow : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {

        GameManager GM = FindObjectOfType<GameManager>();
        GM.tutorialint = 2;
        GM.NextTutorial();
    }

}
