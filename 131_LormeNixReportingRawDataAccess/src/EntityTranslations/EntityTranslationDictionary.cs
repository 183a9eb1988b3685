using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
	/// <summary>
	/// Generic class that holds a dictionary of entity tranlations entries which are assumbed to be in the form of
	/// <li value="Root Element">
	/// 	<ul value="Child Elements">
	/// 		- <li>Entry where TKey is the type of the attribute to use to format the parent of the child element</li>
	/// 	</ul>
	/// </li>
	/// </summary>
	public abstract class EntityTranslationDictionary<TKey, TValue> : 
		Dictionary<TKey, TValue>, IEntityTranslationDictionary
		where TValue : IEntityTranslationStorage, new()
	{
		protected abstract string RootElementName { get; }
		protected abstract string ChildElementName { get; }
		protected abstract string KeyAttributeName { get; }

		protected abstract bool TryParseKeyAttribute(string attribute, out TKey key);
		protected abstract bool InitialiseChild(TValue child, TKey key);

		protected EntityTranslationDictionary() : base() { }
		protected EntityTranslationDictionary(IEqualityComparer<TKey> comparer) : base(comparer) { }

		/// <summary>
		/// Determines if this dictionary has at least one child that has at least one translation value
		/// </summary>
		public bool IsPopulated
		{
			// Any owner type with no export key filter, so every entity counts.
			get { return HasValuesForOwnerType(TranslationOwnerType.Any, null); }
		}

		/// <summary>
		/// Determines if this dictionary has at least one child that contains at least one translation value with the 
		/// specified owner type.
		/// </summary>
		/// <param name="ownerType">The translation owner type to check.</param>
		/// <returns>True if this dictionary has at least one child that contains at least one translation value with
		/// the specified owner type; otherwise, false.</returns>
		public bool HasValuesForOwnerType(TranslationOwnerType ownerType)
		{
			// Passing no export keys means no entity filter is applied.
			return HasValuesForOwnerType(ownerType, null);
		}
		/// <summary>
		/// Determines if this dictionary has at least one child that contains at least one translation value with the 
		/// specified owner type.
		/// </summary>
		/// <param name="ownerType">The translation owner type to check.</param>
		/// <param name="exportKeys">A collection of <see cref="ExportKey"/> that specify the entities to which have
		/// their translations exported. It is recommended that this is always specified.</param>
		/// <returns>True if this dictionary has at least one child that contains at least one translation value with
		/// the specified owner type and which is belongs to a specified entity type; otherwise, false.</returns>
		public bool HasValuesForOwnerType(TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
		{
			// An empty dictionary always returns false.
			if (this.Count > 0)
			{
				foreach (TValue translationItem in this.Values)
				{
					if (translationItem.HasValuesForOwnerType(ownerType, exportKeys))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Writes the values held in this dictionary, including all children, to XML that can be loaded back into this
		/// dictionary using the <see cref="LoadXml(XmlNode, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="writer">The writer to write the XML to.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		public void ToXml(XmlWriter writer, TranslationOwnerType ownerType)
		{
			ToXml(writer, ownerType, null);
		}
		/// <summary>
		/// Writes the values held in this dictionary, including all children and which are within the specified export
		/// keys, to XML that can be loaded back into this dictionary using the 
		/// <see cref="LoadXml(XmlNode, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="writer">The writer to write the XML to.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		/// <param name="exportKeys">A collection of <see cref="ExportKey"/> that specify the entities to which have
		/// their translations exported. It is recommended that this is always specified.</param>
		public void ToXml(XmlWriter writer, TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
		{
			// The root element is always written, even when no child has values for the owner
			// type.
			writer.WriteStartElement(RootElementName);
			WriteAttributes(writer);

			if (this.Count > 0)
			{
				foreach (TValue translationItem in this.Values)
				{
					// Children with nothing to export are skipped entirely, so no empty child
					// elements appear.
					if (translationItem.HasValuesForOwnerType(ownerType, exportKeys))
						translationItem.ToXml(writer, ownerType, exportKeys);
				}
			}

			writer.WriteEndElement();
		}
		/// <summary>
		/// Loads values previously written to Xml using the <see cref="ToXml(XmlWriter, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="node">The XmlNode to read from.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		public void LoadXml(XmlNode node, TranslationOwnerType ownerType)
		{
			// A node with a different name is ignored without error.
			if (node.Name == RootElementName)
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (childNode.Name == ChildElementName)
					{
						// Child elements with no key attribute, or a key that fails to parse, are
						// skipped.
						XmlAttribute attribute = childNode.Attributes[KeyAttributeName];
						TKey key;
						if (attribute != null && TryParseKeyAttribute(attribute.Value, out key))
						{
							bool attachLater = false;
							// An existing child is loaded into in place, so values for another
							// owner type are kept.
							if (!base.TryGetValue(key, out TValue translationItem))
							{
								translationItem = new TValue();
								attachLater = true;
							}

							// A new child is added only after initialisation succeeds, so a
							// rejected key leaves no entry behind.
							if (InitialiseChild(translationItem, key))
							{
								translationItem.LoadXml(childNode, ownerType);
								if (attachLater)
									base.Add(key, translationItem);
							}
						}
					}
				}
			}
		}

		public void RemoveUnpopulatedEntries()
		{
			// Keys are copied first because entries are removed while iterating.
			List<TKey> removeKeys = new List<TKey>(this.Keys);
			foreach (TKey removeKey in removeKeys)
			{
				TValue translationRecord = this[removeKey];
				if (!translationRecord.IsPopulated)
				{
					this.Remove(removeKey);
				}
				else if (translationRecord is IEntityTranslationDictionary subset)
				{
					subset.RemoveUnpopulatedEntries();
				}
			}
		}

		public bool TryGetValue(TKey key, bool createNew, out TValue value)
		{
			if (base.TryGetValue(key, out value))
			{
				return true;
			}
			else if (createNew)
			{
				value = new TValue();
				if (InitialiseChild(value, key))
				{
					base.Add(key, value);
					return true;
				}
				value = default(TValue);
			}
			return false;
		}

		protected virtual void WriteAttributes(XmlWriter writer) { }
	}
}
