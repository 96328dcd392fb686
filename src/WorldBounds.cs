using UnityEngine;

/// <summary>
/// Holds two corner transforms only; nothing shown here enforces the bounds.
/// </summary>
public class WorldBounds : MonoBehaviour
{
    // this creates the max bounds in which both the player and the enemy canot run or fall out of 
    public Transform max;
    public Transform min;
}
