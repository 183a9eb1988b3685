/*
 * Presents a report-engine Image as a design-time layout item: the constructor makes sure the
 * image has Value and MIMEType expressions and wraps them, and the properties read and write the
 * image's source, sizing and alignment directly. DrawingCommands renders the designer preview as
 * background, then either the picture scaled to the canvas or a placeholder caption for the
 * source, then border. CreateInstance builds a new named image from an XML fragment, ToXml writes
 * it back with some defaults left out, and the property-list overrides strip categories that do
 * not apply to images.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [System.Serializable]
    public class DesignImage : LayoutDesignItem
    {
        private Image _rdlImage;
        /// <summary>
        /// These are design wrappers around the image's Value and MIMEType expressions; the
        /// constructor makes both non-null, so the getters and ToXml use them without checks.
        /// </summary>
        private DesignExpression _value;
        private DesignExpression _MIMEType;

        internal DesignImage( BaseDesignItem parent, Image rdlImage )
            : base( parent, rdlImage )
        {
            this._rdlImage = rdlImage;

            // A missing expression is replaced with a new string-typed one before wrapping, so the
            // wrapper and the image refer to the same expression object from here on.
            if( _rdlImage.Value == null )
                _rdlImage.Value = CreateRDLExpression( ExpressionType.String );
            this._value = new DesignExpression( this, _rdlImage.Value );

            if( _rdlImage.MIMEType == null )
                _rdlImage.MIMEType = CreateRDLExpression( ExpressionType.String );
            this._MIMEType = new DesignExpression( this, _rdlImage.MIMEType );
        }

        #region Design Properties

        [CategoryPriority( 25 )]
        [System.ComponentModel.Category( "DesignerModel_CategoryName_Image" )]
        [System.ComponentModel.Description( "DesignerModel_DesignImage_Description_Source" )]
        [System.ComponentModel.TypeConverter( typeof( Converters.NotNoneImageSourceConverter ) )]
        [LivePreview( LivePreviewPropertyMode.LiveUpdate )]
        public ImageSourceEnum ImageSourceType
        {
            get { return _rdlImage.ImageSource; }
            set
            {
                // Assigning the current source again is ignored, so no change event fires.
                if( _rdlImage.ImageSource != value )
                {
                    _rdlImage.ImageSource = value;
                    OnPropertyChanged( "ImageSourceType" );
                }
            }
        }

        [System.ComponentModel.Category( "DesignerModel_CategoryName_Image" )]
        [System.ComponentModel.Description( "DesignerModel_DesignImage_Description_Value" )]
        [LivePreview( LivePreviewPropertyMode.LiveUpdate )]
        public DesignExpression ImagePath
        {
            // Returns the wrapper built in the constructor; with no setter, the wrapped expression
            // object cannot be swapped for another one through this property.
            get { return _value; }
        }

        [System.ComponentModel.Category( "DesignerModel_CategoryName_Image" )]
        [System.ComponentModel.Description( "DesignerModel_DesignImage_Description_MIMEType" )]
        [System.ComponentModel.TypeConverter( typeof( Converters.ImageMIMETypeConverter ) )]
        [LivePreview( LivePreviewPropertyMode.LiveUpdate )]
        public DesignExpression MIMEType
        {
            get { return _MIMEType; }
        }

        [CategoryPriority( 25 )]
        [System.ComponentModel.Category( "DesignerModel_CategoryName_Image" )]
        [System.ComponentModel.Description( "DesignerModel_DesignImage_Description_Sizing" )]
        [System.ComponentModel.TypeConverter( typeof( Converters.ImageSizingConverter ) )]
        [LivePreview( LivePreviewPropertyMode.LiveUpdate )]
        [FormatPainter( ExpansionMode.VisibleOnly )]
        public ImageSizingEnum Sizing
        {
            get { return _rdlImage.Sizing; }
            set
            {
                // Sizing uses the same change guard as ImageSourceType; it also feeds the
                // preview's PageImage and is omitted from ToXml when it is AutoSize.
                if( _rdlImage.Sizing != value )
                {
                    _rdlImage.Sizing = value;
                    OnPropertyChanged( "Sizing" );
                }
            }
        }

        [System.ComponentModel.Category( "DesignerModel_CategoryName_Image" )]
        [System.ComponentModel.Description( "DesignerModel_DesignImage_Description_Alignment" )]
        [System.ComponentModel.TypeConverter( typeof( Converters.ImageAlignmentConverter ) )]
        [LivePreview( LivePreviewPropertyMode.LiveUpdate )]
        [FormatPainter( ExpansionMode.VisibleOnly )]
        public ImageAlignment Alignment
        {
            get { return _rdlImage.Alignment; }
            set
            {
                // Alignment follows the same guard; unlike Sizing, it is always passed to
                // Serialize in ToXml.
                if( _rdlImage.Alignment != value )
                {
                    _rdlImage.Alignment = value;
                    OnPropertyChanged( "Alignment" );
                }
            }
        }

        #endregion

        #region Future Design Properties

        [Expandable( ExpansionMode.NotVisible )]
        public override ICollection<DrawCommand> DrawingCommands
        {
            get
            {
                // Commands are built fresh on every read: background first, then the picture or
                // its placeholder text, and the border appended last.
                List<DrawCommand> commands = new List<DrawCommand>();
                StyleInfo resolvedStyle = ResolvedStyle;
                DrawingHelper.AppendBackgroundCommands( commands, this, resolvedStyle );

                // The inputs are the image's raw Value expression and its source type; a null
                // result selects the placeholder branch below.
                PageImage pi = DrawingHelper.CreatePageImage( this, _rdlImage.Value, _rdlImage.ImageSource );
                if( pi != null )
                {
                    pi.SI = resolvedStyle;
                    pi.Sizing = _rdlImage.Sizing;
                    pi.Alignment = _rdlImage.Alignment;
                    // The picture fills the whole item: its origin is 0,0 and its width and height
                    // come from the canvas size, converted from points to pixels.
                    pi.X = 0;
                    pi.Y = 0;
                    pi.W = RSize.Convert( this.CanvasWidth, RSizeUnit.Points, RSizeUnit.Pixels );
                    pi.H = RSize.Convert( this.CanvasHeight, RSizeUnit.Points, RSizeUnit.Pixels );
                    commands.Add( PageDrawing.CreateImageDrawCommand( pi ) );
                }
                else
                {
                    //no image -> draw the image name
                    Rect rectRect = new Rect( 0, 0, CanvasWidth, CanvasHeight );
                    // The caption template is picked by source type; any value outside the four
                    // listed cases, including None, gets the unknown-source text.
                    string template;
                    switch( _rdlImage.ImageSource )
                    {
                        case ImageSourceEnum.External:
                            template = ReportingResourceHelper.GetResourceString( "DesignerModel_ImageTextExternal" ); break;
                        case ImageSourceEnum.Embedded:
                            template = ReportingResourceHelper.GetResourceString( "DesignerModel_ImageTextEmbedded" ); break;
                        case ImageSourceEnum.Database:
                            template = ReportingResourceHelper.GetResourceString( "DesignerModel_ImageTextDatabase" ); break;
                        case ImageSourceEnum.Shared:
                            template = ReportingResourceHelper.GetResourceString( "DesignerModel_ImageTextShared" ); break;
                        default:
                            template = ReportingResourceHelper.GetResourceString( "DesignerModel_ImageTextUnknown" ); break;
                    }
                    // The Value expression's Source is the single format argument, so a {0} in the
                    // template receives it; for example, an Embedded image whose source text is
                    // logo yields the embedded template with logo filled in.
                    string val = string.Format( template, _rdlImage.Value.Source );
                    // An empty caption draws nothing, which leaves only the background and border.
                    if( !string.IsNullOrEmpty( val ) )
                        commands.Add( PageDrawing.CreateDesignTimeStringDrawCommand( resolvedStyle, rectRect, val ) );
                }
                DrawingHelper.AppendBorderCommands( commands, this, resolvedStyle );
                return commands;
            }
        }

        /// <summary>
        /// Refreshes an existing PageImage in place with new image data, format and sample size; it
        /// returns false and leaves the target untouched when CreatePageImage gives null.
        /// </summary>
        internal bool TryUpdatePageImage( PageImage pageImage )
        {
            PageImage pi = DrawingHelper.CreatePageImage( this, _rdlImage.Value, _rdlImage.ImageSource );
            if( pi != null )
            {
                pageImage.ReplaceImageData( pi.ImgFormat, pi.ImageData, pi.SamplesW, pi.SamplesH );
                return true;
            }
            return false;
        }

        #endregion

        #region Factory Methods

        protected static DesignImage CreateInstance( CreationParameters createParams )
        {
            // When the parent belongs to a report, the localised default name is replaced by a
            // name generated from it by the report's DesignItemNames; otherwise it is used as is.
            string name = ReportingResourceHelper.GetResourceString( "DesignerModel_DesignImage_DefaultName" );
            // A new image starts with an External source and an empty Value element, and the name
            // is substituted for {0} before parsing.
            string reportItemFragment =
@"<Image Name=""{0}"">
            <Source>External</Source>
            <Value/>
         </Image>";
            DesignReport designReport = createParams.VisualParent.GetDesignReport();
            if( designReport != null )
                name = designReport.DesignItemNames.GenerateName( name, false );

            XmlNode rdlFragment = CreateRDLFragment( string.Format(reportItemFragment, name) );
            // The engine Image is created from the parsed fragment against the parent's owner
            // report and link, then wrapped; InitialiseCreatedItem applies the creation parameters
            // afterwards.
            Image img = new Image(createParams.VisualParent.GetOwnerReport(),
               createParams.VisualParent.Link, rdlFragment);
            DesignImage designItem = new DesignImage( createParams.VisualParent, img );
            designItem.InitialiseCreatedItem( createParams );

            return designItem;
        }

        #endregion

        #region Overrides

        internal override void ToXml( XmlWriter writer )
        {
            // Base content is written first, then the image-specific elements.
            writer.WriteStartElement( "Image" );

            base.ToXml( writer );

            // None and AutoSize are left out of the output, while Value, MIMEType and Alignment
            // always go through the persistence helper.
            if( _rdlImage.ImageSource != ImageSourceEnum.None )
                writer.WriteElementString( "Source", _rdlImage.ImageSource.ToString() );

            RdlPersistenceHelper.Serialize( writer, "Value", this._value );
            RdlPersistenceHelper.Serialize( writer, "MIMEType", this._MIMEType );

            if( _rdlImage.Sizing != ImageSizingEnum.AutoSize )
                writer.WriteElementString( "Sizing", _rdlImage.Sizing.ToString() );

            RdlPersistenceHelper.Serialize( writer, "Alignment", _rdlImage.Alignment.ToString() );

            writer.WriteEndElement();
        }

        internal override void PerformSearch( BaseSearcher searcher )
        {
            // Each of the five image properties is offered to the searcher against this item
            // before the base item's own search.
            searcher.Search( this, "ImageSourceType", this.ImageSourceType );
            searcher.Search( this, "ImagePath", this.ImagePath );
            searcher.Search( this, "MIMEType", this.MIMEType );
            searcher.Search( this, "Sizing", this.Sizing );
            searcher.Search( this, "Alignment", this.Alignment );
            base.PerformSearch( searcher );
        }

        /// <summary>
        /// All four property lists (design, live preview, comparison and format painter) pass
        /// through the same filter, so the image hides the same properties everywhere.
        /// </summary>
        public override List<DesignProperty> GetDesignProperties()
        {
            return RemoveNonImageProperties( base.GetDesignProperties() );
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveNonImageProperties( base.GetLivePreviewProperties() );
        }

        internal override List<DesignProperty> GetComparisonProperties( bool beingExpanded )
        {
            return RemoveNonImageProperties( base.GetComparisonProperties( beingExpanded ) );
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveNonImageProperties( base.GetFormatPainterProperties() );
        }

        public override string ToString()
        {
            // Produces the source name, a space and the Value expression text: External with
            // expression pic.png gives "External pic.png", while None gives "None " with the
            // expression skipped.
            string type = this.ImageSourceType.ToString();
            string val = "";
            if( type.ToLower().Trim() != ImageSourceEnum.None.ToString().ToLower() )
            {
                val = this.ImagePath.Expression;
            }
            return string.Format( "{0} {1}", type, val );
        }

        /// <summary>
        /// Drops the text, background and background-image categories, plus the padding and
        /// line-height expressions, from the inherited list, and returns the list it was given.
        /// </summary>
        private static List<DesignProperty> RemoveNonImageProperties( List<DesignProperty> properties )
        {
            RemoveCategoryProperties( properties, "DesignerModel_CategoryName_Text" );
            RemoveCategoryProperties( properties, "DesignerModel_CategoryName_Background" );
            RemoveCategoryProperties( properties, "DesignerModel_CategoryName_BackgroundImage" );
            RemoveProperty( properties, "PaddingLeft", typeof( DesignExpression ) );
            RemoveProperty( properties, "PaddingRight", typeof( DesignExpression ) );
            RemoveProperty( properties, "PaddingTop", typeof( DesignExpression ) );
            RemoveProperty( properties, "PaddingBottom", typeof( DesignExpression ) );
            RemoveProperty( properties, "LineHeight", typeof( DesignExpression ) );
            return properties;
        }

        #endregion
    }
}
