/*
 * Plain value type holding one touch's position, movement delta and phase.
 */
using UnityEngine;

public struct ggTouchItem
{
    public Vector2 position;
    public Vector2 deltaPosition;
    public TouchPhase phase;
}
