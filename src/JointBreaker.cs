/*
 * Disables this object's Joint2D when any object with a TestCtrl enters its trigger.
 */
using UnityEngine;

public class JointBreaker : MonoBehaviour {
	private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.GetComponent<TestCtrl>()!=null) GetComponent<Joint2D>().enabled = false;
    }
}
