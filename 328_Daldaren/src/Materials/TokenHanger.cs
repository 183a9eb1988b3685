/*
 * Holds the catalogue data for a hanger material on top of the shared TokenMaterial fields. That
 * data is its region, connector application, series identity, model and a set of float prices,
 * including surcharges for skew, slope, open or closed top and flange variations. Each property
 * reads and writes its backing field directly, with no computation or validation. All three
 * constructors first pass the common material arguments to the TokenMaterial base; one then fills
 * the hanger fields with defaults, one takes every value explicitly, and one copies another
 * hanger. Nothing here combines the prices, so any total is worked out by the callers that read
 * them.
 */
using System;
using System.Globalization;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.MaterialsAPI.Model;

namespace Daldaren.Materials
{
    /// <summary>
    /// Every constructor forwards the identity, category, inventory, rotation, display and actual
    /// size arguments to TokenMaterial before setting the hanger-specific fields below.
    /// </summary>
    public class TokenHanger : TokenMaterial, ITokenHanger
    {
        /// <summary>
        /// Region the hanger data applies to. The defaults constructor builds a United States
        /// region, while the copy constructor shares the source's RegionInfo object rather than
        /// creating a new one.
        /// </summary>
        private System.Globalization.RegionInfo _country;
        private MetalConnectorApplication _application;
        /// <summary>
        /// Identifies the connector series this hanger belongs to; the defaults constructor leaves
        /// it at the default Guid value.
        /// </summary>
        private Guid _metalConnectorSeriesID;
        private string _series;
        private string _model;
        /// <summary>
        /// Prices are plain floats with no currency kept beside them other than the region. Each
        /// starts at zero in the defaults constructor, and nothing here rejects negative values.
        /// </summary>
        private float _listPrice;
        private float _installPrice;
        private float _setupCostPerSeries;
        private float _skewPrice;
        private float _slopePrice;
        /// <summary>
        /// Stored as its own value, not derived from SkewPrice and SlopePrice, so setting those two
        /// leaves this one unchanged.
        /// </summary>
        private float _slopeAndSkewPrice;
        private float _openCloseTopPrice;
        private float _reverseFlangePrice;
        private float _flangeOffsetPrice;
        private float _flangeSlopePrice;

        //-------------------------------------------------------------------------------
        public System.Globalization.RegionInfo Country
        {
            get { return _country; }
            set { _country = value; }
        }
        //-------------------------------------------------------------------------------
        public MetalConnectorApplication Application
        {
            get { return _application; }
            set { _application = value; }
        }
        //-------------------------------------------------------------------------------
        public Guid MetalConnectorSeriesID
        {
            get { return _metalConnectorSeriesID; }
            set { _metalConnectorSeriesID = value; }
        }
        //-------------------------------------------------------------------------------
        public string Series
        {
            get { return _series; }
            set { _series = value; }
        }
        //-------------------------------------------------------------------------------
        public string Model
        {
            get { return _model; }
            set { _model = value; }
        }
        //-------------------------------------------------------------------------------
        public float ListPrice
        {
            get { return _listPrice; }
            set { _listPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float InstallPrice
        {
            get { return _installPrice; }
            set { _installPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float SetupCostPerSeries
        {
            get { return _setupCostPerSeries; }
            set { _setupCostPerSeries = value; }
        }
        //-------------------------------------------------------------------------------
        public float SkewPrice
        {
            get { return _skewPrice; }
            set { _skewPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float SlopePrice
        {
            get { return _slopePrice; }
            set { _slopePrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float SlopeAndSkewPrice
        {
            get { return _slopeAndSkewPrice; }
            set { _slopeAndSkewPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float OpenCloseTopPrice
        {
            get { return _openCloseTopPrice; }
            set { _openCloseTopPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float ReverseFlangePrice
        {
            get { return _reverseFlangePrice; }
            set { _reverseFlangePrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float FlangeOffsetPrice
        {
            get { return _flangeOffsetPrice; }
            set { _flangeOffsetPrice = value; }
        }
        //-------------------------------------------------------------------------------
        public float FlangeSlopePrice
        {
            get { return _flangeSlopePrice; }
            set { _flangeSlopePrice = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenHanger(Guid materialID, string name, string alternateID,
                              MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                              bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed,
                   actualWidth, actualDepth)
        {
            // Defaults are the United States region, the Miscellaneous application, empty series
            // and model strings and zero for every price. A new RegionInfo is built for each
            // hanger, so two hangers made this way hold equal but separate region objects.
            _country = new System.Globalization.RegionInfo("US");
            _application = MetalConnectorApplication.Miscellaneous;
            // new Guid() yields Guid.Empty rather than a freshly generated value, so every hanger
            // built with this constructor has the same series ID until MetalConnectorSeriesID is
            // assigned.
            _metalConnectorSeriesID = new Guid();
            // Empty strings rather than null, so Series and Model can be read without a null check
            // straight after this constructor.
            _series = "";
            _model = "";
            _listPrice = 0;
            _installPrice = 0;
            _setupCostPerSeries = 0;
            _skewPrice = 0;
            _slopePrice = 0;
            _slopeAndSkewPrice = 0;
            _openCloseTopPrice = 0;
            _reverseFlangePrice = 0;
            _flangeOffsetPrice = 0;
            _flangeSlopePrice = 0;
        }
        //-------------------------------------------------------------------------------
        public TokenHanger(Guid materialID, string name, string alternateID,
                              MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                              bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                              System.Globalization.RegionInfo country, MetalConnectorApplication application,
                              Guid metalConnectorSeriesID, string series, string model, float listPrice,
                              float installPrice, float setupCostPerSeries, float skewPrice, float slopePrice,
                              float slopeAndSkewPrice, float openCloseTopPrice, float reverseFlangePrice,
                              float flangeOffsetPrice, float flangeSlopePrice)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed,
                    actualWidth, actualDepth)
        {
            // Stores each argument exactly as given: there is no null check on country, series or
            // model and no range check on the prices, so a null or negative value passed in is
            // kept.
            _country = country;
            _application = application;
            _metalConnectorSeriesID = metalConnectorSeriesID;
            _series = series;
            _model = model;
            _listPrice = listPrice;
            _installPrice = installPrice;
            _setupCostPerSeries = setupCostPerSeries;
            _skewPrice = skewPrice;
            _slopePrice = slopePrice;
            _slopeAndSkewPrice = slopeAndSkewPrice;
            _openCloseTopPrice = openCloseTopPrice;
            _reverseFlangePrice = reverseFlangePrice;
            _flangeOffsetPrice = flangeOffsetPrice;
            _flangeSlopePrice = flangeSlopePrice;
        }
        //-------------------------------------------------------------------------------
        public TokenHanger(TokenHanger tokenHanger)
            : base(tokenHanger)
        {
            // Copies field by field from another hanger after the base copy constructor has run.
            // Only the RegionInfo is a shared reference; the strings are immutable and the Guid
            // and prices are copied as values, so changing those on the copy does not alter the
            // source.
            _country = tokenHanger._country;
            _application = tokenHanger._application;
            _metalConnectorSeriesID = tokenHanger._metalConnectorSeriesID;
            _series = tokenHanger._series;
            _model = tokenHanger._model;
            _listPrice = tokenHanger._listPrice;
            _installPrice = tokenHanger._installPrice;
            _setupCostPerSeries = tokenHanger._setupCostPerSeries;
            _skewPrice = tokenHanger._skewPrice;
            _slopePrice = tokenHanger._slopePrice;
            _slopeAndSkewPrice = tokenHanger._slopeAndSkewPrice;
            _openCloseTopPrice = tokenHanger._openCloseTopPrice;
            _reverseFlangePrice = tokenHanger._reverseFlangePrice;
            _flangeOffsetPrice = tokenHanger._flangeOffsetPrice;
            _flangeSlopePrice = tokenHanger._flangeSlopePrice;
        }
    }
}
