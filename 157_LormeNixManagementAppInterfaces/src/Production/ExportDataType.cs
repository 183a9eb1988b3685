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
        [EnumMember] ActualsByTruss
    }

}
