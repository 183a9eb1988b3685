/*
 * Presents a report-engine StackPanel as a rectangle-derived layout item whose Direction is edited
 * through StackingDirection and written out as a FlowPanel element. New panels come from a named
 * FlowPanel fragment with a vertical direction, ToXml omits Direction when it is Vertical, and a
 * static helper writes any rectangle as a horizontal FlowPanel. The property-list overrides remove
 * the corner settings inherited from the rectangle.
 */
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [System.Serializable]
    public class DesignStackPanel : DesignRectangle
    {
        /// <summary>
        /// This is the same panel passed to the base, and StackingDirection reads and writes its
        /// Direction directly.
        /// </summary>
        private StackPanel _rdlStackPanel;

        #region Design Properties

        [Priority( 0 )]
        [System.ComponentModel.Category( "DesignerModel_CategoryName_Layout" )]
        [System.ComponentModel.Description( "DesignerModel_DesignStackPanel_Description_Direction" )]
        [System.ComponentModel.TypeConverter( typeof( Converters.StackPanelDirectionConverter ) )]
        [LivePreview( LivePreviewPropertyMode.Refresh )]
        public StackPanelDirectionEnum StackingDirection
        {
            get { return _rdlStackPanel.Direction; }
            set
            {
                // Only a different direction is stored and announced.
                if( _rdlStackPanel.Direction != value )
                {
                    _rdlStackPanel.Direction = value;
                    OnPropertyChanged( "StackingDirection" );
                }
            }
        }

        #endregion

        public DesignStackPanel( BaseDesignItem parent, StackPanel rdlStackPanel )
            : base( parent, rdlStackPanel )
        {
            this._rdlStackPanel = rdlStackPanel;
        }

        #region Factory Methods

        protected static DesignStackPanel CreateInstance( CreationParameters createParams )
        {
            // When the parent belongs to a report, the localised default name is replaced by a
            // name generated from it by the report's DesignItemNames.
            string name = ReportingResourceHelper.GetResourceString( "DesignerModel_DesignStackPanel_DefaultName" );
            // The engine element for a stack panel is named FlowPanel, and new ones start
            // vertical.
            string reportItemFragment =
@"<FlowPanel Name=""{0}"">
              <Direction>Vertical</Direction>
           </FlowPanel>";
            DesignReport designReport = createParams.VisualParent.GetDesignReport();
            if( designReport != null )
                name = designReport.DesignItemNames.GenerateName( name, false );

            XmlNode rdlFragment = CreateRDLFragment( string.Format(reportItemFragment, name) );
            StackPanel rectangle = new StackPanel(createParams.VisualParent.GetOwnerReport(),
               createParams.VisualParent.Link, rdlFragment );
            DesignStackPanel designItem = new DesignStackPanel( createParams.VisualParent, rectangle );
            designItem.InitialiseCreatedItem( createParams );

            return designItem;
        }

        /// <summary>
        /// Writes any rectangle's inner XML inside a FlowPanel with Direction fixed to Horizontal,
        /// whatever the source item; for example, a plain rectangle passed here is written as a
        /// horizontal flow panel.
        /// </summary>
        public static void ToStackPanelXml( XmlWriter writer, DesignRectangle panel )
        {
            writer.WriteStartElement( "FlowPanel" );
            panel.ToInnerXml( writer );

            writer.WriteElementString( "Direction", StackPanelDirectionEnum.Horizontal.ToString() );
            writer.WriteEndElement();
        }

        #endregion

        #region Overrides

        internal override void ToXml( XmlWriter writer )
        {
            // Inner content comes first, then Direction; Vertical is left out, so a vertical
            // panel's output has no Direction element at all.
            writer.WriteStartElement( "FlowPanel" );

            ToInnerXml( writer );

            if( _rdlStackPanel.Direction != StackPanelDirectionEnum.Vertical )
                writer.WriteElementString( "Direction", _rdlStackPanel.Direction.ToString() );

            writer.WriteEndElement();
        }

        internal override void PerformSearch( BaseSearcher searcher )
        {
            // Direction is offered to the searcher before the base search runs.
            searcher.Search( this, "StackingDirection", StackingDirection );
            base.PerformSearch( searcher );
        }

        public override List<DesignProperty> GetDesignProperties()
        {
            return RemoveNonStackPanelProperties( base.GetDesignProperties() );
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveNonStackPanelProperties( base.GetLivePreviewProperties() );
        }

        internal override List<DesignProperty> GetComparisonProperties( bool beingExpanded )
        {
            return RemoveNonStackPanelProperties( base.GetComparisonProperties( beingExpanded ) );
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveNonStackPanelProperties( base.GetFormatPainterProperties() );
        }

        /// <summary>
        /// Corner style and offset come from the rectangle base, and this filter drops them from
        /// all four property lists.
        /// </summary>
        private static List<DesignProperty> RemoveNonStackPanelProperties( List<DesignProperty> properties )
        {
            RemoveProperty( properties, "CornerStyle", typeof( CornerStyle ) );
            RemoveProperty( properties, "CornerOffset", typeof( LormeNix.Reporting.DesignerModel.Facade.DesignRSize ) );
            return properties;
        }

        #endregion
    }
}
