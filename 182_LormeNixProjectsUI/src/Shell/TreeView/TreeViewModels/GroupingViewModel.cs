/*
 * Synthetic tree node that gathers child nodes under a name for one group type; it has no model of
 * its own and reports itself. It filters the default view of Children to hide selection-list
 * children that have no items. It refreshes that view whenever a child list added through AddChild
 * becomes empty or non-empty. It also exposes a separate view over a supplied source and, for
 * structure delivery types, a banding pack command gated by the Create privilege.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.SecurityLogic;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shell.TreeView.TreeViewModels
{
    public class GroupingViewModel : TreeViewModel, IHasSuppressionType
    {
        private readonly string _name;
        private readonly GroupType _groupType;
        private readonly FeatureSuppressionTypes _suppressionType;
        private readonly ICollectionView _defaultView;
        private readonly CollectionViewSource _collectionViewSource;
        private readonly IEnumerable _source;
        private readonly ICommand _createBandingPackCommand;
        private readonly NewService _newService;

        public GroupingViewModel(string name, TreeViewModel parent, GroupType groupType, IEnumerable source, NewService newService)
            : base(parent)
        {
            _name = name;
            _groupType = groupType;
            // Throws NotSupportedException for group types that GetSuppressionType does not map,
            // so such a grouping cannot be created.
            _suppressionType = GroupViewModel.GetSuppressionType(_groupType);
            // The filter is set on the shared default view of Children, so every binding that uses
            // that default view hides empty selection lists.
            _defaultView = GetChildrenView();
            _source = source;
            _collectionViewSource = new CollectionViewSource { Source = _source };
            _newService = newService;

            if (_groupType == GroupType.StructureDeliveryGroup || _groupType == GroupType.StructureDelivered)
            {
                _createBandingPackCommand = new DelegateCommand(delegate()
                {
                    _newService.CreateNewGroup(GroupType.StructureDeliveryGroup);
                }, CanCreateBandingPack);

                ContextMenuItems.Add(new ContextMenuViewModel(Resource.ProjectTree_CreateBandingPack, _createBandingPackCommand));
            }
        }

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public GroupType GroupType
        {
            get { return _groupType; }
        }

        public FeatureSuppressionTypes SuppressionType
        {
            get { return _suppressionType; }
        }

        public ICollectionView SourceView
        {
            get { return _collectionViewSource.View; }
        }
        #endregion

        public override object GetModel()
        {
            return this;
        }

        public object GetParentModel()
        {
            // Walks up through nested groupings until it finds a real model. For a chain of
            // project node, grouping, grouping, this node, the result is the project node's model.
            object parentModel = Parent.GetModel();

            GroupingViewModel parentGroupingViewModel = parentModel as GroupingViewModel;
            if (parentGroupingViewModel != null)
            {
                parentModel = parentGroupingViewModel.GetParentModel();
            }

            return parentModel;
        }

        public override string ToString()
        {
            return Name;
        }

        public void AddChild(SelectionListGroupingViewModel viewModel)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException("viewModel");
            }

            Children.Add(viewModel);
            // Each selection list's Children is watched, so the filter above is applied again when
            // its item count crosses zero.
            EventManager.AddCollectionChangedListener(viewModel.Children, OnSelectionListItemsChanged);
        }

        private void OnSelectionListItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender is a child's Children collection registered in AddChild, and it must
            // implement ICollection for this cast to succeed.
            ICollection collection = (ICollection)sender;
            bool refreshView;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // True only when the list was empty before the add: 0 items plus 2 added gives
                    // Count 2 == 2, while 3 items plus 1 added gives 4, which is not 1.
                    refreshView = collection.Count == e.NewItems.Count;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // True only when the removal emptied the list, for example 1 item minus 1.
                    refreshView = collection.Count == 0 && e.OldItems.Count > 0;
                    break;
                case NotifyCollectionChangedAction.Reset:
                    refreshView = true;
                    break;
                // Replace and Move keep the count unchanged, so visibility cannot change and no
                // refresh is needed.
                default:
                    refreshView = false;
                    break;
            }

            if (refreshView)
            {
                _defaultView.Refresh();
            }
        }

        private ICollectionView GetChildrenView()
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(Children);
            view.Filter = IsNodeDisplayed;
            return view;
        }

        private static bool IsNodeDisplayed(object obj)
        {
            var groupingViewModel = obj as SelectionListGroupingViewModel;
            // Any child that is not a selection list grouping is always shown.
            return groupingViewModel == null || groupingViewModel.Children.Count > 0;
        }

        private bool CanCreateBandingPack()
        {
            // Only users holding Create on the StructureDeliveryGroup permission can run the
            // command; unlike GroupViewModel, no lock is consulted.
            return SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.StructureDeliveryGroup).HasFlag(Privilege.Create);
        }
    }
}
