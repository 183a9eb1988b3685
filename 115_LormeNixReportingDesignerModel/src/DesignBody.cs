/*
 * Wraps an RDL Body as a designer item. The constructor first gives the RDL body default report
 * items, sizes and style wherever they are missing, then wraps each size in a DesignRSize and the
 * style in a DesignStyle, so each wrapper points at a real RDL object. Edits to those sizes or to
 * BodyColumns come back through OnChildPropertyChanged and are turned into CanvasHeight or
 * RefreshColumnRendering notifications for the design surface. ToXml writes the same values back
 * as a Body element, and the search, refresh and unit-conversion overrides visit the same four
 * sizes.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using RSizeDP = LormeNix.Reporting.ReportEngine.Core.RSize; //  Avoid conflict with facade.

namespace LormeNix.Reporting.DesignerModel
   {
   /// <summary>
   /// Body
   /// <br></br><br></br>Corresponds to &lt;Body&gt;
   /// </summary>
   [Serializable]
   public class DesignBody : DesignReportPart
      {
      internal DesignBody(BaseDesignItem parent, Body rdlBody)
         : base(parent, rdlBody)
         {
         _rdlBody = rdlBody;

         // Missing RDL parts are created before wrapping so that InitialiseReportItems and the
         // DesignRSize and DesignStyle constructors get non-null objects.
         if (_rdlBody.ReportItems == null)
            _rdlBody.ReportItems = CreateRDLReportItems();

         //  Store all inner report items in collection.
         InitialiseReportItems(_rdlBody.ReportItems);

         // Height is created relative to the vertical axis, column spacing and column width
         // relative to the width axis, and the first-page top offset again relative to height.
         if (_rdlBody.Height == null)
            _rdlBody.Height = CreateRDLRSize(RelativeTo.Height);

         _height = new DesignRSize(this, _rdlBody.Height);

         if (_rdlBody.ColumnSpacing == null)
            _rdlBody.ColumnSpacing = CreateRDLRSize(RelativeTo.Width);

         _columnSpacing = new DesignRSize(this, _rdlBody.ColumnSpacing);

         if (_rdlBody.ColumnWidth == null)
            _rdlBody.ColumnWidth = CreateRDLRSize(RelativeTo.Width);

         _columnWidth = new DesignRSize(this, _rdlBody.ColumnWidth);

         if (_rdlBody.ColumnFirstPageTopOffset == null)
            _rdlBody.ColumnFirstPageTopOffset = CreateRDLRSize(RelativeTo.Height);

         _columnFirstPageTopOffset = new DesignRSize(this, _rdlBody.ColumnFirstPageTopOffset);

         if (_rdlBody.Style == null)
            _rdlBody.Style = CreateRDLStyle();

         _style = new DesignStyle(this, _rdlBody.Style);

         // Seeds the counter read by RefreshColumnRendering from the object number, so bodies
         // start in separate ranges: object number 7 gives 7000, and the first read returns 7001.
         _columnRefreshCounter = Link.ObjectNumber * 1000;

         // Only bodies whose owner report is a report block listen for height changes;
         // OnHeightPropertyChanged repeats the same check before cascading CanvasHeight.
         if (_rdlBody.OwnerReport != null && _rdlBody.OwnerReport.IsReportBlock == true)
            _height.PropertyChanged += OnHeightPropertyChanged;
         }

      [Expandable(ExpansionMode.NotVisible)]
      public override string DesignName
         {
         get { return ReportingResourceHelper.GetResourceString("XmlNodeName_Body"); }
         }

      [Category("DesignerModel_CategoryName_MultiColumn")]
      [Description("DesignerModel_DesignBody_Description_BodyColumns")]
      [CategoryPriority(5)]
      [DefaultValue(1)]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public int BodyColumns
         {
         get { return _rdlBody.Columns; }

         set
            {
            // Setting the same count again leaves the RDL body untouched and raises no BodyColumns
            // notification.
            if (_rdlBody.Columns != value)
               {
               _rdlBody.Columns = value;
               OnPropertyChanged("BodyColumns");
               }
            }
         }

      [Category("DesignerModel_CategoryName_MultiColumn")]
      [Description("DesignerModel_DesignBody_Description_BodyColumnWidth")]
      [DefaultValue("0.0pt")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize ColumnWidth
         {
         get { return _columnWidth; }
         }

      [Category("DesignerModel_CategoryName_MultiColumn")]
      [Description("DesignerModel_DesignBody_Description_BodyColumnSpacing")]
      [DefaultValue("0.0pt")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize BodyColumnSpacing
         {
         get { return _columnSpacing; }
         }

      [Category("DesignerModel_CategoryName_MultiColumn")]
      [Description("DesignerModel_DesignBody_Description_BodyColumnFirstPageTopOffset")]
      [DefaultValue("0.0pt")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize ColumnFirstPageTopOffset
        {
        get { return _columnFirstPageTopOffset; }
        }

      [Category("DesignerModel_CategoryName_DesignSurface")]
      [Description("DesignerModel_DesignBody_Description_BodyHeight")]
      [CategoryPriority(10)]
      [LivePreview(LivePreviewPropertyMode.NotSupported)]
      public DesignRSize BodyHeight
         {
         get { return _height; }
         }

      [Expandable(ExpansionMode.NotVisible)]
      public override double LayoutHeight
         {
         get { return _height.LayoutValue; }
         }

      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
         {
         // True when the base part, any of the four sizes or the style holds a value.
         get { return base.IsPopulated || _height.IsPopulated || _columnWidth.IsPopulated || _columnSpacing.IsPopulated || _columnFirstPageTopOffset.IsPopulated || _style.IsPopulated; }
         }

      [Expandable(ExpansionMode.NotVisible)]
      public int RefreshColumnRendering
         {
         get
            {
            // Every read returns a new, larger number, so anything re-reading this property after
            // a RefreshColumnRendering notification sees a changed value.
            _columnRefreshCounter++;

            return _columnRefreshCounter;
            }
         }

      internal override void ToXml(XmlWriter writer)
         {
         writer.WriteStartElement("Body");

         // Height is written before the base content and the column settings after it; Columns is
         // passed with 1 and the three column sizes with 0pt as their defaults.
         RdlPersistenceHelper.Serialize(writer, "Height", _height);
         base.ToXml(writer);
         RdlPersistenceHelper.Serialize(writer, "Columns", _rdlBody.Columns, 1);
         RdlPersistenceHelper.Serialize(writer, "ColumnWidth", _columnWidth, "0pt");
         RdlPersistenceHelper.Serialize(writer, "ColumnSpacing", _columnSpacing, "0pt");
         RdlPersistenceHelper.Serialize(writer, "ColumnFirstPageTopOffset", _columnFirstPageTopOffset, "0pt");
         RdlPersistenceHelper.Serialize(writer, "Style", _style);

         writer.WriteEndElement();
         }

      internal override void PerformSearch(BaseSearcher searcher)
         {
         // The body's own column and height properties are searched before the base part's.
         searcher.Search(this, "BodyColumns", BodyColumns);
         searcher.Search(this, "ColumnWidth", ColumnWidth);
         searcher.Search(this, "BodyColumnSpacing", BodyColumnSpacing);
         searcher.Search(this, "ColumnFirstPageTopOffset", ColumnFirstPageTopOffset);
         searcher.Search(this, "BodyHeight", BodyHeight);

         base.PerformSearch(searcher);
         }

      protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
         {
         // Height edits change the canvas size, while column width, spacing, first-page offset and
         // BodyColumns edits only need the columns redrawn, so they raise the
         // RefreshColumnRendering counter property instead.
         if (child == _height)
            {
            OnNonDesignPropertyChanged("CanvasHeight");
            }
         else if (child == _columnWidth || child == _columnSpacing || child == _columnFirstPageTopOffset)
            {
            OnNonDesignPropertyChanged("RefreshColumnRendering");
            }
         else if (propertyName == "BodyColumns")
            {
            OnNonDesignPropertyChanged("RefreshColumnRendering");
            }
         }

      protected override void RefreshVisualSizeProperties()
         {
         base.RefreshVisualSizeProperties();

         BodyHeight.Refresh();
         ColumnWidth.Refresh();
         BodyColumnSpacing.Refresh();
         ColumnFirstPageTopOffset.Refresh();
         }

      protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
         {
         base.ConvertSizeProperties(convertOptions, context);

         // Converts the same four sizes that RefreshVisualSizeProperties refreshes, after the base
         // conversion.
         ConvertSizeProperty(BodyHeight, convertOptions, context);
         ConvertSizeProperty(ColumnWidth, convertOptions, context);
         ConvertSizeProperty(BodyColumnSpacing, convertOptions, context);
         ConvertSizeProperty(ColumnFirstPageTopOffset, convertOptions, context);
         }

      private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
         {
         // Reacts only to a change of the height's layout value; other height property changes are
         // ignored here.
         if (_rdlBody.OwnerReport != null && _rdlBody.OwnerReport.IsReportBlock == true && e.PropertyName == RSizeDP.LayoutValuePropertyName)
            OnCascadePropertyChanged("CanvasHeight");
         }

      private Body _rdlBody;

      private DesignRSize _height;
      private DesignRSize _columnSpacing;
      private DesignRSize _columnWidth;
      private DesignRSize _columnFirstPageTopOffset;
      private DesignStyle _style;

      /// <summary>
      /// Incremented on each read of RefreshColumnRendering and never reset after construction.
      /// </summary>
      private int _columnRefreshCounter;
      }
   }
