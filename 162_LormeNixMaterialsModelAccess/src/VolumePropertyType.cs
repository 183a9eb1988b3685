using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The volume property type
    /// </summary>
    public sealed class VolumePropertyType : RealPropertyType
    {
        // Fields
        private static readonly Guid _id = new Guid("C534D10D-F6C3-4254-9FC3-F718CF56E31C");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public VolumePropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The volume property type</returns>
        public static VolumePropertyType Create()
        {
            // Create always uses unit code 72 as the default. To build this type with another
            // unit, call the constructor and pass that unit.
            return new VolumePropertyType(
                72);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This matches the database record for this property type. Any change breaks the
            // mapping to existing volume values.
            get { return _id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must stay identical to the stored name.
            get { return "Volume"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key rather than shown text, because IsResourceString is true.
            get { return "LormeNixProperty_Volume"; }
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
            // An empty format means the value is not wrapped in a format resource.
            get { return string.Empty; }
        }
    }
}
