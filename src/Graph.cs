using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Nodes are indexed [x, y, z], with depth 1 on 2D maps. Neighbour lists are built once during Init
/// or Init3D and never refreshed.
/// </summary>
public class Graph : MonoBehaviour
{
    public Nodes[,,] nodes;
    public List<Nodes> walls;
    public List<Nodes> nonNodes;

    private int[,,] m_mapData;
    private int m_width;
    private int m_height;
    /// <summary>
    /// Init leaves this alone, so 2D maps rely on the default 1 for WithinBounds to accept z = 0.
    /// </summary>
    private int m_depth = 1;

    public bool is3D;

    public int GetHeight()
    {
        return m_height;
    }

    public int GetWidth()
    {
        return m_width;
    }

    public int GetDepth()
    {
        return m_depth;
    }
    //8 directions for topdown 2D layout
    public readonly Vector3[] allDirections = new[]
    {
        new Vector3(-1, 0, 0),
        new Vector3(1, 0, 0),
        new Vector3(0, 1, 0),
        new Vector3(0, -1, 0),
        new Vector3(1, 1, 0),
        new Vector3(1, -1, 0),
        new Vector3(-1, -1, 0),
        new Vector3(-1, 1, 0)
    };
    //24 directions for 3D layout
    public readonly Vector3[] Directions3D = new[]
    {
        //north
        new Vector3(0, 1, 1),
        new Vector3(1, 0, 1),
        new Vector3(0, -1, 1),
        new Vector3(-1, 0, 1),
        //south
        new Vector3(0, 1, -1),
        new Vector3(1, 0, -1),
        new Vector3(0, -1, -1),
        new Vector3(-1, 0, -1),
        //even
        new Vector3(0, 1, 0),
        new Vector3(1, 0, 0),
        new Vector3(0, -1, 0),
        new Vector3(-1, 0, 0),
        //diagonal
        new Vector3(1, 1, 1),
        new Vector3(1, -1, 1),
        new Vector3(-1, -1, 1),
        new Vector3(-1, 1, 1),
        //diagonal
        new Vector3(1, 1, -1),
        new Vector3(1, -1, -1),
        new Vector3(-1, -1, -1),
        new Vector3(-1, 1, -1),
        //diagonal
        new Vector3(1, 1, 0),
        new Vector3(1, -1, 0),
        new Vector3(-1, -1, 0),
        new Vector3(-1, 1, 0)
    };

    public void Init(int[,,] mapData)
    {
        //2D map initialization
        m_mapData = mapData;
        m_width = mapData.GetLength(0);
        m_height = mapData.GetLength(1);

        // The third dimension is 1, so every 2D node has z = 0.
        nodes = new Nodes[m_width, m_height, 1];
        walls = new List<Nodes>();
        nonNodes = new List<Nodes>();

        // Every node is created before any neighbour list, since GetAdjacentNodes reads the types
        // of cells later in the scan.
        for (int j = 0; j < m_height; ++j)
        {
            for (int i = 0; i < m_width; ++i)
            {
                // Cell values are cast straight to NodeTypes; a number with no named member still
                // becomes a node.
                NodeTypes type = (NodeTypes)mapData[i, j, 0];
                Nodes node = new Nodes(i, j, 0, type);

                nodes[i, j, 0] = node;
                // Grid y maps to world z so the map lies flat. Cell (3, 5) sits at (3, 0, 5).
                node.position = new Vector3(i, 0, j);

                if (type == NodeTypes.Wall)
                {
                    walls.Add(node);
                }
            }
        }

        for (int j = 0; j < m_height; ++j)
        {
            for (int i = 0; i < m_width; ++i)
            {
                // Walls keep the empty list from the field initialiser, so no search leaves a
                // wall.
                if (nodes[i, j, 0].nodeType != NodeTypes.Wall)
                    nodes[i, j, 0].adjacentNodes = GetNeighbours(i, j, 0);            
            }
        }
    }

    public void Init3D(int[,,] mapData)
    {
        //3D map initialization
        m_width = mapData.GetLength(0);
        m_height = mapData.GetLength(1);
        m_depth = mapData.GetLength(2);

        nodes = new Nodes[m_width, m_height, m_depth];
        walls = new List<Nodes>();
        nonNodes = new List<Nodes>();

        for (int k = 0; k < m_depth; ++k)
        {
            for (int j = 0; j < m_height; ++j)
            {
                for (int i = 0; i < m_width; ++i)
                {
                    NodeTypes type = (NodeTypes)mapData[i, j, k];
                    Nodes node = new Nodes(i, j, k, type);

                    // Layer k becomes world height. Cell (2, 4, 1) is placed at (2, 1, 4).
                    nodes[i, j, k] = node;
                    //y and z are swapped around due to Unity having the z-axis face upwards, unity changes the position rather than the rotation in the scene editor
                    node.position = new Vector3(i, k, j);

                    if (type == NodeTypes.Wall)
                    {
                        walls.Add(node);
                    }
                    if(type == NodeTypes.Air)
                    {
                        // Air cells are listed here but still get neighbour lists below, because
                        // only Wall is skipped.
                        nonNodes.Add(node);
                    }
                }
            }
        }
        for (int k = 0; k < m_depth; ++k)
        {
            for (int j = 0; j < m_height; ++j)
            {
                for (int i = 0; i < m_width; ++i)
                {
                    //get neighbours of each node in the graph that isnt a wall that will allow the player to walk/move on
                    if (nodes[i, j, k].nodeType != NodeTypes.Wall)
                        nodes[i, j, k].adjacentNodes = GetNeighbours(i, j, k);
                }
            }
        }
    }

    /// <summary>
    /// Adds each offset (dx, dy, dz) in array order and keeps targets that are in bounds, not null,
    /// and neither Wall nor Air. The float-to-int casts need whole-number offsets.
    /// </summary>
    private List<Nodes> GetAdjacentNodes(int x, int y, int z, Nodes[,,] nodeArray, Vector3[] directions)
    {
        List<Nodes> list = new List<Nodes>();

        foreach (var d in directions)
        {
            int xIndex = x + (int)d.x;
            int yIndex = y + (int)d.y;
            int zIndex = z + (int)d.z;

            if (WithinBounds(xIndex, yIndex, zIndex))
            {
                //add the node if its within bounds and is walkable
                if (nodeArray[xIndex, yIndex, zIndex] != null && nodeArray[xIndex, yIndex, zIndex].nodeType != NodeTypes.Wall && nodeArray[xIndex, yIndex, zIndex].nodeType != NodeTypes.Air)
                    list.Add(nodeArray[xIndex, yIndex, zIndex]);
            }
        }

        return list;
    }

    /// <summary>
    /// is3D must be set before Init or Init3D, because the offset set chosen here is fixed into
    /// each node's list.
    /// </summary>
    private List<Nodes> GetNeighbours(int x, int y, int z)
    {
        //if map is 3d, call 3d neighbour searching method
        if (is3D)
        {
            return GetAdjacentNodes(x, y, z, nodes, Directions3D);
        }
        else
            return GetAdjacentNodes(x, y, z, nodes, allDirections);

    }
    //3 heuristics available for use in a* search algorithm, defines how the nodes are prioritized when visiting each node
    public float GetNodeDistance(Nodes source, Nodes target, string heuristicSelected)
    {
        float amount = 0;
        // An unknown name returns 0, so every node gets the same zero estimate. Arguments go in as
        // (target, source) to match (goalNode, currentNode).
        switch (heuristicSelected)
        {
            case "Manhattan Distance":
                amount = ManhattanDistanceHeuristic(target,source);
                break;
            case "Euclidean Distance":
                amount = EuclideanDistanceHeuristic(target, source);
                break;
            case "Diagonal Distance":
                amount = DiagonalDistanceHeuristic(target, source);
                break;
        }
        return amount;
    }

    //checks if node being desired to travel to is actually within the boundary of the current level
    public bool WithinBounds(int x, int y, int z)
    {
        // Upper limits are exclusive. With width 10, x runs 0 to 9.
        return (x >= 0) && (x < m_width) && (y >= 0) && (y < m_height) && (z >= 0) && (z < m_depth);
    }
    //these methods were retrived from the lecture slides provided on learn
    //Manhattan distance calculator, the distance between 2 nodes is the sum of the absolute distances along each axis
    public float ManhattanDistanceHeuristic(Nodes goalNode, Nodes currentNode)
    {
        //added up 2d and 3d calculation in a singular method to make switching between the two maps easier and to keep my code clean       
        float xDist = Mathf.Abs(currentNode.xIndex - goalNode.xIndex);
        float yDist = Mathf.Abs(currentNode.yIndex - goalNode.yIndex);

        // From (1, 2) to (4, 6) this gives 3 + 4 = 7.
        if (!is3D)        
            return xDist + yDist;        
        //this calculation is used in the if the map being used is 3d
        float zDist = Mathf.Abs(currentNode.zIndex - goalNode.zIndex);
        return xDist + yDist + zDist;
    }
    //Euclidean distance calculator, the straight line distance between the nodes
    public float EuclideanDistanceHeuristic(Nodes goalNode, Nodes currentNode)
    {
        //added up 2d and 3d calculation in a singular method to make switching between the two maps easier and to keep my code clean
        float xDist = (currentNode.xIndex - goalNode.xIndex);
        // From (1, 2) to (4, 6) this gives sqrt(9 + 16) = 5.
        xDist = Mathf.Pow(xDist, 2);

        float yDist = (currentNode.yIndex - goalNode.yIndex);
        yDist = Mathf.Pow(yDist, 2);

        if (!is3D)       
            return Mathf.Sqrt(xDist + yDist);
        //this calculation is used in the if the map being used is 3d
        float zDist = (currentNode.zIndex - goalNode.zIndex);
        zDist = Mathf.Pow(zDist, 2);
        return Mathf.Sqrt(xDist+ yDist + zDist);
    }
    //calculates the distance between nodes - sums the axis distances and reduces the total by a fraction of the shorter of the x and y distances
    public float DiagonalDistanceHeuristic(Nodes goalNode, Nodes currentNode)
    {
        //added up 2d and 3d calculation in a singular method to make switching between the two maps easier and to keep my code clean
        float xDist = Mathf.Abs(currentNode.xIndex - goalNode.xIndex);
        float yDist = Mathf.Abs(currentNode.yIndex - goalNode.yIndex);

        // With dx = 3 and dy = 4 this gives 3 + 4 - 0.6 × 3 = 5.2. In 3D, dz is added but kept out
        // of the Min.
        if (!is3D)
            return xDist + yDist + -0.6f * Mathf.Min(xDist, yDist);
        //this calculation is used in the if the map being used is 3d
        float zDist = Mathf.Abs(currentNode.zIndex - goalNode.zIndex);
        return xDist + yDist + zDist + -0.6f * Mathf.Min(xDist, yDist);
    }
}
