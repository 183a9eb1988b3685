/*
 * Holds the properties of a sheet material on top of TokenMaterial. These are thickness, length,
 * type, roof and floor span ratings, grade and group data, weight, bond, stress, sanding and edge
 * classifications, several yes/no traits, a modelled thickness and a post load limit. Properties
 * are plain field accessors, with ProductWeight backed by _weight. The defaults constructor sets
 * zeros, empty strings, false flags and fixed enum values. The full constructor takes every value
 * except the post load limit, which it sets to zero, while the copy constructor duplicates every
 * field of another sheet, that limit included.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;

namespace Daldaren.Materials
{
    public class TokenSheetMaterial : TokenMaterial, ITokenSheetMaterial
    {
        /// <summary>
        /// Thickness and ModeledThickness are separate fields; neither constructor derives one from
        /// the other, so both must be supplied or set.
        /// </summary>
        private float _thickness;
        private float _length;
        private SheetMaterialType _sheetMaterialType;
        /// <summary>
        /// Span ratings are floats that start at zero; nothing here checks them against the sheet
        /// type or thickness.
        /// </summary>
        private float _roofSpanRating;
        private float _floorSpanRating;
        private string _gradeDesignation;
        /// <summary>
        /// Starts at zero, and no range is enforced on assignment.
        /// </summary>
        private int _groupNumber;
        private string _panelGrade;
        private float _weight; // Product weight
        private SheetMaterialBondClassification _bondClassification;
        private SheetMaterialGradeStressLevel _gradeStressLevel;
        private SheetMaterialSandingStatus _sandingStatus;
        private SheetMaterialEdgeType _edgeType;
        /// <summary>
        /// The seven flags are independent booleans, all false by default. Nothing here prevents
        /// combinations such as TypeXFlag and FoilBackFlag both being true, or ties any flag to
        /// SheetMaterialType.
        /// </summary>
        private bool _waterResistantFlag;
        private bool _typeXFlag;
        private bool _foilBackFlag;
        private bool _sagResistantFlag;
        private bool _exteriorFlag;
        private bool _stretchWallBoardFlag;
        private bool _abuseResistantFlag;
        private float _modeledThickness;
        /// <summary>
        /// The only field the full constructor does not take: it is set to zero there. A value
        /// therefore has to be assigned through the property afterwards or carried over by the copy
        /// constructor.
        /// </summary>
        private int _partiallySupportedPostLoadLimit;

        //-------------------------------------------------------------------------------
        public float Thickness
        {
            get { return _thickness; }
            set { _thickness = value; }
        }
        //-------------------------------------------------------------------------------
        public float Length
        {
            get { return _length; }
            set { _length = value; }
        }
        //-------------------------------------------------------------------------------
        public SheetMaterialType SheetMaterialType
        {
            get { return _sheetMaterialType; }
            set { _sheetMaterialType = value; }
        }
        //-------------------------------------------------------------------------------
        public float RoofSpanRating
        {
            get { return _roofSpanRating; }
            set { _roofSpanRating = value; }
        }
        //-------------------------------------------------------------------------------
        public float FloorSpanRating
        {
            get { return _floorSpanRating; }
            set { _floorSpanRating = value; }
        }
        //-------------------------------------------------------------------------------
        public string GradeDesignation
        {
            get { return _gradeDesignation; }
            set { _gradeDesignation = value; }
        }
        //-------------------------------------------------------------------------------
        public int GroupNumber
        {
            get { return _groupNumber; }
            set { _groupNumber = value; }
        }
        //-------------------------------------------------------------------------------
        public string PanelGrade
        {
            get { return _panelGrade; }
            set { _panelGrade = value; }
        }
        //-------------------------------------------------------------------------------
        public float ProductWeight
        {
            // Exposed as ProductWeight although the field and the full constructor's parameter are
            // named weight; all three refer to the same stored value.
            get { return this._weight; }
            set { this._weight = value; }
        }
        //-------------------------------------------------------------------------------
        public SheetMaterialBondClassification BondClassification
        {
            get { return _bondClassification; }
            set { _bondClassification = value; }
        }
        //-------------------------------------------------------------------------------
        public SheetMaterialGradeStressLevel GradeStressLevel
        {
            get { return _gradeStressLevel; }
            set { _gradeStressLevel = value; }
        }
        //-------------------------------------------------------------------------------
        public SheetMaterialSandingStatus SandingStatus
        {
            get { return _sandingStatus; }
            set { _sandingStatus = value; }
        }
        //-------------------------------------------------------------------------------
        public SheetMaterialEdgeType EdgeType
        {
            get { return _edgeType; }
            set { _edgeType = value; }
        }
        //-------------------------------------------------------------------------------
        public bool WaterResistantFlag
        {
            get { return _waterResistantFlag; }
            set { _waterResistantFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool TypeXFlag
        {
            get { return _typeXFlag; }
            set { _typeXFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool FoilBackFlag
        {
            get { return _foilBackFlag; }
            set { _foilBackFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool SagResistantFlag
        {
            get { return _sagResistantFlag; }
            set { _sagResistantFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool ExteriorFlag
        {
            get { return _exteriorFlag; }
            set { _exteriorFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool StretchWallBoardFlag
        {
            get { return _stretchWallBoardFlag; }
            set { _stretchWallBoardFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public bool AbuseResistantFlag
        {
            get { return _abuseResistantFlag; }
            set { _abuseResistantFlag = value; }
        }
        //-------------------------------------------------------------------------------
        public float ModeledThickness
        {
            get { return _modeledThickness; }
            set { _modeledThickness = value; }
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// The post load limit in raw units for the whole material.
        /// Relevant for post-load material in which the MaterialID is also the ProfileID.
        /// </summary>
        public int PartiallySupportedPostLoadLimit
        {
            get { return _partiallySupportedPostLoadLimit; }
            set { _partiallySupportedPostLoadLimit = value; }
        }
        //-------------------------------------------------------------------------------
        public TokenSheetMaterial(Guid materialID, string name, string alternateID,
                              MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                              bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            // Defaults are the CompPly type, the Exposure1 bond, the S1 stress level, Unsanded,
            // and Flush edges. The grade designation and panel grade strings start empty rather
            // than null, and every numeric field starts at zero.
            _thickness = 0;
            _length = 0;
            _sheetMaterialType = SheetMaterialType.CompPly;
            _roofSpanRating = 0;
            _floorSpanRating = 0;
            _gradeDesignation = "";
            _groupNumber = 0;
            _panelGrade = "";
            _weight = 0;
            _bondClassification = SheetMaterialBondClassification.Exposure1;
            _gradeStressLevel = SheetMaterialGradeStressLevel.S1;
            _sandingStatus = SheetMaterialSandingStatus.Unsanded;
            _edgeType = SheetMaterialEdgeType.Flush;
            // Every flag begins false, so a sheet built this way reports none of the listed traits
            // until they are set.
            _waterResistantFlag = false;
            _typeXFlag = false;
            _foilBackFlag = false;
            _sagResistantFlag = false;
            _exteriorFlag = false;
            _stretchWallBoardFlag = false;
            _abuseResistantFlag = false;
            _modeledThickness = 0;
            _partiallySupportedPostLoadLimit = 0;
        }
        //-------------------------------------------------------------------------------
        public TokenSheetMaterial(Guid materialID, string name, string alternateID,
                              MaterialApplicationCategoryCollection applicationCategories, bool inInventory,
                              bool canBeRotated, bool notDisplayed, float actualWidth, float actualDepth,
                              float thickness, float length, SheetMaterialType sheetMaterialType, float roofSpanRating,
                              float floorSpanRating, string gradeDesignation, int groupNumber, string panelGrade,
                              float weight, SheetMaterialBondClassification bondClassification, 
                              SheetMaterialGradeStressLevel gradeStressLevel, SheetMaterialSandingStatus sandingStatus,
                              SheetMaterialEdgeType edgeType, bool waterResistantFlag, bool typeXFlag, 
                              bool foilBackFlag, bool sagResistantFlag, bool exteriorFlag, bool stretchWallBoardFlag,
                              bool abuseResistantFlag, float modeledThickness)
            : base(materialID, name, alternateID, applicationCategories, inInventory, canBeRotated, notDisplayed, actualWidth, actualDepth)
        {
            // Assigns each argument in parameter order; the weight argument feeds _weight, which
            // is what ProductWeight returns. Strings are kept even when null.
            _thickness = thickness;
            _length = length;
            _sheetMaterialType = sheetMaterialType;
            _roofSpanRating = roofSpanRating;
            _floorSpanRating = floorSpanRating;
            _gradeDesignation = gradeDesignation;
            _groupNumber = groupNumber;
            _panelGrade = panelGrade;
            _weight = weight;
            _bondClassification = bondClassification;
            _gradeStressLevel = gradeStressLevel;
            _sandingStatus = sandingStatus;
            _edgeType = edgeType;
            _waterResistantFlag = waterResistantFlag;
            _typeXFlag = typeXFlag;
            _foilBackFlag = foilBackFlag;
            _sagResistantFlag = sagResistantFlag;
            _exteriorFlag = exteriorFlag;
            _stretchWallBoardFlag = stretchWallBoardFlag;
            _abuseResistantFlag = abuseResistantFlag;
            _modeledThickness = modeledThickness;
            // No parameter carries this limit, so a sheet made by this constructor reads 0 from
            // PartiallySupportedPostLoadLimit. For example, building from a record whose limit is
            // 500 still gives 0 until the caller assigns 500 through the property.
            _partiallySupportedPostLoadLimit = 0;
        }
        //-------------------------------------------------------------------------------
        public TokenSheetMaterial(TokenSheetMaterial tokenSheetMaterial)
            : base(tokenSheetMaterial)
        {
            // Copies all 22 fields, including the post load limit that the full constructor omits,
            // so a clone keeps a limit assigned after construction. The strings are shared but
            // immutable, and every other field is copied by value.
            _thickness = tokenSheetMaterial._thickness;
            _length = tokenSheetMaterial._length;
            _sheetMaterialType = tokenSheetMaterial._sheetMaterialType;
            _roofSpanRating = tokenSheetMaterial._roofSpanRating;
            _floorSpanRating = tokenSheetMaterial._floorSpanRating;
            _gradeDesignation = tokenSheetMaterial._gradeDesignation;
            _groupNumber = tokenSheetMaterial._groupNumber;
            _panelGrade = tokenSheetMaterial._panelGrade;
            _weight = tokenSheetMaterial._weight;
            _bondClassification = tokenSheetMaterial._bondClassification;
            _gradeStressLevel = tokenSheetMaterial._gradeStressLevel;
            _sandingStatus = tokenSheetMaterial._sandingStatus;
            _edgeType = tokenSheetMaterial._edgeType;
            _waterResistantFlag = tokenSheetMaterial._waterResistantFlag;
            _typeXFlag = tokenSheetMaterial._typeXFlag;
            _foilBackFlag = tokenSheetMaterial._foilBackFlag;
            _sagResistantFlag = tokenSheetMaterial._sagResistantFlag;
            _exteriorFlag = tokenSheetMaterial._exteriorFlag;
            _stretchWallBoardFlag = tokenSheetMaterial._stretchWallBoardFlag;
            _abuseResistantFlag = tokenSheetMaterial._abuseResistantFlag;
            _modeledThickness = tokenSheetMaterial._modeledThickness;
            // This line is the one step that the full constructor has no counterpart for; without
            // it, cloning a sheet would reset its post load limit to the field's default of zero.
            _partiallySupportedPostLoadLimit = tokenSheetMaterial._partiallySupportedPostLoadLimit;
        }
    }
}
