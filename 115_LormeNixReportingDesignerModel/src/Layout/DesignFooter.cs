/*
 * Exposes a report-engine Footer to the designer as a table part whose own property,
 * RepeatFooterOnNewPage, reads and writes the footer's RepeatOnNewPage flag directly and raises a
 * change notification only when the value really changes. ToXml emits a Footer element holding
 * that flag ahead of the base part's output, and PerformSearch offers the flag to a searcher
 * before handing on to the base search.
 */
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [System.Serializable]
    public class DesignFooter : LormeNix.Reporting.DesignerModel.Facade.DesignTablePart
    {
        /// <summary>
        /// This is the same object handed to the base constructor, and the property below keeps no
        /// copy of its own, so the footer object is the single store of the flag.
        /// </summary>
        private Footer _rdlFooter;

        #region Design Properties

        [Expandable( ExpansionMode.VisibleOnly )]
        [System.ComponentModel.Category( "DesignerModel_CategoryName_Layout" )]
        [System.ComponentModel.Description( "DesignerModel_DesignFooter_Description_RepeatFooterOnNewPage" )]
        [Priority( 67 )]
        [System.ComponentModel.DefaultValue( false )]
        [LivePreview( LivePreviewPropertyMode.Refresh )]
        public bool RepeatFooterOnNewPage
        {
            get { return _rdlFooter.RepeatOnNewPage; }
            set
            {
                // Setting the current value again returns without notifying, so listeners are not
                // told about no-op edits.
                if( _rdlFooter.RepeatOnNewPage != value )
                {
                    _rdlFooter.RepeatOnNewPage = value;
                    OnPropertyChanged( "RepeatFooterOnNewPage" );
                }
            }
        }
        #endregion

        #region Future Design Properties
        [Expandable( ExpansionMode.NotVisible )]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString( "XmlNodeName_Footer" ); }
        }
        #endregion

        internal DesignFooter( BaseDesignItem parent, Footer rdlFooter )
            : base( parent, rdlFooter )
        {
            this._rdlFooter = rdlFooter;
        }

        #region Overrides
        internal override void ToXml( XmlWriter writer )
        {
            writer.WriteStartElement( "Footer" );

            RdlPersistenceHelper.Serialize( writer, "RepeatOnNewPage", RepeatFooterOnNewPage );

            base.ToXml( writer );

            writer.WriteEndElement();
        }

        internal override void PerformSearch( BaseSearcher searcher )
        {
            // The match is recorded against VisualParent rather than this footer, while the base
            // search runs on the footer itself.
            searcher.Search( this.VisualParent, "RepeatFooterOnNewPage", this.RepeatFooterOnNewPage );
            base.PerformSearch( searcher );
        }
        #endregion
    }
}
