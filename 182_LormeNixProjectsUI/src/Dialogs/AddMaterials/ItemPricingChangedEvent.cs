using Prism.Events;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	/// <summary>
	/// Represents a pubsub event that notifies interested parties that the pricing of an item has changed
	/// </summary>
	public class ItemPricingChangedEvent : PubSubEvent<ItemPricingChangedEventArgs>
	{
	}
	/// <summary>
	/// Makes the changed item available to pubsub subscribers
	/// </summary>
	public class ItemPricingChangedEventArgs : System.EventArgs
	{

		#region Fields
		/// <summary>
		/// Declared as the base Item type so any item kind, including CompositeItem, can be
		/// carried.
		/// </summary>
		private readonly LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item _item;
		private readonly bool _recalculatePricing;
		/// <summary>
		/// Defaults to false through the optional constructor argument.
		/// </summary>
		private readonly bool _compositeMaterialPropertyUpdated;
		#endregion

		#region Properties
		public LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item Item
		{
			get { return _item; }
		}

		public bool RecalculatePricing
		{
			get
			{
				return _recalculatePricing;
			}
		}

		public bool CompositeMaterialPropertyUpdated
		{
			get
			{
				return _compositeMaterialPropertyUpdated;
			}
		}


		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemPricingChangedEventArgs"/> class.
		/// </summary>
		public ItemPricingChangedEventArgs(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item item, bool recalculatePricing, bool compositeMaterialPropertyUpdated = false)
		{
			_item = item;
			_recalculatePricing = recalculatePricing;
			_compositeMaterialPropertyUpdated = compositeMaterialPropertyUpdated;
		}

		#endregion
	}
}
