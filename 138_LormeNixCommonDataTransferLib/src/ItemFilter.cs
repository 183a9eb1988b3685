using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// The selection of one kind of data: the items chosen, each marked explicit (picked directly)
	/// or not (pulled in as a dependency), and the selection rules keyed by node path. Selecting
	/// all is the SelectAll rule under the empty path, so it is written to templates and cleared
	/// with the other rules once they have been turned into items. A new or reset filter selects
	/// all.
	/// </summary>
	public sealed class ItemFilter<T>
	{
		readonly IEqualityComparer<T> _comparer;
		readonly List<SelectedItem> _items = new List<SelectedItem>();
		readonly Dictionary<string, SelectionRule> _selectionRules = new Dictionary<string, SelectionRule>();

		public ItemFilter()
			: this( EqualityComparer<T>.Default )
		{
		}

		public ItemFilter( IEqualityComparer<T> comparer )
		{
			_comparer = comparer ?? EqualityComparer<T>.Default;
			Reset();
		}

		public IEnumerable<ISelectedItem<T>> IncludedItems
		{
			get { return _items; }
		}

		public IDictionary<string, SelectionRule> SelectionRules
		{
			get { return _selectionRules; }
		}

		public bool IsSelectAll
		{
			get
			{
				SelectionRule rule;
				return _selectionRules.TryGetValue( string.Empty, out rule ) && rule.RuleType == SelectionRuleType.SelectAll;
			}
			set
			{
				if( value )
					_selectionRules[ string.Empty ] = new SelectionRule();
				else if( IsSelectAll )
					_selectionRules.Remove( string.Empty );
			}
		}

		/// <summary>
		/// Raised when items were added as dependencies, so that their own dependencies get scanned
		/// on the next pass.
		/// </summary>
		public bool AddedItemsToInclude { get; set; }

		public bool IncludeAny
		{
			get { return _items.Count > 0 || _selectionRules.Count > 0; }
		}

		public void Reset()
		{
			_items.Clear();
			_selectionRules.Clear();
			AddedItemsToInclude = false;
			IsSelectAll = true;
		}

		/// <summary>
		/// Returns true when the item was not in the filter yet. An item already there that is now
		/// added explicitly becomes explicit.
		/// </summary>
		public bool AddItem( T item, bool isExplicit )
		{
			SelectedItem found = Find( item );
			if( found != null )
			{
				found.IsExplicit |= isExplicit;
				return false;
			}

			_items.Add( new SelectedItem( item, isExplicit ) );
			return true;
		}

		public void AddItems( IEnumerable<T> items, bool isExplicit )
		{
			foreach( T item in items )
				AddItem( item, isExplicit );
		}

		/// <summary>
		/// Replaces the selection with the given items, all explicit, and drops select-all.
		/// </summary>
		public void SetIncludeItems( IEnumerable<T> items )
		{
			_items.Clear();
			IsSelectAll = false;
			AddItems( items, true );
		}

		public ISelectedItem<T> FindItem( T item )
		{
			return Find( item );
		}

		public bool IsItemIncluded( T item )
		{
			return IsSelectAll || Find( item ) != null;
		}

		/// <summary>
		/// The items picked directly (isExplicit true) or only those pulled in as dependencies.
		/// </summary>
		public IEnumerable<T> GetIncludedItems( bool isExplicit )
		{
			return _items.Where( x => x.IsExplicit == isExplicit ).Select( x => x.Item ).ToList();
		}

		SelectedItem Find( T item )
		{
			return _items.FirstOrDefault( x => _comparer.Equals( x.Item, item ) );
		}

		sealed class SelectedItem : ISelectedItem<T>
		{
			public SelectedItem( T item, bool isExplicit )
			{
				Item = item;
				IsExplicit = isExplicit;
			}

			public T Item { get; }

			public bool IsExplicit { get; set; }
		}
	}
}
