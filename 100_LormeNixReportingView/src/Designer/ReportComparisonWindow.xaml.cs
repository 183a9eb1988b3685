using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Grids;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Themes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.View.Designer
{
	public partial class ReportComparisonWindow : RibbonWindow
	{
		// Member variables....
		private ScrollViewer _leftTreeScrollViewer;
		private ScrollViewer _rightTreeScrollViewer;
		private ScrollViewer _mergeScrollViewer;
		private ScrollViewer _leftFlowDocumentScrollViewer;
		private ScrollViewer _rightFlowDocumentScrollViewer;
		private VirtualizingStackPanel _mergeButtonsPanel;
		private const double _scrollIntoViewAmount = 0.25;
		private bool _qatInitialized;
		private static bool _blockActivationProcessing;
		private WindowWaitCursorOverride _cursorOverride;

		/// <summary>
		/// Initialises a new instance of a <see cref="ReportComparisonWindow"/> class.
		/// </summary>
		public ReportComparisonWindow()
		{
			// The cursor override is created before InitializeComponent, because
			// InitializeComponent calls BeginInit and that is where the wait cursor is applied.
			_cursorOverride = new WindowWaitCursorOverride(this);
			ThemeManager.CurrentTheme = ThemeName.Office2013Light.ToString();
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);

			// A position of -1,-1 on both axes is treated as meaning no position was set.
			if (Left == -1.0 && Top == -1.0)
			{
				WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}

			ActiproThemeFixup.SetRibbonBackstageTheme(_ribbon);

			// Hook into events...
			Loaded += ReportComparisonWindow_Loaded;
			_mergeButtonsItemsControl.SizeChanged += MergeButtonsItemsControl_SizeChanged;
			_mergeGridSplitter.MouseMove += MessageGridSplitter_MouseMove;
			_mergeGridSplitter.PreviewMouseWheel += MergeGridSplitter_PreviewMouseWheel;
			_rightFlowDocumentViewer.IsVisibleChanged += RightFlowDocumentViewer_IsVisibleChanged;

			// Normalise the selection brushes for the report tree lists....
			ReplaceResource(AssetResourceKeys.ListItemForegroundSelectedNormalBrushKey, AssetResourceKeys.ListItemForegroundSelectedFocusedBrushKey);
			ReplaceResource(AssetResourceKeys.ListItemBackgroundSelectedNormalBrushKey, AssetResourceKeys.ListItemBackgroundSelectedFocusedBrushKey);
			ReplaceResource(AssetResourceKeys.ListItemBorderSelectedNormalBrushKey, AssetResourceKeys.ListItemBorderSelectedFocusedBrushKey);
			ReplaceResource(AssetResourceKeys.ListItemInnerBorderSelectedNormalBrushKey, AssetResourceKeys.ListItemInnerBorderSelectedFocusedBrushKey);
		}


		/// <summary>
		/// Gets the Ribbon control.
		/// </summary>
		public Ribbon Ribbon => _ribbon;


		/// <summary>
		/// Prepare for initialization.
		/// </summary>
		/// <remarks>
		/// We use this as the earliest of the available methods to change the cursor.
		/// This gets us as close to the start of processing as is possible.</remarks>
		public override void BeginInit()
		{
			_cursorOverride?.ApplyWaitCursor();
			base.BeginInit();
		}

		/// <summary>
		/// Activation for the window.
		/// To prevent a double type event from being fired, we need to block exceptions and be careful that we don't
		/// process the same condition twice in a loop.
		/// </summary>
		/// <param name="e">Activation event arguments.</param>
		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (!_qatInitialized && !_blockActivationProcessing)
			{
				string qtaCustomization = ReportDesignerSettings.Instance.ComparisonQatCustomization;
				if (qtaCustomization != null)
				{
					// Deserialisation gets two attempts. After a XamlParseException on the first
					// pass, the stored layout is reset and the reset value is tried once more. A
					// second failure is swallowed and the loop ends at 3, leaving the default
					// toolbar.
					int loop = 0;
					while (loop <= 2)
					{
						try
						{
							loop++;
							_ribbon.DeserializeQuickAccessToolBarItems(qtaCustomization);
							loop = 3;
						}
						catch (System.Windows.Markup.XamlParseException ex)
						{
							if (loop == 1)
							{
								// The message box can reactivate the window and re-enter this
								// method. The static flag keeps that nested activation from
								// loading the same layout again while the first load is still in
								// progress.
								_blockActivationProcessing = true;
								ExceptionHelper.Instance.ProcessException(ex);
								MessageBox.Show(ReportingResourceHelper.GetResourceString("QAT_Loading_Error"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Hand);
								qtaCustomization = ReportDesignerSettings.Instance.ResetComparisonQatCustomization();
							}
						}
					}
				}

				// Cleared on every path, so a later window still loads its layout even if this one
				// hit an error.
				_blockActivationProcessing = false;
				_qatInitialized = true;
			}
		}

		/// <summary>
		/// When closing the window, save settings.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnClosing(CancelEventArgs e)
		{
			// The layout is saved only after it has been loaded. A window that closes before its
			// first activation therefore cannot overwrite the stored settings with defaults.
			if (_qatInitialized)
			{
				ReportDesignerSettings.Instance.ComparisonQatCustomization = _ribbon.SerializeQuickAccessToolBarItems();
				ReportDesignerSettings.Instance.ComparisonQatLocation = _ribbon.QuickAccessToolBarLocation;
				ReportDesignerSettings.Instance.Save();
			}

			// Allow the base class to perform the completion processing...
			base.OnClosing(e);
		}

		/// <summary>
		/// Scroll the indicated item into view.
		/// </summary>
		/// <param name="index">Difference index.</param>
		public void ScrollIntoView(int index)
		{
			// Moves the item to about a quarter of the way down the viewport rather than the very
			// top. For example, a viewport height of 40 gives 10, so index 50 scrolls to offset
			// 40. Indexes below 10 clamp to zero.
			double extentOffset = Math.Truncate(_leftTreeScrollViewer.ViewportHeight * _scrollIntoViewAmount);
			extentOffset = Math.Max(0, index - extentOffset);
			_leftTreeScrollViewer.ScrollToVerticalOffset(extentOffset);
		}

		/// <summary>
		/// Return a value indicating whether it is possible to scroll to the next difference.
		/// </summary>
		/// <param name="richTextDifferences">List of differences.</param>
		/// <returns>Returns <i>true</i> when scrolling to the next difference is possible; otherwise, <i>false</i>.</returns>
		public bool CanScrollToNext(List<Run> richTextDifferences)
		{
			Run nextDifference = GetNextDifference(richTextDifferences);
			if (nextDifference != null)
			{
				// The inverse-zoom offset is used, the same value ScrollToNext would add to the
				// scroll position.
				double offset = GetOffset(nextDifference, true);
				if (offset > _leftFlowDocumentScrollViewer.ViewportHeight)
				{
					return true;
				}

				// Correct the offset if the scroll viewer is already scrolled....
				offset += _leftFlowDocumentScrollViewer.VerticalOffset;
				return (offset < _leftFlowDocumentScrollViewer.ScrollableHeight);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Scroll to the next difference.
		/// </summary>
		/// <param name="richTextDifferences">List of rich text differences.</param>
		public void ScrollToNext(List<Run> richTextDifferences)
		{
			Run nextDifference = GetNextDifference(richTextDifferences);
			if (nextDifference != null)
			{
				double scrollOffset = GetOffset(nextDifference, true);
				scrollOffset = _leftFlowDocumentScrollViewer.VerticalOffset + scrollOffset;
				_leftFlowDocumentScrollViewer.ScrollToVerticalOffset(scrollOffset);
			}
		}

		/// <summary>
		/// Return a value indicating whether it is possible to scroll to the previous difference.
		/// </summary>
		/// <param name="richTextDifferences">List of differences.</param>
		/// <returns>Returns <i>true</i> when scrolling to the previous difference is possible; otherwise, <i>false</i>.</returns>
		public bool CanScrollToPrevious(List<Run> richTextDifferences)
		{
			return (GetPreviousDifference(richTextDifferences) != null);
		}

		/// <summary>
		/// Scroll to the previous difference.
		/// </summary>
		/// <param name="richTextDifferences">List of rich text differences.</param>
		public void ScrollToPrevious(List<Run> richTextDifferences)
		{
			Run nextDifference = GetPreviousDifference(richTextDifferences);
			if (nextDifference != null)
			{
				double scrollOffset = GetOffset(nextDifference, true);
				scrollOffset = _leftFlowDocumentScrollViewer.VerticalOffset + scrollOffset;
				_leftFlowDocumentScrollViewer.ScrollToVerticalOffset(scrollOffset);
			}
		}

		/// <summary>
		/// Replace a resource based on another resource.
		/// </summary>
		/// <param name="resourceKey">Replacement resource key.</param>
		/// <param name="replacementResourceKey">Resource key to lookup.</param>
		private void ReplaceResource(ResourceKey resourceKey, ResourceKey replacementResourceKey)
		{
			object replacementResource = TryFindResource(replacementResourceKey);
			if (replacementResource != null)
			{
				// Resources.Add throws when the key already exists, so each key can be replaced
				// only once per window.
				Resources.Add(resourceKey, replacementResource);
			}
		}

		/// <summary>
		/// Return the next difference that lies beyond the current position of the viewport.
		/// </summary>
		/// <param name="richTextDifferences">List of rich text differences.</param>
		/// <returns>Returns the next difference; otherwise, <i>null</i>.</returns>
		private Run GetNextDifference(List<Run> richTextDifferences)
		{
			int currentDifferenceIndex = GetCurrentDifferenceIndex(richTextDifferences);
			if (currentDifferenceIndex >= 0)
			{
				// When the current run already lies below the viewport, it is the next target.
				// Otherwise it is on screen and the following run is returned. Returns null at the
				// end of the list.
				if (GetOffset(richTextDifferences[currentDifferenceIndex]) > _leftFlowDocumentScrollViewer.ViewportHeight)
				{
					return richTextDifferences[currentDifferenceIndex];
				}
				else if (currentDifferenceIndex < (richTextDifferences.Count - 1))
				{
					return richTextDifferences[currentDifferenceIndex + 1];
				}
			}

			// Default return value indicates nothing to do....
			return null;
		}

		/// <summary>
		/// Return the difference that precedes the current difference.
		/// </summary>
		/// <param name="richTextDifferences">List of rich text differences.</param>
		/// <returns>Returns the previous difference; otherwise, <i>null</i>.</returns>
		private Run GetPreviousDifference(List<Run> richTextDifferences)
		{
			int currentDifferenceIndex = GetCurrentDifferenceIndex(richTextDifferences);
			if (currentDifferenceIndex >= 1)
			{
				return richTextDifferences[currentDifferenceIndex - 1];
			}
			else
			{
				// Default return value indicates nothing to do....
				return null;
			}
		}

		/// <summary>
		/// Get the difference index that represents the lowest offset.
		/// </summary>
		/// <param name="richTextDifferences">List of rich text differences.</param>
		/// <returns>Returns the index of the current difference.</returns>
		/// <remarks>This method binary searches the difference list to find the lowest item that does not fall below the viewport.</remarks>
		private int GetCurrentDifferenceIndex(List<Run> richTextDifferences)
		{
			if (_leftFlowDocumentScrollViewer != null && richTextDifferences != null && richTextDifferences.Count > 0)
			{
				// Binary search over the differences, assumed to be ordered by position in the
				// document. GetOffset is the run's top edge relative to the current viewport, so a
				// negative value means the run is above the visible area. The loop narrows to the
				// first run at or below the viewport top; a run exactly at zero ends the search at
				// once.
				IndexRange searchRange = new IndexRange(0, richTextDifferences.Count - 1);
				while (!searchRange.Resolved)
				{
					double determinism = GetOffset(richTextDifferences[searchRange.Midpoint]);
					if (determinism == 0)
					{
						searchRange.Resolve(searchRange.Midpoint);
					}
					else if (determinism < 0)
					{
						// Runs above the viewport are not current, so the search moves past the
						// midpoint.
						searchRange.ConstrainStart(searchRange.Midpoint + 1);
					}
					else
					{
						// The midpoint stays in range because it may itself be the first run that
						// is still visible.
						searchRange.ConstrainEnd(searchRange.Midpoint);
					}
				}

				// If every run lies above the viewport, this is still the last index, so callers
				// check its offset before treating it as visible.
				return searchRange.Start;
			}

			return -1;
		}

		/// <summary>
		/// Determine the effective relative position of the specified difference.
		/// </summary>
		/// <param name="difference">The difference to analyse.</param>
		/// <returns>Returns the relative offset of the difference.</returns>
		private double GetOffset(Run difference)
		{
			return GetOffset(difference, false);
		}

		/// <summary>
		/// Determine the effective relative position of the specified difference.
		/// </summary>
		/// <param name="difference">The difference to analyse.</param>
		/// <param name="inverseZoom">Use the inverse zoom for calculations.</param>
		/// <returns>Returns the relative offset of the difference.</returns>
		private double GetOffset(Run difference, bool inverseZoom)
		{
			// The character rectangle is measured relative to the viewer's content, so it shifts
			// as the user scrolls. That is why callers add VerticalOffset to reach an absolute
			// scroll position.
			double offset = difference.ContentStart.GetCharacterRect(LogicalDirection.Forward).Top;
			// Zoom is a percentage, so 150 gives a factor of 1.5. A run 300 units down reads as
			// 450 with zoom applied and 200 with the inverse.
			double zoom = _leftFlowDocumentViewer.Zoom / 100;
			return inverseZoom ? offset / zoom : offset * zoom;
		}

		/// <summary>
		/// Try to find a strongly-typed descendant of the specified source.
		/// </summary>
		/// <typeparam name="T">Type of strongly-typed descendant to find.</typeparam>
		/// <param name="source">Source dependency object from which to inspect descendants.</param>
		/// <param name="descendant">Descendant strongly-typed instance if it could be found; otherwise <i>null</i>.</param>
		private static bool TryGetDescendant<T>(DependencyObject source, out T descendant) where T : DependencyObject
		{
			descendant = (T)VisualTreeHelperExtended.GetDescendant<T>(source, 0);
			return (descendant != null);
		}

		/// <summary>
		/// Synchronise the scroll offsets for the specifed control.
		/// </summary>
		/// <param name="target">Scroll target.</param>
		/// <param name="e">Scroll changed event arguments.</param>
		/// <param name="horizontalChange">True to apply the horizontal change; otherwise, false.</param>
		/// <param name="verticalChange">True to apply the vertical change; otherwise, false.</param>
		private static void SynchroniseScrolling(ScrollViewer target, ScrollChangedEventArgs e, bool horizontalChange, bool verticalChange)
		{
			if (target != null)
			{
				if (horizontalChange && (e.HorizontalOffset != target.HorizontalOffset))
				{
					target.ScrollToHorizontalOffset(e.HorizontalOffset);
				}

				if (verticalChange && (e.VerticalOffset != target.VerticalOffset))
				{
					target.ScrollToVerticalOffset(e.VerticalOffset);
				}
			}
		}


		/// <summary>
		/// Handle the Loaded event.
		/// </summary>
		/// <param name="sender">The sender of the event; namely, the form.</param>
		/// <param name="e">The event arguments.</param>
		private void ReportComparisonWindow_Loaded(object sender, RoutedEventArgs e)
		{
			Loaded -= ReportComparisonWindow_Loaded;

			// Restore the cursor...
			this._cursorOverride?.RestoreOriginalCursor();
			// The override is cleared so that a later BeginInit cannot reapply the wait cursor.
			this._cursorOverride = null;

			// If we succeed to find the tree scroll viewers then we can synchronise scrolling operations....
			if (TryGetDescendant<ScrollViewer>(_leftReportTreeListView, out _leftTreeScrollViewer) &&
				TryGetDescendant<ScrollViewer>(_rightReportTreeListView, out _rightTreeScrollViewer))
			{
				// Synchronise scrolling....
				_leftTreeScrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollViewer_ScrollChanged);
				_rightTreeScrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollViewer_ScrollChanged);
			}
		}

		/// <summary>
		/// Handle IsVisibleChanged events from the right flow document viewer.
		/// </summary>
		/// <param name="sender">The target of the event; namely, the right flow document viewer.</param>
		/// <param name="e">Event arguments.</param>
		private void RightFlowDocumentViewer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (_rightFlowDocumentViewer.IsVisible)
			{
				// The flow document templates only produce their inner ScrollViewers after the
				// viewer becomes visible and is laid out. The search is therefore retried on each
				// layout pass until both are found.
				_rightFlowDocumentViewer.LayoutUpdated += RightFlowDocumentViewer_LayoutUpdated;
				_rightFlowDocumentViewer.IsVisibleChanged -= RightFlowDocumentViewer_IsVisibleChanged;
			}
		}

		/// <summary>
		/// Handle LayoutUpdated events from the right flow document viewer.
		/// </summary>
		/// <param name="sender">Sender instance.</param>
		/// <param name="e">Event arguments.</param>
		private void RightFlowDocumentViewer_LayoutUpdated(object sender, EventArgs e)
		{
			// Search for the flow document view and synchronise scrolling...
			if (TryGetDescendant<ScrollViewer>(_leftFlowDocumentViewer, out _leftFlowDocumentScrollViewer) &&
				TryGetDescendant<ScrollViewer>(_rightFlowDocumentViewer, out _rightFlowDocumentScrollViewer))
			{
				_rightFlowDocumentViewer.LayoutUpdated -= RightFlowDocumentViewer_LayoutUpdated;
				_leftFlowDocumentScrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollViewer_ScrollChanged);
				_rightFlowDocumentScrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollViewer_ScrollChanged);
			}
		}

		/// <summary>
		/// Handle the SizeChanged event.
		/// </summary>
		/// <param name="sender">The target of the event; namely, the merge buttons ItemsControl.</param>
		/// <param name="e">Event arguments.</param>
		private void MergeButtonsItemsControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The ScrollViewer comes from the ItemsControl template and may not exist on the first
			// size change. The handler stays attached until it is found.
			if (TryGetDescendant<ScrollViewer>(_mergeButtonsItemsControl, out _mergeScrollViewer))
			{
				// Synchronise scrolling....
				_mergeScrollViewer.ScrollChanged += new ScrollChangedEventHandler(ScrollViewer_ScrollChanged);

				// Once complete, unhook the event....
				_mergeButtonsItemsControl.SizeChanged -= MergeButtonsItemsControl_SizeChanged;
			}
		}

		/// <summary>
		/// Handle ScrollChanged events from one of the synchronised scroll viewers.
		/// </summary>
		/// <param name="sender">The target of the event; namely, one of the scroll viewers.</param>
		/// <param name="e">Event arguments.</param>
		private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Are we moving around?
			bool horizontalChange = (e.HorizontalChange != 0);
			bool verticalChange = (e.VerticalChange != 0);
			// Offset notifications caused only by changes in extent or viewport size are ignored.
			// This also stops the echo from a synchronised viewer, because SynchroniseScrolling
			// only scrolls when the offsets differ.
			if (horizontalChange || verticalChange)
			{
				// Here is the target...
				ScrollViewer scrollTarget1 = null;
				ScrollViewer scrollTarget2 = null;

				// The tree lists and the merge buttons move together as a group of three. The two
				// rich text viewers are paired only with each other.
				if (sender == _leftTreeScrollViewer)
				{
					scrollTarget1 = _rightTreeScrollViewer;
					scrollTarget2 = _mergeScrollViewer;
				}
				else if (sender == _rightTreeScrollViewer)
				{
					scrollTarget1 = _leftTreeScrollViewer;
					scrollTarget2 = _mergeScrollViewer;
				}
				else if (sender == _mergeScrollViewer)
				{
					scrollTarget1 = _leftTreeScrollViewer;
					scrollTarget2 = _rightTreeScrollViewer;
				}
				else if (sender == _leftFlowDocumentScrollViewer)
				{
					scrollTarget1 = _rightFlowDocumentScrollViewer;
				}
				else if (sender == _rightFlowDocumentScrollViewer)
				{
					scrollTarget1 = _leftFlowDocumentScrollViewer;
				}

				// Anything left to do?
				SynchroniseScrolling(scrollTarget1, e, horizontalChange, verticalChange);
				SynchroniseScrolling(scrollTarget2, e, horizontalChange, verticalChange);
			}
		}

		/// <summary>
		/// Handle MouseMove events for the message <i>GridSplitter</i> control.
		/// </summary>
		/// <param name="sender">The target of the event; namely, the <i>GridSplitter</i>.</param>
		/// <param name="e">Event arguments.</param>
		/// <remarks>When the mouse moves over a visible merge button beneath the splitter, the splitter
		/// stops taking part in hit testing so that the button can receive the mouse input.</remarks>
		private void MessageGridSplitter_MouseMove(object sender, MouseEventArgs e)
		{
			// The splitter sits over the merge buttons in the same column. Hit testing is done
			// against the ItemsControl directly so the button beneath the splitter can be found.
			HitTestResult hitTest = VisualTreeHelper.HitTest(_mergeButtonsItemsControl, e.GetPosition(_mergeButtonsItemsControl));
			if ((hitTest != null) && (hitTest.VisualHit != null))
			{
				Button button = VisualTreeHelperExtended.GetCurrentOrAncestor(hitTest.VisualHit, typeof(Button)) as Button;
				if ((button != null) && (button.IsVisible))
				{
					// Let the merge button beneath the splitter receive the mouse...
					_mergeGridSplitter.IsHitTestVisible = false;
					// A handler is added on every mouse move over the button. Each MouseLeave call
					// removes only one of them, and restores hit testing on the splitter.
					button.MouseLeave += new MouseEventHandler(MergeButton_MouseLeave);
				}
			}
		}

		/// <summary>
		/// Handle MouseLeave events for a merge button.
		/// </summary>
		/// <param name="sender">The target of the event; namely, the merge button.</param>
		/// <param name="e">Event arguments.</param>
		private void MergeButton_MouseLeave(object sender, MouseEventArgs e)
		{
			// Restore hit testing on the splitter...
			if (sender is Button button)
			{
				_mergeGridSplitter.IsHitTestVisible = true;
				button.MouseLeave -= MergeButton_MouseLeave;
			}
		}

		/// <summary>
		/// Handle PreviewMouseWheel events for the merge <i>GridSplitter</i>.
		/// </summary>
		/// <param name="sender">The target of the event; namely, the merge grid splitter.</param>
		/// <param name="e">Event arguments.</param>
		private void MergeGridSplitter_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Mouse wheel input on the splitter is forwarded to the merge buttons panel so they
			// still scroll while the splitter covers them. The panel is looked up once and then
			// kept. Nothing happens before the merge ScrollViewer exists.
			if ((_mergeButtonsPanel != null) || TryGetDescendant<VirtualizingStackPanel>(_mergeScrollViewer, out _mergeButtonsPanel))
			{
				if (e.Delta > 0)
				{
					_mergeButtonsPanel.MouseWheelUp();
				}
				else
				{
					_mergeButtonsPanel.MouseWheelDown();
				}
			}
		}

		/// <summary>
		/// Occurs when the <i>IsApplicationMenuOpen</i> property value changes.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnIsApplicationMenuOpenChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
		{
			// The backstage is told when it opens or closes only if it implements
			// IReportingBackstage. The status bar is hidden while the backstage is shown.
			IReportingBackstage BackstageViewModel = _reportComparisonBackstage as IReportingBackstage;
			if (e.NewValue)
			{
				// Make sure the backstage knows that it is opening...
				if (BackstageViewModel != null)
				{
					BackstageViewModel.BackstageOpening(true, this);
				}

				// Hide the status bar...
				_windowStatusBar.Visibility = Visibility.Hidden;
			}
			else
			{
				// Try to close the backstage...
				if (BackstageViewModel != null)
				{
					BackstageViewModel.BackstageClosing();
				}

				// Show the status bar...
				_windowStatusBar.Visibility = Visibility.Visible;
			}
		}
	}
}
