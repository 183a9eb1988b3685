/*
 * Holds the data for a steel bracing material on top of TokenMaterial. That data is its region,
 * connector application, series, list and install prices, length, steel gauge, wall height,
 * install angle, plate and stud nailing descriptions, maximum load and strap shape. Properties
 * read and write their fields with no checks. The defaults constructor applies fixed values, the
 * full one takes every value, and the copy constructor duplicates another bracing's fields after
 * the base copy.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.MaterialsAPI;
using System.Globalization;

namespace Daldaren.Materials
{
    public class TokenSteelBracing : TokenMaterial, ITokenSteelBracing
    {
        /// <summary>
        /// Same region and application pairing as the hanger material: the defaults constructor
        /// sets the United States region and the Miscellaneous application.
        /// </summary>
        private System.Globalization.RegionInfo _country;
        private MetalConnectorApplication _application;
        private string _series;
        private float _listPrice;
        private float _installPrice;
        private float _length;
        /// <summary>
        /// Held as an int; the full constructor's parameter for it is named gauge rather than
        /// steelGauge.
        /// </summary>
        private int _steelGauge;
        private float _wallHeight;
        /// <summary>
        /// Stored as a plain float with no unit kept beside it, and nothing checks its range.
        /// </summary>
        private float _installAngle;
        /// <summary>
        /// Nailing is described by free text for both plates and studs, and nothing here parses or
        /// validates these strings.
        /// </summary>
        private string _plateNails;
        private string _studNails;
        /// <summary>
        /// Starts at zero and is not checked against length, gauge or angle when set.
        /// </summary>
        private float _maxLoad;
        private string _strapShape;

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
        public string Series
        {
            get { return _series; }
            set { _series = value; }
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
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }
        //-------------------------------------------------------------------------------
        public int SteelGauge
        {
            get { return _steelGauge; }
            set { _steelGauge = value; }
        }
        //-------------------------------------------------------------------------------
        public float WallHeight
        {
            get { return _wallHeight; }
            set { _wallHeight = value; }
        }
        //-------------------------------------------------------------------------------
        public float InstallAngle
        {
            get { return _installAngle; }
            set { _installAngle = value; }
        }
        //-------------------------------------------------------------------------------
        public string PlateNails
        {
            get { return _plateNails; }
            set { _plateNails = value; }
        }
        //-------------------------------------------------------------------------------
        public string StudNails
        {
            get { return _studNails; }
            set { _studNails = value; }
        }
        //-------------------------------------------------------------------------------
        public float MaxLoad
        {
            get { return _maxLoad; }
            set { _maxLoad = value; }
        }
        //-------------------------------------------------------------------------------
        public string StrapShape
        {
            get { return _strapShape; }
            set { _strapShape = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenSteelBracing(Guid materialID, string name, string alternateID,
                                 MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                 bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated,
                    notDisplayed, actualWidth, actualDepth)
        {
            // A fresh RegionInfo is created for each instance. Strings start empty rather than
            // null, and every number, including the gauge, starts at zero.
            _country = new System.Globalization.RegionInfo("US");
            _application = MetalConnectorApplication.Miscellaneous;
            _series = "";
            _listPrice = 0;
            _installPrice = 0;
            _length = 0;
            _steelGauge = 0;
            _wallHeight = 0;
            _installAngle = 0;
            _plateNails = "";
            _studNails = "";
            _maxLoad = 0;
            _strapShape = "";
        }
        //-------------------------------------------------------------------------------
        public TokenSteelBracing(Guid materialID, string name, string alternateID,
                                 MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                                 bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                                 System.Globalization.RegionInfo country, MetalConnectorApplication application, string series, float listPrice,
                                 float installPrice, float length, int gauge, float wallHeight, float installAngle,
                                 string plateNails, string studNails, float maxLoad, string strapShape)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated,
                   notDisplayed, actualWidth, actualDepth)
        {
            // Values are stored as passed: gauge goes into _steelGauge, and a null country or
            // string argument is kept as null.
            _country = country;
            _application = application;
            _series = series;
            _listPrice = listPrice;
            _installPrice = installPrice;
            _length = length;
            _steelGauge = gauge;
            _wallHeight = wallHeight;
            _installAngle = installAngle;
            _plateNails = plateNails;
            _studNails = studNails;
            _maxLoad = maxLoad;
            _strapShape = strapShape;
        }
        //-------------------------------------------------------------------------------
        public TokenSteelBracing(TokenSteelBracing tokenSteelBracing)
            : base(tokenSteelBracing)
        {
            // The RegionInfo is copied as a reference, so the copy and the source share one region
            // object. The strings are immutable and the numbers are copied by value, so editing
            // those on the copy leaves the source unchanged.
            _country = tokenSteelBracing._country;
            _application = tokenSteelBracing._application;
            _series = tokenSteelBracing._series;
            _listPrice = tokenSteelBracing._listPrice;
            _installPrice = tokenSteelBracing._installPrice;
            _length = tokenSteelBracing._length;
            _steelGauge = tokenSteelBracing._steelGauge;
            _wallHeight = tokenSteelBracing._wallHeight;
            _installAngle = tokenSteelBracing._installAngle;
            _plateNails = tokenSteelBracing._plateNails;
            _studNails = tokenSteelBracing._studNails;
            _maxLoad = tokenSteelBracing._maxLoad;
            _strapShape = tokenSteelBracing._strapShape;
        }
    }
}
