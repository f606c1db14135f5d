/*
 * Builds the pathfinding demo from scene objects and drives it. Awake finds the map data, graph
 * and pathfinder by object name, and Start builds the map. CreateMap fills the graph from 2D or 3D
 * level data, sets up its view, and gives the start and goal nodes to the pathfinder.
 * StartAlgorithm applies the chosen optimization, then launches the search as a coroutine. Moving
 * the start or goal checks the target cell first, then tears down and rebuilds the whole map
 * through ResetSearch.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoController : MonoBehaviour
{
    private MapData m_mapData;
    private Graph m_graph;
    Pathfinding pathfinder;
    private GraphView m_graphView;
    Nodes startNode;
    Nodes goalNode;
    public int startX;
    public int startY;
    /// <summary>
    /// Unlike the other coordinates this one is private, so it changes only through
    /// SetStartNodeZPos and otherwise stays 0.
    /// </summary>
    int startZ;
    public int goalX;
    public int goalY;
    public int goalZ;
    /// <summary>
    /// Once set, later Floyd-Warshall runs skip rebuilding the table; nothing in this class sets it
    /// back to false, not even ResetSearch.
    /// </summary>
    bool FWLookupTableFound = false;
    /// <summary>
    /// The setters only store raw values; UpdateStartNodePos and UpdateGoalNodePos validate them
    /// afterwards.
    /// </summary>
    public void SetStartNodeXPos(int x)
    {
        startX = x;
    }
    public void SetStartNodeYPos(int y)
    {
        startY = y;
    }
    public void SetStartNodeZPos(int z)
    {
        startZ = z;
    }
    public void SetGoalNodeXPos(int x)
    {
        goalX = x;
    }
    public void SetGoalNodeYPos(int y)
    {
        goalY = y;
    }
    public void SetGoalNodeZPos(int z)
    {
        goalZ = z;
    }
    /// <summary>
    /// Needs scene objects named exactly "mapData", "graph" and "Pathfinder", each carrying the
    /// matching component.
    /// </summary>
    void Awake()
    {
        m_mapData = GameObject.Find("mapData").GetComponent<MapData>();
        m_graph = GameObject.Find("graph").GetComponent<Graph>();
        pathfinder = GameObject.Find("Pathfinder").GetComponent<Pathfinding>();
    }
    /// <summary>
    /// Runs after every Awake, so the three references found there are already set when the map is
    /// built.
    /// </summary>
    void Start()
    {
        CreateMap();
    }
    public void UpdateStartNodePos()
    {
        // Moves the start only to an in-bounds cell that is not Wall or Air and is not the goal
        // cell. Otherwise startX/Y/Z go back to the current start. goalNode must already be set.
        if (m_graph.WithinBounds(startX, startY, startZ)&& m_graph.nodes[startX, startY, startZ].nodeType != NodeTypes.Wall && m_graph.nodes[startX, startY, startZ].nodeType != NodeTypes.Air && m_graph.nodes[startX, startY, startZ]!= m_graph.nodes[ goalNode.xIndex, goalNode.yIndex, goalNode.zIndex])
        {
            // ResetSearch rebuilds the graph with new node objects, and CreateMap then reads
            // startX/Y/Z again, so this node is replaced by its equivalent in the new graph.
            startNode = m_graph.nodes[startX, startY, startZ];            
            ResetSearch();
        }
        else
        {
            // Rejected input is rolled back so the fields match the node in use, because the next
            // CreateMap reads them.
            startX = startNode.xIndex;
            startY = startNode.yIndex;
            startZ = startNode.zIndex;
        }
    }
    public void UpdateGoalNodePos()
    {
        // Same checks as for the start, mirrored: in bounds, not Wall or Air, not the start cell.
        // startNode must already be set.
        if (m_graph.WithinBounds(goalX, goalY, goalZ)&& m_graph.nodes[goalX, goalY, goalZ].nodeType != NodeTypes.Wall && m_graph.nodes[goalX, goalY, goalZ].nodeType != NodeTypes.Air && m_graph.nodes[goalX, goalY, goalZ] != m_graph.nodes[ startNode.xIndex, startNode.yIndex, startNode.zIndex])
        {
            goalNode = m_graph.nodes[goalX, goalY, goalZ];
            ResetSearch();
        }
        else
        {
            goalX = goalNode.xIndex;
            goalY = goalNode.yIndex;
            goalZ = goalNode.zIndex;
        }
    }
    public void CreateMap()
    {
        // If either component is missing, nothing is built and the previous state is kept.
        if ((m_mapData != null) && (m_graph != null))
        {
            //is the loaded map 2d or 3d and read in accordingly
            if (!m_graph.is3D)
            {
                int[,,] levelData = m_mapData.CreateMap();                
                m_graph.Init(levelData);
            }
            else
            {
                int[,,] levelData = m_mapData.Create3DMap();
                m_graph.Init3D(levelData);
            }
            m_graphView = m_graph.gameObject.GetComponent<GraphView>();
            if (m_graphView != null)
                m_graphView.Init(m_graph);
            //only initialize if the start and goal nodes are within bounds    
            if (m_graph.WithinBounds(startX, startY, startZ)&& m_graph.WithinBounds(goalX, goalY, goalZ))
            {
                if (pathfinder != null)
                {
                    startNode = m_graph.nodes[startX, startY, startZ];
                    goalNode = m_graph.nodes[goalX, goalY, goalZ];
                    pathfinder.Init(m_graph,m_graphView, startNode, goalNode);
                }
            }
        }
    }
    /// <summary>
    /// The strings must match the case labels exactly. "Floyd-Warshall" and "Hierarchical
    /// Pathfinding" set no heap type, and an unknown optimization only logs before the algorithm
    /// still starts. For example, ("A* Search", "Manhattan Distance", "Fibonacci Heap") selects the
    /// Fibonacci heap, then starts A* with that heuristic.
    /// </summary>
    public void StartAlgorithm(string algorithmChosen, string heuristicChosen, string optimizationMethod)
    {
        //Choose which optimization method is being used
        switch (optimizationMethod)
        {
            case "None":
                pathfinder.SetHeapType("Binary");
                break;
            case "Floyd-Warshall":
                if (FWLookupTableFound) break;
                pathfinder.FloydWarshallSearch();
                FWLookupTableFound = true;
                break;
            case "Fibonacci Heap":
                pathfinder.SetHeapType("Fibonacci");
                break;
            case "Hierarchical Pathfinding":
                pathfinder.HierarchicalPathfinding();
                break;
            default:
                Debug.Log("ERROR: No optimization method has been selected");
                break;
        }

        switch (algorithmChosen)
        {
            case "Breadth-First-Search":
                // The search runs across frames, so this returns at once; callers poll
                // HasSearchFinished to know when it ends.
                StartCoroutine(pathfinder.BreadthFirstSearch(optimizationMethod));
                break;
            case "Depth-First-Search":
                StartCoroutine(pathfinder.DepthFirstSearch(optimizationMethod));
                break;
            case "A* Search":
                StartCoroutine(pathfinder.AStarAlgorithm(heuristicChosen, optimizationMethod));
                break;
            default:
                Debug.Log("Error: No algorithm has been selected");
                break;
        }
    }

    public bool HasSearchFinished ()
    {
        return pathfinder.HasCompletedSearch();
    }
    /// <summary>
    /// Order matters: the pathfinder is reset, the old tiles are destroyed, then CreateMap makes
    /// new nodes and tiles and initializes the pathfinder again.
    /// </summary>
    public void ResetSearch()
    {       
        pathfinder.ResetMap();
        ResetMap();
        CreateMap();
    }
    private void ResetMap()
    {
        //Reset the node tiles to their original type
        NodeView[,,] nodeViews = m_graphView.nodeViews;
        int row = nodeViews.GetUpperBound(0);
        int column = nodeViews.GetUpperBound(1);
        int depth = nodeViews.GetUpperBound(2);
        for (int i = nodeViews.GetLowerBound(0); i <= row; ++i)
        {
            for (int j = nodeViews.GetLowerBound(1); j <= column; ++j)
            {
                for (int k = nodeViews.GetLowerBound(2); k <= depth; ++k)
                {
                    NodeView current = nodeViews[i, j, k];
                    // Destroy takes effect at the end of the frame, so these objects may still
                    // exist while CreateMap builds the new tiles.
                    Destroy(current.tile);
                    Destroy(current.gameObject); //Destroy each object in the array
                }
            }
        }
        // Every slot is set to null, so no stale view is kept until GraphView.Init allocates a new
        // array; m_graphView must be non-null here.
        System.Array.Clear(m_graphView.nodeViews, 0, m_graphView.nodeViews.Length);

    }
}
