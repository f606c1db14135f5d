using UnityEngine;

/// <summary>
/// The view of one graph node: GraphView places it at the node's position, and the tile is the
/// visible object that GraphView and Pathfinding colour.
/// </summary>
public class NodeView : MonoBehaviour
{
    public GameObject tile;

    public void Init(Nodes node)
    {
        // GraphView instantiates every view at the origin, so it is moved onto its node here.
        transform.position = node.position;
    }

    public void ColourNode(Color colour)
    {
        tile.GetComponent<Renderer>().material.color = colour;
    }
}
