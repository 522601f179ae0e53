using UnityEngine;

public class WindJoint : MonoBehaviour
{
    public float freq = 5f;

    public float power = 1f;

    public float baseForce = 900f;

    private HingeJoint2D joint;

    private JointMotor2D moter;

    private float moterSpeed;

    private float moterForce;

    private void Start()
    {
        joint = GetComponent<HingeJoint2D>();
        moter = joint.motor;
        moterSpeed = joint.motor.motorSpeed;
        moterForce = joint.motor.maxMotorTorque;
    }

    private void Update()
    {
        float num = Mathf.Sin(Mathf.Sin(Time.time * freq) * power);

        moter.maxMotorTorque = num * moterForce + baseForce;
        joint.motor = moter;
    }
}
