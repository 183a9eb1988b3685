/*
 * Implementers expose a read-only Guid through the ShellId property.
 */
using LormeNix.MaterialManagement.BusinessEntities;
using System;

namespace LormeNix.Materials.View
{
    public interface IShellAware
    {
        Guid ShellId { get; }
    }
}
