/*
 * Marks a rope's root object. Its children are the rope's segments, first segment first;
 * DragRopeWithMouse and RopeSlefMovementControl take the first segment's Rigidbody2D from it.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
}
