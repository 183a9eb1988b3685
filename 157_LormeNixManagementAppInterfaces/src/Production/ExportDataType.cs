using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    /// <summary>
    /// Serialized by name through EnumMember. Undefined is the default value.
    /// </summary>
    [DataContract]
    public enum ExportDataType
    {
        [EnumMember] Undefined,
        [EnumMember] Design,
        [EnumMember] ActualsByBatch,
        [EnumMember] ActualsByTruss,
        // The production job details handler (part 031) asks for the full export; appended (its own
        // value: after the aliases above it would take Design's).
        [EnumMember] Full = ActualsByTruss + 1
    }

}
