/*
 * Loads a block's color lists into selectable handles and requires a non-null block provider. Its
 * load callback selects the first active list, or nothing when there is none.
 */
using System;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class ColorListCollection : SelectableHandleCollection<ColorListHandle, IColorListProvider>
	{
		public ColorListCollection(IBlockProvider parentProvider)
		{
			if (parentProvider == null)
				throw new ArgumentNullException(nameof(parentProvider));

			this.InitializeProviders(parentProvider.GetColorLists(null), () =>
			{
				Selected = this.ActiveList.FirstOrDefault();
			});
		}

		internal override void Rollback()
		{
		}

		protected override ColorListHandle CreateItem(IColorListProvider provider)
		{
			return new ColorListHandle(provider);
		}
	}
}
