/*
 * Represents a shear panel material added to the shared TokenMaterial data. It holds wall and
 * panel heights, net thickness, weight, a free-text string of supplemental materials, a use type
 * and a bearing condition. Each property reads or writes its field with no checks. The defaults
 * constructor assigns zero sizes and weight, an empty supplemental string, the ShearPanels use
 * type and the Foundation bearing condition. The full constructor takes each value, and the copy
 * constructor duplicates another panel's fields after its base copy.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.MaterialsAPI.Model;

namespace Daldaren.Materials
{
    public class TokenShearPanel : TokenMaterial, ITokenShearPanel
    {
        private float _nominalWallHeight;
        /// <summary>
        /// Net panel height is a separate value from the nominal wall height; neither is derived
        /// from the other or from the base's actual sizes.
        /// </summary>
        private float _netPanelHeight;
        private float _netThickness;
        /// <summary>
        /// Held as one string; nothing in this class splits, parses or validates it.
        /// </summary>
        private string _supplementalMaterials;
        private float _panelWeight;
        /// <summary>
        /// Fully qualified, which pins UseTypeEnum to the BusinessInterfaces namespace regardless
        /// of the other using directives; the property and the full constructor parameter use the
        /// same spelling.
        /// </summary>
        private LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum _useType;
        private ShearPanelBearingCondition _bearingCondition;

        //-------------------------------------------------------------------------------
        /// <summary>
        /// Nominal Wall Height property.
        /// </summary>
        public float NominalWallHeight
        {
            get { return _nominalWallHeight; }
            set { _nominalWallHeight = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Net Panel Height property.
        /// </summary>
        public float NetPanelHeight
        {
            get { return _netPanelHeight; }
            set { _netPanelHeight = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Net Thickness property.
        /// </summary>
        public float NetThickness
        {
            get { return _netThickness; }
            set { _netThickness = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Supplemental Materials property.
        /// </summary>
        public string SupplementalMaterials
        {
            get { return _supplementalMaterials; }
            set { _supplementalMaterials = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Panel Weight property.
        /// </summary>
        public float PanelWeight
        {
            get { return _panelWeight; }
            set { _panelWeight = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Use type property.
        /// </summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum UseType
        {
            get { return _useType; }
            set { _useType = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Bearing Condition property.
        /// </summary>
        public ShearPanelBearingCondition BearingCondition
        {
            get { return _bearingCondition; }
            set { _bearingCondition = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Constructor for TokenShearPanel.
        /// </summary>
        public TokenShearPanel(Guid materialID, string name, string alternateID,
            MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
            bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base (materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed,
                    actualWidth, actualDepth)
        {
            // A panel built this way has zero heights, thickness and weight until its properties
            // are assigned. The supplemental materials string is empty rather than null.
            _nominalWallHeight = 0;
            _netPanelHeight = 0;
            _netThickness = 0;
            _supplementalMaterials = "";
            _panelWeight = 0;
            // Use type and bearing condition start at fixed named values, so a panel made without
            // explicit data is treated as a ShearPanels item bearing on Foundation.
            _useType = LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum.ShearPanels;
            _bearingCondition = ShearPanelBearingCondition.Foundation;
        }
        //-------------------------------------------------------------------------------
        public TokenShearPanel(Guid materialID, string name, string alternateID,
            MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
            bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
            float nominalWallHeight, float netPanelHeight, float netThickness,
            string supplementalMaterials, float panelWeight, LormeNix.MaterialManagement.BusinessInterfaces.UseTypeEnum useType,
            ShearPanelBearingCondition bearingCondition)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed,
                    actualWidth, actualDepth)
        {
            // Stores each argument unchanged. A null supplementalMaterials is kept as null, unlike
            // the empty string the defaults constructor uses, so readers should expect either.
            _nominalWallHeight = nominalWallHeight;
            _netPanelHeight = netPanelHeight;
            _netThickness = netThickness;
            _supplementalMaterials = supplementalMaterials;
            _panelWeight = panelWeight;
            _useType = useType;
            _bearingCondition = bearingCondition;
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// Copy constructor for TokenShearPanel.
        /// </summary>
        /// <param name="tokenShearPanel">A TokenShearPanel.</param>
        public TokenShearPanel(TokenShearPanel tokenShearPanel)
            : base (tokenShearPanel)
        {
            // The floats are copied by value and the supplemental string is immutable, so editing
            // those on the copy leaves the source unchanged.
            _nominalWallHeight = tokenShearPanel._nominalWallHeight;
            _netPanelHeight = tokenShearPanel._netPanelHeight;
            _netThickness = tokenShearPanel._netThickness;
            _supplementalMaterials = tokenShearPanel._supplementalMaterials;
            _panelWeight = tokenShearPanel._panelWeight;
            _useType = tokenShearPanel._useType;
            _bearingCondition = tokenShearPanel._bearingCondition;
        }
    }
}
