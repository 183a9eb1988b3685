/*
 * A toolbar button ordered by a pair of integers, major then minor, so that sets of buttons can be
 * sorted. The Command constructor copies from a command both orders, the enabled state, the
 * tooltip text and the command id, which goes into Tag. CompareTo and Compare give the same
 * ordering: Compare hands off to the left operand's CompareTo.
 */
using System;
using System.Windows.Forms;
using System.Collections;

using Daldaren.Shared;

namespace Daldaren.UI
{
	/// <summary>
	/// This is a toolbarbutton with 2 orders for sorting.  It can also be associated with
	/// a command.
	/// </summary>
	public class SortedToolBarButton : ToolBarButton, ISortedButton, IComparable, IComparer
	{
		private int majorOrder;
		private int minorOrder;

		public SortedToolBarButton() : base()
		{
		}

		public SortedToolBarButton( Command cmd ) : base()
		{
			this.OrderMajor = cmd.OrderMajor;
			this.OrderMinor = cmd.OrderMinor;
			this.Enabled = cmd.Enabled;
			this.ToolTipText = cmd.DisplayNameWithoutHotkey;
			this.Tag = cmd.CommandID;
		}

		bool ISortedButton.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// Always reads false and discards writes; CommandOrder behaves the same way with 0.
		/// </summary>
		public bool Active
		{
			get { return false; }
			set { }
		}

		public bool Checked
		{
			get { return base.Pushed; }
			set { base.Pushed = value; }
		}

		public int CommandOrder
		{
			get { return 0; }
			set { }
		}

		public int OrderMajor
		{
			get { return majorOrder; }
			set { majorOrder = value; }
		}

		public int OrderMinor
		{
			get { return minorOrder; }
			set { minorOrder = value; }
		}

		string ISortedButton.Name
		{
			get { return this.Name; }
			set { this.Name = value; }
		}

		object ISortedButton.Tag
		{
			get { return this.Tag; }
			set { this.Tag = value; }
		}

		/// <summary>
		/// Orders by OrderMajor, then OrderMinor: (2,5) against (2,7) gives a negative result. A
		/// null argument or one that is not an ISortedButton returns 1, placing it before this
		/// button.
		/// </summary>
		public int CompareTo(object obj)
		{
			int retVal = 1;
			if( obj != null )
			{
				ISortedButton newObj  = obj as ISortedButton;

				if( newObj != null )
				{
					retVal = this.OrderMajor.CompareTo( newObj.OrderMajor );
					if( retVal == 0 )
						retVal = this.OrderMinor.CompareTo( newObj.OrderMinor );
				}
			}
			return retVal;
		}

		/// <summary>
		/// Unlike CompareTo, this throws ArgumentException unless both arguments are ISortedButton.
		/// The left one must also implement IComparable, or the cast throws.
		/// </summary>
		public int Compare( object x, object y )
		{
			int returnValue = 0;
			ISortedButton lhs  = x as ISortedButton;
			ISortedButton rhs = y as ISortedButton;

			if( lhs != null && rhs != null )
			{
				returnValue = ((IComparable)lhs).CompareTo( rhs );
			}
			else
				throw new ArgumentException();
			return returnValue;
		}
	}
}
