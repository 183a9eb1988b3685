using System.Collections.Generic;
using Daldaren.ServiceInterfaces.Truss;

namespace Daldaren.ServiceManager
{
    /// <summary>
    /// The trusses whose framing set bearing update (the reversed bearings a framing template asks
    /// for) has been applied and is to be dropped: part 088's auto-frame detaches their handlers when
    /// its bracing run ends, then empties the list.
    /// </summary>
    public static class FramingSetBearingUpdateData
    {
        public static List<IRoofTrussBase> TrussesThatNeedBearingUpdateDataCleared { get; } = new List<IRoofTrussBase>();
    }
}
