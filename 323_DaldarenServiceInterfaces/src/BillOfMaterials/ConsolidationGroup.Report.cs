using System;

// What a consolidation group of the bill of materials shows (part 186's bill of materials report
// writes one summary row of it), and the columns of a model material row under it: written from
// that report.
namespace Daldaren.ServiceInterfaces.Options
{
    public partial class ConsolidationGroup
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        /// <summary>The material the group shows (its rule may rename it).</summary>
        public string DisplayedMaterialName { get; set; }

        public string DisplayedPartCode { get; set; }

        /// <summary>The consolidated quantity, and the same rounded up to whole pieces.</summary>
        public float DisplayedQuantity { get; set; }

        public float DisplayedRoundedQuantity { get; set; }

        public float DisplayedTotalCost { get; set; }

        public float DisplayedTotalPrice { get; set; }

        public string DisplayedInventoryUnit { get; set; }

        /// <summary>The name of the consolidation rule that made the group.</summary>
        public string DisplayedRuleName { get; set; }

        public bool InStock { get; set; }

        /// <summary>The length of a linear material (0 for one counted by area), in internal units.</summary>
        public float MaterialLength { get; set; }

        /// <summary>The note as the user changed it.</summary>
        public string ModifiedNote { get; set; }

        public string MaterialCategory { get; set; }

        /// <summary>
        /// The group's geometric total: the length for a linear material, the area for any other.
        /// </summary>
        public float TotalGeometricQuantity { get; set; }
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    public partial class ModelDataMaterial
    {
        /// <summary>The name of what the material is used as.</summary>
        public string UsageName { get; set; }

        public string Label { get; set; }

        public string Layer { get; set; }

        public string LevelName { get; set; }

        /// <summary>The length as rounded for stock, and the actual length, in internal units.</summary>
        public float RoundedAmount { get; set; }

        public float ActualAmount { get; set; }

        public int Ply { get; set; }

        public string PartCode { get; set; }

        public string InventoryUnit { get; set; }
    }
}
