using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.FrameImageHelper.PropertyManagement
{
    /// <summary>The definition of a property whose value is a member of an enumeration, some of whose values may be left out.</summary>
    public class EnumPropertyDefinition : PropertyDefinition
    {
        public EnumPropertyDefinition(string name, Type enumerationType, IEnumerable<object> suppressedValues = null)
            : base(name)
        {
            EnumerationType = enumerationType;
            SuppressedValues = new List<object>(suppressedValues ?? new object[0]);
        }

        public Type EnumerationType { get; }

        /// <summary>The values the user is not offered.</summary>
        public IList<object> SuppressedValues { get; }
    }
}
