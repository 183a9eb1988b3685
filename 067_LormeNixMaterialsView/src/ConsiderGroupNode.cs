using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.View
{
    /// <summary>Represents a node in the Consider Tree.</summary>
    public sealed class ConsiderGroupNode : HandleBase
    {
        #region Constructors

        /// <summary>Construct the node including its children based from <see cref="ApplicationCategoryHandle"/> and <see cref="ConsiderGroupHandle"/>.</summary>
        /// <param name="handleAppCat"><see cref="ApplicationCategoryHandle"/> info to build this node.</param>
        /// <param name="appCats">List of all <see cref="ApplicationCategoryHandle"/>s. Used to find the children.</param>
        /// <param name="considerGroups">List of all <see cref="ConsiderGroupHandle"/>s. Used to find the children.</param>
        /// <param name="parentViewModel">The model view that will receive a flag if any new Consider Group is added to the selected block.</param>
        public ConsiderGroupNode(ApplicationCategoryHandle handleAppCat, HashSet<ApplicationCategoryHandle> appCats, HashSet<ConsiderGroupHandle> considerGroups, ValidatableViewModel parentViewModel)
        {
            _handle = null; //Set to null explicitly so switch construction doesn't use wrong one
            _id = handleAppCat.Id;
            _title = handleAppCat.Name;
            _considerNodeLevel = ConsiderNodeLevelEnum.Application;
            // Only direct child application categories take part; deeper levels are not looked at
            // from this node.
            var childrenAppCats = appCats.Where(appCat => appCat.Parent == handleAppCat.Id).ToList();
            _children = new List<ConsiderGroupNode>();

            // Each consider group of this application category becomes a ParentConsider node,
            // which itself gets one ChildConsider per child application category.
            foreach (var cg in considerGroups.Where(cg => cg.ApplicationCategoryID == handleAppCat.Id))
            {
                _children.Add(new ConsiderGroupNode(cg, childrenAppCats, considerGroups, parentViewModel));
            }
            
            // Ids of the direct child categories, so a group that exists only under a child
            // category can be found below.
            var appCatIds = new HashSet<Guid>(childrenAppCats.Select(ac => ac.Id));
            // Scenario where new Consider Group is added to `BlockConfiguration`, but not to `Costing`
            foreach (var childConsiderGroup in considerGroups)
            {
                // A group found under a child category whose name, ignoring case, matches no
                // existing child gets a new group under this category. That way every name seen
                // below also exists at this level.
                if (appCatIds.Contains(childConsiderGroup.ApplicationCategoryID) &&
                    !_children.Any(cl => string.Equals(cl.Name, childConsiderGroup.Name, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // A fresh Guid gives the created group its own key in the same block as the
                    // group it copies.
                    var considerKey = new ConsiderGroupKey(childConsiderGroup.Key.BlockKey, Guid.NewGuid());
                    var missingConsider = new ConsiderGroupHandle(considerKey, childConsiderGroup.Name, handleAppCat.Id, Enumerable.Empty<MaterialKey>());
                    // The created group is added to the selected block at once, so building the
                    // tree changes the data, not only the view.
                    MMSController.DataHandle.SelectedBlockHandle.ConsiderGroupCollection.Add(missingConsider);
                    // Signals the owning view model that the block now holds unsaved groups.
                    parentViewModel.HasChanges = true;
                    _children.Add(new ConsiderGroupNode(missingConsider, childrenAppCats, considerGroups, parentViewModel));
                }
            }
            
            //Sort them to ensure the Consider groups are alphabetical order
            _children.Sort((a, b) =>
            {
                // Every child here was built from a consider group handle, so _handle is never
                // null inside this comparison.
                int sortResult = a._handle.Name.CompareTo(b._handle.Name);

                if (sortResult != 0)
                {
                    //There's no setting for default order so when the names are different, we use StringComparer (C2001),
                    //which sorts white space names to give priority. We don't want that, so we change the order of those names explicitly
                    if (string.IsNullOrEmpty(a._handle.Name) || string.IsNullOrEmpty(b._handle.Name))
                    {
                        // Flipping the sign moves a null or empty name after the named ones
                        // instead of before them.
                        sortResult = -sortResult;
                    }
                }

                return sortResult;
            });
        }

        /// <summary>Construct the node including its children based from <see cref="ConsiderGroupHandle"/> and <see cref="ApplicationCategoryHandle"/>s.</summary>
        /// <param name="handleConsiderGroup"><see cref="ConsiderGroupHandle"/> info to build this node.</param>
        /// <param name="childAppCats">List of all <see cref="ApplicationCategoryHandle"/>s that is a child of the parent node. Used to find the children of this node.</param>
        /// <param name="considerGroups">>List of all <see cref="ConsiderGroupHandle"/>s. Used to find the children.</param>
        /// <param name="parentViewModel">The model view that will receive a flag if any new Consider Group is added to the selected block.</param>
        private ConsiderGroupNode(ConsiderGroupHandle handleConsiderGroup,
                                  IEnumerable<ApplicationCategoryHandle> childAppCats,
                                  HashSet<ConsiderGroupHandle> considerGroups,
                                  ValidatableViewModel parentViewModel)
        {
            // A consider group node always has a handle, unlike an application node.
            _handle = handleConsiderGroup;
            _id = _handle.Id;
            _title = _handle.Name;
            _considerNodeLevel = ConsiderNodeLevelEnum.ParentConsider;
            _children = new List<ConsiderGroupNode>();

            // One child per child application category, matched to this group by name ignoring
            // case. The children follow the order of childAppCats.
            foreach (var childAppCat in childAppCats)
            {
                var childConsiderGroupHandle = considerGroups.FirstOrDefault(cg => cg.ApplicationCategoryID == childAppCat.Id &&
                                                                                   string.Equals(cg.Name, handleConsiderGroup.Name, StringComparison.InvariantCultureIgnoreCase));

                // No group with this name exists under the child category, so one is created with
                // the same name and an empty material list.
                if (childConsiderGroupHandle == null)
                {
                    // Scenario where new Consider Group is added to `BlockConfiguration`, but not to `Costing`
                    var considerKey = new ConsiderGroupKey(handleConsiderGroup.Key.BlockKey, Guid.NewGuid());
                    childConsiderGroupHandle = new ConsiderGroupHandle(considerKey, handleConsiderGroup.Name, childAppCat.Id, Enumerable.Empty<MaterialKey>());
                        // As in the application constructor, the new group joins the selected
                        // block and marks the view model as changed.
                        MMSController.DataHandle.SelectedBlockHandle.ConsiderGroupCollection.Add(childConsiderGroupHandle);
                        parentViewModel.HasChanges = true;
                }

                // The title shows the application category name while the handle keeps the group
                // name.
                _children.Add(new ConsiderGroupNode(childConsiderGroupHandle, childAppCat.Name, true));
            }
        }
        /// <summary>Construct the node based from <see cref="ConsiderGroupHandle"/>.</summary>
        /// <param name="handleConsiderGroup"><see cref="ConsiderGroupHandle"/> info to build this node.</param>
        /// <param name="title">Title to use with node's header.</param>
        /// <param name="isMultipleLevel">Used to determines the node level.</param>
        private ConsiderGroupNode(ConsiderGroupHandle handleConsiderGroup, string title, bool isMultipleLevel = false)
        {
            _handle = handleConsiderGroup;
            _id = _handle.Id;
            _title = title;
            // The only caller in this file passes true, so nodes built here are always
            // ChildConsider.
            _considerNodeLevel = isMultipleLevel ? ConsiderNodeLevelEnum.ChildConsider : ConsiderNodeLevelEnum.ParentConsider;
            _children = new List<ConsiderGroupNode>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the field without OnPropertyChanged, so a bound view is not told about the change.
        /// </summary>
        internal void SetIsSelected(bool isSelected)
        {
            _isSelected = isSelected;
        }

        /// <summary>Removes a child node.</summary>
        /// <param name="nodeId">Id of the node to remove.</param>
        internal void RemoveChildNode(Guid nodeId)
        {
            // Matching is by node Id; an unknown id does nothing.
            var nodeToRemove = _children.FirstOrDefault(n => n._id == nodeId);

            if (nodeToRemove != null)
            {
                _children.Remove(nodeToRemove);
            }
        }

        /// <summary>Sets the Cost Category ID.</summary>
        /// <param name="costCategoryId">Cost Category ID to use.</param>
        internal void SetCostCategoryId(Guid costCategoryId)
        {
            //Empty Consider Group does not have a handle and therefore needs to be filtered out explicitly.
            if (_handle != null)
            {
                // Applied to this node and then to every descendant through recursion.
                _handle.CostCategoryID = costCategoryId;
            }

            foreach (var node in _children)
            {
                node.SetCostCategoryId(costCategoryId);
            }
        }

        #endregion

        public override bool Equals(object obj)
        {
            var consider = obj as ConsiderGroupNode;

            if (consider == null)
            {
                return false;
            }

            // Two nodes are equal when their Ids match, whatever their level or title; GetHashCode
            // uses the same Id so both stay consistent.
            return _id.Equals(consider._id);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        #region Private Properties, Instance Fields

        private readonly Guid _id;
        private readonly ConsiderGroupHandle _handle;
        /// <summary>
        /// Filled lazily by AddFromCostingHandle and then kept, so later edits to _handle do not
        /// reach it.
        /// </summary>
        private ConsiderGroupHandle _addFromCostingHandle; //Contains the copied handle of costing ConsiderGroup and will be used when adding new material to costing
        private readonly List<ConsiderGroupNode> _children; //List of children of parent node

        //Node presentation
        private string _title;
        private bool _isSelected;
        private bool _isExpanded;
        private ConsiderNodeLevelEnum _considerNodeLevel;
        private bool _isEmpty;
        private bool _isVisible = true;

        #endregion

        #region Public Properties

        /// <summary>Id of the node.</summary>
        public Guid Id => _id;

        /// <summary>Handle of the node. Null if <see cref="_considerNodeLevel"/> is <see cref="ConsiderNodeLevelEnum.Application"/>.</summary>
        /// <returns><see cref="ConsiderGroupHandle"/> of this node if exists. Otherwise, null.</returns>
        public ConsiderGroupHandle Handle => _handle;

        /// <summary>Application Id of the node. This will return its own ID if the node has no handle.</summary>
        public Guid ApplicationCategoryId => _handle == null ? _id : _handle.ApplicationCategoryID;

        /// <summary>Handle of the this child node before any prepare for save. This is only relevant for child nodes.</summary>
        /// <returns><see cref="ConsiderGroupHandle"/> of the Consider Group before the prepare for save is executed.</returns>
        public ConsiderGroupHandle AddFromCostingHandle
        {
            get
            {
                // The copy is taken on first read only; an application node has no handle and gets
                // null.
                if (_addFromCostingHandle == null && _handle != null)
                {
                    _addFromCostingHandle = _handle.Copy();
                }
                return _addFromCostingHandle;
            }
        }

        //Node Data
        /// <summary>List of children from this node.</summary>
        /// <returns>List of <see cref="ConsiderGroupNode"/>.</returns>
        public IEnumerable<ConsiderGroupNode> Children => _children;

        /// <summary>Text/Title used on the node header.</summary>
        public string Title => _title;

        /// <summary>Gets or sets the name of <see cref="ConsiderGroupHandle"/>.</summary>
        /// <returns>
        /// If <see cref="_considerNodeLevel"/> is <see cref="ConsiderNodeLevelEnum.Application"/> then it will return empty.
        /// If <see cref="_considerNodeLevel"/> is <see cref="ConsiderNodeLevelEnum.ParentConsider"/> then it will return Trimmed Name.
        /// If <see cref="_considerNodeLevel"/> is <see cref="ConsiderNodeLevelEnum.ChildConsider"/> then (1) it will return <see cref="ConsiderGroupHandle"/>'s Name and (2) and set its name.
        /// </returns>
        public string Name
        {
            get
            {
                // An application node has no handle, so this guard keeps the getter from
                // dereferencing null.
                if (IsApplicationNode)
                {
                    return string.Empty; //Extra check for Application Node. Shouldn't hit this.
                }

                return _handle.Name;
            }

            set
            {
                // Compared before trimming, so a value that differs only by surrounding white
                // space still goes through and is stored trimmed.
                if (Name == value)
                {
                    return;
                }

                // Throws on a null value, since Trim is called on it.
                string trimmedName = value.Trim();
                if (IsParentConsiderNode)
                {
                    // Only a ParentConsider node shows its group name as title; a child keeps its
                    // application category title.
                    _title = trimmedName;
                    OnPropertyChanged(nameof(Title));
                }
                if (_handle != null)
                {
                    _handle.Name = trimmedName;
                }

                //Update its child nodes consider names too
                foreach (var childNode in _children)
                {
                    //Child nodes can have no associated handle if there are no Consider Groups
                    if (childNode.Handle != null)
                    {
                        // Recursive: each child trims again and passes the name on to its own
                        // children.
                        childNode.Name = trimmedName;
                    }
                }

                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>Gets the description of <see cref="ConsiderGroupHandle"/>. There's no description for consider group, but it's needed for treeview display.</summary>
        /// <returns>Empty.</returns>
        public string Description => string.Empty;

        /// <summary>Gets or sets the selected flag of the node.</summary>
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                if (value == _isSelected)
                    return;

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>Gets or sets the visible flag of the node.</summary>
        public bool IsVisible
        {
            get { return _isVisible; }

            set
            {
                if (value == _isVisible)
                    return;

                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>Gets or sets the expanded flag of the node.</summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }

            set
            {
                if (value == _isExpanded)
                    return;

                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>Determines if this node is an Application Consider.</summary>
        public bool IsApplicationNode => _considerNodeLevel == ConsiderNodeLevelEnum.Application;
        /// <summary>Determines if this node is a Parent Consider, necessary for one level checks.</summary>
        public bool IsParentConsiderNode => _considerNodeLevel == ConsiderNodeLevelEnum.ParentConsider;
        /// <summary>Determines if this node is a Child Consider.</summary>
        public bool IsChildConsiderNode => _considerNodeLevel == ConsiderNodeLevelEnum.ChildConsider;
       
        /// <summary>Determines if this node is an empty Child Consider.</summary>
        public bool IsEmpty
        {
            get { return _isEmpty; }
            set
            {
                if (value == _isEmpty)
                    return;

                _isEmpty = value;
                OnPropertyChanged(nameof(IsEmpty));
            }
        }

        #endregion

        #region Private Enum

        /// <summary>Levels to define the node type.</summary>
        private enum ConsiderNodeLevelEnum
        {
            Application,
            ParentConsider,
            ChildConsider
        }

        #endregion
    }
}
