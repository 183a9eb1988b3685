using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Copies of objects for entities' clone and copy passes: values are cloned through
	/// <see cref="ICloneable"/> or a collection's copy constructor, so that a copy shares no
	/// mutable object with its source.
	/// </summary>
	public static class CloningHelper
	{
		/// <summary>
		/// A copy of the value: null, value types and strings as they are; an
		/// <see cref="ICloneable"/> through its own Clone; an array or a collection with a
		/// constructor taking its own type as a new container holding the same items. Any other
		/// object is shared, since nothing tells how to copy it.
		/// </summary>
		public static object Clone(object value)
		{
			if (value == null || value is string || value is Delegate)
			{
				return value;
			}

			var type = value.GetType();
			if (type.IsValueType)
			{
				return value;
			}

			var cloneable = value as ICloneable;
			if (cloneable != null)
			{
				return cloneable.Clone();
			}

			if (value is IEnumerable)
			{
				var copyConstructor = type.GetConstructor(new[] { type });
				if (copyConstructor == null)
				{
					foreach (var collectionInterface in type.GetInterfaces())
					{
						if (collectionInterface.IsGenericType && collectionInterface.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
						{
							copyConstructor = type.GetConstructor(new[] { collectionInterface });
							break;
						}
					}
				}
				if (copyConstructor != null)
				{
					return copyConstructor.Invoke(new[] { value });
				}
			}

			return value;
		}

		/// <summary>
		/// Fills the copy with deep copies of the source's fields, each through
		/// <see cref="Clone"/>. Fields marked with one of the excluded attributes, delegates and
		/// fields marked NonSerialized keep the source's value as it is. A null copy is first made
		/// as a new, uninitialized object of the source's type.
		/// </summary>
		public static void DeepCopy(object source, ref object copy, params Type[] excludedAttributes)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			if (copy == null)
			{
				copy = FormatterServices.GetUninitializedObject(source.GetType());
			}

			foreach (FieldInfo field in ReflectionHelper.GetFields(source.GetType()))
			{
				var value = field.GetValue(source);
				if (field.IsNotSerialized || IsExcluded(field, excludedAttributes))
				{
					field.SetValue(copy, value);
				}
				else
				{
					field.SetValue(copy, Clone(value));
				}
			}
		}

		/// <summary>
		/// A new list of the same type holding a copy of each item, each through
		/// <see cref="Clone"/>; null stays null.
		/// </summary>
		public static TList DeepCloneList<TList>(this TList list) where TList : class, IList, new()
		{
			if (list == null)
			{
				return null;
			}

			var copy = new TList();
			foreach (var item in list)
			{
				copy.Add(Clone(item));
			}
			return copy;
		}

		private static bool IsExcluded(FieldInfo field, Type[] excludedAttributes)
		{
			if (excludedAttributes != null)
			{
				foreach (var attribute in excludedAttributes)
				{
					if (field.IsDefined(attribute, true))
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
