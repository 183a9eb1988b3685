/*
 * One property value: a type id, a string value and a modifiable flag.
 */
using System;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMaterialPropertyValue
    {
        Guid PropertyTypeID { get; }
        bool IsModifiable { get; }
        string Value { get; }
    }
}
