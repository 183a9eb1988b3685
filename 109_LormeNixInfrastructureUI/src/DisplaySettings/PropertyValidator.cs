using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    ///     Type Converters is used to override the value of any property using a specified
    ///     type instead of the actual data type of the property. Using TypeConverter<T> to specify
    ///     a validation function when assigning a value using PropertyGrid or any other UI editor. 
    ///     
    ///     Before any assignment for a type converter value, it fires the OnValidation so that
    ///     it can validate for any user input. UI editors display the exception message on the related 
    ///     control. If any external (not UI) uses the object, whenever the set is called, the same
    ///     validation is triggered, and throws an exception. This way no code needs to be duplicated
    ///     for validation on multiple locations.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PropertyValidator<T> : TypeConverter
    {
        /// <summary>
        /// Holds the instance of the converter.
        /// </summary>
        private readonly TypeConverter _innerConverter;

        #region Constructor to Assign Default Converter
        /// <summary>
        ///     Constructor to assign converter
        /// </summary>
        public PropertyValidator()
        {
            _innerConverter = new TypeConverter();
        }

        ///<summary>
        /// Constructor to assign converter
        ///</summary>
        ///<param name="typeConverter"></param>
        public PropertyValidator(TypeConverter typeConverter)
        {
            // A null converter is rejected; use the parameterless constructor for the plain
            // TypeConverter.
            if (typeConverter == null) throw new ArgumentNullException("typeConverter");
            _innerConverter = typeConverter;
        }
        #endregion

        /// <summary>
        ///     Event to Be Fired When Type is to be validated!
        /// </summary>
        public event EventHandler<PropertyValidationEventArgs<T>> OnValidation;

        /// <summary>
        /// Validates the specified converted object.
        /// </summary>
        /// <param name="context">The context sensitive to the source object.</param>
        /// <param name="convertedObject">The converted object.</param>
        public virtual void Validate(ITypeDescriptorContext context, T convertedObject)
        {
            //Fire the event here
            var onValidate = OnValidation;
            // The sender is the component being edited, or null without a context.
            if (onValidate != null)
                onValidate(context == null ? null : context.Instance, new PropertyValidationEventArgs<T>(context, convertedObject));
        }

        /// <summary>
        /// Validates the type of the context of the specified value.
        /// This method is overridden so that the actual conversion can be performed as usual (converter would be used as usual).
        /// </summary>
        /// <param name="context">Context in which the validation will operate</param>
        /// <param name="sourceType">Associated type of the context</param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // All members except ConvertFrom pass straight through, so the validator behaves like
            // its inner converter apart from validation.
            return _innerConverter.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return _innerConverter.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="context">Context in which the validation will operate</param>
        /// <param name="culture">Current culture</param>
        /// <param name="value">Value associated to the entity of type T</param>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Validation runs after conversion and before the value is returned, so a handler that
            // throws stops the value from reaching the property.
            var val = _innerConverter.ConvertFrom(context, culture, value);
            // The cast throws if the inner converter returns a value that is not T.
            Validate(context, (T)val);
            return val;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return _innerConverter.ConvertTo(context, culture, value, destinationType);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            return _innerConverter.CreateInstance(context, propertyValues);
        }

        public override bool Equals(object obj)
        {
            // Equality and hash code follow the inner converter, so the wrapper compares equal to
            // it.
            return ReferenceEquals(this, obj) || _innerConverter.Equals(obj);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return _innerConverter.GetCreateInstanceSupported(context);
        }

        public override int GetHashCode()
        {
            return _innerConverter.GetHashCode();
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return _innerConverter.GetProperties(context, value, attributes);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return _innerConverter.GetPropertiesSupported(context);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _innerConverter.GetStandardValues(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return _innerConverter.GetStandardValuesExclusive(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return _innerConverter.GetStandardValuesSupported(context);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return _innerConverter.IsValid(context, value);
        }

        public override string ToString()
        {
            return _innerConverter.ToString();
        }
    }
}
