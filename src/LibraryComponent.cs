/*
 * Two option lists for choosing line segments and handling line overflow.
 */
using UnityEngine;

public enum SegmentSelectionMode
{
    RoundRobin,
    Random
}

public enum LineOverflowMode
{
	Round,
    Shrink,
    Extend
}
