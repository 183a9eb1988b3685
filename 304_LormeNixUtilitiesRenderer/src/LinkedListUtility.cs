using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LormeNix.Utilities.Renderer
{
  internal static class LinkedListUtility
  {
    /// <summary>
    /// Walks nodeIndex links forward from startNode. Returns null when the list ends first, and
    /// returns startNode itself when nodeIndex is zero or negative.
    /// </summary>
    public static LinkedListNode<T> GetNthNode<T>(this LinkedListNode<T> startNode, int nodeIndex)
    {
      LinkedListNode<T> n = startNode;
      while (n != null && nodeIndex > 0 )
      {
        n = n.Next;
        nodeIndex--;
      }
      return n;
    }

    public static void MergeSort<T>(this LinkedList<T> linkedList, Comparison<T> comparison)
    {
      if ( linkedList.Count <= 1 )
      {
        return; // It's already sorted.
      }

      // Sorts in place by relinking the existing nodes, so references to nodes stay valid. An
      // empty second run (null, 0) lets the first call split the whole list.
      MergeSortLists(linkedList.First, linkedList.Count, null, 0, comparison);
    }

    private static LinkedListNode<T> MergeSortLists<T>( LinkedListNode<T> listNode1, int listSize1, LinkedListNode<T> listNode2, int listSize2, Comparison<T> comparison )
    {
      // "Divide"...
      // [Merge Sort] divides the unsorted list into n sublists, each containing 1 element
      // (a list of 1 element is considered sorted). If we stop the merge sort after the divide
      // phase, we have our two sorted lists.

      if ( listSize1 >= 2 )
      {
        // The first run takes the extra element on odd sizes. For example, 5 splits into 3 and 2,
        // so the second run starts at GetNthNode(3).
        int firstHalf1 = (int)Math.Ceiling((float)listSize1 / 2.0f);
        int lastHalf1 = (int)Math.Floor((float)listSize1 / 2.0f);
        // The recursive call returns the new head of the run, because merging can move a node of
        // the second run in front of the old head.
        listNode1 = MergeSortLists(listNode1, firstHalf1, listNode1.GetNthNode(firstHalf1), lastHalf1, comparison);
      }
      if ( listSize2 >= 2 )
      {
        int firstHalf2 = (int)Math.Ceiling((float)listSize2 / 2.0f);
        int lastHalf2 = (int)Math.Floor((float)listSize2 / 2.0f);
        listNode2 = MergeSortLists(listNode2, firstHalf2, listNode2.GetNthNode(firstHalf2), lastHalf2, comparison);
      }

      // "Conquer"...
      // [Merge Sort] repeatedly merges sublists to produce new sublists until there is only 1 sublist remaining.
      // This will be the sorted list.

      if ( listNode2 == null )
      {
        return listNode1; // No elements left to merge.
      }

      LinkedList<T> linkedList = listNode1.List;
      int compareIndex1 = listSize1;
      int compareIndex2 = listSize2;
      LinkedListNode<T> node = listNode1;
      LinkedListNode<T> node2 = listNode2;

      // Both runs are adjacent and sorted. The second run's nodes are moved before the current
      // node of the first run, so the first run never moves and the merged run stays contiguous.
      while ( compareIndex1 + compareIndex2 > 0 )
      {
        if ( compareIndex1 == 0 )
        {
          compareIndex2 = 0;
        }
        else if ( compareIndex2 == 0 )
        {
          compareIndex1 = 0;
        }
        else if ( comparison(node.Value, node2.Value) > 0 )
        {
          // Next must be captured before Remove, since removing the node clears its links.
          LinkedListNode<T> nextNode2 = node2.Next;
          linkedList.Remove(node2);
          linkedList.AddBefore(node, node2);
          // When the moved node lands before the head of the first run, it becomes the head of the
          // merged run.
          if ( node == listNode1 )
          {
            listNode1 = node2;
          }
          node2 = nextNode2;
          compareIndex2--;
          continue;
        }
        else
        {
          compareIndex1--;
          // The node does not advance past the last element of the first run. Any further moves
          // from the second run would insert in front of it.
          if ( compareIndex1 > 0 )
          {
            node = node.Next;
          }
        }
      }

      return listNode1;
    }

    [Conditional("DEBUG")]
    internal static void TestLinkedListSort()
    {
      // Test
      List<int>  sourceList = new List<int>();
      const int itemCount = 10000;

      for ( int i = 0; i < itemCount; ++i )
        sourceList.Add(i + 1);

      Random random = new Random();
      for ( int i = 0; i < itemCount; ++i )
      {
        int iSwap1 = random.Next(0, itemCount);
        int iSwap2 = random.Next(0, itemCount);
        int temp = sourceList[iSwap1];
        sourceList[iSwap1] = sourceList[iSwap2];
        sourceList[iSwap2] = temp;
      }

      // Reversing after the random swaps does not change what the test checks. Both lists are
      // sorted and then compared element by element.
      sourceList.Reverse();

      LinkedList<int> linkedList = new LinkedList<int>();
      for ( int i = 0; i < sourceList.Count; i++ )
        linkedList.AddLast(sourceList[i]);

      int startTime = Environment.TickCount;

      linkedList.MergeSort(CompareInt);

      int endTime = Environment.TickCount;
      // The timings are computed but never used or returned. The loop below reports and stops at
      // the first mismatch.
      int totalTime = endTime - startTime;

      startTime = Environment.TickCount;

      sourceList.Sort(CompareInt);

      endTime = Environment.TickCount;
      totalTime = endTime - startTime;

      // compare results
      int index = -1;
      foreach ( int linkedListItem in linkedList )
      {
        if ( linkedListItem != sourceList[++index] )
        {
          Debug.Fail("Linked list sort order differs from list sort at index " + index + ".");
          break;
        }
      }
    }

    private static int CompareInt( int a, int b )
    {
      return a.CompareTo(b);
    }
  }
}
