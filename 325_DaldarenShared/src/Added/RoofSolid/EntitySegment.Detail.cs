using System;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// A named line (its line id) of the entity.
        /// </summary>
        public EntitySegment(ISelectable entity, Enum selectedEntityDetail)
        {
            Entity = entity;
            SelectedEntityDetail = selectedEntityDetail;
        }

        /// <summary>
        /// The line id the segment names, where it names one.
        /// </summary>
        public Enum SelectedEntityDetail { get; }
    }
}
