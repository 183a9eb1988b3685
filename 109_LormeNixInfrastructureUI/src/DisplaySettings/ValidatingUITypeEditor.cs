using System;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Infrastructure.UI.DisplaySettings
{
	/// <summary>
	/// Provides a ui type editor that can also validate the values it edits.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public abstract class ValidatingUITypeEditor<T> : UITypeEditor
	{
		private PropertyValidator<T> _validator;

		/// <summary>
		/// Gets or sets the validator for this editor.
		/// </summary>
		public PropertyValidator<T> Validator
		{
			get
			{
				return _validator;
			}
			set
			{
				_validator = value;
			}
		}

		/// <summary>
		/// Validates the given value using <see cref="Validator"/>
		/// </summary>
		/// <param name="context"></param>
		/// <param name="value"></param>
		public virtual void Validate(ITypeDescriptorContext context, T value)
		{
			if (this._validator != null)
			{
				this._validator.Validate(context, value);
			}
		}

		/// <summary>
		/// Edits the provided value, ensuring that the value is valid.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public sealed override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The editor works on a copy, so if validation fails, an editor that changes the value
			// in place has not touched the original.
			if (_validator != null)
			{
				var editValue = DoEditValue(context, provider, Clone(value));
				try
				{
					// A failed cast to T is caught here as well and handled like a validation
					// failure.
					Validate(context, (T)editValue);
				}
				catch (Exception e)
				{
					// On failure the untouched original is returned, which rolls the grid back,
					// and the exception's message is shown.
					editValue = value;
					MessageBoxEx.ShowErrorMessage(e.Message);
				}
				return editValue;
			}
			else
			{
				// Without a validator the original value goes straight to the editor and is not
				// copied.
				return DoEditValue(context, provider, value);
			}
		}

		protected abstract object DoEditValue(ITypeDescriptorContext context, IServiceProvider provider, object value);

		protected abstract object Clone(object value);
	}
}
