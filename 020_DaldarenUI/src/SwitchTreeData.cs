/*
 * Holds the state of a switch tree and converts it to and from arrays of RuntimeDrawingData. The
 * tree is kept as one top-level TriStateSwitchTreeNode per SwitchCategory in MaskedNodes,
 * alongside an overall mask, a scheme list and a selected index. ToRuntimeDrawingData copies the
 * base drawing data for a view and writes node check states into it, and
 * UpdateFromRuntimeDrawingData copies states back the other way. Both match nodes to data with the
 * same four-field test and walk child nodes alongside SubTypes. SetSwitchTreeNodeCheckState
 * recomputes check states from masks, leaves first, so each parent sees its children's new states.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Daldaren.UI {
  public class SwitchTreeData {
    /// <summary>
    /// Keys are SwitchCategory values and values are TriStateSwitchTreeNode roots; the methods
    /// below cast both without checks, so other entries cause an InvalidCastException.
    /// </summary>
    Hashtable maskedNodes = new Hashtable();
    Mask overallMask;
    List<string> schemeList = new List<string>();
    int selIndex;

    public SwitchTreeData() { }

    /// <summary>
    /// Edits to the copy do not reach the source tree: nodes are rebuilt with the
    /// TriStateSwitchTreeNode copy constructor, and the scheme list is a new list of the same
    /// strings.
    /// </summary>
    public SwitchTreeData(SwitchTreeData src) {
      OverallMask = src.OverallMask;
      CopySwitchNodes(src.maskedNodes);
      selIndex = src.selIndex;
      schemeList = new List<string>(src.schemeList);
    }

    public Mask OverallMask {
      get { return overallMask; }
      set { overallMask = value; }
    }

    public Hashtable MaskedNodes {
      get { return maskedNodes; }
      set { maskedNodes = value; }
    }

    public List<string> SchemeList {
      get { return schemeList; }
    }

    public int SelectedIndex {
      get { return selIndex; }
      set { selIndex = value; }
    }

    public RuntimeDrawingData[] ToRuntimeDrawingData(ViewType viewType) {
      RuntimeDrawingData[] baseCollection = RuntimeDrawingDataManager.SwitchRuntimeDrawingData.Lookup(viewType);
      RuntimeDrawingData[] savedCollection = new RuntimeDrawingData[baseCollection.Length];
      // We need to make copies of these objects because, by design, they don't support being cloned (they have references to private members). 
      for(int i = 0; i < baseCollection.Length; i++) {
        savedCollection[i] = new RuntimeDrawingData(baseCollection[i]);
      }
      // Each root node overwrites the first matching entry and, recursively, its SubTypes; entries
      // with no matching node keep the base values.
      foreach(SwitchCategory category in MaskedNodes.Keys) {
        UpdateRuntimeDrawingDataFromNode((TriStateSwitchTreeNode)maskedNodes[category], savedCollection);
      }

      return savedCollection;
    }

    private void CopySwitchNodes(Hashtable nodes) {
      if(nodes != null) {
        foreach(SwitchCategory key in nodes.Keys) {
          TriStateSwitchTreeNode tempNode = (TriStateSwitchTreeNode)nodes[key];
          maskedNodes[key] = new TriStateSwitchTreeNode(tempNode);
        }
      }
    }

    /// <summary>
    /// Only entries whose Category is a key of MaskedNodes are applied, and the node must still
    /// pass the full match in UpdateSwitchTreeData or nothing changes.
    /// </summary>
    public void UpdateFromRuntimeDrawingData(RuntimeDrawingData[] runtimeDrawingData) {
      foreach(RuntimeDrawingData nodeData in runtimeDrawingData) {
        foreach(SwitchCategory key in MaskedNodes.Keys) {
          if(nodeData.Category == key) {
            TriStateSwitchTreeNode swNode = ((TriStateSwitchTreeNode)MaskedNodes[key]);
            UpdateSwitchTreeData(nodeData, swNode);
          }
        }
      }
    }

    /// <summary>
    /// Casts the data's int CheckedStatus onto the node, then recurses into each matching child and
    /// subtype pair; children are not reached when the parent itself does not match.
    /// </summary>
    private static void UpdateSwitchTreeData(RuntimeDrawingData data, TriStateSwitchTreeNode node) {
      if(IsNodeResponsibleForDrawingData(node, data)) {
        node.Status = (MultiStateTreeNode.CheckStatus)data.CheckedStatus;

        if(node.Nodes != null && node.Nodes.Count > 0) {
          foreach(RuntimeDrawingData subData in data.SubTypes) {
            foreach(TriStateSwitchTreeNode subNode in node.Nodes) {
              if(IsNodeResponsibleForDrawingData(subNode, subData)) {
                UpdateSwitchTreeData(subData, subNode);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns true when a match was found at this level; the results of the recursive calls are
    /// not used.
    /// </summary>
    private static bool UpdateRuntimeDrawingDataFromNode(TriStateSwitchTreeNode nodeToFind, RuntimeDrawingData[] collectionToSearch) {
      for(int i = 0; i < collectionToSearch.Length; i++) {
        RuntimeDrawingData data = collectionToSearch[i];
        if(IsNodeResponsibleForDrawingData(nodeToFind, data)) {
          data.CheckedStatus = (int)nodeToFind.Status;
          if(data.SubTypes != null && data.SubTypes.Length > 0) {
            foreach(TriStateSwitchTreeNode childNode in nodeToFind.Nodes) {
              UpdateRuntimeDrawingDataFromNode(childNode, data.SubTypes);
            }
          }

          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A node matches only when category, sub-category, display text and mask all agree; Tag is
    /// compared with Equals, so it must be non-null.
    /// </summary>
    private static bool IsNodeResponsibleForDrawingData(TriStateSwitchTreeNode node, RuntimeDrawingData data) {
      bool ret = (
        node.Category == data.Category &&
        node.SubCategory == data.SubCategory &&
        node.Text == data.Name &&
        node.Tag.Equals(data.Mask)
        );
      return ret;
    }

    public void SetSwitchTreeNodeCheckState(Mask overallMask, Mask onMask, Mask offMask, bool useCustom) {
      foreach(TriStateSwitchTreeNode node in maskedNodes.Values) {
        SetSwitchTreeNodeCheckState(node, overallMask, onMask, offMask, useCustom);
      }
    }

    /// <param name="node">Node to update</param>
    /// <param name="overallMask">Bits in the overall mask that were changed, all others are 0.</param>
    /// <param name="onMask">Bits in this mask indicate which bits should be set on.</param>
    /// <param name="offMask">Bits in this mask indicate which bits should be set off.</param>
    /// <param name="useCustom">Indicate if custom rules should be used.</param>
    private void SetSwitchTreeNodeCheckState(TriStateSwitchTreeNode node, Mask overallMask, Mask onMask, Mask offMask, bool useCustom) {
      Mask switchMask = (Mask)node.Tag;
      bool hasDifferingChildStates = false;
      bool allChildrenAreUnchecked = true;
      bool allChildrenAreChecked = true;
      // Children are updated first, so the flags below describe their new states.
      bool hasChildNodes = (node.Nodes.Count > 0);
      if(hasChildNodes) {
        // This node has children.  Iterate through and update them accordingly, while keeping track of our status.
        foreach(TriStateSwitchTreeNode childNode in node.Nodes) {
          MultiStateTreeNode.CheckStatus oldNodeType = childNode.Status;
          SetSwitchTreeNodeCheckState(childNode, overallMask, onMask, offMask, useCustom);
          hasDifferingChildStates = hasDifferingChildStates || oldNodeType != childNode.Status;
          // An unchecked parent with any child that is not unchecked also counts as differing;
          // node.Status here is still the parent's old value, since it is reassigned only after
          // the loop.
          if(!hasDifferingChildStates && node.Status == MultiStateTreeNode.CheckStatus.Unchecked && childNode.Status != MultiStateTreeNode.CheckStatus.Unchecked) {
            hasDifferingChildStates = true;
          }
          allChildrenAreUnchecked = (allChildrenAreUnchecked && childNode.Status == MultiStateTreeNode.CheckStatus.Unchecked);
          allChildrenAreChecked = (allChildrenAreChecked && childNode.Status == MultiStateTreeNode.CheckStatus.Checked);
        }
      }
      // For a leaf whose switchMask has bits A and B while overallMask holds only A, andMask is A,
      // neither zero nor equal to switchMask, so the leaf keeps its status.
      Mask andMask = (switchMask & overallMask);
      // A node with children takes its children's status when they all agree. If they are mixed
      // but none changed, it keeps its old status.
      if(hasChildNodes) {
        if(allChildrenAreUnchecked) {
          node.Status = MultiStateTreeNode.CheckStatus.Unchecked;
        }
        else if(allChildrenAreChecked) {
          node.Status = MultiStateTreeNode.CheckStatus.Checked;
        }
        else if(hasDifferingChildStates &&
          node.Status != MultiStateTreeNode.CheckStatus.Indeterminate) {
          node.Status = MultiStateTreeNode.CheckStatus.Indeterminate;
        }
      }
      else if(andMask.IsZero && node.Status != MultiStateTreeNode.CheckStatus.Unchecked) {
        if(!useCustom ||
            (switchMask & offMask) == switchMask) {
          node.Status = MultiStateTreeNode.CheckStatus.Unchecked;
        }
      }
      else if(andMask == switchMask &&
        node.Status != MultiStateTreeNode.CheckStatus.Checked) {
        if(!useCustom ||
          ((switchMask & onMask) == switchMask)) {
          node.Status = MultiStateTreeNode.CheckStatus.Checked;
        }
      }
    }
  }
}
