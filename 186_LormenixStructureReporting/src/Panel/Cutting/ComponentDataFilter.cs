/*
 * Selects the wall components for the cutting report other than plates. Plates are rejected first
 * by PlateDataFilter.IsPlate. Strip braces pass only when their material class is Timber, and
 * otherwise only wood wall members and walls are accepted.
 */
using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.Panel.Cutting
{
    class ComponentDataFilter : IDataFilter
    {
        public bool Accept(IEntity entity)
        {
            // Checked first because plates are also IWoodWallMember and would otherwise be
            // accepted by the last line.
            if (PlateDataFilter.IsPlate(entity))
                return false;

            var brace = entity as IStripBraceMember;
            if (brace != null)
                return (brace.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Timber);

            return entity is IWoodWallMember || entity is IWoodWall;
        }

        /// <summary>
        /// Always false, so no member is taken for the studs section by this filter.
        /// </summary>
        public bool AcceptStudsSection(IEntity member)
        {
            return false;
        }
    }
}
