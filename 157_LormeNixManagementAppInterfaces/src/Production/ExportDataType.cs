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
        // The trigger screen's names (part 135): actuals by truss (member ids), and no type chosen.
        ActualsByMemberId = ActualsByTruss,
        None = Undefined
    }

}
