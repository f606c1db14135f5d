using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;


public class Pathfinding : MonoBehaviour
{
    /*********
      DATA */
    // Map Information
    private Nodes m_startNode;
    private Nodes m_goalNode;
    private Graph m_graph;
    private GraphView m_graphView;

    //Timer Instances used to record the time elapsed for pathfinding 
    private readonly Stopwatch timer = new Stopwatch();
    private readonly Stopwatch FloydWarshallTimer = new Stopwatch();
    private readonly Stopwatch HierarchicalTimer = new Stopwatch();

    //Floyd-Warshall Search Variables
    private List<Nodes>[,,][,,] lookupTable;
    private float[,,][,,] dist;

    //Clusters used for Hierarchical Pathfinding 
    List<int> exploredClusters = new List<int>();

    //Search Variables
    private Nodes transitionNode;
    public bool hierarchicalSelected = false;

    //Search Collections 
    private Queue<Nodes> m_frontierNodes;
    private PriorityQueue<Nodes> m_frontierNodesPriorityQueue;
    private List<Nodes> m_exploredNodes;
    private List<Nodes> m_pathNodes;
    private Stack<Nodes> m_frontierNodesStack;

    private float gAmountTotal;


    // whether we want to see the algorithm explore nodes
    public bool showIterations = true;
    public Text AlgorithmResults;

    // whether to show colours while exploring nodes
    public bool showColours = true;

    // Colouration of nodes
    private readonly Color startColour = Color.green;
    private readonly Color goalColour = Color.red;
    private readonly Color borderNodesColour = Color.magenta;
    private readonly Color exploredNodesColour = new Color32(51, 220, 250, 255);//Light blue
    private readonly Color pathColour = Color.yellow;

    private bool isComplete;


    /*********
      METHODS */


    // Function to initialize the Pathfinding class. Required for visualisation and algorithm functions.
    public void Init(Graph graph, GraphView graphView, Nodes startNode, Nodes goalNode)
    {
        // On invalid input this returns early, leaving any previous start, goal and collections in
        // place.
        if (startNode == null || goalNode == null || graph == null || graphView == null)
        {
            Debug.LogWarning("PATHFINDER Init error: missing components");
            return;
        }
        if (startNode.nodeType == NodeTypes.Wall || goalNode.nodeType == NodeTypes.Wall)
        {
            Debug.LogWarning("PATHFINDER Init error: start and goal nodes must be unblocked");
            return;
        }
        m_graph = graph;
        m_graphView = graphView;

        m_startNode = startNode;
        m_goalNode = goalNode;

        ShowColours(graphView, m_startNode, m_goalNode);

        //Initialize the Data structures with their respective parameter to allow the search to begin.
        m_frontierNodes = new Queue<Nodes>();
        m_frontierNodes.Enqueue(m_startNode);

        m_frontierNodesStack = new Stack<Nodes>();
        m_frontierNodesStack.Push(m_startNode);

        m_frontierNodesPriorityQueue = new PriorityQueue<Nodes>();
        m_frontierNodesPriorityQueue.Enqueue(startNode);
        m_exploredNodes = new List<Nodes>();
        m_pathNodes = new List<Nodes>();

      

        //Resetting each nodes data 
        for (int i = 0; i < m_graph.GetDepth(); i++)
        {
            for (int W = 0; W < m_graph.GetWidth(); W++)
            {
                for (int H = 0; H < m_graph.GetHeight(); H++)
                {
                    // Every node of every layer is reset so that previousNode and costs from the
                    // previous run don't leak into this one.
                    m_graph.nodes[W, H, i].Reset();
                }
            }
        }


        isComplete = false;
        // This is set after the reset loop, because Reset would overwrite it.
        m_startNode.distanceTraveled = 0;
    }


    // visual feedback of the search state
    public void ShowColours()
    {
        ShowColours(m_graphView, m_startNode, m_goalNode);
    }

    //Uses object instances with given colours to delegate the colouring responsibility 
    void ShowColours(GraphView graphView, Nodes startNode, Nodes goalNode)
    {
        if (m_frontierNodes != null)
        {
            graphView.ColourNodes(m_frontierNodes.ToList(), borderNodesColour);
        }

        if (m_frontierNodesStack != null)
        {
            graphView.ColourNodes(m_frontierNodesStack.ToList(), borderNodesColour);
        }
        if(m_frontierNodesPriorityQueue != null)
        {
            graphView.ColourNodes(m_frontierNodesPriorityQueue.ToList(), borderNodesColour);
        }

        if (m_exploredNodes != null)
        {
            graphView.ColourNodes(m_exploredNodes, exploredNodesColour);
        }

        if (m_pathNodes != null && m_pathNodes.Count > 0)
        {
            graphView.ColourNodes(m_pathNodes, pathColour);
        }

        graphView.nodeViews[startNode.xIndex, startNode.yIndex, startNode.zIndex].ColourNode(startColour);
        graphView.nodeViews[goalNode.xIndex, goalNode.yIndex, goalNode.zIndex].ColourNode(goalColour);
    }


    //Implementation of the Search Algorithms Breadth First, Depth First, and A*
    public System.Collections.IEnumerator BreadthFirstSearch(string optimizationMethod)
    {
        // This yields once before starting, so the search begins on the next frame, after the
        // caller's setup.
        yield return null;

        //If the optimisation method of Floyd-Warshall is used, then we're to look up a table to see what nodes are in the specific path. 
        //This makes it significantly quicker as we don't have to search ourselves for the path
        if(optimizationMethod == "Floyd-Warshall")
        {

           FloydWarshallTimer.Start();
            // The stored path excludes the start node, which is why the count below adds 1. If the
            // goal can't be reached, or the two nodes are the same, the list is empty.
            m_pathNodes = lookupTable[m_startNode.zIndex, m_startNode.yIndex, m_startNode.xIndex][m_goalNode.zIndex, m_goalNode.yIndex, m_goalNode.xIndex];
           isComplete = true;
            FloydWarshallTimer.Stop();
            AlgorithmResults.text += "\nFloyd-Warshall Optimization: " + FloydWarshallTimer.Elapsed.TotalMilliseconds + " Milliseconds\n";
            // The +1 accounts for the start node, which the lookup path omits.
            AlgorithmResults.text += "Amount of nodes in the Path : " + (m_pathNodes.Count + 1) + "\n";
            FloydWarshallTimer.Reset();


        }
        else if(optimizationMethod == "Hierarchical Pathfinding")
        {
            //Hierarchical is not part of BFS and is a separate function, so we wont do anything in this co routine/ function
            isComplete = true;
        }
        else { 
            timer.Start();

            // keep going until we find the goal
            while (!isComplete)
            {

                // FRONTIER expansion
                // make sure there are unexplored nodes
                if (m_frontierNodes.Count > 0)
                {
                    // get the next node
                    Nodes node = m_frontierNodes.Dequeue();
                    // add the node to the explored list
                    m_exploredNodes.Add(node);
                    // expand frontier nodes
                    ExpandBorderNodes(node);
                    // test if the found node was the goal
                    //Once the goal node has been found, we can stop searching and then create a path from our nodes
                    if (m_frontierNodes.Contains(m_goalNode))
                    {
                        // get the path to the goal
                        
                        m_pathNodes = GetPathNodes(m_goalNode);
                        isComplete = true;
                    }
                }
                else
                {
                    isComplete = true;
                }

            }
          

            timer.Stop();
            OutputResults("BFS");
        }
        ShowColours();
    }


    //Depth First Search using essentialy a stack which is a LIFO collection
    public System.Collections.IEnumerator DepthFirstSearch(string optimizationMethod)
    {
        yield return null;
        if(optimizationMethod == "Floyd-Warshall")
        {
            FloydWarshallTimer.Start();
            m_pathNodes = lookupTable[m_startNode.zIndex, m_startNode.yIndex, m_startNode.xIndex][m_goalNode.zIndex, m_goalNode.yIndex, m_goalNode.xIndex];
            isComplete = true;
            FloydWarshallTimer.Stop();
            AlgorithmResults.text += "\nFloyd-Warshall Optimization: " + FloydWarshallTimer.Elapsed.TotalMilliseconds + " Milliseconds\n";
            AlgorithmResults.text += "Amount of nodes in the Path : " + (m_pathNodes.Count + 1) + "\n";
            FloydWarshallTimer.Reset();
        }
        else if (optimizationMethod == "Hierarchical Pathfinding")
        {
            //Hierarchical is not part of DFS and is a separate function, so we wont do anything in this co routine/ function
            isComplete = true;
        }
        else
        {
            timer.Start();
            while (!isComplete)
            {

                // FRONTIER expansion
                // make sure there are unexplored nodes
                if(m_frontierNodesStack.Count > 0)
                {
                    Nodes currentNode = m_frontierNodesStack.Pop();
                    m_exploredNodes.Add(currentNode);


                    //Expand the borders of current node to get adjacent node and check whether each node resides in the explored nodes or frontier nodes.
                    for (int i = currentNode.adjacentNodes.Count - 1; i >= 0; i--)
                    {
                        Nodes adjacentNode = currentNode.adjacentNodes[i];
                        if (m_exploredNodes.Contains(adjacentNode) == false && m_frontierNodesStack.Contains(adjacentNode) == false)
                        {
                            m_frontierNodesStack.Push(adjacentNode);
                            // previousNode is set only when a node is first pushed, so the
                            // recorded route is the order of discovery, not a shortest route.
                            adjacentNode.previousNode = currentNode;
                        }
                    }
                    if (m_frontierNodesStack.Contains(m_goalNode))
                    {
                        m_pathNodes = GetPathNodes(m_goalNode);
                        isComplete = true;
                    }

                }
                else
                {
                    isComplete = true;
                }
               

            }
            timer.Stop();

            OutputResults("DFS");
        }
        ShowColours();
    }

    //A* Algorithm is all about using a cost function to determine the shortest possible path to the goal, as well as a heuristic which is
    //a problem specific function. We used 3 Heursitics, "Manhatten, Euclidean, and Diagonal".
    public System.Collections.IEnumerator AStarAlgorithm(string heuristic, string optimizationMethod)
    {
        yield return null;
        if (optimizationMethod == "Floyd-Warshall")
        {
            FloydWarshallTimer.Start();
            m_pathNodes = lookupTable[m_startNode.zIndex, m_startNode.yIndex, m_startNode.xIndex][m_goalNode.zIndex, m_goalNode.yIndex, m_goalNode.xIndex];
            isComplete = true;
            FloydWarshallTimer.Stop();
            AlgorithmResults.text += "\nFloyd-Warshall Optimization: " + FloydWarshallTimer.Elapsed.TotalMilliseconds + " Milliseconds\n";
            AlgorithmResults.text += "Amount of nodes in the Path : " + (m_pathNodes.Count + 1) + "\n";
            FloydWarshallTimer.Reset();
        }
        else if (optimizationMethod == "Hierarchical Pathfinding")
        {
            //Hierarchical is not part of A* and is a separate function, so we wont do anything in this co routine/ function
            isComplete = true;
        }
        else
        {
            timer.Start();
            while (!isComplete)
            {

                // FRONTIER expansion
                // make sure there are unexplored nodes
                if (m_frontierNodesPriorityQueue.Count() > 0)
                {
                    // get the next node
                    Nodes node = m_frontierNodesPriorityQueue.Dequeue();
                    // add the node to the explored list
                    m_exploredNodes.Add(node);
                    // expand frontier nodes, using the heuristica
                    ExpandBorderNodes(node, heuristic);
                    // test if the found node was the goal
                    if (m_frontierNodesPriorityQueue.Contains(m_goalNode))
                    {
                        // get the path to the goal
                        m_pathNodes = GetPathNodes(m_goalNode);
                        isComplete = true;
                    }
                }
                else
                {
                    isComplete = true;
                }
            }
           
            timer.Stop();
            OutputResults("A* Search");
        }
        ShowColours();
    }

    void ExpandBorderNodes(Nodes node)
    {
        // for each adjacent node, 
        for(int i = 0; i < node.adjacentNodes.Count; i++)
        {
            if (m_exploredNodes.Contains(node.adjacentNodes[i]) == false && m_frontierNodes.Contains(node.adjacentNodes[i]) == false)
            {
                node.adjacentNodes[i].previousNode = node;
                m_frontierNodes.Enqueue(node.adjacentNodes[i]);
            }
        }
    }

    //Used sets limits on the number of nodes explored at each heuristic as to not explore node unnecessarily
    void ExpandBorderNodes(Nodes node, string heuristic)
    {

        // for each adjacent node, 
        for (int index = 0; index < node.adjacentNodes.Count; index++)
        {
            
            // Expansion is limited to neighbours in the same cluster. Outside hierarchical mode
            // every node keeps whatever cluster value it already has, and the cross-cluster case
            // is handled below.
            if (m_exploredNodes.Contains(node.adjacentNodes[index]) == false && node.adjacentNodes[index].cluster == node.cluster)
        {
            // the next lines calculate f = g + h
            // the path cost h to the goal node using the heuristic
            float distance = m_graph.GetNodeDistance(node, node.adjacentNodes[index], heuristic);
                if(m_graph.is3D == false)
                {
                    if(distance > 1 && heuristic == "Manhattan Distance")
                    {
                        // Only this neighbour is skipped; later neighbours are still expanded.
                        continue;
                    }
                }
                else
                {
                    // On a 3D graph only same-layer moves longer than 1 are skipped. Moves
                    // between layers are still allowed at any distance.
                    if(distance > 1 && node.zIndex == node.adjacentNodes[index].zIndex && heuristic == "Manhattan Distance")
                    {
                        continue;
                    }
                }
            // g - the cost of the path from the start node to the previous + 1
            float gPrime = node.distanceTraveled + distance;

            // check if the distance traveled (our gPrime) is less than the previous calculated node distance
            bool cheaperRoute = gPrime < node.adjacentNodes[index].distanceTraveled;
            if (cheaperRoute)
            {
                // if so, we set the previous node to this node
                node.adjacentNodes[index].previousNode = node;
                node.adjacentNodes[index].distanceTraveled = gPrime;
            }

            // if the FRONTIER does not contain the node, or holds it at a dearer cost,
            bool queued = m_frontierNodesPriorityQueue.Contains(node.adjacentNodes[index]);
            if (queued == false || cheaperRoute)
            {

                // the path cost H to the goal node using the heuristic
                    // we must run through our 3 heuristic in the case that the player
                    // can chose it in the GUI
                float H = 0.0f;
                switch (heuristic)
                {
                    case "Manhattan Distance":
                        H = m_graph.ManhattanDistanceHeuristic(m_goalNode, node.adjacentNodes[index]);
                        break;

                    case "Euclidean Distance":
                        H = m_graph.EuclideanDistanceHeuristic(m_goalNode, node.adjacentNodes[index]);
                            break;

                    case "Diagonal Distance":
                        H = m_graph.DiagonalDistanceHeuristic(m_goalNode, node.adjacentNodes[index]);
                        break;

                    // An unknown heuristic leaves H at 0, so f falls back to g alone.
                    default:
                        Debug.LogError("Error: No Heuristic Selected");
                        break;
                }
                node.adjacentNodes[index].fAmount = node.adjacentNodes[index].distanceTraveled + H;

                if (queued)
                {
                    // A queued node has a new, lower cost, so the frontier is queued again in order.
                    List<Nodes> frontier = new List<Nodes>(m_frontierNodesPriorityQueue.ToList());
                    m_frontierNodesPriorityQueue.Clear();
                    foreach (Nodes item in frontier)
                    {
                        m_frontierNodesPriorityQueue.Enqueue(item);
                    }
                }
                else
                {
                    // and add it
                    m_frontierNodesPriorityQueue.Enqueue(node.adjacentNodes[index]);
                }

            }
        }

            if (hierarchicalSelected)
            {
                // Reaching the (swapped) goal from any cluster ends the current hierarchical leg.
                // The goal is recorded as the transition node.
                if (node.adjacentNodes[index] == this.m_goalNode)
                {
                    isComplete = true;
                    transitionNode = m_goalNode;
                    transitionNode.previousNode = node;
                }
                // A node in another cluster is queued only if its stored fAmount is below this
                // node's. The first leg sets the starting node's fAmount to infinity, so any
                // neighbour qualifies there.
                if (node.cluster != node.adjacentNodes[index].cluster && !m_exploredNodes.Contains(node.adjacentNodes[index]) &&
                    node.adjacentNodes[index].fAmount < node.fAmount && !m_frontierNodesPriorityQueue.Contains(node.adjacentNodes[index]))
                {
                    node.adjacentNodes[index].previousNode = node;
                    m_frontierNodesPriorityQueue.Enqueue(node.adjacentNodes[index]);
                }
            }
        }
    }

    List<Nodes> GetPathNodes(Nodes endNode)
    {
        List<Nodes> path = new List<Nodes>();
        path.Add(endNode);
        Nodes prevNode = endNode.previousNode;
        // This records the g cost of the end node for the total path cost.
        gAmountTotal = endNode.distanceTraveled;
        while (prevNode != null)
        {
            // Inserting at the front turns the previousNode chain, which runs end to start, into
            // start-to-end order. The start node is included because its previousNode is null
            // after Reset.
            path.Insert(0, prevNode);
            prevNode = prevNode.previousNode;
        }

        return path;
    }


    //Method used to Append results to the a .txt file Results Log within the assets folder in Unity
    void OutputResults(string algorithm)
    {
        // This run's entry starts at the current end of the results text; only the entry is logged.
        int entryStart = AlgorithmResults.text.Length;
        AlgorithmResults.text += "\n" + algorithm + " : elapsed time = " + timer.Elapsed.TotalMilliseconds + " Milliseconds. \n";
        AlgorithmResults.text += "Amount of nodes explored : " + m_exploredNodes.Count + "\n";
        AlgorithmResults.text += "Amount of nodes in the Path : " + m_pathNodes.Count + "\n";
        // Walls and non-nodes are removed from the denominator. Example: 400 cells, 50 walls and 0
        // non-nodes with 70 explored gives 70/350 = 20%.
        float percentageOfNodesExplored = (float) m_exploredNodes.Count / (m_graph.nodes.Length - m_graph.walls.Count - m_graph.nonNodes.Count);
        AlgorithmResults.text += "Percentage of Map nodes explored : " + (percentageOfNodesExplored * 100) + "%\n";


        //Find the appropriate path to the results file
        var path = Application.dataPath + "/ResultLog.txt";

        //Setting up the first run cause we need to create it on 
        if (!File.Exists(path))
        {
           

            // On the first run the file is created with the entry.
            File.WriteAllText(path, AlgorithmResults.text.Substring(entryStart));
        }
        else
        {
            // Later runs append only their own entry, so earlier entries are not repeated.
            File.AppendAllText(path, AlgorithmResults.text.Substring(entryStart));
        }


    }

    public bool HasCompletedSearch()
    {
        return isComplete;
    }

    public void ResetMap()
    {
        m_frontierNodes.Clear();
        m_frontierNodesStack.Clear();
        m_frontierNodesPriorityQueue.Clear();
        m_exploredNodes.Clear();
        m_pathNodes = new List<Nodes>();
        timer.Reset();
        FloydWarshallTimer.Reset();
        HierarchicalTimer.Reset();

        for (int W = 0; W < m_graph.GetWidth(); W++)
        {
            for (int H = 0; H < m_graph.GetHeight(); H++)
            {
                // Only layer z = 0 is reset here, while Init resets every layer.
                m_graph.nodes[W, H, 0].Reset();
            }
        }

        // The start's g must be 0 for A* costs to build up from it.
        m_startNode.distanceTraveled = 0;
    }

    /*Implementation of the Floyd-Warshall Algorithm
     The idea is that given 3 nodes a,b,c then the shortest path from a to c through b is the shortest added path from a to b and b to c
    There is also a paths look up created that contains the optimal paths between any two nodes*/
    public void FloydWarshallSearch()
    {
        //Initializing width,height, and depth of the grid (must be equal to work cube is the focus) 
        int mapWidth = m_graph.GetWidth();
        int mapHeight = m_graph.GetHeight();
        int mapDepth = m_graph.GetDepth();

        //Creating the look up table that resides in a 6 dimentional array (3-Cubital) and setting the distance to find the path to.
        lookupTable = new List<Nodes>[mapDepth, mapHeight, mapWidth][,,];
        dist = new float[mapDepth, mapHeight, mapWidth][,,];

        //Start the timer since we are time the search 
        FloydWarshallTimer.Start();

        SetFloydWarshallArrays(mapWidth, mapHeight, mapDepth);

        FindWeightBetweenAdjacentNodes(mapWidth, mapHeight, mapDepth);

        FindShortestPaths(mapWidth, mapHeight, mapDepth);

        FloydWarshallTimer.Stop();
        // The table's build time is reported here, and the timer reset, so the lookup's time is its own.
        int entryStart = AlgorithmResults.text.Length;
        AlgorithmResults.text += "\nFloyd-Warshall Lookup Table: " + FloydWarshallTimer.Elapsed.TotalMilliseconds + " Milliseconds\n";
        FloydWarshallTimer.Reset();

        //Find the appropriate path to the results file
        var path = Application.dataPath + "/ResultLog.txt";

        //Setting up the first run cause we need to create it on 
        if (!File.Exists(path))
        {
          

            File.WriteAllText(path, AlgorithmResults.text.Substring(entryStart));
        }
        else
        {
            File.AppendAllText(path, AlgorithmResults.text.Substring(entryStart));
        }
    }

    private void SetFloydWarshallArrays(int mapWidth, int mapHeight, int mapDepth)
    {
        for (int z = 0; z < mapDepth; z++)
        {
            for (int y = 0; y < mapHeight; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {

                    if (m_graph.nodes[x, y, z].nodeType == NodeTypes.Path)
                    {
                        // One full-grid array is allocated per open cell, so memory grows with
                        // (cells)². For a 20×20×1 grid that is 400 arrays of 400 entries each.
                        dist[z, y, x] = new float[mapDepth, mapHeight, mapWidth];
                        lookupTable[z, y, x] = new List<Nodes>[mapDepth, mapHeight, mapWidth];
                        //a value of infinity makes the algorithm seem like no solution exist
                        for (int d = 0; d < mapDepth; d++)
                        {
                            for (int j = 0; j < mapHeight; j++)
                            {
                                for (int w = 0; w < mapWidth; w++)
                                {
                                    if (m_graph.nodes[w, j, d].nodeType == NodeTypes.Path)
                                    { 
                                   // Infinity marks "no known route yet". Pairs that are never
                                   // relaxed stay infinite and keep an empty path list.
                                   dist[z, y, x][d, j, w] = float.PositiveInfinity;
                                    lookupTable[z, y, x][d, j, w] = new List<Nodes>();
                                }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void FindWeightBetweenAdjacentNodes(int mapWidth, int mapHeight, int mapDepth)
    {
        for (int z = 0; z < mapDepth; z++)
        {
            for (int y = 0; y < mapHeight; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    if (m_graph.nodes[x, y, z].nodeType == NodeTypes.Path)
                    {
                        foreach (Nodes item in m_graph.nodes[x, y, z].adjacentNodes)
                        {
                            if (item.nodeType == NodeTypes.Path)
                            {
                                // Neighbours are undirected, so both directions are filled at
                                // once. The infinity test stops the reverse visit from adding the
                                // same hop to the list a second time.
                                if (dist[z, y, x][item.zIndex, item.yIndex, item.xIndex] == float.PositiveInfinity)
                                {
                                    dist[z, y, x][item.zIndex, item.yIndex, item.xIndex] = 1;
                                    dist[item.zIndex, item.yIndex, item.xIndex][z, y, x] = 1;
                                    // A direct neighbour's path is just the target itself. The
                                    // source is left out of every stored path.
                                    lookupTable[z, y, x][item.zIndex, item.yIndex, item.xIndex].Add(item);
                                    lookupTable[item.zIndex, item.yIndex, item.xIndex][z, y, x].Add(m_graph.nodes[x, y, z]);
                                }
                            }

                        }
                    }
                }
            }
        }
    }

    private void FindShortestPaths(int mapWidth, int mapHeight, int mapDepth)
    {
        for (int z = 0; z < mapDepth; z++)
        {
            for (int y = 0; y < mapHeight; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    // Only open cells have arrays allocated, so every index into dist or
                    // lookupTable must be guarded by a Path check like this one.
                    if (m_graph.nodes[x, y, z].nodeType == NodeTypes.Path)
                    {
                        for (int i = 0; i < mapDepth; i++)
                        {
                            for (int j = 0; j < mapHeight; j++)
                            {

                                for (int k = 0; k < mapWidth; k++)
                                {
                                    if (m_graph.nodes[k, j, i].nodeType == NodeTypes.Path)
                                    {
                                        if (m_graph.nodes[x, y, z] != m_graph.nodes[k, j, i])
                                        {
                                            for (int q = 0; q < mapDepth; q++)
                                            {
                                                for (int s = 0; s < mapHeight; s++)
                                                {
                                                    for (int l = 0; l < mapWidth; l++)
                                                    {
                                                        if (m_graph.nodes[l, s, q].nodeType == NodeTypes.Path)
                                                        {
                                                            if (m_graph.nodes[k, j, i] != m_graph.nodes[l, s, q])
                                                            {
                                                                if (m_graph.nodes[x, y, z] != m_graph.nodes[l, s, q])
                                                                {
                                                                    // Relax the pair source (k, j, i) to target (l, s,
                                                                    // q) through the intermediate. Self-pairs are
                                                                    // skipped above, so they keep their initial infinity
                                                                    // and never act as a zero-cost hop.
                                                                    if (dist[i, j, k][q, s, l] > (dist[i, j, k][z, y, x] + dist[z, y, x][q, s, l]))
                                                                    {
                                                                        dist[i, j, k][q, s, l] = dist[i, j, k][z, y, x] + dist[z, y, x][q, s, l];
                                                                        // The route is rebuilt as a fresh list: the hops to
                                                                        // the intermediate, then the hops onward. Each list
                                                                        // holds the nodes after the source, up to and
                                                                        // including the target. Copying keeps the two source
                                                                        // lists untouched for later passes.
                                                                        List<Nodes> newPath = new List<Nodes>();
                                                                        foreach (Nodes item in lookupTable[i, j, k][z, y, x])
                                                                        {
                                                                            newPath.Add(item);
                                                                        }
                                                                        foreach (Nodes item in lookupTable[z, y, x][q, s, l])
                                                                        {
                                                                            newPath.Add(item);
                                                                        }
                                                                        lookupTable[i, j, k][q, s, l] = newPath;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void SetHeapType(string heap)
    {
        // Changing the heap type empties the frontier and reseeds it with the start node, so call
        // this before a search, not during one.
        m_frontierNodesPriorityQueue.heapType = heap;
        m_frontierNodesPriorityQueue.Clear();
        m_frontierNodesPriorityQueue.Enqueue(m_startNode);
    }

    //Simple method to dissect a 2d grid into clusters
    #region MapClusters

    private void CreateMapClusters()

    {
        //Below are the boundaries that represent the clusters locations
        //Maps less than 30 high are split into 9 clusters, larger maps into 25 clusters. 
        int height = m_graph.GetHeight();

        // Small maps use a 3×3 split with clusters numbered 1–9, row by row from high y to low y.
        // Because of the <= and >= tests, the outer bands include their boundary row or column.
        // Example: width 20 gives quadWidth 5 and widthBoundary 15, so x 0–5 is the left column,
        // 6–14 the middle and 15–19 the right.
        if (height < 30)
        {
            int quadWidth = m_graph.GetWidth() / 4;
            int widthBoundary = quadWidth * 3;

            int quadHeight = height / 4;
            int heightBoundary = quadHeight * 3;


            for (int x = 0; x < m_graph.GetWidth(); x++)
            {
                for (int y = 0; y < m_graph.GetHeight(); y++)
                {
                    //Cluster 1 located at top left quadrant
                    if (x <= quadWidth)
                    {
                        if (y >= heightBoundary)
                        {
                            // Only layer z = 0 is assigned clusters. Other layers keep their
                            // existing values.
                            m_graph.nodes[x, y, 0].cluster = 1;

                        }
                        else if (y <= quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 7;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 4;
                        }
                    }
                    else if (x >= widthBoundary)
                    {
                        if (y >= heightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 3;

                        }
                        else if (y <= quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 9;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 6;
                        }
                    }
                    else
                    {
                        if (y >= heightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 2;

                        }
                        else if (y <= quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 8;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 5;
                        }
                    }
                }
            }
        }

        //There are 25 clusters in these boundaries, 5 on the width and 5 on the height
        else
        {
            // Large maps use a 5×5 split with clusters 1–25, numbered from high y. Any remainder
            // from the division goes to the last band. Example: width 52 gives bands of 10, and
            // the last one spans x 40–51.
            int quadWidth = m_graph.GetWidth() / 5;
            int firstWidthBoundary = quadWidth * 2;
            int secondWidthBoundary = quadWidth * 3;
            int thirdWidthBoundary = quadWidth * 4;

            int quadHeight = height / 5;
            int firstHeightBoundary = quadHeight * 2;
            int secondHeightBoundary = quadHeight * 3;
            int thirdHeightBoundary = quadHeight * 4;



            for (int x = 0; x < m_graph.GetWidth(); x++)
            {
                for (int y = 0; y < m_graph.GetHeight(); y++)
                {
                    //Column 1 has 5 clusters 
                    if (x < quadWidth)
                    {
                        if (y >= thirdHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 1;

                        }
                        else if (y < quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 21;
                        }
                        else if (y >= quadHeight && y < firstHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 16;
                        }
                        else if (y >= firstHeightBoundary && y < secondHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 11;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 6;
                        }
                    }

                    //Column 2 has 5 clusters 
                    else if (x < firstWidthBoundary && x >= quadWidth)
                    {
                        if (y >= thirdHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 2;

                        }
                        else if (y < quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 22;
                        }
                        else if (y >= quadHeight && y < firstHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 17;
                        }
                        else if (y >= firstHeightBoundary && y < secondHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 12;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 7;
                        }
                    }

                    //Column 3 has 5 clusters 
                    else if (x < secondWidthBoundary && x >= firstWidthBoundary)
                    {
                        if (y >= thirdHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 3;

                        }
                        else if (y < quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 23;
                        }
                        else if (y >= quadHeight && y < firstHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 18;
                        }
                        else if (y >= firstHeightBoundary && y < secondHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 13;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 8;
                        }
                    }

                    //Column 4 has 5 clusters 
                    else if (x < thirdWidthBoundary && x >= secondWidthBoundary)
                    {
                        if (y >= thirdHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 4;

                        }
                        else if (y < quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 24;
                        }
                        else if (y >= quadHeight && y < firstHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 19;
                        }
                        else if (y >= firstHeightBoundary && y < secondHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 14;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 9;
                        }
                    }


                    //Column 5 has 5 clusters 
                    else
                    {
                        if (y >= thirdHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 5;

                        }
                        else if (y < quadHeight)
                        {
                            m_graph.nodes[x, y, 0].cluster = 25;
                        }
                        else if (y >= quadHeight && y < firstHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 20;
                        }
                        else if (y >= firstHeightBoundary && y < secondHeightBoundary)
                        {
                            m_graph.nodes[x, y, 0].cluster = 15;
                        }
                        else
                        {
                            m_graph.nodes[x, y, 0].cluster = 10;
                        }
                    }
                }
            }
        }
    }

    #endregion MapClusters

    /*
    Implementation of Hierarchical Pathfinding.
    So what we are simply doing is filtering our nodes by their clusters, we make it so the algorithm can only expand the nodes
    w.r.t to the cluster they currently are in. Once the algorithm has expanded a nodes boarders and has expanded to a node that doesnt lie in the cluster it originated from,
    we would generate the path within that respective cluster and we'd reassign the goals/start of the respective clusters.

    */
    public void HierarchicalPathfinding()
    {
        hierarchicalSelected = true;
        bool foundPath = false;
        Nodes originalStartNode = m_startNode;
        Nodes originalGoalNode = m_goalNode;
        HierarchicalTimer.Start();
        // Everything this run adds to the results text, from here on, is its log entry.
        int entryStart = AlgorithmResults.text.Length;

        //Creating the clusters for the map
        CreateMapClusters();

        //We want to start from the end and backtrack to the start, so we set that and we initialize the values that we'd use to backtrack
        Nodes currentNode = m_goalNode;
        m_goalNode = m_startNode;

        currentNode.distanceTraveled = 0;
        // With infinity here, the first leg may step into any neighbouring cluster (see the
        // fAmount test in ExpandBorderNodes).
        currentNode.fAmount = Mathf.Infinity;


        while (currentNode != m_startNode)
        {
            // foundPath is set when a leg empties its frontier, meaning no route was found. The
            // outer loop then stops.
            if (foundPath)
            {
                AlgorithmResults.text += "Cannot Find Path, Returning NULL";
                break;
            }

            isComplete = false;

            m_frontierNodesPriorityQueue.Clear();
            m_frontierNodesPriorityQueue.Enqueue(currentNode);

            while (!isComplete)
            {
                if (m_frontierNodesPriorityQueue.Count() > 0)
                {
                    Nodes node = m_frontierNodesPriorityQueue.Dequeue();
                    m_exploredNodes.Add(node);
                    ExpandBorderNodes(node, "Euclidean Distance");
                    if (node.cluster != currentNode.cluster)
                    {
                        // Each cluster may be entered only once. This keeps legs from going back
                        // and forth between the same clusters.
                        if (exploredClusters.Contains(node.cluster) == false)
                        {
                            isComplete = true;
                            exploredClusters.Add(node.cluster);
                            transitionNode = node;
                        }
                    }
                    if (isComplete)
                    {
                        List<Nodes> clusterPath = new List<Nodes>();
                        Nodes temp;
                        if (transitionNode == m_goalNode)
                        {
                            temp = transitionNode;
                        }
                        else
                        {
                            // When the transition is not the goal, the segment stops at its
                            // parent, because the transition node becomes the root of the next
                            // leg.
                            temp = transitionNode.previousNode;
                        }

                        while (temp != null)
                        {
                            clusterPath.Insert(0, temp);
                            temp = temp.previousNode;
                        }

                        // The chain is collected from the leg's root outwards and then reversed.
                        // Prepending it places each new leg ahead of the earlier ones in
                        // m_pathNodes.
                        clusterPath.Reverse();
                        m_pathNodes.InsertRange(0, clusterPath);


                        currentNode = transitionNode;
                        currentNode.distanceTraveled = 0;
                        // Clearing previousNode makes this node the root, so the next leg's
                        // backtrack stops here.
                        currentNode.previousNode = null;


                    }
                }
                else
                {
                    isComplete = true;
                    foundPath = true;
                }

            }
        }

        HierarchicalTimer.Stop();
        AlgorithmResults.text += "\nHierarchical Pathfinding Optimization : Elapsed Time = " + HierarchicalTimer.Elapsed.TotalMilliseconds + " Milliseconds \n";
        AlgorithmResults.text += "Amount of Nodes explored: " + m_exploredNodes.Count + "\n";
        AlgorithmResults.text += "Amount of Nodes in the path : " + m_pathNodes.Count + "\n";
        float percentageOfNodesExplored = (float)m_exploredNodes.Count / (m_graph.nodes.Length - m_graph.walls.Count - m_graph.nonNodes.Count);
        AlgorithmResults.text += "Percentage of Map nodes explored : " + (percentageOfNodesExplored * 100) + "%\n";


        //Find the appropriate path to the results file
        var path = Application.dataPath + "/ResultLog.txt";

        //Setting up the first run cause we need to create it on 
        if (!File.Exists(path))
        {
            File.WriteAllText(path, AlgorithmResults.text.Substring(entryStart));
        }
        else
        {
            File.AppendAllText(path, AlgorithmResults.text.Substring(entryStart));
        }


        //Clearing the internal pathfinding class datastructures as to not have an override 
        m_exploredNodes.Clear();
        exploredClusters.Clear();
        m_frontierNodesPriorityQueue.Clear();

        // These flags must be cleared, or later A* runs would keep doing the cross-cluster
        // expansion and the goal check.
        hierarchicalSelected = false;
        transitionNode = null;
        isComplete = false;

        //We restore the original start/goal nodes so the path can be retraced
        m_startNode = originalStartNode;
        m_goalNode = originalGoalNode;
    }
}
