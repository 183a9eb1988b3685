using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The long edge property type
    /// </summary>
    public sealed class LongEdgePropertyType : RealPropertyType
    {
        /// <summary>
        ///     Id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("B7D7FF1F-2F82-446A-A87D-B48F90CD5D8A");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public LongEdgePropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The long edge property type</returns>
        public static LongEdgePropertyType Create()
        {
            // Create uses unit code 0 as the default. For another unit, call the constructor
            // directly.
            return new LongEdgePropertyType(
                0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so static and instance lookups match. Changing it
            // detaches existing long edge values from this type.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must match the stored name.
            get { return "LongEdge"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key rather than literal text, because IsResourceString returns
            // true.
            get { return "LormeNixProperty_LongEdge"; }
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
            // An empty format means no format resource is applied.
            get { return string.Empty; }
        }
    }
}
