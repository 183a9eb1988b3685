/*
 * Shows a sequence of page thumbnails as a vertically stacked, zoomable and scrollable preview,
 * creating UI containers only for the pages that fall inside the viewport. The panel mirrors its
 * items owner's PageThumbnail items as PreviewPage wrappers that hold each page's position in
 * unzoomed content coordinates. Item changes and thumbnail size changes mark the layout dirty. The
 * next measure pass restacks the pages, binary-searches the visible range, and generates or
 * discards containers to match. Arrange then maps page bounds to the screen through the zoom and
 * the scroll offsets. The scroll offsets are in zoomed screen pixels, and internal changes to
 * CurrentPageIndex and ZoomRate set guard flags so their property callbacks do not scroll or
 * rezoom a second time.
 */
namespace LormeNix.Reporting.View.Viewer
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;

	using LormeNix.Reporting.Controls;
	using LormeNix.Reporting.Helper;
	using LormeNix.Reporting.ReportEngine.Core;
	using LormeNix.Reporting.Services.PageProcessingService.Processing;
	using LormeNix.Reporting.SystemHelper;
	using Matrix = System.Windows.Media.Matrix;
	using Visibility = System.Windows.Visibility;

	/// <summary>
	/// A virtualizing panel that also acts as its ScrollViewer's IScrollInfo, so scrolling, extent
	/// and viewport are all computed here rather than by the ScrollViewer.
	/// </summary>
	public class PagePreviewPanel : VirtualizingPanel, IScrollInfo
	{
		/// <summary>
		/// Layout record for one thumbnail: its rectangle in unzoomed content space. Setting Left
		/// or Top recomputes Right or Bottom from the current image size.
		/// </summary>
		private class PreviewPage
		{
			private Point _topLeft;
			private Point _bottomRight;
			private Size _imageSize;
			private PageThumbnail _thumbnail;

			internal PreviewPage(PageThumbnail thumbnail)
			{
				_topLeft = new Point(0.0, 0.0);
				_bottomRight = new Point(0.0, 0.0);

				_thumbnail = thumbnail;
				// IsFakePage reads _thumbnail, so the thumbnail must be assigned before this
				// check.
				if (IsFakePage)
				{
					// Fake pages have no usable drawing, so they get the panel's fixed non-paged
					// size instead of an image size.
					_imageSize = new Size(PagePreviewPanel._nonPagedPreviewWidth, PagePreviewPanel._nonPagedPreviewHeight);
				}
				else
				{
					_imageSize = new Size(_thumbnail.DrawingImage.Width, _thumbnail.DrawingImage.Height);
				}
			}

			internal double Left
			{
				get { return _topLeft.X; }
				set
				{
					// Unlike Top, this setter does nothing when the value is unchanged, so Right
					// is recomputed only when Left actually moves.
					if (_topLeft.X != value)
					{
						_topLeft.X = value;
						_bottomRight.X = _topLeft.X + _imageSize.Width;
					}
				}
			}

			internal double Top
			{
				get { return _topLeft.Y; }
				set
				{
					_topLeft.Y = value;
					_bottomRight.Y = _topLeft.Y + _imageSize.Height;
				}
			}

			internal double Right
			{
				get { return _bottomRight.X; }
			}

			internal double Bottom
			{
				get { return _bottomRight.Y; }
			}

			internal double Height
			{
				get { return _imageSize.Height; }
			}

			internal double Width
			{
				get { return _imageSize.Width; }
			}

			internal PageThumbnail Thumbnail
			{
				get { return _thumbnail; }
			}

			/// <summary>
			/// True when there is no drawing image or the original page is a FakePage; such pages
			/// keep their fixed size and are skipped by ResetSize.
			/// </summary>
			internal bool IsFakePage
			{
				get
				{
					return (_thumbnail.DrawingImage == null) || ((_thumbnail.OrgPage != null) && (_thumbnail.OrgPage is FakePage));
				}
			}

			internal Rect GetBounds()
			{
				return new Rect(Left, Top, Width, Height);
			}

			/// <summary>
			/// The margin helpers expand the page rectangle by PageMargin; for example, a height of
			/// 1000 with top and bottom margins of 10 gives GetHeight 1020.
			/// </summary>
			internal double GetLeft(Thickness margin)
			{
				return (Left - margin.Left);
			}

			internal double GetTop(Thickness margin)
			{
				return (Top - margin.Top);
			}

			internal double GetRight(Thickness margin)
			{
				return (Right + margin.Right);
			}

			internal double GetBottom(Thickness margin)
			{
				return (Bottom + margin.Bottom);
			}

			internal double GetHeight(Thickness margin)
			{
				return (margin.Top + Height + margin.Bottom);
			}

			internal double GetWidth(Thickness margin)
			{
				return (margin.Left + Width + margin.Right);
			}

			/// <summary>
			/// Recomputes the size after the thumbnail changes; positions become valid again only
			/// after RecalculateLayout sets Top and Left.
			/// </summary>
			internal void ResetSize()
			{
				if (!IsFakePage)
				{
					// Zeroing Left here means a later nonzero Left assignment passes the setter's
					// change check and recomputes Right with the new size.
					this.Top = 0;
					this.Left = 0;
					if (_thumbnail.ShrinkToFit)
					{
						if ((_thumbnail.PageWidth.HasValue) && (_thumbnail.PageHeight.HasValue))
						{
							// In shrink-to-fit mode with both page dimensions known, the size is
							// taken from them plus one unit each; otherwise the drawing image size
							// is used.
							_imageSize = new Size(_thumbnail.PageWidth.Value + 1, _thumbnail.PageHeight.Value + 1);
							return;
						}
					}
					_imageSize = new Size(_thumbnail.DrawingImage.Width, _thumbnail.DrawingImage.Height);
				}
			}
		}

		/// <summary>
		/// Zoom bounds, enforced both by CoerceZoomRate and by GetZoomRateForPage.
		/// </summary>
		public const double MinimumZoomRate = 0.1;

		public const double MaximumZoomRate = 4.0;

		/// <summary>
		/// Setting this from outside scrolls to the page; updates made by the panel itself go
		/// through UpdateCurrentPageIndex and do not scroll.
		/// </summary>
		public static readonly DependencyProperty CurrentPageIndexProperty = DependencyProperty.Register("CurrentPageIndex", typeof(int), typeof(PagePreviewPanel), new PropertyMetadata(0, OnCurrentPageIndexChanged));

		public static readonly DependencyProperty CurrentPageModeProperty = DependencyProperty.Register("CurrentPageMode", typeof(PageMode), typeof(PagePreviewPanel), new PropertyMetadata(PageMode.ActualSize, OnCurrentPageModeChanged));

		/// <summary>
		/// Coerced into the range MinimumZoomRate to MaximumZoomRate; an outside change rescales
		/// the offsets, or resnaps in FitPage mode.
		/// </summary>
		public static readonly DependencyProperty ZoomRateProperty = DependencyProperty.Register("ZoomRate", typeof(double), typeof(PagePreviewPanel), new PropertyMetadata(1.0, OnZoomRateChanged, CoerceZoomRate));

		/// <summary>
		/// Space around each page in unzoomed units; it counts toward the extent, the page spacing
		/// and the fit zoom.
		/// </summary>
		public static readonly DependencyProperty PageMarginProperty = DependencyProperty.Register("PageMargin", typeof(Thickness), typeof(PagePreviewPanel), new PropertyMetadata(new Thickness(0)));

		/// <summary>
		/// Executed from ArrangeOverride once RecalculateLayout has set _removedWorkingThumbnail.
		/// </summary>
		public static readonly DependencyProperty PreviewFinishedCommandProperty = DependencyProperty.Register("PreviewFinishedCommand", typeof(ICommand), typeof(PagePreviewPanel));

		public static readonly DependencyProperty PreviewFinishedCommandParameterProperty = DependencyProperty.Register("PreviewFinishedCommandParameter", typeof(object), typeof(PagePreviewPanel));

		/// <summary>
		/// Fixed content size given to fake pages.
		/// </summary>
		internal const double _nonPagedPreviewHeight = 1123.52;

		internal const double _nonPagedPreviewWidth = 808;

		/// <summary>
		/// Scroll steps in screen pixels: 16 per line, 48 per mouse wheel notch.
		/// </summary>
		private const double _scrollDelta = 16;

		private const double _mouseWheelScrollDelta = 48;

		/// <summary>
		/// Padding added on every side of a search result before it is scrolled into view.
		/// </summary>
		private const double _findResultMargin = 15;

		/// <summary>
		/// Assumed scroll bar thickness, used to predict how much room a scroll bar takes when
		/// fitting a page.
		/// </summary>
		private const double _scrollBarExtent = 17;

		private ScrollViewer _scrollOwner;

		/// <summary>
		/// Set from the final arrange size; the offsets and the extent are measured against it.
		/// </summary>
		private Size _viewportSize;

		/// <summary>
		/// Scroll offsets in zoomed screen pixels, not in content units.
		/// </summary>
		private double _horizontalOffset;

		private double _verticalOffset;

		private bool _canVerticallyScroll;

		private bool _canHorizontallyScroll;

		private ItemsControl _itemsOwner;

		/// <summary>
		/// One entry per PageThumbnail item of _itemsOwner, in the same order.
		/// </summary>
		private List<PreviewPage> _pages;

		/// <summary>
		/// Unzoomed content size; the Extent properties multiply it by ZoomRate.
		/// </summary>
		private Size _extentSize;

		/// <summary>
		/// When set, pages after _lastValidIndex need repositioning on the next measure; -1 means
		/// all of them.
		/// </summary>
		private bool _isLayoutInvalid;

		private int _lastValidIndex;

		/// <summary>
		/// Page index range that currently has generated containers; Children holds their
		/// containers in this order, and -1 means none.
		/// </summary>
		private int _firstInitialisedIndex;

		private int _lastInitialisedIndex;

		/// <summary>
		/// Guard flags that stop the property callbacks from reacting to values the panel sets
		/// itself.
		/// </summary>
		private bool _processingCurrentPageUpdate;

		private bool _processingZoomUpdate;

		/// <summary>
		/// Set by RecalculateLayout and consumed once by ArrangeOverride to raise
		/// PreviewFinishedCommand.
		/// </summary>
		private bool _removedWorkingThumbnail;

		public PagePreviewPanel()
			: base()
		{
			_pages = new List<PreviewPage>();
			_extentSize = new Size(0, 0);
			_viewportSize = new Size(0, 0);
			_isLayoutInvalid = false;
			_lastValidIndex = -1;
			_firstInitialisedIndex = -1;
			_lastInitialisedIndex = -1;
		}

		public int CurrentPageIndex
		{
			get { return (int)GetValue(CurrentPageIndexProperty); }
			set { SetValue(CurrentPageIndexProperty, value); }
		}

		public PageMode CurrentPageMode
		{
			get { return (PageMode)GetValue(CurrentPageModeProperty); }
			set { SetValue(CurrentPageModeProperty, value); }
		}

		public double ZoomRate
		{
			get { return (double)GetValue(ZoomRateProperty); }
			set { SetValue(ZoomRateProperty, value); }
		}

		public Thickness PageMargin
		{
			get { return (Thickness)GetValue(PageMarginProperty); }
			set { SetValue(PageMarginProperty, value); }
		}

		public ICommand PreviewFinishedCommand
		{
			get { return (ICommand)GetValue(PreviewFinishedCommandProperty); }
			set { SetValue(PreviewFinishedCommandProperty, value); }
		}

		public object PreviewFinishedCommandParameter
		{
			get { return GetValue(PreviewFinishedCommandParameterProperty); }
			set { SetValue(PreviewFinishedCommandParameterProperty, value); }
		}

		private double ScrollableHeight
		{
			get { return Math.Max(0.0, this.ExtentHeight - this.ViewportHeight); }
		}

		private double ScrollableWidth
		{
			get { return Math.Max(0.0, this.ExtentWidth - this.ViewportWidth); }
		}

		/// <summary>
		/// Centre of the viewport in screen coordinates, used as the default anchor when the zoom
		/// changes.
		/// </summary>
		private Point ViewportCentre
		{
			get { return new Point(_viewportSize.Width / 2.0, _viewportSize.Height / 2.0); }
		}

		private bool FitPageOrWidth
		{
			get { return ((this.CurrentPageMode == PageMode.FitPage) || (this.CurrentPageMode == PageMode.FitWidth)); }
		}

		/// <summary>
		/// Combines the ScrollViewer's request with whether the zoomed extent actually exceeds the
		/// viewport.
		/// </summary>
		public bool CanVerticallyScroll
		{
			get { return (_canVerticallyScroll && (this.ExtentHeight > this.ViewportHeight)); }
			set { _canVerticallyScroll = value; }
		}

		public bool CanHorizontallyScroll
		{
			get { return (_canHorizontallyScroll && (this.ExtentWidth > this.ViewportWidth)); }
			set { _canHorizontallyScroll = value; }
		}

		/// <summary>
		/// Zoomed extent; for example, a content width of 828 at zoom 1.5 gives 1242.
		/// </summary>
		public double ExtentWidth
		{
			get { return _extentSize.Width * this.ZoomRate; }
		}

		public double ExtentHeight
		{
			get { return _extentSize.Height * this.ZoomRate; }
		}

		public double ViewportWidth
		{
			get { return _viewportSize.Width; }
		}

		public double ViewportHeight
		{
			get { return _viewportSize.Height; }
		}

		public double HorizontalOffset
		{
			get { return _horizontalOffset; }
		}

		public double VerticalOffset
		{
			get { return _verticalOffset; }
		}

		public ScrollViewer ScrollOwner
		{
			get { return _scrollOwner; }
			set { _scrollOwner = value; }
		}

		public void LineUp()
		{
			this.SetVerticalOffset(this.VerticalOffset - PagePreviewPanel._scrollDelta);
		}

		public void LineDown()
		{
			this.SetVerticalOffset(this.VerticalOffset + PagePreviewPanel._scrollDelta);
		}

		public void LineLeft()
		{
			this.SetHorizontalOffset(this.HorizontalOffset - PagePreviewPanel._scrollDelta);
		}

		public void LineRight()
		{
			this.SetHorizontalOffset(this.HorizontalOffset + PagePreviewPanel._scrollDelta);
		}

		/// <summary>
		/// In FitPage mode, paging moves one whole page through ScrollToPage; otherwise it moves by
		/// one viewport height.
		/// </summary>
		public void PageUp()
		{
			if (this.CurrentPageMode == PageMode.FitPage)
			{
				if (this.CurrentPageIndex > 0)
				{
					this.ScrollToPage(this.CurrentPageIndex - 1);
				}
			}
			else
			{
				this.SetVerticalOffset(Math.Max(0.0, this.VerticalOffset - this.ViewportHeight));
			}
		}

		public void PageDown()
		{
			if (this.CurrentPageMode == PageMode.FitPage)
			{
				if (this.CurrentPageIndex < _pages.Count - 1)
				{
					this.ScrollToPage(this.CurrentPageIndex + 1);
				}
			}
			else
			{
				this.SetVerticalOffset(Math.Min(this.ScrollableHeight, this.VerticalOffset + this.ViewportHeight));
			}
		}

		public void PageLeft()
		{
			this.SetHorizontalOffset(this.HorizontalOffset - this.ViewportWidth);
		}

		public void PageRight()
		{
			this.SetHorizontalOffset(this.HorizontalOffset + this.ViewportWidth);
		}

		public void MouseWheelUp()
		{
			this.SetVerticalOffset(this.VerticalOffset - _mouseWheelScrollDelta);
		}

		public void MouseWheelDown()
		{
			this.SetVerticalOffset(this.VerticalOffset + _mouseWheelScrollDelta);
		}

		public void MouseWheelLeft()
		{
			this.SetHorizontalOffset(this.HorizontalOffset - _mouseWheelScrollDelta);
		}

		public void MouseWheelRight()
		{
			this.SetHorizontalOffset(this.HorizontalOffset + _mouseWheelScrollDelta);
		}

		/// <summary>
		/// Clamps to the range 0 to ScrollableWidth and invalidates only on a real change, because
		/// the measure pass recomputes the visible range.
		/// </summary>
		public void SetHorizontalOffset(double offset)
		{
			offset = Math.Min(this.ScrollableWidth, offset);
			offset = Math.Max(0.0, offset);
			if (_horizontalOffset != offset)
			{
				_horizontalOffset = offset;
				this.InvalidateMeasure();
				ScrollOwner?.InvalidateScrollInfo();
			}
		}

		/// <summary>
		/// In fit modes, scrolling onto a page whose fit zoom differs from the current zoom
		/// switches to that zoom, so each page is shown at its own fit size.
		/// </summary>
		public void SetVerticalOffset(double offset)
		{
			if (this.FitPageOrWidth)
			{
				// Content Y under the viewport centre at the proposed offset; for example, a
				// viewport height of 600, an offset of 1000 and zoom 0.5 give (300+1000)/0.5 =
				// 2600.
				double centreOffset = (this.ViewportCentre.Y + offset) / this.ZoomRate;

				var pageRange = new IndexRange(0, _pages.Count - 1);
				// FindPageAtOffset narrows pageRange in place, and its Start then holds the page
				// found.
				this.FindPageAtOffset(centreOffset, pageRange, CurrentPageIndex);

				if (pageRange.Start != this.CurrentPageIndex)
				{
					PreviewPage page = _pages[pageRange.Start];
					double fitPageZoomRate = this.GetZoomRateForPage(pageRange.Start);
					if (fitPageZoomRate != this.ZoomRate)
					{
						// sign holds plus or minus _mouseWheelScrollDelta in the scroll direction,
						// not plus or minus one, and is added to the rescaled offset.
						double sign = (offset > _verticalOffset) ? PagePreviewPanel._mouseWheelScrollDelta : -PagePreviewPanel._mouseWheelScrollDelta;
						double zoomRateRatio = fitPageZoomRate / this.ZoomRate;
						// The helper is given the viewport centre, the proposed offset and the
						// ratio of the new zoom to the old; this path floors the result at 0 and
						// does not clamp it to ScrollableHeight.
						_verticalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(this.ViewportCentre.Y, offset, zoomRateRatio) + sign;
						_verticalOffset = Math.Max(0.0, _verticalOffset);

						double pageWidth = page.GetWidth(this.PageMargin) * fitPageZoomRate;
						double pageLeft = page.GetLeft(this.PageMargin) * fitPageZoomRate;
						// A page narrower than the viewport is centred horizontally; for example,
						// a viewport of 1000, a page width of 800 and a left edge of 50 give 50 -
						// 100, which is floored to 0.
						if (pageWidth < this.ViewportWidth)
						{
							_horizontalOffset = Math.Max(0.0, pageLeft - (this.ViewportWidth - pageWidth) / 2);
						}
						else
						{
							_horizontalOffset = pageLeft;
						}

						this.UpdateZoomRate(fitPageZoomRate);
						this.InvalidateMeasure();
						ScrollOwner?.InvalidateScrollInfo();
						return;
					}
				}
			}

			offset = Math.Min(this.ScrollableHeight, offset);
			offset = Math.Max(0.0, offset);
			if (_verticalOffset != offset)
			{
				_verticalOffset = offset;
				this.InvalidateMeasure();
				ScrollOwner?.InvalidateScrollInfo();
			}
		}

		/// <summary>
		/// Requests to bring a child into view do not move the offsets here; search results are
		/// scrolled with ScrollResultIntoView instead.
		/// </summary>
		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			return Rect.Empty;
		}

		/// <summary>
		/// resultBounds is in the page's own unzoomed coordinates and is acted on only when it lies
		/// wholly inside the page; the view moves just enough to show the padded result, at the
		/// page's zoom for the current mode.
		/// </summary>
		public void ScrollResultIntoView(int pageIndex, Rect resultBounds)
		{
			if ((pageIndex >= 0) && (pageIndex < _pages.Count))
			{
				PreviewPage page = _pages[pageIndex];
				Rect pageBounds = new Rect(0, 0, page.Width, page.Height);
				if (pageBounds.Contains(resultBounds))
				{
					double pageZoom = this.GetZoomRateForPage(pageIndex);
					// Maps a page-local point (x, y) to (zoom*(Left+x), zoom*(Top+y)); for
					// example, zoom 2, page Top 1100 and y 50 give 2300.
					Matrix pageToScreenTransform = new Matrix(pageZoom, 0, 0, pageZoom, pageZoom * page.Left, pageZoom * page.Top);
					resultBounds.Transform(pageToScreenTransform);
					resultBounds = new Rect(
							resultBounds.Left - PagePreviewPanel._findResultMargin,
							resultBounds.Top - PagePreviewPanel._findResultMargin,
							resultBounds.Width + PagePreviewPanel._findResultMargin * 2,
							resultBounds.Height + PagePreviewPanel._findResultMargin * 2);

					// The offsets are first rescaled to the new zoom, so the minimal-scroll checks
					// below compare against positions at that zoom.
					if (pageZoom != this.ZoomRate)
					{
						double zoomRateRatio = (double)(pageZoom / this.ZoomRate);
						_horizontalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(ViewportCentre.X, HorizontalOffset, zoomRateRatio);
						_verticalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(ViewportCentre.Y, VerticalOffset, zoomRateRatio);
					}
					if (resultBounds.Left < _horizontalOffset)
					{
						_horizontalOffset = resultBounds.Left;
					}
					else if (resultBounds.Right > _horizontalOffset + this.ViewportWidth)
					{
						// If the result is wider than the viewport, its left edge is shown;
						// otherwise its right edge is aligned. For example, a viewport of 800, a
						// result spanning 1000 to 1200 and an offset of 300 give a new offset of
						// 400.
						if (resultBounds.Left >= resultBounds.Right - this.ViewportWidth)
						{
							_horizontalOffset = resultBounds.Right - this.ViewportWidth;
						}
						else
						{
							_horizontalOffset = resultBounds.Left;
						}
					}

					if (resultBounds.Top < _verticalOffset)
					{
						_verticalOffset = resultBounds.Top;
					}
					else if (resultBounds.Bottom > _verticalOffset + this.ViewportHeight)
					{
						if (resultBounds.Top >= resultBounds.Bottom - this.ViewportHeight)
						{
							_verticalOffset = resultBounds.Bottom - this.ViewportHeight;
						}
						else
						{
							_verticalOffset = resultBounds.Top;
						}
					}

					if (pageZoom != this.ZoomRate)
					{
						this.UpdateZoomRate(pageZoom);
					}
					// Clamps after ZoomRate has changed, so ScrollableWidth and ScrollableHeight
					// already reflect the new extent.
					this.RefreshScrollOffsets();
					this.InvalidateMeasure();
					ScrollOwner?.InvalidateScrollInfo();
				}
			}
		}

		/// <summary>
		/// Resizes every page after a shrink-to-fit change and then returns to the page that was
		/// current beforehand.
		/// </summary>
		internal void ProcessShrinkToFit()
		{
			int nCurrentPageIndex = CurrentPageIndex;
			foreach (PreviewPage page in _pages)
			{
				page.ResetSize();
			}
			// Zeroing the extent lets RecalculateLayout shrink the maximum width, since it
			// otherwise starts from the current width.
			this._extentSize.Height = 0;
			this._extentSize.Width = 0;
			InvalidateLayout(-1);
			// Input priority runs after pending layout work at Render priority, so the scroll uses
			// the restacked page positions.
			this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action<int>(this.ScrollToPage), nCurrentPageIndex);
		}

		#region Overrides of System.Windows.Controls.VirtualizingPanel

		public override void EndInit()
		{
			//hold the Children list
			if (this.ItemContainerGenerator == null)
			{
				var children = this.InternalChildren;
			}
			// _itemsOwner must be set before InitialisePreviewPages and OnItemsChanged read its
			// Items.
			_itemsOwner = ItemsControl.GetItemsOwner(this);

			InitialisePreviewPages();

			base.EndInit();
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			bool fLayoutInvalid = _isLayoutInvalid; //store in local var, m_isLayoutInvalid could change
			if (fLayoutInvalid)
			{
				// The visible-range search below relies on each page's Top and Bottom, so the
				// positions must be current first.
				RecalculateLayout();
			}

			int firstIndex, lastIndex;
			this.FindVisiblePageRange(out firstIndex, out lastIndex);

			// Containers are regenerated only when positions changed or the visible range moved.
			if ((fLayoutInvalid) || (firstIndex != _firstInitialisedIndex) || (lastIndex != _lastInitialisedIndex))
			{
				this.EnsureInitialized(firstIndex, lastIndex);
				this.CleanupItems();
			}
			if ((_firstInitialisedIndex != -1) && (_lastInitialisedIndex != -1))
			{
				// ensure dummy child has proper size
				int index = 0;
				// Children[index] belongs to page _firstInitialisedIndex+index. Fake-page
				// containers are measured again on every pass so they follow zoom changes that
				// leave the range unchanged.
				for (int i = _firstInitialisedIndex; i <= _lastInitialisedIndex; i++, index++)
				{
					var page = _pages[i];
					if (page.IsFakePage)
					{
						UIElement child = this.Children[index];
						child.Measure(new Size(page.Width * this.ZoomRate, page.Height * this.ZoomRate));
					}
				}
			}

			// always call base.MeasureOverride
			return base.MeasureOverride(availableSize);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// A new viewport size changes the visible range and the fit zoom, so another measure
			// is queued.
			if (_viewportSize != finalSize)
			{
				_viewportSize.Width = finalSize.Width;
				_viewportSize.Height = finalSize.Height;
				this.InvalidateMeasure();
				ScrollOwner?.InvalidateScrollInfo();
			}

			// A lone progress page fills the whole arrange area instead of being positioned by
			// zoom.
			if ((_firstInitialisedIndex == 0) && (_lastInitialisedIndex == 0) 
				&& (this.Children.Count == 1) && (_pages.Count == 1)
				&& (_pages[0].Thumbnail.IsProgressPage))
			{
				// special case where we are dealing with the progress page thumbnail image.
				Rect finalRect = new Rect(finalSize);
				this.Children[0].Arrange(finalRect);
			}
			else
			{
				// arrange the internal children
				double contentXOffset, contentYOffset;
				this.GetContentOffsets(out contentXOffset, out contentYOffset);
				// Scales content coordinates by the zoom and shifts them by the centring offset
				// minus the scroll offset; for example, zoom 0.5, content width 800, viewport 1000
				// and page Left 20 give X = 300 + 10 = 310.
				Matrix screenToDrawingPageTransform = new Matrix(this.ZoomRate, 0, 0, this.ZoomRate, contentXOffset - this.HorizontalOffset, contentYOffset - this.VerticalOffset);
				// The loop stops at the end of the initialised range or of Children, whichever
				// comes first.
				for (int childIndex = 0, pageIndex = _firstInitialisedIndex; pageIndex <= _lastInitialisedIndex && childIndex < this.Children.Count; pageIndex++, childIndex++)
				{
					Rect pageBounds = _pages[pageIndex].GetBounds();
					pageBounds.Transform(screenToDrawingPageTransform);
					this.Children[childIndex].Arrange(pageBounds);
				}
			}

			if (this._removedWorkingThumbnail)
			{
				_removedWorkingThumbnail = false;
				this.DoPreviewFinishedCommand();
			}

			return finalSize;
		}

		protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
		{
			switch (args.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Add: the indices come back in ascending order, so each insert lands at its
					// final position; restacking restarts just before the first new page.
					foreach (int index in this.FindMissingItemIndices(_itemsOwner.Items, _pages))
					{
						PageThumbnail thumbnail = _itemsOwner.Items[index] as PageThumbnail;
						thumbnail.ItemSizeChanged += OnThumbnailSizeChanged;
						_pages.Insert(index, new PreviewPage(thumbnail));
						this.InvalidateLayout(index - 1);
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					// Remove: thumbnails present in _pages but gone from Items are unsubscribed
					// and dropped.
					List<int> indices = this.FindMissingItemIndices(_pages, _itemsOwner.Items);
					indices.Reverse(); // loop in reverse order since the _pages list is changed in each iteration
					foreach (int index in indices)
					{
						_pages[index].Thumbnail.ItemSizeChanged -= OnThumbnailSizeChanged;
						_pages.RemoveAt(index);
						this.InvalidateLayout(index - 1);
					}

					// remove mapped containers
					RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
					// Zeroed so the maximum page width is rebuilt from the remaining pages; it
					// also drives the working-thumbnail check in RecalculateLayout.
					this._extentSize.Width = 0;
					break;

				case NotifyCollectionChangedAction.Reset:
					// Reset: every handler is detached before the pages are rebuilt, so no
					// thumbnail ends up subscribed twice.
					foreach (PreviewPage page in _pages)
					{
						page.Thumbnail.ItemSizeChanged -= OnThumbnailSizeChanged;
					}
					this.InitialisePreviewPages();
					this.InvalidateLayout(-1);
					break;
			}

			base.OnItemsChanged(sender, args);
		}

		private void DoPreviewFinishedCommand()
		{
			if (PreviewFinishedCommand != null)
			{
				if (PreviewFinishedCommand.CanExecute(PreviewFinishedCommandParameter))
				{
					PreviewFinishedCommand.Execute(PreviewFinishedCommandParameter);
				}
			}
		}

		/// <summary>
		/// Expects shorterList to be longerList with some items removed and the order kept. It
		/// walks backwards and records each mismatch; once all are accounted for it stops. For
		/// example, [A,B,C,D] against [A,D] gives [1,2], and [A,B,C] against [C] gives [0,1].
		/// </summary>
		private List<int> FindMissingItemIndices(IList longerList, IList shorterList)
		{
			List<int> missingItemIndices = new List<int>();
			int offset = longerList.Count - shorterList.Count;
			for (int i = longerList.Count - 1; i >= offset; i--)
			{
				if (!this.AreEqual(longerList[i], shorterList[i - offset]))
				{
					// Inserting at the front keeps the result in ascending order.
					missingItemIndices.Insert(0, i);
					if (--offset == 0)
					{
						break;
					}
				}
			}
			// Any items still unmatched are the leading ones, indices 0 up to offset-1.
			while (offset-- > 0)
			{
				missingItemIndices.Insert(0, offset);
			}
			return missingItemIndices;
		}

		/// <summary>
		/// Unwraps PreviewPage entries so thumbnails in Items can be compared with wrappers in
		/// _pages in either argument order.
		/// </summary>
		private bool AreEqual(object lhs, object rhs)
		{
			PageThumbnail lhsThumbnail = (lhs as PreviewPage != null) ? (lhs as PreviewPage).Thumbnail : lhs as PageThumbnail;
			PageThumbnail rhsThumbnail = (rhs as PreviewPage != null) ? (rhs as PreviewPage).Thumbnail : rhs as PageThumbnail;
			return lhsThumbnail == rhsThumbnail;
		}

		/// <summary>
		/// Narrows three ranges at once: the first visible page, the page under the viewport
		/// centre, and the last visible page. As a side effect, CurrentPageIndex becomes the centre
		/// page.
		/// </summary>
		private void FindVisiblePageRange(out int firstIndex, out int lastIndex)
		{
			firstIndex = -1;
			lastIndex = -1;

			if (_pages.Count == 0)
			{
				return;
			}
			// Content shorter than the viewport shows every page; the current page becomes the
			// middle one, for example index 2 of 5 pages.
			if (this.ExtentHeight < this.ViewportHeight)
			{
				firstIndex = 0;
				lastIndex = _pages.Count - 1;
				this.UpdateCurrentPageIndex(_pages.Count / 2);
				return;
			}

			IndexRange firstRange = new IndexRange(0, _pages.Count - 1);
			IndexRange middleRange = new IndexRange(0, _pages.Count - 1);
			IndexRange lastRange = new IndexRange(0, _pages.Count - 1);

			// Past the early return the content is not vertically centred, so converting with the
			// scroll offset and zoom alone is enough.
			Point topOfViewportRelative = new Point(0, 0);
			this.MakeRelativeToContent(ref topOfViewportRelative);
			Point centreOfViewportRelative = this.ViewportCentre;
			this.MakeRelativeToContent(ref centreOfViewportRelative);
			Point bottomOfViewportRelative = new Point(this.ViewportWidth, this.ViewportHeight);
			this.MakeRelativeToContent(ref bottomOfViewportRelative);

			// The search starts at the current page, which is usually close to the answer after a
			// small scroll.
			int index = middleRange.InRange(this.CurrentPageIndex) ? this.CurrentPageIndex : middleRange.Midpoint;
			while (!middleRange.Resolved)
			{
				// if we don't find the page directly we end up constraining the ranges by pages
				// we know we will not need.  Which pages we can constrain depends on whether the
				// viewport top and bottom and the page middle are above or below selected page.
				bool isPageMiddleInViewport = false;
				bool isPageMiddleInViewportBottomHalf = false;
				PreviewPage page = _pages[index];
				if (topOfViewportRelative.Y >= page.Bottom)
				{
					// page is entirely above panel's viewpoint
					IndexRange.ConstrainStarts(index + 1, firstRange, middleRange, lastRange);
				}
				else if (bottomOfViewportRelative.Y <= page.Top)
				{
					// page is entirely below panel's viewpoint
					IndexRange.ConstrainEnds(index - 1, firstRange, middleRange, lastRange);
				}
				else if (centreOfViewportRelative.Y >= page.Bottom)
				{
					// view port's middle is below the page, so the page or preceeding pages can't be the first.
					// the page is somewhere in the viewport, but can't be at the very bottom.
					IndexRange.ConstrainStarts(index + 1, middleRange, lastRange);
					isPageMiddleInViewport = true;
				}
				else if (centreOfViewportRelative.Y <= page.Top)
				{
					// view port's middle is above the page, so the page or proceeding pages can't be the last.
					// the page is somewhere in the viewport but can't be at the very top.
					IndexRange.ConstrainEnds(index - 1, firstRange, middleRange);
					isPageMiddleInViewportBottomHalf = true;
				}
				else
				{
					// the page is the middle range so all the ranges should be resolved to it.
					middleRange.Resolve(index);
					isPageMiddleInViewport = true;
					isPageMiddleInViewportBottomHalf = true;
				}

				if (isPageMiddleInViewport)
				{
					// page is vertically in the view port, but we're still not sure if it's the first 
					// or the last page visible
					if (topOfViewportRelative.Y <= page.Top)
					{
						// if the top of the page is below the top of the viewport, then it can't be the first page.
						firstRange.ConstrainEnd(index - 1);
					}
					else
					{
						// otherwise it could be the first (though we still need to check whether the
						// one before it is also displayed within the viewport
						firstRange.Resolve(index);
					}
				}

				if (isPageMiddleInViewportBottomHalf)
				{
					// page is vertically in the view port, but we're still not sure if it's the first 
					// or the last page visible
					if (bottomOfViewportRelative.Y >= page.Bottom)
					{
						// if the bottom of the page is above the bottom of the viewport then it can't be the last
						lastRange.ConstrainStart(index + 1);
					}
					else
					{
						// otherwise it could be the last (though we still need to check it is the last)
						lastRange.Resolve(index);
					}
				}

				index = middleRange.Midpoint;
			}

			// Find the first page at least partially displayed in the view port
			if (!firstRange.Resolved)
			{
				// The previous first and last initialised pages are used as starting guesses for
				// the remaining searches.
				this.FindPageAtOffset(topOfViewportRelative.Y, firstRange, this._firstInitialisedIndex);
			}
			// Find the last page at least partially displayed in the view port
			if (!lastRange.Resolved)
			{
				this.FindPageAtOffset(bottomOfViewportRelative.Y, lastRange, this._lastInitialisedIndex);
			}
			firstIndex = firstRange.Start;
			lastIndex = lastRange.Start;
			this.UpdateCurrentPageIndex(middleRange.Start);
		}

		/// <summary>
		/// Binary search that narrows range in place until it holds the page with Top &lt;
		/// verticalOffset &lt; Bottom; the caller reads range.Start.
		/// </summary>
		private void FindPageAtOffset(double verticalOffset, IndexRange range, int suggestedIndex)
		{
			int index = range.InRange(suggestedIndex) ? suggestedIndex : range.Midpoint;
			while (!range.Resolved)
			{
				PreviewPage page = _pages[index];
				if (verticalOffset <= page.Top)
				{
					range.ConstrainEnd(index - 1);
				}
				else if (verticalOffset >= page.Bottom)
				{
					range.ConstrainStart(index + 1);
				}
				else
				{
					range.Resolve(index);
					break;
				}
				index = range.Midpoint;
			}
		}

		private void GetContentOffsets(out double contentXOffset, out double contentYOffset)
		{
			this.GetContentOffsets(this.ZoomRate, out contentXOffset, out contentYOffset);
		}

		/// <summary>
		/// Centres content that is smaller than the viewport; for example, a viewport width of 1000
		/// and a content width of 800 at zoom 1 give an X offset of 100.
		/// </summary>
		private void GetContentOffsets(double zoomRate, out double contentXOffset, out double contentYOffset)
		{
			contentXOffset = 0;
			contentYOffset = 0;
			if (this.ViewportWidth > _extentSize.Width * zoomRate)
			{
				contentXOffset = (this.ViewportWidth - (_extentSize.Width) * zoomRate) / 2.0;
			}
			if (this.ViewportHeight > _extentSize.Height * zoomRate)
			{
				contentYOffset = (this.ViewportHeight - (_extentSize.Height) * zoomRate) / 2.0;
			}
		}

		/// <summary>
		/// The flag makes OnCurrentPageIndexChanged skip ScrollToPage, so tracking the page during
		/// layout never makes the view jump.
		/// </summary>
		private void UpdateCurrentPageIndex(int newCurrentPage)
		{
			if (this.CurrentPageIndex != newCurrentPage)
			{
				_processingCurrentPageUpdate = true;
				this.CurrentPageIndex = newCurrentPage;
				_processingCurrentPageUpdate = false;
			}
		}

		/// <summary>
		/// The flag stops OnZoomRateChanged from rescaling offsets that the caller has already
		/// computed; coercion still applies.
		/// </summary>
		private void UpdateZoomRate(double newZoomRate)
		{
			if (ZoomRate != newZoomRate)
			{
				_processingZoomUpdate = true;
				ZoomRate = newZoomRate;
				_processingZoomUpdate = false;
			}
		}

		private void MakeRelativeToContent(ref Point relativeToScreen)
		{
			MakeRelativeToContent(ZoomRate, ref relativeToScreen);
		}

		/// <summary>
		/// Screen to content: for example, offset 900 plus y 300 at zoom 1.5 gives 800. Centring
		/// offsets are not subtracted.
		/// </summary>
		private void MakeRelativeToContent(double zoomRate, ref Point relativeToScreen)
		{
			// offset = (translate * scale + offset) / zoom
			relativeToScreen.X = (this.HorizontalOffset + relativeToScreen.X) / zoomRate;
			relativeToScreen.Y = (this.VerticalOffset + relativeToScreen.Y) / zoomRate;
		}

		private void MakeRelativeToScreen(ref Point relativeToContent)
		{
			MakeRelativeToScreen(ZoomRate, ref relativeToContent);
		}

		/// <summary>
		/// Inverse of MakeRelativeToContent, likewise without centring offsets.
		/// </summary>
		private void MakeRelativeToScreen(double zoomRate, ref Point relativeToContent)
		{
			// offset = translate * scale + offset
			relativeToContent.X = relativeToContent.X * zoomRate - this.HorizontalOffset;
			relativeToContent.Y = relativeToContent.Y * zoomRate - this.VerticalOffset;
		}

		private void EnsureInitialized(int startIndex, int endIndex)
		{
			if ((startIndex > -1) && (endIndex > -1))
			{
				GeneratorPosition startPos = this.ItemContainerGenerator.GeneratorPositionFromIndex(startIndex);
				// An Offset of 0 means the start item is already realised at Index; otherwise
				// generation begins after that child, so new containers go at Index+1.
				int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
				using (this.ItemContainerGenerator.StartAt(startPos, GeneratorDirection.Forward, true))
				{
					for (int pageIndex = startIndex; pageIndex <= endIndex; pageIndex++)
					{
						bool isNewlyCreated;
						UIElement child = this.ItemContainerGenerator.GenerateNext(out isNewlyCreated) as UIElement;
						if (isNewlyCreated)
						{
							// New containers are inserted at childIndex so Children stays in page
							// order, which ArrangeOverride and MeasureOverride rely on.
							if (childIndex >= this.Children.Count)
							{
								this.AddInternalChild(child);
							}
							else
							{
								this.InsertInternalChild(childIndex, child);
							}
							this.ItemContainerGenerator.PrepareItemContainer(child);
						}

						PreviewPage page = _pages[pageIndex];
						// Reused containers are measured as well, so every container in the range
						// gets the current zoomed page size.
						child.Measure(new Size(page.Width * this.ZoomRate, page.Height * this.ZoomRate));
						childIndex++;
					}
				}
			}
			// The range is recorded even when it is -1, so CleanupItems then removes every
			// container.
			_firstInitialisedIndex = startIndex;
			_lastInitialisedIndex = endIndex;
		}

		private void CleanupItems()
		{
			// Walks backwards so removing a child does not shift the indices still to be visited.
			for (int childIndex = this.InternalChildren.Count - 1; childIndex >= 0; childIndex--)
			{
				GeneratorPosition childPosition = new GeneratorPosition(childIndex, 0);
				int pageIndex = this.ItemContainerGenerator.IndexFromGeneratorPosition(childPosition);
				if ((pageIndex < _firstInitialisedIndex) || (pageIndex > _lastInitialisedIndex))
				{
					this.ItemContainerGenerator.Remove(childPosition, 1);
					this.RemoveInternalChildRange(childIndex, 1);
				}
			}
		}

		/// <summary>
		/// Rebuilds _pages from scratch, subscribes to size changes and marks everything for
		/// restacking; items that are not PageThumbnail are skipped.
		/// </summary>
		private void InitialisePreviewPages()
		{
			_pages.Clear();
			_isLayoutInvalid = true;
			_lastValidIndex = -1;
			foreach (object item in _itemsOwner.Items)
			{
				PageThumbnail thumbnail = item as PageThumbnail;
				if (thumbnail != null)
				{
					thumbnail.ItemSizeChanged += OnThumbnailSizeChanged;
					_pages.Add(new PreviewPage(thumbnail));
				}
			}
		}

		/// <summary>
		/// Keeps the lowest valid index across several invalidations before the next measure; for
		/// example, 5 then 2 leaves 2, and a later 7 still leaves 2.
		/// </summary>
		private void InvalidateLayout(int lastValidIndex)
		{
			if (!_isLayoutInvalid)
			{
				_isLayoutInvalid = true;
				_lastValidIndex = lastValidIndex;
			}
			else
			{
				if (lastValidIndex < _lastValidIndex)
				{
					_lastValidIndex = lastValidIndex;
				}
			}
			this.InvalidateMeasure();
		}

		private void RecalculateLayout()
		{
			Thickness margin = this.PageMargin;
			if ((!_removedWorkingThumbnail) && (_pages.Count == 1) && (_pages[0].Thumbnail.IsProgressPage))
			{
				// A lone progress page, before the working thumbnail is removed, makes the extent
				// equal the viewport so nothing scrolls.
				this._extentSize.Height = this.ViewportHeight;
				this._extentSize.Width = this.ViewportWidth;
			}
			else 
			{
				//Top margin to spare space vertically from the Top of the page. It starts with current top of the page
				double pageTop = (_lastValidIndex == -1) ? 0 : _pages[_lastValidIndex].Bottom + margin.Bottom;
				// Stacks pages top to bottom from the first invalid one; with margins of 10 and
				// heights of 1000, page 0 spans 10 to 1010 and page 1 starts at 1030.
				for (int pageIndex = _lastValidIndex + 1; pageIndex < _pages.Count; pageIndex++)
				{
					_pages[pageIndex].Top = pageTop + margin.Top;
					pageTop = _pages[pageIndex].Bottom + margin.Bottom;
				}

				//Maximum width of all preview pages displayed. It starts with the current content width
				double pageMaxWidth = this._extentSize.Width - (margin.Left + margin.Right);

				// An extent width below the margin total while the height is nonzero is the state
				// left by the Remove branch; it forces a full relayout and later raises
				// PreviewFinishedCommand.
				if ((pageMaxWidth < 0) && (this._extentSize.Height != 0))
				{
					_lastValidIndex = -1;
					_removedWorkingThumbnail = true;
				}

				//The extent height is set as total height of the preview pages.
				this._extentSize.Height = pageTop;

				for (int pageIndex = _lastValidIndex + 1; pageIndex < _pages.Count; pageIndex++)
				{
					if (pageMaxWidth < _pages[pageIndex].Width)
					{
						pageMaxWidth = _pages[pageIndex].Width;
					}
				}

				bool isMaximumWidthChanged = false;
				// Horizontal centring depends on the maximum width, so a changed width repositions
				// every page and resnaps the fit zoom.
				if (margin.Left + pageMaxWidth + margin.Right != this._extentSize.Width)
				{
					_lastValidIndex = -1;
					isMaximumWidthChanged = true;
				}

				for (int pageIndex = _lastValidIndex + 1; pageIndex < _pages.Count; pageIndex++)
				{
					// Centres each page in the widest column; for example, a maximum of 800, a
					// width of 600 and a left margin of 10 give Left = 110.
					_pages[pageIndex].Left = (pageMaxWidth - _pages[pageIndex].Width) / 2 + margin.Left;
				}

				this._extentSize.Width = margin.Left + pageMaxWidth + margin.Right;
				if (isMaximumWidthChanged)
				{
					if ((this.CurrentPageMode == PageMode.FitPage) || (this.CurrentPageMode == PageMode.FitWidth))
					{
						this.SnapToCurrentPage();
					}
				}
			}
			_isLayoutInvalid = false;
			// Reset so the next InvalidateLayout records its index fresh.
			_lastValidIndex = -1;
			_scrollOwner?.InvalidateScrollInfo();
		}

		/// <summary>
		/// Offsets are computed with the target zoom before it is applied, and they are clamped
		/// only after UpdateZoomRate so the clamp uses the new extent; out-of-range indices are
		/// ignored.
		/// </summary>
		private void ScrollToPage(int pageIndex)
		{
			if ((pageIndex >= 0) && (pageIndex < _pages.Count))
			{
				PreviewPage page = _pages[pageIndex];
				double newZoom = this.GetZoomRateForPage(pageIndex);
				double zoomedPageHeight = page.GetHeight(this.PageMargin) * newZoom;
				double zoomedPageTop = page.GetTop(this.PageMargin) * newZoom;
				// A page taller than the viewport is aligned to its top margin; otherwise it is
				// centred vertically and floored at 0.
				if (zoomedPageHeight > this.ViewportHeight)
				{
					_verticalOffset = zoomedPageTop;
				}
				else
				{
					_verticalOffset = Math.Max(0, zoomedPageTop - (this.ViewportHeight - zoomedPageHeight) / 2);
				}
				// The horizontal offset is moved only in fit modes; other modes keep the user's
				// horizontal position.
				if (this.FitPageOrWidth)
				{
					double zoomedPageWidth = page.GetWidth(this.PageMargin) * newZoom;
					double zoomedPageLeft = page.GetLeft(this.PageMargin) * newZoom;
					if (zoomedPageWidth > this.ViewportWidth)
					{
						_horizontalOffset = zoomedPageLeft;
					}
					else
					{
						_horizontalOffset = Math.Max(0, zoomedPageLeft - (this.ViewportWidth - zoomedPageWidth) / 2);
					}
				}

				this.UpdateZoomRate(newZoom);
				this.RefreshScrollOffsets();
				this.InvalidateMeasure();
				ScrollOwner?.InvalidateScrollInfo();
			}
		}

		/// <summary>
		/// An out-of-range index returns the current zoom unclamped; modes other than the three
		/// listed also keep the current zoom.
		/// </summary>
		private double GetZoomRateForPage(int pageIndex)
		{
			if ((pageIndex >= 0) && (pageIndex < _pages.Count))
			{
				PreviewPage page = _pages[pageIndex];
				double newZoom;
				switch (this.CurrentPageMode)
				{
					case PageMode.ActualSize:
						newZoom = 1.0;
						break;
					case PageMode.FitPage:
					case PageMode.FitWidth:
						newZoom = CalculatePageBasedZoomRate(page);
						break;
					default:
						newZoom = this.ZoomRate;
						break;
				}
				newZoom = Math.Max(newZoom, PagePreviewPanel.MinimumZoomRate);
				newZoom = Math.Min(newZoom, PagePreviewPanel.MaximumZoomRate);
				return newZoom;
			}
			return this.ZoomRate;
		}

		/// <summary>
		/// Fits the page, including its margins, to the viewport, then corrects for scroll bars
		/// that will appear or disappear at that zoom. This needs ScrollOwner to be set.
		/// </summary>
		private double CalculatePageBasedZoomRate(PreviewPage page)
		{
			Size pageSize = new Size(page.GetWidth(this.PageMargin), page.GetHeight(this.PageMargin));
			double scrollBarWidth = ScrollOwner.ComputedHorizontalScrollBarVisibility == Visibility.Visible ? _scrollBarExtent : 0;
			double scrollBarHeight = ScrollOwner.ComputedVerticalScrollBarVisibility == Visibility.Visible ? _scrollBarExtent : 0;

			double newZoom;
			if (this.CurrentPageMode == PageMode.FitWidth)
			{
				newZoom = this.ViewportWidth / pageSize.Width;
			}
			else
			{
				double xScaling = this.ViewportWidth / pageSize.Width;
				double yScaling = this.ViewportHeight / pageSize.Height;
				newZoom = Math.Min(xScaling, yScaling);
			}

			double expectedHorizontalExtent = Math.Max(0, this._extentSize.Width * newZoom - this.ViewportWidth);
			// Math.Sign of a non-negative value is 0 or 1, so each expected value is either 0 or
			// _scrollBarExtent.
			double expectedVerticalExtent = Math.Sign(Math.Max(0, this._extentSize.Height * newZoom - this.ViewportHeight)) * _scrollBarExtent;
			double expectedExtraWidth = Math.Sign(expectedHorizontalExtent) * _scrollBarExtent;
			double scrollBarNeeded = expectedVerticalExtent - scrollBarHeight;
			double scrollBarNeededToScrollVertically = expectedExtraWidth - scrollBarWidth;
			// For example, with a 1000x700 viewport, an 820x1100 page in FitWidth mode and no
			// vertical bar shown, the zoom 1000/820 overflows vertically; scrollBarNeeded becomes
			// 17, giving (1000-17)/820 ≈ 1.199.
			if ((scrollBarNeeded != 0) || ((this.CurrentPageMode == PageMode.FitPage) && (scrollBarNeededToScrollVertically != 0)))
			{
				// need to take into account the scroll bar size when calculating the zoom
				if (this.CurrentPageMode == PageMode.FitWidth)
				{
					newZoom = (this.ViewportWidth - scrollBarNeeded) / pageSize.Width;
				}
				else
				{
					double xScaling = (this.ViewportWidth - scrollBarNeeded) / pageSize.Width;
					double yScaling = (this.ViewportHeight - scrollBarNeededToScrollVertically) / pageSize.Height;
					newZoom = Math.Min(xScaling, yScaling);
				}
			}
			return newZoom;
		}

		private void SnapToCurrentPage()
		{
			// For an out-of-range CurrentPageIndex this returns the current zoom, so the branch
			// that indexes _pages is skipped.
			double newZoom = this.GetZoomRateForPage(this.CurrentPageIndex);

			if (newZoom != this.ZoomRate)
			{
				PreviewPage page = _pages[this.CurrentPageIndex];
				double zoomRateRatio = newZoom / this.ZoomRate;

				if (this.CurrentPageMode == PageMode.FitPage)
				{
					// centre the page within the viewport
					double zoomedPageHeight = page.GetHeight(this.PageMargin) * newZoom;
					double zoomedPageTop = page.GetTop(this.PageMargin) * newZoom;

					_verticalOffset = Math.Max(0, zoomedPageTop - (this.ViewportHeight - zoomedPageHeight) / 2);
				}
				else
				{
					// preserve the middle of the viewport
					_verticalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(ViewportCentre.Y, this.VerticalOffset, zoomRateRatio);
				}

				if (this.FitPageOrWidth)
				{
					double zoomedPageWidth = page.GetWidth(this.PageMargin) * newZoom;
					double zoomedPageLeft = page.GetLeft(this.PageMargin) * newZoom;

					// Unlike ScrollToPage, the page is centred horizontally even when it is wider
					// than the viewport, with the result floored at 0.
					_horizontalOffset = Math.Max(0, zoomedPageLeft - (this.ViewportWidth - zoomedPageWidth) / 2);
				}
				else
				{
					_horizontalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(ViewportCentre.X, this.HorizontalOffset, zoomRateRatio);
				}

				this.UpdateZoomRate(newZoom);
				// Clamping happens after the zoom update so it uses the new extent.
				this.RefreshScrollOffsets();
			}
		}

		/// <summary>
		/// Runs after ZoomRate has already changed, so previousZoomRate is the only record of the
		/// old scale.
		/// </summary>
		private void ZoomRateChanged(double previousZoomRate)
		{
			double zoomRateRatio = (double)this.ZoomRate / previousZoomRate;
			Point zoomCentre = this.GetZoomCentre();

			double contentXOffset;
			double contentYOffset;
			this.GetContentOffsets(previousZoomRate, out contentXOffset, out contentYOffset);

			// The anchor is shifted by the old centring offset scaled by the zoom ratio, so the
			// offsets are rescaled against the content rather than the centred margin.
			zoomCentre.X -= contentXOffset * zoomRateRatio;
			zoomCentre.Y -= contentYOffset * zoomRateRatio;
			_horizontalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(zoomCentre.X, _horizontalOffset, zoomRateRatio);
			_verticalOffset = PageChangingCommandScrollViewer.CalculateNewScrollOffset(zoomCentre.Y, _verticalOffset, zoomRateRatio);

			this.RefreshScrollOffsets();
		}

		/// <summary>
		/// The mouse position is used when the owning scroll viewer reports a zoom mouse; otherwise
		/// the viewport centre is used.
		/// </summary>
		private Point GetZoomCentre()
		{
			PageChangingCommandScrollViewer scrollViewer = ScrollOwner as PageChangingCommandScrollViewer;
			MouseDevice zoomMouse;
			if ((scrollViewer != null) && (scrollViewer.TryGetZoomMouse(out zoomMouse)))
			{
				return zoomMouse.GetPosition(this);
			}
			else
			{
				return this.ViewportCentre;
			}
		}

		/// <summary>
		/// Only the upper bounds are clamped; this is used after a zoom or size change shrinks the
		/// extent.
		/// </summary>
		private void RefreshScrollOffsets()
		{
			if (this.VerticalOffset > this.ScrollableHeight)
			{
				_verticalOffset = this.ScrollableHeight;
			}
			if (this.HorizontalOffset > this.ScrollableWidth)
			{
				_horizontalOffset = this.ScrollableWidth;
			}
		}

		private void OnThumbnailSizeChanged(object sender, ItemSizeChangedEventArgs e)
		{
			ProcessPageExtentChange(sender as PageThumbnail);
		}

		/// <summary>
		/// Only a thumbnail tracked in _pages causes a relayout; zeroing the extent lets its width
		/// shrink as well as grow.
		/// </summary>
		private void ProcessPageExtentChange(PageThumbnail pageThumbnail)
		{
			bool found = false;
			foreach (PreviewPage page in _pages)
			{
				if (page.Thumbnail == pageThumbnail)
				{
					found = true;
					page.ResetSize();
					break;
				}
			}
			if (found)
			{
				this._extentSize.Height = 0;
				this._extentSize.Width = 0;
				InvalidateLayout(-1);
				this.RefreshScrollOffsets();
			}
		}

		#endregion Overrides of System.Windows.Controls.VirtualizingPanel
		#region DependencyProperty Members

		private static void OnCurrentPageIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PagePreviewPanel panel = d as PagePreviewPanel;
			if (panel != null)
			{
				if (!panel._processingCurrentPageUpdate)
				{
					// ScrollToPage reads page positions, so pending restacking is done first.
					if (panel._isLayoutInvalid)
					{
						panel.RecalculateLayout();
					}
					panel.ScrollToPage((int)e.NewValue);
				}
			}
		}

		/// <summary>
		/// Has no guard flag, so every mode change resnaps, even one the panel made itself.
		/// </summary>
		private static void OnCurrentPageModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PagePreviewPanel panel = d as PagePreviewPanel;
			if (panel != null)
			{
				if (panel._isLayoutInvalid)
				{
					panel.RecalculateLayout();
				}

				panel.SnapToCurrentPage();
				panel.InvalidateMeasure();
				panel.ScrollOwner?.InvalidateScrollInfo();
			}
		}

		private static void OnZoomRateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PagePreviewPanel panel = d as PagePreviewPanel;
			if (panel != null)
			{
				if (!panel._processingZoomUpdate)
				{
					if (panel._isLayoutInvalid)
					{
						panel.RecalculateLayout();
					}
					// In FitPage mode, SnapToCurrentPage restores the fit zoom whenever the new
					// value differs from it; other modes keep the new zoom and rescale the offsets
					// around the zoom centre.
					if (panel.CurrentPageMode == PageMode.FitPage)
					{
						panel.SnapToCurrentPage();
					}
					else
					{
						panel.ZoomRateChanged((double)e.OldValue);
					}
					panel.InvalidateMeasure();
					panel.ScrollOwner?.InvalidateScrollInfo();
				}
			}
		}

		private static object CoerceZoomRate(DependencyObject d, object baseValue)
		{
			double zoomRate;
			try
			{
				// A value that cannot be converted falls back to the panel's current zoom, or to
				// 1.0 without a panel.
				zoomRate = Convert.ToDouble(baseValue);
			}
			catch
			{
				PagePreviewPanel panel = d as PagePreviewPanel;
				if (panel != null)
				{
					zoomRate = panel.ZoomRate;
				}
				else
				{
					zoomRate = 1.0;
				}
			}
			// For example, 5 is coerced to 4.0 and 0.05 to 0.1.
			if (zoomRate < PagePreviewPanel.MinimumZoomRate)
			{
				return PagePreviewPanel.MinimumZoomRate;
			}
			if (zoomRate > PagePreviewPanel.MaximumZoomRate)
			{
				return PagePreviewPanel.MaximumZoomRate;
			}
			return zoomRate;
		}

		#endregion DependencyProperty Members
	}
}
