/*
 * Keeps a designer canvas view of one report page's layout in step with the page model: the area
 * inside the margins, its border and a watermark. The constructor subscribes to style, margin,
 * header, footer, size and watermark properties of the page and to the main view model's ZoomRate,
 * then builds three drawable items that share one bounds rectangle. A property change either
 * restyles one item or recomputes the bounds and pushes them to all three. A page size change
 * first squeezes margins, header and footer so they fit. Two commands turn thumb drags into
 * clamped, undo-recorded edits of margins and header/footer heights, and Dispose removes each
 * subscription the constructor made.
 */
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Laying;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Composer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View model for one page's layout canvas. It owns three visual items and must be disposed to
	/// detach from the page model and the main view model.
	/// </summary>
	public class ReportPageLayoutCanvasViewModel : BaseViewModel, IDisposable
	{
		public DesignerViewModel DesignerViewModel
		{
			get { return this._designerViewModel; }
			set
			{
				if (this._designerViewModel != value)
				{
					this._designerViewModel = value;
					OnPropertyChanged("DesignerViewModel");
				}
			}
		}
		private DesignerViewModel _designerViewModel = null;

		public DesignerMainViewModel DesignerMainViewModel
		{
			get { return this._designerMainViewModel; }
			set
			{
				if (this._designerMainViewModel != value)
				{
					this._designerMainViewModel = value;
					OnPropertyChanged("DesignerMainViewModel");
				}
			}
		}
		private DesignerMainViewModel _designerMainViewModel = null;

		/// <summary>
		/// Inverse of the main view model's ZoomRate, or 1 when there is none; a zoom of 2 gives
		/// 0.5. The change notification is raised from OnZoomRateChanged.
		/// </summary>
		public double ReverseZoomRate
		{
			get { return _reverseZoomRate; }
		}
		public DesignReportPage ReportPage
		{
			get { return _reportPage; }
		}

		/// <summary>
		/// Read from the page header on each get; OnPageHeaderChanged raises the notification for
		/// any header property change.
		/// </summary>
		public double HeaderHeight
		{
			get { return _reportPage.PageHeader.LayoutHeight; }
		}

		public double FooterHeight
		{
			get { return _reportPage.PageFooter.LayoutHeight; }
		}
		/// <summary>
		/// Area inside the four margins in layout units, recomputed by CalculatePageExtensions.
		/// </summary>
		public Rect AvailableAreaBounds
		{
			get { return _availableAreaBounds; }
		}

		public PageLayoutAvailableArea PageArea
		{
			get { return _pageArea; }
		}

		public PageLayoutWatermark Watermark
		{
			get { return _watermark; }
		}

		public PageLayoutBorder PageAreaBorder
		{
			get { return _pageBorder; }
		}

		/// <summary>
		/// Expects a CanvasDragThumbDelta whose DraggedObject is one of the page's four margin
		/// objects; any other parameter is ignored.
		/// </summary>
		public DelegateCommand PageMarginsDragThumbDeltaCommand
		{
			get;
			private set;
		}
		/// <summary>
		/// Expects a CanvasDragThumbDelta whose DraggedObject is the header's or footer's Height
		/// object; any other parameter is ignored.
		/// </summary>
		public DelegateCommand HeaderFooterDragThumbDeltaCommand
		{
			get;
			private set;
		}
		private DesignReportPage _reportPage = null;
		private PageLayoutAvailableArea _pageArea = null;
		private PageLayoutWatermark _watermark = null;
		private PageLayoutBorder _pageBorder = null;
		/// <summary>
		/// All three items receive this same value on creation and on every refresh.
		/// </summary>
		private Rect _availableAreaBounds;
		private DesignReport _report = null;
		private bool _isDisposed;
		private double _reverseZoomRate;
		/// <summary>
		/// Space kept free for a drag thumb when limiting margins and header/footer heights.
		/// </summary>
		private readonly double ThumbHeight = ResourceKeys.ReportPageThumbHeight;
		private readonly double ThumbWidth = ResourceKeys.ReportPageThumbWidth;
		/// <summary>
		/// Inset of the page area at zoom 1, in layout units; it is multiplied by the reverse zoom
		/// rate before use.
		/// </summary>
		private const double _onePointLayoutValue = 1.3283520132835203;
		/// <summary>
		/// The zoom rate is read before CreatePageItems, which needs it for the area inset and the
		/// border scale. Each style, margin, size, header, footer and watermark property is
		/// subscribed on its own, so a new property that should redraw the page needs a handler
		/// here and a matching removal in Dispose.
		/// </summary>
		public ReportPageLayoutCanvasViewModel(DesignReportPage reportPage, DesignerViewModel designerViewModel, DesignerMainViewModel designerMainViewmodel)
		{
			this._isDisposed = false;
			this._designerViewModel = designerViewModel;
			this._designerMainViewModel = designerMainViewmodel;
			UpdateReverseZoomRate();
			this._designerMainViewModel.PropertyChanged += OnZoomRateChanged;
			this._reportPage = reportPage;
			// Kept for its UndoRedo manager, which RecordChanges uses for every drag edit.
			this._report = this._reportPage.GetDesignReport();
			this._reportPage.Style.BackgroundColor.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundGradientEndColor.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundGradientType.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BorderColor.Default.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderColor.Top.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderColor.Left.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderColor.Right.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderColor.Bottom.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderStyle.Default.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderStyle.Top.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderStyle.Left.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderStyle.Right.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderStyle.Bottom.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderWidth.Default.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderWidth.Top.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderWidth.Left.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderWidth.Right.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BorderWidth.Bottom.PropertyChanged += OnPageBorderChanged;
			this._reportPage.Style.BackgroundImage.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundImage.MIMEType.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundImage.ImageAlignment.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundImage.ImagePath.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundImage.DisplayWholeTiles.PropertyChanged += OnPageAreaChanged;
			this._reportPage.Style.BackgroundImage.BackgroundRepeat.PropertyChanged += OnPageAreaChanged;

			this._reportPage.TopPageMargin.PropertyChanged += OnPageMarginChanged;
			this._reportPage.BottomPageMargin.PropertyChanged += OnPageMarginChanged;
			this._reportPage.LeftPageMargin.PropertyChanged += OnPageMarginChanged;
			this._reportPage.RightPageMargin.PropertyChanged += OnPageMarginChanged;
			this._reportPage.Watermark.PropertyChanged += OnWatermarkTextChanged;
			this._reportPage.Style.FontFamily.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.FontSize.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.FontWeight.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.FontStyle.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.Format.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.TextDecoration.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.TextDirection.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.VerticalAlign.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.Color.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.TextAlign.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.Style.WritingMode.PropertyChanged += OnWatermarkStyleChanged;
			this._reportPage.PageHeader.PropertyChanged += OnPageHeaderChanged;
			this._reportPage.PageFooter.PropertyChanged += OnPageFooterChanged;
			this._reportPage.PageWidth.PropertyChanged += OnPageSizeChanged;
			this._reportPage.PageHeight.PropertyChanged += OnPageSizeChanged;
			this.PageMarginsDragThumbDeltaCommand = new DelegateCommand(OnPageMarginDragThumbDelta);
			this.HeaderFooterDragThumbDeltaCommand = new DelegateCommand(OnHeaderFooterDragThumbDelta);
			// Built last, once every field the items read has been set.
			CreatePageItems();
		}
		/// <summary>
		/// Runs the same unsubscription as Dispose when the object is collected without having been
		/// disposed.
		/// </summary>
		~ReportPageLayoutCanvasViewModel()
		{
			Dispose(false);
		}
		/// <summary>
		/// The bounds are computed first because all three item constructors take them. One
		/// StyleInfo object is passed to every item, so a change an item makes to it is seen by the
		/// others; the border clones it before scaling widths.
		/// </summary>
		private void CreatePageItems()
		{
			CalculatePageExtensions();
			LormeNix.Reporting.ReportEngine.Core.StyleInfo currentStyle = GetCurrentStyle();
			// At zoom 2 the reverse rate is 0.5, so the inset becomes half the constant in layout
			// units.
			double pageAreaMargin = _onePointLayoutValue * _reverseZoomRate;
			this._pageArea = new PageLayoutAvailableArea(this._availableAreaBounds, currentStyle, pageAreaMargin);
			this._pageBorder = new PageLayoutBorder(this._availableAreaBounds, currentStyle, this._reverseZoomRate);
			string text = this.EvaluateWatermarkText();
			this._watermark = new PageLayoutWatermark(this._availableAreaBounds, currentStyle, text);
		}
		/// <summary>
		/// Example: a page 800 wide with left margin 50 and right margin 60 gives an area at x 50
		/// that is 690 wide.
		/// </summary>
		private void CalculatePageExtensions()
		{
			double height = _reportPage.PageHeight.LayoutValue - _reportPage.BottomPageMargin.LayoutValue - _reportPage.TopPageMargin.LayoutValue;
			double width = _reportPage.PageWidth.LayoutValue - _reportPage.RightPageMargin.LayoutValue - _reportPage.LeftPageMargin.LayoutValue;
			// Margins larger than the page would give negative sizes; these are clamped to 0, so
			// the Rect is always valid.
			this._availableAreaBounds = new Rect(_reportPage.LeftPageMargin.LayoutValue, _reportPage.TopPageMargin.LayoutValue, Math.Max(0, width), Math.Max(0, height));
			OnPropertyChanged("AvailableAreaBounds");
		}
		private void UpdateReverseZoomRate()
		{
			// Without a main view model the rate stays 1, which leaves border widths unscaled.
			if (_designerMainViewModel != null)
			{
				_reverseZoomRate = 1 / _designerMainViewModel.ZoomRate;
			}
			else
			{
				_reverseZoomRate = 1;
			}
		}
		/// <summary>
		/// Other properties of the main view model are ignored. Only the area inset and the border
		/// scale depend on zoom; the bounds are not recomputed.
		/// </summary>
		private void OnZoomRateChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "ZoomRate")
			{
				UpdateReverseZoomRate();
				double pageAreaMargin = _onePointLayoutValue * _reverseZoomRate;
				this._pageArea.Margin = pageAreaMargin;
				this._pageBorder.UpdateZoomRate(_reverseZoomRate);
				OnPropertyChanged("ReverseZoomRate");
			}
		}

		/// <summary>
		/// Only a constant expression yields text. A null or non-constant expression gives empty
		/// text, and the watermark then draws nothing.
		/// </summary>
		private string EvaluateWatermarkText()
		{
			DesignExpression watermarkExpression = _reportPage.Watermark;
			if (watermarkExpression != null && watermarkExpression.IsConstantExpression())
			{
				return watermarkExpression.GetConstantSymbol();
			}
			return string.Empty;
		}
		private void OnWatermarkTextChanged(object sender, PropertyChangedEventArgs e)
		{
			string text = EvaluateWatermarkText();
			_watermark.UpdateText(text);
		}
		/// <summary>
		/// Passes false, so background image data is not resolved for a font or text change. The
		/// watermark then holds this new object, separate from the style shared by the area and the
		/// border.
		/// </summary>
		private void OnWatermarkStyleChanged(object sender, PropertyChangedEventArgs e)
		{
			LormeNix.Reporting.ReportEngine.Core.StyleInfo style = GetCurrentStyle(false);
			_watermark.ApplyStyle(style);
		}
		/// <summary>
		/// Builds a new StyleInfo from the page's RDL style on each call. With includeImageData,
		/// and when the page has a background image object, the image source, data, format, repeat,
		/// whole-tile and alignment fields are resolved through DrawingHelper.
		/// </summary>
		private LormeNix.Reporting.ReportEngine.Core.StyleInfo GetCurrentStyle(bool includeImageData = true)
		{
			LormeNix.Reporting.ReportEngine.Core.StyleInfo info = this._reportPage.Style.RdlStyle.GetDesignTimeStyleInfo(false);
			LormeNix.Reporting.ReportEngine.Core.Style rdlStyle = this._reportPage.Style.RdlStyle;
			if (includeImageData && this._reportPage.Style.BackgroundImage != null)
			{
				info.BackgroundImageSource = this._reportPage.Style.BackgroundImage.ImageSourceType;
				info.BackgroundImageData = DrawingHelper.ResolveBackgroundImageData(rdlStyle, this._reportPage);
				info.BackgroundImageFormat = DrawingHelper.ResolveBackgroundImageFormat(rdlStyle);
				info.BackgroundImageRepeat = DrawingHelper.ResolveBackgroundImageRepeat(rdlStyle);
				info.BackgroundImageDisplayWholeTiles = DrawingHelper.ResolveBackgroundDisplayWholeTiles(rdlStyle);
				info.BackgroundImageAlignment = DrawingHelper.ResolveBackgroundImageAlignment(rdlStyle);
			}
			return info;
		}

		/// <summary>
		/// Any background color, gradient or image change rebuilds the full style, image data
		/// included, and redraws the area only.
		/// </summary>
		private void OnPageAreaChanged(object sender, PropertyChangedEventArgs e)
		{
			LormeNix.Reporting.ReportEngine.Core.StyleInfo style = GetCurrentStyle();
			this._pageArea.ApplyStyle(style);
		}
		/// <summary>
		/// Border color, style or width changes rebuild the style and redraw only the border item.
		/// </summary>
		private void OnPageBorderChanged(object sender, PropertyChangedEventArgs e)
		{
			LormeNix.Reporting.ReportEngine.Core.StyleInfo style = GetCurrentStyle();
			this._pageBorder.ApplyStyle(style);
		}
		/// <summary>
		/// Margin objects raise other properties too; only a LayoutValue change moves the bounds.
		/// </summary>
		private void OnPageMarginChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "LayoutValue")
			{
				RefreshPageBounds();
			}
		}
		/// <summary>
		/// Bounds are refreshed only when the header reports CanvasHeight, but HeaderHeight is
		/// announced for every header property change.
		/// </summary>
		private void OnPageHeaderChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CanvasHeight")
			{
				RefreshPageBounds();
			}
			OnPropertyChanged("HeaderHeight");
		}
		/// <summary>
		/// Same rule as the header handler: refresh on CanvasHeight, announce FooterHeight for
		/// every change.
		/// </summary>
		private void OnPageFooterChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CanvasHeight")
			{
				RefreshPageBounds();
			}
			OnPropertyChanged("FooterHeight");
		}
		/// <summary>
		/// Called after the page height changed. If the new height can't hold header, footer, both
		/// margins and the thumb space, the values are shrunk and written back to the model.
		/// Margins give way first, and header and footer shrink only when they don't fit even with
		/// both margins at zero.
		/// </summary>
		private void UpdatePageHeight()
		{
			double pageHeight = this._reportPage.PageHeight.LayoutValue;
			double topMargin = this._reportPage.TopPageMargin.LayoutValue;
			double bottomMargin = this._reportPage.BottomPageMargin.LayoutValue;
			double headerHeight = this._reportPage.PageHeader.LayoutHeight;
			double footerHeight = this._reportPage.PageFooter.LayoutHeight;
			double headerFooterHeight = headerHeight + footerHeight + topMargin + bottomMargin + ThumbHeight;
			// Example with ThumbHeight 20: page 200, margins 30 and 30, header 60 and footer 50
			// need 190, which fits, so only the bounds are refreshed.
			if (pageHeight < headerFooterHeight)
			{
				double topBottomMargins = topMargin + bottomMargin;
				// Header, footer and thumb alone exceed the page, so both margins are set to 0.
				if (pageHeight < headerHeight + footerHeight + ThumbHeight)
				{
					topMargin = 0;
					bottomMargin = 0;
					// With no header, the footer takes the whole page height.
					if (headerHeight == 0)
					{
						footerHeight = pageHeight;
					}
					else
					{
						if (footerHeight == 0)
						{
							// When only a header exists, the whole page height goes to the header.
							headerHeight = pageHeight;
						}
						else
						{
							// The thumb is counted in the total, so its share stays free. Example
							// with ThumbHeight 10: header 30 and footer 40 give a total of 80, or
							// 37.5% and 50%; a page of 60 gives header 22.5 and footer 30.
							double sumHeaderFooterHeight = headerHeight + footerHeight + ThumbHeight;
							double headerHeightPercentage = headerHeight * 100 / sumHeaderFooterHeight;
							double footerHeightPercentage = footerHeight * 100 / sumHeaderFooterHeight;
							headerHeight = pageHeight * headerHeightPercentage / 100;
							footerHeight = pageHeight * footerHeightPercentage / 100;
						}
					}
					this._reportPage.TopPageMargin.LayoutValue = topMargin;
					this._reportPage.BottomPageMargin.LayoutValue = bottomMargin;
					this._reportPage.PageHeader.Height.LayoutValue = headerHeight;
					// A constant DynamicHeight expression is overwritten with the new height's
					// Original form so it agrees with the shrunk value; other expressions are left
					// as they are.
					DesignExpression dynamicExpression = this._reportPage.PageHeader.DynamicHeight;
					if (dynamicExpression.IsConstantExpression())
					{
						dynamicExpression.Expression = this._reportPage.PageHeader.Height.Original;
					}
					this._reportPage.PageFooter.Height.LayoutValue = footerHeight;
					DesignExpression dynamicExpression2 = this._reportPage.PageFooter.DynamicHeight;
					if (dynamicExpression2.IsConstantExpression())
					{
						dynamicExpression2.Expression = this._reportPage.PageFooter.Height.Original;
					}
				}
				else
				{
					// What is left for the two margins after header, footer and thumb.
					double remainingMargins = pageHeight - (headerHeight + footerHeight + ThumbHeight);
					if (remainingMargins < topBottomMargins)
					{
						// A zero top margin leaves the whole remainder to the bottom margin.
						if (topMargin == 0)
						{
							bottomMargin = remainingMargins;
						}
						else
						{
							if (bottomMargin == 0)
							{
								topMargin = remainingMargins;
							}
							else
							{
								// The remainder is split in the old ratio: 20 left over with top
								// 10 and bottom 30 gives 25% and 75%, so top 5 and bottom 15.
								double topMarginPercentage = topMargin * 100 / topBottomMargins;
								double bottomMarginPercentage = bottomMargin * 100 / topBottomMargins;
								topMargin = remainingMargins * topMarginPercentage / 100;
								bottomMargin = remainingMargins * bottomMarginPercentage / 100;
							}
						}
						this._reportPage.TopPageMargin.LayoutValue = topMargin;
						this._reportPage.BottomPageMargin.LayoutValue = bottomMargin;
					}
				}
				// Returns without calling RefreshPageBounds; the margin handler refreshes the
				// bounds when a margin reports a LayoutValue change.
				return;
			}
			RefreshPageBounds();
		}
		/// <summary>
		/// Other properties are ignored. The sender is compared by reference to pick the height or
		/// the width rule.
		/// </summary>
		private void OnPageSizeChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "LayoutValue")
			{
				return;
			}
			if (sender == this._reportPage.PageHeight)
			{
				UpdatePageHeight();
			}
			else
			{
				if (sender == this._reportPage.PageWidth)
				{
					UpdatePageWidth();
				}
			}
		}
		/// <summary>
		/// Only margins are adjusted. If left plus right exceed the new width, they are shrunk to
		/// fill it exactly: width 100 with left 40 and right 80 gives 33.33 and 66.67. A zero
		/// margin on one side leaves the whole width to the other.
		/// </summary>
		private void UpdatePageWidth()
		{
			double pageWidth = this._reportPage.PageWidth.LayoutValue;
			double leftMargin = this._reportPage.LeftPageMargin.LayoutValue;
			double rightMargin = this._reportPage.RightPageMargin.LayoutValue;
			double sumMarginswidth = leftMargin + rightMargin;
			if (pageWidth < sumMarginswidth)
			{
				if (leftMargin == 0)
				{
					rightMargin = pageWidth;
				}
				else
				{
					if (rightMargin == 0)
					{
						leftMargin = pageWidth;
					}
					else
					{
						double leftMarginPercentage = leftMargin * 100 / sumMarginswidth;
						double rightmarginPercentage = rightMargin * 100 / sumMarginswidth;
						leftMargin = pageWidth * leftMarginPercentage / 100;
						rightMargin = pageWidth * rightmarginPercentage / 100;
					}
				}
				// Written back without a refresh here; the margin handler refreshes on their
				// LayoutValue change.
				this._reportPage.LeftPageMargin.LayoutValue = leftMargin;
				this._reportPage.RightPageMargin.LayoutValue = rightMargin;
				return;
			}
			RefreshPageBounds();
		}
		/// <summary>
		/// Recomputes the bounds and pushes the same Rect to all three items, each of which raises
		/// DesignVisualChanged.
		/// </summary>
		private void RefreshPageBounds()
		{
			CalculatePageExtensions();
			this._pageArea.ApplyBounds(this._availableAreaBounds);
			this._watermark.ApplyBounds(this._availableAreaBounds);
			this._pageBorder.ApplyBounds(this._availableAreaBounds);
		}
		/// <summary>
		/// The dragged object is matched against each margin by reference. Each branch clamps the
		/// new value, records it as one undo step and announces the changed margin on the page.
		/// </summary>
		private void OnPageMarginDragThumbDelta(object parameter)
		{
			CanvasDragThumbDelta eventArgs = parameter as CanvasDragThumbDelta;
			if (eventArgs != null && eventArgs.DraggedObject != null && this._reportPage != null)
			{
				DesignRSize draggedMargin = eventArgs.DraggedObject as DesignRSize;
				if (draggedMargin != null)
				{
					if (draggedMargin == this._reportPage.LeftPageMargin)
					{
						// Dragging the left thumb to the right widens the left margin, so the
						// horizontal change is added.
						double leftValue = draggedMargin.LayoutValue + eventArgs.HorizontalChange;
						// The limit leaves room for the right margin and the thumb but is never
						// below 32. Example with ThumbWidth 20: width 600 and right margin 50 give
						// 530, so a margin of 500 dragged by 40 becomes 530.
						double widthMax = this._reportPage.PageWidth.LayoutValue - ThumbWidth - this._reportPage.RightPageMargin.LayoutValue;
						if (widthMax < 32)
						{
							widthMax = 32;
						}
						using (IDocumentChangeContext context = RecordChanges("UndoRedo_LeftPageMargin"))
						{
							// The margin is registered with the context; the dynamic property is
							// registered only when it is also rewritten.
							context.AddChangeSource(this._reportPage.LeftPageMargin);
							this._reportPage.LeftPageMargin.LayoutValue = Math.Min(widthMax, Math.Max(leftValue, 0d));
							DesignExpression dynamicProperty = this._reportPage.DynamicLeftPageMargin;
							// A constant dynamic margin expression is replaced with the new
							// value's Original form so both agree; a non-constant expression is
							// left untouched.
							if (dynamicProperty.IsConstantExpression())
							{
								context.AddPropertyChangeSource(this._reportPage, "DynamicLeftPageMargin");
								dynamicProperty.Expression = this._reportPage.LeftPageMargin.Original;
								this._reportPage.OnPropertyChanged("DynamicLeftPageMargin");
							}
							this._reportPage.OnPropertyChanged("LeftPageMargin");
						}
					}
					else
					{
						if (draggedMargin == this._reportPage.RightPageMargin)
						{
							// The change is subtracted, mirroring the left branch: a drag to the
							// right reduces the right margin.
							double rightValue = draggedMargin.LayoutValue - eventArgs.HorizontalChange;
							double widthMax = this._reportPage.PageWidth.LayoutValue - ThumbWidth - this._reportPage.LeftPageMargin.LayoutValue;
							if (widthMax < 32)
							{
								widthMax = 32;
							}
							using (IDocumentChangeContext context = RecordChanges("UndoRedo_RightPageMargin"))
							{
								context.AddChangeSource(this._reportPage.RightPageMargin);
								this._reportPage.RightPageMargin.LayoutValue = Math.Min(widthMax, Math.Max(rightValue, 0d));
								DesignExpression dynamicProperty = this._reportPage.DynamicRightPageMargin;
								if (dynamicProperty.IsConstantExpression())
								{
									context.AddPropertyChangeSource(this._reportPage, "DynamicRightPageMargin");
									dynamicProperty.Expression = this._reportPage.RightPageMargin.Original;
									this._reportPage.OnPropertyChanged("DynamicRightPageMargin");
								}
								this._reportPage.OnPropertyChanged("RightPageMargin");
							}
						}
						else
						{
							if (draggedMargin == this._reportPage.TopPageMargin)
							{
								// A downward drag, which is a positive vertical change, grows the
								// top margin.
								double topValue = draggedMargin.LayoutValue + eventArgs.VerticalChange;
								// The limit leaves room for the bottom margin, header, footer and
								// thumb and is floored at 0, not 32 as in the width branches.
								// Example with ThumbHeight 20: height 1000, bottom 50, header 100
								// and footer 80 give 750.
								double heightMax = this._reportPage.PageHeight.LayoutValue;
								heightMax -= this._reportPage.BottomPageMargin.LayoutValue;
								heightMax -= this._reportPage.PageHeader.LayoutHeight;
								heightMax -=  this._reportPage.PageFooter.LayoutHeight;
								heightMax -= ThumbHeight;
								heightMax = Math.Max(heightMax, 0);
                                using (IDocumentChangeContext context = RecordChanges("UndoRedo_TopPageMargin"))
                                {
									context.AddChangeSource(this._reportPage.TopPageMargin);
									this._reportPage.TopPageMargin.LayoutValue = Math.Min(heightMax, Math.Max(topValue, 0));
									DesignExpression dynamicProperty = this._reportPage.DynamicTopPageMargin;
									if (dynamicProperty.IsConstantExpression())
									{
										context.AddPropertyChangeSource(this._reportPage, "DynamicTopPageMargin");
										dynamicProperty.Expression = this._reportPage.TopPageMargin.Original;
										this._reportPage.OnPropertyChanged("DynamicTopPageMargin");
									}
									this._reportPage.OnPropertyChanged("TopPageMargin");
								}
							}
							else
							{
								if (draggedMargin == this._reportPage.BottomPageMargin)
								{
									// The change is subtracted, so dragging upward grows the
									// bottom margin.
									double bottomValue = draggedMargin.LayoutValue - eventArgs.VerticalChange;
									double heightMax = this._reportPage.PageHeight.LayoutValue;
									heightMax -= this._reportPage.TopPageMargin.LayoutValue;
									heightMax -= this._reportPage.PageHeader.LayoutHeight;
									heightMax -= this._reportPage.PageFooter.LayoutHeight;
									heightMax -= ThumbHeight;
									heightMax = Math.Max(heightMax, 0);
                                    using (IDocumentChangeContext context = RecordChanges("UndoRedo_BottomPageMargin"))
                                    {
										context.AddChangeSource(this._reportPage.BottomPageMargin);
										this._reportPage.BottomPageMargin.LayoutValue = Math.Min(heightMax, Math.Max(bottomValue, 0));
										DesignExpression dynamicProperty = this._reportPage.DynamicBottomPageMargin;
										if (dynamicProperty.IsConstantExpression())
										{
											context.AddPropertyChangeSource(this._reportPage, "DynamicBottomPageMargin");
											dynamicProperty.Expression = this._reportPage.BottomPageMargin.Original;
											this._reportPage.OnPropertyChanged("DynamicBottomPageMargin");
										}
										this._reportPage.OnPropertyChanged("BottomPageMargin");
									}
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// The limits come from the current available area height, so header plus footer plus thumb
		/// stay within the space between the top and bottom margins.
		/// </summary>
		private void OnHeaderFooterDragThumbDelta(object parameter)
        {
            CanvasDragThumbDelta eventArgs = parameter as CanvasDragThumbDelta;
            if (eventArgs != null && eventArgs.DraggedObject != null && this._reportPage != null)
            {
                if (eventArgs.DraggedObject == this._reportPage.PageHeader.Height)
                {
                    // A downward drag grows the header.
                    double headerHeightValue = this._reportPage.PageHeader.LayoutHeight + eventArgs.VerticalChange;
                    // Example with ThumbHeight 20: an area 700 high with footer 80 allows a header
                    // of at most 600. Unlike the margin limits, this one has no floor.
                    double heightMax = _availableAreaBounds.Height - ThumbHeight - this._reportPage.PageFooter.LayoutHeight;
                    using (IDocumentChangeContext context = RecordChanges("UndoRedo_HeaderHeight"))
                    {
						context.AddPropertyChangeSource(this._reportPage.PageHeader, "Height");
						this._reportPage.PageHeader.Height.LayoutValue = Math.Min(heightMax, Math.Max(headerHeightValue, 0));
						DesignExpression dynamicProperty = this._reportPage.PageHeader.DynamicHeight;
						if (dynamicProperty.IsConstantExpression())
						{
							context.AddPropertyChangeSource(this._reportPage.PageHeader, "DynamicHeight");
							dynamicProperty.Expression = this._reportPage.PageHeader.Height.Original;
						}
						this._reportPage.OnPropertyChanged("PageHeader");
					}
                }
                else
                {
                    if (eventArgs.DraggedObject == this._reportPage.PageFooter.Height)
                    {
                        // The change is subtracted, so an upward drag grows the footer.
                        double footerHeightValue = this._reportPage.PageFooter.LayoutHeight - eventArgs.VerticalChange;
                        double heightMax = _availableAreaBounds.Height - ThumbHeight - this._reportPage.PageHeader.LayoutHeight;
                        using (IDocumentChangeContext context = RecordChanges("UndoRedo_FooterHeight"))
                        {
							context.AddPropertyChangeSource(this._reportPage.PageFooter, "Height");
							this._reportPage.PageFooter.Height.LayoutValue = Math.Min(heightMax, Math.Max(footerHeightValue, 0));
							DesignExpression dynamicProperty = this._reportPage.PageFooter.DynamicHeight;
							if (dynamicProperty.IsConstantExpression())
							{
								context.AddPropertyChangeSource(this._reportPage.PageFooter, "DynamicHeight");
								dynamicProperty.Expression = this._reportPage.PageFooter.Height.Original;
							}
							this._reportPage.OnPropertyChanged("PageFooter");
						}
                    }
                }
            }
        }
		/// <summary>
		/// Formats the localized resource for descriptionKey with the page name, captures the
		/// designer UI state and opens a change record on the report's undo manager with
		/// UndoRedoManager.TypingMergeTimeout. Callers wrap the returned context in a using block
		/// around the whole edit.
		/// </summary>
		private IDocumentChangeContext RecordChanges(string descriptionKey)
		{
			string description = string.Format(CultureInfo.InvariantCulture, ReportingResourceHelper.GetResourceString(descriptionKey), this._reportPage.Name);
			IUiState uiState = DesignerUiState.Create(this._designerMainViewModel);
			return this._report.UndoRedo.RecordChange(description, uiState, UndoRedoManager.TypingMergeTimeout);
		}
		/// <summary>
		/// isDisposing is not consulted, so Dispose and the finalizer run the same unsubscription.
		/// After the first run, _isDisposed makes later calls do nothing.
		/// </summary>
		private void Dispose(bool isDisposing)
		{
			if (!this._isDisposed)
			{
				this._reportPage.Style.BackgroundColor.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundGradientEndColor.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundGradientType.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BorderColor.Default.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderColor.Top.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderColor.Left.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderColor.Right.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderColor.Bottom.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderStyle.Default.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderStyle.Top.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderStyle.Left.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderStyle.Right.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderStyle.Bottom.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderWidth.Default.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderWidth.Top.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderWidth.Left.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderWidth.Right.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BorderWidth.Bottom.PropertyChanged -= OnPageBorderChanged;
				this._reportPage.Style.BackgroundImage.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundImage.MIMEType.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundImage.ImageAlignment.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundImage.ImagePath.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundImage.DisplayWholeTiles.PropertyChanged -= OnPageAreaChanged;
				this._reportPage.Style.BackgroundImage.BackgroundRepeat.PropertyChanged -= OnPageAreaChanged;
				// page margins
				this._reportPage.TopPageMargin.PropertyChanged -= OnPageMarginChanged;
				this._reportPage.BottomPageMargin.PropertyChanged -= OnPageMarginChanged;
				this._reportPage.LeftPageMargin.PropertyChanged -= OnPageMarginChanged;
				this._reportPage.RightPageMargin.PropertyChanged -= OnPageMarginChanged;
				this._reportPage.Watermark.PropertyChanged -= OnWatermarkTextChanged;
				this._reportPage.Style.FontFamily.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.FontSize.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.FontWeight.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.FontStyle.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.Format.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.TextDecoration.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.TextDirection.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.VerticalAlign.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.Color.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.TextAlign.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.Style.WritingMode.PropertyChanged -= OnWatermarkStyleChanged;
				this._reportPage.PageHeader.PropertyChanged -= OnPageHeaderChanged;
				this._reportPage.PageFooter.PropertyChanged -= OnPageFooterChanged;
				this._reportPage.PageWidth.PropertyChanged -= OnPageSizeChanged;
				this._reportPage.PageHeight.PropertyChanged -= OnPageSizeChanged;
				this._designerMainViewModel.PropertyChanged -= OnZoomRateChanged;
				this._isDisposed = true;
			}
		}
		public void Dispose()
		{
			Dispose(true);
			// Keeps the finalizer from running a second pass.
			GC.SuppressFinalize(this);
		}
		#region VisualItems

		/// <summary>
		/// Base for the three drawables. It holds a style and a bounds Rect, exposes the bounds as
		/// canvas position and size, and raises DesignVisualChanged when ApplyStyle, ApplyBounds or
		/// a subclass update changes what it draws.
		/// </summary>
		abstract public class PageLayoutVisualItem : IVisualDesignItem
		{
			public PageLayoutVisualItem(Rect bounds, LormeNix.Reporting.ReportEngine.Core.StyleInfo style)
			{
				// The style and bounds are set before the subclass constructor body runs, so
				// subclass fields are still at their defaults here.
				this.UpdateStyle(style);
				this.UpdateBounds(bounds);
			}
			public abstract ICollection<DrawCommand> DrawingCommands { get; }
			#region IVisualDesignItem Members
			public event DesignVisualChangedHandler DesignVisualChanged;
			/// <summary>
			/// Raises with EventArgs.Empty and does nothing when no handler is attached.
			/// </summary>
			internal void OnDesignVisualChanged()
			{
				if (this.DesignVisualChanged != null)
				{
					this.DesignVisualChanged(this, EventArgs.Empty);
				}
			}
			#endregion
			/// <summary>
			/// Stores the bounds without notification; the constructor uses it before any handler
			/// can be attached.
			/// </summary>
			private void UpdateBounds(Rect bounds)
			{
				_pageBounds = bounds;
			}
			internal void ApplyStyle(LormeNix.Reporting.ReportEngine.Core.StyleInfo style)
			{
				UpdateStyle(style);
				OnDesignVisualChanged();
			}
			internal void ApplyBounds(Rect bounds)
			{
				UpdateBounds(bounds);
				OnDesignVisualChanged();
			}
			#region IVisualDesignItem Members
			/// <summary>
			/// The setters are empty: the position follows the bounds given by the view model, and
			/// values written by the canvas are dropped.
			/// </summary>
			public double CanvasLeft
			{
				get { return this._pageBounds.Left; }
				set { }
			}
			public double CanvasTop
			{
				get { return this._pageBounds.Top; }
				set { }
			}
			public double CanvasWidth
			{
				get { return this._pageBounds.Width; }
				set { }
			}
			public double CanvasHeight
			{
				get { return this._pageBounds.Height; }
				set { }
			}
			#endregion
			/// <summary>
			/// An empty or fully transparent background is replaced by white on the passed object
			/// itself, so the caller's StyleInfo changes too.
			/// </summary>
			protected void UpdateStyle(LormeNix.Reporting.ReportEngine.Core.StyleInfo style)
			{
				_currentStyle = style;
				if (_currentStyle.BackgroundColor.IsEmpty || _currentStyle.BackgroundColor.A == 0)
				{
					_currentStyle.BackgroundColor = Color.White;
				}
			}
			internal LormeNix.Reporting.ReportEngine.Core.StyleInfo _currentStyle;
			internal Rect _pageBounds;
		} // class PageLayoutVisualItem

		/// <summary>
		/// Fills the available area, inset by a zoom-dependent margin, with the page background
		/// and, when one is set, the background image.
		/// </summary>
		public class PageLayoutAvailableArea : PageLayoutVisualItem
		{
			/// <summary>
			/// Creates new PageLayoutAvailableArea.
			/// </summary>
			public PageLayoutAvailableArea(Rect bounds, LormeNix.Reporting.ReportEngine.Core.StyleInfo style, double margin)
				: base(bounds, style)
			{
				_margin = margin;
			}

			/// <summary>
			/// Redraws only when the value actually differs.
			/// </summary>
			public double Margin
			{
				get { return this._margin; }
				set
				{
					if (_margin != value)
					{
						_margin = value;
						OnDesignVisualChanged();
					}
				}
			}

			public override ICollection<DrawCommand> DrawingCommands
			{
				get
				{
					List<DrawCommand> commands = new List<DrawCommand>();
					// Inset on all four sides: bounds at (50,40) sized 100x50 with margin 2 give
					// (52,42) sized 96x46, and sizes are clamped to 0 for tiny areas.
					Rect availableRect = new Rect(_pageBounds.X + _margin, _pageBounds.Y + _margin, Math.Max(_pageBounds.Width - _margin * 2, 0), Math.Max(_pageBounds.Height - 2 * _margin, 0));
					DrawingHelper.AppendBackgroundFillCommands(commands, availableRect, _currentStyle);
					if (_currentStyle.BackgroundImage != null)
					{
						DrawingHelper.AppendBackgroundImageCommands(commands, availableRect, null, _currentStyle);
					}
					return commands;
				}
			}
			private double _margin;
		} // class PageLayoutAvailableArea

		/// <summary>
		/// Draws the page border around the full bounds, with border widths scaled by the reverse
		/// zoom rate.
		/// </summary>
		public class PageLayoutBorder : PageLayoutVisualItem
		{
			public PageLayoutBorder(Rect bounds, LormeNix.Reporting.ReportEngine.Core.StyleInfo style, double zoomRate)
				: base(bounds, style)
			{
				UpdateZoomRate(zoomRate);
			}
			public void UpdateZoomRate(double zoomRate)
			{
				// Converts the double to float through its string form; if parsing fails, 1 is
				// used, which skips width scaling.
				if (!Single.TryParse(zoomRate.ToString(), out _zoomRate))
				{
					_zoomRate = 1;
				}
				OnDesignVisualChanged();
			}
			public override ICollection<DrawCommand> DrawingCommands
			{
				get
				{
					List<DrawCommand> commands = new List<DrawCommand>();
					// Cloned so the scaling never accumulates on the stored style, which may be
					// shared with the other items.
					LormeNix.Reporting.ReportEngine.Core.StyleInfo style = _currentStyle.Clone() as LormeNix.Reporting.ReportEngine.Core.StyleInfo;
					// A rate of exactly 1 leaves the widths as they are.
					if (_zoomRate != 1)
					{
						ApplyZoomRateToStyle(style);
					}
					// Drawn on the full bounds, not on the inset rectangle the available area
					// uses.
					DrawingHelper.AppendBorderCommands(commands, _pageBounds, style, false);
					return commands;
				}
			}
			private void ApplyZoomRateToStyle(LormeNix.Reporting.ReportEngine.Core.StyleInfo style)
			{
				if (style != null)
				{
					// Example: a border width of 2 at zoom 2 (rate 0.5) becomes 1.
					style.BWidthDefault = style.BWidthDefault * _zoomRate;
					style.BWidthLeft = style.BWidthLeft * _zoomRate;
					style.BWidthTop = style.BWidthTop * _zoomRate;
					style.BWidthRight = style.BWidthRight * _zoomRate;
					style.BWidthBottom = style.BWidthBottom * _zoomRate;
				}
			}
			internal float _zoomRate;
		} // class PageLayoutBorder

		/// <summary>
		/// Draws the constant watermark text over the available area with the page's font and text
		/// style.
		/// </summary>
		public class PageLayoutWatermark : PageLayoutVisualItem
		{
			public PageLayoutWatermark(Rect bounds, LormeNix.Reporting.ReportEngine.Core.StyleInfo style, string text)
				: base(bounds, style)
			{
				this._text = text;
			}
			public void UpdateText(string text)
			{
				_text = text;
				OnDesignVisualChanged();
			}
			public override ICollection<DrawCommand> DrawingCommands
			{
				get
				{
					List<DrawCommand> commands = new List<LormeNix.Reporting.Services.PageProcessingService.Drawing.DrawCommand>();
					// Empty or null text yields an empty command list.
					if (!string.IsNullOrEmpty(_text))
					{
						commands.Add(LormeNix.Reporting.Services.PageProcessingService.Drawing.PageDrawing.CreateDesignTimeStringDrawCommand(_currentStyle, _pageBounds, _text, 0d, false));
					}
					return commands;
				}
			}
			private string _text;
		} // class PageLayoutWatermark
		#endregion
	} // class ReportPageLayoutCanvasViewModel
} // namespace LormeNix.Reporting.ViewModel.Designer
