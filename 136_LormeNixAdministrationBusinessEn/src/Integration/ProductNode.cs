using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A product of a products pattern's tree; its children are the products within it.
	/// </summary>
	[Serializable]
	public class ProductNode : ImportTemplateNode
	{
		public ProductNode()
		{
		}

		public ProductNode(Guid nodeTypeId, string name, bool isSelected)
			: base(nodeTypeId, name, isSelected)
		{
		}
	}
}
