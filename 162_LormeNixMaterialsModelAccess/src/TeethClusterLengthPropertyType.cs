using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The teeth cluster length property type
    /// </summary>
    public sealed class TeethClusterLengthPropertyType : RealPropertyType
    {
        /// <summary>
        ///     Id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("311E0DF5-9AFC-41DB-B14D-7776F5389E47");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public TeethClusterLengthPropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The teeth cluster length property type</returns>
        public static TeethClusterLengthPropertyType Create()
        {
            // Create uses unit code 0 as the default. Callers that need another unit use the
            // constructor directly.
            return new TeethClusterLengthPropertyType(
                0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so static and instance lookups stay consistent.
            // The value must remain fixed so that stored teeth cluster lengths still map to this
            // type.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. A rename detaches existing stored values.
            get { return "TeethClusterLength"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, since IsResourceString returns true. It must be defined in
            // the resources.
            get { return "LormeNixProperty_TeethClusterLength"; }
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
