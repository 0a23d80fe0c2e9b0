/*
 * Finds a board cell that extends a pair of same-type gems, or fills the gap between two of them,
 * and walks a route to it from another gem of that type. GetPath tries each gem type in priority
 * order: FindPairOfGem looks for two touching gems and records the free cells at the pair's ends;
 * otherwise FindInBetweenTargetPos takes the gap between two gems one cell apart. Either search
 * stores the two matched gems in obstaclePos, so FindTargetGem and the route skip them.
 * CreateSearchArea then rebuilds the Node grid around targetPos, and GeneratePath walks greedily
 * from the chosen gem. Gem positions are (column, row), while target, obstacle and path positions
 * are (row, column).
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePlayGemPathFinding {
    /// <summary>
    /// GetPath reads exactly this many entries of gemPriorityList, so entries past the sixth are
    /// never tried.
    /// </summary>
    private const int priorityListNumber = 6;

    private List<GemType> gemPriorityList = new List<GemType>() {
        GemType.AttackGem, 
        GemType.PetGem, 
        GemType.PotionGem, 
        GemType.SkillGem, 
        GemType.CoinGem,
        GemType.DiamondGem
    };

    /// <summary>
    /// Type under test in the current GetPath pass; every search compares gems against it.
    /// </summary>
    private GemType targetGemType;

    /// <summary>
    /// Indexed [row, column] and only allocated in Setup, so the parameterless constructor must be
    /// followed by SetMap before GetPath can return a path.
    /// </summary>
    private Node[,] nodeArray;
    private int maxCol = 6; // 6 column
    private int maxRow = 5; // 5 row
    /// <summary>
    /// Indexed [row, column]; only the first maxRow rows and maxCol columns are ever scanned.
    /// </summary>
    private GemObject[,] gemArray = new GemObject[5, 6];

    /// <summary>
    /// Sentinel for "not found"; read as (row, column) it lies outside the 5-by-6 board, so it
    /// never matches a real cell.
    /// </summary>
    private Vector2 none = new Vector2(9f, 9f);
    /// <summary>
    /// One end of a found pair, as (row, column): the cell right of a horizontal pair or above a
    /// vertical one.
    /// </summary>
    private Vector2 leftUpSideTargetPos = new Vector2(9f, 9f);
    /// <summary>
    /// The other end: the cell left of a horizontal pair or below a vertical one.
    /// </summary>
    private Vector2 rightDownSideTargetPos = new Vector2(9f, 9f);
    private Vector2 targetPos = new Vector2(9f, 9f);
    /// <summary>
    /// The two gems of the last pair or gap, as (row, column). FindPairOfGem does not clear them,
    /// so an earlier pass's pair stays until another search overwrites it.
    /// </summary>
    private Vector2[] obstaclePos = { new Vector2(9f, 9f), new Vector2(9f, 9f) };

    public GamePlayGemPathFinding() {

    }

    public GamePlayGemPathFinding(GemObject[,] arrayGem) {
        Setup(arrayGem);
    }

    void Setup(GemObject[,] arrayGem) {
        this.gemArray = arrayGem;
        this.nodeArray = new Node[maxRow, maxCol];
    }

    public void SetMap(GemObject[,] arrayGem) {
        Setup(arrayGem);
    }

    /// <summary>
    /// Duplicates are kept, so a type passed twice is tried twice and a type left out is never
    /// tried.
    /// </summary>
    public void SetPriority(GemType firstPriority, GemType secondPriority, GemType thirdPriority, GemType fourthPriority, GemType fifthPriority, GemType sixthPriority) {
        this.gemPriorityList.Clear();
        this.gemPriorityList.Add(firstPriority);
        this.gemPriorityList.Add(secondPriority);
        this.gemPriorityList.Add(thirdPriority);
        this.gemPriorityList.Add(fourthPriority);
        this.gemPriorityList.Add(fifthPriority);
        this.gemPriorityList.Add(sixthPriority);
    }

    /// <summary>
    /// Moves the type to the front and keeps the rest in order; Remove drops only its first
    /// occurrence. Example: Attack, Pet, Potion, Skill, Coin, Diamond with Coin becomes Coin,
    /// Attack, Pet, Potion, Skill, Diamond.
    /// </summary>
    public void SetFirstPriority(GemType firstPriority) {
        List<GemType> tmpList = new List<GemType>();
        tmpList.AddRange(this.gemPriorityList);
        tmpList.Remove(firstPriority);

        gemPriorityList.Clear();
        gemPriorityList.Add(firstPriority);
        gemPriorityList.AddRange(tmpList);
    }

    /// <summary>
    /// Returns (row, column) cells from the chosen gem up to targetPos if reached; empty when no
    /// type yields both a target and a gem.
    /// </summary>
    public List<Vector2> GetPath() {
        List<Vector2> pathList = new List<Vector2>();

        Vector2 targetGemPos = none;
        for(int i=0; i<priorityListNumber; i++) {
            this.targetGemType = gemPriorityList[i];

            // The search must run before FindTargetGem, because it sets obstaclePos and so keeps
            // the pair's own gems from being chosen.
            if (FindPairOfGem()) { // on a vertical or horizontal line
                Debug.Log("FirstLogic");
                targetGemPos = FindTargetGem();
                this.targetPos = GetNearestTargetPosFromPairGem(targetGemPos);
            }
            else {
                Debug.Log("SecondLogic");
                this.targetPos = FindInBetweenTargetPos();
                targetGemPos = FindTargetGem();
            }

            // Both positions are needed; otherwise the next type in priority order is tried.
            if (this.targetPos != none && targetGemPos != none) {
                try {
                    CreateSearchArea(); // search area
                    pathList = GeneratePath(targetGemPos);
                    break;
                }
                catch {
                    Debug.Log("CreateSearchArea() Bug");
                }
            }
        }

        Debug.Log(targetGemType);
        Debug.Log("targetPos : " + targetPos.y + "," + targetPos.x);
        Debug.Log("targetGemPos : " + targetGemPos.y + "," + targetGemPos.x);
        foreach(Vector2 option in obstaclePos) {
            Debug.Log("obstaclePos : " + option.y + "," + option.x);
        }

        return pathList;
    }

    /// <summary>
    /// The gem comes in as (column, row) and is swapped to match the ends. The left/up end wins
    /// only when it exists and is strictly closer, and ties go to right/down. Example: gem at row 2
    /// column 0 with ends (2,5) and (2,2) gives distances 5 and 2, so (2,2) is returned.
    /// </summary>
    private Vector2 GetNearestTargetPosFromPairGem(Vector2 targetGemPos) {
        Vector2 targetGemRowCol = new Vector2(targetGemPos.y, targetGemPos.x);
        int leftUpSideTargetDistance = FinDistanceBetweenNodeAndTarget(targetGemRowCol, leftUpSideTargetPos);
        int rightDownSideTargetDistance = FinDistanceBetweenNodeAndTarget(targetGemRowCol, rightDownSideTargetPos);
     
        if (rightDownSideTargetPos == none || (leftUpSideTargetPos != none && leftUpSideTargetDistance < rightDownSideTargetDistance)) {
            return leftUpSideTargetPos;
        }
        else {
            return rightDownSideTargetPos;
        }
    }

    /// <summary>
    /// Manhattan distance, counted by stepping x and then y one unit toward the target, so the
    /// coordinates must be whole numbers. Example: (0,1) to (2,4) is 2 + 3 = 5.
    /// </summary>
    private int FinDistanceBetweenNodeAndTarget(Vector2 startPos, Vector2 targetPos) {
         int result = 0;
         int directionY = (startPos.y < targetPos.y) ? 1 : -1;
         int directionX = (startPos.x < targetPos.x) ? 1 : -1;

         while (startPos.x != targetPos.x) {
             startPos.x += directionX;
             result++;
         }

         while (startPos.y != targetPos.y) {
             startPos.y += directionY;
             result++;
         }

         return result;
     }

    /// <summary>
    /// First non-obstacle cell of targetGemType in row-major order, as (column, row), or none. The
    /// inner break only leaves the column loop, hence the second check.
    /// </summary>
    private Vector2 FindTargetGem() {
        Vector2 targetGemPos = none;

        for (int r = 0; r < maxRow; r++) {
            for (int c = 0; c < maxCol; c++) {
                if (!IsObstacle(r, c) && gemArray[r, c].gemType == targetGemType) {
                    targetGemPos = new Vector2(c, r);
                    break;
                }
            }

            if (targetGemPos != none) break;
        }

        return targetGemPos;
    }

    /// <summary>
    /// Stops at the first gem whose right neighbour, or else the one below it, has the same type.
    /// It records the free end cells, marks the pair as obstacles and returns true if any end was
    /// recorded.
    /// </summary>
    private bool FindPairOfGem() {
        if (gemArray.IsNull()) return false;

        leftUpSideTargetPos = none;
        rightDownSideTargetPos = none;

        for (int r = 0; r < maxRow; r++) {
            for (int c = 0; c < maxCol; c++) {
                // A null gem met before a pair is found ends the search with false.
                if (gemArray.GetLength(0) < r || gemArray.GetLength(1) < c || gemArray[r, c].IsNull()) return false;

                if (gemArray[r, c].gemType == targetGemType) {
                    if (c == 0 && gemArray[r, c + 1].gemType == targetGemType) {
                        leftUpSideTargetPos = new Vector2(r, c + 2);
                        SetUpObstacle(r, c, 0, 1);
                    } else if (c == (maxCol - 1) && gemArray[r, c - 1].gemType == targetGemType) {
                        rightDownSideTargetPos = new Vector2(r, c - 2);
                        SetUpObstacle(r, c, 0, -1);
                    } else if (c > 0 && c < (maxCol - 1) && gemArray[r, c + 1].gemType == targetGemType) {
                        rightDownSideTargetPos = new Vector2(r, c - 1);
                        leftUpSideTargetPos = (c + 2 < maxCol) ? new Vector2(r, c + 2) : none;
                        SetUpObstacle(r, c, 0, 1);
                    } else if (r == 0 && gemArray[r + 1, c].gemType == targetGemType) {
                        rightDownSideTargetPos = new Vector2(r + 2, c);
                        SetUpObstacle(r, c, 1, 0);
                    } else if (r == (maxRow - 1) && gemArray[r - 1, c].gemType == targetGemType) {
                        leftUpSideTargetPos = new Vector2(r - 2, c);
                        SetUpObstacle(r, c, -1, 0);
                    } else if (r > 0 && r < (maxRow - 1) && gemArray[r + 1, c].gemType == targetGemType) {
                        leftUpSideTargetPos = new Vector2(r - 1, c);
                        rightDownSideTargetPos = (r + 2 < maxRow) ? new Vector2(r + 2, c) : none;
                        SetUpObstacle(r, c, 1, 0);
                    }
                }

                if (rightDownSideTargetPos != none || leftUpSideTargetPos != none) {
                    break;
                }
            }

            if (rightDownSideTargetPos != none || leftUpSideTargetPos != none) {
                break;
            }
        }

        if (rightDownSideTargetPos != none || leftUpSideTargetPos != none) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Vertical gaps are checked before horizontal ones. The scan never stops early, so the last
    /// match in row-major order sets both the result and obstaclePos. Example: gems at (0,1) and
    /// (2,1) give (1,1).
    /// </summary>
    private Vector2 FindInBetweenTargetPos() {
        Vector2 targetPos = none;
        for (int r = 0; r < maxRow; r++) {
            for (int c = 0; c < maxCol; c++) {
                if (gemArray[r, c].gemType == targetGemType) {
                    if(r < (maxRow-2) && gemArray[r+2, c].gemType == targetGemType) {
                        targetPos = new Vector2(r+1, c);
                        SetUpObstacle(r, c, 2, 0);
                    } else if (c < (maxCol-2) && gemArray[r, c+2].gemType == targetGemType) {
                        targetPos = new Vector2(r, c+1);
                        SetUpObstacle(r, c, 0, 2);
                    }
                }
            }
        }

        return targetPos;
    }

    private void SetUpObstacle(int row, int col, int offSetRow, int offSetCol) {
        obstaclePos[0] = new Vector2(row, col);
        obstaclePos[1] = new Vector2(row + offSetRow, col + offSetCol);
    }

    /// <summary>
    /// Compares the row with x and the column with y, matching the (row, column) layout of
    /// obstaclePos.
    /// </summary>
    private bool IsObstacle(int row, int col) {
        bool result = false;
        for(int i=0; i<2; i++) {
            if(row == obstaclePos[i].x && col == obstaclePos[i].y) {
                result = true;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Rebuilding every node discards the costs from an earlier target. The target is marked last,
    /// so it becomes Target even if it is also an obstacle.
    /// </summary>
    private void CreateSearchArea() {
        for (int row = 0; row < maxRow; row++) {
            for (int col = 0; col < maxCol; col++) {
                if (IsObstacle(row, col)) {
                    nodeArray[row, col] = new Node(row, col, Node.NodeType.Obstacle, targetPos);
                }
                else {
                    nodeArray[row, col] = new Node(row, col, Node.NodeType.Normal, targetPos);
                }
            }
        }

        nodeArray[(int)targetPos.x, (int)targetPos.y].type = Node.NodeType.Target; // THis is targetNode
    }

    /// <summary>
    /// Each step puts only the current node's neighbours in play and takes the one with the lowest
    /// f. The walk ends on the Target node or at a dead end short of it; closedList stops it from
    /// revisiting cells, so it takes at most 30 steps.
    /// </summary>
    private List<Vector2> GeneratePath(Vector2 targetGemPos) {
        List<Vector2> result = new List<Vector2>();
        List<Node> nodeList = new List<Node>();
        List<Node> closedList = new List<Node>();
        // targetGemPos is (column, row), so y picks the row.
        nodeList.Add(nodeArray[(int)targetGemPos.y, (int)targetGemPos.x]);

        while (nodeList.Count > 0) {
            Node currentNode = GetLowestCostNodeInList(nodeList);
            result.Add(new Vector2(currentNode.x, currentNode.y));

            if (currentNode.type == Node.NodeType.Target) {
                break;
            }

            closedList.Add(currentNode);
            // Clearing drops the other candidates, so only this node's neighbours compete on the
            // next step.
            nodeList.Clear();

            List<Node> adjacencyNodeList = GetListNodeAdjacent(currentNode);

            foreach (Node nodeAdjacent in adjacencyNodeList) {
                if (!nodeList.Contains(nodeAdjacent) && !closedList.Contains(nodeAdjacent) && nodeAdjacent.type != Node.NodeType.Obstacle) {
                    nodeList.Add(nodeAdjacent);
                    // Example: the start has g 10, so each neighbour gets g 20 and f = 20 + h.
                    // Going from (1,1) toward (1,3), the right cell has f 30 and the other three
                    // have 50.
                    nodeAdjacent.g += currentNode.g;
                    nodeAdjacent.f = nodeAdjacent.g + nodeAdjacent.h;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The order is left, up, right, down; when f ties, the earlier neighbour wins, because only a
    /// strictly lower f replaces the pick.
    /// </summary>
    private List<Node> GetListNodeAdjacent(Node node) {
        List<Node> adjacencyList = new List<Node>();

        if (node.y > 0) {
            adjacencyList.Add(nodeArray[node.x, node.y - 1]); // go left
        }

        if (node.x > 0) {
            adjacencyList.Add(nodeArray[node.x - 1, node.y]); // go up
        }

        if (node.y < (maxCol - 1)) {
            adjacencyList.Add(nodeArray[node.x, node.y + 1]); // go right
        }

        if (node.x < (maxRow - 1)) {
            adjacencyList.Add(nodeArray[node.x + 1, node.y]); // go down
        }

        return adjacencyList;
    }

    private Node GetLowestCostNodeInList(List<Node> targetList) {
        Node result = targetList[0];
        for (int i = 0; i < targetList.Count; i++) {
            if (targetList[i].f < result.f) {
                result = targetList[i];
            }
        }

        return result;
    }
}

/// <summary>
/// One search cell; CreateSearchArea sets x as the row and y as the column.
/// </summary>
public class Node {

    /// <summary>
    /// Stays 0 until GeneratePath offers the node, so the start node keeps f 0.
    /// </summary>
    public int f;
    public int g;
    /// <summary>
    /// Ten times the step distance to the target.
    /// </summary>
    public int h;

    public int x {
        get;
        private set;
    }
    public int y {
        get;
        private set;
    }

    public Node(int x, int y, Node.NodeType type, Vector2 targetPos) {
        this.x = x;
        this.y = y;
        this.type = type;
        this.h = FindDistanceBetweenNodeAndTarget(targetPos) * 10;
        this.g = 10;
    }

    public NodeType type = NodeType.Normal;

    public enum NodeType {
        Normal, Start, Target, Obstacle
    }

    /// <summary>
    /// Uses the same stepwise count as the pathfinder; the target must be (row, column) like the
    /// node.
    /// </summary>
    private int FindDistanceBetweenNodeAndTarget(Vector2 targetPos) {
        int result = 0;
        int currentNodeY = this.y;
        int currentNodeX = this.x;
        int directionX = (currentNodeX < targetPos.x) ? 1 : -1;
        int directionY = (currentNodeY < targetPos.y) ? 1 : -1;

        while (currentNodeX != targetPos.x) {
            currentNodeX += directionX;
            result++;
        }

        while (currentNodeY != targetPos.y) {
            currentNodeY += directionY;
            result++;
        }

        return result;
    }
}
