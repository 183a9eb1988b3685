/*
 * Holds the display values of one fastener row, an additional product listed in the connector
 * group of the search-and-view grid. UpdateCommonProperties acts only when the provider is an
 * IAdditionalProductEntity whose Parent is an IConnectorGeom: it then refreshes the base
 * properties and copies the parent connector's unit price, unit cost and model state. In every
 * other case it changes nothing at all. Setters raise PropertyChanged only when the value actually
 * differs; manufacturer, product, flange, attachment, member, slope, skew and stiffness values
 * come only from callers.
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

    public class ModelDataFastener : ModelDataAdditionalProduct
    {
        #region private members
        private string _manufacturer;
        /// <summary>
        /// The product type is kept as a plain string here, while ModelDataAssembly uses
        /// ConnectorProductType.
        /// </summary>
        private string productType;
        private string product;
        private string lormenixEquivalent;
        /// <summary>
        /// Flange and attachment values are exposed under Connector-prefixed names:
        /// ConnectorFlangeType, ConnectorFlangeOptions and ConnectorAttachment.
        /// </summary>
        private FlangeType flangeType;
        private FlangeOptions flangeOptions;
        private Attachment connectorAttachment;
        private float cost;
        private float price;
        private string supportingMember;
        private string supportedMember;
        private ModelDataLinearFraming.ModelState displayModelState;
        private Daldaren.Shared.DisplayProperties.ForcePerUnitLength stiffness;
        /// <summary>
        /// Skew and slopes start as "-" and are never written by UpdateCommonProperties, so they
        /// show a dash until a caller sets them.
        /// </summary>
        private string skew = "-";
        private string slopeSupported = "-";
        private string slopeSupporting = "-";
        #endregion

        /// <summary>
        /// The constructors forward only to ModelDataAdditionalProduct; the second also passes the
        /// data provider along.
        /// </summary>
        public ModelDataFastener(Guid id) : base(id) { }
        public ModelDataFastener(IModelDataProvider data, Guid id) : base(data, id) { }

        /// <summary>
        /// Fastener rows report ModelDataGroup.Connector, hidden from property browsers by
        /// Browsable(false).
        /// </summary>
        [Browsable(false)]
        public override Daldaren.Shared.ModelDataGroup GroupType => ModelDataGroup.Connector;

        /// <summary>
        /// Unlike the base-first order in ModelDataAssembly, this override calls the base refresh
        /// only after confirming a connector parent.
        /// </summary>
        internal override void UpdateCommonProperties(IModelDataProvider provider, JobDetails jobSettings)
        {
            // A provider that is not an IAdditionalProductEntity skips the whole refresh, base
            // properties included.
            IAdditionalProductEntity additionalProduct = provider as IAdditionalProductEntity;
            if (additionalProduct != null)
            {
                //connector can be null in Cassette view where we only care about showing the additional product
                IConnectorGeom connector = additionalProduct.Parent as IConnectorGeom;
                if (connector != null)
                {

                    // The base refresh runs only inside both checks, so a row whose additional
                    // product has no connector parent keeps its earlier base values too.
                    base.UpdateCommonProperties(provider, jobSettings);

                    // Price and cost come from the parent connector's unit values, not from the
                    // additional product itself.
                    Price = connector.UnitPrice;
                    Cost = connector.UnitCost;

                    // Unlike ModelDataAssembly, no part code is looked up here; model state is the
                    // last value copied.
                    DisplayModelState = connector.ModelState;
                }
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
                // The setters compare before assigning, so rewriting an unchanged value raises no
                // PropertyChanged; string comparison is ordinal, so "Nail" to "NAIL" does raise
                // it.
                if (_manufacturer != value)
                {
                    _manufacturer = value;
                    RaisePropertyChanged(nameof(Manufacturer));
                }
            }
        }

        /// <summary>
        /// Type is a free string, so any text a caller assigns is shown as is.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_23688)]
        [ColumnOrderHint(10)]
        public string Type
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
        /// The only property in this class carrying a ModelDataLicense attribute.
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

        [LocDisplayName(Strings.ID.Strings_11038)]
        [ColumnOrderHint(19)]
        public FlangeType ConnectorFlangeType
        {
            get => flangeType;
            set
            {
                if (flangeType != value)
                {
                    flangeType = value;
                    RaisePropertyChanged(nameof(ConnectorFlangeType));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_11040)]
        [ColumnOrderHint(20)]
        public FlangeOptions ConnectorFlangeOptions
        {
            get => flangeOptions;
            set
            {
                if (flangeOptions != value)
                {
                    flangeOptions = value;
                    RaisePropertyChanged(nameof(ConnectorFlangeOptions));
                }
            }
        }

        [LocDisplayName(Strings.ID.Strings_11044)]
        [ColumnOrderHint(21)]
        public Attachment ConnectorAttachment
        {
            get => connectorAttachment;
            set
            {
                if (connectorAttachment != value)
                {
                    connectorAttachment = value;
                    RaisePropertyChanged(nameof(ConnectorAttachment));
                }
            }
        }

        /// <summary>
        /// With the "c2" currency format, a cost of 3.456 displays rounded to two decimals as 3.46
        /// in the current culture's currency style.
        /// </summary>
        [LocDisplayName(Strings.ID.Strings_11076)]
        [ColumnOrderHint(24)]
        [FormatString("c2")]
        public float Cost
        {
            get => cost;
            set
            {
                // NaN never compares equal, so storing NaN raises PropertyChanged on each
                // assignment.
                if (cost != value)
                {
                    cost = value;
                    RaisePropertyChanged(nameof(Cost));
                }
            }
        }

        /// <summary>
        /// Price shares the c2 format and the same change check as Cost; both are copied together
        /// from the connector in an update.
        /// </summary>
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
        /// Member names and the flange, attachment, slope and skew values are not touched by
        /// UpdateCommonProperties.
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

        /// <summary>
        /// Set by UpdateCommonProperties from the parent connector's ModelState.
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
        [LocDisplayName(Strings.ID.Strings_25092)]
        [ColumnOrderHint(30)]
        public ForcePerUnitLength Stiffness
        {
            // Every read returns a new ForcePerUnitLength built from the stored stiffness, with
            // Format2 set as its display unit size on that instance.
            get
            {
                ForcePerUnitLength forcePerUnitLength = new ForcePerUnitLength(stiffness);
                forcePerUnitLength.DisplayUnitSizeFormat = LormeNix.DisplayProperties.UnitDisplayTypes.UnitSize.Format2;
                return forcePerUnitLength;
            }
            set
            {
                // The setter stores the given instance itself, compared with the old one through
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
