using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// A container (set) of an import pattern's tree, which builds its whole subtree at
	/// construction. The top container, which has no parent, cannot be renamed.
	/// </summary>
	public class DisplayContainerNode : DisplayImportTemplateNode
	{
		public DisplayContainerNode(ContainerNode topContainerNode)
			: this(topContainerNode, null)
		{
		}

		public DisplayContainerNode(ContainerNode containerNode, DisplayImportTemplateNode parent)
			: base(containerNode, parent != null, true, parent)
		{
			foreach (ImportTemplateNode node in ImportTemplateNode.ChildImportTemplateNodes)
			{
				DisplayImportTemplateNode child = DisplayImportTemplateNodeFactory.Create(node, this);
				if (child != null)
				{
					Children.Add(child);
				}
			}
		}

		protected override void SetNameAndType()
		{
			NameAndType = Name;
		}
	}
}
