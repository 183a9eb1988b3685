using System;
using System.Drawing;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Base class for all items on the page.
	/// </summary>
	public abstract class PageItem: ICloneable, IComparable
	{
		// used to mark the bookmark as belonging to an engineering tag panel
		internal const string EtpTagMarker = "etp:";

		private Page parent;
		private float x;
		private float y;
		private float height;
		private float width;
		private string hyperlink;
		private string bookmarkLink;
		private string bookmark;
		private string tooltip;
		private int zIndex;
		private int itemNumber;
		private ReportItem sourceItem;
		private float scaleX;
		private float scaleY;
		private PageItem container;
		private bool isExcluded = false;
		private StyleInfo styleInfo;
		private int flowColumn = 0;
		// content rotation
		private double? contentAngle;
		private PointF contentOrigin;
		private SizeF contentExtent;
		private bool isRotationContentOnly;
		// column layout
		private int bodyColumn = 0;
		private bool allowselect = true;

		bool isPreviewRenderingDone;

		internal PageItem(ReportItem sourceItem)
		{
			this.sourceItem = sourceItem;
		}

		internal PageItem()
		{
		}


		#region Public Properties

		public Page Page
		{
			get { return this.parent; }
			set { this.parent = value; }
		}

		public bool AllowSelect
		{
			get { return allowselect; }
			set { allowselect = value; }
		}

		/// <summary>
		/// X coordinate of left in points on paper relative to paper origin.
		/// Given that page items have a notion of content rotation, this X
		/// is the upper left of the rotated rectangle, not the content rectangle.
		/// </summary>
		public float X
		{
			get { return x; }
			set { x = value; }
		}

		/// <summary>
		/// Y coordinate of top in points on paper relative to paper origin.
		/// Given that page items have a notion of content rotation, this Y is
		/// the upper left of the rotated rectangle, not the content rectangle.
		/// </summary>
		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		/// <summary>
		/// Order to render the item. Items with the same Z Index are redered in item number order.
		/// </summary>
		public int ZIndex
		{
			get { return this.zIndex; }
			set { this.zIndex = value; }
		}

		/// <summary>
		/// Arbitrary item number assigned during rendering.
		/// </summary>
		public int ItemNumber
		{
			get { return this.itemNumber; }
			set { this.itemNumber = value; }
		}

		/// <summary>
		/// Height in points on paper.  Given that page items have a notion of
		/// content rotation, this height is the height of the rotated
		/// rectangle, not the content rectangle.
		/// </summary>
		public float H
		{
			get { return height; }
			set
			{
				// Setting an equal value does nothing. Any real change goes through AdjustHeight,
				// so the content origin and extent follow the new size.
				if(height != value)
				{
					AdjustHeight(value - height);
				}
			}
		}

		/// <summary>
		/// Width in points on paper.  Given that page items have a notion of
		/// content rotation, this width is the width of the rotated
		/// rectangle, not the content rectangle.
		/// </summary>
		public float W
		{
			get { return width; }
			set
			{
				// Same as H: the content geometry is kept in step through AdjustWidth.
				if(width != value)
				{
					AdjustWidth(value - width);
				}
			}
		}

		public virtual float Top
		{
			get { return this.Y; }
		}

		public virtual float Left
		{
			get { return this.X; }
		}

		public virtual float Right
		{
			get { return this.X + this.W; }
		}

		public virtual float Bottom
		{
			get { return this.Y + this.H; }
		}

		public string Hyperlink
		{
			get { return this.hyperlink; }
			set { this.hyperlink = value; }
		}

		public string BookmarkLink
		{
			get { return this.bookmarkLink; }
			set { this.bookmarkLink = value; }
		}

		public string Bookmark
		{
			get { return this.bookmark; }
			set { this.bookmark = value; }
		}

		public string Tooltip
		{
			get { return this.tooltip; }
			set { this.tooltip = value; }
		}

		public StyleInfo SI
		{
			get { return this.styleInfo; }
			set { this.styleInfo = value; }
		}

		/// <summary>ReportItem from which this was generated.</summary>
		public ReportItem SourceItem
		{
			get { return this.sourceItem; }
			set { this.sourceItem = value; }
		}

		public float ScaleX
		{
			get { return scaleX; }
			set { scaleX = value; }
		}

		public float ScaleY
		{
			get { return scaleY; }
			set { scaleY = value; }
		}

		public PageItem Container
		{
			get { return this.container; }
			set { this.container = value; }
		}

		/// <summary>The item is the child of a PageStackPanel that is collapsed, so should not show in the PDF.</summary>
		public bool Excluded
		{
			get { return isExcluded; }
			set { isExcluded = value; }
		}

		/// <summary>For one-dimensional panels, the number of its physical item being used for layout. One-based.</summary>
		public int FlowColumn
		{
			get { return this.flowColumn; }
			set { this.flowColumn = value; }
		}

		/// <summary>
		/// The angle which the content rectangle is rotated from the vertical, in degrees.
		/// Rotation is only performed when it has <see cref="ScaleX"/> and <see cref="ScaleY"/> of 1.0.
		/// </summary>
		public double? ContentAngle
		{
			get { return contentAngle; }
		}

		/// <summary>
		/// A coordinate on <see cref="PageItem"/> that is the origin of the content to be rotated.
		/// If <see cref="IsOnlyContentRotated"/> is true, the content origin is on the same side
		/// of <see cref="X"/> as the panel's right hand side. So when No rotation is applied, <see cref="ContentOrigin"/>
		/// will be (0,0), however <see cref="X"/> will be greater than 0.
		/// </summary>
		public PointF ContentOrigin
		{
			get { return this.contentOrigin; }
		}

		public SizeF ContentExtent
		{
			get	{ return this.contentExtent; }
		}

		/// <summary>True if <see cref="ContentAngle"/> has been applied to the content of the panel
		/// only, and <see cref="ContentOrigin"/> and <see cref="ContentExtent"/> are different to
		/// this PageItem's size location.</summary>
		public bool IsOnlyContentRotated
		{
			get { return isRotationContentOnly; }
		}

		internal bool HasEtpBookmark
		{
			get { return IsBookmarkForEtp(bookmark); }
		}

		/// <summary>one-based column on Body to which the items are restricted. 0 for not used.</summary>
		public int BodyColumn
		{
			get { return this.bodyColumn; }
			set { this.bodyColumn = value; }
		}

		public bool IsPreviewRenderingDone
		{
			get { return isPreviewRenderingDone; }
			set { isPreviewRenderingDone = value; }
		}

		#endregion

		#region Virtual Properties

		/// <summary>
		/// Real height in PageLine in points on paper.  Subclasses that don't
		/// override will inherit this and it will have the same value as H.
		/// </summary>
		internal virtual float RealHeight
		{
			get { return height; }
		}

		/// <summary>
		/// Real width in PageLine in points on paper.  Subclasses that don't
		/// override will inherit this and it will have the same value as W.
		/// </summary>
		internal virtual float RealWidth
		{
			get { return width; }
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Walks up the ReportLink parent chain from SourceItem and compares by reference. It
		/// returns false when SourceItem is null.
		/// </summary>
		internal bool IsDescendentOf(ReportItem parent, Pages pages)
		{
			// don't cache this as it can change when reprocessing etx profiles with template caching enabled
			// also items are disposed of as pages are generated so it doesn't definitively return all lines
			ReportLink check = SourceItem;
			while(check != null)
			{
				ReportItem parentRI = check.Parent as ReportItem;
				if(parentRI != null && object.ReferenceEquals(parentRI, parent))
					return true;

				check = check.Parent;

				// jump from body up into subreport when appropriate
				Subreport parentSubreport;
				// A Body found in SubreportMap belongs to a subreport, so the walk continues from
				// that subreport rather than ending at the body.
				if(check is Body &&
					pages.SubreportMap.TryGetValue(check.ObjectNumber, out parentSubreport))
				{
					if(object.ReferenceEquals(parentSubreport, parent))
						return true;
					check = parentSubreport;
				}
			}
			return false;
		}

		internal virtual void Translate(float xDistance, float yDistance)
		{
			// Only the item position moves. The content origin is relative to the item, so it
			// needs no change.
			this.X = this.X + xDistance;
			this.Y = this.Y + yDistance;
		}

		internal void RotateContents(double angle)
		{
			double normalisedAngle = NormaliseAngle(angle);

			this.isRotationContentOnly = true;

			// NormaliseAngle keeps the angle in [0, 360), so this is always 0 to 3. Angles between
			// quarter turns truncate downwards: 135 is treated as 90 and 359 as 270. X, Y, W and H
			// are left as they are; only the content origin and extent describe the turned
			// content.
			switch((int)(normalisedAngle / 90.0))
			{
				case 0:
					this.contentAngle = null;
					this.contentOrigin = new PointF(0, 0);
					this.contentExtent = new SizeF(this.width, this.height);
					break;

				case 1:
					this.contentAngle = 90.0;
					// For W=100 and H=50 the origin is the top right corner (100,0) and the extent
					// is swapped to 50 by 100.
					this.contentOrigin = new PointF(this.width, 0);
					this.contentExtent = new SizeF(this.height, this.width);
					break;

				case 2:
					this.contentAngle = 180.0;
					this.contentOrigin = new PointF(this.width, this.height);
					this.contentExtent = new SizeF(this.width, this.height);
					break;

				case 3:
					this.contentAngle = 270.0;
					this.contentOrigin = new PointF(0, this.height);
					this.contentExtent = new SizeF(this.height, this.width);
					break;
			}
		}

		/// <summary>Applies <see cref="ContentAngle"/>, changing the item's <see cref="X"/>, <see cref="Y"/>,
		/// <see cref="W"/> and <see cref="H"/>, for that of the rotated rectange.</summary>
		/// <param name="angle">The angle in degrees.</param>
		internal void RotateItem(double angle)
		{
			double normalisedAngle = NormaliseAngle(angle);

			// The extent is taken before width and height are overwritten below, so it always
			// holds the unrotated size, including when the angle is 0.
			this.contentExtent = new SizeF(this.width, this.height);
			this.isRotationContentOnly = false;

			// no transform, no adjustment
			if(normalisedAngle == 0d)
			{
				this.contentOrigin = new PointF(0, 0);
				this.contentAngle = null;
				return;
			}
			this.contentAngle = normalisedAngle;
			// Rotates the four content corners about (0,0) and takes their bounding box. For
			// W=100, H=50 at 90 degrees the corners become (0,0), (0,100), (-50,100) and (-50,0).
			// That gives left=-50, top=0, right=0 and bottom=100, so the content origin becomes
			// (50,0), X moves by -50, W becomes 50 and H becomes 100. Math.Cos of a right angle is
			// not exactly zero, so the sizes can carry tiny floating residues.
			PointF[] contentCorners = new PointF[]{
				new PointF(0, 0),
				new PointF(this.contentExtent.Width, 0),
				new PointF(this.contentExtent.Width, this.contentExtent.Height),
				new PointF(0, this.contentExtent.Height)
			};
			double radians = this.contentAngle.Value / 180.0 * Math.PI;
			double cos = Math.Cos(radians);
			double sin = Math.Sin(radians);
			// rotating contentCorners around 0,0 will tell use how large the content's existing rect is
			double left = 0, right = 0, top = 0, bottom = 0;
			for(int index = 0; index < contentCorners.Length; ++index)
			{
				double x = contentCorners[index].X;
				double y = contentCorners[index].Y;
				double rotX = x * cos - y * sin;
				double rotY = x * sin + y * cos;
				if(index == 0)
				{
					left = right = rotX;
					top = bottom = rotY;
				}
				else
				{
					left = Math.Min(left, rotX);
					top = Math.Min(top, rotY);
					right = Math.Max(right, rotX);
					bottom = Math.Max(bottom, rotY);
				}
			}

			// has now moved by rectRotatedContent
			// rectContent size has not changed, but offset has, and zoom is calculated against this size
			// shift content relative to themselves so that they are the same in relation to the panel's
			// upper left coordinate
			this.contentOrigin = new PointF((float)-left, (float)-top);

			// shift item to compensate for content offset and keep it on the page
			this.x = (float)(this.x + left);
			// Left and top are zero or negative because corner (0,0) maps to itself, so the item
			// can only move up or left here.
			this.y = (float)(this.y + top);

			// rectangle in which item's content fits
			this.width = (float)(right - left);
			this.height = (float)(bottom - top);
		}

		internal void UpdateContentLocation(float contentOriginX, float contentOriginY, float contentWidth, float contentHeight)
		{
			// The struct fields are assigned directly. The same assignment through the
			// ContentOrigin or ContentExtent property would not compile, because those return
			// copies. ContentAngle and IsOnlyContentRotated are left unchanged.
			this.contentOrigin.X = contentOriginX;
			this.contentOrigin.Y = contentOriginY;
			this.contentExtent.Width = contentWidth;
			this.contentExtent.Height = contentHeight;
		}

		void AdjustWidth(float widthDelta)
		{
			if(this.contentAngle != null)
			{
				// Angles set by RotateItem need not be multiples of 90. They fall into the quarter
				// turn below them, so 45 is handled as case 0.
				switch((int)(this.contentAngle.Value / 90d))
				{
					case 0:
					default:
						// the 90 degree right angle is the origin
						this.contentExtent.Width += widthDelta;
						break;
					case 1:
						// the 90 degree right angle is on the left
						this.contentOrigin.X += widthDelta;
						this.contentExtent.Height += widthDelta;
						break;
					case 2:
						// the 90 degree right angle is below the origin
						this.contentOrigin.X += widthDelta;
						this.contentExtent.Width += widthDelta;
						break;
					case 3:
						// the 90 degree right angle is on the right
						this.contentExtent.Height += widthDelta;
						break;
				}
			}
			else
			{
				// This sets the extent to the new width rather than adding to the current extent.
				this.contentExtent.Width = this.width + widthDelta;
			}
			// The width field is updated last because the unrotated branch reads the old
			// width to compute the new extent.
			this.width += widthDelta;
		}

		void AdjustHeight(float heightDelta)
		{
			if(this.contentAngle != null)
			{
				switch((int)(this.contentAngle.Value / 90d))
				{
					case 0:
					default:
						// the 90 degree right angle is the origin
						this.contentExtent.Height += heightDelta;
						break;
					case 1:
						// the 90 degree right angle is on the left
						this.contentExtent.Width += heightDelta;
						break;
					case 2:
						// the 90 degree right angle is below the origin
						this.contentOrigin.Y += heightDelta;
						this.contentExtent.Height += heightDelta;
						break;
					case 3:
						// the 90 degree right angle is on the right
						this.contentOrigin.Y += heightDelta;
						this.contentExtent.Width += heightDelta;
						break;
				}
			}
			else
			{
				this.contentExtent.Height += heightDelta;
			}
			// The height field is updated last so that every branch above sees the delta against
			// the old height.
			this.height += heightDelta;
		}

		#endregion

		internal static bool IsBookmarkForEtp(string bookmark)
		{
			// Leading spaces and case are ignored, so " ETP:x" matches. Null, empty and
			// whitespace-only bookmarks never match.
			return !string.IsNullOrWhiteSpace(bookmark) && bookmark.Trim().ToLowerInvariant().StartsWith(EtpTagMarker);
		}

		internal static bool IsDynamicPanelItem(PageItem pageItem)
		{
			return pageItem is PageSubreport ||
				pageItem is PageStackPanel ||
				pageItem is PageScalingPanel ||
				pageItem is PageMultiColumnPanel;
		}

		/// <summary>Makes <paramref name="angle"/> positive and within 360 degrees.</summary>
		static double NormaliseAngle(double angle)
		{
			// The C# % operator keeps the sign of the dividend (-30 % 360 is -30), so negatives
			// are lifted first. For example, -450 becomes -90 and then 270.
			while(angle < 0)
				angle += 360d;
			// The result is in [0, 360), so 720 gives 0.
			return angle % 360d;
		}

		/// <summary>
		/// Writes an XML representation of the page item to a specified string builder.
		/// </summary>
		/// <param name="resultWriter">The name of the object used to write the results XML documnet.</param>
		/// <param name="isRootItem">If true then the source expression and path for the item is included in the output.</param>
		/// <remarks>
		/// <para> The derived classes are all expected to provide overrides of this method to output
		/// their own class specific attributes. If these overrides include a call to this method
		/// it must only do this <b>after</b> closing the begin XML tag for the derived class
		/// object.</para>
		/// </remarks>
		public virtual void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
			using(resultWriter.CreateContainerElement("Item"))
			{
				// the transform data is the same for all item types
				WriteTestDataPositionAttributes(resultWriter);
				WriteTestDataSizeAttributes(resultWriter);
			}
		}

		#region Test Data Support

		/// <summary>
		/// Writes an XML representation of the common attributes to the specified string builder.
		/// </summary>
		/// <param name="resultWriter">The object used to write the results XML documnet.</param>
		/// <remarks>
		/// <para>All of the derived classes will call this method in their overridden WriteTestData method before
		/// writing any of their own class specific attributes. This is mainly so that the tests
		/// generate consistent output results.</para>
		/// <para>Any class specific attribute values are to output after closing the start tag.</para>
		/// </remarks>
		protected void WriteTestDataCommonAttributes(ITestOutputSummaryWriter resultWriter)
		{
			WriteTestDataPositionAttributes(resultWriter);
			WriteTestDataSizeAttributes(resultWriter);
			// the ZIndex attribute has a default value of zero and is optional
			WriteTestDataZIndexAttribute(resultWriter);
			// scale is added for future support of zoom and scale by user interface
			WriteTestDataScaleAttribute(resultWriter);
			WriteTestDataBookmarkAttribute(resultWriter);
			WriteTestDataColumnAttributes(resultWriter);
		}

		/// <summary>
		/// Writes an XML representation of the location attributes to the specified string builder.
		/// </summary>
		protected void WriteTestDataPositionAttributes(ITestOutputSummaryWriter resultWriter)
		{
			resultWriter.WriteAttributeOrElement("X", resultWriter.PointsToString(X));
			resultWriter.WriteAttributeOrElement("Y", resultWriter.PointsToString(Y));
		}

		/// <summary>
		/// Writes an XML representation of the size attributes to the specified string builder.
		/// </summary>
		protected void WriteTestDataSizeAttributes(ITestOutputSummaryWriter resultWriter)
		{
			// RealWidth and RealHeight are used so that PageLine reports its absolute extents
			// rather than its end coordinates.
			resultWriter.WriteAttributeOrElement("W", resultWriter.PointsToString(RealWidth));
			resultWriter.WriteAttributeOrElement("H", resultWriter.PointsToString(RealHeight));
		}

		/// <summary>
		/// Writes an XML representation of the ZIndex attribute to the specified string builder.
		/// </summary>
		protected void WriteTestDataZIndexAttribute(ITestOutputSummaryWriter resultWriter)
		{
			// the ZIndex attribute has a default value of zero and is optional
			if(ZIndex != 0)
			{
				resultWriter.WriteAttributeOrElement("ZIndex", ZIndex.ToString());
			}
		}

		/// <summary>
		/// Writes <see cref="BodyColumn"/> and <see cref="FlowColumn"/>, when greater than 0.
		/// </summary>
		protected void WriteTestDataColumnAttributes(ITestOutputSummaryWriter resultWriter)
		{
			if(BodyColumn > 0)
				resultWriter.WriteAttributeOrElement("BodyColumn", BodyColumn.ToString());
			if(FlowColumn > 0)
				resultWriter.WriteAttributeOrElement("FlowColumn", FlowColumn.ToString());
		}

		/// <summary>
		/// Writes an XML representation of the Scale attributes to the specified string builder.
		/// </summary>
		protected void WriteTestDataScaleAttribute(ITestOutputSummaryWriter resultWriter)
		{
			// scale is added for future support of zoom and scale by user interface
			if((ScaleX != 0 && ScaleX != 1) || (ScaleY != 0 && ScaleY != 1))
			{
				// Scales of 0 and 1 both count as unscaled, so the attribute is written only when
				// a scale differs from both.
				resultWriter.WriteAttributeOrElement("Scale", ScaleX.ToString("0.#####"));
			}
		}

		/// <summary>
		/// Writes an XML representation of the Bookmark attribute to the specified string builder.
		/// </summary>
		protected void WriteTestDataBookmarkAttribute(ITestOutputSummaryWriter resultWriter)
		{
			resultWriter.WriteNonEmptyAttributeOrElement("Bookmark", this.Bookmark);
		}

		/// <summary>Writes the reports source path, and matching source expression under certain circumstances.</summary>
		/// <param name="resultWriter">The object used to write the results.</param>
		/// <param name="isRootItem">If true then the producing report item and its path is included.</param>
		/// <param name="sourceExpression">The expression that produced the value the layout item displays.</param>
		/// <param name="includeEmpty">Whether to include an empty SourceExpression</param>
		protected void WriteTestDataSource(ITestOutputSummaryWriter resultWriter, bool isRootItem, string sourceExpression, bool includeEmpty)
		{
			// include the source information if enabled and this is the root item
			if(resultWriter.Options.IncludeSource && isRootItem)
			{
				// many layout items don't have a report item source, eg page outline
				if(this.SourceItem == null)
				{
					// Items with no source report item are reported under this fixed path.
					resultWriter.WriteStringElement("SourcePath", "Page background");
				}
				else
				{
					// The "->" separators in the source path are written as "/".
					resultWriter.WriteStringElement("SourcePath", this.SourceItem.SourcePath().Replace("->", "/"));

					// and where possible the source expression
					if(string.IsNullOrEmpty(sourceExpression))
					{
						if(includeEmpty)
						{
							resultWriter.WriteStringElement("SourceExpression", string.Empty);
						}
					}
					else
					{
						resultWriter.WriteStringElement("SourceExpression", sourceExpression);
					}
				}
			}
		}

		/// <summary>
		/// Writes an XML representation of the points to the specified string builder.
		/// </summary>
		protected static void WriteTestDataPoints(ITestOutputSummaryWriter resultWriter, PointF[] points)
		{
			// The count is always written, and is "0" when there are no points, so the output has
			// a consistent shape.
			resultWriter.WriteAttributeOrElement("Points", points != null ? points.Length.ToString() : "0");

			if(points != null)
			{
				foreach(PointF point in points)
				{
					using(resultWriter.CreateContainerElement("Point"))
					{
						resultWriter.WriteAttributeOrElement("X", resultWriter.PointsToString(point.X));
						resultWriter.WriteAttributeOrElement("Y", resultWriter.PointsToString(point.Y));
					}
				}
			}
		}

		/// <summary>
		/// Writes an XML representation of the border attributes to the specified string builder.
		/// </summary>
		protected void WriteTestDataBorderAttributes(ITestOutputSummaryWriter resultWriter)
		{
			// Only the top border settings are written. They are skipped entirely when its style
			// is None.
			if(SI.BStyleTop != BorderStyleEnum.None)
			{
				resultWriter.WriteAttributeOrElement("BorderWidth", resultWriter.PointsToString(SI.BWidthTop));
				resultWriter.WriteAttributeOrElement("BorderStyle", SI.BStyleTop.ToString());
				resultWriter.WriteAttributeOrElement("BorderColour", Style.ColorToString(SI.BColorTop));
			}
		}

		#endregion

		#region Member Functions

		public object Clone()
		{
			// This is a shallow copy. Reference fields such as Page, SourceItem, SI and Container
			// are shared with the original.
			return (PageItem)this.MemberwiseClone();
		}

		public int CompareTo(object obj)
		{
			PageItem other = obj as PageItem;
			// Sorts by ZIndex, then by ItemNumber for ties, so items on the same layer always
			// render in the same order.
			int result = zIndex - other.zIndex;
			if(result == 0)
			{
				// ensure reproducible order
				result = itemNumber - other.itemNumber;
			}
			return result;
		}

		#endregion
	}

	#region Graphical Shape Items

	public class PageEllipse: PageItem, ICloneable
	{
		public PageEllipse()
		{
		}

		public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
			// the test data attributes

			using(resultWriter.CreateContainerElement("EllipseItem"))
			{
				// physical attributes
				WriteTestDataCommonAttributes(resultWriter);
				WriteTestDataBorderAttributes(resultWriter);
				resultWriter.WriteAttributeOrElement("Fill", Style.ColorToString(SI.BackgroundColor));

				// source
				WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
			}
		}

		public new object Clone()
		{
			// This is a shallow copy. The clone shares SI, SourceItem and Page with the original.
			return base.MemberwiseClone();
		}
	}

	public class PageLine: PageItem, ICloneable
	{
		// PageLine is the only PageItem currently using W and H as secondary coordinates
		// when they aren't it might be better doing a class hierarchy like
		// PageItem, PageArea, PageLine and making X2 and Y2 a local
		// properties via casting.

		internal PageLine(ReportItem sourceItem): base(sourceItem)
		{
		}

		public float X2
		{
			// A line stores its end point in W and H. Setting X2 or Y2 therefore goes through the
			// W and H setters and also adjusts the content extent.
			get { return W; }
			set { W = value; }
		}

		public float Y2
		{
			get { return H; }
			set { H = value; }
		}

		public override float Top
		{
			// The end point may lie above or left of the start, so the bounds use the minimum and
			// maximum of the two points.
			get { return Math.Min(Y, Y2); }
		}

		public override float Left
		{
			get { return Math.Min(X, X2); }
		}

		public override float Right
		{
			get { return Math.Max(X, X2); }
		}

		public override float Bottom
		{
			get { return Math.Max(Y, Y2); }
		}

		internal override float RealHeight
		{
			// This is the absolute span between the ends. For Y=10 and Y2=4 it gives 6.
			get { return Math.Abs(Y2 - Y); }
		}

		internal override float RealWidth
		{
			get { return Math.Abs(X2 - X); }
		}

		internal override void Translate(float xDistance, float yDistance)
		{
			// W and H hold the end point here, so they must move by the same distance as X and Y.
			base.Translate(xDistance, yDistance);

			// W,H abused as X2,Y2
			W = W + xDistance;
			H = H + yDistance;
		}

		#region ITestResultItem Interface Members

		public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
			// the test data attributes

			using(resultWriter.CreateContainerElement("LineItem"))
			{
				// The end points are written instead of the common position and size attributes,
				// which would report |X2-X| and |Y2-Y| as W and H.
				resultWriter.WriteAttributeOrElement("X1", resultWriter.PointsToString(X));
				resultWriter.WriteAttributeOrElement("Y1", resultWriter.PointsToString(Y));

				// As the W and H properties have the RealWidth and RealHeight functions these need to use the X2 and Y2 versions
				resultWriter.WriteAttributeOrElement("X2", resultWriter.PointsToString(X2));
				resultWriter.WriteAttributeOrElement("Y2", resultWriter.PointsToString(Y2));

				WriteTestDataZIndexAttribute(resultWriter);
				WriteTestDataScaleAttribute(resultWriter);
				WriteTestDataBookmarkAttribute(resultWriter);
				WriteTestDataColumnAttributes(resultWriter);

				resultWriter.WriteAttributeOrElement("Width", resultWriter.PointsToString(SI.BWidthTop));
				resultWriter.WriteAttributeOrElement("Style", SI.BStyleTop.ToString());
				resultWriter.WriteAttributeOrElement("Colour", Style.ColorToString(SI.BColorTop));
			}
		}

		#endregion

		public new object Clone()
		{
			return base.MemberwiseClone();
		}
	}

	public class PageCurve: PageItem, ICloneable
	{
		PointF[] points;
		int offset;
		float tension;

		public PageCurve()
		{
		}

		public PointF[] Points
		{
			get { return this.points; }
			set { this.points = value; }
		}

		public int Offset
		{
			get { return this.offset; }
			set { this.offset = value; }
		}

		public float Tension
		{
			get { return this.tension; }
			set { this.tension = value; }
		}

		internal override void Translate(float xDistance, float yDistance)
		{
			base.Translate(xDistance, yDistance);
			if(points != null)
			{
				// PointF is a value type, so each element is changed through the array index. A
				// foreach copy would not change the array. The array is shared with any
				// MemberwiseClone copy, so its points move too.
				for(int index = 0; index < points.Length; ++index)
				{
					points[index].X += xDistance;
					points[index].Y += yDistance;
				}
			}
		}

		#region ITestResultItem Interface Members

		public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
			// the test data attributes

			using(resultWriter.CreateContainerElement("CurveItem"))
			{
				WriteTestDataCommonAttributes(resultWriter);

				resultWriter.WriteAttributeOrElement("Offset", Offset.ToString("0.#####"));
				resultWriter.WriteAttributeOrElement("Tension", Tension.ToString("0.#####"));

				resultWriter.WriteAttributeOrElement("Width", resultWriter.PointsToString(SI.BWidthTop));
				resultWriter.WriteAttributeOrElement("Style", SI.BStyleTop.ToString());
				resultWriter.WriteAttributeOrElement("Colour", Style.ColorToString(SI.BColorTop));
				// Background is written only when it differs from the top border colour.
				if(SI.BColorTop != SI.BackgroundColor)
				{
					resultWriter.WriteAttributeOrElement("Background", Style.ColorToString(SI.BackgroundColor));
				}

				WriteTestDataPoints(resultWriter, Points);

				// source
				WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
			}
		}

		#endregion

		public new object Clone()
		{
			return base.MemberwiseClone();
		}
	}

	public class PagePolygon: PageItem, ICloneable
	{
		PointF[] points;

		public PagePolygon()
		{
		}

		public PointF[] Points
		{
			get { return this.points; }
			set { this.points = value; }
		}

		#region ITestResultItem Interface Members

		public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
		{
			// the test data attributes

			using(resultWriter.CreateContainerElement("PolygonItem"))
			{
				// common attributes
				WriteTestDataCommonAttributes(resultWriter);
				WriteTestDataBorderAttributes(resultWriter);
				resultWriter.WriteAttributeOrElement("Fill", Style.ColorToString(SI.BackgroundColor));

				WriteTestDataPoints(resultWriter, Points);

				// source
				WriteTestDataSource(resultWriter, isRootItem, string.Empty, false);
			}
		}

		#endregion

		internal override void Translate(float xDistance, float yDistance)
		{
			base.Translate(xDistance, yDistance);
			if(points != null)
			{
				for(int index = 0; index < points.Length; ++index)
				{
					points[index].X += xDistance;
					points[index].Y += yDistance;
				}
			}
		}
	}

	#endregion
}
