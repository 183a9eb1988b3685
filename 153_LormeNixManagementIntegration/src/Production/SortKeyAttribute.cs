/*
 * Attribute that describes a property as a sort key. It holds a Guid id parsed from text, a
 * display name and a description, and optionally a data type and a measurement type. The three
 * constructors chain, each adding to the one before, and IsFeature starts false. Id and
 * MeasurementType are fixed by the constructor; the other values can also be set as named
 * arguments.
 */
using LormeNix.Foundation.Units;
using System;

namespace LormeNix.Management.Integration.Production
{
    /// <summary>
    /// Allowed once per property and inherited by overriding properties.
    /// </summary>
    [global::System.AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    internal class SortKeyAttribute : Attribute
    {
        private Guid _id;
        private String _description;
        private String _displayName;
        private Type _type;
        private Boolean _isFeature;
        private Type _customAttributeType;
        /// <summary>
        /// No constructor sets it, so it stays false unless it is given as a named argument.
        /// </summary>
        private Boolean _isCustom;
        /// <summary>
        /// Null unless the constructor that takes a measurement type is used.
        /// </summary>
        private MeasurementType? _measurementType;
        public SortKeyAttribute(String id, String displayName, String description)
        {
            // Guid.Parse throws FormatException when the text is not a valid Guid, so a bad id
            // fails when the attribute is read through reflection.
            _id = Guid.Parse(id);
            _displayName = displayName;
            _description = description;
            this.IsFeature = false;
        }

        public SortKeyAttribute(String id, String displayName, String description, Type type) : this(id, displayName, description)
        {
            _type = type;
        }

        public SortKeyAttribute(String id, String displayName, String description, Type type,
                                MeasurementType measurementType) : this(id, displayName, description, type)
        {
            _type = type;
            _measurementType = measurementType;
        }

        public Type CustomAttributeType
        {
            get { return this._customAttributeType; }
            set { this._customAttributeType = value; }
        }

        public String Description
        {
            get { return this._description; }
            set { this._description = value; }
        }

        public String DisplayName
        {
            get { return this._displayName; }
            set { this._displayName = value; }
        }

        public Type Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        public MeasurementType? MeasurementType
        {
            get { return _measurementType; }
        }

        public Boolean IsFeature
        {
            get { return this._isFeature; }
            set { this._isFeature = value; }
        }

        public Guid Id
        {
            get { return this._id; }
        }

        public Boolean IsCustom
        {
            get
            {
                return this._isCustom;
            }
            set
            {
                this._isCustom = value;
            }
        }
    }
}
