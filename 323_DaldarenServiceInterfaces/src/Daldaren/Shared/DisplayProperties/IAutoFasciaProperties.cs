namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using Daldaren.Materials;
    using Daldaren.SuiteHelpers;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// The fascia a plane puts on its eaves and rakes when it is made (part 313's fascia grids
    /// edit it in place).
    /// </summary>
    public interface IAutoFasciaProperties
    {
        AutoFasciaGeneration AutoFasciaGenerationType { get; set; }

        FasciaAtRakeGeneration FasciaAtRakeGenerationType { get; set; }

        DesignMaterialSelection FasciaMaterial { get; set; }

        DesignMaterialSelection RakeMaterial { get; set; }

        FasciaJustification Justification { get; set; }

        bool PlaceAtShiftClicks { get; set; }

        bool TrimMembers { get; set; }

        bool Supplied { get; set; }

        bool RakeSupplied { get; set; }

        float VerticalOffset { get; set; }

        float RakeVerticalOffset { get; set; }
    }

    /// <summary>
    /// A plane's eave and rake fascia of one kind (a gable fascia, an auto structural fascia).
    /// The materials are the fascia category's default until one is chosen.
    /// </summary>
    [Serializable]
    public class PropertiesPlaneAutoFascia : PropertiesBase, IAutoFasciaProperties
    {
        private DesignMaterialSelection fasciaMaterial;

        private DesignMaterialSelection rakeMaterial;

        public PropertiesPlaneAutoFascia(FasciaType type)
        {
            Type = type;
            InitializeDefaultValues();
        }

        public PropertiesPlaneAutoFascia(PropertiesPlaneAutoFascia source)
            : base(source)
        {
            Type = source.Type;
            AutoFasciaGenerationType = source.AutoFasciaGenerationType;
            FasciaAtRakeGenerationType = source.FasciaAtRakeGenerationType;
            fasciaMaterial = source.fasciaMaterial;
            rakeMaterial = source.rakeMaterial;
            Justification = source.Justification;
            PlaceAtShiftClicks = source.PlaceAtShiftClicks;
            TrimMembers = source.TrimMembers;
            Supplied = source.Supplied;
            RakeSupplied = source.RakeSupplied;
            VerticalOffset = source.VerticalOffset;
            RakeVerticalOffset = source.RakeVerticalOffset;
        }

        public FasciaType Type { get; }

        public AutoFasciaGeneration AutoFasciaGenerationType { get; set; }

        public FasciaAtRakeGeneration FasciaAtRakeGenerationType { get; set; }

        public DesignMaterialSelection FasciaMaterial
        {
            get { return fasciaMaterial ?? (fasciaMaterial = DefaultMaterial()); }
            set { fasciaMaterial = value; }
        }

        public DesignMaterialSelection RakeMaterial
        {
            get { return rakeMaterial ?? (rakeMaterial = DefaultMaterial()); }
            set { rakeMaterial = value; }
        }

        public FasciaJustification Justification { get; set; }

        public bool PlaceAtShiftClicks { get; set; }

        public bool TrimMembers { get; set; }

        public bool Supplied { get; set; }

        public bool RakeSupplied { get; set; }

        public float VerticalOffset { get; set; }

        public float RakeVerticalOffset { get; set; }

        /// <summary>
        /// No fascia until the user asks for one; one that is asked for trims the members and is
        /// supplied.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            AutoFasciaGenerationType = AutoFasciaGeneration.NoFascia;
            FasciaAtRakeGenerationType = FasciaAtRakeGeneration.None;
            Justification = FasciaJustification.Normal;
            PlaceAtShiftClicks = false;
            TrimMembers = true;
            Supplied = true;
            RakeSupplied = true;
            VerticalOffset = 0;
            RakeVerticalOffset = 0;
        }

        private static DesignMaterialSelection DefaultMaterial()
        {
            return DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Fascia, Facilities.RootOrganization.Id);
        }
    }
}
