/*
 * Flags for copying a project. CopyAll and None are both 0, so testing either with HasFlag is
 * always true.
 */
using System;
namespace LormeNix.ProjectManagement.BusinessEntities.Shared
{
    [Flags]
    public enum ProjectCopySettings
    {
        CopyAll = 0,
        ExcludeStructureDelivery = 1,
        ExcludeOrderTransactionDelivery = 2,
        LinkStructure = 4,
        AllHierarchy = 8,
        None = 0,
        Transaction = 32
    }
}
