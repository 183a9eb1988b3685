using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    ///     The net thickness property type
    /// </summary>
    public sealed class NetThicknessPropertyType : RealPropertyType
    {
        // Fields
        private static readonly Guid _id = new Guid("4F4A893F-2487-472B-ACA0-61D193F609F5");

        // Constructors
        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="externalUnits">The external units</param>
        public NetThicknessPropertyType(int externalUnits)
            : base(externalUnits)
        {
        }


        // Methods
        /// <summary>
        ///     Factory method
        /// </summary>
        /// <returns>The net thickness property type</returns>
        public static NetThicknessPropertyType Create()
        {
            // Create uses unit code 1 as the default. Any other unit requires calling the
            // constructor with that code.
            return new NetThicknessPropertyType(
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
            // existing net thickness values.
            get { return _id; }
        }

        /// <summary>
        ///     The persisted property name
        /// </summary>
        /// <value>The persisted property name</value>
        public override string FieldName
        {
            // This is the persisted field name. A rename breaks access to saved data.
            get { return "NetThickness"; }
        }

        /// <summary>
        ///     The display name
        /// </summary>
        /// <value>The display name</value>
        public override string DisplayName
        {
            // This is a resource key, since IsResourceString returns true. The resources must
            // define it.
            get { return "LormeNixProperty_NetThickness"; }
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
