/*
 * Pairs a fabricated entity item with an optional two-dimensional rotation-and-translation matrix;
 * after construction only the item is exposed, and it is read-only.
 */
using System;
using LormeNix.FabricatedItems;

namespace LormeNix.FabricatedItems
{
	[Serializable]
	public class FabricatedItemOccurence
	{
		private EntityItem _fabricatedItem;

		private double[,] _rotationAndTranslationMatrix;

		public EntityItem FabricatedItem
		{
			get
			{
				return _fabricatedItem;
			}
		}

		/// <summary>
		/// Passes a null matrix to the full constructor.
		/// </summary>
		public FabricatedItemOccurence(EntityItem fabricatedItem)
			: this(fabricatedItem, null)
		{
		}

		public FabricatedItemOccurence(EntityItem fabricatedItem, double[,] rotationAndTranslationMatrix)
		{
			_fabricatedItem = fabricatedItem;
			_rotationAndTranslationMatrix = rotationAndTranslationMatrix;
		}
	}
}
