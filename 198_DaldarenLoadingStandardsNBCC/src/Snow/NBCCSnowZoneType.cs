/*
 * Base for snow pressure zone types: they are never overhang zones, they draw above roof planes,
 * and each subclass states whether its load is always zero.
 */
using Daldaren.Drawing.Types;
using Daldaren.Drawing.Types.Drawables;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.Localization;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    internal abstract class NBCCSnowZoneType : PressureZoneType
    {
        public override bool IsOverhangPressureZoneType
        {
            get { return false; }
        }

        protected override bool ShouldDrawAboveRoofPlanes
        {
            get { return true; }
        }

        public abstract bool IsAlwaysZeroLoad { get; }
    }
}
