using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// An entity type of an import pattern's tree: a leaf that cannot be renamed.
	/// </summary>
	public class DisplayEntityTypeNode : DisplayImportTemplateNode
	{
		public DisplayEntityTypeNode(EntityTypeNode entityTypeNode, DisplayImportTemplateNode parent)
			: base(entityTypeNode, false, false, parent)
		{
		}

		protected override void SetNameAndType()
		{
			NameAndType = Name;
		}
	}
}
