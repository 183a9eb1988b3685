/*
 * Defines the enum property for threaded rod type, linking the ThreadedRodType field to its enum.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Interface;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Property definition of the material threaded rod type property.
    /// </summary>
    public sealed class ThreadedRodTypePropertyType : EnumPropertyType
    {
        private static readonly Guid _id = new Guid("1370BD02-414A-409F-AEFD-F17F49F9DD72");

        public override Guid PropertyTypeID => _id;

        public override string FieldName => "ThreadedRodType";

        public override string DisplayName => "LormeNixProperty_ThreadedRodType";

        /// <summary>
        /// A format pattern with one {0} placeholder for each enum value.
        /// </summary>
        public override string PropertyValueResString => "ThreadedRodType_{0}";

        /// <summary>
        /// The enum type whose values this property can hold.
        /// </summary>
        public override Type EnumForm => typeof(ThreadedRodType);
    }
}
