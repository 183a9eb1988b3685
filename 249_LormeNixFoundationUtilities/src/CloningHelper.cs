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
		/// A new list of the source's own type holding a <see cref="Clone"/> of each item, in
		/// order, so that source and copy share no item; null for a null source.
		/// </summary>
		public static TList DeepCloneList<TList>(this TList source)
			where TList : class, IList
		{
			if (source == null)
			{
				return null;
			}

			var copy = (TList)Activator.CreateInstance(source.GetType());
			foreach (var item in source)
			{
				copy.Add(Clone(item));
			}
			return copy;
		}

		/// <summary>
		/// Adds a copy (<see cref="Clone"/>) of each item of the source to the target, in order.
		/// </summary>
		public static void CopyListElements<T>(System.Collections.Generic.IEnumerable<T> source, System.Collections.Generic.ICollection<T> target)
		{
			foreach (var item in source)
			{
				target.Add((T)Clone(item));
			}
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
