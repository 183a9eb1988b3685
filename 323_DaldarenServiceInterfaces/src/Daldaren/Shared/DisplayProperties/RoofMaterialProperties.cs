namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using Daldaren.Materials;
    using Daldaren.ServiceInterfaces;
    using LormeNix.DisplayProperties;
    using LormeNix.Engineering.Loading;

    /// <summary>
    /// Which way a plane's decking sheets run.
    /// </summary>
    public enum DeckingOrientationType
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// The material a plane carries (roof cladding, ceiling lining, a gable's and a soffit's) with
    /// the loading material of each, how it is fixed (battens, sheathing, suspended) and the
    /// battens' layout. The plane it belongs to gives its kind (part 313's roof material grid).
    /// </summary>
    [Serializable]
    public class RoofMaterialProperties : PropertiesBase
    {
        /// <summary>
        /// How the material is fixed to the plane.
        /// </summary>
        public enum RoofMaterialType
        {
            Battens,
            Sheathing,
            Suspended,
            None
        }

        /// <summary>
        /// How the battens are laid out between the eave and the ridge.
        /// </summary>
        public enum BattensSpacingMethod
        {
            Equal,
            FromEave,
            FromRidge
        }

        public RoofMaterialProperties()
        {
            InitializeDefaultValues();
        }

        public RoofMaterialProperties(RoofMaterialProperties source)
            : base(source)
        {
            ParentPlaneProps = source.ParentPlaneProps;
            SpecifyRoofMaterial = source.SpecifyRoofMaterial;
            MaterialType = source.MaterialType;
            RoofSupportedMaterial = Copy(source.RoofSupportedMaterial);
            CeilingSupportedMaterial = Copy(source.CeilingSupportedMaterial);
            GableSupportedMaterial = Copy(source.GableSupportedMaterial);
            RoofOverhangSupportedMaterial = Copy(source.RoofOverhangSupportedMaterial);
            SheathingMaterialSelection = source.SheathingMaterialSelection;
            NormalBattensMaterialSelection = source.NormalBattensMaterialSelection;
            ValleyBattensMaterialSelection = source.ValleyBattensMaterialSelection;
            MatchBattenMaterial = source.MatchBattenMaterial;
            DeckingOrientation = source.DeckingOrientation;
            DeckingRowOffset = source.DeckingRowOffset;
            RestraintSpacing = source.RestraintSpacing;
            BattensSpacing = source.BattensSpacing;
            SpacingMethod = source.SpacingMethod;
            BattenSpacingMethod = source.BattenSpacingMethod;
            MinBattenLength = source.MinBattenLength;
            RunThruValleys = source.RunThruValleys;
            IncludeHipLineBattens = source.IncludeHipLineBattens;
            OffsetFromHipLine = source.OffsetFromHipLine;
            IncludeValleyLineBattens = source.IncludeValleyLineBattens;
            OffsetFromValleyLine = source.OffsetFromValleyLine;
            NumberOfBattensAtValleyLine = source.NumberOfBattensAtValleyLine;
            OffsetFromEaveLine = source.OffsetFromEaveLine;
            OffsetFromRidgeLine = source.OffsetFromRidgeLine;
            NumCyclonicBattensAtRidgeAndEaveLns = source.NumCyclonicBattensAtRidgeAndEaveLns;
        }

        /// <summary>
        /// The plane these settings belong to (set by the plane's grid).
        /// </summary>
        public PropertiesPlane ParentPlaneProps { get; set; }

        /// <summary>
        /// The kind of the plane the material is on; a roof while no plane is set.
        /// </summary>
        public PlaneType PlaneType
        {
            get { return ParentPlaneProps == null ? PlaneType.Roof : ParentPlaneProps.Type; }
        }

        public bool IsRoof
        {
            get { return ParentPlaneProps != null && ParentPlaneProps.IsRoof; }
        }

        public bool IsCeiling
        {
            get { return ParentPlaneProps != null && ParentPlaneProps.IsCeiling; }
        }

        public bool IsPiggyback
        {
            get { return ParentPlaneProps != null && ParentPlaneProps.IsPiggyback; }
        }

        /// <summary>
        /// Whether the user gives the plane's material; else the building code's applies.
        /// </summary>
        public bool SpecifyRoofMaterial { get; set; }

        public RoofMaterialType MaterialType { get; set; }

        public bool IsBattensMaterialType
        {
            get { return MaterialType == RoofMaterialType.Battens; }
        }

        public bool IsSheathingMaterialType
        {
            get { return MaterialType == RoofMaterialType.Sheathing; }
        }

        public bool IsSuspendedMaterialType
        {
            get { return MaterialType == RoofMaterialType.Suspended; }
        }

        public MaterialLoadingProperties RoofSupportedMaterial { get; set; }

        public MaterialLoadingProperties CeilingSupportedMaterial { get; set; }

        public MaterialLoadingProperties GableSupportedMaterial { get; set; }

        public MaterialLoadingProperties RoofOverhangSupportedMaterial { get; set; }

        public NonDesignMaterialSelection SheathingMaterialSelection { get; set; }

        public NonDesignMaterialSelection NormalBattensMaterialSelection { get; set; }

        public NonDesignMaterialSelection ValleyBattensMaterialSelection { get; set; }

        /// <summary>
        /// The valley battens are of the normal battens' material.
        /// </summary>
        public bool MatchBattenMaterial { get; set; }

        public DeckingOrientationType DeckingOrientation { get; set; }

        public float DeckingRowOffset { get; set; }

        public float RestraintSpacing { get; set; }

        public float BattensSpacing { get; set; }

        public MaterialLoadingProperties.SpacingMethod SpacingMethod { get; set; }

        public BattensSpacingMethod BattenSpacingMethod { get; set; }

        public float MinBattenLength { get; set; }

        public bool RunThruValleys { get; set; }

        public bool IncludeHipLineBattens { get; set; }

        public float OffsetFromHipLine { get; set; }

        public bool IncludeValleyLineBattens { get; set; }

        public float OffsetFromValleyLine { get; set; }

        public int NumberOfBattensAtValleyLine { get; set; }

        public float OffsetFromEaveLine { get; set; }

        public float OffsetFromRidgeLine { get; set; }

        public int NumCyclonicBattensAtRidgeAndEaveLns { get; set; }

        /// <summary>
        /// A new loading material's restraint spacing becomes the battens' spacing, and the
        /// restraint spacing with it (the grid keeps the two linked).
        /// </summary>
        public void UpdateBattenSpacing(float spacing)
        {
            BattensSpacing = spacing;
            RestraintSpacing = spacing;
        }

        /// <summary>
        /// The building code's material applies, fixed by battens; valley battens match.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            SpecifyRoofMaterial = false;
            MaterialType = RoofMaterialType.Battens;
            MatchBattenMaterial = true;
            DeckingOrientation = DeckingOrientationType.Horizontal;
            BattenSpacingMethod = BattensSpacingMethod.Equal;
            RunThruValleys = false;
            IncludeHipLineBattens = false;
            IncludeValleyLineBattens = false;
            NumberOfBattensAtValleyLine = 1;
            NumCyclonicBattensAtRidgeAndEaveLns = 0;
        }

        private static MaterialLoadingProperties Copy(MaterialLoadingProperties material)
        {
            return material == null ? null : new MaterialLoadingProperties(material);
        }
    }
}
