/*
 * View model for one lot in the tract release builder, wrapping a release order transaction and
 * holding one child structure model per structure. The lot number and address properties keep a
 * local copy and write through to the transaction's job-site info when they change, so the
 * transaction entity is edited as the dialog is filled in. Reversal and orientation choices on the
 * lot are pushed down to each ReleaseStructureTractModel child through UpdateChildModels.
 */
using System.Collections.ObjectModel;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.Entity;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.TractReleaseBuilder
{
    /// <inheritdoc />
    public class ReleaseLotTractModel : OrderTransactionTractModel
    {
        /// <summary>
        /// Kept so that children added later by AddChildModel get the same project as those built
        /// in the constructor.
        /// </summary>
        private readonly Project _project;
        private readonly int _lotIndex;

        private string _lotNumber;
        private string _street;
        private string _city;
        private string _state;
        private string _postalCode;
        private bool _isReversed;
        private ObservableCollection<string> _orientations = new ();
        private long? _selectedOrientationDefinitionDbId;
        private string _selectedOrientation;

        private long? _associatedQuoteStructureDbId;

        /// <inheritdoc />
        public ReleaseLotTractModel(
            OrderTransaction transaction,
            Project project,
            TransactionStatusBlockDetail statusDetail,
            int lotIndex)
            : base(transaction, project, statusDetail)
        {
            _project = project;
            _lotIndex = lotIndex;
            // The lot number is read from the transaction, while the address starts empty for
            // street and takes city, state and postal code from the project.
            _lotNumber = transaction.JobSiteInfo.LotNumber;
            // Set on the field directly, so the transaction's own street is not overwritten here.
            _street = string.Empty;
            // City, state and postal code go through their setters, so whenever Set returns true
            // they are also written into the transaction's job-site address.
            City = project.PostalAddress.City;
            State = project.PostalAddress.State;
            PostalCode = project.PostalAddress.PostalCode;
            // The lot's site is always set to the project's site.
            transaction.JobSiteInfo.SiteDbId = project.SiteDbId;

            // An unsaved transaction starts with one blank structure row, while a saved one gets a
            // row for each structure it already holds.
            if (transaction.DatabaseId == null)
            {
                AddChildModel();
                return;
            }

            foreach (var structure in transaction.GetStructures())
            {
                ChildModels.Add(new ReleaseStructureTractModel(
                    structure,
                    transaction,
                    project));
            }
        }

        /// <summary>
        /// Order Transaction
        /// </summary>
        public OrderTransaction OrderTransaction
        {
            get { return (OrderTransaction)Entity; }
        }

        /// <summary>
        /// Is reversed
        /// </summary>
        public bool IsReversed
        {
            get => _isReversed;
            set
            {
                // Children are updated only when Set returns true for the new value.
                if (Set(ref _isReversed, value))
                {
                    UpdateChildModels<ReleaseStructureTractModel>(x => x.IsReversed = _isReversed);
                }
            }
        }

        /// <summary>
        /// Lot Number
        /// </summary>
        public string LotNumber
        {
            get => _lotNumber;
            set
            {
                if (Set(ref _lotNumber, value))
                {
                    OrderTransaction.JobSiteInfo.LotNumber = value;
                }
            }
        }

        /// <summary>
        /// Street
        /// </summary>
        public string Street
        {
            get => _street;
            set
            {
                if (Set(ref _street, value))
                {
                    OrderTransaction.JobSiteInfo.PostalAddress.Street = value;
                }
            }
        }

        /// <summary>
        /// City
        /// </summary>
        public string City
        {
            get => _city;
            set
            {
                if (Set(ref _city, value))
                {
                    OrderTransaction.JobSiteInfo.PostalAddress.City = value;
                }
            }
        }

        /// <summary>
        /// State
        /// </summary>
        public string State
        {
            get => _state;
            set
            {
                if (Set(ref _state, value))
                {
                    OrderTransaction.JobSiteInfo.PostalAddress.State = value;
                }
            }
        }

        /// <summary>
        /// Postal code
        /// </summary>
        public string PostalCode
        {
            get => _postalCode;
            set
            {
                if (Set(ref _postalCode, value))
                {
                    OrderTransaction.JobSiteInfo.PostalAddress.PostalCode = value;
                }
            }
        }

        /// <summary>
        /// Lot index
        /// </summary>
        public int LotIndex => _lotIndex;

        /// <summary>
        /// Associated Quote Structure Db Id
        /// </summary>
        public long? AssociatedQuoteStructureDbId
        {
            get => _associatedQuoteStructureDbId;
            set
            {
                _associatedQuoteStructureDbId = value;
            }
        }

        /// <summary>
        /// Selected orientation definition db id for reporting
        /// </summary>
        public long? SelectedOrientationDefinitionDbId
        {
            get => _selectedOrientationDefinitionDbId;
            set
            {
                // Each child's orientation id follows this value, which is pushed down on every
                // assignment, even an unchanged one.
                _selectedOrientationDefinitionDbId = value;
                UpdateChildModels<ReleaseStructureTractModel>(x => x.SelectedOrientationDbId = _selectedOrientationDefinitionDbId);
            }
        }

        /// <summary>
        /// Orientations
        /// </summary>
        public ObservableCollection<string> Orientations
        {
            get => _orientations;
            set => Set(ref _orientations, value);
        }

        /// <summary>
        /// Selected Orientation
        /// </summary>
        public string SelectedOrientation
        {
            get => _selectedOrientation;
            set
            {
                Set(ref _selectedOrientation, value);
                // The lot counts as reversed when the chosen orientation is the last entry of
                // Orientations. For example, with entries Standard and Mirror, choosing Mirror
                // sets it and choosing Standard clears it; with no orientations it is false. The
                // field is written directly rather than through IsReversed, and the children are
                // updated here instead.
                if (_orientations.Any())
                {
                    _isReversed = _selectedOrientation == _orientations.Last();
                    UpdateChildModels<ReleaseStructureTractModel>(x => x.IsReversed = _isReversed);
                }
                else
                {
                    _isReversed = false;
                    UpdateChildModels<ReleaseStructureTractModel>(x => x.IsReversed = false);
                }
            }
        }

        /// <summary>
        /// Add a single child model
        /// </summary>
        internal void AddChildModel()
        {
            // The new blank structure inherits the lot's current reversal flag.
            var child = new ReleaseStructureTractModel(
                new Structure(),
                OrderTransaction,
                _project)
            { IsReversed = _isReversed };
            ChildModels.Add(child);
        }
    }
}
