/*
 * Watches a hinge joint swing between its limits. Each arrival at the lower limit runs the works
 * and loop workers and boosts the motor torque; returning to the upper limit restores the original
 * motor and re-arms the trigger. Once no works entry is still enabled, it runs the done workers
 * and stops checking.
 */
using UnityEngine;

public class HingeJointTrigger : MonoBehaviour {
    public OperateWorker[] works;
    public OperateWorker[] loop;
    public OperateWorker[] done;
    private HingeJoint2D joint;
    private JointMotor2D orgMotor;
    bool reach;
    bool allDone = false;

    // Use this for initialization
    void Start () {
		joint = GetComponent<HingeJoint2D>();
        allDone = false;
        // Kept so the motor can be restored after each boost.
        orgMotor = joint.motor;
    }
	
	// Update is called once per frame
	void Update () {
        if (!allDone){
            if (!reach){
                if (joint.limitState == JointLimitState2D.LowerLimit){
                    for (int a = 0; a < works.Length; ++a){
                        // Disabled works entries are skipped; their enabled flags also decide when
                        // the sequence is done.
                        if (works[a] != null && works[a].enabled) {
                            works[a].Work(transform);
                        }
                    }
                    reach = true;
                    // Copies the original motor and raises only maxMotorTorque, to 10000, keeping
                    // its speed.
                    JointMotor2D motor = orgMotor; motor.maxMotorTorque = 10000; joint.motor = motor;
                    for (int a = 0; a < loop.Length; ++a){
                        if (loop[a] != null && loop[a].enabled) {
                            loop[a].Work(transform);
                        }
                    }
                }
            } else {
                if (joint.limitState == JointLimitState2D.UpperLimit) {
                    reach = false;
                    joint.motor = orgMotor;
                }
            }
            // Done when every works entry is null or disabled; an empty works array makes the done
            // workers run on the first frame.
            allDone = true;
            for (int a = 0; a < works.Length; ++a){
                if (works[a] != null && works[a].enabled) {
                    allDone = false;
                    break;
                }
            }
            if (allDone) {
                // allDone stays true afterwards, so the done workers run only once.
                for (int a = 0; a < done.Length; ++a){
                    if (done[a] != null){
                        done[a].Work(transform);
                    }
                }
            }
        }
	}
}
