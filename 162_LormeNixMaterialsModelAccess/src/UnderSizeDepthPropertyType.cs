using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The under size depth property type
    /// </summary>
    public sealed class UnderSizeDepthPropertyType : RealPropertyType
    {
        /// <summary>
        ///     The id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("5B0281C8-4BAD-4D66-BEE8-B2EE97EBCC6F");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public UnderSizeDepthPropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The under size depth property type</returns>
        public static UnderSizeDepthPropertyType Create()
        {
            // Create uses unit code 0 as the default. The constructor accepts any other unit code.
            return new UnderSizeDepthPropertyType(0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so static and instance comparisons agree. The
            // value must not change once under-size depth values exist in the database.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. Renaming it orphans the stored values.
            get { return "UnderSizeDepth"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, since IsResourceString returns true. The resources must
            // define it.
            get { return "LormeNixProperty_UnderSizeDepth"; }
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
            // An empty format means no format resource is applied to the value.
            get { return string.Empty; }
        }
    }
}
