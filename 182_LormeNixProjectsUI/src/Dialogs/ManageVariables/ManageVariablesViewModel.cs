/*
 * Backs a dialog for editing the variable values attached to a project's order transactions and
 * structures. The constructor builds a flat list of VariableValueNode entries, each holding an
 * editable copy of one owner's values. It also builds a pick list of project-level constants from
 * the facility and global scope, then takes a soft lock on the project and the variables. Add and
 * delete commands edit the selected node's collection and set HasChanges, and DoSave collects each
 * node's differences and sends them in one UpdateChanges call. The lock's LockResult drives the
 * displayed soft-locking message, and Cleanup releases the lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.SyncService;
using LormeNix.Common.UI.DragAndDrop;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Projects.UI.Services;
using Prism.Commands;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
    public class ManageVariablesViewModel : SavableBaseViewModel, ICleanupable
    {
        private readonly LormeNix.Common.SyncService.IAdminSyncManager _syncManager;
        /// <summary>
        /// Fixed id placed in the lock ids next to the project id, so the soft lock covers this
        /// variables dialog as well as the project.
        /// </summary>
        private readonly Guid _variablesLockId = new Guid("D3D0C4D7-F5A8-4225-8197-1226AA03CCF5");

        private readonly VariablesService _variablesService;
        private readonly DelegateCommand _addVariableCommand;
        private readonly DelegateCommand _deleteVariableCommand;
        private readonly DelegateCommand<VariableValue> _decimalValueCommand;
        private readonly DelegateCommand<DevExpress.Xpf.Grid.TreeListView> _collapseAllCommand;
        private readonly DelegateCommand<DevExpress.Xpf.Grid.TreeListView> _expandAllCommand;

        private readonly string _reference;
        private readonly Facility _facility;
        private readonly Project _project;
        private readonly BaseEntity _contextEntity;
        private readonly DropTargetValidator _dropTarget;
        private readonly AddVariablesUserControlViewModel _addVariablesUserControlViewModel;
        private readonly EntityLock _entityLock;
        private readonly ObservableCollection<VariableValueNode> _variableValueNodes;
        private readonly IList<VariableValue> _variableValuesOriginal = new List<VariableValue>();

        private string _softLockingMessage;
        private DevExpress.Xpf.Grid.TreeListNode _selectedNode;

        public ManageVariablesViewModel(LormeNix.Common.SyncService.IAdminSyncManager syncManager, VariablesService variablesService, Project project, BaseEntity contextEntity, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            this._syncManager = syncManager;

            _variablesService = variablesService;
            _addVariableCommand = new DelegateCommand(AddVariable);
            // Delete is enabled only when the selected tree row holds a VariableValue rather than
            // a node header; the SelectedNode setter makes the command re-query this.
            _deleteVariableCommand = new DelegateCommand(DeleteVariable, () =>  SelectedNode != null && SelectedNode.Content is VariableValue);
            _decimalValueCommand = new DelegateCommand<VariableValue>(FormatDecimalValue);
            // Both tree commands take the view as their parameter and do nothing when it is null.
            _expandAllCommand = new DelegateCommand<DevExpress.Xpf.Grid.TreeListView>(t => t?.ExpandAllNodes());
            _collapseAllCommand = new DelegateCommand<DevExpress.Xpf.Grid.TreeListView>(t => t?.CollapseAllNodes());

            _reference = project.Reference;
            _facility = project.Facility;
            _project = project;
            _contextEntity = contextEntity;
            _dropTarget = new ManageVariablesDropTargetValidator();
            // CreateParentNodes reads _variablesService and _facility, so both must be assigned
            // before this call.
            _variableValueNodes = CreateParentNodes(project);
            // The pick list is built once here and handed to every add-variables dialog that
            // AddVariable opens.
            _addVariablesUserControlViewModel = new AddVariablesUserControlViewModel(GetFacilityValues()) { IsDragSource = true };

            // set up soft locking
            IEnumerable<Guid> ids = new List<Guid> { _project.Id, _variablesLockId };
            // The lock covers both ids and carries a message naming the project reference; its
            // outcome is reported later through LockResult.
            _entityLock = LockHelper.LockEntity(ids, string.Empty, null, 1, string.Format(Resource.SoftLocking_Project_ManageVariables, _reference));
            _entityLock.PropertyChanged += OnEntityLockPropertyChanged;
            // Sets the message for the lock state right after locking, because the handler only
            // reacts to later LockResult changes.
            OnEntityLockChanged();
        }

        public EntityLock EntityLock
        {
            get { return _entityLock; }
        }

        public BaseEntity ContextEntity
        {
            get { return _contextEntity; }
        }

        public ICommand AddVariableCommand
        {
            get { return _addVariableCommand; }
        }

        public ICommand DeleteVariableCommand
        {
            get { return _deleteVariableCommand; }
        }

        public ICommand DecimalValueCommand
        {
            get { return _decimalValueCommand; }
        }

        public ICommand CollapseAllCommand
        {
            get { return _collapseAllCommand; }
        }

        public ICommand ExpandAllCommand
        {
            get { return _expandAllCommand; }
        }

        public DevExpress.Xpf.Grid.TreeListNode SelectedNode
        {
            get { return _selectedNode; }
            set
            {
                if (_selectedNode != value)
                {
                    _selectedNode = value;
                    // Re-evaluates the delete command's CanExecute so the button follows the
                    // selection.
                    _deleteVariableCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged("SelectedNode");
                }
            }
        }

        public ObservableCollection<VariableValueNode> VariableValueNodes
        {
            get { return _variableValueNodes; }
        }

        public string Reference
        {
            get { return _reference; }
        }

        public string SoftLockingMessage
        {
            get { return _softLockingMessage; }
            private set { Set(ref _softLockingMessage, value, "SoftLockingMessage"); }
        }

        public DropTargetValidator DropTarget
        {
            get { return _dropTarget; }
        }

        public Facility Facility
        {
            get { return _facility; }
        }

        public AddVariablesUserControlViewModel AddVariablesUserControlViewModel
        {
            get { return _addVariablesUserControlViewModel; }
        }

        /// <summary>
        /// Detaches the handler first so this view model stops reacting to the lock, then releases
        /// the lock taken in the constructor.
        /// </summary>
        public void Cleanup()
        {
            _entityLock.PropertyChanged -= OnEntityLockPropertyChanged;
            LockHelper.UnlockEntity(_entityLock);
        }

        /// <summary>
        /// Changes are gathered only while the lock is held. Otherwise an empty list still goes to
        /// UpdateChanges, and its broken rules become the result.
        /// </summary>
        protected override ResultInfo DoSave()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            List<ChangedEntity> variableChanges = new List<ChangedEntity>();
            if (EntityLock.IsLocked)
            {
                foreach (VariableValueNode nodeVM in VariableValueNodes)
                {
                    variableChanges.AddRange(nodeVM.GetVariableValueChanges());
                }
            }

            brokenRules.AddRange(ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>().UpdateChanges(variableChanges));
            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Reformats the value in place with digit grouping and exactly the constant's decimal
        /// places, defaulting to 0 when unset. Null, blank or unparsable text is left unchanged.
        /// </summary>
        private void FormatDecimalValue(VariableValue vv)
        {
            if (vv == null)
            {
                return;
            }

            decimal number;
            int places = vv.Constant.DecimalPlaces.HasValue ? vv.Constant.DecimalPlaces.Value : 0;

            // Both parsers write to number, and StringToNumber runs last because of the && order,
            // so its output is what gets formatted.
            if (vv.Value != null && !string.IsNullOrEmpty(vv.Value.Trim()) && decimal.TryParse(vv.Value, out number)
                && LormeNix.Foundation.UI.Helpers.StringToNumberHelper.StringToNumber(vv.Value, places, out number))
            {
                // With 2 places the format is "#,##0.00;-#,##0.00", so "1234.5" becomes
                // "1,234.50".
                vv.Value = number.ToString(string.Format("#,##0.{0};-#,##0.{0}", new string('0', places)));
            }
        }

        /// <summary>
        /// Opens the add-variables dialog for the node that owns the selection and adds the chosen
        /// values to it; nothing happens when nothing is selected.
        /// </summary>
        private void AddVariable()
        {
            IList<VariableValue> values = null;
            if (SelectedNode != null)
            {
                VariableValueNode nodeVM = SelectedNode.Content as VariableValueNode;
                if (nodeVM == null)
                {
                    // A VariableValue row is selected, so the owning node is its parent row.
                    nodeVM = SelectedNode.ParentNode.Content as VariableValueNode;
                }

                // A null dialog result counts as cancelled; the dialog fills values through the
                // ref argument.
                if (_variablesService.ShowAddVariablesDialog(nodeVM, _facility, _addVariablesUserControlViewModel.VariableValues, ref values) ?? false)
                {
                    if (values != null && values.Count > 0)
                    {
                        // Constants the node already has are skipped inside CreateVariableValues.
                        nodeVM.CreateVariableValues(values);
                        HasChanges = true;
                    }
                }
            }
        }

        private void DeleteVariable()
        {
            if (SelectedNode != null)
            {
                VariableValue selectedVariableValue = SelectedNode.Content as VariableValue;
                // The parent row of a VariableValue row is cast to VariableValueNode. Removal only
                // edits the node's copy until DoSave diffs it against the baseline.
                if (selectedVariableValue != null)
                {
                    ((VariableValueNode)SelectedNode.ParentNode.Content).VariableValues.Remove(selectedVariableValue);
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Builds a flat list of order transactions sorted by Reference, each followed directly by
        /// its structures sorted by Reference. The list is empty when the project is null or the
        /// order-transaction permission is denied. Structures appear only with the structure
        /// permission, which is checked once per order transaction.
        /// </summary>
        private ObservableCollection<VariableValueNode> CreateParentNodes(Project project)
        {
            ObservableCollection<VariableValueNode> parentNodes = new ObservableCollection<VariableValueNode>();
            if (project != null && _variablesService.SecurityCheck(ProjectManagementPermission.ManageOrderTransactionVariables, _facility))
            {
                foreach (OrderTransaction orderTransaction in project.GetOrderTransactions().OrderBy(o => o.Reference))
                {
                    parentNodes.Add(GetOrderTransactionNode(orderTransaction));

                    if (_variablesService.SecurityCheck(ProjectManagementPermission.ManageStructureVariables, _facility))
                    {
                        foreach (Structure structure in orderTransaction.Structures.OrderBy(s => s.Reference))
                        {
                            parentNodes.Add(GetStructureNode(orderTransaction, structure));
                        }
                    }
                }
            }

            return parentNodes;
        }

        private VariableValueNode GetStructureNode(OrderTransaction orderTransaction, Structure structure)
        {
            List<VariableValue> variableValues = new List<VariableValue>();
            // Loads the structure's stored values by its database id at Structure level, so
            // DatabaseId must have a value.
            variableValues.AddRange(ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>().GetVariableValuesByOwner(structure.DatabaseId.Value, ApplyToLevel.Structure));

            return new VariableValueNode(orderTransaction, structure, variableValues, _syncManager);
        }

        private VariableValueNode GetOrderTransactionNode(OrderTransaction orderTransaction)
        {
            List<VariableValue> variableValues = new List<VariableValue>();
            // Same as the structure case but at OrderTransaction level and with no structure, so
            // the node's name is just the transaction reference.
            variableValues.AddRange(ManagerBCMapper.Instance.GetManagerBC<VariableValueManagerBC, VariableValue>().GetVariableValuesByOwner(orderTransaction.DatabaseId.Value, ApplyToLevel.OrderTransaction));
            return new VariableValueNode(orderTransaction, null, variableValues, _syncManager);
        }

        /// <summary>
        /// Collects one value per project-level constant. Facility-specific constant values come
        /// first, then global constants whose id was not yet seen, so for the same constant the
        /// facility value wins over the global one. The owner arguments given here do not matter
        /// later, because CreateVariableValues reads only the Constant of each chosen entry.
        /// </summary>
        private ObservableCollection<VariableValue> GetFacilityValues()
        {
            List<Guid> processedIds = new List<Guid>();
            List<VariableValue> facilityValues = new List<VariableValue>();
            foreach (ConstantValue constValue in ManagerBCMapper.Instance.GetManagerBC<ConstantValueManagerBC, ConstantValue>().GetAllItems(typeof(Facility), _facility.Id))
            {
                if (constValue.Constant.ObjectType == ObjectType.Project && !processedIds.Contains(constValue.ConstantId))
                {
                    processedIds.Add(constValue.ConstantId);
                    facilityValues.Add(VariableValueManagerBC.CreateVariableValue(Guid.Empty, 0, ApplyToLevel.OrderTransaction, constValue));
                }
            }

            foreach (Constant constant in ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>().GetAllItems(null, Guid.Empty))
            {
                if (constant.ObjectType == ObjectType.Project && !processedIds.Contains(constant.Id))
                {
                    processedIds.Add(constant.Id);
                    facilityValues.Add(VariableValueManagerBC.CreateVariableValue(Guid.Empty, 0, ApplyToLevel.OrderTransaction, constant));
                }
            }

            return new ObservableCollection<VariableValue>(facilityValues);
        }

        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a LockResult change updates the message; other lock properties are ignored.
            if (e.PropertyName == "LockResult")
            {
                OnEntityLockChanged();
            }
        }

        private void OnEntityLockChanged()
        {
            string lockMessage = string.Empty;
            // A message appears only when a lock exists but is not an edit lock, and it shows
            // LockInfo; in every other case the message is cleared.
            if (EntityLock != null && !EntityLock.IsEditLock)
            {
                lockMessage = string.Format(Resource.SoftLocking_ManageVariables, EntityLock.LockInfo);
            }

            SoftLockingMessage = lockMessage;
        }
    }
}
