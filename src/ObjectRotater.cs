/*
 * Spins the object each frame by Speed degrees per second about each chosen local axis, applied in
 * Y, X, Z order.
 */
using UnityEngine;

public class ObjectRotater : MonoBehaviour
{
    public bool Xaxis;
    public bool Yaxis = true;
    public bool Zaxis;

    public float Speed = 350;
    Transform Tr;

    public bool DeactivateOnStart = true;

    void Start()
    {
        Tr = transform;

        // Starts disabled by default, so another script must set enabled for the spin to run.
        if (DeactivateOnStart) {
            this.enabled = false;
        }
    }

    void Update()
    {
        if (Yaxis)
        {
            Tr.Rotate(0, Speed * Time.deltaTime, 0);
        }

        if (Xaxis)
        {
            Tr.Rotate(Speed * Time.deltaTime, 0, 0);
        }

        if (Zaxis)
        {
            Tr.Rotate(0, 0, Speed * Time.deltaTime);
        }
    }
}
