using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The weight unit property type
    /// </summary>
    public sealed class WeightUnitPropertyType : RealPropertyType
    {
        // Fields
        /// <summary>
        ///     The id to match the property type in the database
        /// </summary>
        public static readonly Guid Id = new Guid("8BE767F0-65A9-46CB-B07B-4388301CD26C");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public WeightUnitPropertyType(
            int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The weight unit property type</returns>
        public static WeightUnitPropertyType Create()
        {
            // Create always uses unit code 125 as the default. The constructor accepts any other
            // code.
            return new WeightUnitPropertyType(
                125);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // The public Id lets other code match this type without creating an instance. The
            // property returns the same value, so the two never diverge.
            get { return Id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name and must match the stored data.
            get { return "WeightUnit"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key rather than literal text, since IsResourceString returns
            // true.
            get { return "LormeNixProperty_WeightUnit"; }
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
