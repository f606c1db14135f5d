/*
 * Creates one tile object per graph node from a prefab and keeps its NodeView in an array shaped
 * like the graph. Each tile is coloured from a texture pixel when a texture is assigned. Without a
 * texture, walls are black, path tiles are white, and any other type is hidden. ColourNodes later
 * recolours chosen nodes by looking up their views by index. Init must run after the graph's Init
 * or Init3D, because it reads the graph's dimensions and nodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphView : MonoBehaviour
{
    public GameObject nodeViewPre;

    public NodeView[,,] nodeViews;

    public Texture2D tex;

    Color pathColour = Color.white;
    Color wallColour = Color.black;

    Color texPixelColour;

    public void Init(Graph g)
    { 
        if (g == null)
        {
            Debug.LogWarning("No graph to initialise");
            return;
        }

        // For 2D maps the depth is 1, so every index has z = 0.
        nodeViews = new NodeView[g.GetWidth(), g.GetHeight(), g.GetDepth()];

        Nodes[,,] n = g.nodes;
        int row = n.GetUpperBound(0);
        int column = n.GetUpperBound(1);
        int depth = n.GetUpperBound(2);
        for (int i = n.GetLowerBound(0); i <= row; ++i)
        {
            for (int j = n.GetLowerBound(1); j <= column; ++j)
            {
                for (int k = n.GetLowerBound(2); k <= depth; ++k)
                {
                    Nodes node = n[i, j, k];
                    // Each tile is spawned at the origin with no rotation.
                    node.tile = Instantiate(nodeViewPre, Vector3.zero, Quaternion.identity);

                    NodeView nv = node.tile.GetComponent<NodeView>();
                    // If the prefab has no NodeView, the tile still exists but its slot stays null
                    // and the tile is never coloured.
                    if (nv != null)
                    {
                        nv.Init(node);
                        nodeViews[node.xIndex, node.yIndex, node.zIndex] = nv;

                        // e.g for generating level from a texture
                        if (tex != null)
                        {
                            //get colour of pixel in texture and assign nodes to position accordingly
                            texPixelColour = tex.GetPixel(node.xIndex, node.yIndex);
                            // The texture colour replaces the colour by type and is read at (x, y)
                            // only, so every depth layer takes the same pixel.
                            nv.ColourNode(texPixelColour);
                        }
                        //Wall tiles are coloured black
                        else if (node.nodeType == NodeTypes.Wall) {
                            nv.ColourNode(wallColour);
                        }
                        //default given to path tiles
                        else if (node.nodeType == NodeTypes.Path) {
                            nv.ColourNode(pathColour);
                        }
                        ///hide air tiles in 3D
                        else {
                            // Without a texture, every type other than Wall or Path ends here, and
                            // its tile is deactivated.
                            nv.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    //e.g for colouring path
    public void ColourNodes(List<Nodes> nodes, Color c)
    {
        // Null nodes and nodes without a view are skipped. Indices must still lie inside
        // nodeViews, or the lookup throws.
        foreach (Nodes n in nodes)
        {
            if (n != null)
            {
                NodeView nv = nodeViews[n.xIndex, n.yIndex, n.zIndex];
                if (nv != null)
                    nv.ColourNode(c);
            }
        }
    }
}
