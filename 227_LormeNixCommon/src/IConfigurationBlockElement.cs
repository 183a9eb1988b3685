/*
 * Named block element with a read-only id and its type dependencies.
 */
using System;

namespace LormeNix.Common
{
    public interface IConfigurationBlockElement
    {
        string Name { get; set; }

        Guid ElementId { get; }

        Dependency[] Dependencies { get; set; }
    }
}
