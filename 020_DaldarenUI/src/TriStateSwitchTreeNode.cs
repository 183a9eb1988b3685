/*
 * Tree node for the switch tree that carries a category, a sub-category, masks and a sort index.
 * It keeps a private list beside the base Nodes collection so that children can be found with
 * binary search. CompareTo defines the order: category by a fixed table, then sub-category, then
 * modifier switches after the rest, then text, then the Tag value. AddSorted, Remove, Contains and
 * Find search internalList and use the same index in Nodes, so both lists must change together and
 * stay in CompareTo order. The copy constructor and Clone build a deep copy of the subtree.
 */
using Daldaren.Shared;
using Daldaren.Shared.UI;
using System;
using System.Collections;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI {
  public class TriStateSwitchTreeNode : MultiStateTreeNode {

    SwitchSubCategory subCategory;
    Mask slave = Mask.Zero;
    Mask noSwitchMask = Mask.Zero;
    SwitchCategory category = SwitchCategory.Sizes;
    /// <summary>
    /// Mirrors Nodes index for index; every mutator below updates both.
    /// </summary>
    ArrayList internalList = new ArrayList();

    public TriStateSwitchTreeNode() { }
    public TriStateSwitchTreeNode(string s) : base(s) { }

    /// <summary>
    /// Fields are copied and expansion is repeated, then each child is copied recursively and
    /// appended with Add in the source's order, so a sorted source stays sorted.
    /// </summary>
    public TriStateSwitchTreeNode(TriStateSwitchTreeNode src) :
      base(src.Text, src.ImageIndex, src.SelectedImageIndex) {
      status = src.status;
      Tag = src.Tag;
      hasCheckBox = src.hasCheckBox;
      category = src.category;
      subCategory = src.subCategory;
      slave = src.slave;
      noSwitchMask = src.noSwitchMask;
      pseudoLeafNode = src.pseudoLeafNode;
      sortIndexMember = src.sortIndexMember;
      ToolTipText = src.ToolTipText;

      Mask ourSwitchMask = SwitchMask;
      Mask modSw = ServiceInterfaces.Types.ModifierSwitches;
      if((modSw & ourSwitchMask) == ourSwitchMask) {
        // This is a modifier switch that does not modify the GUI state.
        // It has been designed in such a way that the entire modifier switch
        // set does not effect the GUI, but just notifies the controlling modules that
        // the mask is to override the GUI.
        NodeFont = src.NodeFont;
      }

      if(src.IsExpanded) {
        Expand();
      }

      foreach(TriStateSwitchTreeNode node in src.Nodes) {
        TriStateSwitchTreeNode newNode = new TriStateSwitchTreeNode(node);
        Add(newNode);
      }
    }

    public Mask SwitchMask {
      // Falls back to Mask.Zero when Tag holds something else, such as the Guid used by Length
      // nodes.
      get { return ((Tag is Mask) ? ((Mask)Tag) : Mask.Zero); }
    }

    public Mask SlaveMask {
      get { return slave; }
      set { slave = value; }
    }

    public Mask NoSwitchMask {
      get { return noSwitchMask; }
      set { noSwitchMask = value; }
    }

    public SwitchCategory Category {
      get { return category; }
      set { category = value; }
    }

    public SwitchSubCategory SubCategory {
      get { return subCategory; }
      set { subCategory = value; }
    }

    public int SortIndex {
      get { return sortIndexMember; }
      set { sortIndexMember = value; }
    }

    /// <summary>
    /// Reads the state of the topmost TriStateSwitchTreeNode ancestor: when that is indeterminate
    /// the node's own state decides, otherwise the ancestor's does. The setter changes only this
    /// node's Status.
    /// </summary>
    public bool Checked {
      get {
        MultiStateTreeNode.CheckStatus parentStatus = ParentStatus();
        return (parentStatus == CheckStatus.Indeterminate)
          ? (Status == CheckStatus.Checked) : (parentStatus == CheckStatus.Checked);
      }
      set {
        Status = value ? CheckStatus.Checked : CheckStatus.Unchecked;
      }
    }

    bool pseudoLeafNode = false;
    public bool PseudoLeafNode {
      get { return pseudoLeafNode; }
      set { pseudoLeafNode = value; }
    }
    int sortIndexMember = 0;
    public override object Clone() {
      return new TriStateSwitchTreeNode(this);
    }

    /// <summary>
    /// Returns a new array on each call; the position of a category in it is its sort rank.
    /// </summary>
    internal static SwitchCategory[] GetDefaultSwitchCategoryOrder() {
      return new SwitchCategory[]{
        SwitchCategory.Length,
        SwitchCategory.Size,
        SwitchCategory.Other,
        SwitchCategory.BasicOptions,
        SwitchCategory.Sizes,
        SwitchCategory.Selection,
        SwitchCategory.Camber,
        SwitchCategory.Layout,
        SwitchCategory.Framing,
        SwitchCategory.LeftBearing,
        SwitchCategory.RightBearing,
        SwitchCategory.Advanced
        };
    }

    /// <summary>
    /// Built once when the type is initialised and shared by all nodes.
    /// </summary>
    static SwitchCategory[] _switchCategorySortOrder = GetDefaultSwitchCategoryOrder();

    internal static SwitchCategory[] SwitchCategorySortOrder { get { return _switchCategorySortOrder; } }

    /// <summary>
    /// A category absent from the table gets -1 from Array.IndexOf and sorts before all listed
    /// ones.
    /// </summary>
    int CompareSwitchCategories(SwitchCategory switchCategory1, SwitchCategory switchCategory2) {
      int sortIndex1 = Array.IndexOf(SwitchCategorySortOrder, switchCategory1);
      int sortIndex2 = Array.IndexOf(SwitchCategorySortOrder, switchCategory2);
      return sortIndex1.CompareTo(sortIndex2);
    }

    /// <summary>
    /// True only for a non-zero mask whose bits all lie within ModifierSwitches.
    /// </summary>
    bool IsModifierSwitch() {
      return ((SwitchMask != Mask.Zero)
        && ((ServiceInterfaces.Types.ModifierSwitches & SwitchMask) == SwitchMask));
    }

    /// <summary>
    /// Puts modifier switches after other nodes: if this is a modifier and the other is not, the
    /// result is 1; if both or neither are, the texts decide.
    /// </summary>
    int CompareNodeText(TriStateSwitchTreeNode other) {
      int result = 0;
      if(IsModifierSwitch()) {
        result++;
      }
      if(other.IsModifierSwitch()) {
        result--;
      }
      if(result == 0) {
        result = Text.CompareTo(other.Text);
      }
      return result;
    }

    public override int CompareTo(object obj) {
      int result = 0;
      TriStateSwitchTreeNode otherTSSW = obj as TriStateSwitchTreeNode;
      if(otherTSSW == null) {
        throw new ArgumentException("obj is not TriStateSwitchTreeNode type.");
      }

      result = CompareSwitchCategories(Category, otherTSSW.Category);
      if(result == 0) {
        result = SubCategory.CompareTo(otherTSSW.SubCategory);
        if(result == 0) {
          result = CompareNodeText(otherTSSW);
          if(result == 0) {
            // This is reference inequality, so boxed values that are equal still reach the typed
            // comparison below, which then returns 0. A null Tag sorts first.
            if(Tag != otherTSSW.Tag) {
              if(Tag == null && otherTSSW.Tag != null) {
                result = -1;
              }
              else if(otherTSSW.Tag == null && Tag != null) {
                result = 1;
              }
              else if(category == SwitchCategory.Length) {
                // Length nodes hold a Guid in Tag and other categories hold a Mask; this node's
                // category picks the cast for both sides.
                result = ((Guid)Tag).CompareTo((Guid)otherTSSW.Tag);
              }
              else {
                result = ((Mask)Tag).CompareTo((Mask)otherTSSW.Tag);
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Recurses up while the parent is a TriStateSwitchTreeNode and returns the status of the
    /// highest such ancestor, or this node's own status at the top.
    /// </summary>
    CheckStatus ParentStatus() {
      TriStateSwitchTreeNode parentNode = Parent as TriStateSwitchTreeNode;
      return (parentNode != null) ? parentNode.ParentStatus() : Status;
    }

    /// <summary>
    /// Inserts at the point BinarySearch reports. For example, with three children and a new node
    /// greater than all of them, BinarySearch returns ~3, so index becomes 3, which is not below
    /// Count, and the node is appended. A node equal to an existing one is not added; the existing
    /// index is returned.
    /// </summary>
    public int AddSorted(TriStateSwitchTreeNode node) {
      int index = -1;
      int foundIndex = internalList.BinarySearch(node);
      if(foundIndex < 0) {
        index = ~foundIndex;
        if(index >= internalList.Count) {
          index = internalList.Add(node);
          Nodes.Add(node);
        }
        else {
          internalList.Insert(index, node);
          Nodes.Insert(index, node);
        }
      }
      else {
        index = foundIndex;
      }
      return index;
    }

    #region Collection features
    /// <summary>
    /// Direct children are checked first; only when none matches and recursive is set does it
    /// descend, stopping at the first subtree that removes the node.
    /// </summary>
    public bool Remove(TriStateSwitchTreeNode searchNode, bool recursive) {
      bool arrayHasThisNode = false;
      int foundIndex = -1;
      int searchIndex = internalList.BinarySearch(searchNode);
      if(searchIndex < 0) {
        if(recursive) {
          foreach(TriStateSwitchTreeNode node in Nodes) {
            arrayHasThisNode = node.Remove(searchNode, true);
            if(arrayHasThisNode) {
              break;
            }
          }
        }
      }
      else {
        foundIndex = searchIndex;
        RemoveAt(foundIndex);
        arrayHasThisNode = true;
      }
      return arrayHasThisNode;
    }

    public bool Remove(TriStateSwitchTreeNode searchNode) {
      return Remove(searchNode, false);
    }

    /// <summary>
    /// Out-of-range indexes return false and change nothing.
    /// </summary>
    public bool RemoveAt(int index) {
      bool result = false;
      if(index >= 0 && internalList.Count > index) {
        internalList.RemoveAt(index);
        Nodes.RemoveAt(index);
        result = true;
      }
      return result;
    }

    public void Clear() {
      internalList.Clear();
      Nodes.Clear();
    }

    /// <summary>
    /// Appends to both lists without sorting; the binary searches elsewhere expect children to have
    /// been added in CompareTo order.
    /// </summary>
    public int Add(TriStateSwitchTreeNode node) {
      int index = internalList.Add(node);
      Nodes.Add(node);
      return index;
    }

    public void Insert(int index, TriStateSwitchTreeNode node) {
      // An index of -1 or a null node is ignored.
      if((index != -1) && (node != null)) {
        internalList.Insert(index, node);
        Nodes.Insert(index, node);
      }
    }

    public bool Contains(TriStateSwitchTreeNode searchNode) {
      return Contains(searchNode, false);
    }

    /// <summary>
    /// Uses the same search order as Remove: direct children first, then each subtree in turn when
    /// recursive is set.
    /// </summary>
    public bool Contains(TriStateSwitchTreeNode searchNode, bool recursive) {
      bool result = false;
      result = (internalList.BinarySearch(searchNode) >= 0);
      if(recursive && !result) {
        foreach(TriStateSwitchTreeNode node in Nodes) {
          result = node.Contains(searchNode, true);
          if(result) break;
        }
      }
      return result;
    }

    /// <summary>
    /// Finds a TriStateSwitchTreeNode.
    /// </summary>
    /// <param name="searchNode">The node to look for while traversing this's internal 
    /// list. Traversal of nodes is based on the the CompareTo function.</param>
    /// <param name="searchNodeIndex">Index of found search node if found or -1 if it was 
    /// not found.</param>
    /// <param name="recursive">Default to searching one level down from this. Setting 
    /// this to true will search all child nodes recursively.</param>
    /// <param name="parentNode">Will be null if searchNode is not found. Otherwise it 
    /// will be set to the node that contains searchNode in its internal list.</param>
    /// <returns>The node that matches the search node.</returns>
    public TriStateSwitchTreeNode Find(TriStateSwitchTreeNode searchNode, bool recursive, out TriStateSwitchTreeNode parentNode, out int searchNodeIndex) {
      TriStateSwitchTreeNode foundNode = null;
      parentNode = null;
      searchNodeIndex = -1;
      int foundIndex = -1;
      int resultIndex = internalList.BinarySearch(searchNode);
      if(resultIndex < 0) {
        if(recursive) {
          foreach(TriStateSwitchTreeNode node in Nodes) {
            foundNode = node.Find(searchNode, true, out parentNode, out searchNodeIndex);
            if(foundNode != null) break;
          }
        }
      }
      else {
        foundIndex = searchNodeIndex = resultIndex;
        // The node is read from Nodes at the internalList index, which relies on the two lists
        // being in step; parentNode is the node whose list holds it.
        foundNode = (Nodes[foundIndex] as TriStateSwitchTreeNode);
        parentNode = this;
      }
      return foundNode;
    }

    /// <summary>
    /// Finds a TriSwitchTreeNode.
    /// </summary>
    /// <param name="searchNode">The node to look for while traversing this's internal list. Traversal of nodes is based on the the CompareTo function.</param>
    public TriStateSwitchTreeNode Find(TriStateSwitchTreeNode searchNode) {
      TriStateSwitchTreeNode parent;
      int searchIndex;
      return Find(searchNode, false, out parent, out searchIndex);
    }
    #endregion
  }
}
