/*
 * Wraps a report-engine Header as a designer table part and surfaces its RepeatOnNewPage flag as
 * RepeatHeaderOnNewPage, writing through to the header and notifying listeners only on a real
 * change. ToXml writes a Header element with the flag followed by the base part's output, and
 * PerformSearch checks the flag and then runs the base search.
 */
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [System.Serializable]
    public class DesignHeader : LormeNix.Reporting.DesignerModel.Facade.DesignTablePart
    {
        /// <summary>
        /// This object is also passed to the base class, and the property reads and writes it
        /// directly, so no separate value is cached here.
        /// </summary>
        private Header _rdlHeader;

        #region Design Properties

        [Expandable( ExpansionMode.VisibleOnly )]
        [System.ComponentModel.Description( "DesignerModel_DesignHeader_Description_RepeatHeaderOnNewPage" )]
        [System.ComponentModel.Category( "DesignerModel_CategoryName_Layout" )]
        [Priority( 66 )]
        [System.ComponentModel.DefaultValue( false )]
        [LivePreview( LivePreviewPropertyMode.Refresh )]
        public bool RepeatHeaderOnNewPage
        {
            get { return _rdlHeader.RepeatOnNewPage; }
            set
            {
                // This guard keeps repeated assignment of the current value from raising a
                // property-changed event.
                if( _rdlHeader.RepeatOnNewPage != value )
                {
                    _rdlHeader.RepeatOnNewPage = value;
                    OnPropertyChanged( "RepeatHeaderOnNewPage" );
                }
            }
        }
        #endregion

        #region Future Design Properties

        [Expandable( ExpansionMode.NotVisible )]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString( "XmlNodeName_Header" ); }
        }
        #endregion

        internal DesignHeader( BaseDesignItem parent, Header rdlHeader )
            : base( parent, rdlHeader )
        {
            this._rdlHeader = rdlHeader;
        }

        #region Overrides
        internal override void ToXml( XmlWriter writer )
        {
            writer.WriteStartElement( "Header" );

            RdlPersistenceHelper.Serialize( writer, "RepeatOnNewPage", RepeatHeaderOnNewPage );

            base.ToXml( writer );

            writer.WriteEndElement();
        }

        internal override void PerformSearch( BaseSearcher searcher )
        {
            // The flag is reported under VisualParent, not this header, before the base search
            // runs.
            searcher.Search( this.VisualParent, "RepeatHeaderOnNewPage", this.RepeatHeaderOnNewPage );
            base.PerformSearch( searcher );
        }



        #endregion
    }
}
