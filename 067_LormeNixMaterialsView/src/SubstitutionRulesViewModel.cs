/*
 * View model for editing the substitution rules of the selected block. It builds one tab per
 * substitution group, ordered by category name, and each tab holds a view of that group's rules in
 * rule order. A tab moves its current rule up or down, and MoveSchemePosition handles drag and
 * drop. Every move reorders the group's order collection through that collection's own methods,
 * rebuilds the tab's ListCollectionView from it and sets HasChanges on the parent. DoSave commits
 * through the static MMSController and records the substitutions section in the exporter cache;
 * any exception becomes a broken rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using LormeNix.MaterialManagement.BusinessLogicInterface.Manager;
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessModel.Managers;
using Prism.Events;

namespace LormeNix.Materials.View
{
    public class SubstitutionRulesViewModel : MaterialSoftLockingAwareViewModel
    {
        #region Private Properties

        private readonly MMSController _controller;
        /// <summary>
        /// Set by the view. MoveSchemePosition acts only while this is non-null, and the setter
        /// raises no change notification.
        /// </summary>
        private SubstituionRulesTabItem _selectedSubstituionRulesItem;
        private ListCollectionView _substitutionRulesItems;
        #endregion

        #region Properties

        public override MaterialNavigationEnum MaterialNavigationId { get { return MaterialNavigationEnum.Substitutions; } }

        /// <summary>
        /// Reads straight from the static MMSController data handle, like every data access in this
        /// class.
        /// </summary>
        public IEnumerable<Guid> Qualifiers { get { return MMSController.DataHandle.Qualifiers; } }

        public string ModelDisplayName
        {
            get { return Resource.Navigation_Substitutions; }
        }
        
        public override string TelemetryScreenName
        {
            get { return "Substitutions"; }
        }
        
        public SubstituionRulesTabItem SelectedSubstituionRulesItem
        {
            get { return _selectedSubstituionRulesItem; }
            set
            {
                   _selectedSubstituionRulesItem = value;
            }
        }

        public ListCollectionView SubstitutionRulesItems
        {
            get { return _substitutionRulesItems; }
            set
            {
                _substitutionRulesItems = value;
                // A new view is created on every refresh, so this notification is what makes bound
                // controls switch to it.
                OnPropertyChanged("SubstitutionRulesItems");
            }
        }
        #endregion

        #region Constructor
        public SubstitutionRulesViewModel(MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
            : base(eventAggregator, dependencies, modifier, shellId)
        {
            // InitializeTabItems dereferences the static data handle, so construction fails early
            // when no data is loaded.
            if (MMSController.DataHandle == null) { throw new ArgumentNullException("controller.DataHandle"); }
            _controller = controller;

            // The tabs are built before Mode is set to Edit and before the soft-lock zone and
            // organization are assigned.
            InitializeTabItems();
            Mode = Mode.Edit;

            // The zone and organization id select which soft lock this screen takes part in;
            // _modifier comes from the base class.
            LockZone = MaterialSoftLock.LockingZone.Substitutions;
            LockOrganizationId = _modifier.OrganizationId;
        }
        #endregion

        #region Base Class Overrides

        /// <summary>
        /// Because the cache update follows the commit inside the try, it happens only when the
        /// commit succeeds. A failure is reported as one broken rule carrying the exception
        /// message.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                MMSController.CommitChanges();
                MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId, LormeNix.MaterialManagement.BusinessInterfaces.Utilites.UpdatedMaterialsSectionFlags.Substitutions);
            }
            catch (Exception ex)
            {
                brokenRules.Add(new BrokenRule(ex.Message, null));
            }
            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Rebuilds every tab from current data and replaces the tab view.
        /// SelectedSubstituionRulesItem is not touched here.
        /// </summary>
        public override void RefreshView()
        {
            InitializeTabItems();
        }
        #endregion

        #region private methods

        private void InitializeTabItems()
        {
            int tabindex = 0;
            // Copying the groups into a new list lets them be sorted without reordering the
            // block's own collection.
            List<SubstitutionGroupHandle> substitutionGroups = new List<SubstitutionGroupHandle>(MMSController.DataHandle.SelectedBlockHandle.SubstitutionGroupCollection);
            // String.CompareTo on category names decides tab order, and the tab indexes follow it:
            // categories B then A become A at index 0 and B at index 1.
            substitutionGroups.Sort((itemA, itemB) => itemA.Category.Name.CompareTo(itemB.Category.Name));
            foreach (SubstitutionGroupHandle substitutionGroup in substitutionGroups)
            {
                // Each group's order collection is sorted in place, so this does change the shared
                // data.
                substitutionGroup.SubstitutionOrderCollection.Sort();
            }

            List<SubstituionRulesTabItem> substituionRulesTabItems = new List<SubstituionRulesTabItem>();
            foreach (SubstitutionGroupHandle substitutionGroupHandle in substitutionGroups)
            {
                // The resource key joins the SubstitutionSchemeCategory type name and the group's
                // category value with an underscore.
                string header = MaterialManagementUIHelpers.GetResourceString(string.Format("{0}_{1}", typeof(LormeNix.Materials.Model.SubstitutionSchemeCategory).Name, substitutionGroupHandle.Category.SubstitutionSchemeCategory));
                substituionRulesTabItems.Add(new SubstituionRulesTabItem(this, header, substitutionGroupHandle, tabindex++));
            }

            SubstitutionRulesItems = new ListCollectionView(substituionRulesTabItems);
        }

        /// <summary>
        /// Ignores the call when either item is null, when an item is dropped on itself, or when no
        /// tab is selected. Otherwise the dragged rule takes the dropped rule's order value, and
        /// UpdateSubView re-sorts, rebuilds the view and flags changes.
        /// </summary>
        public void MoveSchemePosition(SubstitutionOrderHandle dragItem, SubstitutionOrderHandle dropItem)
        {
            if ((dragItem != null) && (dropItem != null) && (dragItem != dropItem) && (SelectedSubstituionRulesItem != null))
            {
                SubstitutionGroupHandle substitutionGroup = SelectedSubstituionRulesItem.SubstitutionGroupHandle;
                substitutionGroup.SubstitutionOrderCollection.Sort();

                int minOrder = Helper.GetMinOrderVal(substitutionGroup);
                SubstitutionOrderHandle[] orders = substitutionGroup.SubstitutionOrderCollection.ToArray();

                // How the other rules' orders shift to make room is left to SetRuleOrder.
                substitutionGroup.SubstitutionOrderCollection.SetRuleOrder(dragItem, dropItem.Order);

                SelectedSubstituionRulesItem.UpdateSubView();
            }
        }
        #endregion

        #region class helper
        /// <summary>
        /// One tab per substitution group. It holds the localized header, a view of the group's
        /// rules, the current rule's description and commands that move the current rule up or
        /// down.
        /// </summary>
        public class SubstituionRulesTabItem : HandleBase
        {
            private readonly SubstitutionRulesViewModel _parentViewModel;
            private readonly string _header;
            private readonly SubstitutionGroupHandle _substitutionGroup;
            /// <summary>
            /// Replaced rather than refreshed after every reorder. Each new view gets its own
            /// CurrentChanged subscription and a RulesSubView notification.
            /// </summary>
            private ListCollectionView _rulesSubView;
            private readonly int _substitutionRulesTabItemIndex;
            /// <summary>
            /// Follows the current rule's Rule.Description through OnSelectedRuleChanged; it keeps
            /// its last value when no rule is current.
            /// </summary>
            private string _description;
            private DelegateCommand<object> _selectionChangedCommand;

            public string Header { get { return _header; } }
            public string Description 
            {
                get { return _description; }
                set
                {
                    if (value == _description)
                    {
                        return;
                    }
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }

            public SubstitutionGroupHandle SubstitutionGroupHandle { get { return _substitutionGroup; } }
            public ListCollectionView RulesSubView { get { return _rulesSubView; } }
            public int SubstituionRulesTabItemIndex { get { return _substitutionRulesTabItemIndex; } }

            public DelegateCommand<object> MoveUpCommand
            {
                get;
                private set;
            }

            public DelegateCommand<object> MoveDownCommand
            {
                get;
                private set;
            }

            public DelegateCommand<object> SelectionChangedCommand
            {
                get { return _selectionChangedCommand; }
                set { _selectionChangedCommand = value; }
            }

            public SubstituionRulesTabItem(SubstitutionRulesViewModel parentViewModel, string header, SubstitutionGroupHandle substitutionGroup, int tabindex)
            {
                _parentViewModel = parentViewModel;
                _header = header;
                _substitutionGroup = substitutionGroup;
                _substitutionRulesTabItemIndex = tabindex;
                
                // Sorting before ToList makes the view list the rules in order. ToList takes a
                // snapshot, so later changes to the collection are not seen until the view is
                // rebuilt.
                _substitutionGroup.SubstitutionOrderCollection.Sort();
                _rulesSubView = new ListCollectionView(_substitutionGroup.SubstitutionOrderCollection.ToList());
                _rulesSubView.CurrentChanged += OnSelectedRuleChanged;

                // DelegateCommand re-evaluates CanMoveUp and CanMoveDown only when
                // RaiseCanExecuteChanged is called, which is why every move and selection change
                // raises it.
                MoveUpCommand = new DelegateCommand<object>(OnMoveUp, CanMoveUp);
                MoveDownCommand = new DelegateCommand<object>(OnMoveDown, CanMoveDown);
                _selectionChangedCommand = new DelegateCommand<object>(OnSelectionChanged);
            }

            public void UpdateSubView()
            {
                // The current rule is captured before the rebuild so it can be reselected in the
                // new view. MoveCurrentTo runs before the handler is attached, so restoring the
                // selection does not fire OnSelectedRuleChanged.
                SubstitutionOrderHandle currentRule = _rulesSubView.CurrentItem as SubstitutionOrderHandle;
                _substitutionGroup.SubstitutionOrderCollection.Sort();
                _rulesSubView = new ListCollectionView(_substitutionGroup.SubstitutionOrderCollection.ToList());
                _rulesSubView.MoveCurrentTo(currentRule);
                _rulesSubView.CurrentChanged += OnSelectedRuleChanged;
                OnPropertyChanged("RulesSubView");

                // Marking the parent as changed is what lets the screen offer to save the reorder.
                _parentViewModel.HasChanges = true;
                MoveUpCommand.RaiseCanExecuteChanged();
                MoveDownCommand.RaiseCanExecuteChanged();
            }

            #region private methods
            /// <summary>
            /// Treats Order minus the group's minimum order as the rule's position and moves only
            /// when that is above 0; for example, with minimum 1 and order 3, the position is 2 and
            /// the rule moves. With no current item it returns without refreshing the commands.
            /// </summary>
            private void OnMoveUp(object parameter)
            {
                if (_rulesSubView.CurrentItem == null)
                {
                    return;
                }

                SubstitutionOrderHandle currentRule = _rulesSubView.CurrentItem as SubstitutionOrderHandle;
                if ((currentRule.Order - Helper.GetMinOrderVal(_substitutionGroup)) > 0)
                {
                    _substitutionGroup.SubstitutionOrderCollection.MoveRuleUp(currentRule);

                    // The view is rebuilt from the collection as MoveRuleUp leaves it, without the
                    // extra Sort that UpdateSubView does.
                    _rulesSubView = new ListCollectionView(_substitutionGroup.SubstitutionOrderCollection.ToList());
                    _rulesSubView.MoveCurrentTo(currentRule);
                    _rulesSubView.CurrentChanged += OnSelectedRuleChanged;
                    OnPropertyChanged("RulesSubView");

                    _parentViewModel.HasChanges = true;
                }

                MoveUpCommand.RaiseCanExecuteChanged();
                MoveDownCommand.RaiseCanExecuteChanged();
            }

            private void OnMoveDown(object parameter)
            {
                if (_rulesSubView.CurrentItem == null)
                {
                    return;
                }

                SubstitutionOrderHandle currentRule = _rulesSubView.CurrentItem as SubstitutionOrderHandle;
                // Moves only while the position is below Count - 1; for example, with orders 1 to
                // 4 the rule with order 4 has position 3, which is not below 3, so it stays. This
                // treats the position as an index, which holds when orders run without gaps from
                // the minimum.
                if ( (currentRule.Order - Helper.GetMinOrderVal(_substitutionGroup)) < (_rulesSubView.Count - 1))
                {
                    _substitutionGroup.SubstitutionOrderCollection.MoveRuleDown(currentRule);

                    _rulesSubView = new ListCollectionView(_substitutionGroup.SubstitutionOrderCollection.ToList());
                    _rulesSubView.MoveCurrentTo(currentRule);
                    _rulesSubView.CurrentChanged += OnSelectedRuleChanged;
                    OnPropertyChanged("RulesSubView");

                    _parentViewModel.HasChanges = true;
                }

                MoveUpCommand.RaiseCanExecuteChanged();
                MoveDownCommand.RaiseCanExecuteChanged();
            }

            private bool CanMoveUp(object parameter)
            {
                return CanMove(Helper.GetMinOrderVal(_substitutionGroup));
            }

            private bool CanMoveDown(object parameter)
            {
                return CanMove(Helper.GetMaxOrderVal(_substitutionGroup));
            }

            /// <summary>
            /// Returns true only when a rule is current and its Order differs from the bound passed
            /// in: the group's minimum for up, its maximum for down. With no current item both
            /// commands are disabled.
            /// </summary>
            private bool CanMove(int minOrMaxOrder)
            {
                bool canMove = false;

                if (_rulesSubView.CurrentItem != null)
                {
                    canMove = !((_rulesSubView.CurrentItem as SubstitutionOrderHandle).Order == minOrMaxOrder);
                }

                return canMove;
            }

            /// <summary>
            /// Bound from the view so command availability is re-checked whenever the selection
            /// changes.
            /// </summary>
            private void OnSelectionChanged(object parameter)
            {
                if (_rulesSubView.CurrentItem != null)
                {
                    MoveUpCommand.RaiseCanExecuteChanged();
                    MoveDownCommand.RaiseCanExecuteChanged();
                }
            }

            private void OnSelectedRuleChanged(object sender, EventArgs e)
            {
                // Reads the current item of whichever view raised the event, so only the live
                // view's selection updates Description.
                var currentRule = (sender as ListCollectionView).CurrentItem as SubstitutionOrderHandle;
                if (currentRule != null)
                {
                    Description = currentRule.Rule.Description;
                }
            }
            #endregion
        }

        /// <summary>
        /// Computes the smallest and largest rule Order in a group. Order is a byte widened to int,
        /// and an empty group yields 0 for both.
        /// </summary>
        internal class Helper
        {
            internal static int GetMaxOrderVal(SubstitutionGroupHandle rules)
            {
                int maxOrder = 0;
                if (rules.SubstitutionOrderCollection.Any())
                {
                    maxOrder = rules.SubstitutionOrderCollection.Max<SubstitutionOrderHandle, byte>(rule => rule.Order);
                }
                return maxOrder;
            }
            internal static int GetMinOrderVal(SubstitutionGroupHandle rules)
            {
                int minOrder = 0;
                if (rules.SubstitutionOrderCollection.Any())
                {
                    minOrder = rules.SubstitutionOrderCollection.Min<SubstitutionOrderHandle, byte>(rule => rule.Order);
                }
                return minOrder;
            }
        }

        #endregion class helper
    }
}
