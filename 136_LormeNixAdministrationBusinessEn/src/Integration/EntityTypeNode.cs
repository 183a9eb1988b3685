using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// An entity type of an import template's tree.
	/// </summary>
	[Serializable]
	public class EntityTypeNode : ImportTemplateNode
	{
		public EntityTypeNode()
		{
		}

		public EntityTypeNode(Guid id, string name, bool isSelected)
			: base(id, name, isSelected)
		{
		}
	}
}
