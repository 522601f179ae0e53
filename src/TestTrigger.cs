/*
 * Sets the linked TestCtrl's contact flags from trigger overlaps during physics. A contact counts
 * as ground when its normal Y is below climbNormalY and the other object is not tagged Wall, or
 * any contact counts when the level uses pushWall. A ground contact sets touch and stores the
 * negated normal. Water effectors set touchWater, and another character's collider lying below
 * this one counts as ground. Exit clears touch or touchWater.
 */
using UnityEngine;

public class TestTrigger : MonoBehaviour
{
	public TestCtrl ctrl;

	float climbAngle = 90;
	float climbNormalY;

	/// <summary>
	/// This single contact buffer is shared by all instances.
	/// </summary>
	static private ContactPoint2D[] cp2d = new ContactPoint2D[1024];

	private int charColLayer = -1;

	// Use this for initialization
	void Start()
	{
		charColLayer = LayerMask.NameToLayer("CharCol");
		// With climbAngle at 90, climbNormalY is about zero, so any contact with a downward-facing
		// normal qualifies.
		climbNormalY = - Mathf.Cos(Mathf.Deg2Rad * climbAngle);
	}

	private void OnTriggerStay2D(Collider2D collision) 
	{
		// Trigger colliders are ignored unless they are tagged Water.
		if(collision.isTrigger && collision.gameObject.tag != "Water")
			return;

		int cc = collision.GetContacts(cp2d);
		if(cc > 0)
		{
			if(cc > cp2d.Length) cc = cp2d.Length;
			for(int i = 0; i < cc; i++)
			{
				if(Level.lvl.pushWall || 
					(cp2d[i].normal.y < climbNormalY && collision.gameObject.tag != "Wall"))
				{
					ctrl.touchNor = -cp2d[i].normal;
					ctrl.touch = true;
					return;
				}
			}
		}else
		{
			if(collision.usedByEffector)
			{
				if(collision.gameObject.tag == "Water")
				{
					ctrl.touchWater = true;
					ctrl.touchNor = Vector2.up;
				}
			}else
			{
				// Another character's collider counts only when it has a rigidbody, is on the
				// CharCol layer and is not a child of this object.
				if(collision.attachedRigidbody && collision.gameObject.layer == charColLayer &&
				   collision.transform.parent != transform)
				{
					if(Level.lvl.pushWall || collision.transform.position.y < transform.position.y)
					{
						Vector3 delta = transform.position - collision.transform.position;
						delta.z = 0;
						delta.Normalize();
						ctrl.touchNor.x = delta.x;
						ctrl.touchNor.y = delta.y;
						ctrl.touch = true;
					}
				}
			}
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if(collision.usedByEffector)
		{
			if(collision.gameObject.tag == "Water")
			{
				ctrl.touchWater = false;
			}
		}else
		{
			// Leaving any non-effector collider clears touch, even if other contacts remain; the
			// next stay callback sets it again.
			ctrl.touch = false;
		}
	}
}
