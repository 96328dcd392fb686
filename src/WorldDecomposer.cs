using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a gridX by gridY array of nodes over an area of gridSize centred on this transform, with
/// the Y of gridSize mapped to world Z.
/// </summary>
public class WorldDecomposer : MonoBehaviour
{
    // this is the code that is the actual world this is where all the obstacles we used to code our AI are generated
    public Vector2 gridSize;
    public Node[,] grid;

    public float nodeRadius;
    float nodeDiameter;

    int gridX,
        gridY;

    public LayerMask wallMask = 7;

    // Start is called before the first frame update
    void Start()
    {
        // this creates the grids the AI will run on top of for pathfinding
        nodeDiameter = nodeRadius * 2;
        // Cell count per axis, for example a 50 wide area with nodeRadius 0.5 gives 50 cells.
        gridX = Mathf.RoundToInt(this.gridSize.x / nodeDiameter);
        gridY = Mathf.RoundToInt(this.gridSize.y / nodeDiameter);
        CreateGrid();
    }

    // Update is called once per frame
    void Update()
    {
        // right click to reset the node configuration this will cause the AI to stop matching its previous pathing and update for the new grid
        if (Input.GetMouseButtonDown(1))
        {
            // Rebuilding replaces every Node object, so any path still holding old nodes points at
            // the discarded grid.
            CreateGrid();
        }
    }

    void CreateGrid()
    {
        // generates the walkable grid and the unwalkable respectivly
        grid = new Node[gridX, gridY];
        Vector3 worldBottomLeft =
            this.transform.position -
            Vector3.right * gridSize.x / 2 -
            Vector3.forward * gridSize.y / 2;

        for (int x = 0; x < gridX; x++)
        {
            for (int y = 0; y < gridY; y++)
            {
                // Each node sits at the centre of its cell, hence the extra nodeRadius offset.
                Vector3 worldPoint =
                    worldBottomLeft +
                    Vector3.right * (x * nodeDiameter + nodeRadius) +
                    Vector3.forward * (y * nodeDiameter + nodeRadius);

                // A node is walkable only if no collider on wallMask overlaps a sphere of the
                // cell's radius.
                bool canTravel = !Physics.CheckSphere(worldPoint, nodeRadius, wallMask);
                grid[x, y] = new Node(canTravel, worldPoint, x, y);
            }
        }
    }

    /// <summary>
    /// Returns up to eight surrounding nodes, including diagonals, clipped at the grid edges.
    /// </summary>
    public List<Node> GetNeighbors(Node node)
    {
        // refers to the grids were moving with in the A* pathfinding algorithm (each node type and location affects how it can travel
        List<Node> neighbours = new List<Node>();
        // If the node is not in the grid these stay 0, so the neighbours of cell 0,0 are returned.
        int currentNodeGridXPos = 0,
            currentNodeGridYPos = 0;

        // first we look for the current node
        for (int x = 0; x < this.grid.GetLength(0); x++)
        {
            for (int y = 0; y < this.grid.GetLength(1); y++)
            {
                if (node == this.grid[x, y])
                {
                    currentNodeGridXPos = x;
                    currentNodeGridYPos = y;
                }
            }
        }

        // then we look at its neighbors' directions one node away
        // in 2d grid when you know the current position a neighbors position is current position + 1 and current position - 1
        // we do not go by x + 1 and x - 1 as we would then only get nodes straight lined out from the current node
        for (int x = currentNodeGridXPos - 1; x <= currentNodeGridXPos + 1; x++)
        {
            for (int y = currentNodeGridYPos - 1; y <= currentNodeGridYPos + 1; y++)
            {
                if (x != currentNodeGridXPos || y != currentNodeGridYPos)
                {
                    if (x >= 0 && x < gridX && y >= 0 && y < gridY)
                    {
                        neighbours.Add(this.grid[x, y]);
                    }
                }
            }
        }
        return neighbours;
    }

    /// <summary>
    /// Assumes the grid is centred on the world origin, since this transform's position is not
    /// subtracted.
    /// </summary>
    public Node NodeFromWorldPoint(Vector3 worldPosition)
    {
        // this coverts a float to a int so that its useable whit the gridsize and coverts a position in the world to a position in the grid
        float xPos = (worldPosition.x + gridSize.x / 2) / gridSize.x;
        float yPos = (worldPosition.z + gridSize.y / 2) / gridSize.y;
        // Clamping makes positions outside the area snap to the nearest edge node instead of
        // indexing out of range.
        xPos = Mathf.Clamp01(xPos);
        yPos = Mathf.Clamp01(yPos);

        // For example with gridX 50, xPos 0.5 gives RoundToInt(24.5), which is 24.
        int x = Mathf.RoundToInt((gridX - 1) * xPos);
        int y = Mathf.RoundToInt((gridY - 1) * yPos);
        return grid[x, y];
    }
}
