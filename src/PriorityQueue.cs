/*
 * Min-priority queue of Nodes with two storage modes chosen by heapType. "Binary" keeps an
 * array-backed binary heap in data, sifting with CompareNodePriority on Enqueue and Dequeue. Any
 * other value stores a list of trees in heap, with rootNodes holding each tree's front node at the
 * same index. In that mode Insert and Delete each merge equal-sized trees and then call FindMin,
 * which caches the lowest-fAmount root for the next Dequeue. Set heapType before adding nodes,
 * since Count, Contains, Enqueue and Dequeue consult only the current mode's storage.
 */
using System.Collections.Generic;
using UnityEngine;

public class PriorityQueue<T>
{
    /// <summary>
    /// Binary-mode heap array: the parent of index i sits at (i - 1) / 2 and its children at 2i + 1
    /// and 2i + 2, so index 0 holds the minimum.
    /// </summary>
    List<Nodes> data;
    /// <summary>
    /// Tree-mode storage; each inner list is one tree whose element 0 is treated as its root.
    /// </summary>
    List<List<Nodes>> heap;
    /// <summary>
    /// Parallel to heap: rootNodes[k] mirrors heap[k][0], and every removal or merge in heap is
    /// repeated here to keep the indexes aligned.
    /// </summary>
    List<Nodes> rootNodes;

    /// <summary>
    /// Cached lowest-fAmount root and its index in heap, recomputed by FindMin after each Insert
    /// and Delete because merging shifts tree positions.
    /// </summary>
    Nodes minRoot;
    int minRootHeapPosition;

    /// <summary>
    /// Exact string match; any value other than "Binary" selects tree mode.
    /// </summary>
    public string heapType = "Binary";

    public int Count()
    {
        if (heapType == "Binary")
        {
            return data.Count;
        }
        else
        {
            // Tree mode sums the tree sizes by visiting every node, so counting takes time linear
            // in the queue size.
            int count = 0;

            for (int i = 0; i < heap.Count; i++)
            {
                for (int j = 0; j < heap[i].Count; j++)
                {
                    count++;
                }
            }

            return count;
        }
    }

    public bool Contains(Nodes node)
    {
        if (heapType == "Binary")
        {
            return data.Contains(node);
        }
        else
        {
            bool contains = false;

            for (int i = 0; i < heap.Count; i++)
            {
                for (int j = 0; j < heap[i].Count; j++)
                {
                    if (heap[i][j] == node)
                    {
                        contains = true;
                        // Pushing j, and below i, past their bounds ends both loops after the
                        // first match.
                        j = heap[i].Count + 1;
                    }
                }

                if (contains)
                {
                    i = heap.Count + 1;
                }
            }

            return contains;
        }
    }

    public List<Nodes> ToList()
    {
        if (heapType == "Binary")
        {
            // Returns the internal list itself, in heap order rather than sorted order, so
            // changing it changes the queue.
            return data;
        }
        else
        {
            // Tree mode builds a fresh list, copied tree by tree.
            List<Nodes> dataList = new List<Nodes>();

            for (int i = 0; i < heap.Count; i++)
            {
                for (int j = 0; j < heap[i].Count; j++)
                {
                    dataList.Add(heap[i][j]);
                }
            }

            return dataList;
        }
    }

    /// <summary>
    /// Empties both modes' storage; minRoot keeps its old value until Insert or FindMin replaces
    /// it.
    /// </summary>
    public void Clear()
    {
        data.Clear();
        heap.Clear();
        rootNodes.Clear();
    }


    public PriorityQueue()
    {
        data = new List<Nodes>();
        heap = new List<List<Nodes>>();
        rootNodes = new List<Nodes>();
    }

    /// <summary>
    /// Reads data directly, so it only sees binary-mode contents; index 0 is the minimum there.
    /// </summary>
    public Nodes At(int value)
    {
        return data[value];
    }

    public void Enqueue(Nodes currentNode)
    {
        if (heapType == "Binary")
        {
            // Sift-up: for priorities [2, 5, 3], adding 1 at index 3 swaps it with index 1 (5),
            // then index 0 (2), ending at the root. Equal priorities stop the climb, since only a
            // strictly lower result swaps.
            data.Add(currentNode);
            int index = data.Count - 1;

            while (index > 0)
            {
                int parentIndex = (index - 1) / 2;

                if (data[index].CompareNodePriority(data[parentIndex]) < 0)
                {
                    Nodes temp = data[index];
                    data[index] = data[parentIndex];
                    data[parentIndex] = temp;

                    index = parentIndex;
                }
                else
                {
                    // A negative index ends the loop once the parent is not worse.
                    index = -1;
                }
            }
        }
        else
        {
            Insert(currentNode);
        }
    }

    public Nodes Dequeue()
    {
        if (heapType == "Binary")
        {
            // An empty queue throws here from the list indexer.
            Nodes node = data[0];

            // The last element replaces the root and is removed; index then marks the last valid
            // slot. With one element, index becomes -1 and no sifting happens.
            int index = data.Count - 1;
            data[0] = data[index];
            data.RemoveAt(index);
            index--;

            int heapIndex = 0;
            bool heapSorted = false;

            while (!heapSorted)
            {
                // Sift-down: the smaller child is chosen, preferring the left on ties, and swapped
                // up while the moving node is strictly greater.
                int childIndex = (heapIndex * 2) + 1;

                if (childIndex <= index)
                {
                    int rightChildIndex = childIndex + 1;

                    if (rightChildIndex <= index)
                    {
                        if (data[rightChildIndex].CompareNodePriority(data[childIndex]) < 0)
                        {
                            childIndex = rightChildIndex;
                        }
                    }

                    if (data[heapIndex].CompareNodePriority(data[childIndex]) > 0)
                    {
                        Nodes temp = data[heapIndex];
                        data[heapIndex] = data[childIndex];
                        data[childIndex] = temp;

                        heapIndex = childIndex;
                    }
                    else
                    {
                        heapSorted = true;
                    }
                }
                else
                {
                    heapSorted = true;
                }
            }

            return node;
        }
        else
        {
            // Tree mode returns the cached minimum and then removes it from its tree.
            Nodes node = minRoot;
            Delete();

            return node;
        }
    }

    /// <summary>
    /// Interleaves two trees pairwise, putting the node that compares lower first (branch1 on
    /// ties); [1, 4] and [2, 3] give [1, 2, 3, 4]. branch2 must be at least as long as branch1,
    /// which Merge ensures by pairing only equal counts.
    /// </summary>
    public List<Nodes> MergeTrees(List<Nodes> branch1, List<Nodes> branch2)
    {
        List<Nodes> branch = new List<Nodes>();

        for (int i = 0; i < branch1.Count; i++)
        {
            if (branch1[i].CompareNodePriority(branch2[i]) < 0)
            {
                branch.Add(branch1[i]);
                branch.Add(branch2[i]);
            }
            else if (branch1[i].CompareNodePriority(branch2[i]) > 0)
            {
                branch.Add(branch2[i]);
                branch.Add(branch1[i]);
            }
            else
            {
                branch.Add(branch1[i]);
                branch.Add(branch2[i]);
            }
        }

        return branch;
    }

    private void Insert(Nodes currentNode)
    {
        // Each new node starts as a one-node tree appended at the end of heap.
        List<Nodes> branch = new List<Nodes>()
        {
            currentNode
        };

        if (heap.Count < 1)
        {
            heap.Add(branch);
            rootNodes.Add(branch[0]);

            minRoot = branch[0];
            minRootHeapPosition = heap.Count - 1;
        }
        else
        {
            heap.Add(branch);
            rootNodes.Add(branch[0]);

            if (branch[0].fAmount < minRoot.fAmount)
            {
                minRoot = branch[0];
                minRootHeapPosition = heap.Count - 1;
            }
        }

        // FindMin then recomputes the minimum, since Merge may move or absorb the tree appended
        // here.
        Merge();

        FindMin();
    }

    private void Delete()
    {
        // Removes the tree's front, which is the node Dequeue just returned.
        heap[minRootHeapPosition].RemoveAt(0);

        // A tree left with two or more nodes gives up the node now at index 1 as a new one-node
        // tree; for [1, 2, 3, 4] this leaves [2, 4] and [3].
        if (heap[minRootHeapPosition].Count > 1)
        {
            heap.Add(new List<Nodes>()
            {
                heap[minRootHeapPosition][1]
            });

            heap[minRootHeapPosition].RemoveAt(1);

            // The cheapest node left is swapped to the front, so the tree's root stays its minimum.
            for (int i = 1; i < heap[minRootHeapPosition].Count; i++)
            {
                if (heap[minRootHeapPosition][i].CompareNodePriority(heap[minRootHeapPosition][0]) < 0)
                {
                    Nodes temp = heap[minRootHeapPosition][0];
                    heap[minRootHeapPosition][0] = heap[minRootHeapPosition][i];
                    heap[minRootHeapPosition][i] = temp;
                }
            }

            // Both the new tree's root and the rescanned front are written to rootNodes to keep it
            // parallel to heap.
            rootNodes.Add(heap[heap.Count - 1][0]);

            rootNodes[minRootHeapPosition] = heap[minRootHeapPosition][0];
        }
        else if (heap[minRootHeapPosition].Count == 1)
        {
            // With one node left, that node becomes the tree's root in rootNodes.
            rootNodes[minRootHeapPosition] = heap[minRootHeapPosition][0];
        }
        else if (heap[minRootHeapPosition].Count < 1)
        {
            // An emptied tree is dropped from both lists together.
            heap.RemoveAt(minRootHeapPosition);
            rootNodes.RemoveAt(minRootHeapPosition);
        }

        Merge();

        FindMin();
    }

    /// <summary>
    /// One pass over all pairs i &lt; j merges tree j into tree i whenever their sizes match; i's
    /// size then doubles for later comparisons. Sizes [2, 1, 1] become [2, 2] in one pass, and the
    /// next insert turns [2, 2, 1] into [4, 1].
    /// </summary>
    private void Merge()
    {
        for (int i = 0; i < heap.Count - 1; i++)
        {
            for (int j = i + 1; j < heap.Count; j++)
            {
                if (heap[i].Count == heap[j].Count)
                {
                    heap[i] = MergeTrees(heap[i], heap[j]);

                    heap.RemoveAt(j);
                    rootNodes.RemoveAt(j);

                    // rootNodes[j] is removed along with heap[j], and the merged tree's new front
                    // is copied to rootNodes[i].
                    rootNodes[i] = heap[i][0];
                }
            }
        }
    }

    private void FindMin()
    {
        // On an empty heap, minRoot and its position keep their previous values.
        if (heap.Count > 0)
        {
            minRoot = rootNodes[0];
            minRootHeapPosition = 0;
        }

        // Linear scan by fAmount; only a strictly smaller value wins, so ties keep the lowest
        // index.
        for (int i = 0; i < rootNodes.Count; i++)
        {
            if (rootNodes[i].fAmount < minRoot.fAmount)
            {
                minRoot = rootNodes[i];
                minRootHeapPosition = i;
            }
        }
    }
}
