using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of an entity type in an import template's tree.
	/// </summary>
	[Serializable]
	public class EntityTypeSettingsNode : ImportTemplateNode
	{
		public EntityTypeSettingsNode()
		{
		}

		public EntityTypeSettingsNode(Guid id, string name, bool isSelected)
			: base(id, name, isSelected)
		{
		}
	}
}
