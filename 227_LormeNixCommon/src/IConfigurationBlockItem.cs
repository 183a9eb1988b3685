/*
 * Item holding a settable block id and a read-only block reference.
 */
using System;

namespace LormeNix.Common
{
    public interface IConfigurationBlockItem
    {
        Guid ConfigurationBlockId { get; set; }
        IConfigurationBlock ConfigurationBlock { get; }
    }
}
