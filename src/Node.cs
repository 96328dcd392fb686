using UnityEngine;

/// <summary>
/// Grid cell used by the A* search in path; gCost, hCost and parent are overwritten by each search
/// and not reset between searches.
/// </summary>
public class Node
{
    // this is the class for what makes each node how big it is will they get in its way (walkable and hex cost on the tiles
    public bool canTravel;
    public Vector3 worldPosition;
    public int gridX;
    public int gridY;

    public Node parent;

    public int gCost,
        hCost;

    public Node(bool _walkable, Vector3 _worldPos, int _gridX, int _gridY)
    {
        canTravel = _walkable;
        worldPosition = _worldPos;
        gridX = _gridX;
        gridY = _gridY;
    }

    /// <summary>
    /// A* ranking value; for example gCost 28 plus hCost 30 gives 58.
    /// </summary>
    public int fCost
    {
        get { return gCost + hCost; }
    }
}
