using System;
using Daldaren.BoardStockMaterials;
using Daldaren.Engineering;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Lormenix.Design;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a non-modelled beam or joist (part 087): its label, lengths, pitch,
    /// material, deck and bracing. A solid takes a copy of the properties it is made from.
    /// </summary>
    [Serializable]
    public abstract class NonModeledSolidProperties : INonModeledSolidProperties
    {
        protected NonModeledSolidProperties()
        {
            NonModeledSolidPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties();
            AdditionalProducts = new ProductSpecificationCollection();
        }

        protected NonModeledSolidProperties(NonModeledSolidProperties src)
        {
            Label = src.Label;
            MemberLength = src.MemberLength;
            HorizontalLength = src.HorizontalLength;
            Pitch = src.Pitch;
            Quantity = src.Quantity;
            Plies = src.Plies;
            Overhang = src.Overhang;
            TopUnbracedLength = src.TopUnbracedLength;
            BottomUnbracedLength = src.BottomUnbracedLength;
            IncludeDeckingMaterial = src.IncludeDeckingMaterial;
            DeckingMaterial = src.DeckingMaterial;
            AppliedCeilings = src.AppliedCeilings;
            MaterialSelection = src.MaterialSelection;
            PreferredFastener = src.PreferredFastener;
            ServiceLevel = src.ServiceLevel;
            AdditionalProducts = ProductSpecificationCollection.New(src.AdditionalProducts);
            NonModeledSolidPlyToPlyLaminationProperties = new PlyToPlyLaminationProperties(src.NonModeledSolidPlyToPlyLaminationProperties);
        }

        public string Label { get; set; }

        /// <summary>
        /// The length along the member's slope.
        /// </summary>
        public float MemberLength { get; set; }

        /// <summary>
        /// The length in plan.
        /// </summary>
        public float HorizontalLength { get; set; }

        /// <summary>
        /// The slope, in radians.
        /// </summary>
        public float Pitch { get; set; }

        public int Quantity { get; set; }

        public int Plies { get; set; }

        public float Overhang { get; set; }

        public float TopUnbracedLength { get; set; }

        public float BottomUnbracedLength { get; set; }

        public bool IncludeDeckingMaterial { get; set; }

        public NonDesignMaterialSelection DeckingMaterial { get; set; }

        public AppliedCeilings AppliedCeilings { get; set; }

        public DesignMaterialSelection MaterialSelection { get; set; }

        public PreferredFastener PreferredFastener { get; set; }

        public ServiceLevel ServiceLevel { get; set; }

        public ProductSpecificationCollection AdditionalProducts { get; set; }

        public PlyToPlyLaminationProperties NonModeledSolidPlyToPlyLaminationProperties { get; set; }

        public bool IsBoiseMaterial
        {
            get { return MaterialSelection.SelectedInventoryMaterial.Manufacturer.ID == MaterialManufacturers.BoiseID; }
        }

        /// <summary>
        /// Recomputes the length along the slope from the length in plan and the pitch.
        /// </summary>
        public void UpdateMemberLength()
        {
            MemberLength = HorizontalLength / (float)Math.Cos(Pitch);
        }
    }

    /// <summary>
    /// A non-modelled floor beam's properties.
    /// </summary>
    [Serializable]
    public class NonModeledBeamProperties : NonModeledSolidProperties
    {
        public NonModeledBeamProperties()
        {
        }

        public NonModeledBeamProperties(NonModeledBeamProperties src) : base(src)
        {
        }
    }

    /// <summary>
    /// A non-modelled roof beam's properties.
    /// </summary>
    [Serializable]
    public class NonModeledRoofBeamProperties : NonModeledSolidProperties
    {
        public NonModeledRoofBeamProperties()
        {
        }

        public NonModeledRoofBeamProperties(NonModeledRoofBeamProperties src) : base(src)
        {
        }
    }

    /// <summary>
    /// A non-modelled roof joist's properties.
    /// </summary>
    [Serializable]
    public class NonModeledRoofJoistProperties : NonModeledSolidProperties
    {
        public NonModeledRoofJoistProperties()
        {
        }

        public NonModeledRoofJoistProperties(NonModeledRoofJoistProperties src) : base(src)
        {
        }
    }

    /// <summary>
    /// A non-modelled floor joist's properties: besides a solid's, its spacing, floor loads,
    /// deck and the bracing under it.
    /// </summary>
    [Serializable]
    public class NonModeledFloorJoistProperties : NonModeledSolidProperties, INonModeledFloorJoistProperties
    {
        public NonModeledFloorJoistProperties()
        {
        }

        public NonModeledFloorJoistProperties(NonModeledFloorJoistProperties src) : base(src)
        {
            Spacing = src.Spacing;
            FloorLiveLoad = src.FloorLiveLoad;
            FloorDeadLoad = src.FloorDeadLoad;
            PlywoodMaterialType = src.PlywoodMaterialType;
            HasGlueAndNail = src.HasGlueAndNail;
            Strapping = src.Strapping;
            Blocking = src.Blocking;
            RowsOfBlocking = src.RowsOfBlocking;
            RowsOfStrapping = src.RowsOfStrapping;
            ApplyOfficeSafeLoad = src.ApplyOfficeSafeLoad;
        }

        /// <summary>
        /// The distance between joists, over which each carries the floor's loads.
        /// </summary>
        public float Spacing { get; set; }

        /// <summary>
        /// The floor's live load per unit of area.
        /// </summary>
        public float FloorLiveLoad { get; set; }

        /// <summary>
        /// The floor's dead load per unit of area.
        /// </summary>
        public float FloorDeadLoad { get; set; }

        public PlywoodMaterialType PlywoodMaterialType { get; set; }

        public bool HasGlueAndNail { get; set; }

        public Strappings Strapping { get; set; }

        public BlockingType Blocking { get; set; }

        public int RowsOfBlocking { get; set; }

        public int RowsOfStrapping { get; set; }

        public bool ApplyOfficeSafeLoad { get; set; }
    }
}
