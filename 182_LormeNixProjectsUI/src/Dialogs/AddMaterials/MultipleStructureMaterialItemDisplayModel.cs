using LormeNix.Projects.UI.Items.UserControls;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public class MultipleStructureMaterialItemDisplayModel : MultipleStructureMaterialDisplayModel
	{
		#region Fields

		private readonly AddedItemModel _itemModel;

		#endregion Fields

		#region Properties       

		public AddedItemModel ItemModel
		{
			get
			{
				return _itemModel;
			}
		}

		#endregion Properties

		#region Ctor

		/// <param name="parent">The parent materials set to which this item belongs.  Cannot be null.</param>
		/// <param name="itemModel">The item.  Cannot be null.</param>
		public MultipleStructureMaterialItemDisplayModel(MultipleStructureMaterialDisplayModel parent, AddedItemModel itemModel)
			: base(parent, itemModel.Item.Id, itemModel.Item.Name, false)
		{
			// itemModel must not be null, because the base call dereferences itemModel.Item first.
			_itemModel = itemModel;
		}

		#endregion Ctor

		#region Public Methods
		/// <summary>
		/// Create a copy of this item
		/// </summary>
		/// <param name="parent"></param>
		/// <returns></returns>
		public MultipleStructureMaterialItemDisplayModel CreateClone(MultipleStructureMaterialDisplayModel parent)
		{
			// The item itself is cloned so edits to the copy do not touch the source. Only
			// IsCreatedNew is carried over; selection, expansion and edit state start as defaults.
			var clone = new MultipleStructureMaterialItemDisplayModel(parent, new AddedItemModel((Item)_itemModel.Item.Clone()))
			{
				IsCreatedNew = this.IsCreatedNew
			};
			return clone;
		}
		#endregion Public Methods

	}
}
