using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The net panel height property type
    /// </summary>
    public sealed class NetPanelHeightPropertyType : RealPropertyType
    {
        // Fields
        private static readonly Guid _id = new Guid("7DDD30A8-204B-4025-BA1A-91BB22B66949");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public NetPanelHeightPropertyType(int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The net panel height property type</returns>
        public static NetPanelHeightPropertyType Create()
        {
            // Create uses unit code 1 as the default. The constructor accepts any other unit code.
            return new NetPanelHeightPropertyType(
                1);
        }


        // Properties
        /// <summary>
        ///     The property type ID
        /// </summary>
        /// <value>The property type ID</value>
        public override Guid PropertyTypeID
        {
            // This identifier matches the stored property type record. Changing it detaches
            // existing net panel height values.
            get { return _id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. It must stay identical to the stored name.
            get { return "NetPanelHeight"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, since IsResourceString returns true. It must exist in the
            // resources.
            get { return "LormeNixProperty_NetPanelHeight"; }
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
            // An empty format means no value format resource is applied.
            get { return string.Empty; }
        }
    }
}
