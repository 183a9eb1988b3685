using System;
using System.ComponentModel;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    /// <summary>
    ///     Event Convered Object for Type Converter Validations
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PropertyValidationEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Holds the description context with which validation is being performed.
        /// </summary>
        private readonly ITypeDescriptorContext _context;

        /// <summary>
        /// Holds the value to be validated.
        /// </summary>
        private readonly T _value;

        /// <summary>
        ///     Default Constructor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        public PropertyValidationEventArgs(ITypeDescriptorContext context, T value)
        {
            _context = context;
            _value = value;
        }

        /// <summary>
        /// Gets the context in which to validate the given value.
        /// </summary>
        public ITypeDescriptorContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Gets the value to be validated.
        /// </summary>
        public T Value
        {
            get { return _value; }
        }
    }
}
