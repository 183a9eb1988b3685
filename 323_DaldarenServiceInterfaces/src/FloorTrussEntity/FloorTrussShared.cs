using System;

// What part 006's floor truss shares with the suite, which no part declares: its lines (display
// switches; part 186's floor panel drawing names its webs), its row of the search-and-view model data,
// and the product type an entity is costed as.
namespace Daldaren.Entity
{
    /// <summary>
    /// The lines of a floor truss (family FloorTruss): one bit each.
    /// </summary>
    [Flags]
    public enum FloorTrussLineID
    {
        UserEditedTrussLabel = 1 << 0,
        LeftEndIndicator = 1 << 1,
        LibraryFloorTruss = 1 << 2,
        ProductionFloorTruss = 1 << 3,
        UserFloorTruss = 1 << 4,
        NeedsReview = 1 << 5,
        Webs = 1 << 6
    }

    /// <summary>
    /// The lines of a truss container's extensions (family ContainerEnum); part 006 registers the
    /// family, and no caller names a line of it.
    /// </summary>
    [Flags]
    public enum TrussLineExtID
    {
        None = 0
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// A floor truss of the search-and-view model data (group FloorTruss).
    /// </summary>
    public class ModelDataFloorTruss : ModelData
    {
        public string Type { get; set; }

        public float Span { get; set; }

        public float Height { get; set; }

        public int Ply { get; set; }

        public string WebMaterial { get; set; }

        // Read by part 204's truss header, which reports itself as a floor truss.
        public LormeNix.DisplayProperties.UnitDisplayTypes.Slope Pitch { get; set; }

        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance LeftCantilever { get; set; }

        public LormeNix.DisplayProperties.UnitDisplayTypes.Distance RightCantilever { get; set; }

        public string TopChordMaterial { get; set; }

        public string BottomChordMaterial { get; set; }

        public bool Girder { get; set; }

        public bool Gable { get; set; }

        /// <summary>How many of the truss the model holds.</summary>
        public int ModelQuantity { get; set; }

        /// <summary>The truss design's notes on one line (part 204's truss header fills it).</summary>
        public string SingleLineMessages { get; set; }

        /// <summary>Whether the truss was designed for repetitive member stresses (shown where the
        /// program can tell; part 204's truss header fills it).</summary>
        public bool RepetitiveStress { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public abstract partial class EntityBase
    {
        /// <summary>
        /// The product the entity is costed as: an item, unless its kind says otherwise.
        /// </summary>
        public virtual Daldaren.SuiteHelpers.Costing.MaterialProductType ProductType
        {
            get { return Daldaren.SuiteHelpers.Costing.MaterialProductType.Item; }
        }
    }
}
