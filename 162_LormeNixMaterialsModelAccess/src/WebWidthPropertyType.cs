using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The web width property type
    /// </summary>
    public sealed class WebWidthPropertyType : RealPropertyType
    {
        /// <summary>
        ///     Id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("E37BD400-9710-4480-8B03-2B6A0CE22F82");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public WebWidthPropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The web width property type</returns>
        public static WebWidthPropertyType Create()
        {
            // Create uses unit code 0 as the default. Pass another unit code to the constructor
            // when needed.
            return new WebWidthPropertyType(
                0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so static and instance lookups use one value. It
            // must remain fixed so that stored web widths still map to this type.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. Renaming it orphans existing values.
            get { return "WebWidth"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, since IsResourceString returns true. It must be defined in
            // the resources.
            get { return "LormeNixProperty_WebWidth"; }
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
