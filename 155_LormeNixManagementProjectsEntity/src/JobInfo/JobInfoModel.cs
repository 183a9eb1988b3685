/*
 * Combines an optional order-transaction job info and an optional structure job info into one
 * change-notifying view. Each property reads through to its source and gives null when that source
 * is missing; setters write and raise PropertyChanged only when the source exists. The contract
 * price is fixed at construction, and the assigned contacts are merged once in the constructor, so
 * later changes to either source's contacts do not reach AssignedContacts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobInfo
{
    public sealed class JobInfoModel : ObservableObject
    {
        private readonly IOrderTransactionJobInfo _orderTransactionJobInfo;
        private readonly IStructureJobInfo _structureJobInfo;


        public JobInfoModel(IOrderTransactionJobInfo orderTransactionJobInfo, IStructureJobInfo structureJobInfo, decimal? contractPrice)
        {
            _orderTransactionJobInfo = orderTransactionJobInfo;
            _structureJobInfo = structureJobInfo;

            ContractPrice = contractPrice;

            // Runs after both sources are stored, because the merge reads them.
            AssignedContacts = new ObservableCollection<AssignedContactModel>(GetUniqueAssignedContacts());

        }


        public ApplicationSelectionListModel Category
        {
            get => _structureJobInfo?.Category;
            set
            {
                // Unlike StructureName and PurchaseOrderNumber, the Category, Customer and
                // SalesPerson setters do not compare values, so setting the same value still
                // raises PropertyChanged.
                if (HasStructureJobInfo)
                {
                    _structureJobInfo.Category = value;
                    OnPropertyChanged(nameof(Category));
                }
            }
        }

        public decimal? ContractPrice { get; }


        public CompanyProfileModel Customer
        {
            get => _orderTransactionJobInfo?.Customer;
            set
            {
                if (HasOrderTransactionJobInfo)
                {
                    _orderTransactionJobInfo.Customer = value;
                    OnPropertyChanged(nameof(Customer));
                }
            }
        }


        public EmployeeModel SalesPerson
        {
            get => _orderTransactionJobInfo?.SalesEmployee;
            set
            {
                if (HasOrderTransactionJobInfo)
                {
                    _orderTransactionJobInfo.SalesEmployee = value;
                    OnPropertyChanged(nameof(SalesPerson));
                }
            }
        }

        public string StructureName
        {
            get => _structureJobInfo?.StructureName;
            set
            {
                // Skips both the write and the notification when the value is unchanged, using
                // ordinal string equality.
                if (HasStructureJobInfo && _structureJobInfo.StructureName != value)
                {
                    _structureJobInfo.StructureName = value;
                    OnPropertyChanged(nameof(StructureName));
                }
            }
        }

        public string PurchaseOrderNumber
        {
            get => _structureJobInfo?.PurchaseOrderNumber;
            set
            {
                if (HasStructureJobInfo && _structureJobInfo.PurchaseOrderNumber != value)
                {
                    _structureJobInfo.PurchaseOrderNumber = value;
                    OnPropertyChanged(nameof(PurchaseOrderNumber));
                }
            }
        }


        public ObservableCollection<AssignedContactModel> AssignedContacts { get; }

        /// <summary>
        /// True whenever either source exists, even when the merged collection is empty.
        /// </summary>
        public bool HasAssignedContacts => HasOrderTransactionJobInfo || HasStructureJobInfo;

        public bool HasOrderTransactionJobInfo => _orderTransactionJobInfo != null;

        public bool HasContractPrice => ContractPrice.HasValue;

        public bool HasStructureJobInfo => _structureJobInfo != null;


        public bool TryGetNewPurchaseOrderNumbers(out PurchaseOrderNumberModel purchaseOrderNumberModel)
        {
            bool isNew = false;
            purchaseOrderNumberModel = null;

            // Gives true with the model only when structure info exists, its purchase order number
            // model is set and IsNew is true; every other case returns false with a null out
            // value.
            if (_structureJobInfo?.PurchaseOrderNumberModel?.IsNew == true)
            {
                isNew = true;
                purchaseOrderNumberModel = _structureJobInfo.PurchaseOrderNumberModel;
            }

            return isNew;
        }

        private IEnumerable<AssignedContactModel> GetUniqueAssignedContacts()
        {
            var uniqueAssignedContacts = new List<AssignedContactModel>();

            if (_structureJobInfo != null)
            {
                // Structure contacts go in first and are not deduplicated among themselves.
                uniqueAssignedContacts.AddRange(_structureJobInfo.AssignedContacts);
            }

            if (_orderTransactionJobInfo != null)
            {
                foreach (var assignedContact in _orderTransactionJobInfo.AssignedContacts)
                {
                    // Checks against the growing list, so duplicates inside the order-transaction
                    // list are dropped too. Example: structure has (C1, Sales); order has (C1,
                    // Sales), (C1, Install), (C1, Install); the result is the structure's (C1,
                    // Sales) and one (C1, Install). Role comparison is ordinal and case-sensitive.
                    if (!uniqueAssignedContacts.Any(x => x.ContactId == assignedContact.ContactId && x.Role == assignedContact.Role))
                    {
                        uniqueAssignedContacts.Add(assignedContact);
                    }
                }
            }

            return uniqueAssignedContacts;
        }
    }
}
