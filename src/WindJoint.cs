/*
 * Varies the hinge motor's maximum torque over time to imitate gusting wind.
 */
using UnityEngine;

public class WindJoint : MonoBehaviour
{
    public float freq = 5f;

    public float power = 1f;

    public float baseForce = 900f;

    private HingeJoint2D joint;

    private JointMotor2D motor;

    private float motorSpeed;

    private float motorForce;

    private void Start()
    {
        joint = GetComponent<HingeJoint2D>();
        // The motor struct is copied here and written back each frame, because changing fields on
        // joint.motor directly would not reach the joint.
        motor = joint.motor;
        motorSpeed = joint.motor.motorSpeed;
        motorForce = joint.motor.maxMotorTorque;
    }

    private void Update()
    {
        // For power up to π/2, wave stays within ±sin(power). With the defaults, torque swings
        // about 0.84 times the original torque either side of baseForce.
        float wave = Mathf.Sin(Mathf.Sin(Time.time * freq) * power);

        motor.maxMotorTorque = wave * motorForce + baseForce;
        joint.motor = motor;
    }
}
