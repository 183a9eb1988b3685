/*
 * Models a flow list in the report designer: a list that repeats its content in cells of a set
 * repeat width and height, laid out in a chosen direction. CreateInstance builds the engine
 * FlowList from an XML fragment, either from a fixed template using the drop bounds or from
 * list-creation options. Only the template path calls InitialiseCreatedItem afterwards. The
 * constructor makes sure both repeat sizes exist before wrapping them. The overrides then add
 * RepeatWidth, RepeatHeight and Direction to the list's base serialization, search, refresh, unit
 * conversion and reparenting, calling the base class either before or after their own work.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;
using System.ComponentModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
   [Serializable]
   public class DesignFlowList : DesignList
   {
      FlowList      _rdlFlowList;
      DesignRSize   _repeatWidth;
      DesignRSize   _repeatHeight;
      
      internal DesignFlowList(BaseDesignItem parent, FlowList rdlFlowList) : base(parent, rdlFlowList)
      {
         _rdlFlowList = rdlFlowList;

         // Missing repeat sizes are created before wrapping: the width is relative to width and
         // the height relative to height, so each one tracks the matching axis.
         if( _rdlFlowList.RepeatWidth == null )
         {
            _rdlFlowList.RepeatWidth = CreateRDLRSize(RelativeTo.Width);
         }
         _repeatWidth = new DesignRSize(this, _rdlFlowList.RepeatWidth);

         if( _rdlFlowList.RepeatHeight == null )
         {
            _rdlFlowList.RepeatHeight = CreateRDLRSize(RelativeTo.Height);
         }
         _repeatHeight = new DesignRSize(this, _rdlFlowList.RepeatHeight);
      }

      #region Public Properties

      [Category("DesignerModel_CategoryName_Layout")]
      [Priority(0)]
      [Description("DesignerModel_DesignFlowList_Decription_Direction")]
      [TypeConverter(typeof(FlowListFlowDirectionConverter))]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public FlowListDirectionEnum FlowDirection
      {
         get { return _rdlFlowList.Direction; }
         set
         {
            if( _rdlFlowList.Direction != value )
            {
               _rdlFlowList.Direction = value;
               OnPropertyChanged("FlowDirection");
            }
         }
      }

      [Priority(1)]
      [Category("DesignerModel_CategoryName_Layout")]
      [Description("DesignerModel_DesignFlowList_Decription_RepeatWidth")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize RepeatWidth
      {
         get { return _repeatWidth; }
      }

      [Priority(2)]
      [Category("DesignerModel_CategoryName_Layout")]
      [Description("DesignerModel_DesignFlowList_Decription_RepeatHeight")]
      [LivePreview(LivePreviewPropertyMode.Refresh)]
      public DesignRSize RepeatHeight
      {
          get { return _repeatHeight; }
      }
      #endregion Public Properties

      #region Internal Interface

      public static DesignFlowList CreateInstance(CreationParameters createParams)
      {
         XmlNode       rdlFragment;
         // Any ExtraParameters value that is not a ListCreationOptions, including null or a bool,
         // leads to the template path.
         ListCreationOptions extraParams = createParams.ExtraParameters as ListCreationOptions;
         // Only the template path needs InitialiseCreatedItem after construction; the options path
         // clears this flag.
         bool   deferCreateInitialise = true;

         if( extraParams == null )
         {
            string  listName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignFlowList_DefaultName");
            // {4:F1} is used deliberately for RepeatHeight, so the first repeat cell is as tall as
            // the list. F1 rounds the repeat sizes to one decimal, so a converted 1.234 is written
            // as 1.2pt.
            string rdlFragmentTemplate = @"<FlowList Name=""{0}"">
            <Left>{1}pt</Left>
            <Top>{2}pt</Top>
            <Width>{3}pt</Width>
            <Height>{4}pt</Height>
            <RepeatWidth>{5:F1}pt</RepeatWidth>
            <RepeatHeight>{4:F1}pt</RepeatHeight>
         </FlowList>";
            DesignReport edr = createParams.VisualParent.GetDesignReport();
            if (edr != null)
            {
               // When the parent belongs to a report, the default name is made unique within it.
               listName = edr.DesignItemNames.GenerateName(listName, true);
            }

            double initialRepeatWidth = createParams.Bounds.Width;
            bool? iterationOptions = createParams.ExtraParameters as bool?;
            // A bool true in ExtraParameters asks for the widening below.
            if (iterationOptions == true)
            {
               // If repeated items could be wider than one on its own, the
               // FlowList could change is RepeatWidth. So make sure the FlowList
               // is initally wide enough.
               DesignStackPanel ownerStackPanel = createParams.VisualParent as DesignStackPanel;
               if (ownerStackPanel != null)
               {
                  // Example: bounds 100 wide inside a stack panel 250 wide gives an initial repeat
                  // width of 250.
                  initialRepeatWidth = Math.Max(initialRepeatWidth, ownerStackPanel.CanvasWidth);
               }
            }

            Rect      bounds = createParams.Bounds;
            VisualDesignItem parent = createParams.VisualParent;

            // Left and Top are written relative to the parent's canvas origin. The invariant
            // culture keeps the decimal separator as '.', whatever the user's locale.
            rdlFragment = (XmlNode)ObservableItem.CreateRDLFragment(string.Format( CultureInfo.InvariantCulture,
                                     rdlFragmentTemplate,
                                     listName,
                                     RSize.ConvertDouble(bounds.Left - parent.CanvasLeft, RSizeUnit.Points, RSizeUnit.Inches),
                                     RSize.ConvertDouble(bounds.Top - parent.CanvasTop, RSizeUnit.Points, RSizeUnit.Inches),
                                     RSize.ConvertDouble(bounds.Width, RSizeUnit.Points, RSizeUnit.Inches),
                                     RSize.ConvertDouble(bounds.Height, RSizeUnit.Points, RSizeUnit.Inches),
                                     RSize.ConvertDouble(initialRepeatWidth, RSizeUnit.Points, RSizeUnit.Inches)));
         }
         else
         {
            rdlFragment = CreateFlowListRdlFromOptions(createParams, extraParams);
            deferCreateInitialise = false;


         }

         FlowList       newFlowListImpl = new FlowList(createParams.VisualParent.GetOwnerReport(),
            createParams.VisualParent.Link, rdlFragment);
         // The engine FlowList is built against the parent's owner report and link before it is
         // wrapped.
         DesignFlowList newFlowList = new DesignFlowList(createParams.VisualParent, newFlowListImpl);

         if (deferCreateInitialise)
         {
            newFlowList.InitialiseCreatedItem(createParams);
         }

         return newFlowList;
      }

      static XmlNode CreateFlowListRdlFromOptions(CreationParameters createParams, ListCreationOptions options)
      {
         StringBuilder builder = new StringBuilder();
         // The writer must be disposed, which flushes it, before builder.ToString is read; that is
         // why the read sits outside the using block.
         using (XmlWriter writer = XmlWriter.Create(builder))
         {
            writer.WriteStartElement("FlowList");

            // List options and field text boxes are written first, and the size is then taken from
            // the options rather than from the drop bounds.
            DesignList.ApplyListOptions(writer, options);
            DesignList.CreateFieldTextBoxes(writer, createParams, options);
            Rect extensions = DesignList.CalculateExtensionsFromOptions(createParams, options);

            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Left", createParams.Bounds.Left - createParams.VisualParent.CanvasLeft);
            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Top", createParams.Bounds.Top - createParams.VisualParent.CanvasTop);
            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Width", extensions.Width);
            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Height", extensions.Height);

            writer.WriteElementString("Direction", options.FlowDirection.ToString());
            // RepeatWidth and RepeatHeight are copied as given in the options, unformatted and
            // unconverted.
            writer.WriteElementString( "RepeatWidth", options.RepeatWidth );
            writer.WriteElementString("RepeatHeight", options.RepeatHeight );

            writer.WriteEndElement();
         }

         return (XmlNode)ObservableItem.CreateRDLFragment(builder.ToString());
      }

      internal override void ToXml(XmlWriter writer)
      {
         writer.WriteStartElement("FlowList");
         // Repeat sizes and direction are written after the common list content; Direction is left
         // out when it is TopDown.
         ToInnerXml( writer );
         RdlPersistenceHelper.Serialize(writer, "RepeatWidth", _repeatWidth);
         RdlPersistenceHelper.Serialize(writer, "RepeatHeight", _repeatHeight);

         if( _rdlFlowList.Direction != FlowListDirectionEnum.TopDown )
         {
            writer.WriteElementString("Direction", _rdlFlowList.Direction.ToString());
         }
         writer.WriteEndElement();
      }

      internal override void PerformSearch(BaseSearcher searcher)
      {
         // Searches the flow-list properties first, then the inherited list properties.
         searcher.Search(this, "FlowDirection", FlowDirection);
         searcher.Search(this, "RepeatWidth", RepeatWidth);
         searcher.Search(this, "RepeatHeight", RepeatHeight);
         base.PerformSearch(searcher);
      }

      protected override void RefreshVisualSizeProperties( )
      {
         // The base refresh runs first; the repeat sizes are refreshed after it.
         base.RefreshVisualSizeProperties();
         
         RepeatHeight.Refresh();
         RepeatWidth.Refresh();
      }

      protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context )
      {
         // The base sizes are converted first, then the repeat sizes, within the same change
         // context.
         base.ConvertSizeProperties(convertOptions, context);

         ConvertSizeProperty( RepeatHeight, convertOptions, context );
         ConvertSizeProperty( RepeatWidth, convertOptions, context );
      }

      internal override void AdjustForNewParent(Rect newParentBounds)
      {
         // Both repeat sizes are adjusted against the new parent's width and height before the
         // base class handles the rest.
         RepeatHeight.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
         RepeatWidth.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);

         base.AdjustForNewParent(newParentBounds);
      }
      #endregion
   }
}
