using System;
using LormeNix.JobManSettings;

namespace LormeNix.Engineering.DisplayProperties
{
    // The facility settings displays whose ids part 077's facility manager stores each facility's
    // settings under (FacilitySettingsFactory).

    public class DisplayCompanyInfo
    {
        public static Guid ID => new Guid("6E4FF9C2-62AE-4080-9456-EB99CDEB3D1C");
    }

    public class DisplayToolDefaults
    {
        public static Guid ID => new Guid("D95C3D69-9DF5-41F6-968C-5954A3C07ECB");
    }

    public class DisplayEstimatingSettings
    {
        public static Guid Id => new Guid("8A757938-C734-47F1-9000-05F4DBBA4A7A");
    }

    /// <summary>Stored under the geometry settings' own id, which part 189 reads them by.</summary>
    public class DisplayGeometrySettings
    {
        public static Guid Id => GeometrySettings.Id;
    }

    public class DisplayFacilityMiscInfo
    {
        public static Guid ID => new Guid("098F06A6-1223-41F6-B983-1FC6270404FA");
    }
}
