/*
 * Switches between two sets of objects. On wake it hides everything in objects and shows objects1,
 * and TurnOn reverses both.
 */
using UnityEngine;

public class EnableWhenStart : MonoBehaviour
{
    public GameObject[] objects;
    public GameObject objects1;

    void Awake ()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(false);
        }
        objects1.SetActive(true);
    }

    public void TurnOn ()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].SetActive(true);
        }
        objects1.SetActive(false);
    }
}
