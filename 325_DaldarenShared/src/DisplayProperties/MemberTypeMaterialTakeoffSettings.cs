using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a material takeoff report takes the members of one kind: whether they are listed, and
    /// the group they are consolidated into (null: their own, under their report name). Part 328
    /// reads the older files' MemberTypeCuttingSettings as this class.
    /// </summary>
    [Serializable]
    public class MemberTypeMaterialTakeoffSettings
    {
        public bool Include { get; set; }

        public string ConsolidateAs { get; set; }

        public string DisplayName_Report { get; set; }
    }
}
