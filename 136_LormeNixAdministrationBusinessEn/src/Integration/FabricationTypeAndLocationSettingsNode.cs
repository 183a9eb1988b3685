using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// The settings of the fabrication types and locations of an import template.
	/// </summary>
	[Serializable]
	public class FabricationTypeAndLocationSettingsNode : ApplicationCategoryNode
	{
		public FabricationTypeAndLocationSettingsNode()
		{
		}

		public FabricationTypeAndLocationSettingsNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}
	}
}
