using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>The wood wall's members of the label contract that its common wall leaves out.</summary>
    internal partial class WoodWall
    {
        /// <summary>The wall's label moves freely: its place follows the wall's faces
        /// (GetLabelPositionLines), not a line.</summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>Whether the label is the wall's own (the framing arrow label wraps the one it was given,
        /// keeping its id); the material list's callouts belong to their items.</summary>
        public bool IsMyLabel(ILabel labelArg)
        {
            return label != null && labelArg != null && label.ID == labelArg.ID;
        }

        /// <summary>Refreshes the labels whose masks follow the wall's stacking and input mode
        /// (its openings' and sheet zones'), after the wall is stacked, unstacked or the mode changes.</summary>
        private void UpdateLabels()
        {
            foreach (OpeningAssembly opening in GetAllEntitiesOfType(typeof(OpeningAssembly), false))
                opening.UpdateLabel();
            foreach (Entity.SheetZones.SheetZone zone in GetAllEntitiesOfType(typeof(Entity.SheetZones.SheetZone), false))
                zone.UpdateLabel();
        }
    }
}
