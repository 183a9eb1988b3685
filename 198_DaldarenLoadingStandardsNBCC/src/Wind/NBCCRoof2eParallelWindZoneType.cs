/*
 * Roof-parallel wind zone 2e: supplies its localized description, the component mask for line ID
 * RoofParallel2e, and the RoofParallel2e indicator that the base class passes to the wind
 * calculator.
 */
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.LoadingStandards.NBCC.Wind
{
    internal class NBCCRoof2eParallelWindZoneType : NBCCRoofParallelWindZoneTypeBase
    {
        public override string Description
        {
            get { return Strings.Text(Strings.ID.NBCC_ZoneDesc_Roof_Parallel_2e); }
        }

        public override Mask ZoneFillMask
        {
            get
            {
                Mask mask = Daldaren.ServiceInterfaces.Types.MaskDetail(FamilyType.Component, NBCCWindZoneLineID.RoofParallel2e);
                return mask;
            }
        }

        /// <summary>
        /// Read by the base class only when user wind loading is disabled.
        /// </summary>
        protected override NBCCWindZoneTypeIndicator ZoneType
        {
            get { return NBCCWindZoneTypeIndicator.RoofParallel2e; }
        }
    }
}
