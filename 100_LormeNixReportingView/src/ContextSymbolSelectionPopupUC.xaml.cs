/*
 * Shows a list of DataContextSymbol items, either flat or grouped under expandable headers, in a
 * sort order the user picks. Setting ContextSymbols stores the sequence through
 * OnContextSymbolsChanged and SetContextSymbols, and UpdateDisplayItems then rebuilds the items
 * control's ItemsSource. Changing the sort combo box rebuilds it again and saves the index in
 * ReportViewerSettings. The expander handlers record which group header texts are open, so groups
 * that are recreated on each rebuild keep their expanded state. Clicking a symbol button closes
 * the PopupButton that hosts the control.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.View
{
	/// <summary>
	/// Interaction logic for ContextSymbolSelectionPopupUC.xaml
	/// </summary>
	public partial class ContextSymbolSelectionPopupUC : UserControl
	{
		/// <summary>
		/// Positions of the sort combo box entries, used as case labels in UpdateDisplayItems.
		/// </summary>
		private const int _defaultSortIndex = 0;
		private const int _alphabeticSortIndex = 1;
		private const int _bottomGroupsSortIndex = 2;

		// Dependency Properties
		public static readonly DependencyProperty ContextSymbolsProperty =
			DependencyProperty.Register( "ContextSymbols", typeof( List<DataContextSymbol> ), typeof( ContextSymbolSelectionPopupUC ),
				new PropertyMetadata( null, OnContextSymbolsChanged ) );

		public static readonly DependencyProperty InsertSymbolCommandProperty =
			DependencyProperty.Register( "InsertSymbolCommand", typeof( ICommand ), typeof( ContextSymbolSelectionPopupUC ) );

		// Variables
		private IEnumerable<DataContextSymbol> _contextSymbols;
		/// <summary>
		/// Header texts of open groups; it outlives the ContextSymbolGroup objects, which are
		/// rebuilt from scratch each time. Because it is keyed by text, groups with equal headers
		/// share one state.
		/// </summary>
		private HashSet<string> _expandedGroupNames;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextSymbolSelectionPopupUC"/> class.
		/// </summary>
		public ContextSymbolSelectionPopupUC()
		{
			InitializeComponent();
			_expandedGroupNames = new HashSet<string>();

			this.Loaded += ContextSymbolSelectionPopupUCLoaded;
			// Restores the stored sort order; at this point no symbols are set yet, so no rebuild
			// can run.
			_sortOrderComboBox.SelectedIndex = ReportViewerSettings.Instance.ContextSymbolSelectionSortIndex;
		}

		/// <summary>
		/// Gets or sets the context symbols.
		/// </summary>
		public List<DataContextSymbol> ContextSymbols
		{
			get { return (List<DataContextSymbol>)GetValue( ContextSymbolsProperty ); }
			set { SetValue( ContextSymbolsProperty, value ); }
		}

		/// <summary>
		/// Gets or sets the insert symbol command.
		/// </summary>
		public ICommand InsertSymbolCommand
		{
			get { return (ICommand)GetValue( InsertSymbolCommandProperty ); }
			set { SetValue( InsertSymbolCommandProperty, value ); }
		}

		private void ContextSymbolSelectionPopupUCLoaded( object sender, RoutedEventArgs e )
		{
			// Reads the shared setting again in case it changed after construction.
			int idx = ReportViewerSettings.Instance.ContextSymbolSelectionSortIndex;
			if( idx != _sortOrderComboBox.SelectedIndex )
			{
				_sortOrderComboBox.SelectedIndex = idx;
				// UpdateDisplayItems dereferences _contextSymbols, so it only runs once symbols
				// have been set.
				if( _contextSymbols != null )
					UpdateDisplayItems();
			}

			if( _contextSymbolItemsControl.ActualWidth > 0 )
			{
				// Caps the combo width so that the label, its margins and the combo margins fit
				// within the items control. For example, width 300, label 60 and all margins 5
				// give 300 - (5 + 5 + 60 + 5 + 5) = 220.
				_sortOrderComboBox.MaxWidth = _contextSymbolItemsControl.ActualWidth - ( _sortOrderLabel.Margin.Left + _sortOrderLabel.Margin.Right +
																					_sortOrderLabel.ActualWidth + _sortOrderComboBox.Margin.Left +
																					_sortOrderComboBox.Margin.Right );
			}
		}

		private void ContextSymbolButtonClick( object sender, RoutedEventArgs e )
		{
			// Nothing happens unless the direct logical parent is a PopupButton.
			PopupButton popupButton = Parent as PopupButton;
			if( popupButton != null )
				popupButton.IsPopupOpen = false;
		}

		private void SortOrderComboBoxSelectionChanged( object sender, SelectionChangedEventArgs e )
		{
			// early initialization calls this method, _contextSymbols not set yet. Need to prevent.
			if( _contextSymbols != null )
			{
				UpdateDisplayItems();
				ReportViewerSettings.Instance.ContextSymbolSelectionSortIndex = _sortOrderComboBox.SelectedIndex;
			}
		}

		/// <summary>
		/// Adding a header that is already present is a no-op in the HashSet.
		/// </summary>
		private void ContextGroupExpanderExpanded( object sender, RoutedEventArgs e )
		{
			AnimatedExpander expander = sender as AnimatedExpander;
			if( expander != null )
			{
				ContextSymbolGroup group = expander.DataContext as ContextSymbolGroup;
				if( group != null )
					_expandedGroupNames.Add( group.HeaderText );
			}
		}

		private void ContextGroupExpanderCollapsed( object sender, RoutedEventArgs e )
		{
			AnimatedExpander expander = sender as AnimatedExpander;
			if( expander != null )
			{
				ContextSymbolGroup group = expander.DataContext as ContextSymbolGroup;
				if( group != null )
					_expandedGroupNames.Remove( group.HeaderText );
			}
		}

		/// <summary>
		/// A null new value is ignored, so the previous symbols and the display stay as they were.
		/// </summary>
		private static void OnContextSymbolsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ContextSymbolSelectionPopupUC uc = d as ContextSymbolSelectionPopupUC;
			if( uc != null )
			{
				IEnumerable<DataContextSymbol> data = e.NewValue as IEnumerable<DataContextSymbol>;
				if( data != null )
					uc.SetContextSymbols( data );
			}
		}

		private void SetContextSymbols( IEnumerable<DataContextSymbol> contextSymbols )
		{
			_contextSymbols = contextSymbols;
			UpdateDisplayItems();
		}

		private void UpdateDisplayItems()
		{
			IEnumerable<object> data;
			if( _contextSymbols.Any() ) // if this is missing then the empty items control is visible with a missshapen frame
			{
				// Only need Sorting and Grouping if grouping is enabled. If no grouping exisits, ignore these settings
				if( _contextSymbols.Any( s => s.HasGroupHeader ) )
				{
					// Any index outside the three known ones falls back to source order.
					switch( _sortOrderComboBox.SelectedIndex )
					{
						case _defaultSortIndex: data = BuildMultiLevelData(); break;
						case _alphabeticSortIndex: data = BuildSortedMultiLevelData( false ); break;
						case _bottomGroupsSortIndex: data = BuildSortedMultiLevelData( true ); break;
						default: data = BuildMultiLevelData(); break;
					}
				}
				else
				{
					// With no groups, both the alphabetic and the bottom-groups choices sort by
					// Name.
					data = _sortOrderComboBox.SelectedIndex == _defaultSortIndex ? BuildFlatData() : BuildSortedFlatData();
				}
			}
			else
				data = null;

			// A null source leaves the items control empty when there are no symbols.
			_contextSymbolItemsControl.ItemsSource = data;
		}

		private List<object> BuildFlatData()
		{
			return new List<object>( _contextSymbols );
		}

		private List<object> BuildSortedFlatData()
		{
			return new List<object>( _contextSymbols.OrderBy( s => s.Name ) );
		}

		/// <summary>
		/// Keeps source order: each group takes the position of the first symbol carrying its
		/// header, and later members are skipped through groupedSymbols. For example, A, G:x, B,
		/// G:y yields A, G[x, y], B. A symbol already taken into an earlier group is skipped even
		/// if it has its own header.
		/// </summary>
		private List<object> BuildMultiLevelData()
		{
			List<object> items = new List<object>();
			HashSet<DataContextSymbol> groupedSymbols = new HashSet<DataContextSymbol>();
			foreach( DataContextSymbol symbol in _contextSymbols )
			{
				if( !groupedSymbols.Contains( symbol ) )
				{
					if( symbol.HasGroupHeader )
					{
						string groupHeader = symbol.GroupHeader;

						// Do a full grouping in one pass, verses one by one. Returns duplicates due to tree structure, but much more efficent
						List<DataContextSymbol> innerSymbols = _contextSymbols.Where( s => s.IsInGroup( groupHeader ) ).ToList();
						items.Add( new ContextSymbolGroup( groupHeader, IsGroupExpanded( groupHeader ), innerSymbols ) );

						// Add all grouped duplicates to dictionary, for quick lookup
						foreach( DataContextSymbol innerSymbol in innerSymbols )
							groupedSymbols.Add( innerSymbol );
					}
					else
					{
						items.Add( symbol );
						groupedSymbols.Add( symbol );
					}
				}
			}

			return items;
		}

		/// <summary>
		/// Orders all symbols by SortKey. With groupsAtBottom, every ungrouped symbol comes first,
		/// followed by the groups. Otherwise the sorted list is walked in place, and groups are
		/// built from consecutive runs with an equal GroupHeader. A header whose members are split
		/// by the sort can therefore yield more than one group. For example, a, G:b, G:c, d yields
		/// a, G[b, c], d.
		/// </summary>
		private List<object> BuildSortedMultiLevelData( bool groupsAtBottom )
		{
			List<object> items = new List<object>();

			List<DataContextSymbol> sortedSymbols = new List<DataContextSymbol>( _contextSymbols.OrderBy( s => s.SortKey ) );
			List<DataContextSymbol> ungroupedSymbolset = sortedSymbols.Where( s => !s.HasGroupHeader ).ToList();

			if( groupsAtBottom )
			{
				foreach( DataContextSymbol symbol in ungroupedSymbolset )
					items.Add( symbol );
			}

			List<DataContextSymbol> currentInnerSymbols = null;
			string currentHeader = string.Empty;
			foreach( DataContextSymbol symbol in sortedSymbols )
			{
				// List.Contains is a linear scan, so this loop is quadratic in the number of
				// symbols.
				if( ungroupedSymbolset.Contains( symbol ) )
				{
					if( !groupsAtBottom )
					{
						// An ungrouped symbol ends the current run, so the pending group is
						// emitted before the symbol itself.
						if( currentInnerSymbols?.Count > 0 )
						{
							items.Add( new ContextSymbolGroup( currentHeader, IsGroupExpanded( currentHeader ), currentInnerSymbols ) );
							currentInnerSymbols = null;
						}
					
						items.Add( symbol );
					}
				}
				else
				{
					string symbolHeader = symbol.GroupHeader;
					// A null list forces a new run even when the header matches, such as after an
					// ungrouped symbol flushed the previous run. With groupsAtBottom, ungrouped
					// symbols do not flush, so runs they split are merged.
					if( symbolHeader != currentHeader || currentInnerSymbols == null )
					{
						if( currentInnerSymbols?.Count > 0 )
						{
							items.Add( new ContextSymbolGroup( currentHeader, IsGroupExpanded( currentHeader ), currentInnerSymbols ) );
						}

						currentInnerSymbols = new List<DataContextSymbol>();
						currentHeader = symbolHeader;
					}
					currentInnerSymbols.Add( symbol );
				}
			}

			// Emits the last run, which no later symbol closed.
			if( currentInnerSymbols?.Count > 0 )
			{
				items.Add( new ContextSymbolGroup( currentHeader, IsGroupExpanded( currentHeader ), currentInnerSymbols ) );
			}

			return items;
		}

		/// <summary>
		/// Looks up by header text only.
		/// </summary>
		private bool IsGroupExpanded( string groupHeader )
		{
			return _expandedGroupNames.Contains( groupHeader );
		}

		/// <summary>
		/// Item bound to one expander: header text, member symbols and the initial expanded state
		/// taken from _expandedGroupNames. The IsExpanded setter only stores the value and raises
		/// no change notification.
		/// </summary>
		internal class ContextSymbolGroup
		{
			private bool _isExpanded;
			private readonly string _groupName;
			private readonly IEnumerable<DataContextSymbol> _contextSymbols;

			internal ContextSymbolGroup( string groupName, bool isExpanded, IEnumerable<DataContextSymbol> contextSymbols )
			{
				_groupName = groupName;
				_isExpanded = isExpanded;
				_contextSymbols = contextSymbols;
			}

			public string HeaderText
			{
				get { return _groupName; }
			}

			public IEnumerable<DataContextSymbol> ContextSymbols
			{
				get { return _contextSymbols; }
			}

			public bool IsExpanded
			{
				get { return _isExpanded; }
				set { _isExpanded = value; }
			}
		}
	}
}
