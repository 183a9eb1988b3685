/*
 * Wraps a structure of an order transaction for the dialog, exposing its reference, orientation,
 * plan name and a displayed contract price. The short constructor adds no children and always
 * generates a reference. The full constructor, when given a source quote copy, records the
 * structure's contract price, carries its reference over to the new transaction (rewriting or
 * regenerating it), and adds one ItemQuoteModel child per structure item. Setting AdjustPercentage
 * passes the percentage to those children and recomputes the displayed price.
 * AutoGenerateReference generates a reference only when the numbering system can build one from
 * the available parts, and it leaves a CancelSequenceNumber callback that releases the sequence
 * number.
 */
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.Projects.UI.Dialogs
{
    public class StructureTractModel : TractReferenceModel
    {
        private readonly INumberingSystemManagerBC _numberingSystemMBC;
        private readonly OrderTransaction _orderTransaction;
        private readonly OrderTransaction _sourceQuoteCopy;
        private readonly Facility _facility;
        private readonly Project _project;
        private readonly Structure _structure;
        private readonly NumberingSystem _numberingSystem;
        private readonly decimal _originalSellPrice;

        private string _sequenceNumber;
        private decimal _adjustPercentage;
        private string _planName;
        private decimal _displayedContractPrice;

        private readonly StructureManagerBC _strMgrBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();

        /// <summary>
        /// Chains with a null quote copy and a null pricing engine, so no item children are built
        /// and the reference is always generated.
        /// </summary>
        public StructureTractModel(Structure structure, OrderTransaction orderTransaction, Project project, INumberingSystemManagerBC nsmbc)
            : this(structure, orderTransaction, project, null, null, nsmbc)

        {
            GenerateReference();
        }

        public StructureTractModel(Structure structure, OrderTransaction orderTransaction, Project project, OrderTransaction sourceQuoteCopy, IPricingEngine pricingEngine, INumberingSystemManagerBC nsmbc) : base(structure)
        {
            _orderTransaction = orderTransaction;
            _sourceQuoteCopy = sourceQuoteCopy;
            _project = project;
            _structure = structure;
            _facility = project.Facility;
            _numberingSystemMBC = nsmbc;
            _numberingSystem = _numberingSystemMBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.Structure);
            // Prices, reference carry-over and item children apply only when the structure is
            // copied from a source quote.
            if (_sourceQuoteCopy != null)
            {
                // The contract price is captured once; the child-less branch of AdjustPercentage
                // scales from it. When there is no quote copy it stays 0.
                _originalSellPrice = _structure.Pricing.GetContractPrice(_structure);
                _displayedContractPrice = _originalSellPrice;

                // Runs after the numbering system has been fetched, because it reads
                // _numberingSystem.
                SetStructureReferenceOnTransactionCopy();

                // The Select is lazy, so the item models are created during the foreach below.
                var itemModels = _strMgrBC.GetItems(_structure).Select(
                    x => new ItemQuoteModel(x, pricingEngine, orderTransaction));
                foreach (var itemModel in itemModels)
                {
                    ChildModels.Add(itemModel);
                }
            }
        }

        public override string Name
        {
            get
            {
                return _structure.Name;
            }
            set
            {
                _structure.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public override string Reference
        {
            get
            {
                return _structure.Reference;
            }
            set
            {
                _structure.Reference = value;
                OnPropertyChanged("Reference");
            }
        }

        public bool IsReversed
        {
            get
            {
                return _structure.IsReversed;
            }
            set
            {
                _structure.IsReversed = value;
                OnPropertyChanged("IsReversed");
            }
        }

        public long? SelectedOrientationDbId
        {
            get
            {
                return _structure.SelectedOrientationDbId;
            }
            set
            {
                _structure.SelectedOrientationDbId = value;
            }
        }

        protected override NumberingSystem NumberingSystem
        {
            get
            {
                return _numberingSystem;
            }
        }

        public override string ValidatorRulesPath
        {
            get
            {
                return "Structure.Reference";
            }
        }

        public string Elevation
        {
            get
            {
                return _structure.Elevation;
            }
        }

        public string PlanName
        {
            get
            {
                return _planName;
            }
            internal set
            {
                Set(ref _planName, value);
            }
        }

        public decimal AdjustPercentage
        {
            get
            {
                return _adjustPercentage;
            }
            set
            {
                if (Set(ref _adjustPercentage, value))
                {
                    // With item children, the displayed price is rebuilt from their individual
                    // prices instead of being scaled from the original price.
                    if (ChildModels.Any())
                    {
                        var temp = default(decimal);
                        // The cast expects every child to be an ItemQuoteModel.
                        foreach (ItemQuoteModel child in ChildModels)
                        {
                            child.AdjustPercentage = _adjustPercentage;
                            // Children whose entity is not an Item still receive the percentage
                            // but add nothing to the total; deactivated items are left out as
                            // well.
                            if (child.Entity is Item)
                            {
                                var item = child.Entity as Item;
                                if (child.IsActivated)
                                {
                                    // Each item's contract price is read after its
                                    // AdjustPercentage is set, so the total reflects the new
                                    // percentage.
                                    temp += item.Pricing.GetContractPrice(item);
                                }
                            }
                        }

                        DisplayedContractPrice = temp;
                    }
                    else
                    {
                        // The percentage is a fraction added to 1 and the result is rounded up: an
                        // original price of 999.99 with 0.1 gives 1099.989, which is shown as
                        // 1100.
                        DisplayedContractPrice = Math.Ceiling(_originalSellPrice * (_adjustPercentage + 1));
                    }
                }
            }
        }

        public decimal DisplayedContractPrice
        {
            get
            {
                return _displayedContractPrice;
            }
            set
            {
                Set(ref _displayedContractPrice, value);
            }
        }

        public bool IsNewToQuote { get; set; }

        internal override bool AutoGenerateReference()
        {
            if (this.NumberingSystem.NumberingMethod != NumberingMethod.None)
            {
                CompanyProfile customer = ManagerBCMapper.Instance.GetManagerBC<CompanyProfileManagerBC, CompanyProfile>().Get(_orderTransaction.CustomerId);
                Employee salesPerson = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>().Get(_orderTransaction.SalesPersonId);
                var numberingSystem = _numberingSystem;
                // If the numbering system cannot build a reference from these parts, false is
                // returned and the reference and sequence number are left untouched; the structure
                // reference is passed as null.
                if (NumberingSystemBC.CanGenerateReference(numberingSystem, _facility, customer, salesPerson, _project.Reference, _orderTransaction.Reference, structureReference: null, structureCategoryAlias: _structure.CategoryAlias))
                {
                    // The old sequence number is cleared so a failed generation does not leave a
                    // stale value.
                    _sequenceNumber = null;
                    // Assigning through the property raises change notification; the sequence
                    // number comes back through the out argument.
                    Reference = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().GenerateReferenceForStructure(NumberingSystem, _project.Facility, customer, salesPerson, _project.Id, _orderTransaction.Id, _structure.Id,
                                                                                                                                                  _structure.DatabaseId, _project.Reference, _orderTransaction.Reference, _structure.CategoryAlias, out _sequenceNumber);
                    // The local numberingSystem pins the callback to the system in use at
                    // generation time, while _sequenceNumber and the structure reference are read
                    // when the callback runs.
                    CancelSequenceNumber = () =>
                    {
                        ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>().HandleUnusedSequenceNumber(
                            numberingSystem,
                            _sequenceNumber,
                            _structure.Reference,
                            _facility.Business.Id,
                            _project.Facility.Id,
                            customer?.Id,
                            salesPerson?.Id,
                            _project.Id,
                            _orderTransaction.Id,
                            _structure.Id,
                            _structure.DatabaseId,
                            statusId: null);
                        // Clearing the number and the callback makes the release run once only.
                        _sequenceNumber = null;
                        CancelSequenceNumber = null;
                    };
                    return true;
                }
            }
            return false;
        }

        private void SetStructureReferenceOnTransactionCopy()
        {
            // Stays true when the manager already asks for regeneration, so only the check on the
            // next line decides that case.
            var regenerateForNewQuote = true;
            bool shouldRegenerate = _numberingSystemMBC.ShouldGenerateNewReference(_numberingSystem, doesStrOrOTMatchExistingAndOTIsNew: false, doesTransactionExist: true);

            if (!shouldRegenerate)
            {
                // When references embed the order transaction name portion, the first literal
                // occurrence of the source quote's reference is replaced with the new
                // transaction's reference: for example, "Q-100-S1" with source "Q-100" and new
                // "O-200" becomes "O-200-S1".
                if (_numberingSystemMBC.DoesNumberingSystemContainReferenceItem(_numberingSystem, ApplicationSelectionListItemType.OrderTransactionNamePortion))
                {
                    // Regex.Escape makes the source reference match as literal text, even if it
                    // contains regex symbols.
                    Regex regEx = new Regex(Regex.Escape(_sourceQuoteCopy.Reference));
                    // The replacement is skipped when the new transaction has no reference yet,
                    // leaving the copied reference as it was.
                    if (regEx.Match(_structure.Reference).Success && !string.IsNullOrWhiteSpace(_orderTransaction.Reference))
                    {
                        _structure.Reference = regEx.Replace(_structure.Reference, _orderTransaction.Reference, 1);
                    }
                }

                // The kept or rewritten reference is checked for uniqueness; true means it can
                // stay.
                regenerateForNewQuote = NumberingSystemManagerBC.IsReferenceUnique(_numberingSystem, _structure.Reference, _structure.DatabaseId, _project.Id, _orderTransaction.Id, _structure.Id);
            }

            // A new reference is generated when the manager asks for it or when the carried-over
            // reference is already taken.
            if (shouldRegenerate || !regenerateForNewQuote)
            {
                GenerateReference();
            }
        }

        /// <summary>
        /// The structure the model shows (the base's entity, as the structure it always is; the
        /// tract release builder reads its quote structure through it).
        /// </summary>
        public new Structure Entity => (Structure)base.Entity;
    }
}
