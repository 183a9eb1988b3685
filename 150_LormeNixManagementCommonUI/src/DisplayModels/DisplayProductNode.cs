/*
 * A product tree node that can hold children but cannot be renamed. It builds its child wrappers
 * recursively from the wrapped node's ChildImportTemplateNodes and starts expanded. Its display
 * text is its name alone.
 */
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public class DisplayProductNode : DisplayImportTemplateNode
	{
		public DisplayProductNode(ProductNode productNode, DisplayImportTemplateNode parent = null)
			: base(productNode, false, true, parent)
		{
			LoadChildren();
			// Going through the base setter also expands every ancestor.
			IsExpandedNode = true;
		}

		private void LoadChildren()
		{
			// The foreach casts each child to ProductNode, so a child of any other type throws
			// InvalidCastException.
			foreach (ProductNode node in ImportTemplateNode.ChildImportTemplateNodes)
			{
				Children.Add(new DisplayProductNode(node, this));
			}
		}

		protected override void SetNameAndType()
		{
			NameAndType = Name;
		}
	}
}
