/*
 * Wraps a report style's background image settings for the designer: the image source plus five
 * expressions for the image path, MIME type, repeat mode, whole-tile display and alignment. The
 * constructor first gives the wrapped StyleBackgroundImage any expression it lacks, then wraps
 * each one in a DesignExpression. The wrapper and the model therefore hold the same expression
 * objects. Source is read and written on the model directly. IsPopulated combines the source with
 * the five expressions, ToXml writes them out as a BackgroundImage element, and ToString gives a
 * one-word text for the whole object.
 */
using System;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignStyleBackgroundImage : BaseDesignItem
    {
        /// <summary>
        /// The model object behind this wrapper. The constructor changes it by filling in absent
        /// expressions, so wrapping it alters the model even if nothing is edited afterwards.
        /// </summary>
        private StyleBackgroundImage _rdlStyleBackgroundImage;

        /// <summary>
        /// Created once in the constructor and not reassigned in this class; the property getters
        /// return these same instances.
        /// </summary>
        private DesignExpression _Value;
        private DesignExpression _MIMEType;
        private DesignExpression _BackgroundRepeat;
        private DesignExpression _displayWholeTiles;
        private DesignExpression _imageAlignment;

        /// <summary>
        /// Text read by the Hint attributes on the expression properties through
        /// HintFromPropertyName. It starts as null and is only changed through its public setter.
        /// </summary>
        private string _overrideInheritHintText;

        /// <summary>
        /// Every block follows one order: if the model lacks an expression, a new one of the
        /// matching ExpressionType is stored on the model first, and only then wrapped. Wrapping
        /// first would hand DesignExpression the null value instead of the object the model keeps.
        /// </summary>
        internal DesignStyleBackgroundImage(BaseDesignItem parent, StyleBackgroundImage rdlStyleBackgroundImage)
            : base(parent, rdlStyleBackgroundImage)
        {
            _overrideInheritHintText = null;
            _rdlStyleBackgroundImage = rdlStyleBackgroundImage;

            if (_rdlStyleBackgroundImage.Value == null)
            {
                _rdlStyleBackgroundImage.Value = CreateRDLExpression(ExpressionType.String);
            }

            _Value = new DesignExpression(this, _rdlStyleBackgroundImage.Value);

            if (_rdlStyleBackgroundImage.MIMEType == null)
            {
                _rdlStyleBackgroundImage.MIMEType = CreateRDLExpression(ExpressionType.String);
            }

            _MIMEType = new DesignExpression(this, _rdlStyleBackgroundImage.MIMEType);

            if (_rdlStyleBackgroundImage.BackgroundRepeat == null)
            {
                // BackgroundRepeat alone is created with an explicit initial value from
                // GlobalConstants; the other expressions are created with only their type.
                _rdlStyleBackgroundImage.BackgroundRepeat = CreateRDLExpression(ExpressionType.Enum, LormeNix.Reporting.ReportEngine.Constants.GlobalConstants.BackGroundRepeatEnumInitialValue);
            }

            // The two enum-valued expressions, repeat and alignment, are wrapped together with
            // their enum type; the string and Boolean ones are not.
            _BackgroundRepeat = new DesignExpression(this, _rdlStyleBackgroundImage.BackgroundRepeat, typeof(BackgroundRepeat));

            if (_rdlStyleBackgroundImage.DisplayWholeTiles == null)
            {
                _rdlStyleBackgroundImage.DisplayWholeTiles = CreateRDLExpression(ExpressionType.Boolean);
            }

            _displayWholeTiles = new DesignExpression(this, _rdlStyleBackgroundImage.DisplayWholeTiles);

            // Tests the constructor parameter rather than the field; both point to the same
            // object, assigned above.
            if (rdlStyleBackgroundImage.ImageAlignment == null)
            {
                _rdlStyleBackgroundImage.ImageAlignment = CreateRDLExpression(ExpressionType.Enum);
            }

            _imageAlignment = new DesignExpression(this, _rdlStyleBackgroundImage.ImageAlignment, typeof(ImageAlignment));
        }

        /// <summary>
        /// Raises a change notification only when the value really differs, so assigning the
        /// current source again is silent.
        /// </summary>
        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [CategoryPriority(50)]
        [DefaultValue(StyleBackgroundImageSourceEnum.Connection)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionSource)]
        [TypeConverter(typeof(BackgoundImageSourceConverter))]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public StyleBackgroundImageSourceEnum ImageSourceType
        {
            get => _rdlStyleBackgroundImage.Source; 
            set
            {
                if (_rdlStyleBackgroundImage.Source != value)
                {
                    _rdlStyleBackgroundImage.Source = value;
                    OnPropertyChanged("ImageSourceType");
                }
            }
        }

        /// <summary>
        /// Exposes the model's Value expression under another name; ToXml still writes it as Value.
        /// </summary>
        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionValue)]
        [Hint(HintMode.OverrideInherited, HintFromPropertyName = "OverrideInheritHintText")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression ImagePath => _Value;

        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionMIMEType)]
        [TypeConverter(typeof(ImageMIMETypeConverter))]
        [Hint(HintMode.OverrideInherited, HintFromPropertyName = "OverrideInheritHintText")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression MIMEType => _MIMEType;

        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionBackgroundRepeat)]
        [TypeConverter(typeof(ImageRepeatConverter))]
        [Hint(HintMode.OverrideInherited, HintFromPropertyName = "OverrideInheritHintText")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression BackgroundRepeat => _BackgroundRepeat;

        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionDisplayWholeTiles)]
        [TypeConverter(typeof(BoolExpressionConverter))]
        [Hint(HintMode.OverrideInherited, HintFromPropertyName = "OverrideInheritHintText")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression DisplayWholeTiles => _displayWholeTiles;

        [Category(LocalizedString.CategoryName.BackgroundImage)]
        [CategoryPriority(50)]
        [Description(LocalizedString.DescriptionName.DesignStyleBackgroundImageDescriptionImageAlignment)]
        [TypeConverter(typeof(ImageAlignmentConverter))]
        [Hint(HintMode.OverrideInherited, HintFromPropertyName = "OverrideInheritHintText")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [DesignerModel.Attributes.FormatPainter(ExpansionMode.VisibleOnly)]
        public DesignExpression ImageAlignment => _imageAlignment;

        /// <summary>
        /// True when the source is NoValue or any of the five expressions is populated. Choosing
        /// NoValue therefore counts as populated even when all five expressions are empty.
        /// </summary>
        [DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated => _rdlStyleBackgroundImage.Source == StyleBackgroundImageSourceEnum.NoValue
                                              || _Value.IsPopulated
                                              || _BackgroundRepeat.IsPopulated
                                              || _displayWholeTiles.IsPopulated
                                              || _MIMEType.IsPopulated
                                              || _imageAlignment.IsPopulated;

        /// <summary>
        /// Raises OnNonDesignPropertyChanged instead of OnPropertyChanged, and only when the text
        /// actually changes.
        /// </summary>
        [DesignerModel.Attributes.Expandable(ExpansionMode.NotVisible)]
        public string OverrideInheritHintText
        {
            get => _overrideInheritHintText; 
            set
            {
                if (_overrideInheritHintText != value)
                {
                    _overrideInheritHintText = value;
                    OnNonDesignPropertyChanged("OverrideInheritHintText");
                }
            }
        }

        /// <summary>
        /// Source is written as its enum member name, followed by the five expressions. Child
        /// elements appear in the order of these calls, so reordering them changes the XML
        /// produced.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("BackgroundImage");
            writer.WriteElementString("Source", _rdlStyleBackgroundImage.Source.ToString());
            RdlPersistenceHelper.Serialize(writer, "Value", _Value);
            RdlPersistenceHelper.Serialize(writer, "MIMEType", _MIMEType);
            RdlPersistenceHelper.Serialize(writer, "BackgroundRepeat", _BackgroundRepeat);
            RdlPersistenceHelper.Serialize(writer, "DisplayWholeTiles", _displayWholeTiles);
            RdlPersistenceHelper.Serialize(writer, "ImageAlignment", _imageAlignment);
            writer.WriteEndElement();
        }

        /// <summary>
        /// A NoValue source gives a localized resource string. Any other source gives its enum
        /// member name, for example Connection for StyleBackgroundImageSourceEnum.Connection.
        /// </summary>
        public override string ToString()
        {
            if (_rdlStyleBackgroundImage.Source == StyleBackgroundImageSourceEnum.NoValue)
            {
                return ReportingResourceHelper.GetResourceString("DesignerModel_DesignStyleBackgroundImage_None");
            }

            return _rdlStyleBackgroundImage.Source.ToString();
        }
    }
}
