/*
 * Chooses the display wrapper for an ImportTemplateNode by its runtime type, testing application
 * category, container, entity type and product in that order, so the first match wins. A null
 * node, a null parent or any other type yields null, which AddChildNode treats as nothing to
 * insert.
 */
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	public static class DisplayImportTemplateNodeFactory
	{
		public static DisplayImportTemplateNode Create(ImportTemplateNode originalNode, DisplayImportTemplateNode parentDisplayNode)
		{
			if (originalNode == null || parentDisplayNode == null)
			{
				return null;
			}

			if (originalNode is ApplicationCategoryNode)
			{
				return new DisplayApplicationCategoryNode((ApplicationCategoryNode)originalNode, parentDisplayNode);
			}
			else if (originalNode is ContainerNode)
			{
				return new DisplayContainerNode((ContainerNode)originalNode, parentDisplayNode);
			}
			else if (originalNode is EntityTypeNode)
			{
				return new DisplayEntityTypeNode((EntityTypeNode)originalNode, parentDisplayNode);
			}
			else if (originalNode is ProductNode)
			{
				return new DisplayProductNode((ProductNode)originalNode, parentDisplayNode);
			}

			return null;
		}
	}
}
