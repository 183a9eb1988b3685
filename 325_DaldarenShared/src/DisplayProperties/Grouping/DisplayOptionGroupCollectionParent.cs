using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Interface;
using Daldaren.LocalizedStrings;
using Daldaren.Controls.UI.DragAndDropListView;
using Daldaren.IconsLibrary;
using Daldaren.Interfaces;
using Daldaren.Shared.DisplayProperties.Options;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Unity;
using System.Linq;
using System.Windows.Forms;
using static Daldaren.Shared.CommandStep.MessageSettings;
using LormeNix.BuilderProducts.Common;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class DisplayOptionGroupCollectionParent : DisplayPropertiesBase, ISupportDesignedDialog
    {
        object selected;
        [Browsable(false)]
        public object Selected
        {
            get => selected;
            set
            {
                selected = value;
                UpdateTrussListView();
            }
        }
        private TrussGroupingPropertiesContainer _trussGroupingPropertiesContainer;
        [Browsable(false)]
        public TrussGroupingPropertiesContainer TrussGroupingPropertiesContainer
        {
            get { return _trussGroupingPropertiesContainer;  }
            set { _trussGroupingPropertiesContainer = value;  }
        }

        private bool _dirty;
        [Browsable(false)]
        public bool Dirty
        {
            get => _dirty;
            set => _dirty = value;
        }
        private bool _hasOptions;
        public bool HasOptions
        {
            get => _hasOptions;
            set => _hasOptions = value;
        }

        public bool InLegacyGridMode => _trussGroupingPropertiesContainer.EnableOptionGrouping;
        
        string jobName;
        [Browsable(false)]
        public string JobName { get => jobName; set => jobName = value; }
        string jobPath;
        [Browsable(false)]
        public string JobPath { get =>jobPath; set => jobPath = value; }

        public DisplayOptionGroupCollectionParent() : this(new TrussGroupingPropertiesContainer())
        {
        }
        public DisplayOptionGroupCollectionParent(TrussGroupingPropertiesContainer settings)
        {
            retainSelectedOrder = settings.RetainSelectedOrder;
            selectOnlyUngrouped = settings.MoveTrussOnSelection;
            _trussGroupSortBy = settings.SortColumn;
            _sortOrder = settings.SortOrder;
            _trussGroupingPropertiesContainer = settings;
            AddActions();
            
        }
        [Browsable(false)]
        public string StatusBarText
        {
            get
            {
                if(Selected is IOptionGroupedObject o)
                {
                    return o.GetStatusBarText(GetStatusMode(), HasOptions) ;
                }
                if(Selected is OptionDetailListItem item && item.OptionType == OptionType.Combo)
                {
                    return Strings.Text(Strings.ID.optionGroupingComboMatch);
                }
                return HasOptions 
                    ? Strings.Text(Strings.ID.optionGroupingStatus7)
                    : Strings.Text(Strings.ID.optionGroupingStatus);
            }
        }

        int _trussGroupSortBy;
        [Browsable(false)]
        public int SortColumn { get => _trussGroupSortBy; set => _trussGroupSortBy = value; }

        SortTrussOrder _sortOrder;
        [Browsable(false)]
        public SortTrussOrder SortOrder { get => _sortOrder;  set => _sortOrder = value; }

        DisplayPropertiesList _trussListView;
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.optionGroupingTrussListView)]
        public DisplayPropertiesList DialogTrussListView
        {
            get
            {
                
                if (_trussListView == null)
                {
                    DisplayPropertiesList truss = new DisplayPropertiesList();
                    if (Selected is DisplayOptionTrussGroup group)
                    {
                        AddDisplayTrussListView(group, ref truss);
                    }
                    else if(Selected is DisplayOptionTrussGroupCollection collection)
                    {
                        foreach (DisplayOptionTrussGroup g in collection)
                        {
                            AddDisplayTrussListView(g, ref truss);
                        }
                    }
                    foreach (DisplayGroupedTrussProperties grouped in truss)
                    {
                        //make sure the quantity displays correctly.
                        grouped.ContainedProps.Quantity = grouped.CombinedEntities.Count + 1;
                    }
                    _trussListView = truss;
                }
                return _trussListView;
            }
            set
            {
                _trussListView = value;
                if (Selected is DisplayOptionTrussGroup group)
                {
                    group.Clear();
                    foreach (DisplayGroupedTrussProperties grouped in _trussListView)
                    {
                        group.Add(grouped);
                    }
                }
            }
        }
        public void UpdateTrussListView()
        {
            _trussListView = null;
        }
        private void AddDisplayTrussListView(DisplayOptionTrussGroup trussGroup, ref DisplayPropertiesList groupList)
        {
            //Only used for the truss list view, as it should be a flat tree.
            bool ShouldRetainOrder()
            {
                return Selected is DisplayOptionTrussGroupCollection == false && retainSelectedOrder;
            }
            foreach (DisplayGroupedTrussProperties grouped in trussGroup)
            {
                grouped.CombinedEntities.Clear();
                string label = grouped.ContainedProps.Name;
                if (ShouldRetainOrder() && groupList.Count > 0)
                {
                    if (groupList[groupList.Count - 1] is DisplayGroupedTrussProperties existing && existing.ContainedProps.Name == label)
                    {
                        existing.CombinedEntities.Add(grouped);
                        continue;
                    }
                }
                if (!ShouldRetainOrder())
                {
                    if (FindTruss(label, groupList) is DisplayGroupedTrussProperties existing)
                    {
                        existing.CombinedEntities.Add(grouped);
                        continue;
                    }
                }
                groupList.Add(grouped);
            }
        }
        [Browsable(false)]
        public DisplayGroupedTrussProperties[] SelectedTrusses
        {
            get
            {
                if (DialogTrussListView == null)
                {
                    return new DisplayGroupedTrussProperties[] { };
                }
                DisplayGroupedTrussProperties[] selTrusses = new DisplayGroupedTrussProperties[DialogTrussListView.SelectedItems.Length];
                for (int i = 0; i < DialogTrussListView.SelectedItems.Length; i++)
                {
                    selTrusses[i] = DialogTrussListView.SelectedItems[i] as DisplayGroupedTrussProperties;
                }
                return selTrusses;
            }
        }

        bool retainSelectedOrder;
        [RefreshProperties(RefreshProperties.All)]
        [LocDisplayName(Strings.ID.optionGroupingRetainSelectedOrder)]
        [LocDescription(Strings.ID.optionGroupingRetainSelectedOrderDesc)]
        public YesNo DisplayRetainSelectedOrder
        {
            get => new YesNo(retainSelectedOrder);
            set
            {
                retainSelectedOrder = value.Value;
                UpdateTrussListView();
            }
        }

        bool selectOnlyUngrouped;

        [LocDisplayName(Strings.ID.optionGroupingMoveTrussOnSelection)]
        [LocDescription(Strings.ID.optionGroupingMoveTrussOnSelectionDesc)]
        public YesNo SelectOnlyUngrouped
        {
            get => new YesNo(selectOnlyUngrouped);
            set
            {
                selectOnlyUngrouped = value.Value;
            }
        }
        bool removeMode;
        [LocDisplayName(Strings.ID.optionGroupingRemoveMode)]
        [LocDescription(Strings.ID.optionGroupingRemoveModeDesc)]
        public YesNo RemoveMode
        {
            get => new YesNo(removeMode);
            set
            {
                removeMode = value.Value;
            }
        }
        /// <summary>
        /// This object has no dynamic image. Override to prevent timer processes created in the base.
        /// </summary>
        public override bool HasDynamicImage => false;
        /// <summary>
        /// Helper to enable actions during selection. Back-end.
        /// </summary>
        public void EnableActions()
        {
            foreach (ObjectAction item in Actions)
            {
                switch ((DisplayOptionGroupCollectionParent.OptionGroupingAction)item.ActionID)
                {
                    case OptionGroupingAction.AddGroup:
                        item.Enabled = (Selected is DisplayOptionGroupCollection && !HasOptions) || (Selected is DisplayOptionTrussGroupCollection);
                        break;
                    case OptionGroupingAction.DeleteGroup:
                        item.Enabled = (Selected is DisplayOptionGroup && !HasOptions) || (Selected is DisplayOptionTrussGroup);
                        break;
                    case OptionGroupingAction.ClearGroup:
                        item.Enabled = Selected is DisplayOptionGroup || Selected is DisplayOptionTrussGroup 
                            || (Selected is DisplayOptionTrussGroupCollection && !HasOptions);
                        break;
                    case OptionGroupingAction.DuplicateOptionCombo:
                        item.Enabled = Selected is DisplayOptionGroup && !HasOptions;
                        break;
                    case OptionGroupingAction.OutputTMDL:
                        item.Enabled = InLegacyGridMode;
                        break;
                    case OptionGroupingAction.RemoveQuantity:
                        item.Enabled = Selected is DisplayOptionTrussGroup && SelectedTrusses.Length == 1 && SelectedTrusses.First() is DisplayGroupedTrussProperties prop
                            && prop.DisplayEditableQuantities && prop.CombinedAdditionalQuantity > 0;
                        break;
                    case OptionGroupingAction.AddQuantity:
                    case OptionGroupingAction.EditQuantity:
                        item.Enabled = Selected is DisplayOptionTrussGroup && SelectedTrusses.Length == 1 
                            && SelectedTrusses.First() is DisplayGroupedTrussProperties props && props.DisplayEditableQuantities;
                        break;
                    case OptionGroupingAction.RemoveTruss:
                        item.Enabled = SelectedTrusses.Length > 0;
                        break;
                    case OptionGroupingAction.Save:
                        item.Enabled = true;
                        break;
                    case OptionGroupingAction.ImportPCL:
                        item.Enabled = false;
                        break;
                    case OptionGroupingAction.CloneToOtherGroupType:
                    case OptionGroupingAction.Consolidate:
                        item.Enabled = Selected is DisplayOptionTrussGroupCollection;
                        break;
                    case OptionGroupingAction.AutoGroup:
                        item.Enabled = (Selected is DisplayOptionGroup || Selected is DisplayOptionTrussGroupCollection)
                            && HasOptions;
                        break;
                    case OptionGroupingAction.ActivateOption:
                        break;
                }
            }
        }
        /// <summary>
        /// Add actions to dialog box.
        /// </summary>
        /// To add a new action, add a ActionType to the enum class then supply an appropriate lambda as DisplayPropertyActionHandler.
        /// Any lambdas that will cause the dialog to be "dirty" must first pass their context to RouteDisplayPropertyAction().
        private void AddActions()
        {
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingAdd), ActionType.Grouping,
                new ObjectActionTriggeredEventHandler(AddGroup), true, 0));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingDelete), ActionType.Grouping,
                new ObjectActionTriggeredEventHandler(DeleteGroup), true, 1));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingClear), ActionType.Grouping,
                new ObjectActionTriggeredEventHandler(ClearContainedGroupData), true, 2));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingDuplicate), ActionType.Grouping,
                new ObjectActionTriggeredEventHandler(DuplicateOptionGroup), true, 3));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingRemoveTruss), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(RemoveTruss), true, 10));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingAddQuantity), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(AddQuantity), true, 4));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingRemoveQuantity), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(RemoveQuantity), true, 5));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingEditQuantity), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(EditQuantity), true, 6));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingCloneToOtherGroupType), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(CloneToOtherGroupType), true, 7));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingConsolidate), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(ConsolidateGroups), true, 8));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingAutoGroup), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(CreateGroupsAuto), true, 16));
            Actions.Add(new ObjectAction(Strings.Text(Strings.ID.optionGroupingActivateSingleTrussOption), ActionType.DrawingSet,
                new ObjectActionTriggeredEventHandler(ActivateOption), true, 17));
        }
        /// <summary>
        /// Activates a single option. Combo-match trusses only.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="container"></param>
        public static void ActivateOption(IDisplayProperties context, IDisplayProperties container)
        {
            if(context is DisplayOptionGroupCollectionParent parent && parent.Selected is OptionDetailListItem option)
            {
                option.ActivateOption = true;
            }
        }
        public static void CreateGroupsAuto(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if (parent.Selected is DisplayOptionGroup optionGroup)
                {
                    foreach (DisplayOptionTrussGroupCollection truss in optionGroup)
                    {
                        truss.CurrentGroupingCommand = TrussGroupingCommand.AutoGroup;
                    }
                }
                else
                {
                    if (parent.Selected is DisplayOptionTrussGroupCollection truss)
                    {
                        truss.CurrentGroupingCommand = TrussGroupingCommand.AutoGroup;
                    }
                }
            }
        }
        /// <summary>
        /// Routing function that will check context and call lambdas.
        /// All lambdas for a DisplayPropertyAction must include in their declaration:
        /// var parent = RouteDisplayPropertyAction(context);
        /// </summary>
        /// <param name="context">represents the display property the action was triggered on.</param>
        /// <param name="causesDirty">represents whether the current action causes the collection object to be considered dirty
        /// (e.g. if it performs an action instead of simply enabling/disabling other showing/hiding members).</param>
        /// <returns></returns>
        private static DisplayOptionGroupCollectionParent RouteDisplayPropertyAction(IDisplayProperties context, bool causesDirty = true)
        {
            if (context is DisplayOptionGroupCollectionParent parent)
            {
                parent.Dirty |= causesDirty;
                return parent;
            }
            return null;
        }
        /// <summary>
        /// adds a new Group Collection to the model architecture.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="container"></param>
        public static void AddGroup(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if (parent.Selected is DisplayOptionGroupCollection col)
                {
                    col.Add(new DisplayOptionGroup());
                }
                else if (parent.Selected is DisplayOptionTrussGroupCollection collection)
                {
                    collection.Add(new DisplayOptionTrussGroup());
                }
            }
        }
        public static void DeleteGroup(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if(parent.Selected is DisplayOptionGroup option)
                {
                    foreach (DisplayOptionGroupCollection collection in parent)
                    {
                        if(collection.Contains(option))
                        {
                            collection.RemoveOptionGroup(option);
                            return;
                        }
                    }
                }
                else if(parent.Selected is DisplayOptionTrussGroup trussGroup)
                {
                    foreach (IDisplayProperties displayOptionGroup in parent)
                    {
                        foreach (IDisplayProperties displayOptionGroupCollection in (DisplayOptionGroupCollection)displayOptionGroup)
                        {
                            foreach (DisplayOptionTrussGroupCollection collection in (DisplayOptionGroup)displayOptionGroupCollection)
                            {
                                if (collection.Contains(trussGroup))
                                {
                                    collection.RemoveOptionTrussGroup(trussGroup);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// clears the current option group if it is selected.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="container"></param>
        public static void ClearContainedGroupData(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if(parent.Selected is DisplayOptionGroup option)
                {
                    foreach (DisplayOptionTrussGroupCollection item in option)
                    {
                        item.Clear();
                    }
                }
                else if(parent.Selected is DisplayOptionTrussGroup group)
                {
                    group.Clear();
                }
                else if(parent.Selected is DisplayOptionTrussGroupCollection collection)
                {
                    collection.Clear();
                }
                parent.UpdateTrussListView();
            }
        }
        public static void DuplicateOptionGroup(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if(parent.Selected is DisplayOptionGroup option)
                {
                    foreach (DisplayOptionGroupCollection collection in parent)
                    {
                        if (collection.Contains(option))
                        {
                            int integer = 1;
                            string format = option.Name + " ({0})";
                            while (!parent.ChildNameIsUnique(collection, String.Format(format, integer)))
                            {
                                integer++;
                            }
                            DisplayOptionGroup newOption = new DisplayOptionGroup(String.Format(format, integer), parent);
                            int index = collection.IndexOf(option) + 1;
                            collection.InputOptionGroup(newOption, index);
                            return;
                        }
                    }
                }
            }
        }
        public static void RemoveTruss(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                foreach (DisplayGroupedTrussProperties grouped in parent.SelectedTrusses)
                {
                    if (parent.Selected is IDisplayProperties selectedProp)
                    {
                        foreach (DisplayGroupedTrussProperties comboMatchTruss in grouped.CombinedEntities)
                        {
                            DeleteTrussFromGroup(selectedProp, comboMatchTruss, parent);
                        }
                        DeleteTrussFromGroup(selectedProp, grouped, parent);
                    }
                }
            }
        }
        public static void RemoveQuantity(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if (parent.SelectedTrusses.First() is DisplayGroupedTrussProperties selectedProps)
                {
                    DisplayOptionTrussGroup.CombineAdditionalQuantity(selectedProps);
                    selectedProps.ContainedProps.AdditionalQuantity--;
                }
            }
        }
        public static void AddQuantity(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                if (parent.SelectedTrusses.First() is DisplayGroupedTrussProperties selectedProps)
                {
                    DisplayOptionTrussGroup.CombineAdditionalQuantity(selectedProps);
                    selectedProps.ContainedProps.AdditionalQuantity++;
                }
            }
        }
        public static void EditQuantity(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent)
            {
                ModifyQuantityDialog dialog = new ModifyQuantityDialog(parent);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    if (parent.SelectedTrusses.First() is DisplayGroupedTrussProperties selectedProps)
                    {
                        DisplayOptionTrussGroup.CombineAdditionalQuantity(selectedProps);
                        selectedProps.ContainedProps.AdditionalQuantity = Math.Abs((int)dialog.modifyQuantity.Value);
                    }

                }
            }
        }
        public static void ConsolidateGroups(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent &&
               parent.Selected is DisplayOptionTrussGroupCollection groupCollection)
            {
                List<DisplayGroupedTrussProperties> allTrusses = new List<DisplayGroupedTrussProperties>();
                foreach (DisplayOptionTrussGroup group in groupCollection)
                {
                    foreach (DisplayGroupedTrussProperties grouped in group)
                    {
                        DisplayGroupedTrussProperties newTruss = new DisplayGroupedTrussProperties((grouped.ContainedProps.CreateCopy()) as GroupedTrussProperties, grouped);
                        allTrusses.Add(newTruss);
                    }
                }
                groupCollection.Clear();
                groupCollection.PropertyState = DisplayPropertiesState.Modified;
                DisplayOptionTrussGroup newGroup = new DisplayOptionTrussGroup();
                groupCollection.Add(newGroup);
                foreach (var entity in allTrusses)
                {
                    newGroup.Add(entity);
                }
            }
        }
        public static void CloneToOtherGroupType(IDisplayProperties context, IDisplayProperties container)
        {
            if (RouteDisplayPropertyAction(context) is DisplayOptionGroupCollectionParent parent &&
                 parent.Selected is DisplayOptionTrussGroupCollection groupCollection)
            {
                var selectedGroupType = groupCollection.GroupType;
                var targetGroupType = Enum.GetValues(typeof(SystemTrussGroupingType))
                    .Cast<SystemTrussGroupingType>()
                    .First(x => x != selectedGroupType);
                DisplayOptionTrussGroupCollection targetGroup = null;
                foreach (IDisplayProperties optionGroupCollection in parent)
                {
                    foreach (DisplayOptionGroup group in (DisplayOptionGroupCollection)optionGroupCollection)
                    {
                        if (group.Contains(groupCollection))
                        {
                            targetGroup = group.OfType<DisplayOptionTrussGroupCollection>().First((g => g.GroupType == targetGroupType));
                            break;
                        }
                    }
                }
                if (DisplayPropertiesBaseMessaging.ShowMessage
                    (WarningProperties.PriorityLevel.High, 
                    Strings.Text(Strings.ID.optionGroupingClone),
                    String.Format(Strings.Text(Strings.ID.optionGroupingCloneToOtherGroupType), targetGroupType.ToString()),
                    MessageButtons.ShowOKCancel,
                    Strings.Text(Strings.ID.optionGroupingCloneToOtherGroupType))
                    == MessageButtons.OK)
                {
                    targetGroup.Clear();
                    targetGroup.PropertyState = DisplayPropertiesState.Modified;
                    foreach (DisplayOptionTrussGroup group in groupCollection)
                    {
                        targetGroup.Add(group.Clone() as DisplayOptionTrussGroup);
                    }
                }
            }
        }
        /// <summary>
        /// Moves truss from one tree to another.
        /// </summary>
        /// <param name="draggedObj">object that was dragged off the tree.</param>
        /// <param name="targetNode">location that the object was dropped on.</param>
        public void TreeView_DragDrop(object draggedObj, TreeNode targetNode)
        {

            if (draggedObj is DragItemData list)
            {
                TreeView_DragDropTruss(list, targetNode);
            }
            else if (draggedObj is TreeNode node)
            {
                if (targetNode.Tag is DisplayOptionTrussGroup &&
                    node.Tag is DisplayOptionTrussGroup &&
                    targetNode.Parent == node.Parent)
                {
                    TreeView_DragDropOptionTrussGroup(node, targetNode);
                }
                else if (targetNode.Tag is DisplayOptionGroup &&
                    node.Tag is DisplayOptionGroup &&
                    targetNode.Parent == node.Parent)
                {
                    TreeView_DragDropOptionGroup(node, targetNode);
                }
            }
        }
        private void TreeView_DragDropTruss(DragItemData dragItemData, TreeNode targetNode)
        {
            object source = Selected;
            foreach (DisplayGroupedTrussProperties truss in GetAllTrussesWithLabel(dragItemData))
            {
                //remove from location
                if (source is IDisplayProperties selectedProp)
                {
                    if (selectedProp is DisplayOptionTrussGroup || selectedProp is DisplayOptionTrussGroupCollection)
                    {
                        DeleteTrussFromGroup(selectedProp, truss, this);
                    }
                }
                //put in new location
                if (targetNode.Tag is DisplayOptionTrussGroup group)
                {
                    AddTrussToGroup(group, truss, this);
                }
                else
                {
                    selected = null;
                }
            }
        }
        private void TreeView_DragDropOptionTrussGroup(TreeNode draggedNode, TreeNode targetNode)
        {
            DisplayOptionTrussGroupCollection collection 
                = targetNode.Parent.Tag as DisplayOptionTrussGroupCollection;
            DisplayOptionTrussGroup group = targetNode.Tag as DisplayOptionTrussGroup;
            DisplayOptionTrussGroup draggedGroup = draggedNode.Tag as DisplayOptionTrussGroup;
            //capture the index before removing dragged callout
            int index = collection.IndexOf(group);
            collection.RemoveOptionTrussGroup(draggedGroup);
            collection.InsertOptionTrussGroup(draggedGroup, index);
        }
        private void TreeView_DragDropOptionGroup(TreeNode draggedNode, TreeNode targetNode)
        {
            DisplayOptionGroupCollection collection
                = targetNode.Parent.Tag as DisplayOptionGroupCollection;
            DisplayOptionGroup group = targetNode.Tag as DisplayOptionGroup;
            DisplayOptionGroup dragGroup = draggedNode.Tag as DisplayOptionGroup;
            //capture the index before removing dragged callout
            int index = collection.IndexOf(group);
            collection.RemoveOptionGroup(dragGroup);
            collection.InputOptionGroup(dragGroup, index);
        }
        /// <summary>
        /// returns all selected grouped truss properties and combined grouped truss properties.
        /// </summary>
        /// <param name="dragItemData">truss list view items that were dragged in the dialog.</param>
        /// <returns></returns>
        IEnumerable<DisplayGroupedTrussProperties> GetAllTrussesWithLabel(DragItemData dragItemData)
        {
            DisplayPropertiesList trussListView = DialogTrussListView;
            var hash = new HashSet<DisplayGroupedTrussProperties>();
            foreach (ListViewItem item in dragItemData.DragItems)
            {
                var index = (int)item.Tag;
                if (index >= 0 && index < trussListView.Count)
                {
                    var truss = trussListView[index] as DisplayGroupedTrussProperties;
                    hash.Add(truss);
                    foreach (DisplayGroupedTrussProperties entity in truss.CombinedEntities)
                    {
                        hash.Add(entity);
                    }
                }
            }
            return hash;
        }
        public static void DeleteTrussFromGroup(IDisplayProperties groupedObject, DisplayGroupedTrussProperties trussProps, DisplayOptionGroupCollectionParent parent)
        {
            DeleteTrussFromGroup(groupedObject, trussProps.ContainedProps.EntityReference, parent);
        }
        public static void DeleteTrussFromGroup(IDisplayProperties groupedObject, IEntityID id, DisplayOptionGroupCollectionParent parent)
        {
            if (groupedObject is IOptionGroupedObject group)
            {
                group.RemoveTruss(id);
                //if refresh isn't required, don't call refresh
                if (parent.Selected == group || 
                    (parent.Selected is DisplayOptionTrussGroupCollection selectedGroup && ((IEnumerable<IDisplayProperties>)selectedGroup).Contains(groupedObject)))
                {
                    parent.UpdateTrussListView();
                }
            }
        }
        public static void AddTrussToGroup(DisplayOptionTrussGroup group, DisplayGroupedEntityProperties props, DisplayOptionGroupCollectionParent parent)
        {
            if(props is DisplayGroupedTrussProperties truss)
            {
                group.Add(truss);
                parent.UpdateTrussListView();
            }
        }
        /// <summary>
        /// TBC Performance bottleneck. Each new truss has to compare to each other truss in the existing list. 
        /// </summary>
        /// <returns></returns>
        private DisplayGroupedTrussProperties FindTruss(string label, DisplayPropertiesList dispList)
        {
            for (int i = dispList.Count - 1; i >= 0; i--)
            {
                if (dispList[i] is DisplayGroupedTrussProperties grouped)
                {
                    if (grouped.ContainedProps.Name == label)
                    {
                        return grouped;
                    }
                }
            }
            return null;
        }
        private OptionGroupDialogStatus GetStatusMode()
        {
            if (removeMode)
            {
                return OptionGroupDialogStatus.RemoveMode;
            }
            if (SelectedTrusses.Length > 0)
            {
                return OptionGroupDialogStatus.TrussesSelected;
            }
            return OptionGroupDialogStatus.Normal;
        }
        public bool ChildNameIsUnique(IOptionGroupedObject group, string childName)
        {
            if (childName == null)
            {
                return false;
            }
            string upperName = childName.ToUpper();
            foreach (IDisplayProperties child in (IEnumerable<IDisplayProperties>)group)
            {
                if (((IOptionGroupedObject)child).Name.ToUpper().Equals(upperName))
                {
                    return false;
                }
            }
            return true;
        }
        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.optionGroupingPropsNameParent);
        [Browsable(false)]
        public override string DisplayPropertyTypeName => Strings.Text(Strings.ID.optionGroupingPropsNameParent);
        [Browsable(false)]
        public Type DialogType => typeof(OptionGroupingDialog);

        /// <summary>
        /// Named Actions in order of how they are attached.
        /// Do not edit the order unless adding new actions or removing actions that do not pertain to specific indices to 
        /// prevent conflicts.
        /// </summary>
        /// There are actions with gaped ints just to ensure any pre-inserted actions have a specific order as they appear in 
        /// the dialog box, rather than based on their declared order.
        /// Example:
        /// delete truss is index 10 rather than 6 as it appears in the dialog box.
        public enum OptionGroupingAction
        {
            AddGroup,
            DeleteGroup,
            ClearGroup,
            DuplicateOptionCombo,
            AddQuantity,
            RemoveQuantity,
            EditQuantity,
            CloneToOtherGroupType,
            Consolidate,
            OutputTMDL,
            RemoveTruss,
            Save,
            DeleteTrusses,
            ImportPCL,
            LevelUp,
            LevelDown,
            AutoGroup,
            ActivateOption
        }
    }
}
