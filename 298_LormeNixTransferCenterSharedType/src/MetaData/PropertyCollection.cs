using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// The top-level properties of a job; Find looks through containers as well.
	/// </summary>
	[Serializable]
	public sealed class PropertyCollection : Collection<IProperty>
	{
		public PropertyCollection()
		{
		}

		public PropertyCollection(IEnumerable<IProperty> properties) : base(properties.ToList())
		{
		}

		/// <summary>
		/// The first property with the id, searched depth first; null when there is none.
		/// </summary>
		public IProperty Find(int id) => Find(this, id);

		private static IProperty Find(IEnumerable<IProperty> properties, int id)
		{
			foreach (IProperty property in properties)
			{
				if (property.Id == id)
					return property;

				var found = property is IContainerProperty container ? Find(container.Properties, id) : null;
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// True when every validatable property, at any depth, is valid.
		/// </summary>
		public bool IsValid() => All(this).OfType<IValidatable>().All(p => p.IsValid);

		/// <summary>
		/// The messages of the properties, at any depth, that are not valid.
		/// </summary>
		public IEnumerable<string> GetValidationErrors() => All(this).OfType<IValidatable>().Where(p => !p.IsValid).Select(p => p.ValidationError);

		/// <summary>
		/// Marks every editable property, at any depth, as unmodified.
		/// </summary>
		public void ClearModifiedFlags()
		{
			foreach (var property in All(this).OfType<ModifiableProperty>())
				property.IsModified = false;
		}

		private static IEnumerable<IProperty> All(IEnumerable<IProperty> properties)
			=> properties.SelectMany(p => new[] { p }.Concat(p is IContainerProperty c ? All(c.Properties) : Enumerable.Empty<IProperty>()));

		/// <summary>
		/// Same layout: values are copied in place. Otherwise the items are replaced by clones.
		/// </summary>
		public void CopyFrom(PropertyCollection copy)
		{
			if (AreCompatible(this, copy))
			{
				for (int i = 0; i < Count; i++)
					this[i].CopyFrom(copy[i]);
			}
			else
			{
				Clear();
				foreach (IProperty property in copy)
					Add((IProperty)property.Clone());
			}
		}

		/// <summary>
		/// Two lists are compatible when they hold the same number of items with the same type at
		/// each position.
		/// </summary>
		public static bool AreCompatible<T>(IList<T> left, IList<T> right)
		{
			if (left == null || right == null || left.Count != right.Count)
				return false;

			for (int i = 0; i < left.Count; i++)
			{
				if (left[i]?.GetType() != right[i]?.GetType())
					return false;
			}
			return true;
		}
	}
}
