using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
	/// <summary>
	/// Holds a set of entity translations in the form of
	/// 
	///  <el value="EntityTranslation">
	///		<att value="Id">
	///			- Specifies the id of the entity to which this record applies.
	///		</att>
	///		<att value="'Name'">
	///			- Specifies the static name for this entity. Is not always set.
	///		</att>
	///		<att value="'Description'">
	///			- Specifies the static description for this entity. Is not always set.
	///		</att>
	///	</el>
	/// </summary>
	public class EntityTranslations : IEntityTranslationStorage, ICloneable
	{
		internal const string _rootElementName = "EntityTranslation";

		internal const string _idAttributeName = "Id";
		private const string _nameAttributeName = "Name";
		private const string _descriptionAttributeName = "Description";

		/// <summary>
		/// The vendor and operating company name and description are kept in separate fields; one
		/// XML element carries only one owner's pair.
		/// </summary>
		private string _locale;
		private string _entityTypeName;
		private Guid _entityId;
		private string _lormeNixName;
		private string _lormeNixDescription;
		private string _name;
		private string _description;

		public EntityTranslations() { }
		public EntityTranslations(string locale, string entityTypeName, Guid entityId)
		{
			_locale = locale;
			_entityTypeName = entityTypeName;
			_entityId = entityId;
		}

		public string Locale
		{
			get { return _locale; }
			internal set { _locale = value; }
		}
		public string EntityTypeName
		{
			get { return _entityTypeName; }
			internal set { _entityTypeName = value; }
		}
		public Guid EntityId
		{
			get { return _entityId; }
			internal set { _entityId = value; }
		}

		/// <summary>
		/// Determines if this translation record has any populated translations.
		/// </summary>
		public bool IsPopulated
		{
			get
			{
				// Whitespace-only values count as empty.
				return !string.IsNullOrWhiteSpace(_name) ||
					!string.IsNullOrWhiteSpace(_description) ||
					!string.IsNullOrWhiteSpace(_lormeNixName) ||
					!string.IsNullOrWhiteSpace(_lormeNixDescription);
			}
		}
		/// <summary>
		/// Determines if this translation record has populated translations for the specified owner type
		/// </summary>
		/// <param name="ownerType">The translation owner type to check.</param>
		/// <returns>True if this dictionary has populated translations for the specified owner type; otherwise, false.
		/// </returns>
		public bool HasValuesForOwnerType(TranslationOwnerType ownerType)
		{
			switch (ownerType)
			{
				case TranslationOwnerType.Any: return IsPopulated;
				case TranslationOwnerType.LormeNix: return !string.IsNullOrWhiteSpace(_lormeNixName) || !string.IsNullOrWhiteSpace(_lormeNixDescription);
				case TranslationOwnerType.OperatingCompany: return !string.IsNullOrWhiteSpace(_name) || !string.IsNullOrWhiteSpace(_description);
				// None, and any other value, never has values.
				default: return false;
			}
		}
		/// <summary>
		/// Determines if this translation record has populated translations for the specified owner type that are
		/// also specified by the specified export keys.
		/// </summary>
		/// <param name="ownerType">The translation owner type to check.</param>
		/// <param name="exportKeys">A collection of <see cref="ExportKey"/> that specify the entities to which have
		/// their translations exported. It is recommended that this is always specified.</param>
		/// <returns>True if this dictionary has populated translations for the specified owner type; otherwise, false.
		/// </returns>
		public bool HasValuesForOwnerType(TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
		{
			return ContainsTranslationsEntityId(exportKeys) && HasValuesForOwnerType(ownerType);
		}

		/// <summary>
		/// Writes the values held in this instance to XML that can be loaded back into this instance using the 
		/// <see cref="LoadXml(XmlNode, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="writer">The writer to write the XML to.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		public void ToXml(XmlWriter writer, TranslationOwnerType ownerType)
		{
			// Nothing is written for None; for Any only the Id is written, because no owner's name
			// or description matches the switch.
			if (ownerType == TranslationOwnerType.None)
				return;

			writer.WriteStartElement(_rootElementName);
			writer.WriteAttributeString(_idAttributeName, _entityId.ToString());

			switch (ownerType)
			{
				case TranslationOwnerType.LormeNix:
					// A null value here means the attribute is not written, which XmlWriter does
					// for null attribute values.
					writer.WriteAttributeString(_nameAttributeName, _lormeNixName);
					writer.WriteAttributeString(_descriptionAttributeName, _lormeNixDescription);
					break;
				case TranslationOwnerType.OperatingCompany:
					writer.WriteAttributeString(_nameAttributeName, _name);
					writer.WriteAttributeString(_descriptionAttributeName, _description);
					break;
			}

			writer.WriteEndElement();
		}
		/// <summary>
		/// Writes the values held in this instance, in the specified export key, to XML that can be loaded back into 
		/// this instance using the <see cref="LoadXml(XmlNode, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="writer">The writer to write the XML to.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		/// <param name="exportKeys">A collection of <see cref="ExportKey"/> that specify the entities to which have
		/// their translations exported. It is recommended that this is always specified</param>
		public void ToXml(XmlWriter writer, TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
		{
			if (ContainsTranslationsEntityId(exportKeys))
			{
				ToXml(writer, ownerType);
			}
		}
		/// <summary>
		/// Loads values previously written to Xml using the <see cref="ToXml(XmlWriter, TranslationOwnerType)"/> method.
		/// </summary>
		/// <param name="node">The XmlNode to read from.</param>
		/// <param name="ownerType">The translation owner type that is being exported.</param>
		public void LoadXml(XmlNode node, TranslationOwnerType ownerType)
		{
			// Values are applied only when the Id matches this entity and a name or description is
			// present, so an empty element leaves existing values unchanged.
			if (TryLoadAttributes(node, out string name, out string description))
			{
				switch (ownerType)
				{
					case TranslationOwnerType.LormeNix:
						_lormeNixName = name;
						_lormeNixDescription = description;
						break;
					case TranslationOwnerType.OperatingCompany:
						_name = name;
						_description = description;
						break;
				}
			}
		}

		/// <summary>
		/// Strings are immutable, so copying the fields is enough for an independent copy.
		/// </summary>
		public object Clone()
		{
			var clone = new EntityTranslations(this._locale, this._entityTypeName, this._entityId);
			clone._lormeNixName = this._lormeNixName;
			clone._lormeNixDescription = this._lormeNixDescription;
			clone._name = this._name;
			clone._description = this._description;

			return clone;
		}

		public string GetName(TranslationOwnerType ownerType)
		{
			switch (ownerType)
			{
				case TranslationOwnerType.LormeNix: return _lormeNixName;
				case TranslationOwnerType.OperatingCompany: return _name;
				default: return null;
			}
		}
		public void SetName(TranslationOwnerType ownerType, string name)
		{
			switch (ownerType)
			{
				case TranslationOwnerType.LormeNix: _lormeNixName = name; break;
				case TranslationOwnerType.OperatingCompany: _name = name; break;
			}
		}
		public string GetDescription(TranslationOwnerType ownerType)
		{
			switch (ownerType)
			{
				case TranslationOwnerType.LormeNix: return _lormeNixDescription;
				case TranslationOwnerType.OperatingCompany: return _description;
				default: return null;
			}
		}
		public void SetDescription(TranslationOwnerType ownerType, string description)
		{
			switch (ownerType)
			{
				case TranslationOwnerType.LormeNix: _lormeNixDescription = description; break;
				case TranslationOwnerType.OperatingCompany: _description = description; break;
			}
		}

		/// <summary>
		/// Attempts to get the translations for the specified entity type and entity id.
		/// </summary>
		/// <param name="entityType">The type or namespace that covers the entity.</param>
		/// <param name="entityId">The id of the entity.</param>
		/// <param name="name">The return name, or null if not found.</param>
		/// <param name="description">The return description, or null if not found.</param>
		/// <returns>True if a translation was found, otherwise, false.</returns>
		public bool TryGetTranslations(Type entityType, Guid entityId, out string name, out string description)
		{
			name = null;
			description = null;

			if (_entityTypeName == entityType.Name && _entityId == entityId)
			{
				// The operating company value wins over the vendor value; each of name and
				// description falls back on its own. For example, a company name with only a
				// vendor description returns both.
				if (!string.IsNullOrWhiteSpace(_name))
				{
					name = _name;
				}
				else if (!string.IsNullOrWhiteSpace(_lormeNixName))
				{
					name = _lormeNixName;
				}

				if (!string.IsNullOrWhiteSpace(_description))
				{
					description = _description;
				}
				else if (!string.IsNullOrWhiteSpace(_lormeNixDescription))
				{
					description = _lormeNixDescription;
				}
			}

			return !string.IsNullOrWhiteSpace(name) || !string.IsNullOrWhiteSpace(description);
		}

		/// <summary>
		/// Copies the translation values only; locale, type name and entity id stay as they are.
		/// </summary>
		public void Update(EntityTranslations entityTranslations)
		{
			_lormeNixName = entityTranslations._lormeNixName;
			_lormeNixDescription = entityTranslations._lormeNixDescription;
			_name = entityTranslations._name;
			_description = entityTranslations._description;
		}

		private bool ContainsTranslationsEntityId(IReadOnlyCollection<ExportKey> exportKeys)
		{
			// No export keys means every entity is included.
			if (exportKeys == null)
				return true;

			foreach (ExportKey key in exportKeys)
			{
				if (!key.IsEmpty && key.DataType.Name == _entityTypeName)
				{
					// The id must be a Guid equal to this entity's id; ids of other types never
					// match.
					if (key.Id is Guid guid && guid == _entityId)
					{
						return true;
					}
				}
			}
			return false;
		}
		private bool TryLoadAttributes(XmlNode node, out string name, out string description)
		{
			bool validId = false;
			name = null;
			description = null;

			foreach (XmlAttribute attribute in node.Attributes)
			{
				switch (attribute.Name)
				{
					case _idAttributeName:
						// The Id attribute must parse and equal this entity's id. If Id appears
						// more than once, the last one decides.
						if (Guid.TryParse(attribute.Value, out Guid guid))
						{
							validId = guid == _entityId;
						}
						break;
					case _nameAttributeName:
						name = attribute.Value;
						break;
					case _descriptionAttributeName:
						description = attribute.Value;
						break;
				}
			}

			return validId && (!string.IsNullOrWhiteSpace(name) || !string.IsNullOrWhiteSpace(description));
		}
	}
}
