/*
 * Shows the open job's entities as a tree in a docked panel and turns clicks in that tree into
 * selection input for the job. The nested JobTree control builds and updates its nodes from change
 * buffers that the view pulls from its view router when the application is idle. A two-level
 * NodeTable maps each root entity ID to that root's descendant nodes, so nodes can be found by
 * entity ID. Before the tree switches to another job, the current nodes, selection and lookup
 * table are stored in the view's jobTrees dictionary, and they are restored when that job is shown
 * again. Every path that routes input or updates calls ForceJobTreeViewType(true) first and
 * ForceJobTreeViewType(false) afterwards, so the router sees this view's own type in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LormeNix.UI;

using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.Utilities;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces;

namespace Daldaren.UI
{
   /// <summary>
   /// Hosts one JobTree control, keeps a saved tree state for each job that has been shown, and
   /// turns mouse clicks on nodes into UserInput that AppPortal processes through the view router.
   /// </summary>
   [Serializable]
   public class JobTreeView : BaseView, ISecondaryView
   {
      #region Private Members
       /// <summary>
       /// The frame given to the constructor; it supplies the active view, the status bar and
       /// ClearAllJobControls.
       /// </summary>
       private MainFrame mainFrm;

      /// <summary>
      /// Dispose disposes this control and sets the field to null, which is why several handlers
      /// check it for null first.
      /// </summary>
      internal JobTree jobTree;

      /// <summary>
      /// The input built by the last mouse-down or SelectEntities call; the same object is passed
      /// to MouseButton.
      /// </summary>
      internal UserInput mouseInfo;

      /// <summary>
      /// Set when a plain double-click lands on a node. BeforeExpandHandler and
      /// BeforeCollapseHandler read it to cancel the expand or collapse that the double-click would
      /// otherwise cause. It is reset on every mouse-down that reaches the click logic.
      /// </summary>
      private bool doubleClick;

      /// <summary>
      /// Remembers the node that was clicked last, so a second click on the same node does not call
      /// SelectNode again; it is replaced when the node has left the tree.
      /// </summary>
      private JobTreeNode lastClickedNode;

      internal override MainFrame MainFrm
      {
         get { return mainFrm; }
      }

      /// <summary>
      /// Saved state of a JobTree for one job: its top-level nodes, selected nodes, image indices
      /// and NodeTable, so that SetJob can put them back when the job is shown again.
      /// </summary>
      internal class JobTreeInformation
      {
          private JobComparisonData jobData;
          private JobTree.NodeTable nodeTable;
          private ArrayList selectedNodes = new ArrayList();
          private int selectedImageIndex = -1;
          private int imageIndex = -1;
          private List<TreeNode> jobNodes = new List<TreeNode>();

          /// <summary>
          /// The node collection and the selection list are copied into new lists, because the live
          /// tree clears its own collection after the snapshot is taken. The node objects and the
          /// lookup table themselves are shared by reference, not duplicated.
          /// </summary>
          internal JobTreeInformation(JobComparisonData jobData, ArrayList selectedNodes, int selectedImageIndex, int imageIndex, TreeNodeCollection nodes, JobTree.NodeTable nodeTable)
          {
              // A null selection leaves the snapshot with an empty selection list.
              if (selectedNodes != null)
                  this.selectedNodes.AddRange(selectedNodes);
              this.selectedImageIndex = selectedImageIndex;
              this.imageIndex = imageIndex;
              foreach (TreeNode node in nodes)
              {
                  jobNodes.Add(node);
              }
              this.jobData = jobData;
              this.nodeTable = nodeTable;
          }

          /// <summary>
          /// Resets the snapshot to an empty job with no nodes. SetJob calls it before refilling an
          /// existing snapshot, so old nodes do not pile up next to the new ones.
          /// </summary>
          public void Clear()
          {
              jobData = JobComparisonData.Empty;
              imageIndex = -1;
              selectedImageIndex = -1;
              nodeTable = null;
              jobNodes.Clear();
              selectedNodes.Clear();
          }

          internal JobComparisonData JobData
          {
              get { return jobData; }
              set { jobData = value; }
          }

          internal JobTree.NodeTable LookupTable
          {
              get { return nodeTable; }
              set { nodeTable = value; }
          }

          internal ArrayList SelectedNodes
          {
              get { return selectedNodes; }
              set { selectedNodes = value; }
          }

          internal int SelectedImageIndex
          {
              get { return selectedImageIndex; }
              set { selectedImageIndex = value; }
          }

          internal int ImageIndex
          {
              get { return imageIndex; }
              set { imageIndex = value; }
          }

          internal List<TreeNode> JobNodes
          {
              get { return jobNodes; }
              set { jobNodes = value; }
          }
      }

      /// <summary>
      /// Pixel width taken for the expand/collapse glyph; together with the icon width it places a
      /// hit rectangle to the left of a node's text bounds.
      /// </summary>
      private int plusMinusWidth = 15;

      /// <summary>
      /// Entity IDs of the selected nodes, rebuilt by UpdateSelectionList without Guid.Empty and
      /// without duplicates. A double-click sends this list as its selected IDs.
      /// </summary>
      private List<Guid> selectionList = new List<Guid>();

      /// <summary>
      /// Saved tree state for each job, keyed by the job data; SetJob fills and reads it, and
      /// OnJobClosed and OnClear remove entries.
      /// </summary>
      private Dictionary<JobComparisonData, JobTreeInformation> jobTrees = new Dictionary<JobComparisonData, JobTreeInformation>();

      /// <summary>
      /// While true, ViewType reports the active view's type instead of this view's own type;
      /// ForceJobTreeViewType(true) sets it to false.
      /// </summary>
      private bool useActiveMdiChildViewType = true;

      #endregion

      #region Public Members
      
      #region JobTreeNode

      /// <summary>
      /// A tree node that carries the entity ID it shows, plus the display and sort settings that
      /// the JobTree insert, update and sort code reads and writes. Group heading nodes use
      /// Guid.Empty as their ID.
      /// </summary>
      [ClassInterface(ClassInterfaceType.None)]
      public class JobTreeNode : TreeNode
      {
         #region Constructors
         public JobTreeNode(string label)
            : base(label)
         {
            Tag = "Hover Text";
         }
         /// <summary>
         /// Group heading nodes are created through this constructor with Guid.Empty; entity nodes
         /// get their real ID.
         /// </summary>
         public JobTreeNode(string label, Guid entityID)
            : this(label)
         {
            this.entityID = entityID;
         }
         #endregion

         #region Public Members
         /// <summary>
         /// True puts the shared static BoldFont on the node; false sets NodeFont back to null, so
         /// the tree's own font is used. BoldFont must already be set, which AddNode does before it
         /// creates any node.
         /// </summary>
         public bool Emphasized
         {
            get { return emphasized; }
            set
            {
               emphasized = value;
               if (value)
               {
                  NodeFont = BoldFont;
               }
               else
               {
                  NodeFont = null;
               }
            }
         }
         /// <summary>
         /// RemovePaintFromALLNodes copies this value into BackColor. It starts as Transparent, and
         /// top-level nodes are given Gainsboro.
         /// </summary>
         public Color OverideBackgroundColor
         {
            get { return overideBackGroundColor; }
            set { overideBackGroundColor = value; }
         }
         public Guid EntityID
         {
            get { return entityID; }
            set { entityID = value; }
         }
         /// <summary>
         /// A null value is ignored, so the name keeps its last value and never becomes null,
         /// starting from an empty string. InsertEntity calls Equals on it, and
         /// RemoveNodeFromParent uses it to reset a parent's icon.
         /// </summary>
         public string DefaultIconName
         {
             get { return iconName; }
             set { if (value != null)
                     iconName = value; }
         }
         public string GroupLabel
         {
             get { return groupLabel; }
             set { groupLabel = value; }
         }

         /// <summary>
         /// When this is set, SortNodes reorders this node's children with it. GetNodesToSort only
         /// returns nodes that have a comparer.
         /// </summary>
         public IComparer<JobTreeNode> ChildNodeComparer
         {
             get { return childNodeComparer; }
             set { childNodeComparer = value; }
         }

         /// <summary>
         /// The default of -1 means the node is appended. Any other value is used as the insert
         /// index in AddNode, and as the sort key when JobTreeNodeComparer has no data comparer.
         /// </summary>
         public int VisibilitySortOrder
         {
             get { return visibilitySortOrder; }
             set { visibilitySortOrder = value; }
         }
         #endregion

         #region Public Static Data
         /// <summary>
         /// Shared by every node in every tree; AddNode overwrites it with the calling tree's bold
         /// font each time it creates a node.
         /// </summary>
         public static System.Drawing.Font BoldFont;
         #endregion

         /// <summary>
         /// Builds a new value from the current entity ID and text on each read, so a data comparer
         /// compares the node as it is at that moment.
         /// </summary>
         public JobTreeNodeData NodeData
         {
             get { return new JobTreeNodeData(EntityID, this.Text); }
         }

         #region Private Members
         private bool emphasized;
         private Color overideBackGroundColor = Color.Transparent;

         private Guid entityID;
         private string iconName = string.Empty;
         private string groupLabel = string.Empty;

         private IComparer<JobTreeNode> childNodeComparer;
         private int visibilitySortOrder = -1;
         #endregion
      }
      #endregion

      /// <summary>
      /// Orders job tree nodes either with a supplied comparer over JobTreeNodeData or, if none is
      /// given, by VisibilitySortOrder. Null nodes sort after non-null ones.
      /// </summary>
      public sealed class JobTreeNodeComparer : IComparer<JobTreeNode>
      {
          public JobTreeNodeComparer(IComparer<JobTreeNodeData> dataComparer)
          {
              this.dataComparer = dataComparer;
          }

          public int Compare(JobTreeNode left, JobTreeNode right)
          {
              // Reference equality is checked first, so two nulls, or a node compared with itself,
              // give 0 before any other test.
              if (left == right)
                  return 0;
              else if (left == null)
                  return 1;
              else if (right == null)
                  return -1;

              // With no data comparer the plain sort order decides; for example, nodes with orders
              // 2, -1 and 0 end up as -1, 0, 2.
              if (dataComparer == null)
                  return left.VisibilitySortOrder.CompareTo(right.VisibilitySortOrder);

              return dataComparer.Compare(left.NodeData, right.NodeData);
          }

          private IComparer<JobTreeNodeData> dataComparer;
      }

      #region JobTreeViewHandler

      /// <summary>
      /// The tree control itself. It turns primitive change buffers into nodes, keeps the NodeTable
      /// lookup, and swaps whole node sets in and out when the shown job changes.
      /// </summary>
      public class JobTree : TreeViewMS
      {
          public JobComparisonData JobData
          {
              get { return jobData; }
              set { jobData = value; }
          }

          private JobComparisonData jobData = JobComparisonData.Empty;

          private Type defaultType = typeof(GroupPrimitive);

          #region Set Job For New Job To Display
          /// <summary>
          /// Stores the current tree under the old job in the parent view's jobTrees, then either
          /// restores a saved tree for the new job or starts empty. When changeNameOnly is true,
          /// the existing snapshot is only moved to the new job data, and the live nodes stay in
          /// place. The whole swap is wrapped in one begin/end update.
          /// </summary>
          public void SetJob(JobComparisonData newJobData, bool changeNameOnly)
          {
              BeginJobTreeUpdate();
              // A tree with no nodes has nothing worth saving, so only the job data may change.
              if (Nodes.Count > 0)
              {
                  // The old job is captured before JobData can be replaced below, so the snapshot
                  // is stored under, or removed from, the right key.
                  JobComparisonData oldJob = JobData;

                  // In name-only mode JobData is replaced before the dictionary work, so the
                  // re-keying below stores the snapshot under the new data.
                  if (changeNameOnly)
                  {
                     //remove from dictionary
                     //change job data to new one
                     //then add to dictionary

                     JobData = newJobData;
                  }

                  // This is the first time this job is stored, so a new snapshot is built from the
                  // live state.
                  if (!parentView.jobTrees.ContainsKey(oldJob))
                  {
                      JobTreeInformation jobTreeInfo = new JobTreeInformation(oldJob, SelectedNodes, SelectedImageIndex, ImageIndex, Nodes, nodeTable);
                      parentView.jobTrees.Add(oldJob, jobTreeInfo);
                  }
                  else
                  {
                      JobTreeInformation jobTreeInfo = parentView.jobTrees[oldJob];

                      // Switching jobs: the existing snapshot is emptied and refilled with the
                      // current nodes, selection, image indices and lookup table.
                      if (!changeNameOnly)
                      {
                          jobTreeInfo.Clear();

                          foreach (TreeNode node in Nodes)
                          {
                              jobTreeInfo.JobNodes.Add(node);
                          }

                          if (SelectedNodes != null)
                              jobTreeInfo.SelectedNodes.AddRange(SelectedNodes);

                          jobTreeInfo.SelectedImageIndex = SelectedImageIndex;
                          jobTreeInfo.ImageIndex = ImageIndex;
                          jobTreeInfo.LookupTable = nodeTable;
                      }
                      else
                      {
                          // Name change: the snapshot is removed under its old key and stored
                          // again under the JobData assigned above, with its own JobData updated
                          // to match.
                          parentView.jobTrees.Remove(oldJob);
                          jobTreeInfo.JobData = JobData;
                          parentView.jobTrees[JobData] = jobTreeInfo;
                      }
                  }

                  // The live tree is cleared only when switching jobs; the snapshot keeps
                  // references to the removed nodes so they can be restored later.
                  if (!changeNameOnly)
                     Clear();
              }
              else if (changeNameOnly)
              {
                  JobData = newJobData;
              }

              if (!changeNameOnly)
              {
                  // A saved tree exists for the new job, so its selection, image indices, lookup
                  // table and nodes are put back into the live control.
                  if (parentView.jobTrees.ContainsKey(newJobData))
                  {
                      JobTreeInformation jobTreeInfo = parentView.jobTrees[newJobData];

                      foreach (JobTreeNode node in jobTreeInfo.SelectedNodes)
                      {
                          SelectedNodes.Add(node);
                      }

                      SelectedImageIndex = jobTreeInfo.SelectedImageIndex;
                      ImageIndex = jobTreeInfo.ImageIndex;
                      nodeTable = jobTreeInfo.LookupTable;
                      // The job data comes from the snapshot, whose key matched newJobData in the
                      // dictionary.
                      JobData = jobTreeInfo.JobData;

                      // The current nodes are removed first so the restored set does not sit next
                      // to leftovers.
                      Nodes.Clear();
                      Nodes.AddRange(jobTreeInfo.JobNodes.ToArray());
                  }
                  else
                  {
                      JobData = newJobData;
                  }

                  // Every job switch, whether a tree was restored or not, clears the main frame's
                  // per-job controls.
                  parentView.mainFrm.ClearAllJobControls();
              }
              EndJobTreeUpdate();

          }
          public void SetJob(JobComparisonData newJobData)
         {
             SetJob(newJobData, false);
         }

         #endregion

         /// <summary>
         /// The erase-background message is changed to message 0 before the base handler sees it,
         /// so the control does not erase its background first.
         /// </summary>
         protected override void WndProc(ref Message m)
         {
            if (m.Msg == WM_ERASEBKGND)
            {
               m.Msg = 0;  // Null Message to NOT DRAW BACKGROUND
            }
            base.WndProc(ref m);
         }

         /// <summary>
         /// Resets the tree for a new or closed job. A new NodeTable is created instead of clearing
         /// the old one, so a snapshot that still holds the old table keeps its entries. Setting
         /// firstUpdate makes the next UpdateNodes wrap the whole batch in one update.
         /// </summary>
         public override void Clear()
         {
             firstUpdate = true;
             JobData = JobComparisonData.Empty;
             SelectedImageIndex = -1;
             ImageIndex = -1;
             nodeTable = new NodeTable();
             base.Clear();
         }

         /// <summary>
         /// Mouse-downs go to the view's click logic unless the view is closing or this control is
         /// being disposed; the base handling runs in every case.
         /// </summary>
         protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
         {
             if (!parentView.IsClosing && !base.IsDisposed && !base.Disposing)
                 parentView.MouseDownHandler(e);
             base.OnMouseDown(e);
         }

         /// <summary>
         /// Forgetting the hovered entity makes the next hover redraw and draw its popup again,
         /// even over the same node.
         /// </summary>
         protected override void OnMouseLeave(System.EventArgs e)
         {
             base.OnMouseLeave(e);
             if (previousHoverEntityID != Guid.Empty)
             {
                 previousHoverEntityID = Guid.Empty;
                 Refresh();
             }
         }

         /// <summary>
         /// Cancel is set before the base handler runs, so the built-in TreeView selection does not
         /// change on its own; selection is kept in SelectedNodes and changed through SelectNode.
         /// </summary>
         protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
         {
            e.Cancel = true;
            base.OnBeforeSelect(e);

            

         }
         /// <summary>
         /// The view cancels the collapse while a double-click is in progress.
         /// </summary>
         protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
         {
            parentView.BeforeCollapseHandler(e);
            base.OnBeforeCollapse(e);
         }

         /// <summary>
         /// The view cancels the expand while a double-click is in progress.
         /// </summary>
         protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
         {
            parentView.BeforeExpandHandler(e);
            base.OnBeforeExpand(e);
         }
         /// <summary>
         /// Shows information about the entity under the cursor: the status bar gets its name,
         /// short info and properties on every hover. The tree is redrawn, and a popup is drawn,
         /// only when the hovered entity differs from the last one.
         /// </summary>
         protected override void OnMouseHover(EventArgs e)
         {
            base.OnMouseHover(e);
            if (!parentView.IsClosing && !parentView.IsDisposed)
            {
                if (parentView.ViewRouter != null)
                {

                    Point mousePoint = PointToClient(MousePosition);
                    // Every node this control adds is a JobTreeNode, so the cast holds for any
                    // node GetNodeAt returns.
                    JobTreeNode hoverNode = (JobTreeNode)GetNodeAt(mousePoint.X, mousePoint.Y);
                    EntityInfo info = EntityInfo.Empty;
                    EntityInfo.EntityInfoPopUp popUp = null;
                    // Group heading nodes have an empty ID, so they leave info as EntityInfo.Empty
                    // and show no popup.
                    if (hoverNode != null && hoverNode.EntityID != Guid.Empty)
                    {                        
                        info = parentView.ViewRouter.GetEntityInfo(hoverNode.EntityID);

                        // A popup is drawn only when the entity has exactly one, placed at the
                        // node's top-left corner and aligned to the right.
                        if (info.HasPopUps && info.PopUps.Count == 1)
                        {
                            popUp = info.PopUps[0];
                            popUp.Location = new PointF(hoverNode.Bounds.Left, hoverNode.Bounds.Top);
                            popUp.Alignment = EntityInfo.PopUpAlignment.Right;
                        }
                    }

                    parentView.MainFrm.CommandUI.StatusBar.SetEntityInfoStrings(info.Name, info.ShortInfo, info.Properties);

                    // The comparison uses the ID from the looked-up info, so moving between a
                    // group heading and blank space both compare against the empty info's ID.
                    if (previousHoverEntityID != info.EntityID)
                    {                        
                        previousHoverEntityID = info.EntityID;
                        Refresh();

                        if (popUp != null)
                        {
                            using (Graphics gr = CreateGraphics())
                            {                                
                                DrawPopupHelper.PopUpDraw(gr, popUp, popUp.Location, true, 
                                                          parentView.MainFrm.MaskHoverOverPopUp, parentView.Width);
                            }
                        }
                    }

                }
            }
         }

         /// <summary>
         /// Finds the node for an entity and reports which root it belongs to. With a parent ID,
         /// each root table is searched in turn and the first match wins. Hashtable order is
         /// unspecified, so when an entity sits under several roots, which one is found is not
         /// fixed. Without a parent ID, the entity is treated as its own root.
         /// </summary>
         private JobTreeNode GetEntityNode(Guid parentID, Guid entityID, out Guid rootNodeID)
         {
            JobTreeNode node = null;
            rootNodeID = Guid.Empty;
            if (entityID != Guid.Empty)
            {
               if (parentID != Guid.Empty)
               {
                  IDictionaryEnumerator enumerator = nodeTable.GetEnumerator();

                  if (enumerator != null)
                  {
                     while (enumerator.MoveNext())
                     {
                        if (enumerator.Value != null)
                        {
                           // Only RootTable values are searched; anything else in the table is
                           // skipped.
                           NodeTable.RootTable rootTable = enumerator.Value as NodeTable.RootTable;

                           if (rootTable != null)
                           {
                              rootNodeID = rootTable.rootNode.EntityID;

                              node = nodeTable[rootNodeID, entityID];

                              if (node != null)
                              {
                                 return node;
                              }
                           }
                        }
                     }
                  }
               }
               else
               {
                  // An entity without a parent is looked up as the root node of its own table.
                  rootNodeID = entityID;
               }

               // If the scan found nothing, rootNodeID still holds the last root scanned, and this
               // lookup repeats the search in that table.
               if (rootNodeID != Guid.Empty)
               {
                  node = nodeTable[rootNodeID, entityID];
               }
            }
            return node;
         }

         /// <summary>
         /// The primitive can override its parent in the tree with a Guid stored under the
         /// "JobTreeParentID" info key; otherwise the parent from the job is used.
         /// </summary>
         private Guid GetParentID(GroupPrimitive gp, Guid parentIDInJob)
         {
            string sortNumString = "JobTreeParentID";
            if (gp.ContainsPrimitiveInfo && gp.PrimitiveInfo.Contains(sortNumString))
            {
               return (Guid)gp.PrimitiveInfo[sortNumString];
            }
            return parentIDInJob;
         }

         /// <summary>
         /// Looks up the existing node for a change token, using the same parent override that
         /// inserts use, so an override places and finds the node at the same spot.
         /// </summary>
         private JobTreeNode GetNode(IEntityChangeTokenUI update)
         {
             Guid parentID = GetParentID(update.PrimitiveBuffer, update.ParentID);
             Guid rootID;
             return GetEntityNode(parentID, update.PrimitiveBuffer.EntityID, out rootID );
         }

         /// <summary>
         /// Applies one buffer of entity changes. The first fill is wrapped in a single begin/end
         /// update; later batches start one only when a change needs it. EndJobTreeUpdate does
         /// nothing if no update was started. firstUpdate stays true until a batch leaves at least
         /// one node in the tree.
         /// </summary>
         public void UpdateNodes(PrimitiveChangeBuffer changedEntities)
         {
             if (firstUpdate)
                 BeginJobTreeUpdate();

             ProcessChanges(changedEntities);

             EndJobTreeUpdate();

             // Clears the built-in single selection after each batch; the tracked selection lives
             // in SelectedNodes.
             SelectedNode = null;
             if (firstUpdate)
             {
                 if (Nodes.Count > 0)
                     firstUpdate = false;
             }

             Update();
         }

         #region BeginUpdate / EndUpdate

         /// <summary>
         /// Starts batched drawing once, however often it is called: the performingUpdate flag
         /// makes nested calls do nothing. BeginUpdate is marshalled to the control's thread when
         /// the caller is on another thread, and the image tracker is batched too.
         /// </summary>
         private void BeginJobTreeUpdate()
         {
             if (!performingUpdate)
             {
                 performingUpdate = true;

                 if (InvokeRequired)
                 {
                     Invoke(new MethodInvoker(BeginUpdate));
                 }
                 else
                 {
                     BeginUpdate();
                 }

                 imageTracker.BeginUpdate();
             }
         }

         /// <summary>
         /// Ends the batch started by BeginJobTreeUpdate in reverse order: the image tracker first,
         /// then the control's EndUpdate, marshalled if needed. A status message is posted each
         /// time a batch closes.
         /// </summary>
         private void EndJobTreeUpdate()
         {
             if (performingUpdate)
             {
                 performingUpdate = false;

                 imageTracker.EndUpdate();

                 Shared.DebugTools.StatusListener.UpdateStatus("JobTreeUpdate");

                 if (InvokeRequired)
                 {
                     Invoke(new MethodInvoker(EndUpdate));
                 }
                 else
                 {
                     EndUpdate();
                 }
             }
         }

         #endregion

         #region ProcessChanges

         /// <summary>
         /// Except for deletions, a "HideInJobTree" flag wins over the change action: true removes
         /// the node, false inserts it, even when the token reports CHANGED. Nodes whose children need re-sorting
         /// are gathered and sorted once at the end of the batch.
         /// </summary>
         private void ProcessChanges(PrimitiveChangeBuffer changedEntities)
         {
             // Nodes whose children need reordering; each node is added once and they are all
             // sorted after the whole buffer has been applied.
             List<JobTreeNode> nodesToSort = new List<JobTreeNode>();

             foreach(IEntityChangeTokenUI update in changedEntities)
             {
                 // A change that needs a redraw starts batched drawing, unless a batch is already
                 // open.
                 if (update.RequiresRedraw)
                     BeginJobTreeUpdate();

                 var primitive = update.PrimitiveBuffer;

                 if (primitive.PrimitiveInfo.Contains("HideInJobTree") && update.ActionChanged != EntityAction.Deleted)
                 {
                     if ((bool)primitive.PrimitiveInfo["HideInJobTree"])
                     {
                         RemoveNode(update, nodesToSort);
                     }
                     else
                     {
                         InsertNode(update, nodesToSort);
                     }
                 }
                 else if(update.ActionChanged == EntityAction.Changed)
                 {
                     ProcessChange(update, nodesToSort);
                 }
                 else if (update.ActionChanged == EntityAction.Added)
                 {
                     InsertNode(update, nodesToSort);
                 }
                 else if (update.ActionChanged == EntityAction.Deleted)
                 {
                     RemoveNode(update, nodesToSort);
                 }
             }

             // Top-level nodes are re-sorted after every batch, along with the nodes that were
             // collected.
             SortNodes(nodesToSort);
         }

         /// <summary>
         /// The node is taken out of the sort list before it is removed, so SortNodes does not
         /// reorder the children of a detached node.
         /// </summary>
         private void RemoveNode(IEntityChangeTokenUI update, List<JobTreeNode> nodesToSort)
         {
             JobTreeNode existingNode = GetNode(update);
             if (existingNode != null)
                 nodesToSort.Remove(existingNode);

             RemoveNodeFromParent(update);
         }

         /// <summary>
         /// Adds or moves the node for an entity. If a node for it already exists under the same
         /// parent, this becomes a plain change. Otherwise the old node is removed, a new one is
         /// built under the parent now found, its child groups are added, and the affected nodes
         /// are queued for sorting.
         /// </summary>
         private void InsertNode(IEntityChangeTokenUI update, List<JobTreeNode> nodesToSort)
         {
             Guid rootNodeID;
             JobTreeNode parentNode;

             JobTreeNode existingNode = GetNode(update);

             GetNodeDetails(update.PrimitiveBuffer, update.ParentID, out parentNode, out rootNodeID );

             // determine if parents are the same
             bool sameParent = false;
             if (existingNode != null)
             {
                 // An existing node whose new parent cannot be found in the table is treated as
                 // unmoved, so it is updated in place.
                 if (parentNode == null)
                 {
                     sameParent = true;
                 }
                 else
                 {
                     // This compares with the parent ID from the job, not the "JobTreeParentID"
                     // override, and the existing node's parent is found by skipping group
                     // headings.
                     if (GetExistingNodeParentID(existingNode) == update.ParentID)
                         sameParent = true;
                 }
             }

             if (sameParent)
             {
                 ProcessChange(update, nodesToSort);
             }
             else
             {
                 if (parentNode != null)
                     RemoveNodeFromParent(update);

                 // Without a root ID there is no table to register the node in, so nothing is
                 // inserted.
                 if (rootNodeID != Guid.Empty)
                 { 
                     JobTreeNode entityNode = InsertEntity(rootNodeID, update.PrimitiveBuffer, parentNode, nodesToSort);
                     if (entityNode != null)
                     {
                         // Child groups of the primitive are added recursively, so a newly
                         // inserted entity arrives with its subtree.
                         CreateChildNodes(update.PrimitiveBuffer, nodesToSort);

                         foreach (JobTreeNode node in GetNodesToSort(entityNode))
                             CollectionUtilities.AddUnique(nodesToSort, node);
                     }
                 }
             }
         }

         /// <summary>
         /// Returns the entity ID of the nearest ancestor that is not a group heading. For example,
         /// an entity under group "Walls" under entity P returns P's ID, because the group node's
         /// ID is Guid.Empty.
         /// </summary>
         private Guid GetExistingNodeParentID(JobTreeNode existingNode)
         {
             Guid parentID = existingNode.Parent != null ? ((existingNode.Parent as JobTreeNode).EntityID) : Guid.Empty;
             if (existingNode.Parent != null && parentID == Guid.Empty)
             {
                 parentID = GetExistingNodeParentID(existingNode.Parent as JobTreeNode);
             }
             return parentID;
         }

         /// <summary>
         /// Updates the existing node in place; an entity with no node in the tree is ignored.
         /// </summary>
         private void ProcessChange(IEntityChangeTokenUI update, List<JobTreeNode> nodesToSort)
         {
             JobTreeNode node = GetNode(update);
             
             if (node != null)
             {
                 UpdateChangedNode(node, update.PrimitiveBuffer);

                 foreach (JobTreeNode nodeToSort in GetNodesToSort(node))
                     CollectionUtilities.AddUnique(nodesToSort, nodeToSort);
             }
         }

         /// <summary>
         /// Yields the changed node if it sorts its own children, and its parent if the parent
         /// sorts its children, because a changed label or sort order can move the node among its
         /// siblings.
         /// </summary>
         private IEnumerable<JobTreeNode> GetNodesToSort(JobTreeNode modifiedNode)
         {
             if (modifiedNode.ChildNodeComparer != null)
                 yield return modifiedNode;

             var parentNode = modifiedNode.Parent as JobTreeNode;
             if (parentNode != null && parentNode.ChildNodeComparer != null)
                 yield return parentNode;
         }

         /// <summary>
         /// Top-level nodes use a comparer without a data comparer, so they are ordered by
         /// VisibilitySortOrder.
         /// </summary>
         private void SortNodes(IEnumerable<JobTreeNode> nodesToSort)
         {
             SortNodes(Nodes, new JobTreeNodeComparer(null));
             foreach (JobTreeNode nodeToSort in nodesToSort)
                 SortNodes(nodeToSort.Nodes, nodeToSort.ChildNodeComparer);
         }

         /// <summary>
         /// Reorders a collection in place. Only nodes out of position are moved, by removing and
         /// reinserting them. For example, [B, A] sorted to [A, B]: A is found at 1 and moved to 0,
         /// after which B is already at 1 and stays.
         /// </summary>
         private void SortNodes(TreeNodeCollection nodes, IComparer<JobTreeNode> comparer)
         {
             // Fewer than two nodes are already in order.
             if (nodes.Count < 2)
                 return;

             // List.Sort is not stable, so nodes that compare equal may swap places from one sort
             // to the next.
             List<JobTreeNode> orderedNodes = new List<JobTreeNode>(nodes.Cast<JobTreeNode>());
             orderedNodes.Sort(comparer);
             for (int orderedIndex = 0; orderedIndex < orderedNodes.Count; orderedIndex++)
             {
                 JobTreeNode orderedNode = orderedNodes[orderedIndex];
                 int nodesIndex = nodes.IndexOf(orderedNode);

                 if (nodesIndex < 0)
                 {
                     BeginJobTreeUpdate();
                     nodes.Insert(orderedIndex, orderedNode);
                 }
                 else if (nodesIndex != orderedIndex)
                 {
                     BeginJobTreeUpdate();
                     nodes.RemoveAt(nodesIndex);
                     nodes.Insert(orderedIndex, orderedNode);
                 }
             }
         }

         /// <summary>
         /// Brings a node in line with its changed primitive: it updates the label, the parent
         /// group heading, selection, icon, emphasis, sort order and child comparer.
         /// </summary>
         private void UpdateChangedNode(JobTreeNode node, GroupPrimitive primitive)
         {
             if (node != null)
             {
                 string groupPart;
                 string entityPart;
                 ParseLabel(primitive.Text, out groupPart, out entityPart);

                 // An empty entity label never replaces the node's text.
                 if (node.Text != entityPart && entityPart != string.Empty)
                 {
                     BeginJobTreeUpdate();
                     node.Text = entityPart;
                 }

                 // A non-empty group label renames the node's parent, which is the group heading
                 // InsertEntity put it under.
                 if (groupPart != string.Empty && node.Parent != null && node.Parent.Text != groupPart)
                 {
                     BeginJobTreeUpdate();
                     node.Parent.Text = groupPart;
                 }

                 // Selection follows the primitive: a selected primitive adds the node once to
                 // SelectedNodes, and an unselected one removes it.
                 if (primitive.Selected)
                 {
                     if (!SelectedNodes.Contains(node))
                     {
                         SelectedNodes.Add(node);
                         m_firstNode = node;
                     }
                 }
                 else if (SelectedNodes.Contains(node))
                     SelectedNodes.Remove(node);

                 // The node keeps the unresolved icon name, which RemoveNodeFromParent later uses
                 // to reset icons; the displayed image uses the resolved name.
                 string defaultIconImageName = primitive.IconImageName;
                 string resolvedIconImageName = imageTracker.ResolveImageName(primitive);
                 node.DefaultIconName = defaultIconImageName;

                 node.Emphasized = primitive.Emphasized;

                 node.VisibilitySortOrder = primitive.VisibilitySortOrder;

                 // An unknown resolved name (index -1) leaves the node's current icon in place.
                 int indexOfIcon = imageTracker.IndexOf(resolvedIconImageName);
                 if (indexOfIcon != -1)
                     node.SelectedImageIndex = node.ImageIndex = indexOfIcon;

                 // The child comparer is replaced or cleared on every change, matching the
                 // primitive's current comparer.
                 node.ChildNodeComparer = primitive.ChildNodeComparer == null ? null : new JobTreeNodeComparer(primitive.ChildNodeComparer);

             }
         }

         #endregion

         /// <summary>
         /// Finds the node an entity should be placed under and the root table it belongs to. With
         /// a parent, the first root table holding the parent wins. Without one, the entity is its
         /// own root and parentNode is null. If the parent is not found, parentNode stays null and
         /// rootNodeID holds the last root scanned, or Guid.Empty if the table has no roots.
         /// </summary>
         private void GetNodeDetails(GroupPrimitive gp, Guid parentIDInJob, out JobTreeNode parentNode, out Guid rootNodeID)
         {
             parentNode = null;
             rootNodeID = Guid.Empty;

             if (gp.EntityID != Guid.Empty)
             {
                 Guid parentID = GetParentID(gp, parentIDInJob);

                 if (parentID != Guid.Empty)
                 {
                     IDictionaryEnumerator enumerator = nodeTable.GetEnumerator();

                     if (enumerator != null)
                     {
                         while (enumerator.MoveNext())
                         {
                             if (enumerator.Value != null)
                             {
                                 NodeTable.RootTable rootEntityInfo = enumerator.Value as NodeTable.RootTable;

                                 if (rootEntityInfo != null)
                                 {
                                     rootNodeID = rootEntityInfo.rootNode.EntityID;

                                     parentNode = nodeTable[rootNodeID, parentID];

                                     if (parentNode != null)
                                     {
                                         break;
                                     }
                                 }
                             }
                         }
                     }
                 }
                 else
                 {
                     rootNodeID = gp.EntityID;
                     parentNode = null;
                 }
             }

         }

         /// <summary>
         /// Creates the node for a primitive, or finds it if it already exists. A label of the form
         /// "Group|Entity" puts the node under a group heading with that text, which is created
         /// beneath the parent, or at the top level, when missing. Entity nodes under a parent are
         /// matched by entity ID and appended; root entities go to the top level. Each new entity
         /// node is registered in nodeTable.
         /// </summary>
         public JobTreeNode InsertEntity(Guid rootNodeID, GroupPrimitive primitive, JobTreeNode parentNode, List<JobTreeNode> nodesToSort)
         {
             JobTreeNode entityNode = null;
             if (primitive != null)
             {
                 string groupPart;
                 string entityPart;

                 string defaultIconImageName = primitive.IconImageName;
                 string resolvedIconImageName = imageTracker.ResolveImageName(primitive);
                 bool isRootNode = parentNode == null;

                 ParseLabel(primitive.Text, out groupPart, out entityPart);

                 // A group heading is matched only by its text among the children of the target
                 // location.
                 if (groupPart != string.Empty)
                 {
                     TreeNodeCollection nodesToSearch = isRootNode ? Nodes : parentNode.Nodes;

                     JobTreeNode groupNode = null;

                     foreach (JobTreeNode potentialGroupNode in nodesToSearch)
                     {
                         if (potentialGroupNode.Text == groupPart)
                         {
                             groupNode = potentialGroupNode;
                             break;
                         }
                     }

                     if (groupNode == null)
                     {
                         // The group heading shows the primitive's unresolved icon name, so that
                         // image is registered first when missing.
                         if (imageTracker.IndexOf(defaultIconImageName) == -1)
                             imageTracker.Add(defaultIconImageName, new string[] { defaultIconImageName });

                         // The group heading has an empty ID and is never checked; it is bold only
                         // at the top level, because the root flag is passed as the emphasized
                         // argument. The primitive's sort order is used as its insert index.
                         groupNode = AddNode(nodesToSearch, groupPart, Guid.Empty, false, isRootNode, defaultIconImageName, defaultIconImageName, primitive.VisibilitySortOrder);
                         groupNode.GroupLabel = groupPart;

                         if (isRootNode)
                             groupNode.OverideBackgroundColor = Color.Gainsboro;

                         // A primitive can ask for its group heading's children to be sorted by
                         // putting a comparer under the "JobTreeParentComparer" info key; the
                         // heading is then queued for sorting.
                         if (primitive.ContainsPrimitiveInfo && primitive.PrimitiveInfo.Contains("JobTreeParentComparer"))
                         {
                             groupNode.ChildNodeComparer = new JobTreeNodeComparer((IComparer<JobTreeNodeData>)primitive.PrimitiveInfo["JobTreeParentComparer"]);
                             CollectionUtilities.AddUnique(nodesToSort, groupNode);
                         }
                     }
                     // From here on the group heading is the parent the entity node is placed
                     // under.
                     parentNode = groupNode;
                 }

                 if (parentNode != null)
                 {
                     // A node already present under the parent with the same entity ID is reused
                     // rather than added twice.
                     foreach (JobTreeNode potentialNode in parentNode.Nodes)
                     {
                         if (potentialNode.EntityID == primitive.EntityID)
                         {
                             entityNode = potentialNode;
                             break;
                         }
                     }

                     if (entityNode == null)
                     {
                         // Entity nodes under a parent are always appended; their order is left to
                         // the sort pass.
                         entityNode = AddNode(parentNode.Nodes, entityPart, primitive.EntityID, primitive.Selected,
                                                            primitive.Emphasized, defaultIconImageName, resolvedIconImageName, -1);
                         entityNode.GroupLabel = groupPart;

                         nodeTable.Add(rootNodeID, primitive.EntityID, entityNode);
                     }
                 }
                 else
                 {
                     // Top-level entity nodes are inserted at the primitive's VisibilitySortOrder,
                     // or appended when it is -1.
                     if (primitive.VisibilityCategory == SwitchCategory.SWITCH || parentNode == null || primitive.IsLevelPrimitive)
                         entityNode = AddNode(Nodes, entityPart, primitive.EntityID, primitive.Selected, primitive.Emphasized,
                                                      defaultIconImageName, resolvedIconImageName, primitive.VisibilitySortOrder);
                     else
                     {
                         int insertLevel = -1;
                         for (int i = parentNode.Nodes.Count - 1; i >= 0; i--)
                         {
                             if (!(parentNode.Nodes[i] as JobTreeNode).DefaultIconName.Equals(defaultIconImageName))
                             {
                                 insertLevel = i + 1;
                                 break;
                             }
                         }

                         entityNode = AddNode(Nodes, entityPart, primitive.EntityID, primitive.Selected, primitive.Emphasized,
                                     defaultIconImageName, resolvedIconImageName, insertLevel);
                     }

                     entityNode.GroupLabel = entityPart;
                     // When the root ID equals the entity's own ID, NodeTable creates a RootTable
                     // with this node as rootNode.
                     nodeTable.Add(rootNodeID, primitive.EntityID, entityNode);

                     // Root-level entities are scrolled into view on the first fill when they are
                     // level primitives, and on later updates only when the "EnsureVisibleOnInput"
                     // info flag is true.
                     if ((firstUpdate && primitive.IsLevelPrimitive) ||
                         (!firstUpdate && primitive.PrimitiveInfo["EnsureVisibleOnInput"] != null && (bool)primitive.PrimitiveInfo["EnsureVisibleOnInput"]))
                     {
                         entityNode.EnsureVisible();
                     }

                     if (isRootNode)
                     {
                         entityNode.OverideBackgroundColor = Color.Gainsboro;
                     }

                 }

                 // A primitive-level child comparer takes precedence over the one set on a group
                 // heading above.
                 if (primitive.ChildNodeComparer != null)
                     entityNode.ChildNodeComparer = new JobTreeNodeComparer(primitive.ChildNodeComparer);

                 int indexOfIcon = imageTracker.IndexOf(resolvedIconImageName);
                 if (indexOfIcon != -1)
                     entityNode.SelectedImageIndex = entityNode.ImageIndex = indexOfIcon;

             }
             return entityNode;
         }

         /// <summary>
         /// Resolves the parent the same way inserts do, including the "JobTreeParentID" override,
         /// then removes the entity's node.
         /// </summary>
         private bool RemoveNodeFromParent(IEntityChangeTokenUI update)
         {
             Guid parentID = GetParentID(update.PrimitiveBuffer, update.ParentID);
             return RemoveNodeFromParent(update.PrimitiveBuffer, parentID);
         }

         /// <summary>
         /// Removes the node for an entity, drops it from the selection and from nodeTable, and
         /// returns whether a node was removed. A child node whose removal leaves an empty group
         /// heading also takes that heading away; a root node is removed only when the entity is
         /// itself the root.
         /// </summary>
         private bool RemoveNodeFromParent(GroupPrimitive groupPrimative, Guid parentID)
         {
            JobTreeNode node = null;
            if (groupPrimative.EntityID != Guid.Empty)
            {
               Guid rootNodeID;
               node = GetEntityNode(parentID, groupPrimative.EntityID, out rootNodeID);
               if (node != null)
               {
                  JobTreeNode parentNode = node.Parent as JobTreeNode;
                  if (SelectedNodes.Contains( node ))
                  {
                      SelectedNodes.Remove( node );
                  }
                  if (parentNode != null)
                  {
                     nodeTable.Remove(rootNodeID, groupPrimative.EntityID);
                     node.Remove();

                     // A parent with an empty ID is a group heading, and one with no children left
                     // would only show an empty label.
                     if (parentNode.Nodes.Count < 1 && parentNode != null && parentNode.EntityID == Guid.Empty)  //the parent in a group description node
                     {
                        parentNode.Remove();
                     }
                     else if (parentNode.DefaultIconName != null)
                     {
                         // The parent's icon goes back to its default image.
                         parentNode.SelectedImageIndex = parentNode.ImageIndex = imageTracker.IndexOf(parentNode.DefaultIconName);
                     }
                     return true;
                  }
                  else if (groupPrimative.EntityID == rootNodeID)
                  {
                     nodeTable.Remove(rootNodeID, groupPrimative.EntityID);
                     node.Remove();
                     return true;
                  }
               }
            }
            return false;
         }

         /// <summary>
         /// Adds nodes for a primitive's child groups depth first. Each child's parent is looked up
         /// by the parent primitive's entity ID (or its override), so the parent must be inserted
         /// first. Children flagged "HideInJobTree" are skipped together with their subtrees, and
         /// recursion stops wherever InsertEntity returns null.
         /// </summary>
         public void CreateChildNodes(GroupPrimitive parentGP, List<JobTreeNode> nodesToSort)
         {
             foreach (Primitive primative in parentGP.Primitives)
             {
                 GroupPrimitive child = primative as GroupPrimitive;
                 if (child != null)
                 {
                     if (!child.PrimitiveInfo.Contains("HideInJobTree") || ! (bool)child.PrimitiveInfo["HideInJobTree"])
                     {
                         JobTreeNode parentNode;
                         Guid rootNodeID;
                         GetNodeDetails(child, parentGP.EntityID, out parentNode, out rootNodeID);

                         // process this node
                         if (InsertEntity(rootNodeID, child, parentNode, nodesToSort) != null)
                             CreateChildNodes(child, nodesToSort);
                     }
                 }
             }
         }

         #region ToJobTreeNode

         /// <summary>
         /// Creates a JobTreeNode and places it in the given collection. BoldFont is set first so
         /// that the Emphasized setter uses this tree's bold font. The selected flag becomes the
         /// node's check state, and a sort order other than -1 is used as the insert index.
         /// </summary>
         public JobTreeNode AddNode(TreeNodeCollection location, string label, Guid entityID, bool selected, bool emphasized, string baseImageName, string imageName, int visibilitySortOrder)
         {
             JobTreeNode.BoldFont = EmphasizedFont;

             JobTreeNode node = new JobTreeNode(label, entityID);
             node.Emphasized = emphasized;

             node.ImageIndex = imageTracker.IndexOf(imageName);
             node.SelectedImageIndex = node.ImageIndex;
             node.DefaultIconName = baseImageName;
             
             node.Checked = selected;

             node.VisibilitySortOrder = visibilitySortOrder;
             if (visibilitySortOrder != -1)
             {
                 location.Insert(visibilitySortOrder, node);
             }
             else
             {
                 location.Add(node);
             }

             return node;
         }

         /// <summary>
         /// Splits a label at the first "|": "Walls|North" gives group "Walls" and entity "North",
         /// "A|B|C" gives "A" and "B|C", and "North" gives an empty group and "North". A null label
         /// throws.
         /// </summary>
         internal static void ParseLabel(string unparsedLabel, out string groupLabel, out string entityLabel)
         {
             int indexOfDelimiter = unparsedLabel.IndexOf("|");

             if (indexOfDelimiter != -1)
             {
                 groupLabel = unparsedLabel.Substring(0, indexOfDelimiter);
                 entityLabel = unparsedLabel.Substring(indexOfDelimiter + 1, unparsedLabel.Length - indexOfDelimiter - 1);
             }
             else
             {
                 groupLabel = "";
                 entityLabel = unparsedLabel;
             }
         }

         #endregion

         /// <summary>
         /// Gives every top-level node the Gainsboro background that marks top-level rows.
         /// </summary>
         private void UpdateCategoryBackgrounds()
         {
            foreach (JobTreeNode node in Nodes)
            {
                node.OverideBackgroundColor = Color.Gainsboro;
            }
         }

         /// <summary>
         /// Restores each node's background to its own override color and its text to the tree's
         /// fore color, recursing through all children.
         /// </summary>
         protected override void RemovePaintFromALLNodes(TreeNodeCollection nodes)
         {
            foreach (JobTreeNode node in nodes)
            {
               if (node != null)
               {
                  node.BackColor = node.OverideBackgroundColor;
                  node.ForeColor = ForeColor;
                  RemovePaintFromALLNodes(node.Nodes);
               }
            }
         }

         #region NodeTable

         /// <summary>
         /// Two-level lookup from entity ID to node. The outer keys are root entity IDs, and each
         /// RootTable value holds the root's node in rootNode and its descendants' nodes keyed by
         /// entity ID. For example, Add(R, R, nodeR) then Add(R, C, nodeC) gives this[R, R] = nodeR
         /// and this[R, C] = nodeC.
         /// </summary>
         internal class NodeTable : Hashtable
         {
            internal NodeTable()
            {
            }

            /// <summary>
            /// An empty root ID stores nothing. A key different from the root goes into that root's
            /// table, which is created if needed. A key equal to the root creates the table with
            /// the node as rootNode, or stores the node in the existing table under its own key.
            /// The key is cast to Guid, so any other key type throws.
            /// </summary>
            internal void Add(Guid rootNodeID, object key, object value)
            {
                if (!rootNodeID.Equals(Guid.Empty) && !rootNodeID.Equals((Guid)key))
                {
                    //the key is not a root node, so do you table thing, one for level 0, lots for what every level 
                    //the nodes do not store the level, so this will speed up searching
                    if (ContainsKey(rootNodeID))
                    {
                        (this[rootNodeID] as RootTable)[key] = value;
                    }
                    else
                    {
                        RootTable rootTable = new RootTable();
                        rootTable.Add(key, value);
                        base.Add(rootNodeID, rootTable);
                    }
                }
                else if (!rootNodeID.Equals(Guid.Empty))    //assuming if not empty, is like rootNodeID right now
                {
                    if (!ContainsKey(key))
                    {
                        RootTable rootTable = new RootTable();
                        rootTable.rootNode = value as JobTreeNode;
                        this[key] = rootTable;
                    }
                    else
                    {
                        (this[key] as RootTable)[key] = value;
                    }
                }

            }

            /// <summary>
            /// A key different from the root is removed from that root's table only. A key equal to
            /// the root removes the whole root entry along with every descendant entry, and an
            /// empty root ID does nothing.
            /// </summary>
            internal void Remove(Guid rootNodeID, object key)
            {
                if (rootNodeID != Guid.Empty && rootNodeID != (Guid)key)
                {
                    RootTable rootTable = this[rootNodeID] as RootTable;
                    if (rootTable != null && rootTable.ContainsKey(key))
                    {
                        rootTable.Remove(key);
                    }
                }
                else if (rootNodeID != Guid.Empty)   //if rootNodeID not empty, it is like rootNodeId of this entity, right now.
                {
                    base.Remove(key);
                }
            }

            /// <summary>
            /// Returns null for an empty root ID or a missing entry. When the two IDs differ, the
            /// entity is looked up in the root's table; when they are equal, the table's rootNode
            /// is returned.
            /// </summary>
            internal JobTreeNode this[Guid rootNodeID, Guid entityID] 
            {
                get
                {
                    JobTreeNode node = null;
                    if (rootNodeID != Guid.Empty && rootNodeID != entityID)
                    {
                        //using the root node id make a specific search
                        RootTable rootTable = this[rootNodeID] as RootTable;
                        if (rootTable != null && rootTable.ContainsKey(entityID))
                        {
                            node = rootTable[entityID] as JobTreeNode;
                        }
                    }
                    else if (rootNodeID != Guid.Empty)
                    {
                        //get the root node
                        RootTable rootTable = this[entityID] as RootTable;
                        if (rootTable != null)
                        {
                            node = rootTable.rootNode;
                        }
                    }
                    return node;
                }
                set
                {
                    Add(rootNodeID, entityID, value);
                }
            }

            /// <summary>
            /// One root's entries, keyed by descendant entity ID, plus the root's own node.
            /// </summary>
            internal class RootTable : Hashtable
            {
                internal JobTreeNode rootNode;

                public RootTable()
                    : base()
                {
                }
            }

         }

         #endregion

         #region Data Members

          /// <summary>
          /// Guards BeginJobTreeUpdate and EndJobTreeUpdate so that only one batch is open at a
          /// time.
          /// </summary>
          [NonSerialized]
          bool performingUpdate = false;

          /// <summary>
          /// The owning view; its jobTrees, handlers and main frame are used by this control.
          /// </summary>
          JobTreeView parentView;

          /// <summary>
          /// Created on first use by EmphasizedFont.
          /// </summary>
          Font emphasizedFont = null;

          private const string infoString = "LevelSortNum";

          private const string jobNodeImageText = "general.jobFile.ico";

          /// <summary>
          /// Maps icon names to indices in the control's ImageList.
          /// </summary>
          internal ImageListTracker imageTracker;

          const string exclaIconName = "general.exclamation.ico";

          const int WM_ERASEBKGND = 0x0014;

          /// <summary>
          /// True until a batch has filled the tree; it also controls which root entities are
          /// scrolled into view.
          /// </summary>
          internal bool firstUpdate = true;

          /// <summary>
          /// Replaced rather than cleared by Clear, so saved job snapshots keep their own tables.
          /// </summary>
          internal NodeTable nodeTable = new NodeTable();

          /// <summary>
          /// The entity that was last hovered; a change in this value triggers the hover redraw and
          /// popup.
          /// </summary>
          Guid previousHoverEntityID = Guid.Empty;

         #endregion

         #region Constructor

         /// <summary>
         /// The image tracker is created before AddImages, because AddImages binds the tracker's
         /// images to the control.
         /// </summary>
         public JobTree(JobTreeView parent)
         {
             imageTracker = ImageListTracker.Create();
             ImageIndex = -1;
             Text = "Opened Jobs";
             TabIndex = 0;
             parentView = parent;
            AddImages();
            Dock = DockStyle.Fill;
         }

         /// <summary>
         /// Binds the tracker's images to the control and registers the two fixed icons it uses.
         /// </summary>
         private void AddImages()
         {
             ImageList = imageTracker.ImagesCollection;

             imageTracker.Add(exclaIconName, new string[] { exclaIconName });
             imageTracker.Add(jobNodeImageText, new string[] { jobNodeImageText });
         }

         /// <summary>
         /// Built from the control's font the first time it is needed and kept from then on, so a
         /// later Font change does not update it.
         /// </summary>
         private Font EmphasizedFont
         {
            get 
            {
               if (emphasizedFont == null)
               {
                  emphasizedFont = new Font(Font, FontStyle.Bold);
               }
               return emphasizedFont;
            }
         }

         #endregion
      }
      #endregion
      #endregion

      #region Constructor
      #region JobTreeView
      /// <summary>
      /// Creates the tree, fills the view with it, and marks the view initialized only after the
      /// control has been added.
      /// </summary>
      public JobTreeView( MainFrame parent)
         : base(parent, ViewType.PANORAMA_TREE, -1, true)
      {
          mainFrm = parent;
         jobTree = new JobTree(this);
         Text = "Job Tree";
         Name = "JobTreeView";

         jobTree.ItemHeight = 20;
         jobTree.FullRowSelect = true;

         this.Controls.Add( jobTree );
         Initialized = true;
      }
      #endregion

      #endregion

      /// <summary>
      /// Disposes the tree and sets it to null; later calls in this view check for null.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
            if (jobTree != null)
            {
               jobTree.Dispose();
               jobTree = null;
            }
         }
         base.Dispose(disposing);
      }

      protected override void DisplayTitlebar()
      {
          Text = "Job Tree";
      }

      #region Set Job For New Job To Display

      /// <summary>
      /// Returns true only when the job actually changed. A null factory clears everything, and the
      /// same job does nothing. Otherwise the old router is unsubscribed, the tree swaps to the new
      /// job's saved or empty state, and a new router is created and subscribed.
      /// </summary>
      public override bool SetJob(IViewRouterFactory factory, JobComparisonData newJobData)
      {
         bool bSet = false;

         if (factory == null)
         {
            jobTree.JobData = JobComparisonData.Empty;
            OnClear();
         }
         else if (newJobData != jobTree.JobData)
         {
            if (viewRouter != null)
            {
                viewRouter.Unsubscribe(this);
                viewRouter = null;

                // External controls are told there is no router while the old job is detached.
                if (MainFrm != null)
                    MainFrm.UpdateExternalControls(null);
            }

            jobTree.SetJob(newJobData);
            viewRouter = factory.NewViewRouter();
            SubscribeToViewRouter(viewRouter);

            // Set after the swap so the tree holds exactly the data passed in, not the copy stored
            // in a snapshot.
            jobTree.JobData = newJobData;

            bSet = true;
         }

         return (bSet);
      }
      /// <summary>
      /// A rename keeps the live nodes and only moves the saved snapshot to the new job data.
      /// </summary>
      public override void OnJobNameChanged(JobComparisonData newJobData)
      {
         jobTree.SetJob(newJobData, true);
      }
      #endregion

      /// <summary>
      /// Forgets the closed job's saved tree; if it is the job on screen, the live tree and the
      /// main frame's job controls are cleared too.
      /// </summary>
      public override void OnJobClosed(JobComparisonData closedJobData)
      {
         // trap job close messages
         base.OnJobClosed(closedJobData);
       
         if( jobTree != null)
         {
            if (jobTrees.ContainsKey(closedJobData))
            {
                jobTrees.Remove(closedJobData);
            }

            // if this view has this entity in our MDI window
            if (closedJobData == jobTree.JobData)
            {
               jobTree.Clear();
               mainFrm.ClearAllJobControls();
            }
         }
      }

      internal void CopyVisibilityFromDrawingView(IViewRouter dvViewRouter)
      {
          if (ViewRouter != null)
              ViewRouter.CopyVisibilityFrom(dvViewRouter);
      }

      #region Public Overrides For Events relating to incoming Data and Views

      /// <summary>
      /// Drops every saved job tree, the live nodes and the selection, and detaches from the
      /// router.
      /// </summary>
      public override void OnClear()
      {
         if (jobTrees != null)
            jobTrees.Clear();

         if (jobTree != null)
            jobTree.Clear();
         
         if (selectionList != null)
            selectionList.Clear();

         if (viewRouter != null)
         {
            viewRouter.Unsubscribe(this);
            viewRouter = null; 
         }
      }
      #endregion
      #region Selection List

      /// <summary>
      /// Removes the IDs of all descendants of the given node, at every depth, from selectionList;
      /// the node's own ID is left in place.
      /// </summary>
      private void ClearSelectionList(JobTreeNode rootNode)
      {
         foreach (JobTreeNode tNode in rootNode.Nodes)
         {
            ClearSelectionList(tNode);
            if (selectionList.Contains(tNode.EntityID))
            {
               selectionList.Remove(tNode.EntityID);
            }
         }
      }

      /// <summary>
      /// Rebuilds selectionList from the tree's SelectedNodes; group headings (empty IDs) and
      /// repeated IDs are left out.
      /// </summary>
      private void UpdateSelectionList()
      {
         //update the selection list with all of the selected nodes
         selectionList.Clear();
         Guid emptyGuid = Guid.Empty;
         foreach (JobTreeNode selNode in jobTree.SelectedNodes)
         {
            if (selNode.EntityID != emptyGuid && !selectionList.Contains(selNode.EntityID))
            {
               selectionList.Add(selNode.EntityID);
            }
         }
      }
      #endregion
      #region Mouse handling

      /// <summary>
      /// Reads the current Shift, Ctrl and Alt state; clicks on an empty tree are ignored.
      /// </summary>
      private void MouseDownHandler(MouseEventArgs e)
      {
         if (jobTree.Nodes.Count > 0)
         {
            bool bShift = (ModifierKeys & Keys.Shift) != 0;
            bool bControl = (ModifierKeys & Keys.Control) != 0;
            bool bAlt = (ModifierKeys & Keys.Alt) != 0;
            MouseDownHandler(e, bShift, bControl, bAlt);
         }
      }
      /// <summary>
      /// Turns a mouse-down into selection input. A left click selects only the clicked entity,
      /// Shift adds the tree's current selection, Ctrl sends only the clicked entity without
      /// clearing others, and a right click on a selected entity keeps the selection. A
      /// double-click sends the tree's selection list instead. A click on empty space clears the
      /// selection.
      /// </summary>
      private void MouseDownHandler(MouseEventArgs e, bool bShift, bool bControl, bool bAlt)
      {
         try
         {
            if (jobTree != null && jobTree.Nodes.Count > 0)
            {
                JobTreeNode node = (JobTreeNode)jobTree.GetNodeAt(e.X, e.Y);
               bool bHitNode = false;
               bool bOnImage = false;
               Rectangle rect = Rectangle.Empty;
               // 16 is used for the icon width when the control has no ImageList.
               int nIconWidth = 16;
               if (node != null)
               {
                  rect = node.Bounds;
                  if (jobTree.ImageList != null)
                  {
                     nIconWidth = jobTree.ImageList.ImageSize.Width;
                  }
                  bHitNode = true;
               }

               // When another view is active, clicking an entity node first clears the selection
               // in that view, then activates this view's router. Any exception here ends the
               // click.
               if (MainFrm.ActiveView != this)
               {
                  try
                  {
                     if (bHitNode)
                     {
                         if (node != null && node.EntityID != Guid.Empty)
                         {
                             UserInput input = new UserInput();
                             input.ViewType = MainFrm.ActiveView.ViewType;
                             input.EventDetails = UserInput.InputEvent.DESELECT_ALL;
                             MainFrm.ActiveView.InputEvent(input); // Deselect all in the drawing editor
                         }
                     }
                     if (ViewRouter != null)
                        ViewRouter.Activate();
                  }
                  catch (System.Exception) 
                  {
                     return;
                  }
               }

               // From here until the matching call below, ViewType reports this view's own type
               // for the input being built.
               ForceJobTreeViewType(true);

               mouseInfo = MainFrm.CompleteMouseDetails(e, bShift, bControl, bAlt);
               // A right press, as the tree's menu reads it (OnMouseButtonComplete).
               mouseInfo.RightButtonDown = e.Button == MouseButtons.Right;
               // Select is the default; a right click removes it below.
               mouseInfo.Details |= UserInput.InputDetails.Select;
               mouseInfo.SelectedEntityIDs = new List<Guid>();
               mouseInfo.ViewType = ViewType;

               doubleClick = false;
               if (node != null)
               {
                  if (bHitNode)
                  {
                     // A right click on an entity that is already selected leaves the selection
                     // alone, so the context menu applies to all selected entities.
                     if (e.Button == MouseButtons.Right && selectionList.Contains(node.EntityID))
                     {
                        //don't deselect the current selections...
                     }
                     else
                     {
                        if (node != lastClickedNode)
                        {
                           lastClickedNode = node;
                           jobTree.SelectNode(lastClickedNode);    //select the node
                        }
                     }
                     if (lastClickedNode != null)
                     {
                        // If the remembered node has been removed from the tree, the node under
                        // the cursor replaces it.
                        if (lastClickedNode.TreeView == null)
                        {
                           lastClickedNode = node;
                        }
                        // A group heading adds Guid.Empty here; MouseButton removes it before
                        // routing.
                        mouseInfo.SelectedEntityIDs.Add(lastClickedNode.EntityID);
                     }

                     // A right press only reports the click and does not change the selection;
                     // OnMouseButtonComplete then decides whether to show the menu.
                     if (e.Button == MouseButtons.Right)
                     {
                        mouseInfo.Details &= (~UserInput.InputDetails.Select);
                     }
                     else if (!bControl)
                     {
                        if (!bShift)
                        {
                           // A plain double-click sends the current selection list, asks for the
                           // first entity only, and sets the flag that stops the tree from
                           // expanding or collapsing.
                           if (e.Clicks > 1)
                           {
                              doubleClick = true;
                              mouseInfo.Details |= UserInput.InputDetails.DoubleClick;
                              mouseInfo.SelectedEntityIDs = selectionList; // Use the selection list in the JobTreeView for Double-click
                              mouseInfo.UseFirstEntityOnly = true;
                              mouseInfo.ViewType = ViewType;
                           }
                           else
                              mouseInfo.EventDetails = UserInput.InputEvent.DESELECT_ALL;
                        }
                        else
                        {
                            // Shift-click sends the clicked entity plus every selected node's ID,
                            // each once, and clears the rest.
                            foreach (JobTreeNode selectedNode in jobTree.SelectedNodes)
                            {
                                if (!mouseInfo.SelectedEntityIDs.Contains(selectedNode.EntityID))
                                    mouseInfo.SelectedEntityIDs.Add(selectedNode.EntityID);
                            }

                            mouseInfo.EventDetails = UserInput.InputEvent.DESELECT_ALL;
                        }
                     }

                     // Routing happens only when an ID was collected; a Ctrl or plain click on an
                     // entity always adds one.
                     if (mouseInfo.SelectedEntityIDs.Count > 0)
                     {
                        MouseButton(mouseInfo);
                     }

                  }
                  else
                  {
                     rect = node.Bounds;
                     rect.X = rect.X - nIconWidth - plusMinusWidth;
                     bOnImage = rect.Contains(e.X, e.Y);
                  }
               }

               // A click on empty space clears the tree's selection and routes the input with an
               // empty ID list.
               if (!bHitNode && !bOnImage)
               {
                  jobTree.SelectedNodes.Clear();
                  MouseButton(mouseInfo);
               }

               ForceJobTreeViewType(false);

               // The list is rebuilt after routing, so the next double-click sends the selection
               // as it now stands.
               UpdateSelectionList();
            }
         }
         catch (System.Exception)
         {
         }
      }

      /// <summary>
      /// Selects the given entities as if the user had clicked once with the left button at the
      /// origin. It clears the old selection first and adds DoubleClick when asked.
      /// </summary>
      internal void SelectEntities(IEnumerable<Guid> entityIDs, bool dbClick)
      {
         mouseInfo = MainFrm.CompleteMouseDetails(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0), false, false, false);
         mouseInfo.Details |= Daldaren.Shared.UserInput.InputDetails.Select;
         if (dbClick)
            mouseInfo.Details |= Daldaren.Shared.UserInput.InputDetails.DoubleClick;
         mouseInfo.SelectedEntityIDs = new List<Guid>();

         // The view type is captured while forced to this view's own type, then forcing is turned
         // off again right away.
         ForceJobTreeViewType(true);
         mouseInfo.ViewType = ViewType;
         ForceJobTreeViewType(false);
         mouseInfo.EventDetails = Daldaren.Shared.UserInput.InputEvent.DESELECT_ALL;
         mouseInfo.SelectedEntityIDs.AddRange(entityIDs);

         if (mouseInfo.SelectedEntityIDs.Count > 0)
         {
            MouseButton(mouseInfo);
         }
      }

      /// <summary>
      /// Routes a non-mouse input through AppPortal. Only the first Guid.Empty is removed from the
      /// IDs. The forced view type stays on until OnInputEventComplete turns it off.
      /// </summary>
      public override bool InputEvent(Daldaren.Shared.UserInput info)
      {
          bool bInput = false;

          if (info != null && ViewRouter != null)
          {
              ForceJobTreeViewType(true);

              //remove empty guids from selection list
              if (info.SelectedEntityIDs != null && info.SelectedEntityIDs.Contains(Guid.Empty))
              {
                  info.SelectedEntityIDs.Remove(Guid.Empty);
              }

              AppPortal.ProcessInputEvent(ref info, ViewRouter);
              bInput = true;
          }

          return bInput;
      }

      /// <summary>
      /// Routes a mouse input with the router set to this view's type. Only the first Guid.Empty is
      /// removed, and the forced type stays on until OnMouseButtonComplete.
      /// </summary>
      public override bool MouseButton(Daldaren.Shared.UserInput info)
      {
          bool bInput = false;

          if (info != null && ViewRouter != null)
          {
              ForceJobTreeViewType(true);

              //remove empty guids from selection list
              if (info.SelectedEntityIDs != null && info.SelectedEntityIDs.Contains(Guid.Empty))
              {
                  info.SelectedEntityIDs.Remove(Guid.Empty);
              }

              ViewRouter.ViewType = ViewType;
              AppPortal.ProcessMouseButton(ref info, ViewRouter);
              bInput = true;
          }

          return bInput;
      }

      /// <summary>
      /// After a handled right press on a selected entity node, shows the view's commands as a
      /// popup menu at the press point. The forced view type is turned off in every case.
      /// </summary>
      public override void OnMouseButtonComplete(bool handled, ref UserInput info)
      {
         if (handled)
         {
            if (info.RightButtonDown)
            {
               Point mouseXYPoint = new Point((int)info.Point.X, (int)info.Point.Y);
               JobTreeNode node = (JobTreeNode)jobTree.GetNodeAt(mouseXYPoint);
               if (node != null)
               {
                  if (jobTree.SelectedNodes.Contains(node) && node.EntityID != Guid.Empty)
                  {
                     Daldaren.Shared.CommandArray commandArray = GetViewCommands(true);
                     MainFrm.CommandUI.CreatePopupMenuFromCommands(mouseXYPoint, this, commandArray);
                  }
               }
            }
         }
         ForceJobTreeViewType(false);
      }

      public override void OnInputEventComplete(bool handled, ref UserInput input)
      { ForceJobTreeViewType(false); }

      protected void BeforeExpandHandler(TreeViewCancelEventArgs e)
      {  // Cancel Expansion on Double-Click Event    
          if (doubleClick)
              e.Cancel = true;
      }

      protected void BeforeCollapseHandler(TreeViewCancelEventArgs e)
      { 
          if (doubleClick) // Cancel collapse on Double-Click event
              e.Cancel = true; 
      }

      public override void OnAppIdleUIUpdate()
      {
          base.OnAppIdleUIUpdate();
          OnAppIdleBufferUpdate();
      }

      /// <summary>
      /// Set while a buffer is being applied, so a nested idle call returns at once instead of
      /// applying changes again.
      /// </summary>
      private bool processingUpdate = false;

      /// <summary>
      /// Pulls the router's pending drawing changes and applies them to the tree, then rebuilds the
      /// selection list and refreshes external controls. An empty or missing buffer changes
      /// nothing, and the finally block resets the guard even if an update throws.
      /// </summary>
      public override void OnAppIdleBufferUpdate()
      {
          if (processingUpdate)
              return;

          try
          {
              if (!processingUpdate)
              {
                  if (jobTree != null)
                  {
                      processingUpdate = true;

                      ForceJobTreeViewType(true);

                      PrimitiveChangeBuffer buffer = null;
                      if (ViewRouter != null)
                          buffer = ViewRouter.GetDrawingBuffer();

                      if (buffer != null && buffer.Count > 0)
                      {
                          jobTree.UpdateNodes(buffer);
                          UpdateSelectionList();

                          if (MainFrm != null)
                              MainFrm.UpdateExternalControls(ViewRouter);
                      }

                      ForceJobTreeViewType(false);
                  }
              }
          }
          finally
          {
              processingUpdate = false;
          }
      }
        #endregion
      #region Public Overrides For Commands Allowed
      /// <summary>
      /// The tree is not rebuilt here; a buffer update is requested for the next idle time.
      /// </summary>
      public override void JobChanged()
      {
         MainFrm.RequestAppIdleBufferUpdate(this);
      }

      /// <summary>
      /// Wipes all nodes and lookup entries and sets firstUpdate, so the next buffer rebuilds the
      /// tree in a single batch.
      /// </summary>
      public override void InvalidateView()
      {
         jobTree.Nodes.Clear();
         jobTree.nodeTable.Clear();
         jobTree.firstUpdate = true;
         mainFrm.ClearAllJobControls();
      }

      #endregion

      #region ViewType Functions
      /// <summary>
      /// While not forced, reports the active view's type whenever another view is active;
      /// otherwise it reports this view's own type.
      /// </summary>
      public override ViewType ViewType
      {
         get
         {
            ViewType type = base.ViewType;
            if (useActiveMdiChildViewType)
            {
               BaseView activeView = mainFrm.ActiveView;
               if (activeView != null && activeView != this)
               {
                  type = activeView.ViewType;
               }
            }
            return type;
         }
      }

      /// <summary>
      /// Turns forcing on or off, then pushes the resulting type, and the active view's visibility
      /// mask, to this view's router.
      /// </summary>
      public void ForceJobTreeViewType(bool forced)
      {
         useActiveMdiChildViewType = !forced;
         if (ViewRouter != null)
         {
            ViewRouter.ViewType = ViewType;

            BaseView activeView = mainFrm.ActiveView;
            if (activeView != null)
            {
                ViewRouter.VisibiltyMask = activeView.ViewRouter.VisibiltyMask;
            }
         }
      }

      internal bool UseActiveMdiChildViewType
      {
         get { return useActiveMdiChildViewType; }
         set { useActiveMdiChildViewType = value; }
      }

      #endregion

      /// <summary>
      /// The router of whichever view is active, or null when no view is active.
      /// </summary>
      IViewRouter ISecondaryView.ActiveTabViewRouter
      {
         get
         {
            BaseView activeView = MainFrm.ActiveView;
            if (activeView != null)
               return activeView.ViewRouter;
            return null;
         }
      }

      /// <summary>
      /// Falls back to this view's ViewType when no active view supplies a router.
      /// </summary>
      ViewType ISecondaryView.ActiveTabViewType
      {
         get
         {
             IViewRouter viewRouter = ((ISecondaryView)this).ActiveTabViewRouter;
            if (viewRouter == null)
               return ViewType;
            return viewRouter.ViewType;
         }
      }

      /// <summary>
      /// Always the tree's own type, whatever ViewType reports while not forced.
      /// </summary>
      ViewType ISecondaryView.ActualViewType
      {
         get { return ViewType.PANORAMA_TREE; }
      }


   }
}
