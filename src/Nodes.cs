using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Per-cell data: fixed grid facts plus search state that Reset clears between runs.
/// </summary>
public class Nodes
{
    //index values
    public int xIndex;
    public int yIndex;
    public int zIndex;
    //relative position of node within gameboard/map
    public Vector3 position;
    public int cluster;
    //stores the fAmount of the node - it is a product of its heuristic and travel distance
    public float fAmount;
    //type of node the node is in the map e.g. path tile
    public NodeTypes nodeType;
    //adjacent nodes to the node - adjacent nodes are the nodes the node is connected to
    public List<Nodes> adjacentNodes = new List<Nodes>();
    //for path planning algorithms, calculates the distance it needs to travel between nodes
    public float distanceTraveled = Mathf.Infinity;
    /// <summary>
    /// Followed back from the goal to recover the path; null marks a start or unreached node.
    /// </summary>
    public Nodes previousNode;
    //representation of node within scene - it is the tile object in unity
    public GameObject tile;

    public Nodes(int xIndex, int yIndex, int zIndex, NodeTypes nodeTypes)
    {
        this.xIndex = xIndex;
        this.yIndex = yIndex;
        this.zIndex = zIndex;
        this.nodeType = nodeTypes;
    }
    public Nodes()
    {

    }
    //for use in the fibonacci heap
    public int CompareNodePriority(Nodes otherNode)
    {
        // Orders by fAmount ascending: -1 means this node comes first, and ties return 0.
        if (fAmount < otherNode.fAmount)
            return -1;
        else if (fAmount > otherNode.fAmount)
            return 1;
        return 0;
    }
    /// <summary>
    /// Only search state is cleared. Indices, position, type, neighbours and tile stay.
    /// </summary>
    public void Reset()
    {
        //method that resets the data in the node after a search has been completed, so the search can be run again
        previousNode = null;
        distanceTraveled = Mathf.Infinity;
        fAmount = 0;
        //reset cluster for hierarchical
        cluster = 0;
    }
}
