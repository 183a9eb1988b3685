/*
 * Pairs a dynamic property descriptor with the name shown for it, and exposes both as read-only
 * properties. The constructor throws on a null descriptor and on a null, empty or whitespace name,
 * so every instance always holds both values.
 */
using System;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Common.UI.UserControls.Formulas
{
	public class DataProvider
	{
		private readonly string _displayName;
		private readonly DynamicPropertyDescriptor _propertyDescriptor;

		public DataProvider(DynamicPropertyDescriptor propertyDescriptor, string displayName)
		{
			if (propertyDescriptor == null)
			{
				throw new ArgumentNullException(nameof(propertyDescriptor));
			}

			if (String.IsNullOrWhiteSpace(displayName))
			{
				throw new ArgumentNullOrWhiteSpaceException(nameof(displayName));
			}

			_propertyDescriptor = propertyDescriptor;
			_displayName = displayName;
		}

		public DynamicPropertyDescriptor PropertyDescriptor
		{
			get { return _propertyDescriptor; }
		}

		public string Name
		{
			get { return _displayName; }
		}
	}
}
