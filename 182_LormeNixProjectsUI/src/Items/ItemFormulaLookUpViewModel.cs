/*
 * Ties an item's formula to a formula lookup, with an optional audit gate on user changes. Setting
 * Item copies the item's formula into Formula. When audit tracking has been set up and no
 * initialization is running, a formula change needs the audit's approval first. The command
 * applies the chosen formula to the item, recomputes its quantity and raises ItemFormulaChanged.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.UI.UserControls.Formulas;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Projects.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using Prism.Commands;

namespace LormeNix.Projects.UI.Items
{
    public class ItemFormulaLookUpViewModel : EmptyViewModel
    {
        private readonly FormulaLookUpViewModel _formulaLookUpViewModel;
        private Item _item;
        private Formula _formula;
        private readonly DelegateCommand<Formula> _formulaChangedCommand;

        private IManualAudit _manualAudit;
        private AuditManager _auditManager;
        private ItemWrapper _auditItem;
        private bool _isInitializing;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event EventHandler ItemFormulaChanged = (a, b) => {};

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemFormulaLookUpViewModel" /> class.
        /// </summary>
        /// <param name="formulaLookUpViewModel">The formula look up view model.</param>
        public ItemFormulaLookUpViewModel(FormulaLookUpViewModel formulaLookUpViewModel)
        {
            if (formulaLookUpViewModel == null)
            {
                throw new ArgumentNullException(nameof(formulaLookUpViewModel));
            }

            _formulaLookUpViewModel = formulaLookUpViewModel;
            _formulaChangedCommand = new DelegateCommand<Formula>(OnFormulaChanged);
        }

        public FormulaLookUpViewModel FormulaLookUpViewModel
        {
            get { return _formulaLookUpViewModel; }
        }

        public Item Item
        {
            get { return _item; }
            set
            {
                // The item's formula is only pulled in when the base setter reports a change.
                if (base.Set(ref _item, value))
                {
                    OnItemChanged(_item);
                }
            }
        }

        public Formula Formula
        {
            get { return _formula; }
            set
            {
                // While initializing, or before SetAuditTrackingForItem has supplied all three
                // audit objects, the value is stored with no audit.
                if (_isInitializing || _manualAudit == null || _auditManager == null || _auditItem == null)
                {
                    base.SetObject(ref _formula, value);
                    return;
                }

                // Assigning the same instance again does nothing and starts no audit.
                if (!ReferenceEquals(value, _formula))
                {
                    // The audit wrapper receives the proposed name before the audit runs, and it
                    // gets the old name back if the audit is refused.
                    _auditItem.FormulaName = value == null ? null : value.Name;

                    if (_manualAudit.PerformManualAudit(_auditManager))
                    {
                        _formula = value;
                        this.OnPropertyChanged(() => Formula);
                    }
                    else
                    {
                        _auditItem.FormulaName = _formula == null ? null : _formula.Name;
                        // On refusal the notification is queued on the dispatcher, so bound views
                        // read the unchanged formula back after the current update.
                        Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                        {
                            this.OnPropertyChanged(() => Formula);
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// The flag spans the Item assignment, so the formula it brings in skips the audit gate.
        /// </summary>
        public void Initialize(Item item = null)
        {
            _formulaLookUpViewModel.Initialize();
            _isInitializing = true;
            Item = item;
            _isInitializing = false;
        }

        /// <summary>
        /// Applies the current formula to the item again, recomputing its quantity and raising the
        /// event.
        /// </summary>
        public void RefreshFormula()
        {
            OnFormulaChanged(Formula);
        }

        public void SetAuditTrackingForItem(IManualAudit manualAudit, AuditManager auditManager,
            ItemWrapper auditItem)
        {
            _manualAudit = manualAudit;
            _auditManager = auditManager;
            _auditItem = auditItem;
        }

        public ICommand FormulaChangedCommand
        {
            get { return _formulaChangedCommand; }
        }

        /// <summary>
        /// Only items that implement IItemDataProvider are updated, but the event is raised in
        /// every case.
        /// </summary>
        private void OnFormulaChanged(Formula formula)
        {
            var bundle = Item as IItemDataProvider;

            if (bundle != null)
            {
                //check for removing formula
                if (formula != null)
                {
                    // A formula with a parent id is used as given; any other has a child formula
                    // made from it first.
                    Item.Formula = formula.ParentFormulaId.HasValue ? formula : Common.BusinessLogic.Formulas.FormulaBC.CreateChildFormula(formula);
                    bundle.CalculatedQuantity = ProjectManagement.BusinessManagers.ProductItemStructures.ItemManagerBC.GetCalculatedQuantityForItem(Item);
                }
                else if (Item.Formula != null)
                {
                    Item.Formula = null;
                    bundle.CalculatedQuantity = 0f;
                }
            }

            ItemFormulaChanged(this, EventArgs.Empty);
        }

        private void OnItemChanged(Item item)
        {
            Formula = item == null ? null : item.Formula;
        }
    }
}
