using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>A nailing value at a region's edges and in its field.</summary>
    public struct NailingEdgeField<T>
    {
        public NailingEdgeField(T edge, T field)
        {
            Edge = edge;
            Field = field;
        }

        public T Edge { get; }

        public T Field { get; }
    }

    // What the nailing region rows of the panel reports (part 186) read of a region's settings:
    // all of it lies in its edge and field fastening.
    public partial class NailingRegionProperties
    {
        /// <summary>The most spacing between fasteners, at the edges and in the field.</summary>
        public NailingEdgeField<float> FastenerNailSpacing => new NailingEdgeField<float>(EdgeFastening.MaxNailSpacing, FieldFastening.MaxNailSpacing);

        /// <summary>The rows of fasteners, at the edges and in the field.</summary>
        public NailingEdgeField<int> FastenerRowCount => new NailingEdgeField<int>(EdgeFastening.DesiredRowCount, FieldFastening.DesiredRowCount);

        /// <summary>The spacing between the field's rows of fasteners.</summary>
        public float RowSpacing => FieldFastening.RowSpacing;

        /// <summary>The fastener of the field.</summary>
        public NonDesignMaterialSelection FieldFastenerMaterial => FieldFastening.FastenerMaterial;

        // The label a report gave the region's hatching (its legend's label); not kept with the job.
        [System.NonSerialized]
        private string hatchingLabel;

        /// <summary>The label the region's hatching is drawn with: the one its report's legend
        /// gave it (NailingRegionComponentCollection.CreateUniqueHatchingPropertiesList), else the
        /// region's name.</summary>
        public string HatchingLabel
        {
            get { return string.IsNullOrEmpty(hatchingLabel) ? RegionName : hatchingLabel; }
            set { hatchingLabel = value; }
        }
    }
}
