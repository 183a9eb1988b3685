using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Management.Common.UI.DisplayModels
{
	/// <summary>
	/// An application category of an import pattern's tree, whose children (such as an entity type
	/// setting's entity types) are built at construction. Its settings dialog edits the node in
	/// place, so a cancelled edit puts a saved copy back.
	/// </summary>
	public class DisplayApplicationCategoryNode : DisplayImportTemplateNode
	{
		public DisplayApplicationCategoryNode(ApplicationCategoryNode applicationCategoryNode, DisplayImportTemplateNode parent)
			: base(applicationCategoryNode, true, false, parent)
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

		public void ResetImportTemplateNode(ImportTemplateNode importTemplateNode)
		{
			_importTemplateNode = importTemplateNode;
			OnPropertyChanged(() => ImportTemplateNode);
			OnPropertyChanged(() => Name);
			SetNameAndType();
		}

		protected override void SetNameAndType()
		{
			NameAndType = Name;
		}
	}
}
