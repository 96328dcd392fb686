using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the enemy: chases when the player is in sight within 15 units, otherwise roams to random
/// walkable nodes, and switches into stalking near the player after 60 seconds without a chase.
/// </summary>
public class path : MonoBehaviour
{
    // This is primarily for 2 things, helping the enemy find the player and helping the enemy travel from point a to b for pathfinding
    [SerializeField]
    private Transform seeker,
        target;

    [SerializeField]
    private Rigidbody rb;

    [SerializeField]
    private Camera mainCamera;

    [SerializeField]
    private GameObject sensingEnemy;

    WorldDecomposer grid;

    float radiusOfSatisfaction;

    float radiusOfSatisfaction2;

    float maxSpeed;

    float turnSpeed;

    float obstacleBumpSpeed;
    List<Node> pathFollow = new List<Node>();

    Node finalNode;

    float timeRemaining = 10f; // time in which the enemy will continue to chase the player hasnt seen them
    float timeUntilStalk = 60f; // how long the player will go without the enemy seeing them before the enemy begins to follow the player instead
    float timeInStalk =30; // how long they stalk the player
    bool stalkMode;
    bool firstcount = true;
    Vector3 randTargetPos;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a WorldDecomposer on the same object; this is assumed to run after its Start so
        // the grid already exists.
        grid = GetComponent<WorldDecomposer>();
        radiusOfSatisfaction = 0.1f;
        maxSpeed = 7f;
        turnSpeed = 0.5f;
        obstacleBumpSpeed = 0.1f;
        radiusOfSatisfaction2 = 0.1f;
        FindTravelPath(seeker.position, target.position);


        // here we set up seek giving it an initial pathfinding goal
        int x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
        int y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
        bool found = false;
        while (!found){

            x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
            y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
            if (grid.grid[x, y].canTravel)
            {
                found = true;
                randTargetPos = grid.grid[x, y].worldPosition;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Runs once on the first frame to pick the roam target again.
        if (firstcount)
        {
            int x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
            int y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
            bool found = false;
            while (!found)
            {

                x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
                y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
                print(x);
                if (grid.grid[x, y].canTravel)
                {
                    found = true;
                    randTargetPos = grid.grid[x, y].worldPosition;
                    print(randTargetPos);
                }
            }
            firstcount = false;
        }
        // here we set up switching between chase which is when the enemy sees the player and stalk which is how the enemy behaves periodically without being fully destractabel (the red chross on its head) and chase that happens on default
        Vector3 startRay = seeker.position;
        Vector3 endRay = target.position;
        float rayHeight = 1f;
        LayerMask obstacleMask = 7;
        startRay.y += rayHeight/2;
        endRay.y = startRay.y;

       
        // Chase is only re-armed when within 15 units and no collider on obstacleMask blocks the
        // line to the player; otherwise the countdown, then roaming, go on.
        if (Vector3.Distance(target.position, seeker.position) < 15 && !Physics.Linecast(startRay,endRay, obstacleMask))
        {
            timeRemaining = 10f;
            Chase();
        }
        else if( timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
            Chase();
        }
        else
        {
            if (!stalkMode)
            {
                Seek();
                timeUntilStalk -= Time.deltaTime;
                // Stalking starts once the counter falls below 1, so about 59 seconds of roaming.
                if (timeUntilStalk < 1)
                {
                    stalkMode = true;
                    timeUntilStalk = 60;
                }
            }
        }
        // Checked outside the chain so stalking runs even on frames where Chase also ran.
        if (stalkMode)
            {
                Stalk();
                timeInStalk -= Time.deltaTime;
                if (timeInStalk < 1)
                {
                    stalkMode = false;
                    timeInStalk = 30;
                }
            }
    }
    void Chase()
    {
        RunKinematicArrive();
        // Any chase frame restarts the countdown to stalking.
        timeUntilStalk = 60f;
    }
    void Seek()
    {
        float distance = Vector3.Distance(randTargetPos, seeker.position);
        print("Target Pos is " + randTargetPos.ToString());
        print("distance is " + distance.ToString());
        print("seeker Pos is " + seeker.position.ToString());
        // A new roam target is picked once within 10 units of the current one, before the path is
        // rebuilt.
        if (distance < 10)
            // if the enemy gets close enough to the target position generate a new target position
        {
            int x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
            int y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
            bool found = false;
            while (!found)
            {

                x = UnityEngine.Random.Range(0, grid.grid.GetLength(0));
                y = UnityEngine.Random.Range(0, grid.grid.GetLength(1));
                if (grid.grid[x, y].canTravel)
                {
                    found = true;
                    randTargetPos = grid.grid[x, y].worldPosition;
                }
            }
        }
         // The path is recomputed every frame; if the target is not reached the old pathFollow is
         // kept.
         FindTravelPath(seeker.position, randTargetPos);

        // An empty path means start and target map to the same node, which is then the final one.
        finalNode = pathFollow.Count > 0 ? pathFollow[pathFollow.Count - 1] : grid.NodeFromWorldPoint(randTargetPos);
        Vector3 toFinalNode = finalNode.worldPosition - seeker.position;

        if (toFinalNode.magnitude > 1)
        {
            if (pathFollow.Count > 0)
            {
                // Only the first node is steered toward; arriving at it removes it from the list.
                RunKinematicArrive(pathFollow[0].worldPosition);
            }
            else
            {
                this.pathFollow.Clear();
            }
        }
        else
        {
            rb.velocity = Vector3.zero;
        }
    }

    void Stalk()
    {
        print("inside stalk");
        if (Vector3.Distance(randTargetPos, seeker.position) < 10)
        {
            print("inside check");
            Vector3 targetPos = target.position;
            float randx = UnityEngine.Random.Range(targetPos.x - 10, targetPos.x + 10);
            float randZ = UnityEngine.Random.Range(targetPos.z - 10, targetPos.z + 10);
            // Target Y is forced to 0; only X and Z matter for the grid lookup.
            randTargetPos.Set(randx, 0, randZ);
            Node nodeCheck = grid.NodeFromWorldPoint(randTargetPos);
            if (!nodeCheck.canTravel)
            {
                // Keeps sampling within 10 units of the player until a walkable node is found;
                // with none in range this never exits.
                while (!nodeCheck.canTravel)
                {
                    randx = UnityEngine.Random.Range(targetPos.x - 10, targetPos.x + 10);
                    randZ = UnityEngine.Random.Range(targetPos.z - 10, targetPos.z + 10);
                    randTargetPos.Set(randx, 0, randZ);
                    nodeCheck = grid.NodeFromWorldPoint(randTargetPos);
                }
            }

        }
        FindTravelPath(seeker.position, randTargetPos);

        finalNode = pathFollow.Count > 0 ? pathFollow[pathFollow.Count - 1] : grid.NodeFromWorldPoint(randTargetPos);
        Vector3 toFinalNode = finalNode.worldPosition - seeker.position;

        if (toFinalNode.magnitude > 1)
        {
            if (pathFollow.Count > 0)
            {
                RunKinematicArrive(pathFollow[0].worldPosition);
            }
            else
            {
                this.pathFollow.Clear();
            }
        }
        else
        {
            rb.velocity = Vector3.zero;
        }
    }


    /// <summary>
    /// A* over the grid; on success pathFollow holds the nodes from after the start up to the end
    /// node, and on failure it is left unchanged.
    /// </summary>
    public void FindTravelPath(Vector3 startPos, Vector3 targetPos)
    {
        // this is the main A* algoithm that drives the pathfinding into action, used for both seek and kinematic arrive
        // first create the node to start from and the actual destination node
        Node startNode = grid.NodeFromWorldPoint(startPos);
        Node endNode = grid.NodeFromWorldPoint(targetPos);
        List<Node> toSearch = new List<Node>();
        HashSet<Node> searched = new HashSet<Node>();
        // add the starting node to the list of nodes that we need to search first
        toSearch.Add(startNode);

        // this is a while loop that will run while it is still searching
        while (toSearch.Count > 0)
        {
            // first we create a node called current and set it to the first node to be searched
            Node current = toSearch[0];

            // then we cycle through all the remaining nodes to be searched and if there fCost that is cost of all tiles of that neighbor and itself
            // +
            // the hcost which is the shortest distance between two locations if there
            // were no terrain type to cost itemes and obstacles but could be travled through
            // is less that node becomes current, and if it is the same it does as long as the hcost is also less than the hcost of current

            for (int i = 1; i < toSearch.Count; i++)
            {
                int toSearchFCost = toSearch[i].fCost;
                int currentFCost = current.fCost;
                // A lower fCost wins; on equal fCost only a strictly lower hCost does, so other ties
                // keep the earlier one.
                if (toSearchFCost < currentFCost || toSearchFCost == currentFCost)
                {
                    if (toSearchFCost < currentFCost || toSearch[i].hCost < current.hCost)
                    {
                        current = toSearch[i];
                    }
                }
            }

            // after we check all the neighbors we have found the most efficent node now to form a part of our path
            // remove it from the search list and move it to the searched list
            toSearch.Remove(current);
            searched.Add(current);

            // then we check if it is the end node if so we return the path recorded when we moved a node to the searched list
            if (current == endNode)
            {
                ReturnPath(startNode, endNode);
                return;
            }

            // if we have not found the node we search again using the none nodes in the grid
            foreach (Node next in grid.GetNeighbors(current))
            {
                if (next.canTravel && !searched.Contains(next))
                {
                    int updatedNextGCost = current.gCost + GetDistance(current, next);

                    // if the cost of the next nodes travel is less than its g cost then we update it and add it to the pathfollow list
                    if (updatedNextGCost < next.gCost || !toSearch.Contains(next))
                    {
                        next.gCost = updatedNextGCost;
                        next.hCost = GetDistance(next, endNode);
                        next.parent = current;

                        if (!toSearch.Contains(next))
                        {
                            toSearch.Add(next);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks parent links back from the end, so the start node itself is excluded; it relies on the
    /// parents set in this search.
    /// </summary>
    void ReturnPath(Node startNode, Node endNode)
    {
        // this is the method that will actually store the path needed to be going down 
        this.pathFollow.Clear();
        Node current = endNode;

        while (current != startNode)
        {
            this.pathFollow.Add(current);
            current = current.parent;
        }
        pathFollow.Reverse();
    }

    int GetDistance(Node nodeA, Node nodeB)
    {
        // this method calc the distance between the x and y positions of the two nodes meaning the distance between the current node and a given neighbor
        int distanceX = Mathf.Abs(nodeA.gridX - nodeB.gridX);
        int distanceY = Mathf.Abs(nodeA.gridY - nodeB.gridY);
        // Octile distance with diagonals costing 14 and straight steps 10, for example dx 3 and dy
        // 1 gives 14 plus 20, which is 34.
        if (distanceX > distanceY)
        {
            return (14*distanceY + 10* (distanceX - distanceY));
        }
        else
        {
            return (14 * distanceX + 10 * (distanceY - distanceX));
        }
    }
    void RunKinematicArrive(Vector3 nextNode)
    {
        // this is the fitered kinematic arrive algo that is for travel between nodes in pathfinding (i kept kinematic arrive and not blended to avoid the jitters people were seeing where it would nudge back and forth a lot 
        Vector3 toNextNode = nextNode - seeker.position;
        toNextNode.y = 0;
        // LookRotation of a zero vector logs a warning and gives identity, which happens when
        // exactly on the node.
        Quaternion targetRotation = Quaternion.LookRotation(toNextNode);
        seeker.rotation = Quaternion.RotateTowards(
            seeker.rotation,
            targetRotation,
            turnSpeed
        );
        // Inside the radius the reached node is dropped and the enemy stops for the frame; at
        // exactly the radius neither branch runs.
        if (toNextNode.magnitude < radiusOfSatisfaction)
        {
            pathFollow.RemoveAt(0);
            rb.velocity = Vector3.zero;
        }

        if (toNextNode.magnitude > radiusOfSatisfaction)
        {
            toNextNode.Normalize();
            toNextNode *= maxSpeed;
            rb.velocity = toNextNode;
        }
    }
    void RunKinematicArrive()
    {
        // same but for chase!
        Vector3 toTarget = target.position - seeker.position;
        toTarget.y = 0;

        Quaternion targetRotation = Quaternion.LookRotation(toTarget);
        // Turns at most 0.5 degrees per frame, so turning speed depends on frame rate.
        seeker.rotation = Quaternion.RotateTowards(
            seeker.rotation,
            targetRotation,
            turnSpeed
        );
        // The offset is clamped to maxSpeed, so within 7 units the enemy slows as it arrives.
        if ((toTarget.magnitude) > maxSpeed)
        {
            toTarget.Normalize();
            toTarget *= maxSpeed;
        }
        rb.velocity = toTarget;
        toTarget = target.position - seeker.position;
        if ((toTarget.magnitude) < radiusOfSatisfaction2)
        {
            rb.velocity = Vector3.zero;
        }
    }
}
