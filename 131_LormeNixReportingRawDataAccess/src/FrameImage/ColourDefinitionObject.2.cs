using System;

using LormeNix.Reporting.RawDataAccess.Objects;
using LormeNix.Reporting.RawDataAccess.Serialization;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.FrameImage
{
	/// <summary>
	/// A definition of how to colour one colour option of a colour scheme.
	/// </summary>
	public class ColourDefinitionObject : ChildXmlEntity
	{
		private string _entityId;
		private Guid _parentId;
		private string _definition;

		/// <summary>
		/// Get the identifier of the colour entity being defined (e.g., "String")
		/// </summary>
		public string ColourEntityId
		{
			get { return _entityId; }
		}

		/// <summary>
		/// Get the unique identifier of the colour scheme containing this colour.
		/// </summary>
		public Guid ColourSchemeId
		{
			get { return _parentId; }
		}

		/// <summary>
		/// Get or set the definition to apply for the entity.
		/// </summary>
		public string Definition
		{
			get { return _definition; }
			set { _definition = value; }
		}

		/// <inheritdoc/>
		public override object EntityId
		{
			// The composite key is the scheme identifier and the entity joined by a colon, so the
			// same entity may appear once in each colour scheme.
			get { return ColourDefinitionObjectDac.MakeIdentifier(_parentId, _entityId); }
		}

		/// <inheritdoc/>
		public override object ParentEntityId
		{
			get { return _parentId; }
		}

		/// <inheritdoc/>
		internal override object[] AsRow
		{
			// The row is rebuilt on each read, so edits to Definition show up in the next row
			// taken.
			get { return ColourDefinitionObjectDac.RowFromObject(this); }
		}

		/// <summary>
		/// Construct a new object representing a colour definition.
		/// </summary>
		/// <param name="parentId">The unique identifier of the colour scheme containing this colour.</param>
		/// <param name="entityId">The entity to colour.</param>
		/// <param name="definition">The definition to apply to the entity.</param>
		internal ColourDefinitionObject(Guid parentId, string entityId, string definition)
		{
			_parentId = parentId;
			_entityId = entityId;
			_definition = definition;
		}

		/// <inheritdoc/>
		public override object Clone()
		{
			// Copies all three fields; the composite key is derived, so the clone has the same
			// EntityId as the original.
			return new ColourDefinitionObject(_parentId, _entityId, _definition);
		}
	}
}
