using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The stand-in's scene is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GraphTests
{
    /// <summary>
    /// Awake and Start are not called here, unlike in Example.Build, so the caller's Init or Init3D
    /// is the graph's only setup.
    /// </summary>
    static Graph NewGraph(bool is3D)
    {
        Graph graph = new GameObject("graph").AddComponent<Graph>();
        graph.is3D = is3D;
        return graph;
    }

    [Fact]
    public void Heuristics_measure_2D_and_3D_distances()
    {
        Graph graph = NewGraph(false);
        // The gaps are dx 3, dy 4 and dz 2. In 2D, Manhattan is 3+4=7 and Euclidean is
        // sqrt(9+16)=5, so the z gap of 2 must be ignored there.
        Nodes source = new Nodes(1, 2, 0, NodeTypes.Path);
        Nodes target = new Nodes(4, 6, 2, NodeTypes.Path);
        Assert.Equal(7f, graph.GetNodeDistance(source, target, "Manhattan Distance"));
        Assert.Equal(5f, graph.GetNodeDistance(source, target, "Euclidean Distance"));
        // Diagonal is compared to four decimal places, since its float result is not exact.
        Assert.Equal(5.2f, graph.GetNodeDistance(source, target, "Diagonal Distance"), 4);
        // A heuristic name the graph does not know yields 0 rather than an exception.
        Assert.Equal(0f, graph.GetNodeDistance(source, target, "Unknown"));

        // With is3D on, the z gap counts: Manhattan is 3+4+2=9 and Euclidean is
        // sqrt(9+16+4)=sqrt(29).
        graph.is3D = true;
        Assert.Equal(9f, graph.GetNodeDistance(source, target, "Manhattan Distance"));
        Assert.Equal(Mathf.Sqrt(29), graph.GetNodeDistance(source, target, "Euclidean Distance"), 4);
        Assert.Equal(7.2f, graph.GetNodeDistance(source, target, "Diagonal Distance"), 4);
    }

    [Fact]
    public void WithinBounds_takes_the_last_cell_and_not_one_past_it()
    {
        Graph graph = NewGraph(false);
        // On a 3 by 2 by 1 map the last cell is (2,1,0); one past it on any axis, or -1, is out of
        // bounds.
        graph.Init(new int[3, 2, 1]);
        Assert.True(graph.WithinBounds(0, 0, 0));
        Assert.True(graph.WithinBounds(2, 1, 0));
        Assert.False(graph.WithinBounds(3, 1, 0));
        Assert.False(graph.WithinBounds(2, 2, 0));
        Assert.False(graph.WithinBounds(-1, 0, 0));
        Assert.False(graph.WithinBounds(0, 0, 1));
    }

    [Fact]
    public void A_wall_keeps_no_neighbours_and_is_no_ones_neighbour()
    {
        Graph graph = NewGraph(false);
        int[,,] map = new int[3, 3, 1];
        map[1, 1, 0] = (int)NodeTypes.Wall;
        graph.Init(map);
        Assert.Empty(graph.nodes[1, 1, 0].adjacentNodes);
        // With the centre walled, corner (0,0,0) keeps exactly two neighbours, which can only be
        // (1,0,0) and (0,1,0).
        Assert.Equal(2, graph.nodes[0, 0, 0].adjacentNodes.Count);
        foreach (Nodes node in graph.nodes)
        {
            Assert.DoesNotContain(graph.nodes[1, 1, 0], node.adjacentNodes);
        }
    }

    [Fact]
    public void Air_is_no_ones_neighbour_in_3D()
    {
        Graph graph = NewGraph(true);
        int[,,] map = new int[2, 2, 2];
        // One air cell in a 2x2x2 map must be the only entry in nonNodes and be listed by no node.
        // The step from (0,0,1) to (1,1,0) shows that neighbours cross layers diagonally.
        map[1, 1, 1] = (int)NodeTypes.Air;
        graph.Init3D(map);
        Assert.Single(graph.nonNodes);
        foreach (Nodes node in graph.nodes)
        {
            Assert.DoesNotContain(graph.nodes[1, 1, 1], node.adjacentNodes);
        }
        Assert.Contains(graph.nodes[1, 1, 0], graph.nodes[0, 0, 1].adjacentNodes);
    }

    /// <summary>
    /// Builds nodes with only fAmount set and enqueues them in the given order. It then dequeues
    /// until Count is 0 and returns the costs in the order they came back. heapType is set before
    /// any Enqueue.
    /// </summary>
    static List<float> DequeueAll(string heapType, params float[] costs)
    {
        PriorityQueue<Nodes> queue = new PriorityQueue<Nodes>();
        queue.heapType = heapType;
        foreach (float cost in costs)
        {
            queue.Enqueue(new Nodes { fAmount = cost });
        }
        List<float> given = new List<float>();
        while (queue.Count() > 0)
        {
            given.Add(queue.Dequeue().fAmount);
        }
        return given;
    }

    [Fact]
    public void Binary_queue_gives_nodes_back_cheapest_first()
    {
        Assert.Equal(new List<float> { 1, 2, 3, 4, 5, 6 }, DequeueAll("Binary", 5, 1, 4, 6, 2, 3));
    }

    [Fact]
    public void Fibonacci_queue_gives_nodes_back_cheapest_first()
    {
        Assert.Equal(new List<float> { 1, 2, 3, 4, 5, 6 }, DequeueAll("Fibonacci", 5, 1, 4, 6, 2, 3));
        // A cheaper node after a dearer one, and nine nodes whose trees are merged and split.
        Assert.Equal(new List<float> { 1, 2 }, DequeueAll("Fibonacci", 2, 1));
        // The three 7s come back side by side, so equal costs are neither lost nor left out of
        // order.
        Assert.Equal(new List<float> { 1, 3, 4, 5, 6, 7, 7, 7, 9 }, DequeueAll("Fibonacci", 3, 5, 7, 4, 7, 9, 7, 6, 1));
    }

    [Fact]
    public void Every_3D_step_can_be_taken_back()
    {
        Graph graph = NewGraph(true);
        // No cell here is a wall or air, so every link between nodes must be mutual and a path can
        // be walked back.
        graph.Init3D(new int[3, 3, 3]);
        foreach (Nodes node in graph.nodes)
        {
            foreach (Nodes neighbour in node.adjacentNodes)
            {
                Assert.Contains(node, neighbour.adjacentNodes);
            }
        }
    }
}
