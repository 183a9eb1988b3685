using System;
using System.Drawing;

// The drawing members part 186's truss display and material queries call on the shared primitives:
// written from those callers.
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// Empties the buffer (the truss display refills one buffer for each group it filters).
        /// </summary>
        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// The buffer's primitives with every group opened into its members (the groups left out).
        /// </summary>
        public static PrimitiveCollection FlattenPrimitives(PrimitiveBuffer buffer)
        {
            return FlattenPrimitives(buffer, false);
        }
    }

    public partial class DrawingBuffer
    {
        /// <summary>
        /// The drawing's primitives with every group opened into its members (the groups themselves
        /// too when keepGroups).
        /// </summary>
        public PrimitiveCollection FlattenPrimitives(bool keepGroups)
        {
            return PrimitiveBuffer.FlattenPrimitives(this, keepGroups);
        }
    }

    public partial class ShiftablePrimitiveCollection
    {
        /// <summary>
        /// The vector the collection's primitives are shifted along (its mitigation vector).
        /// </summary>
        public PointF Vector
        {
            get { return MitigationVector; }
        }

        /// <summary>
        /// The kind of the collection's primitives, as the truss report's dimension pass selects
        /// the collections it shifts (the collection's primitive type).
        /// </summary>
        public TrussReportPrimitiveType ReportPrimitiveType
        {
            get { return PrimitiveType; }
        }

        /// <summary>
        /// What the collection's maker tags it with: the truss report's dimension pass shifts the
        /// collections of one tag and vector together, in the order of their tags; 0 unless set.
        /// </summary>
        public int Tag { get; set; }
    }
}

namespace Daldaren.Shared
{
    public partial class VisibilityChecker
    {
        /// <summary>
        /// Whether the view shows the primitive, as a visibility check hands it with its arguments
        /// (the default arguments carry nothing that changes the check).
        /// </summary>
        public bool IsVisible(Daldaren.Shared.DrawingPrimitives.Primitive primitive, Daldaren.Shared.DrawingPrimitives.CheckVisibilityArgs args)
        {
            return IsVisible(primitive, default(Daldaren.Shared.DrawingPrimitives.DrawingInfo.VisibilityModifiers));
        }
    }

    public partial class HitTestDetailCollection
    {
        /// <summary>
        /// How many details' entities are of the type (a class or an interface they implement).
        /// </summary>
        public int CountOf(Type entityType)
        {
            return FindAll(detail => entityType.IsInstanceOfType(detail.Entity)).Count;
        }
    }
}
