/*
 * Tells the DevExpress tree list which children each node shows. Items are leaves, sets and
 * structures show their sub-sets followed by their items, and a transaction shows its structures.
 */
using System.Collections;
using System.Windows.Data;
using DevExpress.Xpf.Grid;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public class MultipleStructureMaterialsChildNodesSelector : IChildNodesSelector
	{
		#region IChildNodesSelector Members

		public IEnumerable SelectChildren(object node)
		{
			if (node is MultipleStructureMaterialItemDisplayModel)
			{
				return null;
			}

			if (node is MultipleStructureMaterialSetDisplayModel setModel)
			{
				// The CompositeCollection joins both lists into one sequence, with sets listed
				// before items, and the default view wraps it for the grid.
				return CollectionViewSource.GetDefaultView(new CompositeCollection
				{
					new CollectionContainer { Collection = setModel.Sets },
					new CollectionContainer { Collection = setModel.Items }
				});
			}

			if (node is MultipleStructureMaterialStructureDisplayModel structureModel)
			{
				return CollectionViewSource.GetDefaultView(new CompositeCollection
				{
					new CollectionContainer { Collection = structureModel.Sets },
					new CollectionContainer { Collection = structureModel.Items }
				});
			}

			if (node is MultipleStructureMaterialTransactionDisplayModel transactionModel)
			{
				return transactionModel.Structures;
			}

			// Any other node type is treated as a leaf.
			return null;
		}

		#endregion
	}
}
