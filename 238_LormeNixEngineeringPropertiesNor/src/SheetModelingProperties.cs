using System;
using System.Xml.Serialization;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using Newtonsoft.Json;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
    /// <summary>
    /// North American sheet modelling properties: span ratings, grade and the panel's flags, as
    /// the sheet modelling workbook (SheetModelingPropertiesBuilder) gives them.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public sealed class SheetModelingProperties : DesignValuesBase<SheetModelingProperties>, ISheetModelingProperties
    {
        public SheetModelingProperties() : base(true) { }

        #region Public Methods
        public float RoofSpanRating
        {
            get => _roofSpanRating;
            set => Set(ref _roofSpanRating, value);
        }

        public float FloorSpanRating
        {
            get => _floorSpanRating;
            set => Set(ref _floorSpanRating, value);
        }

        public string GradeDesignation
        {
            get => _gradeDesignation;
            set => Set(ref _gradeDesignation, value);
        }

        public int GroupNumber
        {
            get => _groupNumber;
            set => Set(ref _groupNumber, value);
        }

        public string PanelGrade
        {
            get => _panelGrade;
            set => Set(ref _panelGrade, value);
        }

        public int BondClassification
        {
            get => _bondClassification;
            set => Set(ref _bondClassification, value);
        }

        public int GradeStressLevel
        {
            get => _gradeStressLevel;
            set => Set(ref _gradeStressLevel, value);
        }

        public int SandingStatus
        {
            get => _sandingStatus;
            set => Set(ref _sandingStatus, value);
        }

        public int EdgeType
        {
            get => _edgeType;
            set => Set(ref _edgeType, value);
        }

        public int WaterResistantFlag
        {
            get => _waterResistantFlag;
            set => Set(ref _waterResistantFlag, value);
        }

        public int TypeXFlag
        {
            get => _typeXFlag;
            set => Set(ref _typeXFlag, value);
        }

        public int FoilBackFlag
        {
            get => _foilBackFlag;
            set => Set(ref _foilBackFlag, value);
        }

        public int SagResistantFlag
        {
            get => _sagResistantFlag;
            set => Set(ref _sagResistantFlag, value);
        }

        public int ExteriorFlag
        {
            get => _exteriorFlag;
            set => Set(ref _exteriorFlag, value);
        }

        public int StretchWallBoardFlag
        {
            get => _stretchWallBoardFlag;
            set => Set(ref _stretchWallBoardFlag, value);
        }

        public int AbuseResistantFlag
        {
            get => _abuseResistantFlag;
            set => Set(ref _abuseResistantFlag, value);
        }

        public float ModeledThickness
        {
            get => _modeledThickness;
            set => Set(ref _modeledThickness, value);
        }

        public int PartiallySupportedPostLoadLimit
        {
            get => _partiallySupportedPostLoadLimit;
            set => Set(ref _partiallySupportedPostLoadLimit, value);
        }
        #endregion

        #region Overrides

        [JsonIgnore]
        [XmlIgnore]
        protected override EqualityBuilder<SheetModelingProperties> EqualityBuilder => _equalityBuilder;
        #endregion

        #region Private Members
        private static readonly EqualityBuilder<SheetModelingProperties> _equalityBuilder = new EqualityBuilder<SheetModelingProperties>()
            .With(sp => sp._roofSpanRating)
            .With(sp => sp._floorSpanRating)
            .With(sp => sp._gradeDesignation)
            .With(sp => sp._groupNumber)
            .With(sp => sp._panelGrade)
            .With(sp => sp._bondClassification)
            .With(sp => sp._gradeStressLevel)
            .With(sp => sp._sandingStatus)
            .With(sp => sp._edgeType)
            .With(sp => sp._waterResistantFlag)
            .With(sp => sp._typeXFlag)
            .With(sp => sp._foilBackFlag)
            .With(sp => sp._sagResistantFlag)
            .With(sp => sp._exteriorFlag)
            .With(sp => sp._stretchWallBoardFlag)
            .With(sp => sp._abuseResistantFlag)
            .With(sp => sp._modeledThickness)
            .With(sp => sp._partiallySupportedPostLoadLimit);

        private float _roofSpanRating;
        private float _floorSpanRating;
        private string _gradeDesignation;
        private int _groupNumber;
        private string _panelGrade;
        private int _bondClassification;
        private int _gradeStressLevel;
        private int _sandingStatus;
        private int _edgeType;
        private int _waterResistantFlag;
        private int _typeXFlag;
        private int _foilBackFlag;
        private int _sagResistantFlag;
        private int _exteriorFlag;
        private int _stretchWallBoardFlag;
        private int _abuseResistantFlag;
        private float _modeledThickness;
        private int _partiallySupportedPostLoadLimit;
        #endregion
    }
}
