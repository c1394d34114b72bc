/*
 * Swings a hinge by setting its motor speed: Open drives it at -50 and Close at +50, and Opening
 * and Closing record which one was called last.
 */
using UnityEngine;

public class Hook : MonoBehaviour
{
    Transform Tr;

    public bool Opening;
    public bool Closing;
    public HingeJoint HJ;

    void Start() {

        Tr = GetComponent<Transform>();
        HJ = GetComponent<HingeJoint>();
    }

    void Update()
    {
        
    }

    public void Open() {
        Opening = true;
        Closing = false;

        // JointMotor is a struct, so it is copied, changed and assigned back for the joint to see
        // the change.
        JointMotor Motor = HJ.motor;
        Motor.targetVelocity = -50;
        HJ.motor = Motor;
    }
    public void Close() {
        Opening = false;
        Closing = true;

        JointMotor Motor = HJ.motor;
        Motor.targetVelocity = 50;
        HJ.motor = Motor;

    }
}
