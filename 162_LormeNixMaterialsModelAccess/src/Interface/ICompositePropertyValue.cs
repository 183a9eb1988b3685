/*
 * One composite property value: its property type id, a string value, a formula id and a
 * modifiable flag.
 */
using System;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ICompositePropertyValue
    {
        #region Properties

        Guid CompositePropertyTypeId { get; }

        bool IsModifiable { get; }

        string Value { get; }

        Guid FormulaId { get; }

        #endregion
    }
}
