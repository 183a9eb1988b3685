using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The plate overlap length property type
    /// </summary>
    public sealed class PlateOverlapLengthPropertyType : RealPropertyType
    {
        /// <summary>
        ///     Id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("E9D00FA3-A207-42B7-A740-2A375925A624");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public PlateOverlapLengthPropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The plate overlap length property type</returns>
        public static PlateOverlapLengthPropertyType Create()
        {
            // Create uses unit code 0 as the default. Callers that need another unit use the
            // constructor directly.
            return new PlateOverlapLengthPropertyType(
                0);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This returns the public static Id, so static and instance lookups agree. Changing it
            // breaks the match with stored plate overlap lengths.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must stay identical to the name in stored data.
            get { return "PlateOverlapLength"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, not display text, because IsResourceString returns true.
            get { return "LormeNixProperty_PlateOverlapLength"; }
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
            // An empty format means no format resource is used for the value.
            get { return string.Empty; }
        }
    }
}
