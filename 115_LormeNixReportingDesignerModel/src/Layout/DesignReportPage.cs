/*
 * Wraps an RDL ReportPage as a designer item, so the property grid, the design surface, search and
 * saving all work on one page of a report. The constructor first creates any RDL part the page
 * lacks: size, margins, dynamic margin expressions, header, body, footer, style, watermark and
 * visibility. It then wraps each part, so every wrapper field is non-null, and finally subscribes
 * to the size wrappers' changes. Size and margin changes are passed on to the header, body and
 * footer as canvas property notifications. A dynamic margin holding a valid constant is copied
 * into its fixed margin. ToXml, PerformSearch and the property-list overrides all read the same
 * wrapper fields and hide the header, footer and Hidden parts differently for report blocks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using System.Xml.XPath;
using LormeNix.Reporting.ReportEngine.Core;
using Style = LormeNix.Reporting.ReportEngine.Core.Style;
using LormeNix.Reporting.DesignerModel.Facade;
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using System.Globalization;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.DesignerModel.Layout
{
   /// <summary>
   /// Design-time model of one report page; it both wraps and edits the RDL ReportPage passed to
   /// its constructor, so changes made here land in that object.
   /// </summary>
   [Serializable]
   public class DesignReportPage
      : VisualDesignItem
   {
      /// <summary>
      /// Holds the sections drawn on the canvas, in order: header, body, footer. For a report block
      /// it holds only the body.
      /// </summary>
      private List<VisualDesignItem> _visualChildren;
      /// <summary>
      /// The RDL page behind this item; the constructor writes any missing parts into it, and the
      /// Name setter writes into it as well.
      /// </summary>
      private ReportPage _rdlReportPage;
      private DesignPageHeader _designPageHeader;
      private DesignBody _designPageBody;
      private DesignPageFooter _designPageFooter;

      /// <summary>
      /// Fixed page and margin sizes; each wraps the matching RSize object on _rdlReportPage, and
      /// the constructor subscribes to their changes.
      /// </summary>
      private DesignRSize _pageHeight;
      private DesignRSize _pageWidth;
      private DesignRSize _bottomMargin;
      private DesignRSize _leftMargin;
      private DesignRSize _rightMargin;
      private DesignRSize _topMargin;
      /// <summary>
      /// Looked up from the page's width and height once, in the constructor; after that only the
      /// PageSize setter changes it, and it never alters the width or height.
      /// </summary>
      private ReportingRequiredPageSize _pageSize;
      private DesignStyle _style;
      private DesignExpression _watermark;
      /// <summary>
      /// Expression forms of the four margins; when one holds a valid constant,
      /// OnChildPropertyChanged copies it into the matching fixed margin.
      /// </summary>
      private DesignExpression _dynamicBottomMargin;
      private DesignExpression _dynamicLeftMargin;
      private DesignExpression _dynamicRightMargin;
      private DesignExpression _dynamicTopMargin;
      private DesignVisibility _visibility;

      /// <summary>
      /// The parent must be a DesignReport, because IsReportBlock is read from it. Each RDL part
      /// that is null is created and stored on rdlReportPage before it is wrapped, so every wrapper
      /// field ends up non-null and ToXml always has something to write.
      /// </summary>
      internal DesignReportPage(
         BaseDesignItem parent,
         ReportPage rdlReportPage)
         : base(parent, rdlReportPage)
      {
         _rdlReportPage = rdlReportPage;

         if (_rdlReportPage.PageHeight == null)
         {
            _rdlReportPage.PageHeight = CreateRDLRSize(RelativeTo.Height);
         }
         _pageHeight = new DesignRSize(this, _rdlReportPage.PageHeight);

         if (_rdlReportPage.PageWidth == null)
         {
            _rdlReportPage.PageWidth = CreateRDLRSize(RelativeTo.Width);
         }
         _pageWidth = new DesignRSize(this, _rdlReportPage.PageWidth);

         // Must run after _pageWidth and _pageHeight exist, because the lookup uses their layout
         // values.
         _pageSize = ManagerBCMapper.Instance.GetManagerBC<ReportingRequiredPageSizeManagerBC, ReportingRequiredPageSize>().GetReportingPageSize(_pageWidth.LayoutValue, _pageHeight.LayoutValue);

         if (_rdlReportPage.BottomMargin == null)
         {
            _rdlReportPage.BottomMargin = CreateRDLRSize(RelativeTo.Height);
         }
         _bottomMargin = new DesignRSize(this, _rdlReportPage.BottomMargin);

         if (_rdlReportPage.LeftMargin == null)
         {
            _rdlReportPage.LeftMargin = CreateRDLRSize(RelativeTo.Width);
         }
         _leftMargin = new DesignRSize(this, _rdlReportPage.LeftMargin);

         if (_rdlReportPage.RightMargin == null)
         {
            _rdlReportPage.RightMargin = CreateRDLRSize(RelativeTo.Width);
         }
         _rightMargin = new DesignRSize(this, _rdlReportPage.RightMargin);

         if (_rdlReportPage.TopMargin == null)
         {
            _rdlReportPage.TopMargin = CreateRDLRSize(RelativeTo.Height);
         }
         _topMargin = new DesignRSize(this, _rdlReportPage.TopMargin);

         // A newly created dynamic margin starts with the fixed margin's Original text as its
         // source, so both begin in agreement. This is why each fixed margin is built before its
         // dynamic counterpart.
         if (_rdlReportPage.DynamicBottomMargin == null)
         {
            _rdlReportPage.DynamicBottomMargin = CreateRDLExpression(ExpressionType.ReportUnit);
            _rdlReportPage.DynamicBottomMargin.Source = _bottomMargin.Original;
         }
         _dynamicBottomMargin = new DesignExpression(this, _rdlReportPage.DynamicBottomMargin);

         if (_rdlReportPage.DynamicLeftMargin == null)
         {
            _rdlReportPage.DynamicLeftMargin = CreateRDLExpression(ExpressionType.ReportUnit);
            _rdlReportPage.DynamicLeftMargin.Source = _leftMargin.Original;
         }
         _dynamicLeftMargin = new DesignExpression(this, _rdlReportPage.DynamicLeftMargin);

         if (_rdlReportPage.DynamicRightMargin == null)
         {
            _rdlReportPage.DynamicRightMargin = CreateRDLExpression(ExpressionType.ReportUnit);
            _rdlReportPage.DynamicRightMargin.Source = _rightMargin.Original;
         }
         _dynamicRightMargin = new DesignExpression(this, _rdlReportPage.DynamicRightMargin);
         
         if(_rdlReportPage.DynamicTopMargin == null)
         {
            _rdlReportPage.DynamicTopMargin = CreateRDLExpression(ExpressionType.ReportUnit);
            _rdlReportPage.DynamicTopMargin.Source = _topMargin.Original;
         }
         _dynamicTopMargin = new DesignExpression(this, _rdlReportPage.DynamicTopMargin);

         _visualChildren = new List<VisualDesignItem>();

         if (_rdlReportPage.PageHeader == null)
         {
            _rdlReportPage.PageHeader = CreateRDLPageHeader();
         }
         _designPageHeader = new DesignPageHeader(this, _rdlReportPage.PageHeader);

         if (_rdlReportPage.Style == null)
         {
            _rdlReportPage.Style = CreateRDLStyle();
         }
         _style = new DesignStyle(this, _rdlReportPage.Style);
         // Clears the style's hint text for the page style.
         _style.HintText = String.Empty;

         if (_rdlReportPage.Watermark == null)
         {
            _rdlReportPage.Watermark = CreateRDLExpression(ExpressionType.String);
         }
         _watermark = new DesignExpression(this, _rdlReportPage.Watermark);

         if (_rdlReportPage.Visibility == null)
         {
            _rdlReportPage.Visibility = CreateRDLVisibility();
         }
         _visibility = new DesignVisibility(this, _rdlReportPage.Visibility);
                  
         DesignReport report = parent as DesignReport;
         // For a report block the header is still created and wrapped, so PageHeader and ToXml
         // still work, but it is kept off the canvas.
         if (!(parent as DesignReport).IsReportBlock)
         {
            _visualChildren.Add(_designPageHeader);
         }

         if (_rdlReportPage.Body == null)
         {
            _rdlReportPage.Body = CreateRDLBody();
         }
         _designPageBody = new DesignBody(this, _rdlReportPage.Body);

         // The body is the only section added to the canvas for every kind of report.
         _visualChildren.Add(_designPageBody);

         if (_rdlReportPage.PageFooter == null)
         {
            _rdlReportPage.PageFooter = CreateRDLPageFooter();
         }
         _designPageFooter = new DesignPageFooter(this, _rdlReportPage.PageFooter);
         // The footer, like the header, always exists but is only drawn for reports that are not
         // blocks.
         if (!report.IsReportBlock)
         {
            _visualChildren.Add(_designPageFooter);
         }
         // Subscribed last, after all three sections exist, because the handlers send
         // notifications to _designPageHeader, _designPageBody and _designPageFooter.
         _leftMargin.PropertyChanged += new PropertyChangedEventHandler(OnLeftMarginPropertyChanged);
         _topMargin.PropertyChanged += new PropertyChangedEventHandler(OnTopMarginPropertyChanged);
         _rightMargin.PropertyChanged += new PropertyChangedEventHandler(OnRightMarginPropertyChanged);
         _bottomMargin.PropertyChanged += new PropertyChangedEventHandler(OnBottomMarginPropertyChanged);
         _pageHeight.PropertyChanged += new PropertyChangedEventHandler(OnPageHeightPropertyChanged);
         _pageWidth.PropertyChanged += new PropertyChangedEventHandler(OnPageWidthPropertyChanged);
      }

      [Category("DesignerModel_CategoryName_Report")]
      [Description("DesignerModel_DesignReportPage_Description_Name")]
      [Priority(0)]
      [CategoryPriority(0)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public string Name
      {
         get
         {
            return _rdlReportPage.Name;
         }

         // Setting the current value does nothing. A null or empty name throws. A name already
         // used by another page of the same report throws; the == comparison is case-sensitive, so
         // with pages "A" and "B", renaming "B" to "A" throws but renaming it to "a" does not.
         set
         {
            if (_rdlReportPage.Name != value)
            {
               if (String.IsNullOrEmpty(value))
               {
                  throw new Exception(ReportingResourceHelper.GetResourceString("System_FieldRequiredWithoutParameter"));
               }
               
               DesignReport report = GetDesignReport();
               if (report != null)
               {
                  foreach (DesignReportPage page in report.DesignReportPages)
                  {
                     if (page != this &&
                         page.Name == value)
                     {
                        throw new Exception(ReportingResourceHelper.GetResourceString("System_FieldUniqueWithoutParameter"));
                     }
                  }
               }

               _rdlReportPage.Name = value;
               
               // DesignName returns Name, so both notifications are needed for anything bound to
               // either one.
               OnPropertyChanged("Name");
               OnPropertyChanged("DesignName");
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public ReportPage RdlReportPage
      {
         get { return _rdlReportPage; }
      }

      [Category("DesignerModel_CategoryName_Report")]
      [Description("DesignerModel_DesignReport_Description_PageHeader")]
      [Expandable(ExpansionMode.NotVisible)]
      public DesignPageHeader PageHeader
      {
         get { return _designPageHeader; }
      }

      [Category("DesignerModel_CategoryName_Report")]
      [Description("DesignerModel_DesignReport_Description_Body")]
      [Expandable(ExpansionMode.NotVisible)]
      public DesignBody Body
      {         
         get { return _designPageBody; }
      }

      [Category("DesignerModel_CategoryName_Report")]
      [Description("DesignerModel_DesignReport_Description_PageFooter")]
      [Expandable(ExpansionMode.NotVisible)]
      public DesignPageFooter PageFooter
      {         
         get { return _designPageFooter; }
      }

      [CategoryPriority(10)]
      [Category("DesignerModel_CategoryName_PageLayout")]
      [Description("DesignerModel_DesignReport_Description_PageHeight")]
      [Priority(30)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize PageHeight
      {
         get { return _pageHeight; }
      }

      [Category("DesignerModel_CategoryName_PageLayout")]
      [Description("DesignerModel_DesignReport_Description_PageWidth")]
      [Priority(20)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize PageWidth
      {
         get { return _pageWidth; }
      }

      [Category("DesignerModel_CategoryName_PageLayout")]
      [Description("DesignerModel_DesignReport_Description_PageSize")]
      [Expandable(ExpansionMode.VisibleOnly)]                           
      [Priority(15)]
      [Hint("DesignerModel_Hint_ReportingRequiredPageSize")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public ReportingRequiredPageSize PageSize
      {
         get
         { 
            return _pageSize; 
         }
         // Only stores the value and notifies; PageWidth and PageHeight keep their current values.
         set
         {
            if (_pageSize != value)
            {
               _pageSize = value;
               OnPropertyChanged("PageSize");
            }
         }
      }

      [Description("DesignerModel_DesignReportPage_Description_DynamicLeftPageMargin")]
      [Category("DesignerModel_CategoryName_PageLayout")]
      [Expandable(ExpansionMode.VisibleOnly)]      
      [Priority(40)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression DynamicLeftPageMargin
      {
         get { return _dynamicLeftMargin; }
      }

      [Description("DesignerModel_DesignReportPage_Description_DynamicRightPageMargin")]
      [Category("DesignerModel_CategoryName_PageLayout")]
      [Expandable(ExpansionMode.VisibleOnly)]      
      [Priority(60)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression DynamicRightPageMargin
      {
         get { return _dynamicRightMargin; }
      }

      [Description("DesignerModel_DesignReportPage_Description_DynamicTopPageMargin")]
      [Category("DesignerModel_CategoryName_PageLayout")]
      [Expandable(ExpansionMode.VisibleOnly)]      
      [Priority(50)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression DynamicTopPageMargin
      {
         get { return _dynamicTopMargin; }
      }

      [Description("DesignerModel_DesignReportPage_Description_DynamicBottomPageMargin")]
      [Category("DesignerModel_CategoryName_PageLayout")]
      [Expandable(ExpansionMode.VisibleOnly)]      
      [Priority(70)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression DynamicBottomPageMargin
      {
         get { return _dynamicBottomMargin; }
      }

      [Description("DesignerModel_DesignReport_Description_LeftPageMargin")]
      [Category("DesignerModel_CategoryName_DesignSurface")]
      [CategoryPriority(12)]
      [Expandable(ExpansionMode.VisibleOnly)]
      [Priority(10)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize LeftPageMargin
      {
         get { return _leftMargin; }
      }

      [Description("DesignerModel_DesignReport_Description_RightPageMargin")]
      [Category("DesignerModel_CategoryName_DesignSurface")]      
      [Priority(30)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize RightPageMargin
      {
         get { return _rightMargin; }
      }

      [Description("DesignerModel_DesignReport_Description_TopPageMargin")]
      [Category("DesignerModel_CategoryName_DesignSurface")]      
      [Priority(20)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize TopPageMargin
      {
         get { return _topMargin; }
      }

      [Description("DesignerModel_DesignReport_Description_BottomPageMargin")]
      [Category("DesignerModel_CategoryName_DesignSurface")]      
      [Priority(40)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize BottomPageMargin
      {
         get { return _bottomMargin; }
      }

      [Category("DesignerModel_CategoryName_Layout")]
      [CategoryPriority(15)]
      [Description("DesignerModel_DesignReport_Description_Watermark")]
      [Priority(10)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignExpression Watermark
      {
         get
         {
            return _watermark;
         }
      }

      [Expandable(ExpansionMode.ExpandedOnly)]
      [LivePreview(LivePreviewPropertyMode.ExpandedOnly)]
      public DesignVisibility Visibility
      {
         get
         { 
            return _visibility; 
         }
      }

      [Expandable(ExpansionMode.ExpandedOnly)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignStyle Style
      {
         get
         { 
            return _style; 
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override StyleInfo ResolvedStyle
      {
         get { return GetResolvedDesignTimeStyleInfo(); }
      }

      /// <summary>
      /// The page is the canvas root, so its left and top are always 0 and any assignment is
      /// ignored.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasLeft
      {
         get
         {
            return 0.0;
         }
         set
         {
            return;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasTop
      {
         get
         {
            return 0.0;
         }
         set
         {
            return;
         }
      }

      /// <summary>
      /// This is the full page width, with no margins subtracted. The setter ignores the value; the
      /// width changes only through PageWidth.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasWidth
      {
         get
         {
            return _pageWidth.LayoutValue;
         }
         set
         { 
            return; 
         }
      }

      /// <summary>
      /// The sum of the three section heights. It includes the header and footer even for report
      /// blocks, where they are not in VisualChildren. Example: 20 + 300 + 15 gives 335.
      /// </summary>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasHeight
      {
         get
         {
            return 
               _designPageHeader.CanvasHeight + 
               _designPageBody.CanvasHeight + 
               _designPageFooter.CanvasHeight;
         }
         set
         { 
            return; 
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override List<VisualDesignItem> VisualChildren
      {           
         get
         {
            return _visualChildren;
         }
      }

      /// <summary>
      /// True once the constructor has wrapped the body, which it does for every page.
      /// </summary>
      internal override bool IsPopulated
      {
         get
         {
            return _designPageBody != null;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override String DesignName
      {
         get
         {
            return Name;
         }
      }

      /// <summary>
      /// Returns null when there is no parent. Otherwise it builds a minimal RDL page with only the
      /// name and a body of height 0pt. The constructor then adds the default sizes, margins,
      /// header, footer and other parts.
      /// </summary>
      internal static DesignReportPage CreateInstance(
         DesignReport parent,
         String name)
      {
         if (parent != null)
         {
            // The name is placed into the XML text as-is.
            XmlNode node = CreateRDLFragment(
               String.Format(CultureInfo.InvariantCulture,
                             "<ReportPage Name='{0}'>" + 
                             "    <Body>" +
                             "        <Height>0pt</Height>" +
                             "    </Body>" +
                             "</ReportPage>",
                             name));

            ReportPage rdlReportPage = new ReportPage(
               parent.GetOwnerReport(),
               parent.Link,
               node);

            return new DesignReportPage(parent, rdlReportPage);
         }
         else
         {
            return null;
         }
      }

      /// <summary>
      /// Returns the resource text followed by the smallest counter from 1 upward that no existing
      /// page name uses. Example with resource text P and pages named P1 and P3: P1 is taken, so
      /// the result is P2. The result can still be a name that differs only in case from an
      /// existing one, because HashSet&lt;String&gt; compares ordinally here.
      /// </summary>
      internal static string GenerateReportPageName(DesignReportPages reportPages)
      {
         HashSet<String> existingReportPageNames = new HashSet<String>();

         int counter = 1;
         string reportPageDesignName = 
            ReportingResourceHelper.GetResourceString(
            "DesignerModel_DesignReportPage_DesignName");

         string generatedReportPageName = 
            String.Format(CultureInfo.InvariantCulture,
                          "{0}{1}",
                          reportPageDesignName,
                          counter);

         foreach (DesignReportPage resource in reportPages)
         {
            existingReportPageNames.Add(resource.Name);
         }

         while (existingReportPageNames.Contains(generatedReportPageName))
         {
            counter++;
            generatedReportPageName =
               String.Format(CultureInfo.InvariantCulture,
                             "{0}{1}",
                             reportPageDesignName,
                             counter);
         }

         return generatedReportPageName;
      }      

      /// <summary>
      /// Writes the page as a ReportPage element in the RDL namespace and declares the designer
      /// namespace prefix on it. Sizes come first, then dynamic margins, style, watermark,
      /// visibility and the three sections.
      /// </summary>
      internal override void ToXml(XmlWriter writer)
      {
         writer.WriteStartElement("ReportPage", RdlPersistenceHelper.RDLNamespaceURI);
         writer.WriteAttributeString("xmlns", RdlPersistenceHelper.ReportDesignerNamespace, null, RdlPersistenceHelper.ReportDesignerNamespaceURI);
         writer.WriteAttributeString("Name", _rdlReportPage.Name);

         RdlPersistenceHelper.Serialize(writer, "PageHeight", _pageHeight);
         RdlPersistenceHelper.Serialize(writer, "PageWidth", _pageWidth);
         RdlPersistenceHelper.Serialize(writer, "TopMargin", _topMargin);
         RdlPersistenceHelper.Serialize(writer, "LeftMargin", _leftMargin);
         RdlPersistenceHelper.Serialize(writer, "RightMargin", _rightMargin);
         RdlPersistenceHelper.Serialize(writer, "BottomMargin", _bottomMargin);

         RdlPersistenceHelper.Serialize(writer, "DynamicTopMargin", _dynamicTopMargin);
         RdlPersistenceHelper.Serialize(writer, "DynamicLeftMargin", _dynamicLeftMargin);
         RdlPersistenceHelper.Serialize(writer, "DynamicRightMargin", _dynamicRightMargin);
         RdlPersistenceHelper.Serialize(writer, "DynamicBottomMargin", _dynamicBottomMargin);

         RdlPersistenceHelper.Serialize(writer, _style);

         // The watermark is written as the raw text of its expression.
         writer.WriteElementString("Watermark", _watermark.Expression);

         DesignReport report = GetDesignReport();
         // Visibility is written only for pages of a report that is not a block. This matches
         // RemoveNonPageProperties, which hides Hidden for blocks.
         if (report != null && !report.IsReportBlock)
         {
            RdlPersistenceHelper.Serialize(writer, _visibility);
         }

         // All three sections are always written, even for a report block, where the header and
         // footer are not drawn.
         RdlPersistenceHelper.Serialize(writer, _designPageHeader);
         RdlPersistenceHelper.Serialize(writer, _designPageBody);
         RdlPersistenceHelper.Serialize(writer, _designPageFooter);

         writer.WriteEndElement();
      }

      /// <summary>
      /// Offers each searchable value to the searcher under its property name, then lets the base
      /// class search the rest.
      /// </summary>
      internal override void PerformSearch(BaseSearcher searcher)
      {
         searcher.Search(this, "Name", Name);
                 
         searcher.Search(this, "PageHeight", PageHeight);
         searcher.Search(this, "PageWidth", PageWidth);
         // When no page size is set, the hint text is searched instead, so the placeholder shown
         // in the grid can still be found.
         if (PageSize != null)
         {
            searcher.Search(this, "PageSize", PageSize.DisplayName);
         }
         else
         {
            searcher.Search(this, "PageSize", ReportingResourceHelper.GetResourceString("DesignerModel_Hint_ReportingRequiredPageSize"));
         }
         searcher.Search(this, "DynamicLeftPageMargin", DynamicLeftPageMargin);
         searcher.Search(this, "DynamicRightPageMargin", DynamicRightPageMargin);
         searcher.Search(this, "DynamicTopPageMargin", DynamicTopPageMargin);
         searcher.Search(this, "DynamicBottomPageMargin", DynamicBottomPageMargin);

         searcher.Search(this, "LeftPageMargin", LeftPageMargin);
         searcher.Search(this, "RightPageMargin", RightPageMargin);
         searcher.Search(this, "TopPageMargin", TopPageMargin);
         searcher.Search(this, "BottomPageMargin", BottomPageMargin);

         searcher.Search(this, "Watermark", Watermark);

         DesignReport report = GetDesignReport();
         if (report != null && !report.IsReportBlock)
         {
            // Hidden is searched only where it is also shown in the grid, that is, for reports
            // that are not blocks.
            searcher.Search(this, "Hidden", Visibility.Hidden);
         }
         SearchStyle(Style, searcher);

         base.PerformSearch(searcher);
      }

      /// <summary>
      /// Changes to the width or the left or right margin make the three sections raise
      /// CanvasWidth. The LayoutValue handlers further down cascade CanvasWidth again for those
      /// same size wrappers. A dynamic margin change updates the fixed margin only when the
      /// expression is valid and constant; otherwise the fixed margin keeps its last value.
      /// </summary>
      protected override void OnChildPropertyChanged(ObservableItem child, String propertyName)
      {
         if (child == this._pageWidth ||
            child == this._leftMargin ||
            child == this._rightMargin)
         {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs("CanvasWidth");

            _designPageHeader.OnPropertyChanged(args);
            _designPageBody.OnPropertyChanged(args);
            _designPageFooter.OnPropertyChanged(args);
         }
         else
         {
            if (child == _dynamicLeftMargin)
            {
               if (_dynamicLeftMargin.IsValidExpression && _dynamicLeftMargin.IsConstantExpression())
               {
                  // Copies the constant into the fixed margin. That fixed margin then raises its
                  // own change, which reaches OnLeftMarginPropertyChanged and updates the canvas.
                  _leftMargin.Original = _dynamicLeftMargin.GetConstantSymbol();
                  // Reported as a non-design change, so the update shows up without counting as a
                  // separate user edit.
                  OnNonDesignPropertyChanged("LeftPageMargin");
               }
            }
            else if (child == _dynamicTopMargin)
            {
               if (_dynamicTopMargin.IsValidExpression && _dynamicTopMargin.IsConstantExpression())
               {
                  _topMargin.Original = _dynamicTopMargin.GetConstantSymbol();
                  OnNonDesignPropertyChanged("TopPageMargin");
               }
            }
            else if (child == _dynamicRightMargin)
            {
               if (_dynamicRightMargin.IsValidExpression && _dynamicRightMargin.IsConstantExpression())
               {
                  _rightMargin.Original = _dynamicRightMargin.GetConstantSymbol();
                  OnNonDesignPropertyChanged("RightPageMargin");
               }
            }
            else if (child == _dynamicBottomMargin)
            {
               if (_dynamicBottomMargin.IsValidExpression && _dynamicBottomMargin.IsConstantExpression())
               {
                  _bottomMargin.Original = _dynamicBottomMargin.GetConstantSymbol();
                  OnNonDesignPropertyChanged("BottomPageMargin");
               }
            }
         }
      }

      /// <summary>
      /// Applies the same page filter to the base list as the live-preview, comparison and
      /// format-painter lists do.
      /// </summary>
      public override List<DesignProperty> GetDesignProperties()
      {
         return RemoveNonPageProperties(base.GetDesignProperties());
      }

      public override List<DesignProperty> GetLivePreviewProperties()
      {
         return RemoveNonPageProperties(base.GetLivePreviewProperties());
      }

      internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
      {
         List<DesignProperty> list = base.GetComparisonProperties(beingExpanded);

         // A fixed margin whose dynamic expression is a valid constant only mirrors that expression,
         // so it is left out of the comparison to avoid a second difference for the same change.
         if (_dynamicLeftMargin.IsValidExpression && _dynamicLeftMargin.IsConstantExpression())
         {
            ObservableItem.RemoveProperty(list, "LeftPageMargin", typeof(DesignRSize));
         }

         if (_dynamicRightMargin.IsValidExpression && _dynamicRightMargin.IsConstantExpression())
         {
            ObservableItem.RemoveProperty(list, "RightPageMargin", typeof(DesignRSize));
         }

         if (_dynamicTopMargin.IsValidExpression && _dynamicTopMargin.IsConstantExpression())
         {
            ObservableItem.RemoveProperty(list, "TopPageMargin", typeof(DesignRSize));
         }

         if (_dynamicBottomMargin.IsValidExpression && _dynamicBottomMargin.IsConstantExpression())
         {
            ObservableItem.RemoveProperty(list, "BottomPageMargin", typeof(DesignRSize));
         }

         // The margin removals above happen before the shared page filter, which still applies
         // afterwards.
         return RemoveNonPageProperties(list);
      }

      internal override List<DesignProperty> GetFormatPainterProperties()
      {
         return RemoveNonPageProperties(base.GetFormatPainterProperties());
      }

      /// <summary>
      /// Adds no page-specific conversion; all size conversion is left to the base class.
      /// </summary>
      protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
      {
         base.ConvertSizeProperties(convertOptions, context);
      }

      /// <summary>
      /// Edits the given list in place and returns that same list. It drops the XML category and
      /// the padding, format, text direction and writing mode expressions for every page, and
      /// Hidden only for report blocks.
      /// </summary>
      private List<DesignProperty> RemoveNonPageProperties(List<DesignProperty> properties)
      {
         ObservableItem.RemoveCategoryProperties(properties, "DesignerModel_CategoryName_XML");
         ObservableItem.RemoveProperty(properties, "PaddingLeft", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "PaddingRight", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "PaddingTop", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "PaddingBottom", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "Format", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "TextDirection", typeof(DesignExpression));
         ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));

         DesignReport report = GetDesignReport();
         if (report != null && report.IsReportBlock)
         {
            ObservableItem.RemoveProperty(properties, "Hidden", typeof(DesignExpression));
         }

         return properties;
      }

      /// <summary>
      /// Works on a fresh RDL style and combines the page's own style into it, so
      /// _rdlReportPage.Style itself is never modified while resolving.
      /// </summary>
      private StyleInfo GetResolvedDesignTimeStyleInfo()
      {
         InheritedStyleInfo inherited = new InheritedStyleInfo();
         
         Style rdlStyle = CreateRDLStyle();
         DesignStyle designStyle = new DesignStyle(this, rdlStyle);

         rdlStyle.CombineDesignTimeStyle(this._rdlReportPage.Style, false);
         StyleInfo styleInfo = rdlStyle.GetDesignTimeStyleInfo(false);

         // Resolve background image.
         if (rdlStyle.BackgroundImage != null)
         {
            styleInfo.BackgroundImageSource = rdlStyle.BackgroundImage.Source;
            styleInfo.BackgroundImageData = DrawingHelper.ResolveBackgroundImageData(rdlStyle, this);
            styleInfo.BackgroundImageFormat = DrawingHelper.ResolveBackgroundImageFormat(rdlStyle);
            styleInfo.BackgroundImageRepeat = DrawingHelper.ResolveBackgroundImageRepeat(rdlStyle);
            styleInfo.BackgroundImageDisplayWholeTiles = DrawingHelper.ResolveBackgroundDisplayWholeTiles(rdlStyle);
            styleInfo.BackgroundImageAlignment = DrawingHelper.ResolveBackgroundImageAlignment(rdlStyle);
         }

         // Resolve font family.
         if (String.IsNullOrEmpty(styleInfo.FontFamily))
         {
            // Falls back to Arial when no font family is resolved.
            styleInfo.FontFamily = "Arial";
         }

         // A missing or non-positive size falls back to 10, so text on the surface always gets a
         // usable size.
         if (styleInfo.FontSize <= 0)
         {
            styleInfo.FontSize = 10;
         }

         return styleInfo;
      }

      /// <summary>
      /// Reacts only to LayoutValue changes. The space left between the top margin and the bottom
      /// margin changes, and the header, which is the first section, has to move.
      /// </summary>
      private void OnTopMarginPropertyChanged(Object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {
            OnAvailableHeightChanged();

            _designPageHeader.OnCascadePropertyChanged("CanvasTop");
         }
      }

      /// <summary>
      /// A left margin change alters the available width and moves all three sections sideways. The
      /// same CanvasLeft argument is reused for each of them.
      /// </summary>
      private void OnLeftMarginPropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {
            OnAvailableWidthChanged();

            PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs("CanvasLeft");

            _designPageHeader.OnCascadePropertyChanged(propertyChangedEventArgs);
            _designPageBody.OnCascadePropertyChanged(propertyChangedEventArgs);
            _designPageFooter.OnCascadePropertyChanged(propertyChangedEventArgs);
         }
      }
      
      /// <summary>
      /// Moves nothing, because only the available height is affected.
      /// </summary>
      private void OnBottomMarginPropertyChanged(Object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {
            OnAvailableHeightChanged();
         }
      }

      /// <summary>
      /// Moves nothing, because only the available width is affected.
      /// </summary>
      private void OnRightMarginPropertyChanged(object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {
            OnAvailableWidthChanged();
         }
      }

      /// <summary>
      /// Margins are refreshed before the sections are told. Any section that reads the margins
      /// during the cascade then sees refreshed values.
      /// </summary>
      private void OnPageHeightPropertyChanged(Object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {            
            RefreshMargins();
            OnAvailableHeightChanged();
         }
      }

      /// <summary>
      /// Same order as for the height: refresh the margins first, then pass the width change on.
      /// </summary>
      private void OnPageWidthPropertyChanged(Object sender, PropertyChangedEventArgs args)
      {
         if (args.PropertyName == "LayoutValue")
         {
            RefreshMargins();
            OnAvailableWidthChanged();
         }
      }

      /// <summary>
      /// Refreshes all four margins whichever page dimension changed.
      /// </summary>
      private void RefreshMargins()
      {
         LeftPageMargin.Refresh();
         TopPageMargin.Refresh();
         RightPageMargin.Refresh();
         BottomPageMargin.Refresh();
      }

      /// <summary>
      /// Called for changes to the page width or to the left or right margin; the cascade goes to
      /// the header, footer and body, in that order.
      /// </summary>
      private void OnAvailableWidthChanged()
      {
         //The canvas width of the child objects has changed.
         PropertyChangedEventArgs args = new PropertyChangedEventArgs("CanvasWidth");

         _designPageHeader.OnCascadeParentPropertyChanged(args);
         _designPageFooter.OnCascadeParentPropertyChanged(args);
         _designPageBody.OnCascadeParentPropertyChanged(args);
      }

      /// <summary>
      /// Called for changes to the page height or to the top or bottom margin; the order matches
      /// OnAvailableWidthChanged.
      /// </summary>
      private void OnAvailableHeightChanged()
      {
         //The canvas height of the child objects has changed.
         PropertyChangedEventArgs args = new PropertyChangedEventArgs("CanvasHeight");

         _designPageHeader.OnCascadeParentPropertyChanged(args);
         _designPageFooter.OnCascadeParentPropertyChanged(args);
         _designPageBody.OnCascadeParentPropertyChanged(args);
      }
   }
}
