/*
 * Job kinds marked as flags. Group is 0, so Enum.HasFlag(JobType.Group) is true for every value,
 * and only ExternalInvoice can be tested as a bit.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
    [DataContract]
    [Flags]
    public enum JobType
    {
        [EnumMember] Group = 0x0,
        [EnumMember] ExternalInvoice = 0x1
    }

}
