/*
 * Holds the system-wide configuration as one cacheable entity: feature toggles, volume-calculation
 * options, design-program aliases, credit and payment defaults, and delivery-cost inputs. Nearly
 * every setter goes through the inherited Set helper. The three selection-list properties use the
 * bool that Set returns to copy the chosen item's Id into the matching nullable id property, so
 * the id follows the object but not the reverse. XML serialization skips those object properties
 * and DefaultUnitScheme, so only the ids travel in XML. Clone produces a shallow copy.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// GuidAttribute fixes the value Type.GUID reports for this class. Serializable allows binary
    /// serialization of every field, including those behind properties marked XmlIgnore.
    /// </summary>
    [PersistentlySerializable]
    [Guid("17809323-a706-4d12-a909-8e49ee56795c")]
    [Serializable]
    public class SystemSettings : CacheableEntity
    {
        #region Private Variables
        /// <summary>
        /// No constructor is declared, so every boolean starts false and a new SystemSettings has
        /// every toggle off until values are loaded or set.
        /// </summary>
        private bool _includeTandIBracing;
        private bool _canEditAllEntityTypes;
        private bool _enableImportComponent;
        private bool _enableRoundedNominalVolume;
        private bool _isBusinessHierarchyActivated;
        private bool _isSimplifiedProjectInputActivated;
        private bool _enableEngineeringJobFile;
        private bool _exportEngineeringJobFile;
        private bool _onlyCopyDesignArtifactsOnImport;
        private bool _preventOutputWithIndeterminateConnectorDesigns;
        private bool _isTermsOfPaymentList;
        private bool _isMethodOfPaymentList;
        private bool _hasNewOTReference;
        private bool _hasNewProjectReference;
        private bool _canSplitQuantityInDeliverySet;
        private bool _isRequireInvoiceReview;
        private bool _notUseSetGrouping;
        /// <summary>
        /// Kept as text. Nothing in this class parses it, so the code that reads it decides the
        /// format and how an empty or non-numeric value is treated.
        /// </summary>
        private string _excludeSpansLessThan;
        private bool _isActiveNewCompany;
        private bool _isTaxonFreightNewCompany;
        private bool _hasNewDeliverySetReference;
        private bool _hasNewInvoiceReference;
        private bool _canEditTrussTypeAndFamily;

        /// <summary>
        /// Each selection-list link below is stored twice: as a nullable id and as an
        /// ApplicationSelectionListItem object tied to it by the Associate attribute. A null id
        /// means no item is chosen.
        /// </summary>
        private Guid? _creditRatingId;
        [Associate("_creditRatingId")]
        private ApplicationSelectionListItem _creditRating;

        private Guid? _creditStatusId;
        [Associate("_creditStatusId")]
        private ApplicationSelectionListItem _creditStatus;

        private Guid? _paymentTypeId;
        [Associate("_paymentTypeId")]
        private ApplicationSelectionListItem _paymentType;

        private string _companyAttachmentPath;
        private string _defaultUnitScheme;

        private UsePercent _usePercent;

        private bool _includeSheathingInVolumeCalculations;
        private bool _isStockLengthUsedForActualVolumeCalculation;
        private bool _isStockLengthUsedForNominalVolumeCalculation;
        private bool _isRoundedNominalSizesUsedForNominalVolumeCalculation;
        private bool _useSecondaryDesignProgram;
        private string _primaryDesignProgramAlias;
        private string _secondaryDesignProgramAlias;
        private string _secondaryDesignProgramConfigurationCode;
        private int _supplierGroupReferenceNumberCounter;
        private bool _showAllCommunicateWithProductionOptions;
        /// <summary>
        /// These nullable ids default to null, meaning no default selection-list item is chosen.
        /// </summary>
        private Guid? _defaultTractQuoteSelectionListItemId;
        private Guid? _defaultTractReleaseBuilderSelectionListItemId;
        private ItemSummaryValuesConfiguration _itemSummaryValuesConfiguration;

        /// <summary>
        /// A byte, so the polling rate ranges from 0 to 255 minutes; an int of 300 cast to byte in
        /// an unchecked context becomes 44.
        /// </summary>
        private byte _notificationPollingRateInMinutes;

        private int _itemSyncLimit;
        private bool _hideApplyTaxField;
        private bool _hideTrussLibraryField;
        private bool _includeScabBracing;
        private bool _hideIncludeScabBracingField;
        /// <summary>
        /// The delivery-cost inputs are nullable, so null (no value given) stays distinct from an
        /// entered zero.
        /// </summary>
        private double? _minimumDistanceToSite;
        private decimal? _fixedCost;
        private decimal? _dropCharge;
        private decimal? _costPerDistance;
        private DistributionLevel _distributionLevel;
        private DeliveryCostMethod _deliveryCostMethods;
        #endregion

        #region Public Properties

        public bool IncludeTandIBracing
        {
            get { return _includeTandIBracing; }
            // Set is the inherited helper used by almost every setter here. The CreditRating,
            // CreditStatus and PaymentType setters use its bool result to decide whether to update
            // the matching id.
            set { Set(ref _includeTandIBracing, value); }
        }

        public bool CanEditAllEntityTypes
        {
            get { return _canEditAllEntityTypes; }
            set { Set(ref _canEditAllEntityTypes, value); }
        }

        public bool EnableImportComponent
        {
            get { return _enableImportComponent; }
            set { Set(ref _enableImportComponent, value); }
        }

        public bool EnableRoundedNominalVolume
        {
            get { return _enableRoundedNominalVolume; }
            set { Set(ref _enableRoundedNominalVolume, value); }
        }

        public bool EnableEngineeringJobFile
        {
            get { return _enableEngineeringJobFile; }
            set { Set(ref _enableEngineeringJobFile, value); }
        }

        public bool ExportEngineeringJobFile
        {
            get { return _exportEngineeringJobFile; }
            set { Set(ref _exportEngineeringJobFile, value); }
        }

        public bool OnlyCopyDesignArtifactsOnImport
        {
            get { return _onlyCopyDesignArtifactsOnImport; }
            set { Set(ref _onlyCopyDesignArtifactsOnImport, value); }
        }

        public bool PreventOutputWithIndeterminateConnectorDesigns
        {
            get { return _preventOutputWithIndeterminateConnectorDesigns; }
            set { Set(ref _preventOutputWithIndeterminateConnectorDesigns, value); }
        }

        public bool ShowAllCommunicateWithProductionOptions
        {
            get { return _showAllCommunicateWithProductionOptions; }
            set { Set(ref _showAllCommunicateWithProductionOptions, value); }
        }

        public bool HideApplyTaxField
        {
            get { return _hideApplyTaxField; }
            set { Set(ref _hideApplyTaxField, value); }
        }

        public bool HideTrussLibraryField
        {
            get { return _hideTrussLibraryField; }
            set { Set(ref _hideTrussLibraryField, value); }
        }

        public bool IncludeScabBracing
        {
            get { return _includeScabBracing; }
            set { Set(ref _includeScabBracing, value); }
        }

        public bool HideIncludeScabBracingField
        {
            get { return _hideIncludeScabBracingField; }
            set { Set(ref _hideIncludeScabBracingField, value); }
        }

        public bool IsTermsOfPaymentList
        {
            get { return _isTermsOfPaymentList; }
            set { Set(ref _isTermsOfPaymentList, value); }
        }

        public bool IsMethodOfPaymentList
        {
            get { return _isMethodOfPaymentList; }
            set { Set(ref _isMethodOfPaymentList, value); }
        }

        public bool HasNewOTReference
        {
            get { return _hasNewOTReference; }
            set { Set(ref _hasNewOTReference, value); }
        }

        public bool HasNewProjectReference
        {
            get { return _hasNewProjectReference; }
            set { Set(ref _hasNewProjectReference, value); }
        }

        public bool CanSplitQuantityInDeliverySet
        {
            get { return _canSplitQuantityInDeliverySet; }
            set { Set(ref _canSplitQuantityInDeliverySet, value); }
        }

        public bool IsRequireInvoiceReview
        {
            get { return _isRequireInvoiceReview; }
            set { Set(ref _isRequireInvoiceReview, value); }
        }

        public bool NotUseSetGrouping
        {
            get { return _notUseSetGrouping; }
            set { Set(ref _notUseSetGrouping, value); }
        }

        public bool IsActiveNewCompany
        {
            get { return _isActiveNewCompany; }
            set { Set(ref _isActiveNewCompany, value); }
        }

        public bool IsTaxOnFreightNewCompany
        {
            get { return _isTaxonFreightNewCompany; }
            set { Set(ref _isTaxonFreightNewCompany, value); }
        }

        public bool HasNewDeliverySetReference
        {
            get { return _hasNewDeliverySetReference; }
            set { Set(ref _hasNewDeliverySetReference, value); }
        }

        public bool HasNewInvoiceReference
        {
            get { return _hasNewInvoiceReference; }
            set { Set(ref _hasNewInvoiceReference, value); }
        }

        public string ExcludeSpansLessThan
        {
            get { return _excludeSpansLessThan; }
            set { Set(ref _excludeSpansLessThan, value); }
        }

        public bool CanEditTrussTypeAndFamily
        {
            get { return _canEditTrussTypeAndFamily; }
            set { Set(ref _canEditTrussTypeAndFamily, value); }
        }

        public Guid? CreditRatingId
        {
            get { return _creditRatingId; }
            // Assigning the id alone leaves _creditRating as it was, so the object and the id can
            // disagree until CreditRating is set again.
            set { Set(ref _creditRatingId, value); }
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing the object, so only CreditRatingId is
        /// serialized to XML.
        /// </summary>
        [XmlIgnore]
        public ApplicationSelectionListItem CreditRating
        {
            get { return _creditRating; }
            set
            {
                // Runs only when Set returns true. The id is read from _creditRating rather than
                // from value, so this relies on Set having stored value in the field first. A null
                // item sets the id to null, not to Guid.Empty.
                if (Set(ref _creditRating, value))
                    CreditRatingId = (value == null ? new Guid?() : _creditRating.Id);
            }
        }

        public Guid? CreditStatusId
        {
            get { return _creditStatusId; }
            set { Set(ref _creditStatusId, value); }
        }

        [XmlIgnore]
        public ApplicationSelectionListItem CreditStatus
        {
            get { return _creditStatus; }
            set
            {
                // Same pattern as CreditRating: a changed item copies its Id into CreditStatusId,
                // and a null item clears it to null.
                if (Set(ref _creditStatus, value))
                    CreditStatusId = (value == null ? new Guid?() : _creditStatus.Id);
            }
        }

        public Guid? PaymentTypeId
        {
            get { return _paymentTypeId; }
            set { Set(ref _paymentTypeId, value); }
        }

        [XmlIgnore]
        public ApplicationSelectionListItem PaymentType
        {
            get { return _paymentType; }
            set
            {
                // Same pattern again: a changed PaymentType copies its Id into PaymentTypeId, and
                // null clears the id.
                if (Set(ref _paymentType, value))
                    PaymentTypeId = (value == null ? new Guid?() : _paymentType.Id);
            }
        }

        public string CompanyAttachmentPath
        {
            get { return _companyAttachmentPath; }
            set { Set(ref _companyAttachmentPath, value); }
        }

        /// <summary>
        /// Excluded from XML serialization, so an instance read back from XML keeps this property's
        /// default unless something else sets it.
        /// </summary>
        [XmlIgnore]
        public string DefaultUnitScheme { get => _defaultUnitScheme; set => Set( ref _defaultUnitScheme, value ); }

        public bool IsBusinessHierarchyActivated
        {
            get { return _isBusinessHierarchyActivated; }
            set { Set(ref _isBusinessHierarchyActivated, value); }
        }

        public bool IsSimplifiedProjectInputActivated
        {
            get { return _isSimplifiedProjectInputActivated; }
            set { Set(ref _isSimplifiedProjectInputActivated, value); }
        }

        /// <summary>
        /// A stored counter only. Nothing in this class increments it, so any numbering that
        /// depends on it has to read, advance and save it elsewhere.
        /// </summary>
        public int SupplierGroupReferenceNumberCounter
        {
            get { return _supplierGroupReferenceNumberCounter; }
            set { Set(ref _supplierGroupReferenceNumberCounter, value); }
        }

        public Guid? DefaultTractQuoteSelectionListItemId
        {
            get { return _defaultTractQuoteSelectionListItemId; }
            set { Set(ref _defaultTractQuoteSelectionListItemId, value); }
        }

        public Guid? DefaultTractReleaseBuilderSelectionListItemId
        {
            get { return _defaultTractReleaseBuilderSelectionListItemId; }
            // Assigns the field directly instead of through Set, so whatever Set does besides
            // storing the value does not happen for this property.
            set { _defaultTractReleaseBuilderSelectionListItemId = value; }
        }

        public byte NotificationPollingRateInMinutes
        {
            get { return _notificationPollingRateInMinutes; }
            // Also assigned directly, bypassing Set like
            // DefaultTractReleaseBuilderSelectionListItemId above.
            set { _notificationPollingRateInMinutes = value; }
        }

        public int ItemSyncLimit
        {
            get { return _itemSyncLimit; }
            set { Set(ref _itemSyncLimit, value); }
        }
        
        public bool UseSecondaryDesignProgram
        {
            get { return _useSecondaryDesignProgram; }
            set { Set(ref _useSecondaryDesignProgram, value); }
        }

        public string PrimaryDesignProgramAlias
        {
            get { return _primaryDesignProgramAlias; }
            set { Set(ref _primaryDesignProgramAlias, value); }
        }

        public string SecondaryDesignProgramAlias
        {
            get { return _secondaryDesignProgramAlias; }
            set { Set(ref _secondaryDesignProgramAlias, value); }
        }

        /// <summary>
        /// The property name keeps its declared spelling, which differs from the field name;
        /// anything that binds or serializes by property name must use this exact spelling.
        /// </summary>
        public string SecondaryDesignProgramConfgurationCode
        {
            get { return _secondaryDesignProgramConfigurationCode; }
            set { Set(ref _secondaryDesignProgramConfigurationCode, value); }
        }

        public decimal? FixedCost
        {
            get { return _fixedCost; }
            set { Set(ref _fixedCost, value); }
        }

        public decimal? DropCharge
        {
            get { return _dropCharge; }
            set { Set(ref _dropCharge, value); }
        }

        public double? MinimumDistanceToSite
        {
            get { return _minimumDistanceToSite; }
            set { Set(ref _minimumDistanceToSite, value); }
        }

        public decimal? CostPerDistance
        {
            get { return _costPerDistance; }
            set { Set(ref _costPerDistance, value); }
        }

        public UsePercent UsePercent
        {
            get { return _usePercent; }
            set { Set(ref _usePercent, value); }
        }

        public DistributionLevel DistributionLevel
        {
            get { return _distributionLevel; }
            set { Set(ref _distributionLevel, value); }
        }

        public DeliveryCostMethod DeliveryCostMethods
        {
            get { return _deliveryCostMethods; }
            set { Set(ref _deliveryCostMethods, value); }
        }

        /// <summary>
        ///   Use the stock lengths in calculation.
        /// </summary>
        public bool IsStockLengthUsedForActualVolumeCalculation
        {
            get { return _isStockLengthUsedForActualVolumeCalculation; }
            set { Set( ref _isStockLengthUsedForActualVolumeCalculation, value ); }
        }

        /// <summary>
        ///   Use the stock lengths in calculation.
        /// </summary>
        public bool IsStockLengthUsedForNominalVolumeCalculation
        {
            get { return _isStockLengthUsedForNominalVolumeCalculation; }
            set { Set( ref _isStockLengthUsedForNominalVolumeCalculation, value ); }
        }

        /// <summary>
        ///   When used for nominal volume calculations the nominal sizes are rounded to the first decimal place.
        /// </summary>
        public bool IsRoundedNominalSizesUsedForNominalVolumeCalculation
        {
            get { return _isRoundedNominalSizesUsedForNominalVolumeCalculation; }
            set { Set( ref _isRoundedNominalSizesUsedForNominalVolumeCalculation, value ); }
        }

        /// <summary>
        /// Indicates if sheathing is to be included when volumes are calculated.
        /// </summary>
        public bool IncludeSheathingInVolumeCalculations
        {
            get { return _includeSheathingInVolumeCalculations; }
            set { Set( ref _includeSheathingInVolumeCalculations, value ); }
        }

        public ItemSummaryValuesConfiguration ItemSummaryValuesConfiguration
        {
            get { return _itemSummaryValuesConfiguration; }
            set { Set( ref _itemSummaryValuesConfiguration, value ); }
        }
        #endregion

        public override object Clone()
        {
            // MemberwiseClone copies each field as it stands. Value fields become independent, but
            // reference fields such as the three ApplicationSelectionListItem objects and
            // ItemSummaryValuesConfiguration are shared, so changing the contents of one of those
            // objects shows through both the clone and the original.
            return (SystemSettings)this.MemberwiseClone();
        }
    }
}
