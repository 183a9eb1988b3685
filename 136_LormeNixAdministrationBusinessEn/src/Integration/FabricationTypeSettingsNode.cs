using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of the fabrication types of an import template.
	/// </summary>
	[Serializable]
	public class FabricationTypeSettingsNode : ApplicationCategoryNode
	{
		public FabricationTypeSettingsNode()
		{
		}

		public FabricationTypeSettingsNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}
	}
}
