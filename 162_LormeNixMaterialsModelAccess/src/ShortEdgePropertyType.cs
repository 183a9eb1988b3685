using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The short edge property type
    /// </summary>
    public sealed class ShortEdgePropertyType : RealPropertyType
    {
        /// <summary>
        ///     Id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("4B922014-CC14-4009-BD36-33FF03E3DFD4");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public ShortEdgePropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The short edge property type</returns>
        public static ShortEdgePropertyType Create()
        {
            // Create uses unit code 0 as the default. Another unit requires calling the
            // constructor with that code.
            return new ShortEdgePropertyType(
                0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so lookups by type and by instance use one value.
            // Changing it breaks the link to stored short edge values.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must stay identical to the stored name.
            get { return "ShortEdge"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key rather than shown text, because IsResourceString returns
            // true.
            get { return "LormeNixProperty_ShortEdge"; }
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
