using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The bearing condition type property
    /// </summary>
    public sealed class BearingConditionPropertyType : EnumPropertyType
    {
        // Fields
        private static readonly Guid _id = new Guid("912F6CCB-F320-461A-97A1-DE2C21FC4377");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        public BearingConditionPropertyType()
        {
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This identifier ties the type to its stored record. Changing it detaches saved
            // bearing condition values.
            get { return _id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must match the stored name exactly.
            get { return "BearingCondition"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key rather than shown text, because IsResourceString returns
            // true.
            get { return "LormeNixProperty_BearingCondition"; }
        }

        /// <summary>
        ///     Whether this defines a resource string
        /// </summary>
        /// <value>True if this defines a resource string</value>
        public override bool IsResourceString
        {
            get { return true; }
        }

        /// <summary>
        ///     Whether this can be filtered
        /// </summary>
        /// <value>True if this can be filtered</value>
        public bool IsFilterable
        {
            get { return true; }
        }

        /// <summary>
        ///     The string format for the property value
        /// </summary>
        /// <value>The string format for the property value</value>
        public override string PropertyValueResString
        {
            // The {0} placeholder is filled with the enum value to build a per-member resource
            // key. Every BearingConditionType member therefore needs a matching resource entry.
            get { return "BearingConditionEnum_{0}"; }
        }

        /// <summary>
        ///     The type of the enumeration is stored in
        /// </summary>
        /// <value>The type of the enumeration</value>
        public override Type EnumForm
        {
            // The values are interpreted as members of this enum. Renumbering the enum changes
            // what existing stored values mean.
            get { return typeof(BearingConditionType); }
        }
    }
}
