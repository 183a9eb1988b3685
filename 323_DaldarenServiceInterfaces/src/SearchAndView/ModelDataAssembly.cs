/*
 * Holds the display values of one assembly row in the search-and-view grid, with attributes
 * supplying each column's localized name, order hint and format. UpdateCommonProperties refreshes
 * the base properties first and then, only for an IConnectorGeom provider, copies unit price, unit
 * cost and model state and looks up a part code through the connector's inventory material. Every
 * setter assigns and raises PropertyChanged only when the new value differs, so a refresh that
 * writes identical values sends no notifications. The remaining properties are filled only by
 * callers outside this class.
 */
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.ComponentModel;
using static Daldaren.ServiceInterfaces.SearchAndView.ModelData;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    // The row's attachment kind (part 197's holdown sets ModelData.Attachment), not the sheet and
    // strapping attachments of Daldaren.Shared.DisplayProperties, which the using lines also name.
    using Attachment = Daldaren.ServiceInterfaces.SearchAndView.ModelData.Attachment;

    public class ModelDataAssembly : ModelDataStructural
    {
        #region private members
        private string _manufacturer;
        /// <summary>
        /// Skew and both slopes start as "-", so the row shows a dash until a caller assigns them;
        /// UpdateCommonProperties never writes these three.
        /// </summary>
        private string skew = "-";
        private string slopeSupported = "-";
        private string slopeSupporting = "-";
        private Daldaren.Shared.DisplayProperties.ConnectorProductType productType;
        private string product;
        private string lormenixEquivalent;
        private FlangeType flangeType;
        private FlangeOptions flangeOptions;
        private Attachment productAttachment;
        private string partCode;
        /// <summary>
        /// Cost and price hold per-unit values copied from the connector's UnitCost and UnitPrice
        /// during an update.
        /// </summary>
        private float cost;
        private float price;
        private string supportingMember;
        private string supportedMember;
        private ModelDataLinearFraming.ModelState displayModelState;
        private Daldaren.Shared.DisplayProperties.ForcePerUnitLength stiffness;
        #endregion

        /// <summary>
        /// Both constructors only pass their arguments to ModelDataStructural; the provider
        /// overload also hands the data source to the base.
        /// </summary>
        public ModelDataAssembly(Guid id) : base(id) { }
        public ModelDataAssembly(IModelDataProvider data, Guid id) : base(data, id) { }

        /// <summary>
        /// Browsable(false) hides the group from property browsers; the row always reports
        /// ModelDataGroup.Assembly.
        /// </summary>
        [Browsable(false)]
        public override Daldaren.Shared.ModelDataGroup GroupType => ModelDataGroup.Assembly;

        internal override void UpdateCommonProperties(IModelDataProvider provider, JobDetails jobSettings)
        {
            // The base refresh runs for every provider, before the connector cast, so base columns
            // are updated even when the provider is not a connector.
            base.UpdateCommonProperties(provider, jobSettings);
            IConnectorGeom connector = provider as IConnectorGeom;
            // For a provider that is not an IConnectorGeom, price, cost, part code and model state
            // are not reset and keep whatever they held before.
            if (connector != null)
            {
                // Assigning through the properties rather than the fields is what raises
                // PropertyChanged for Price and Cost when they change.
                Price = connector.UnitPrice;
                Cost = connector.UnitCost;

                // The part code depends on two inputs: the inventory material found from the
                // connector's ConnectorID and the facility accessor taken from the job settings.
                var mat = Daldaren.SuiteHelpers.Materials.GetInventoryMaterial(connector.ConnectorID);
                // PartCode is set through its property, so PropertyChanged is raised for
                // PartCode when it changes during this update.
                PartCode = SuiteHelpers.Materials.GetPartCode(mat, jobSettings.FacilityAccessor);

                DisplayModelState = connector.ModelState;
            }
        }

        #region Public Properties
        [LocDisplayName(Strings.ID.Strings_23732)]
        [ColumnOrderHint(5)]
        public string Manufacturer
        {
            get => _manufacturer;
            set
            {
                // String != is an ordinal comparison, so changing "abc" to "ABC" counts as a
                // change and raises the event, while reassigning "abc" does not.
                if (_manufacturer != value)
                {
                    _manufacturer = value;
                    RaisePropertyChanged(nameof(Manufacturer));
                }
            }
        }

        [ColumnOrderHint(17)]
        [LocDisplayName(Strings.ID.Strings_23395)]
        public IntelligentString SlopeSupporting
        {
            get => slopeSupporting;
            set
            {
                if (slopeSupporting != value)
                {
                    slopeSupporting = value;
                    RaisePropertyChanged(nameof(SlopeSupporting));
                }
            }
        }

        [ColumnOrderHint(18)]
        [LocDisplayName(Strings.ID.Strings_23396)]
        public IntelligentString SlopeSupported
        {
            get => slopeSupported;
            set
            {
                if (slopeSupported != value)
                {
                    slopeSupported = value;
                    RaisePropertyChanged(nameof(SlopeSupported));
                }
            }
        }


        [ColumnOrderHint(19)]
        [LocDisplayName(Strings.ID.Strings_23397)]
        public IntelligentString SkewSupported
        {
            get => skew;
            set
            {
                if (skew != value)
                {
                    skew = value;
                    RaisePropertyChanged(nameof(SkewSupported));
                }
            }
        }

        /// <summary>
        /// Unlike ModelDataFastener, whose Type is a plain string, this row types the connector
        /// product as ConnectorProductType from Daldaren.Shared.DisplayProperties.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_23688)]
        [ColumnOrderHint(10)]
        public Daldaren.Shared.DisplayProperties.ConnectorProductType Type
        {
            get => productType;
            set
            {
                if (productType != value)
                {
                    productType = value;
                    RaisePropertyChanged(nameof(Type));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_23731)]
        [ColumnOrderHint(12)]
        public string Product
        {
            get => product;
            set
            {
                if (product != value)
                {
                    product = value;
                    RaisePropertyChanged(nameof(Product));
                }
            }
        }

        /// <summary>
        /// LormenixEquivalent is the only property in this class tagged with a ModelDataLicense
        /// category.
        /// </summary>
        [ModelDataLicense(LicenseCategory.DevelopmentKit)]
        [LocDisplayName(Strings.ID.Strings_11034)]
        [ColumnOrderHint(13)]
        public string LormenixEquivalent
        {
            get => lormenixEquivalent;
            set
            {
                if (lormenixEquivalent != value)
                {
                    lormenixEquivalent = value;
                    RaisePropertyChanged(nameof(LormenixEquivalent));
                }
            }
        }

        /// <summary>
        /// UpdateCommonProperties copies this value from the connector's ModelState.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_23746)]
        [ColumnOrderHint(18)]
        public ModelDataLinearFraming.ModelState DisplayModelState
        {
            get => displayModelState;
            set
            {
                if (displayModelState != value)
                {
                    displayModelState = value;
                    RaisePropertyChanged(nameof(DisplayModelState));
                }
            }
        }
        /// <summary>
        /// Flange type, flange options and attachment are never written by UpdateCommonProperties;
        /// they change only when a caller sets them.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_11038)]
        [ColumnOrderHint(19)]
        public FlangeType ProductFlangeType
        {
            get => flangeType;
            set
            {
                if (flangeType != value)
                {
                    flangeType = value;
                    RaisePropertyChanged(nameof(ProductFlangeType));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_11040)]
        [ColumnOrderHint(20)]
        public FlangeOptions ProductFlangeOptions
        {
            get => flangeOptions;
            set
            {
                if (flangeOptions != value)
                {
                    flangeOptions = value;
                    RaisePropertyChanged(nameof(ProductFlangeOptions));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_11044)]
        [ColumnOrderHint(21)]
        public Attachment ProductAttachment
        {
            get => productAttachment;
            set
            {
                if (productAttachment != value)
                {
                    productAttachment = value;
                    RaisePropertyChanged(nameof(ProductAttachment));
                }
            }
        }

        /// <summary>
        /// Filled by UpdateCommonProperties from the inventory material lookup; a caller may also
        /// set it directly.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_17292)]
        [ColumnOrderHint(23)]
        public IntelligentString PartCode
        {
            get => partCode;
            set
            {
                if (partCode != value)
                {
                    partCode = value;
                    RaisePropertyChanged(nameof(PartCode));
                }
            }
        }

        /// <summary>
        /// "c2" is the .NET currency format with two decimals, so when applied a cost of 12.5
        /// formats as 12.50 in the current culture's currency style.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_11076)]
        [ColumnOrderHint(24)]
        [FormatString("c2")]
        public float Cost
        {
            get => cost;
            set
            {
                // Because NaN never equals itself, assigning NaN raises PropertyChanged on every
                // assignment, even when NaN is already stored.
                if (cost != value)
                {
                    cost = value;
                    RaisePropertyChanged(nameof(Cost));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_11078)]
        [ColumnOrderHint(26)]
        [FormatString("c2")]
        public float Price
        {
            get => price;
            set
            {
                if (price != value)
                {
                    price = value;
                    RaisePropertyChanged(nameof(Price));
                }
            }
        }

        /// <summary>
        /// Supporting and supported member names are set only by callers; UpdateCommonProperties
        /// leaves them unchanged.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_23650)]
        [ColumnOrderHint(16)]
        public string SupportingMember
        {
            get => supportingMember;
            set
            {
                if (supportingMember != value)
                {
                    supportingMember = value;
                    RaisePropertyChanged(nameof(SupportingMember));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_23649)]
        [ColumnOrderHint(16)]
        public string SupportedMember
        {
            get => supportedMember;
            set
            {
                if (supportedMember != value)
                {
                    supportedMember = value;
                    RaisePropertyChanged(nameof(SupportedMember));
                }
            }
        }



        [LocDisplayName(Strings.ID.Strings_25092)]
        [ColumnOrderHint(30)]
        public ForcePerUnitLength Stiffness
        {
            // Each read builds a new ForcePerUnitLength from the stored value and sets Format2 as
            // the display unit size on that returned instance only; the getter never assigns the
            // field.
            get
            {
                ForcePerUnitLength forcePerUnitLength = new ForcePerUnitLength(stiffness);
                forcePerUnitLength.DisplayUnitSizeFormat = LormeNix.DisplayProperties.UnitDisplayTypes.UnitSize.Format2;
                return forcePerUnitLength;
            }
            set
            {
                // The setter keeps the given instance and compares it with the stored one using
                // the type's != operator.
                if (stiffness != value)
                {
                    stiffness = value;
                    RaisePropertyChanged(nameof(Stiffness));
                }
            }
        }
        #endregion
    }
}
