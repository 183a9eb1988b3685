using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.Xml;
using System.Collections.Specialized;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel
{
	/// <summary>
	/// Visual base class of all design-time report items
	/// </summary>
	public abstract class VisualDesignItem : BaseDesignItem, IVisualDesignItem
	{
		/// <summary>
		/// Rotation and size limits. An angle may run a full turn either way, and width and height
		/// stay within 0 to 96000 inclusive.
		/// </summary>
		public const double MinimumRotationAngle = -360;
		public const double MaximumRotationAngle = 360;
		public const double NinetyDegrees = 90;
		public const double MinimumWidth = 0;
		public const double MaximumWidth = 96000;
		public const double MinimumHeight = 0;
		public const double MaximumHeight = 96000;

		/// <summary>
		/// Links one report-definition element name to the engine type that reads its XML and the
		/// designer type that wraps it.
		/// </summary>
		private class DesignTypeMapping
		{
			private string _elementName;
			private Type _rdlDataType;
			private Type _designDataType;

			public string ElementName { get { return _elementName; } }
			public Type RdlType { get { return _rdlDataType; } }
			public Type DesignType { get { return _designDataType; } }

			public DesignTypeMapping(string rdlElementName, Type rdlType, Type designType)
			{
				_elementName = rdlElementName;
				_rdlDataType = rdlType;
				_designDataType = designType;
			}

			/// <summary>
			/// Returns null when the element's local name is not this mapping's name, or when the
			/// engine instance is not a ReportLink. Both types are built by reflection, so they
			/// need a constructor that matches the argument order given, public or not.
			/// </summary>
			public BaseDesignItem CreateDesignerInstance(BaseDesignItem designParent, XmlElement xmlReportItem)
			{
				BaseDesignItem item = null;
				if (xmlReportItem.LocalName == _elementName)
				{
					ReportDefn _reportDefn= designParent.GetOwnerReport();

					// The engine type must take (ReportDefn, parent link, XmlElement) in that
					// order.
					ReportLink link = Activator.CreateInstance(_rdlDataType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { _reportDefn, designParent.Link, xmlReportItem }, CultureInfo.InvariantCulture)
						as ReportLink;
					if (link != null)
					{
						// The designer type must take (parent design item, ReportLink) in that
						// order.
						item = Activator.CreateInstance(_designDataType,	BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { designParent, 	link },CultureInfo.InvariantCulture) as BaseDesignItem;
					}
				}
				return item;
			}

			public override string ToString()
			{
				return _elementName;
			}
		}

		/// <summary>
		/// Raised by OnDesignVisualChanged, which runs whenever a child property changes and for
		/// every item in an UpdateAllVisuals pass.
		/// </summary>
		public event DesignVisualChangedHandler DesignVisualChanged;

		public static readonly List<DrawCommand> EmptyCommandList = new List<DrawCommand>();
		public static readonly string IsEditorVisiblePropertyName = "IsEditorVisible";

		private bool _isSelected;
		private bool _isSelectable;
		private bool _isAnchorSelection;
		private bool _isNavigable;
		private bool _usesEditor;
		private bool _isMouseOverEditorPart;
		private bool _deferCanvasExtentsUpdates;

		/// <summary>
		/// (-1, -1) marks the cached extents as not yet computed. CanvasExtents recomputes them on
		/// first read while they hold this value.
		/// </summary>
		public static readonly Point _invalidExtent = new Point(-1, -1);
		private Point _canvasExtents = _invalidExtent;

		/// <summary>
		/// One shared empty list is returned by every item without children, so callers must never
		/// add to it.
		/// </summary>
		protected static readonly List<VisualDesignItem> EmptyChildList = new List<VisualDesignItem>();
		private static readonly Dictionary<string, DesignTypeMapping> _designTypesByElementName = new Dictionary<string, DesignTypeMapping>();

		//---------------------------------------------
		// Constructor
		//---------------------------------------------
		public VisualDesignItem(BaseDesignItem designParent, ReportLink rdlItem)
			: base(designParent, rdlItem)
		{
			// Items can be reached by keyboard navigation unless a subclass or caller turns this
			// off.
			_isNavigable = true;
			// Keeps the cached extents up to date whenever the item's own position or size
			// changes.
			this.PropertyChanged += new PropertyChangedEventHandler(OnCanvasPropertiesChanged);
		}

		static VisualDesignItem()
		{
			// More than one element name may map to the same pair of types, for example FlowPanel
			// and StackPanel. Dictionary.Add throws on a repeated element name, which would fail
			// the type initializer and make the whole class unusable.
			DesignTypeMapping[] designTypeMappings =
			{
				new DesignTypeMapping("Textbox", typeof(Textbox), typeof(DesignTextbox)),
				new DesignTypeMapping("Line", typeof(Line),	typeof(DesignLine)),
				new DesignTypeMapping("Image", typeof(Image), typeof(DesignImage)),
				new DesignTypeMapping("CustomReportItem", typeof(CustomReportItem), typeof(DesignCustomReportItem)),
				new DesignTypeMapping("StackPanel", typeof(StackPanel), typeof(DesignStackPanel)),
				new DesignTypeMapping("FlowPanel", typeof(StackPanel), typeof(DesignStackPanel)),
				new DesignTypeMapping("ScalingPanel", typeof(ScalingPanel), typeof(DesignScalingPanel)),
				new DesignTypeMapping("LormeNixExPanel", typeof(ScalingPanel), typeof(DesignScalingPanel)),
				new DesignTypeMapping("MultiColumnPanel", typeof(MultiColumnPanel), typeof(DesignMultiColumnPanel)),
				new DesignTypeMapping("Rectangle", typeof(Rectangle), typeof(DesignRectangle)),
				new DesignTypeMapping("Subreport", typeof(Subreport),	typeof(DesignSubreport)),
				new DesignTypeMapping("FlowList", typeof(FlowList), typeof(DesignFlowList)),
				new DesignTypeMapping("List", typeof(List), typeof(DesignList)),
				new DesignTypeMapping("Table", typeof(Table),	typeof(DesignTable)),
				new DesignTypeMapping("Matrix", typeof(Matrix), typeof(DesignMatrix)),
				new DesignTypeMapping("MatrixRow", typeof(MatrixRow), typeof(DesignMatrixRow)),
				new DesignTypeMapping("Chart", typeof(Chart), typeof(DesignChart)),
				new DesignTypeMapping("ChartExpression", typeof(ChartExpression), typeof(DesignChartExpression)),
				new DesignTypeMapping("ReportPage", typeof (ReportPage), typeof (DesignReportPage)),

			};

			foreach (DesignTypeMapping mapping in designTypeMappings)
			{
				_designTypesByElementName.Add(mapping.ElementName, mapping);
			}
		}

		#region Manipulation
		[Expandable(ExpansionMode.NotVisible)]
		public abstract double CanvasLeft { get; set; }

		[Expandable(ExpansionMode.NotVisible)]
		public abstract double CanvasTop { get; set; }

		[Expandable(ExpansionMode.NotVisible)]
		public abstract double CanvasWidth { get; set; }

		[Expandable(ExpansionMode.NotVisible)]
		public abstract double CanvasHeight { get; set; }
		#endregion

		#region Appearance
		[Expandable(ExpansionMode.NotVisible)]
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				if (_isSelected != value)
				{
					_isSelected = value;
					// IsSelectable also depends on IsSelected, so its change is raised here too.
					OnNonDesignPropertyChanged("IsSelected");
					OnNonDesignPropertyChanged("IsSelectable");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public bool IsSelectable
		{
			// A selected item always counts as selectable, whatever its own flag says.
			get { return _isSelectable || IsSelected; }
			set
			{
				if (_isSelectable != value)
				{
					_isSelectable = value;
					OnNonDesignPropertyChanged("IsSelectable");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public bool IsNavigable
		{
			get { return _isNavigable; }
			set
			{
				if (_isNavigable != value)
				{
					_isNavigable = value;
					OnNonDesignPropertyChanged("IsNavigable");
				}
			}
		}

		/// <summary>
		/// True only when this item uses the editor and a LayoutDesignItem ancestor shows its
		/// editor. The setter ignores the value.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool IsEditorVisible
		{
			get
			{
				if (UsesEditor)
				{
					ObservableItem ownerItem = null;
					if (TryFindAncestor(typeof(LayoutDesignItem), out ownerItem))
					{
						return (ownerItem as LayoutDesignItem).IsEditorVisible;
					}
				}

				return false;
			}
			set
			{

			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool UsesEditor
		{
			get { return _usesEditor; }
			set { _usesEditor = value; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool IsMouseOverEditorPart
		{
			get { return _isMouseOverEditorPart; }
			set
			{

				if (_isMouseOverEditorPart != value)
				{
					_isMouseOverEditorPart = value;
					OnNonDesignPropertyChanged("IsMouseOverEditorPart");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual int ZIndex
		{
			// The base item has no stacking order and ignores any value set. Subclasses override
			// this to store it.
			get { return 0; }
			set { }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual double Angle
		{
			get { return 0; }
			set { }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool LayoutRotation
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool IsRotatableItem
		{
			get { return false; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool IsAnchorSelection
		{
			get { return _isAnchorSelection; }
			set
			{
				if (_isAnchorSelection != value)
				{
					_isAnchorSelection = value;
					OnNonDesignPropertyChanged("IsAnchorSelection");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual double AvailableCanvasWidth
		{
			get
			{
				return CanvasWidth;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual double AvailableCanvasHeight
		{
			get
			{
				return CanvasHeight;
			}
		}

		/// <summary>
		/// The far corner of this item's canvas bounds, expanded by the extents of its visual children.
		/// </summary>
		[Expandable(ExpansionMode.NotVisible)]
		public Point CanvasExtents
		{
			get
			{
				// Computed lazily on first read. After that, UpdateCanvasExtents keeps the value
				// current.
				if (_canvasExtents == _invalidExtent)
				{
					InitialiseExtents();
				}

				return _canvasExtents;
			}
		}

		/// <summary>
		/// Gets/sets whether this item will refuse CanvasExtents updates made by its children
		/// and propagate up the tree. 
		/// </summary>
		/// <remarks>This is used to temporarily defer updates when updating multiple child items at once,
		/// such as while loading the document or performing a drag resize operation. Although recalculating
		/// extents will invalidate the cached value, it will trigger updates to bindings on parent items, which can
		/// lead to an exponential increase in the number of extents recalculations and bindings updates
		/// performed.</remarks>
		[Expandable(ExpansionMode.NotVisible)]
		public bool DeferCanvasExtentsUpdates
		{
			get { return _deferCanvasExtentsUpdates; }
			set { _deferCanvasExtentsUpdates = value; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public VisualDesignItem VisualParent
		{
			get
			{
				ObservableItem parent;

				VisualDesignItem parentVisual = this;
				// Walks past ancestors that cannot be navigated to, so the result is the nearest
				// navigable visual ancestor. It is null when there is none.
				while (parentVisual.TryFindAncestor(typeof(VisualDesignItem), out parent))
				{
					parentVisual = parent as VisualDesignItem;
					if (parentVisual.IsNavigable)
					{
						return parentVisual;
					}
				}

				return null;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public VisualDesignItem NextVisualSibling
		{
			get
			{
				VisualDesignItem parent = VisualParent;
				if (parent != null)
				{
					var siblings = parent.VisualChildren;
					if (siblings != null)
					{
						// IndexOf returns -1 when this item is not among its parent's visual
						// children, and then there is no sibling.
						int index = siblings.IndexOf(this);
						if (index >= 0)
						{
							++index;
							while (index < siblings.Count)
							{
								if (siblings[index].IsNavigable)
								{
									return siblings[index];
								}

								++index;
							}
						}
					}
				}

				return null;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public VisualDesignItem PreviousVisualSibling
		{
			get
			{
				VisualDesignItem parent = VisualParent;
				if (parent != null)
				{
					var siblings = parent.VisualChildren;
					if (siblings != null)
					{
						int index = siblings.IndexOf(this);
						// Uses > 0 because the first child has no earlier sibling. Non-navigable
						// siblings are skipped in both directions.
						if (index > 0)
						{
							--index;
							while (index >= 0)
							{
								if (siblings[index].IsNavigable)
								{
									return siblings[index];
								}

								--index;
							}
						}
					}
				}

				return null;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public VisualDesignItem FirstVisualChild
		{
			get
			{
				var children = VisualChildren;
				for (int counter = 0; counter < children.Count; ++counter)
				{
					if (children[counter].IsNavigable)
					{
						return children[counter];
					}
				}

				return null;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public VisualDesignItem LastVisualChild
		{
			get
			{
				var children = VisualChildren;
				for (int counter = children.Count - 1; counter >= 0; --counter)
				{
					if (children[counter].IsNavigable)
					{
						return children[counter];
					}
				}

				return null;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual List<VisualDesignItem> VisualChildren
		{
			get { return EmptyChildList; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual ICollection<DrawCommand> DrawingCommands
		{
			get
			{
				// The base item draws only its border, using an empty StyleInfo. Subclasses
				// override this to draw their content.
				StyleInfo borderStyleInfo = new StyleInfo();
				List<DrawCommand> commands = new List<DrawCommand>();
				DrawingHelper.AppendBorderCommands(commands, this, borderStyleInfo);
				return commands;
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual LormeNix.Reporting.ReportEngine.Core.StyleInfo ResolvedStyle
		{
			get
			{
				return this.GetResolvedDesignTimeStyleInfo();
			}
		}
		#endregion

		#region Manipulation
		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanMoveX
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanMoveY
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanResize
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanResizeNorth
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanResizeEast
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanResizeSouth
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual bool CanResizeWest
		{
			get { return true; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual DesignRSize ResizeWidth
		{
			get { return null; }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public virtual DesignRSize ResizeHeight
		{
			get { return null; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Passes a change notification down to all visual child items.
		/// </summary>
		public void OnCascadePropertyChanged(string propertyName)
		{
			// Only raise OnNonDesignPropertyChanged here, otherwise it will cascade down tree infinitely
			this.OnCascadePropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Passes a change notification down to all visual child items.
		/// </summary>
		protected internal void OnCascadePropertyChanged(PropertyChangedEventArgs e)
		{
			foreach (VisualDesignItem visual in this.VisualChildren)
			{
				// Each child is notified before its own descendants, so the whole subtree is
				// walked depth-first.
				visual.OnNonDesignPropertyChanged(e);
				visual.OnCascadePropertyChanged(e);
			}
		}

		/// <summary>
		/// Raises a change notification on this item and passes it down to all visual child items.
		/// </summary>
		public void OnCascadeParentPropertyChanged(string propertyName)
		{
			// Only raise OnNonDesignPropertyChanged here, otherwise it will cascade down tree infinitely
			this.OnCascadeParentPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises a change notification on this item and passes it down to all visual child items.
		/// </summary>
		protected internal void OnCascadeParentPropertyChanged(PropertyChangedEventArgs e)
		{
			this.OnNonDesignPropertyChanged(e);
			this.OnCascadePropertyChanged(e);
		}

		public virtual List<VisualDesignItem> EnumerateVisualChildren()
		{
			return VisualChildren;
		}

		/// <summary>
		/// Returns the left location of this items parent, or 0 if there isn't one.
		/// </summary>
		protected double CalculateParentOffsetLeft()
		{
			double parentOffset = 0;

			ObservableItem parentDesignItem;
			if (this.TryFindAncestor(typeof(VisualDesignItem), out parentDesignItem))
			{
				VisualDesignItem parentVisual = parentDesignItem as VisualDesignItem;
				parentOffset += parentVisual.CanvasLeft;
			}

			return parentOffset;
		}

		/// <summary>
		/// Returns the top location of this items parent, or 0 if there isn't one.
		/// </summary>
		protected double CalculateParentOffsetTop()
		{
			double parentOffset = 0;

			ObservableItem parentDesignItem;
			if (this.TryFindAncestor(typeof(VisualDesignItem), out parentDesignItem))
			{
				VisualDesignItem parentVisual = parentDesignItem as VisualDesignItem;
				parentOffset += parentVisual.CanvasTop;
			}

			return parentOffset;
		}

		internal virtual double AdjustCanvasMoveLeftDelta(double delta)
		{
			return delta;
		}
		internal virtual double AdjustCanvasStretchLeftDelta(double delta)
		{
			return delta;
		}
		internal virtual double AdjustCanvasStretchRightDelta(double delta)
		{
			return delta;
		}
		internal virtual double AdjustCanvasStretchTopDelta(double delta)
		{
			return delta;
		}
		internal virtual double AdjustCanvasStretchBottomDelta(double delta)
		{
			return delta;
		}
		internal virtual double AdjustCanvasMoveTopDelta(double delta)
		{
			return delta;
		}

		internal virtual void AdjustForNewParent(Rect newParentBounds)
		{
		}

		/// <summary>
		/// Grows the cached extents when (x, y) lies beyond them and passes the same point up to
		/// the navigable parent. Otherwise the extents are recomputed from this item and its
		/// children, and the parent is only updated if the result moved. Nothing happens while
		/// DeferCanvasExtentsUpdates is set, so the caller must invalidate afterwards. For example,
		/// extents (200, 100) and a point (250, 80) give (250, 100).
		/// </summary>
		public void UpdateCanvasExtents(double x, double y)
		{
			if (!this._deferCanvasExtentsUpdates)
			{
				// A point that does not exceed the current extents may mean the item shrank, so
				// the else branch rebuilds the extents from scratch instead of just keeping the
				// maximum.
				if (x > _canvasExtents.X || y > _canvasExtents.Y)
				{
					_canvasExtents.X = Math.Max(_canvasExtents.X, x);
					_canvasExtents.Y = Math.Max(_canvasExtents.Y, y);
					this.OnNonDesignPropertyChanged("CanvasExtents");

					var parent = this.VisualParent;
					if (parent != null)
					{
						this.VisualParent.UpdateCanvasExtents(x, y);
					}
				}
				else
				{
					double oldX = _canvasExtents.X;
					double oldY = _canvasExtents.Y;
					this.InitialiseExtents();

					if (_canvasExtents.X != oldX || _canvasExtents.Y != oldY)
					{
						this.OnNonDesignPropertyChanged("CanvasExtents");

						var parent = this.VisualParent;
						if (parent != null)
						{
							// The original point is passed on, so a parent that did not grow also
							// recomputes its own extents in turn.
							this.VisualParent.UpdateCanvasExtents(x, y);
						}
					}
				}
			}
		}

		private void InitialiseExtents()
		{
			// Starts from this item's own far corner, then takes the maximum with each child's
			// extents, which are computed recursively.
			_canvasExtents = new Point(this.CanvasLeft + this.CanvasWidth, this.CanvasTop + this.CanvasHeight);

			if (this.VisualChildren != null)
			{
				foreach (VisualDesignItem child in this.VisualChildren)
				{
					_canvasExtents.X = Math.Max(_canvasExtents.X, child.CanvasExtents.X);
					_canvasExtents.Y = Math.Max(_canvasExtents.Y, child.CanvasExtents.Y);
				}
			}
		}

		private void InvalidateExtents()
		{
			// (-1, -1) never exceeds the current extents, so this always takes the recompute
			// branch of UpdateCanvasExtents.
			this.UpdateCanvasExtents(-1, -1);
		}

		/// <summary>
		/// Logic for resolving style settings, including fallbacks, based on RDL rules for full style resolution applied
		/// to a complete report object.
		/// </summary>
		internal DesignStyle GetResolvedDesignTimeStyle()
		{
			// Lines resolve border settings differently, so the flag is passed into the style
			// resolution.
			bool isLine = (this is DesignLine);
			StyleManager styleManager = null;

			ReportDefn reportSource = this.GetOwnerReport();
			if (reportSource != null)
			{
				// With no owner report, the style manager stays null and resolution goes ahead
				// without it.
				styleManager = reportSource.ExSections.StyleManager;
			}

			// Get the item's Style object, creating one if required so it can be resolved
			LormeNix.Reporting.ReportEngine.Core.Style elementStyle = CreateRDLStyle();

			// Package it up as a DesignStyle
			DesignStyle designerStyle = new DesignStyle(this, elementStyle);

			// Resolve any inheritted style properties and/or theme styles
			ResolveDesignTimeStyle(elementStyle, styleManager, isLine);

			return designerStyle;
		}

		/// <summary>
		/// Logic for resolving style settings, including fallbacks, based on RDL rules for full style resolution applied
		/// to a complete report object.
		/// </summary>
		private StyleInfo GetResolvedDesignTimeStyleInfo()
		{
			bool isLine = (this is DesignLine);
			DesignStyle designerStyle = this.GetResolvedDesignTimeStyle();

			// Background image details are copied only when the style defines a background image.
			StyleInfo styleInfo = designerStyle.RdlStyle.GetDesignTimeStyleInfo(isLine);

			// Add image sources
			if (designerStyle.RdlStyle.BackgroundImage != null)
			{
				styleInfo.BackgroundImageSource = designerStyle.RdlStyle.BackgroundImage.Source;
				styleInfo.BackgroundImageData = DrawingHelper.ResolveBackgroundImageData(designerStyle.RdlStyle, this);
				styleInfo.BackgroundImageFormat = DrawingHelper.ResolveBackgroundImageFormat(designerStyle.RdlStyle);
				styleInfo.BackgroundImageRepeat = DrawingHelper.ResolveBackgroundImageRepeat(designerStyle.RdlStyle);
				styleInfo.BackgroundImageDisplayWholeTiles = DrawingHelper.ResolveBackgroundDisplayWholeTiles(designerStyle.RdlStyle);
				styleInfo.BackgroundImageAlignment = DrawingHelper.ResolveBackgroundImageAlignment(designerStyle.RdlStyle);
			}

			// Give items that haven't defined it a font - in this case this means setting the defaults for Arial and 10pt.
			// This needed to be hoisted up from Textbox to ensure Page Header/Footer items and anything else without an explicit
			// font family definition would behave the same as Textbox - ie Arial
			if (string.IsNullOrEmpty(styleInfo.FontFamily))
			{
				styleInfo.FontFamily = "Arial";
			}
			// A size of zero or less counts as unset and falls back to 10.
			if (styleInfo.FontSize <= 0)
			{
				styleInfo.FontSize = 10;
			}

			// Add the default line style for a line
			if (isLine && styleInfo.BStyleDefault == BorderStyleEnum.Inherited)
			{
				styleInfo.BStyleDefault = BorderStyleEnum.Solid;
			}

			return styleInfo;
		}
		#endregion
		#region Protected Methods

		/// <summary>
		/// Invoked when a child item, including named resources, reports a property change. This will
		/// also be raised on removal and addition of collection items.
		/// </summary>
		protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
		{
			// Any child change is treated as a visual change of this item before the base handling
			// runs.
			this.OnDesignVisualChanged();
			base.OnChildPropertyChanged(child, propertyName);
		}

		public void UpdateAllVisuals()
		{
			// Children are refreshed before their parent, so each item raises its change after its
			// subtree has done so.
			foreach (VisualDesignItem child in this.VisualChildren)
			{
				child.UpdateAllVisuals();
			}

			this.OnDesignVisualChanged();
		}

		internal virtual void OnDesignVisualChanged()
		{
			if (DesignVisualChanged != null)
			{
				DesignVisualChanged(this, new System.EventArgs());
			}
		}
		#endregion

		#region Nested Delegates
		public delegate void VisualItemDeletedHandler(object source, System.EventArgs e);
		public event VisualItemDeletedHandler VisualItemDeleted;

		public delegate void VisualItemsAddedHandler(object source, VisualItemsAddedEventArgs e);
		public event VisualItemsAddedHandler VisualItemsAdded;
		#endregion

		#region Visual Items Added
		/// <summary>
		/// Called once per batch of added items. The extents are invalidated afterwards because new
		/// children can widen them.
		/// </summary>
		internal virtual void OnVisualItemsAdded(IEnumerable<VisualDesignItem> childItems)
		{
			if (VisualItemsAdded != null)
			{
				VisualItemsAdded(this, new VisualItemsAddedEventArgs(this, childItems));
			}

			this.InvalidateExtents();
		}

		protected internal void ForwardVisualItemInsertion(Type parentType, IEnumerable<VisualDesignItem> childItems)
		{
			//Forward the event notification to the parent in the hierarchy.
			ObservableItem parent;
			// Passes the notification to the nearest ancestor of the given type. Without one, or
			// when that ancestor is not visual, this item handles it itself.
			if (TryFindAncestor(parentType, out parent))
			{
				var parentVisual = parent as VisualDesignItem;
				if (parentVisual != null)
				{
					parentVisual.OnVisualItemsAdded(childItems);
					return;
				}
			}

			//Otherwise, notification was not forwarded so call it directly.
			OnVisualItemsAdded(childItems);
		}

		internal void OnDesignItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			List<VisualDesignItem> visualChildren = null;

			// A Reset usually carries no NewItems, and then nothing is raised. Only visual items
			// in the change are passed on.
			if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset) && e.NewItems != null)
			{
				foreach (object newItem in e.NewItems)
				{
					var newDesignItem = newItem as VisualDesignItem;
					if (newDesignItem != null)
					{
						if (visualChildren == null)
						{
							visualChildren = new List<VisualDesignItem>();
						}
						visualChildren.Add(newDesignItem);
					}
				}
			}

			if (visualChildren != null && visualChildren.Count > 0)
			{
				OnVisualItemsAdded(visualChildren);
			}
		}

		private void OnCanvasPropertiesChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case "CanvasTop":
				case "CanvasLeft":
				case "CanvasWidth":
				case "CanvasHeight":
					// All four properties change the far corner, which is left plus width and top
					// plus height.
					UpdateCanvasExtents(CanvasLeft + CanvasWidth, CanvasTop + CanvasHeight);
					break;
			}
		}
		#endregion

		#region Utilities

		/// <summary>
		/// Returns null for element names not in the mapping table.
		/// </summary>
		public static Type ElementNameToDesignType(string elementName)
		{
			Type dataType = null;
			DesignTypeMapping mapping;
			if (_designTypesByElementName.TryGetValue(elementName, out mapping))
			{
				dataType = mapping.DesignType;
			}
			return dataType;
		}
		#endregion
		#region Factory
		public List<VisualDesignItem> CreateVisualItems(XmlElement xmlReportItems)
		{
			// The owner report and parent link are not used further here, because
			// CreateDesignerInstance looks them up again.
			ReportDefn unusedReport = this.GetOwnerReport();
			ReportLink rdlParent = this.Link;

			// Create a DesignItem version of each XmlElement
			DesignItems designItemParent = GetChildItemsCollection();

			List<VisualDesignItem> addedItems = new List<VisualDesignItem>();
			// Walks only the element children of the given node, in document order.
			for (XmlElement reportItem = DesignerUtility.GetFirstElement(xmlReportItems); reportItem != null; reportItem = DesignerUtility.GetNextElement(reportItem))
			{
				// Create a new DesignItem and ReportLink item based on the element info and add it to the proper collection
				VisualDesignItem newItem = null;

				DesignTypeMapping mapping;
				if (_designTypesByElementName.TryGetValue(reportItem.LocalName, out mapping))
				{
					// Create a reporting object from the Xml and then create the DesignItem to wrap it
					newItem = mapping.CreateDesignerInstance(this, reportItem) as VisualDesignItem;
				}

				// If there is no design object created yet, the type must not be supported yet
				if (newItem == null)
					throw new NotImplementedException("Unrecognised RDL Report Object");

				addedItems.Add(newItem);


				LayoutDesignItem newLayoutDesignItem = newItem as LayoutDesignItem;
				// Add the new DesignItem to this item's child items collection - only for layout items.
				if (designItemParent != null && newLayoutDesignItem != null)
				{
					designItemParent.Add(newLayoutDesignItem);
				}
			}

			// Listeners are notified once for the whole batch rather than once per item.
			if (addedItems.Count > 0)
			{
				OnVisualItemsAdded(addedItems);
			}

			return addedItems;
		}
		#endregion
		#region Helpers
		/// <summary>
		/// Grows this item, and its parent where needed, so that the given extent fits inside it.
		/// </summary>
		internal virtual void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
		{
			bool requiresChangingParent = false;

			double extentX = offsetX + minExtentX;
			double extentY = offsetY + minExtentY;

			double parentWidth = CanvasWidth;
			double parentHeight = CanvasHeight;
			double spaceX;
			if (parentWidth < extentX)
			{
				// The full new extent, not the growth amount, is passed to the parent as the size
				// it must fit. A dimension that already fits passes 0.
				spaceX = extentX;
				requiresChangingParent = true;
			}
			else
			{
				spaceX = 0d;
			}

			double spaceY;
			if (parentHeight < extentY)
			{
				spaceY = extentY;
				requiresChangingParent = true;
			}
			else
			{
				spaceY = 0d;
			}

			ObservableItem parentDesignItem;
			// Growth never propagates into a DesignMatrixCell parent.
			if (requiresChangingParent && TryFindAncestor(typeof(VisualDesignItem), out parentDesignItem) && !(parentDesignItem is DesignMatrixCell))
			{
				// NOTE: No issues with top left because the two visuals are aligned in one axis, only adding space to the bottom and right.
				VisualDesignItem parentVisual = parentDesignItem as VisualDesignItem;
				// The parent is grown before this item, so this item's new size already fits when
				// it is applied.
				parentVisual.EnsureLargeEnough(CanvasLeft - parentVisual.CanvasLeft, CanvasTop - parentVisual.CanvasTop, spaceX, spaceY);
			}

			if (parentWidth < extentX)
			{
				CanvasWidth = extentX;
			}

			if (parentHeight < extentY)
			{
				CanvasHeight = extentY;
			}
		}

		/// <summary>
		/// Gets the collection of items for this item. Used to deterministically this value for children
		/// who may or may not be just placeholders for the full functionality of an element.
		/// </summary>
		/// <returns>The collection holding items for this item.</returns>
		public DesignItems GetChildItemsCollection()
		{
			DesignItems retVal = null;
			// Only layout items that are report-item parents expose a collection. Other layout
			// items return null.
			if (this is LayoutDesignItem)
			{
				LayoutDesignItem thisLayoutItem = this as LayoutDesignItem;
				if (thisLayoutItem.IsReportItemParent)
				{
					retVal = thisLayoutItem.DesignItems;
				}
			}
			else if (this is DesignPageHeader)
			{
				retVal = (this as DesignPageHeader).DesignItems;
			}
			else if (this is DesignBody)
			{
				retVal = (this as DesignBody).DesignItems;
			}
			else if (this is DesignPageFooter)
			{
				retVal = (this as DesignPageFooter).DesignItems;
			}
			else if (this is DesignTableCell)
			{
				retVal = (this as DesignTableCell).DesignItems;
			}
			else if (this is DesignMatrixCell)
			{
				retVal = (this as DesignMatrixCell).DesignItems;
			}
			else if (this is DesignSubtotal)
			{
				retVal = (this as DesignSubtotal).DesignItems;
			}
			else if (this is DesignColumnGrouping)
			{
				// Groupings keep their items on the dynamic column or row part.
				retVal = (this as DesignColumnGrouping).DynamicColumns.DesignItems;
			}
			else if (this is DesignRowGrouping)
			{
				retVal = (this as DesignRowGrouping).DynamicRows.DesignItems;
			}
			else if (this is DesignStaticColumn)
			{
				retVal = (this as DesignStaticColumn).DesignItems;
			}
			else if (this is DesignStaticRow)
			{
				retVal = (this as DesignStaticRow).DesignItems;
			}
			else if (this is DesignCorner)
			{
				retVal = (this as DesignCorner).DesignItems;
			}
			return retVal;
		}
		#endregion

		public virtual void Delete()
		{
			// The deleted event fires for this item before its children, and for every descendant.
			this.PerformDelete();

			// The parent's extents are recomputed because the removed item may have set them.
			if (this.VisualParent != null)
			{
				this.VisualParent.InvalidateExtents();
			}
		}

		private void PerformDelete()
		{
			this.FireVisualItemDeleted();

			foreach (VisualDesignItem child in VisualChildren)
			{
				child.Delete();
			}
		}

		protected internal void FireVisualItemDeleted()
		{
			if (VisualItemDeleted != null)
			{
				VisualItemDeleted(this, new EventArgs());
			}
		}

		public virtual Rect CalculateLegalCanvasBounds()
		{
			return new Rect(this.CanvasLeft, this.CanvasTop, this.CanvasWidth, this.CanvasHeight);
		}

		#region Search
		internal virtual void PerformSearch(BaseSearcher searcher)
		{
			// Subclasses of DesignTablePart are skipped together with all their descendants.
			// DesignTablePart itself is still searched.
			if (!this.GetType().IsSubclassOf(typeof(DesignTablePart)))
			{
				searcher.Search(this, null, null);
				foreach (VisualDesignItem visual in this.VisualChildren)
				{
					visual.PerformSearch(searcher);
				}
			}
		}

		/// <summary>
		/// Searches this item's style properties using the supplied search object.
		/// </summary>
		internal void SearchStyle(DesignStyle style, BaseSearcher searcher)
		{
			// Each item cares about different properties, filter here first
			Type itemType = GetType();
			bool isCustomReportItem = (itemType == typeof(DesignCustomReportItem));
			bool isLine = (itemType == typeof(DesignLine));
			bool isChart = (itemType == typeof(DesignChart));
			bool isTextbox = (itemType == typeof(DesignTextbox));
			bool isPlotArea = (itemType == typeof(DesignPlotArea));
			bool isReportPage = (itemType == typeof(DesignReportPage));
			bool isChartTitleAxis = (itemType == typeof(DesignTitle) || itemType == typeof(DesignAxis));
			bool isImage = (itemType == typeof(DesignImage) || itemType == typeof(DesignSubreport));

			if (!isCustomReportItem && !isLine && !isChart && !isPlotArea && !isImage)
			{
				searcher.Search(this, "FontFamily", style.FontFamily);
				searcher.Search(this, "FontSize", style.FontSize);
				searcher.Search(this, "FontWeight", style.FontWeight);
				searcher.Search(this, "FontStyle", style.FontStyle);

				if (isTextbox)
				{
					searcher.Search(this, "Format", style.Format);
				}
				searcher.Search(this, "TextDecoration", style.TextDecoration);
				searcher.Search(this, "TextAlign", style.TextAlign);
				searcher.Search(this, "VerticalAlign", style.VerticalAlign);
				searcher.Search(this, "Color", style.Color);
				if (!isReportPage)
				{
					searcher.Search(this, "TextDirection", style.TextDirection);
					searcher.Search(this, "WritingMode", style.WritingMode);
				}

			}
			// Each border setting is searched under the same "BorderStyle" property name.
			if (!isLine)
			{
				foreach (DesignExpression border in style.BorderSettings)
				{
					searcher.Search(this, "BorderStyle", border);
				}
			}

			if (!isLine && !isChart && !isPlotArea && !isReportPage && !isImage)
			{
				searcher.Search(this, "PaddingLeft", style.PaddingLeft);
				searcher.Search(this, "PaddingRight", style.PaddingRight);
				searcher.Search(this, "PaddingTop", style.PaddingTop);
				searcher.Search(this, "PaddingBottom", style.PaddingBottom);
			}

			if (!isCustomReportItem && !isLine && !isChart && !isPlotArea)
			{
				searcher.Search(this, "LineHeight", style.LineHeight);
			}
			if (!isLine && !isChartTitleAxis && !isImage)
			{
				searcher.Search(this, "BackgroundColor", style.BackgroundColor);
				searcher.Search(this, "BackgroundGradientType", style.BackgroundGradientType);
				searcher.Search(this, "BackgroundGradientEndColor", style.BackgroundGradientEndColor);
				// Image settings are searched only when a background image exists.
				if (style.BackgroundImage != null)
				{
					searcher.Search(this, "ImageSourceType", style.BackgroundImage.ImageSourceType);
					searcher.Search(this, "ImagePath", style.BackgroundImage.ImagePath);
					searcher.Search(this, "MIMEType", style.BackgroundImage.MIMEType);
					searcher.Search(this, "BackgroundRepeat", style.BackgroundImage.BackgroundRepeat);
					searcher.Search(this, "DisplayWholeTiles", style.BackgroundImage.DisplayWholeTiles);
					searcher.Search(this, "ImageAlignment", style.BackgroundImage.ImageAlignment);
				}
			}
		}
		#endregion


		public DesignChart GetOwnerChart()
		{
			// This item is checked first, then each navigable visual ancestor. The result is null
			// outside any chart.
			for (VisualDesignItem thisVisual = this; thisVisual != null; thisVisual = thisVisual.VisualParent)
			{
				DesignChart chart = thisVisual as DesignChart;
				if (chart != null)
				{
					return chart;
				}
			}
			return null;
		}

		internal override bool TryGetInputLimits(string propertyName, out double minValue, out double maxValue, out double incrementValue)
		{
			// ZIndex input is limited to -9999 to 9999 in steps of 1. Other properties use the
			// base limits.
			if (propertyName == "ZIndex")
			{
				minValue = -9999;
				maxValue = 9999;
				incrementValue = 1;

				return true;
			}

			return base.TryGetInputLimits(propertyName, out minValue, out maxValue, out incrementValue);
		}

		public override void OnNonDesignPropertyChanged(PropertyChangedEventArgs e)
		{
			base.OnNonDesignPropertyChanged(e);

			// Move rights are cascaded to descendants because a child's ability to move can depend
			// on its parent. Resize rights are raised only on this item.
			if (this.AffectsManipulationProperties(e.PropertyName))
			{
				this.OnCascadeParentPropertyChanged("CanMoveX");
				this.OnCascadeParentPropertyChanged("CanMoveY");
				this.OnNonDesignPropertyChanged("CanResize");
				this.OnNonDesignPropertyChanged("CanResizeNorth");
				this.OnNonDesignPropertyChanged("CanResizeEast");
				this.OnNonDesignPropertyChanged("CanResizeSouth");
				this.OnNonDesignPropertyChanged("CanResizeWest");
			}

			if (e.PropertyName == "CanvasWidth" || e.PropertyName == "CanvasHeight")
			{
				RefreshVisualSizeProperties();
			}
		}

		public virtual bool AffectsManipulationProperties(string propertyName)
		{
			return false;
		}

		protected virtual void RefreshVisualSizeProperties()
		{}

		#region Size Conversion

		/// <summary>
		/// Convert this item and all child item's sizing properties based on the convert options provided.
		/// </summary>
		/// <param name="convertOptions">Configuration of the unit conversion</param>
		public void ConvertSizes(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
		{
			// Starts as the root item, so ConvertRootItems decides whether this item itself is
			// converted.
			ConvertSizes(true, convertOptions, context);
		}

		/// <summary>
		/// Convert this item and all child item's sizing properties based on the convert options provided.
		/// </summary>
		/// <param name="convertOptions">Configuration of the unit conversion</param>
		/// <param name="isRootItem">True when this is the item the conversion started from, in which case convertOptions decides whether it is converted itself; false to always convert this item</param>
		private void ConvertSizes(bool isRootItem, RSizeConvertOptions convertOptions, IDocumentChangeContext context)
		{
			if (!isRootItem || convertOptions.ConvertRootItems)
			{
				ConvertSizeProperties(convertOptions, context);
			}

			// Descendants are always converted themselves when ConvertDescendants is set, whatever
			// ConvertRootItems says.
			if (convertOptions.ConvertDescendants && this.VisualChildren != null)
			{
				foreach (VisualDesignItem child in this.VisualChildren)
				{
					child.ConvertSizes(false, convertOptions, context);
				}
			}
		}

		/// <summary>
		/// Layout items may have size properties, factor in behavior for converting these
		/// properties.  The default method for this does nothing, so for items without size 
		/// properties it can just be ignored as well.
		/// </summary>
		/// <param name="convertOptions">Configuration of the unit conversion</param>
		protected virtual void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
		{
			//base implementation does nothing, as it has no sizes to convert
		}

		/// <summary>
		/// Update history system is only concerned with changes to the document.  This method helps
		/// keep the logic readable and clean by hiding these details.  Override this if you have
		/// non-RSize properties that also have units that need to be updated.
		/// </summary>
		/// <param name="size">The size property being converted</param>
		/// <param name="convertOptions">Configuration of how to do the conversion</param>
		/// <param name="context">The document change context recording the change, if any</param>
		protected void ConvertSizeProperty(DesignRSize size, RSizeConvertOptions convertOptions, IDocumentChangeContext context)
		{
			// The size is registered with the change context before it is changed, so the change
			// is recorded.
			if (context != null)
			{
				context.AddChangeSource(size);
			}
			size.Convert(convertOptions);
		}

		/// <summary>
		/// Update history system is only concerned with changes to the document.
		/// Updates the provided size property, and if it got updated for some reason
		/// and was driven by an expression it ensures that the expression 
		/// is still a valid static expression after the update.
		/// </summary>
		/// <param name="size">The size property to update</param>
		/// <param name="expression">The expression to update</param>
		/// <param name="expressionPropertyName">The name of the expression property on the item</param>
		/// <param name="convertOptions">Configuration of how to do the unit conversion</param>
		/// <param name="context">The document change context recording the change, if any</param>
		protected void ConvertDynamicSizeProperties(DesignRSize size, DesignExpression expression, string expressionPropertyName, RSizeConvertOptions convertOptions, IDocumentChangeContext context)
		{
			if (context != null)
			{
				context.AddChangeSource(size);
			}

			// The expression is rewritten only when the conversion changed the size and the
			// expression is a valid constant. Expressions that are computed are left untouched.
			if (size.Convert(convertOptions) && expression.IsValidExpression && expression.IsConstantExpression())
			{
				if (context != null)
				{
					context.AddChangeSource(expression);
				}

				// The constant expression takes the converted size text, so the two stay in step.
				expression.Expression = size.Original;

				OnPropertyChanged(expressionPropertyName);
			}
		}
		#endregion


		public override List<BaseDesignItem> GetComparisonChildren()
		{
			var children = base.GetComparisonChildren();
			// Visual children are compared after the base children.
			children.AddRange(this.VisualChildren);
			return children;
		}
	}
}
