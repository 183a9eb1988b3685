using System;
using System.Collections;
using System.Windows.Forms;
using LormeNix.Foundation.Utilities.Comparers;

using Daldaren.UI.Primitives;

namespace Daldaren.UI
{
	/// <summary>
	/// Implements the manual sorting of items by columns,
	/// taking the icons in the sub items into account.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		/// <summary>
		/// Specifies the column to be sorted
		/// </summary>
		private int columnToSort;
		/// <summary>
		/// Specifies the order in which to sort (i.e. 'Ascending').
		/// </summary>
		private SortOrder orderOfSort;

		public int SortColumn
		{
			get { return columnToSort; }
			set { columnToSort = value; }
		}

		public SortOrder SortOrder
		{
			get { return orderOfSort; }
			set { orderOfSort = value; }
		}

		
		/// <summary>
		/// Class constructor.  Initializes various elements
		/// </summary>
		public ListViewColumnSorter()
		{
			// Initialize the column to '0'
			SortColumn = 0;

			// Initialize the sort order to 'ascending'
			orderOfSort = SortOrder.Ascending;
		}
		
		/// <summary>
		/// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive string comparison.
		/// </summary>
		/// <param name="x">First object to be compared</param>
		/// <param name="y">Second object to be compared</param>
		/// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
		public virtual int Compare( Object x, Object y )
		{
			var listViewX = x as EntityListViewItem;
			var listViewY = y as EntityListViewItem;

			// Sub-items must be EntityListViewSubItem; otherwise these are null and the checks
			// below throw.
			var subItemX = listViewX.SubItems[ columnToSort ] as EntityListViewSubItem;
			var subItemY = listViewY.SubItems[ columnToSort ] as EntityListViewSubItem;

			object obj1, obj2;
			bool isNumber = false;
			// When both cells are empty, items sort by image index, so icon-only columns still
			// order; column 0 uses the item's own ImageIndex.
			if( listViewX.SubItems[ columnToSort ].Text == string.Empty  &&
				listViewY.SubItems[ columnToSort ].Text == string.Empty )
			{
				// empty data, only compare image index
				if( columnToSort == 0 )
				{	
					obj1 = listViewX.ImageIndex;
					obj2 = listViewY.ImageIndex;
				}
				else
				{
					obj1 = subItemX.ImageIndex;
					obj2 = subItemY.ImageIndex;
				}
			}
			else if( subItemX.UseSortHint && subItemY.UseSortHint )
			{
				obj1 = subItemX.SortHint;
				obj2 = subItemY.SortHint;
				isNumber = true;
			}
			else
			{
				obj1 = subItemX.Text;
				obj2 = subItemY.Text;
			}

			int compareResult;
			if( isNumber )
			{
				// The objects hold boxed floats and must be unboxed to float exactly.
				float x1 = (float)obj1;
				float x2 = (float)obj2;
				compareResult = x1.CompareTo( x2 );
			}
			else
			{
				compareResult = IntelligentStringComparer.Compare( obj1, obj2, StringComparison.CurrentCultureIgnoreCase );
			}
		
			// Calculate correct return value based on object comparison
			if( orderOfSort == SortOrder.Ascending )
			{
				// Ascending sort is selected, return normal result of compare operation
				return compareResult;
			}
			else if( orderOfSort == SortOrder.Descending )
			{   
				// Descending sort is selected, return negative result of compare operation
				return (-compareResult);
			}

			// SortOrder.None makes every pair compare equal.
			return 0;
		}

	}

	/// <summary>
	/// Breaks ties of the column comparison by Label, then DesignTag, then primary items first.
	/// These tie-breaks are not negated for descending order, so primary items stay on top either
	/// way.
	/// </summary>
	internal class TrussSyncColumnSorter : ListViewColumnSorter
	{
		private TrussSyncControl parent;

		public TrussSyncColumnSorter( TrussSyncControl parent )
		{
			this.parent = parent;
		}

		protected TrussSyncControl ParentControl
		{
			get { return parent; }
			set { parent = value; }
		}

		public override int Compare( object x, object y )
		{
			int retVal = base.Compare( x, y );
			if( retVal == 0 )
			{
				var xItem = x as EntityListViewItem;
				var yItem = y as EntityListViewItem;

				// Culture-sensitive and case-sensitive; a null label sorts before any string.
				retVal = string.Compare( xItem.Label, yItem.Label );
				if( retVal == 0 )
				{
					retVal = string.Compare( xItem.DesignTag, yItem.DesignTag );
				}
				if( retVal == 0 )
				{
					if( xItem.IsPrimaryObj == yItem.IsPrimaryObj )
						retVal = 0;
					else if( xItem.IsPrimaryObj ) // Need to bring primary items to the top of the list.
						retVal = -1;
					else
						retVal = 1;
				} 
			}
			return retVal;
		}
	}
}
