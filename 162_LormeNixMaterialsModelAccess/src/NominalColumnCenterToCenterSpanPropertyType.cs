using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The nominal column center to center span property type
    /// </summary>
    public sealed class NominalColumnCenterToCenterSpanPropertyType : RealPropertyType
    {
        // Fields
        private static readonly Guid _id = new Guid("CBB18439-DFF3-4812-A6CB-F6339DA63FE2");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public NominalColumnCenterToCenterSpanPropertyType(int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The nominal column center to center span property type</returns>
        public static NominalColumnCenterToCenterSpanPropertyType Create()
        {
            // The default unit code passed here is stored by the base type as the external unit.
            // Callers that need a different unit use the constructor directly.
            return new NominalColumnCenterToCenterSpanPropertyType(
                1);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This identifier matches the property type's stored record. Changing it breaks the
            // link to values already saved under it.
            get { return _id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the stored field name. Renaming it separates the type from existing data.
            get { return "NominalColumnCenterToCenterSpan"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, not shown text, because IsResourceString returns true. The
            // key must exist in the resources.
            get { return "LormeNixProperty_NominalColumnCenterToCenterSpan"; }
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
            // An empty format means the value gets no special resource format.
            get { return string.Empty; }
        }
    }
}
