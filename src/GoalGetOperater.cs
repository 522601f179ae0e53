/*
 * Base for goal-collection actions: GoalGet enables each operator and calls Work, and both virtual
 * methods do nothing here.
 */
using UnityEngine;

public class GoalGetOperater : MonoBehaviour {

	protected virtual void Update(){
	}

	public virtual void Work(){
	}
}
