/*
 * Tells the scene's ClawController to start grabbing when a collider tagged Item enters this
 * trigger.
 */
using UnityEngine;

public class HookCol : MonoBehaviour
{
    ClawController CC;

    void Start()
    {
        CC = FindObjectOfType<ClawController>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Item")) {
            CC.StartGrabbing();
            }
    }
}
