/*
 * Adds computed, read-only properties to the type descriptor of T. The provider chains to T's
 * existing provider, and for each object instance it wraps the default descriptor. The wrapped
 * descriptor's property list holds the base properties followed by one extra descriptor per entry
 * of the subclass's metadata dictionary. Each extra property's value comes from calling that
 * entry's function with the component.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	///		A type description provider to help out clentside framework implementations that aren't really compatible with 
	///		WPF, but ARE compatible with the type description mechanism essential to providing appropriate support for
	///		adding extended data items.
	/// </summary>
	public abstract class BaseTypeDescriptionProvider<T> : TypeDescriptionProvider
	{
		#region Abstract Methods

		/// <summary>
		///		Returns a dictionary that identifies type descriptor items from the extended property metadata collection.
		/// </summary>
		/// <returns></returns>
		public abstract IDictionary<string, Func<object, object>> GetExtendedPropertyMetadata();

		#endregion

		#region Initialization

		/// <summary>
		///		Initializes a new BaseTypeDescriptionProvider object.
		/// </summary>
		protected BaseTypeDescriptionProvider()
			: base(TypeDescriptor.GetProvider(typeof(T)))
		{
		}
		#endregion

		public override ICustomTypeDescriptor GetTypeDescriptor(Type stringType, object instance)
		{
			// Only instance queries get the extended properties. A null instance (a type-level
			// query) gets the parent provider's descriptor unchanged. GetExtendedPropertyMetadata
			// is called again on every instance query.
			var defaultDescriptor = base.GetTypeDescriptor(stringType, instance);

			if (instance != null)
			{
				ICustomTypeDescriptor parent = new BaseCustomTypeDescriptor(defaultDescriptor, GetExtendedPropertyMetadata());
				return parent;
			}

			return defaultDescriptor;
		}

		#region BaseCustomTypeDescriptor

		private class BaseCustomTypeDescriptor : CustomTypeDescriptor
		{
			private IDictionary<string, Func<object, object>> _extendedPropertyMetadata;

			public BaseCustomTypeDescriptor(ICustomTypeDescriptor parent, IDictionary<string, Func<object, object>> extendedPropertyMetadata)
				: base(parent)
			{
				_extendedPropertyMetadata = extendedPropertyMetadata;
			}

			public override PropertyDescriptorCollection GetProperties()
			{
				// A null filter requests every base property.
				return GetProperties(null);
			}

			public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			{
				// Base properties are copied first, so their order is kept, and the extended ones
				// are appended after them. The attribute filter applies only to the base set,
				// since extended descriptors are added whatever the filter is. The metadata
				// dictionary must not be null, as its keys are enumerated.
				var properties = base.GetProperties(attributes);
				PropertyDescriptorCollection propertyDescriptors = new PropertyDescriptorCollection(null);

				foreach (PropertyDescriptor descriptor in properties)
				{
					propertyDescriptors.Add(descriptor);
				}

				foreach (var key in _extendedPropertyMetadata.Keys)
				{
					propertyDescriptors.Add(new BasePropertyDescriptor(key, _extendedPropertyMetadata[key]));
				}

				return propertyDescriptors;
			}
		}
		#endregion

		#region BasePropertyDescriptor

		private class BasePropertyDescriptor : PropertyDescriptor
		{
			private Func<object, object> _convertFunction;

			/// <summary>
			/// The empty attribute array means these properties carry no attributes.
			/// </summary>
			public BasePropertyDescriptor(string propertyName, Func<object, object> coverter)
				: base(propertyName, new Attribute[] { })
			{
				_convertFunction = coverter;
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override Type ComponentType
			{
				get { return typeof(T); }
			}

			public override object GetValue(object component)
			{
				// The value is recomputed by the function on every read; nothing is stored.
				return _convertFunction.Invoke(component);
			}

			public override bool IsReadOnly
			{
				get { return true; }
			}

			public override Type PropertyType
			{
				get { return typeof(object); }
			}

			public override void ResetValue(object component)
			{
			}

			/// <summary>
			/// Writes are ignored, matching IsReadOnly returning true.
			/// </summary>
			public override void SetValue(object component, object value)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				// Reports that the computed value never needs to be persisted.
				return false;
			}
		}
		#endregion
	}
}
