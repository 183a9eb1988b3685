using System;

namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The value of a property of a user-defined material.
    /// </summary>
    public interface IMaterialPropertyValue
    {
        IMaterialProperty MaterialProperty { get; }

        Guid PropertyId { get; }

        string Value { get; set; }

        bool IsStandard { get; }

        /// <summary>Whether the user of the material may change the value (a composite's items copy it).</summary>
        bool IsConsumerModifiable { get; }

        /// <summary>The formula the value is worked out by; null for a given value.</summary>
        Guid? FormulaId { get; }

        LormeNix.Common.BusinessEntities.Formulas.Formula Formula { get; }
    }
}
