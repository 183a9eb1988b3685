/*
 * Roof-parallel wind zone 3e: supplies its localized description, the component mask for line ID
 * RoofParallel3e, and the RoofParallel3e indicator that the base class passes to the wind
 * calculator.
 */
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    internal class NBCCRoof3eParallelWindZoneType : NBCCRoofParallelWindZoneTypeBase
    {
        public override string Description
        {
            get { return Strings.Text(Strings.ID.NBCC_ZoneDesc_Roof_Parallel_3e); }
        }

        public override Mask ZoneFillMask
        {
            get
            {
                Mask mask = Daldaren.ServiceInterfaces.Types.MaskDetail(FamilyType.Component, NBCCWindZoneLineID.RoofParallel3e);
                return mask;
            }
        }

        /// <summary>
        /// Read by the base class only when user wind loading is disabled.
        /// </summary>
        protected override NBCCWindZoneTypeIndicator ZoneType
        {
            get { return NBCCWindZoneTypeIndicator.RoofParallel3e; }
        }
    }
}
