/*
 * Edits the length rounding and wastage schemes held by the selected block, and the consumption
 * rules inside the selected scheme, listed under one of three category types: material category,
 * application category or member type. Each selection change (scheme, category type, material
 * category, application category, member type) ends in SetRules, which rebuilds the displayed
 * Rules from the selected scheme's rule collection. Adding a rule writes only the keys of the
 * active category type, so the new rule matches the filter it was added under. Deleting a scheme
 * persists at once through DoSave. InitModel must supply the view before any scheme command runs,
 * and RefreshView on activation rebuilds the lists and restores the selected rule.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View.Rules;
using LormeNix.MaterialManagement.Resources;
using Prism.Commands;
using Prism.Events;
using Unity;
using Resource = LormeNix.MaterialManagement.Resources.Resource;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.Resources;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.View
{
    public class LengthRoundingWastageViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
    {
        private readonly IUnityContainer _container;
        private readonly MMSController _controller;
        LengthRoundingWastageView _view;
        /// <summary>
        /// Built once, on the first use of the type, from application resources.
        /// ConstructMemberTypeTree looks up each usage name here for the icon of a top-level node;
        /// usage names missing from the map get a null image.
        /// </summary>
        private static readonly Dictionary<string, object> NodeImages = new Dictionary<string, object>
        {
            { EntityTypeUsageCategory.Roof.ToString(),     Application.Current.FindResource("Roof16") },
            { EntityTypeUsageCategory.Floor.ToString(),    Application.Current.FindResource("Floor16") },
            { EntityTypeUsageCategory.Generic.ToString(),  Application.Current.FindResource("icoGenericMemberTypes16Image") },
            { EntityTypeUsageCategory.Unknown.ToString(),     Application.Current.FindResource("icoGenericMemberTypes16Image") }
        };

        public override MaterialNavigationEnum MaterialNavigationId { get { return MaterialNavigationEnum.ConsumptionRules; } }
        public IList<Guid> Qualifiers { get { return MMSController.DataHandle.Qualifiers; } }
        public string ModelDisplayName
        {
            get { return Resource.TabItemHeader_LengthRoundingWastage; }
        }

        #region TelemetryProperties

        public override string TelemetryScreenName
        {
            get { return "Length Wastage"; }
        }

        #endregion //TelemetryProperties

        public FlowDocument SearchOrderNote
        {
            // Each read loads a new FlowDocument from the resource string.
            get { return FlowDocumentHelper.LoadDocument(Resource.LengthConsumption_SearchOrderNote); }
        }
        /// <summary>
        /// Both read the static MMSController.DataHandle on every access, so they follow whichever
        /// block is selected at that moment.
        /// </summary>
        internal DataHandle Data { get { return MMSController.DataHandle; } }
        internal BlockHandle Block { get { return MMSController.DataHandle.SelectedBlockHandle; } }

        #region Schemes
        public ObservableCollection<LengthConsumptionSchemeHandle> Schemes
        {
            get
            {
                // Returns a fresh copy on each read, so adding to it does not change the block;
                // code that changes the block's collection raises "Schemes" itself.
                return new ObservableCollection<LengthConsumptionSchemeHandle>(
                    Block.LengthConsumptionSchemeCollection);
            }
        }

        public LengthConsumptionSchemeHandle SelectedScheme
        {
            get { return Block.LengthConsumptionSchemeCollection.Selected; }
            set
            {
                if (ReferenceEquals(value, Block.LengthConsumptionSchemeCollection.Selected))
                {
                    return;
                }

                // The block collection holds the selection and the getter reads it back, so it is
                // stored first; the AddRuleCommand predicate and SetRules both read SelectedScheme
                // afterwards.
                Block.LengthConsumptionSchemeCollection.Selected = value;

                OnPropertyChanged("SelectedScheme");

                AddRuleCommand.RaiseCanExecuteChanged();

                SetRules();
            }
        }

        public DelegateCommand AddSchemeCommand { get; private set; }
        public DelegateCommand SaveAsSchemeCommand { get; private set; }
        public DelegateCommand DeleteSchemeCommand { get; private set; }
        public DelegateCommand<object> SelectedSchemeChangedCommand { get; private set; }
        #endregion //Schemes

        private ObservableCollection<LengthConsumptionRuleItem> _rules;

        public ObservableCollection<LengthConsumptionRuleItem> Rules
        {
            get { return _rules; }
            set { SetObject(ref _rules, value, "Rules"); }
        }

        private LengthConsumptionRuleItem _selectedRuleItem;
        public LengthConsumptionRuleItem SelectedRuleItem
        {
            get { return _selectedRuleItem; }
            set
            {
                // Set returns true only when the value actually changed, so IsDeleteRuleEnabled is
                // re-raised only then.
                if (Set(ref _selectedRuleItem, value, "SelectedRuleItem"))
                {
                    OnPropertyChanged("IsDeleteRuleEnabled");
                }
            }
        }

        public bool IsDeleteRuleEnabled { get { return _selectedRuleItem != null; } }

        public IEnumerable<ConsumptionRuleCategory> CategoryTypes
        {
            get { return ConsumptionRuleCategory.LengthTypes; }
        }

        private ConsumptionRuleCategory _selectedCategoryType;
        public ConsumptionRuleCategory SelectedCategoryType
        {
            get { return _selectedCategoryType; }
            set
            {
                // The three selection properties are re-raised so bindings read them again.
                // AddRuleCommand is re-evaluated because its predicate tests for the member type
                // category.
                if (SetObject(ref _selectedCategoryType, value, "SelectedCategoryType"))
                {
                    OnPropertyChanged("SelectedMaterialCategory");
                    OnPropertyChanged("SelectedApplicationCategory");
                    OnPropertyChanged("SelectedMemberType");
                    AddRuleCommand.RaiseCanExecuteChanged();
                    SetRules();
                }
            }
        }

        public string MaterialCategoryLabel
        {
            get { return Resource.MaterialCategoryLabel; }
        }

        public IEnumerable<MaterialCategoryHandle> MaterialCategories
        {
            // Only non-obsolete stock-length categories; the query runs again on every
            // enumeration.
            get { return Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete && mc.IsStockLength); }
        }

        /// <summary>
        /// An id is kept rather than a handle, and the getter resolves it with Find on each read.
        /// </summary>
        private Guid _selectedMaterialCategoryId;
        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get
            {
                // On the first read with no id yet, the id is seeded from the collection's own
                // selection. If that is null as well, the id stays empty.
                if (_selectedMaterialCategoryId == Guid.Empty && Data.MaterialCategoryCollection.Selected != null)
                {
                    _selectedMaterialCategoryId = Data.MaterialCategoryCollection.Selected.Id;
                }
                return Data.MaterialCategoryCollection.Find(_selectedMaterialCategoryId);
            }
            set
            {
                // Null assignments and reselecting the same id are ignored, so a binding cannot
                // clear this selection.
                if (value == null || value.Id == _selectedMaterialCategoryId)
                {
                    return;
                }

                _selectedMaterialCategoryId = value.Id;
                OnPropertyChanged("SelectedMaterialCategory");
                SetRules();
            }
        }

        private ObservableCollection<ApplicationCategoryNode> _applicationCategoryTree;
        public ObservableCollection<ApplicationCategoryNode> ApplicationCategoryTree
        {
            get { return _applicationCategoryTree; }
            set { SetObject(ref _applicationCategoryTree, value, "ApplicationCategoryTree"); }
        }

        private ApplicationCategoryNode _selectedApplicationCategory;
        public ApplicationCategoryNode SelectedApplicationCategory
        {
            get { return _selectedApplicationCategory; }
            set
            {
                if (ReferenceEquals(value, _selectedApplicationCategory))
                {
                    return;
                }

                _selectedApplicationCategory = value;
                // The selection is mirrored into the shared application category collection as a
                // handle, or null when no node is selected.
                Data.ApplicationCategoryCollection.Selected = _selectedApplicationCategory == null ? null : _selectedApplicationCategory.Handle;

                OnPropertyChanged("SelectedApplicationCategory");

                // Rebuilding the material list may assign SelectedMaterialCategory, whose setter
                // also calls SetRules; the SetRules call after it covers the case where the
                // material category did not change.
                BuildMaterialCategoryByApplication();
                SetRules();
            }
        }

        private ObservableCollection<MaterialCategoryHandle> _materialCategoriesByApplication;
        public ObservableCollection<MaterialCategoryHandle> MaterialCategoryByApplication
        {
            get { return _materialCategoriesByApplication; }
            set { SetObject(ref _materialCategoriesByApplication, value, "MaterialCategoryByApplication"); }
        }

        private ObservableCollection<MemberSettingNode> _memberTypeTree;
        public ObservableCollection<MemberSettingNode> MemberTypeTree
        {
            get { return _memberTypeTree; }
            set { SetObject(ref _memberTypeTree, value, "MemberTypeTree"); }
        }

        private MemberSettingNode _selectedMemberType;
        public MemberSettingNode SelectedMemberType
        {
            get { return _selectedMemberType; }
            set
            {
                if (SetObject(ref _selectedMemberType, value, "SelectedMemberType"))
                {
                    AddRuleCommand.RaiseCanExecuteChanged();
                    SetRules();
                }
            }
        }

        public DelegateCommand AddRuleCommand { get; private set; }
        public DelegateCommand DeleteRuleCommand { get; private set; }

        public LengthRoundingWastageViewModel(IUnityContainer container, MMSController controller,
            IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId,
            SavableViewModelDependencies dependencies)
            : base(eventAggregator, dependencies, modifier, shellId)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // Checks the static data handle that Data and Block read, not a member of the
            // controller argument.
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            _container = container;
            _controller = controller;
            
            AddSchemeCommand = new DelegateCommand(OnAddScheme);
            SaveAsSchemeCommand = new DelegateCommand(OnSaveAsScheme);
            DeleteSchemeCommand = new DelegateCommand(OnDeleteScheme);
            SelectedSchemeChangedCommand = new DelegateCommand<object>(OnSelectedSchemeChanged);

            // Enabled when a scheme is selected and either the category type is not MemberType, or
            // the selected member node is a member type leaf. For example, under MemberType with a
            // usage or subgroup node selected, Add stays disabled.
            AddRuleCommand = new DelegateCommand(OnAddRule, () =>
                SelectedScheme != null &&
                (!ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.MemberType) ||
                 (_selectedMemberType != null && _selectedMemberType.IsMemberTypeNode)));
            DeleteRuleCommand = new DelegateCommand(OnDeleteRule);

            // The fields are set directly, so setters and SetRules do not run until the end of the
            // constructor.
            _selectedCategoryType = ConsumptionRuleCategory.MaterialCategory;

            // Application Categories
            var applicableApplicationCats = Data.ApplicationCategoryCollection.Where(ac =>
                MaterialCategories.Any(mc => mc.IsApplicable(ac)));
            _applicationCategoryTree = new ObservableCollection<ApplicationCategoryNode>(
                ApplicationCategoryNode.CreateTree(applicableApplicationCats));

            // Member Type
            _memberTypeTree = new ObservableCollection<MemberSettingNode>(ConstructMemberTypeTree());

            // Initial selected items
            _selectedApplicationCategory = _applicationCategoryTree.FirstOrDefault();
            if (_selectedApplicationCategory != null)
            {
                _selectedApplicationCategory.IsSelected = true;
            }

            // Walks from the first usage node to its first subgroup and then to that subgroup's
            // first member type, which are the nodes ConstructMemberTypeTree expands.
            var roundingWastageGroup = _memberTypeTree.FirstOrDefault();
            if (roundingWastageGroup != null)
            {
                roundingWastageGroup = roundingWastageGroup.Children.FirstOrDefault();
                if (roundingWastageGroup != null)
                {
                    _selectedMemberType = roundingWastageGroup.Children.FirstOrDefault();
                    if (_selectedMemberType != null)
                    {
                        _selectedMemberType.IsSelected = true;
                    }
                }
            }

            // Builds the material list and the rules once all fields are in place.
            // BuildMaterialCategoryByApplication may go through the SelectedMaterialCategory
            // setter, which runs SetRules as well.
            BuildMaterialCategoryByApplication();
            SetRules();
            LockZone = MaterialSoftLock.LockingZone.MMSLengthConsumption;
        }
        
        #region Scheme Commands

        private void OnAddScheme()
        {
            // When CancelChanges returns true, the command only re-raises Schemes so the list
            // rebinds, and it adds nothing.
            if (CancelChanges())
            {
                OnPropertyChanged("Schemes");
                return;
            }

            var scheme = new LengthConsumptionSchemeHandle();
            Block.LengthConsumptionSchemeCollection.Add(scheme);
            OnPropertyChanged("Schemes");
            // Going through the setter stores the selection in the block and rebuilds the rules,
            // which are empty for a new scheme.
            SelectedScheme = scheme;

            // Requires InitModel to have supplied the view.
            _view._roundingWastageSchemeListBox.ScrollIntoView(scheme);
            _view._roundingWastageSchemeNameTextBox.Focus();
            HasChanges = true;
        }
        
        private void OnSaveAsScheme()
        {
            if (CancelChanges())
            {
                OnPropertyChanged("Schemes");
                return;
            }

            LengthConsumptionSchemeHandle currentScheme = SelectedScheme;
            // With no current scheme there is nothing to copy, so it falls back to adding a blank
            // scheme.
            if (currentScheme == null)
            {
                OnAddScheme();
                return;
            }

            // Create a copy of current scheme
            var scheme = new LengthConsumptionSchemeHandle();
            // The copy takes the description and a copy of every rule, made with the handle's copy
            // constructor. The name is not assigned, and the name box is focused below.
            scheme.Description = currentScheme.Description;
            foreach (var r in currentScheme.LengthConsumptionRuleCollection)
            {
                scheme.LengthConsumptionRuleCollection.Add(new LengthConsumptionRuleHandle(r));
            }
            Block.LengthConsumptionSchemeCollection.Add(scheme);

            OnPropertyChanged("Schemes");
            SelectedScheme = scheme;

            _view._roundingWastageSchemeListBox.ScrollIntoView(scheme);
            _view._roundingWastageSchemeNameTextBox.Focus();
            HasChanges = true;
        }

        private void OnDeleteScheme()
        {
            var handle = SelectedScheme;
            if (handle == null)
            {
                return;
            }

            // Confirm deletion
            if (DisplayDeleteConfirmation() != MessageBoxEx.ResultValue.Yes)
            {
                return;
            }

            // Runs after the user confirms; when the helper refuses, the scheme stays.
            if (!DeleteSchemeHelper.CanSchemeBeDeleted(Data, handle.Name, handle.Id, ModelDisplayName))
            {
                return;
            }

            // Confirm about to delete the last one
            if (!ConfirmDeleteLastScheme())
            {
                return;
            }

            // The index is captured before removal to choose a neighbour. Deleting index 2 of four
            // schemes selects the new index 1; deleting index 0 selects the new first scheme, or
            // null if none remain.
            var index = Block.LengthConsumptionSchemeCollection.IndexOf(handle);
            Block.LengthConsumptionSchemeCollection.Remove(handle);

            // Refresh
            OnPropertyChanged("Schemes");
            LengthConsumptionSchemeHandle scheme;
            if (index > 0)
            {
                scheme = Block.LengthConsumptionSchemeCollection[index - 1];
            }
            else
            {
                scheme = Block.LengthConsumptionSchemeCollection.FirstOrDefault();
            }
            SelectedScheme = scheme;
            OnPropertyChanged("SelectedScheme");
            HasChanges = true;

            // The deletion is committed at once. On errors the messages are shown, changes are
            // discarded, and the scheme is reselected by its old id.
            var result = DoSave();
            if (result.Errors.Any())
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_DeletingData, result.Errors);
                DiscardChanges();
                SelectedScheme = Block.LengthConsumptionSchemeCollection.Find(handle.Id);
                OnPropertyChanged("SelectedScheme");
            }
            else
            {
                _view._roundingWastageSchemeListBox.ScrollIntoView(scheme);
            }
        }

        private void OnSelectedSchemeChanged(object parameter)
        {
            // Parameters that are not schemes, or that equal the current selection, are ignored.
            var newSelection = parameter as LengthConsumptionSchemeHandle;
            if (newSelection != null && !ReferenceEquals(newSelection, SelectedScheme))
            {
                if (CancelChanges())
                {
                    OnPropertyChanged("SelectedScheme");
                    return;
                }
                SelectedScheme = newSelection;
            }
        }
        #endregion //Scheme Commands

        #region Rule Commands
        private void OnAddRule()
        {
            // A rule needs a scheme and a material category even when the active category type
            // does not use the material category.
            if (this.HasExitingTimeErrors() || SelectedScheme == null || SelectedMaterialCategory == null)
            {
                return;
            }

            LengthConsumptionRuleHandle rule = new LengthConsumptionRuleHandle();
            // Each branch sets only the key that BuildRules filters on for that category type, so
            // the new rule is listed under the current view; the material category branch leaves
            // ApplicationID empty, which that filter requires.
            if (ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.MaterialCategory))
            {
                rule.MaterialCategoryID = SelectedMaterialCategory.Id;
            }
            else if (ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.ApplicationCategory))
            {
                if (_selectedApplicationCategory != null)
                {
                    rule.ApplicationID = _selectedApplicationCategory.Handle.Id;
                }
            }
            else
            {
                if (_selectedMemberType != null && _selectedMemberType.Source is EntityTypeMemberOption)
                {
                    var memberTypeOption = ((EntityTypeMemberOption)_selectedMemberType.Source);
                    // The enum is converted through int to short for storage; BuildRules compares
                    // it as int.
                    var memberType = (short)(int)(memberTypeOption).Type;

                    rule.EntityTypeMember = memberType;
                    rule.EntityTypeSubGroupID = _selectedMemberType.SubGroupID;
                }
            }
            SelectedScheme.LengthConsumptionRuleCollection.Add(rule);

            // The item is appended and selected without rebuilding the whole list.
            var item = new LengthConsumptionRuleItem(rule, Data.MaterialCategoryCollection, _applicationCategoryTree);
            Rules.Add(item);
            SelectedRuleItem = item;
            HasChanges = true;
        }
        
        private void OnDeleteRule()
        {
            if (this.HasExitingTimeErrors() || _selectedRuleItem == null)
            {
                return;
            }

            // The rule is removed from the scheme as well as from the displayed list, and the
            // change is marked unsaved.
            SelectedScheme.LengthConsumptionRuleCollection.Remove(_selectedRuleItem.Rule);
            Rules.Remove(_selectedRuleItem);
            HasChanges = true;
        }
        #endregion //Rule Commands

        /// <summary>
        /// Until this runs, RefreshView returns early and the scheme commands cannot reach the
        /// view's controls.
        /// </summary>
        internal void InitModel(LengthRoundingWastageView view)
        {
            _view = view;
        }
        
        private bool ConfirmDeleteLastScheme()
        {
            bool accepted = true;
            // A count of one means the scheme being deleted is the last. OK continues and Cancel
            // aborts; with any other count, true is returned without a prompt.
            if (Schemes.Count == 1)
            {
                accepted = MessageBoxEx.ShowInformationMessage(string.Format(
                    Resource.MMS_RoundingWastageScheme_Delete_LastOne,
                    Resource.TabItemHeader_LengthRoundingWastage),
                    MessageBoxEx.MessageBoxExButton.OKCancel) == MessageBoxEx.ResultValue.OK;
            }

            return accepted;
        }

        private IEnumerable<MemberSettingNode> ConstructMemberTypeTree()
        {
            var roundingWastageGroup = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetRoundingWastageGroup();

            // Without a rounding wastage group the member type tree is empty, and the constructor
            // selects no member type.
            if (roundingWastageGroup == null)
            {
                return new MemberSettingNode[0];
            }

            var groups = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypes();
            List<MemberSettingNode> usages = new List<MemberSettingNode>();

            // Builds a tree of usage nodes (one per distinct usage name), with subgroup nodes
            // under them and member type leaves under those; passing the parent node to each
            // constructor links the new node under that parent.
            foreach (var subGroup in roundingWastageGroup.SubGroups)
            {
                // Several subgroups can share a usage, so the usage node is looked up by name
                // before a new one is created.
                var tmpNode = usages.FirstOrDefault(node => node.Name.CompareTo(subGroup.Usage.ToString()) == 0);
                if (tmpNode == null)
                {
                    var imageSourceEntry = NodeImages.ContainsKey(subGroup.Usage.ToString()) ?
                                           NodeImages[subGroup.Usage.ToString()] : null;
                    tmpNode = new MemberSettingNode(subGroup.Usage.ToString(), subGroup.Usage, null, imageSourceEntry);
                    usages.Add(tmpNode);
                }

                var node = new MemberSettingNode(subGroup.Name, subGroup, tmpNode, null);
                foreach (var t in subGroup.GetUniqueVisibleMemberTypes())
                {
                    new MemberSettingNode(t.TypeName, t, node, null);
                }
            }

            // Expands the first usage node and its first subgroup, the path the constructor uses
            // for its initial selection.
            if (usages.Count > 0)
            {
                usages[0].IsExpanded = true;
                MemberSettingNode firstNode = usages[0].Children.FirstOrDefault();
                if (firstNode != null)
                {
                    firstNode.IsExpanded = true;
                }
            }

            return usages;
        }

        private void BuildMaterialCategoryByApplication()
        {
            // Three cases: no application selected gives an empty list, a user-defined one lists
            // every material category, and any other lists the categories applicable to that
            // application.
            if (_selectedApplicationCategory == null)
            {
                MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>();
            }
            else if (_selectedApplicationCategory.IsUserDefined)
            {
                MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>(MaterialCategories);
            }
            else
            {
                MaterialCategoryByApplication = new ObservableCollection<MaterialCategoryHandle>(
                    MaterialCategories.Where(mc => mc.IsApplicable(_selectedApplicationCategory.Handle)));
            }

            // If the current material category is not in the filtered list, the first listed one
            // is selected; an empty list leaves the selection as it is.
            if (SelectedMaterialCategory == null ||
                !_materialCategoriesByApplication.Any(mc => mc.Id == SelectedMaterialCategory.Id))
            {
                if (_materialCategoriesByApplication.Count > 0)
                {
                    SelectedMaterialCategory = _materialCategoriesByApplication.First();
                }
            }
        }

        private void SetRules()
        {
            Rules = BuildRules();
            // The first rule, or null when there is none, becomes selected after each rebuild.
            SelectedRuleItem = _rules.FirstOrDefault();
        }

        private ObservableCollection<LengthConsumptionRuleItem> BuildRules()
        {
            // With no scheme or no material category the list is empty, whatever the category
            // type.
            if (SelectedScheme == null)
            {
                return new ObservableCollection<LengthConsumptionRuleItem>();
            }

            if (SelectedMaterialCategory == null)
            {
                return new ObservableCollection<LengthConsumptionRuleItem>();
            }

            ObservableCollection<LengthConsumptionRuleItem> rules;
            if (ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.MaterialCategory))
            {
                var selectedId = SelectedMaterialCategory.Id;
                // Material category mode lists only rules for that category that have no
                // application. A rule with MaterialCategoryID X and ApplicationID A shows under
                // application A, not under material category X.
                rules = new ObservableCollection<LengthConsumptionRuleItem>(
                    SelectedScheme.LengthConsumptionRuleCollection.Where(r =>
                        r.MaterialCategoryID == selectedId && r.ApplicationID == Guid.Empty)
                      .Select(r => new LengthConsumptionRuleItem(r, Data.MaterialCategoryCollection, _applicationCategoryTree)));
            }
            else if (ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.ApplicationCategory))
            {
                if (_selectedApplicationCategory == null)
                {
                    rules = new ObservableCollection<LengthConsumptionRuleItem>();
                }
                else
                {
                    var selectedId = _selectedApplicationCategory.Handle.Id;
                    // Application mode matches only the application id and ignores the rule's
                    // material category.
                    rules = new ObservableCollection<LengthConsumptionRuleItem>(
                        SelectedScheme.LengthConsumptionRuleCollection.Where(r => r.ApplicationID == selectedId)
                          .Select(r => new LengthConsumptionRuleItem(r, Data.MaterialCategoryCollection, _applicationCategoryTree)));
                }
            }
            else if (ReferenceEquals(_selectedCategoryType, ConsumptionRuleCategory.MemberType))
            {
                if (_selectedMemberType == null || !(_selectedMemberType.Source is EntityTypeMemberOption))
                {
                    rules = new ObservableCollection<LengthConsumptionRuleItem>();
                }
                else
                {
                    var memberTypeOption = ((EntityTypeMemberOption)_selectedMemberType.Source);
                    var memberType = (int)(memberTypeOption).Type;

                    // Both the member type and the subgroup must match, so the same member type
                    // under another subgroup is not listed.
                    rules = new ObservableCollection<LengthConsumptionRuleItem>(
                        SelectedScheme.LengthConsumptionRuleCollection.Where(r =>
                            r.EntityTypeMember == memberType &&
                            r.EntityTypeSubGroupID == _selectedMemberType.SubGroupID)
                          .Select(r => new LengthConsumptionRuleItem(r, Data.MaterialCategoryCollection, _applicationCategoryTree)));
                }
            }
            else
            {
                rules = new ObservableCollection<LengthConsumptionRuleItem>();
            }

            return rules;
        }

        #region ILocalValidatable
        public override IList<BrokenRule> Validate()
        {
            var rtn = new List<BrokenRule>();

            rtn.AddRange(base.Validate());

            return rtn;
        }

        public bool DoLocalValidate(object value, RuleBase rule)
        {
            // Checks scheme name uniqueness case-insensitively under the current culture and skips
            // the selected scheme by id, so "Default" and "default" clash. Any other rule or value
            // passes.
            if (rule is NameUniqueValidationRule && value is string && SelectedScheme != null)
            {
                var name = (string)value;
                return !Schemes.Any(scheme => !Equals(scheme.Id, SelectedScheme.Id) &&
                                              scheme.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            }
            return true;
        }
        #endregion //ILocalValidatable

        #region Save
        protected override ResultInfo DoSave()
        {
            var errors = new List<BrokenRule>();
            try
            {
                // Commits through the static controller. An exception becomes a BrokenRule
                // carrying its message, so callers such as OnDeleteScheme check result.Errors
                // instead of catching.
                MMSController.CommitChanges();
            }
            catch (Exception ex)
            {
                errors.Add(new BrokenRule(ex.Message, null, null));
            }

            return new ResultInfo(errors);
        }
        #endregion //Save

        #region Refresh
        public override void RefreshView()
        {
            // View hasn't been instantiated
            if (_view == null)
            {
                return;
            }

            // The selection is saved before SetRules replaces it. It is then restored by matching
            // Rule.Id, and if there is no match the first rule stays selected.
            var savedRuleItem = _selectedRuleItem;

            BuildMaterialCategoryByApplication();
            SetRules();

            OnPropertyChanged(() => Schemes);
            OnPropertyChanged(() => SelectedScheme);
            if (savedRuleItem != null && savedRuleItem.Rule != null)
            {
                LengthConsumptionRuleItem matchedRuleItem =
                    _rules.FirstOrDefault(r => r.Rule.Id == savedRuleItem.Rule.Id);

                if (matchedRuleItem != null)
                {
                    SelectedRuleItem = matchedRuleItem;
                }
            }
        }
        #endregion //Refresh

        protected override void OnIsActiveChanged(EventArgs e)
        {
            base.OnIsActiveChanged(e);
            // Refreshes every time the view becomes active.
            if (IsActive)
            {
                RefreshView();
            }
        }
    }
}
