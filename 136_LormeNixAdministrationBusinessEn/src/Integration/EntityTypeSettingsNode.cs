using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of an entity type in an import template's tree: how its children (the entity
	/// types) are selected, and the ids of those selected.
	/// </summary>
	[Serializable]
	public class EntityTypeSettingsNode : ApplicationCategoryNode
	{
		public EntityTypeSettingsNode()
		{
		}

		public EntityTypeSettingsNode(Guid id, string name, bool isSelected)
			: base(id, name, isSelected)
		{
		}

		[XmlAttribute]
		public ChildrenSelectionType ChildrenSelectionType { get; set; }

		public List<string> SelectedEntityTypeIds { get; } = new List<string>();
	}
}
