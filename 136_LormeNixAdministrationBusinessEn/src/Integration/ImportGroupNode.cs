using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A group of an import template's tree (levels, releases, deliveries, production, packages,
	/// bundles, consolidation), whose children are its kinds.
	/// </summary>
	[Serializable]
	public class ImportGroupNode : ImportTemplateNode
	{
		public ImportGroupNode()
		{
		}

		public ImportGroupNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}
	}
}
