using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties.Grouping;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    // The truss as the grouping dialogs and the truss report (part 186) show it in a group, as
    // part 204's truss header gives it.
    public partial interface ITruss
    {
        /// <summary>
        /// The truss's row in the grouping: its name, span, pitch, whether it is the production
        /// truss, and its picture.
        /// </summary>
        DisplayGroupedEntityProperties GroupedDisplayProperties { get; }
    }

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// A new grouped row for the truss: one of it, its span along the bottom chord, the pitch
        /// of its first top chord plane (0 without one), whether its design is the production
        /// truss, and a picture group of its own.
        /// </summary>
        public DisplayGroupedEntityProperties GroupedDisplayProperties
        {
            get
            {
                GroupedTrussProperties groupedProperties = new GroupedTrussProperties();
                groupedProperties.Name = EntityName;
                groupedProperties.EntID = ID;
                groupedProperties.EntityReference = this;
                groupedProperties.Quantity = 1;
                groupedProperties.Span = Span(false);
                groupedProperties.Pitch = TCPlanes.Count > 0 ? TCPlanes[0].Pitch : 0f;
                groupedProperties.IsProductionTruss = (MemberProblem as ITrussDesignData)?.IsProductionTruss ?? false;
                groupedProperties.Profile = new GroupPrimitive(ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
                return new DisplayGroupedTrussProperties(groupedProperties);
            }
        }
    }
}
