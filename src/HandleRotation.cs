using UnityEngine;
using UnityEngine.SocialPlatforms;

public class HandleRotation : MonoBehaviour
{
    Transform Tr;
    bool HasRotated = false;

    void Start()
    {
        Tr = GetComponent<Transform>();
        // Stays off until another script enables it for a single turn.
        this.enabled = false;
    }

    void Update()
    {
        Tr.Rotate(0, 0, 400 *Time.deltaTime);

        if (Tr.eulerAngles.z > 180) {
            HasRotated = true;
        }
        // HasRotated stops the reset at the start of a turn; the reset happens only after passing
        // 180 degrees, near 360 or once the angle has wrapped past it.
        if ((Tr.eulerAngles.z > 355 || Tr.eulerAngles.z < 180) && HasRotated) {
            Tr.eulerAngles = Vector3.zero;
            HasRotated = false;
            this.enabled = false;
        }
        
    }
}
