/*
 * Wraps a report engine Style object as a designer item. The constructor fills each member the
 * engine object lacks, assigning the new object back into the engine style itself, and wraps every
 * member in a designer wrapper that the attributed read-only properties expose. The property lists
 * for the grid, comparison and format painter come from the base class and are trimmed by
 * RemoveInappropriateProperties. That trimming depends on whether the parent is a
 * DesignStyleManager (a preset) and whether the parent is a textbox or axis. ToXml writes a Style
 * element in a preset layout or an element-style layout, and IsSameStyle compares two styles by
 * the exact text of that output. The UpdateBorder methods swap a border wrapper, repoint the
 * engine style at it and drop the cached BorderSettings list so it is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// Each instance is tied to one parent item, passed to the base constructor together with the
	/// engine style. A DesignStyleManager parent makes it a preset for its whole life, because
	/// _isPreset is set only in the constructor.
	/// </summary>
	[global::System.Serializable]
	public class DesignStyle : BaseDesignItem
	{
		/// <summary>
		/// Element name that ToXml writes for presets and element styles alike, so the text
		/// IsSameStyle compares always opens with this element.
		/// </summary>
		public const string XmlStartElementTag = "Style";
		/// <summary>
		/// The engine style this item wraps and edits in place. Name, OrderSequence and
		/// IsUserDefined read and write it directly, and the UpdateBorder methods repoint its
		/// border members.
		/// </summary>
		private global::LormeNix.Reporting.ReportEngine.Core.Style _rdlStyle;
		/// <summary>
		/// Fixed at construction. It chooses the ToXml layout, which properties are hidden from the
		/// lists, and whether the style is its own document path root.
		/// </summary>
		private bool _isPreset;
		/// <summary>
		/// One wrapper per engine style member, each created in the constructor. The getters below
		/// return these fields, and IsPopulated and ToXml read them directly.
		/// </summary>
		private DesignExpression _FontStyle;
		private DesignExpression _FontFamily;
		private DesignExpression _FontSize;
		private DesignExpression _FontWeight;
		private DesignExpression _Format;
		private DesignExpression _TextDecoration;
		private DesignExpression _TextAlign;
		private DesignExpression _VerticalAlign;
		private DesignExpression _Color;
		private DesignExpression _Direction;
		private DesignExpression _WritingMode;
		private DesignExpression _BackgroundColor;
		private DesignExpression _BackgroundGradientType;
		private DesignExpression _BackgroundGradientEndColor;
		private DesignStyleBackgroundImage _BackgroundImage;
		/// <summary>
		/// Unlike the other wrappers, these three are not fixed after construction:
		/// UpdateBorderColour, UpdateBorderStyle and UpdateBorderWidth replace them.
		/// </summary>
		private DesignStyleBorderColor _BorderColor;
		private DesignStyleBorderStyle _BorderStyle;
		private DesignStyleBorderWidth _BorderWidth;
		private DesignExpression _PaddingLeft;
		private DesignExpression _PaddingRight;
		private DesignExpression _PaddingTop;
		private DesignExpression _PaddingBottom;
		private DesignExpression _LineHeight;
		private DesignExpression _Language;
		private DesignExpression _UnicodeBiDirectional;
		private DesignExpression _Calendar;
		private DesignExpression _NumeralLanguage;
		private DesignExpression _NumeralVariant;
		/// <summary>
		/// Cache of the fifteen border expressions that BorderSettings builds. Null means it must
		/// be rebuilt, and each UpdateBorder method sets it back to null.
		/// </summary>
		private List<DesignExpression> _borderSettings;

		/// <summary>
		/// Every member goes through the same two steps. If the engine style lacks it, a new one is
		/// created and assigned into the engine style, and then it is wrapped. A loaded style with
		/// only FontSize set therefore leaves with every member filled in, and a new member must
		/// follow both steps or its wrapper would sit on a null.
		/// </summary>
		internal DesignStyle(BaseDesignItem parent, global::LormeNix.Reporting.ReportEngine.Core.Style rdlStyle) : base(parent, rdlStyle)
		{
			_rdlStyle = rdlStyle;
			_isPreset = parent is DesignStyleManager;
			// _hintText starts as null, so the background image wrapper gets no hint text until
			// HintText is set to some other value.
			_hintText = null;
			if (_rdlStyle.FontStyle == null) {
				_rdlStyle.FontStyle = CreateRDLExpression(ExpressionType.String);
			}
			// FontStyle is a String expression wrapped with an enum type. The other enum-like
			// members below do the same with their own enum, while free values such as FontFamily,
			// FontSize and Format are wrapped without one.
			_FontStyle = new DesignExpression(this, _rdlStyle.FontStyle, typeof(FontStyleEnum));
			if (_rdlStyle.FontFamily == null) {
				_rdlStyle.FontFamily = CreateRDLExpression(ExpressionType.String);
			}
			_FontFamily = new DesignExpression(this, _rdlStyle.FontFamily);
			if (_rdlStyle.FontSize == null) {
				// Font size, the four paddings and line height use the ReportUnit expression type.
				// The three colour members use Color, Language and NumeralLanguage use Language,
				// and NumeralVariant uses Integer.
				_rdlStyle.FontSize = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_FontSize = new DesignExpression(this, _rdlStyle.FontSize);
			if (_rdlStyle.FontWeight == null) {
				_rdlStyle.FontWeight = CreateRDLExpression(ExpressionType.String);
			}
			_FontWeight = new DesignExpression(this, _rdlStyle.FontWeight, typeof(FontWeightEnum));
			if (_rdlStyle.Format == null) {
				_rdlStyle.Format = CreateRDLExpression(ExpressionType.String);
			}
			_Format = new DesignExpression(this, _rdlStyle.Format);
			if (_rdlStyle.TextDecoration == null) {
				_rdlStyle.TextDecoration = CreateRDLExpression(ExpressionType.String);
			}
			_TextDecoration = new DesignExpression(this, _rdlStyle.TextDecoration, typeof(TextDecorationEnum));
			if (_rdlStyle.TextAlign == null) {
				_rdlStyle.TextAlign = CreateRDLExpression(ExpressionType.String);
			}
			_TextAlign = new DesignExpression(this, _rdlStyle.TextAlign, typeof(TextAlignEnum));
			if (_rdlStyle.VerticalAlign == null) {
				_rdlStyle.VerticalAlign = CreateRDLExpression(ExpressionType.String);
			}
			_VerticalAlign = new DesignExpression(this, _rdlStyle.VerticalAlign, typeof(VerticalAlignEnum));
			if (_rdlStyle.Color == null) {
				_rdlStyle.Color = CreateRDLExpression(ExpressionType.Color);
			}
			_Color = new DesignExpression(this, _rdlStyle.Color);
			if (_rdlStyle.Direction == null) {
				_rdlStyle.Direction = CreateRDLExpression(ExpressionType.String);
			}
			_Direction = new DesignExpression(this, _rdlStyle.Direction, typeof(DirectionEnum));
			if (_rdlStyle.WritingMode == null) {
				_rdlStyle.WritingMode = CreateRDLExpression(ExpressionType.String);
			}
			_WritingMode = new DesignExpression(this, _rdlStyle.WritingMode, typeof(WritingModeEnum));
			if (_rdlStyle.BackgroundColor == null) {
				_rdlStyle.BackgroundColor = CreateRDLExpression(ExpressionType.Color);
			}
			_BackgroundColor = new DesignExpression(this, _rdlStyle.BackgroundColor);
			if (_rdlStyle.BackgroundGradientType == null) {
				_rdlStyle.BackgroundGradientType = CreateRDLExpression(ExpressionType.String);
			}
			_BackgroundGradientType = new DesignExpression(this, _rdlStyle.BackgroundGradientType, typeof(BackgroundGradientTypeEnum));
			if (_rdlStyle.BackgroundGradientEndColor == null) {
				_rdlStyle.BackgroundGradientEndColor = CreateRDLExpression(ExpressionType.Color);
			}
			_BackgroundGradientEndColor = new DesignExpression(this, _rdlStyle.BackgroundGradientEndColor);
			if (_rdlStyle.BackgroundImage == null) {
				// The background image and the three border members are composite objects made by
				// their own creation helpers rather than single expressions, and each is wrapped
				// by its matching designer class.
				_rdlStyle.BackgroundImage = CreateRDLStyleBackgroundImage();
			}
			_BackgroundImage = new DesignStyleBackgroundImage(this, _rdlStyle.BackgroundImage);
			if (_rdlStyle.BorderColor == null) {
				_rdlStyle.BorderColor = CreateRDLStyleBorderColour();
			}
			_BorderColor = new DesignStyleBorderColor(this, _rdlStyle.BorderColor);
			if (_rdlStyle.BorderWidth == null) {
				_rdlStyle.BorderWidth = CreateRDLStyleBorderWidth();
			}
			_BorderWidth = new DesignStyleBorderWidth(this, _rdlStyle.BorderWidth);
			if (_rdlStyle.BorderStyle == null) {
				_rdlStyle.BorderStyle = CreateRDLStyleBorderStyle();
			}
			_BorderStyle = new DesignStyleBorderStyle(this, _rdlStyle.BorderStyle);
			if (_rdlStyle.PaddingLeft == null) {
				_rdlStyle.PaddingLeft = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_PaddingLeft = new DesignExpression(this, _rdlStyle.PaddingLeft);
			if (_rdlStyle.PaddingRight == null) {
				_rdlStyle.PaddingRight = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_PaddingRight = new DesignExpression(this, _rdlStyle.PaddingRight);
			if (_rdlStyle.PaddingTop == null) {
				_rdlStyle.PaddingTop = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_PaddingTop = new DesignExpression(this, _rdlStyle.PaddingTop);
			if (_rdlStyle.PaddingBottom == null) {
				_rdlStyle.PaddingBottom = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_PaddingBottom = new DesignExpression(this, _rdlStyle.PaddingBottom);
			if (_rdlStyle.LineHeight == null) {
				_rdlStyle.LineHeight = CreateRDLExpression(ExpressionType.ReportUnit);
			}
			_LineHeight = new DesignExpression(this, _rdlStyle.LineHeight);
			if (_rdlStyle.Language == null) {
				_rdlStyle.Language = CreateRDLExpression(ExpressionType.Language);
			}
			_Language = new DesignExpression(this, _rdlStyle.Language);
			if (_rdlStyle.UnicodeBiDirectional == null) {
				_rdlStyle.UnicodeBiDirectional = CreateRDLExpression(ExpressionType.String);
			}
			_UnicodeBiDirectional = new DesignExpression(this, _rdlStyle.UnicodeBiDirectional, typeof(UnicodeBiDirectionalEnum));
			if (_rdlStyle.Calendar == null) {
				_rdlStyle.Calendar = CreateRDLExpression(ExpressionType.String);
			}
			_Calendar = new DesignExpression(this, _rdlStyle.Calendar, typeof(CalendarEnum));
			if (_rdlStyle.NumeralLanguage == null) {
				_rdlStyle.NumeralLanguage = CreateRDLExpression(ExpressionType.Language);
			}
			_NumeralLanguage = new DesignExpression(this, _rdlStyle.NumeralLanguage);
			if (_rdlStyle.NumeralVariant == null) {
				_rdlStyle.NumeralVariant = CreateRDLExpression(ExpressionType.Integer);
			}
			_NumeralVariant = new DesignExpression(this, _rdlStyle.NumeralVariant);
		}

		/// <summary>
		/// The DefaultValue strings on these properties are metadata only. Nothing in this class
		/// copies them into the expressions the constructor creates.
		/// </summary>
		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_FontStyle")]
		[LormeNix.Reporting.DesignerModel.Attributes.CategoryPriority(30)]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.TypeConverter(typeof(FontStyleConverter))]
		[System.ComponentModel.DefaultValue("Normal")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(40)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression FontStyle {
			get {
				return _FontStyle;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_FontFamily")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("Arial")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(10)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression FontFamily {
			get {
				return _FontFamily;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_FontSize")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("10pt")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(20)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression FontSize {
			get {
				return _FontSize;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_FontWeight")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("Normal")]
		[System.ComponentModel.TypeConverter(typeof(FontWeightConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(30)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression FontWeight {
			get {
				return _FontWeight;
			}
		}

		/// <summary>
		/// Format is grouped under the textbox category and uses Refresh rather than LiveUpdate
		/// preview. It is removed from every property list when SupportsFormat is false.
		/// </summary>
		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_Format")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Textbox")]
		[System.ComponentModel.DefaultValue("")]
		[System.ComponentModel.TypeConverter(typeof(FormatConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(15)]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.Refresh)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression Format {
			get {
				return _Format;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_TextDecoration")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("None")]
		[System.ComponentModel.TypeConverter(typeof(TextDecorationConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression TextDecoration {
			get {
				return _TextDecoration;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_TextAlign")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("General")]
		[System.ComponentModel.TypeConverter(typeof(TextAlignConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression TextAlign {
			get {
				return _TextAlign;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_VerticalAlign")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[LormeNix.Reporting.DesignerModel.Attributes.CategoryPriority(20)]
		[System.ComponentModel.DefaultValue("Top")]
		[System.ComponentModel.TypeConverter(typeof(VerticalAlignConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression VerticalAlign {
			get {
				return _VerticalAlign;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_Color")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("Black")]
		[System.ComponentModel.TypeConverter(typeof(ColorConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression Color {
			get {
				return _Color;
			}
		}

		/// <summary>
		/// Exposed as TextDirection, while the field, the engine member and the XML element are all
		/// named Direction. RemoveInappropriateProperties removes it by this property name, so a
		/// rename needs a matching change there. Its live preview mode is NotSupported and it has
		/// no FormatPainter attribute, unlike the text properties around it.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_Direction")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("LTR")]
		[System.ComponentModel.TypeConverter(typeof(DirectionConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.NotSupported)]
		public DesignExpression TextDirection {
			get {
				return _Direction;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignAppearance_Description_WritingMode")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Text")]
		[System.ComponentModel.DefaultValue("lr-tb")]
		[System.ComponentModel.TypeConverter(typeof(WritingModeConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression WritingMode {
			get {
				return _WritingMode;
			}
		}

		/// <summary>
		/// The background properties have no DefaultValue attribute, unlike the text properties
		/// above.
		/// </summary>
		[System.ComponentModel.Description("DesignerModel_DesignBackground_Description_BackgroundColor")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Background")]
		[LormeNix.Reporting.DesignerModel.Attributes.CategoryPriority(40)]
		[System.ComponentModel.TypeConverter(typeof(ColorConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression BackgroundColor {
			get {
				return _BackgroundColor;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignBackground_Description_BackgroundGradientType")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Background")]
		[System.ComponentModel.TypeConverter(typeof(GradientTypeConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression BackgroundGradientType {
			get {
				return _BackgroundGradientType;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignBackground_Description_BackgroundGradientEndColor")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Background")]
		[System.ComponentModel.TypeConverter(typeof(ColorConverter))]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression BackgroundGradientEndColor {
			get {
				return _BackgroundGradientEndColor;
			}
		}

		/// <summary>
		/// BackgroundImage carries no Hint attribute naming HintText. Instead, the HintText setter
		/// pushes the text to this wrapper.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.ExpandedOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.ExpandedOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.ExpandedOnly)]
		public DesignStyleBackgroundImage BackgroundImage {
			get {
				return _BackgroundImage;
			}
		}

		/// <summary>
		/// BorderStyle is the only border property whose expansion is visible; BorderColor and
		/// BorderWidth are marked NotVisible. All three are Comparable only when expanded.
		/// </summary>
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(9)]
		[LormeNix.Reporting.DesignerModel.Attributes.CategoryPriority(30)]
		[System.ComponentModel.Description("DesignerModel_LayoutDesignItem_Description_Border")]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.Comparable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.ExpandedOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignStyleBorderStyle BorderStyle {
			get {
				return _BorderStyle;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.Comparable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.ExpandedOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignStyleBorderColor BorderColor {
			get {
				return _BorderColor;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.Comparable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.ExpandedOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignStyleBorderWidth BorderWidth {
			get {
				return _BorderWidth;
			}
		}

		/// <summary>
		/// The four paddings are ordered in the grid by Priority 10 to 40, with LineHeight just
		/// after them at 42.
		/// </summary>
		[System.ComponentModel.Description("DesignerModel_DesignPadding_Description_PaddingLeft")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(10)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression PaddingLeft {
			get {
				return _PaddingLeft;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignPadding_Description_PaddingRight")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(20)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression PaddingRight {
			get {
				return _PaddingRight;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignPadding_Description_PaddingTop")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(30)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression PaddingTop {
			get {
				return _PaddingTop;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignPadding_Description_PaddingBottom")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(40)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression PaddingBottom {
			get {
				return _PaddingBottom;
			}
		}

		[System.ComponentModel.Description("DesignerModel_DesignStyle_Description_LineHeight")]
		[System.ComponentModel.Category("DesignerModel_CategoryName_Layout")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(42)]
		[LormeNix.Reporting.DesignerModel.Attributes.Hint(LormeNix.Reporting.DesignerModel.Attributes.HintMode.OverrideInherited, HintFromPropertyName="HintText")]
		[LormeNix.Reporting.DesignerModel.Attributes.LivePreview(LormeNix.Reporting.DesignerModel.Attributes.LivePreviewPropertyMode.LiveUpdate)]
		[LormeNix.Reporting.DesignerModel.Attributes.FormatPainter(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		public DesignExpression LineHeight {
			get {
				return _LineHeight;
			}
		}

		/// <summary>
		/// These five locale members have no category or description and are marked NotVisible.
		/// ToXml writes them only for element styles, never for presets.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignExpression Language {
			get {
				return _Language;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignExpression UnicodeBiDirectional {
			get {
				return _UnicodeBiDirectional;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignExpression Calendar {
			get {
				return _Calendar;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignExpression NumeralLanguage {
			get {
				return _NumeralLanguage;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public DesignExpression NumeralVariant {
			get {
				return _NumeralVariant;
			}
		}

		/// <summary>
		/// Reads and writes the engine style directly and raises a change only when the value
		/// differs, so assigning the same name twice notifies once. For element styles it is kept
		/// in the design list but removed from the comparison and format painter lists.
		/// </summary>
		[System.ComponentModel.Category("DesignerModel_CategoryName_Design")]
		[LormeNix.Reporting.DesignerModel.Attributes.CategoryPriority(0)]
		[System.ComponentModel.Description("DesignerModel_LayoutDesignItem_Description_Name")]
		[LormeNix.Reporting.DesignerModel.Attributes.Priority(0)]
		[LormeNix.Reporting.DesignerModel.Attributes.Comparable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.VisibleOnly)]
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public string Name {
			get {
				return _rdlStyle.Name;
			}
			set {
				if (_rdlStyle.Name != value) {
					_rdlStyle.Name = value;
					OnPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// Written by ToXml as the Sequence attribute for presets only. It does not count toward
		/// IsPopulated.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public int OrderSequence {
			get {
				return _rdlStyle.OrderSequence;
			}
			set {
				if (_rdlStyle.OrderSequence != value) {
					_rdlStyle.OrderSequence = value;
					OnPropertyChanged("OrderSequence");
				}
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public bool IsPreset {
			get {
				return _isPreset;
			}
		}

		/// <summary>
		/// True as soon as any wrapper reports populated or Name is non-empty, and evaluation stops
		/// at the first true term. OrderSequence, IsUserDefined and HintText do not count, so a
		/// style whose only setting is an OrderSequence of 3 is still unpopulated.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		internal override bool IsPopulated {
			get {
				return _LineHeight.IsPopulated || _Language.IsPopulated || _UnicodeBiDirectional.IsPopulated || _Calendar.IsPopulated || _NumeralLanguage.IsPopulated || _NumeralVariant.IsPopulated || !string.IsNullOrEmpty(Name) || _FontStyle.IsPopulated || _FontFamily.IsPopulated || _FontSize.IsPopulated || _FontWeight.IsPopulated || _Format.IsPopulated || _TextDecoration.IsPopulated || _TextAlign.IsPopulated || _VerticalAlign.IsPopulated || _Color.IsPopulated || _Direction.IsPopulated || _WritingMode.IsPopulated || _BackgroundColor.IsPopulated || _BackgroundGradientType.IsPopulated || _BackgroundGradientEndColor.IsPopulated || _BackgroundImage.IsPopulated || _BorderColor.IsPopulated || _BorderStyle.IsPopulated || _BorderWidth.IsPopulated || _PaddingLeft.IsPopulated || _PaddingTop.IsPopulated || _PaddingRight.IsPopulated || _PaddingBottom.IsPopulated;
			}
		}

		/// <summary>
		/// Raises OnNonDesignPropertyChanged, the same path HintText uses, while Name and
		/// OrderSequence raise OnPropertyChanged.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public bool IsUserDefined {
			get {
				return _rdlStyle.IsUserDefined;
			}
			set {
				if (_rdlStyle.IsUserDefined != value) {
					_rdlStyle.IsUserDefined = value;
					OnNonDesignPropertyChanged("IsUserDefined");
				}
			}
		}

		/// <summary>
		/// Gives code inside the assembly the engine style object, the same instance the wrappers
		/// and the UpdateBorder methods edit.
		/// </summary>
		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		internal global::LormeNix.Reporting.ReportEngine.Core.Style RdlStyle {
			get {
				return _rdlStyle;
			}
		}

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public IList<DesignExpression> BorderSettings {
			get {
				// The list is built on first access, and again after a border wrapper is replaced,
				// from the border wrappers current at that time. Its order is style, colour, width,
				// each as Default, Top, Bottom, Left, Right. For example, index 5 is the colour
				// Default and index 10 is the width Default, out of 15 entries.
				if (_borderSettings == null) {
					_borderSettings = new List<DesignExpression>(){
						_BorderStyle.Default,
						_BorderStyle.Top,
						_BorderStyle.Bottom,
						_BorderStyle.Left,
						_BorderStyle.Right,
						_BorderColor.Default,
						_BorderColor.Top,
						_BorderColor.Bottom,
						_BorderColor.Left,
						_BorderColor.Right,
						_BorderWidth.Default,
						_BorderWidth.Top,
						_BorderWidth.Bottom,
						_BorderWidth.Left,
						_BorderWidth.Right
					};
				}
				// The cached list itself is returned, so a caller that adds or removes entries
				// changes what later callers see, until an UpdateBorder method clears the cache.
				return _borderSettings;
			}
		}

		/// <summary>
		/// Backs HintText. The Hint attributes on most properties name HintText as their source,
		/// while the background image wrapper receives the value directly from the setter.
		/// </summary>
		private string _hintText;

		[LormeNix.Reporting.DesignerModel.Attributes.Expandable(LormeNix.Reporting.DesignerModel.Attributes.ExpansionMode.NotVisible)]
		public string HintText {
			get {
				return _hintText;
			}
			set {
				// A value is stored and forwarded only when it differs. The background image
				// wrapper is updated before the notification, so listeners find it already in
				// step.
				if (_hintText != value) {
					_hintText = value;
					_BackgroundImage.OverrideInheritHintText = _hintText;
					OnNonDesignPropertyChanged("HintText");
				}
			}
		}

		/// <summary>
		/// Passes forDesign as true, which keeps Name for element styles. The removal rules are in
		/// RemoveInappropriateProperties.
		/// </summary>
		public override List<DesignProperty> GetDesignProperties()
		{
			return RemoveInappropriateProperties(base.GetDesignProperties(), true);
		}

		/// <summary>
		/// Passes forDesign as false, so Name is not among the comparison properties of an element
		/// style.
		/// </summary>
		internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
		{
			return RemoveInappropriateProperties(base.GetComparisonProperties(beingExpanded), false);
		}

		/// <summary>
		/// Also passes forDesign as false, so the format painter list of an element style excludes
		/// Name.
		/// </summary>
		internal override List<DesignProperty> GetFormatPainterProperties()
		{
			return RemoveInappropriateProperties(base.GetFormatPainterProperties(), false);
		}

		/// <summary>
		/// Which attributes and elements are written, and in what order, depends on _isPreset.
		/// IsSameStyle compares this output as text, so reordering these writes changes which
		/// styles are treated as the same.
		/// </summary>
		internal override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement(XmlStartElementTag);
			// Presets get Name and Sequence as attributes, followed by exactly seventeen property
			// elements written through SerializeDefault. Direction, WritingMode, the five locale
			// members and the background image are not written. Format is written whatever the
			// parent is.
			if (_isPreset) {
				writer.WriteAttributeString("Name", Name);
				// The invariant culture keeps the Sequence text independent of the current
				// culture's number formatting.
				writer.WriteAttributeString("Sequence", OrderSequence.ToString(CultureInfo.InvariantCulture));
				RdlPersistenceHelper.SerializeDefault(writer, "FontFamily", _FontFamily);
				RdlPersistenceHelper.SerializeDefault(writer, "FontSize", _FontSize);
				RdlPersistenceHelper.SerializeDefault(writer, "FontWeight", _FontWeight);
				RdlPersistenceHelper.SerializeDefault(writer, "FontStyle", _FontStyle);
				RdlPersistenceHelper.SerializeDefault(writer, "Format", _Format);
				RdlPersistenceHelper.SerializeDefault(writer, "TextDecoration", _TextDecoration);
				RdlPersistenceHelper.SerializeDefault(writer, "TextAlign", _TextAlign);
				RdlPersistenceHelper.SerializeDefault(writer, "VerticalAlign", _VerticalAlign);
				RdlPersistenceHelper.SerializeDefault(writer, "Color", _Color);
				RdlPersistenceHelper.SerializeDefault(writer, "BackgroundGradientType", _BackgroundGradientType);
				RdlPersistenceHelper.SerializeDefault(writer, "BackgroundGradientEndColor", _BackgroundGradientEndColor);
				RdlPersistenceHelper.SerializeDefault(writer, "BackgroundColor", _BackgroundColor);
				RdlPersistenceHelper.SerializeDefault(writer, "PaddingLeft", _PaddingLeft);
				RdlPersistenceHelper.SerializeDefault(writer, "PaddingTop", _PaddingTop);
				RdlPersistenceHelper.SerializeDefault(writer, "PaddingRight", _PaddingRight);
				RdlPersistenceHelper.SerializeDefault(writer, "PaddingBottom", _PaddingBottom);
				RdlPersistenceHelper.SerializeDefault(writer, "LineHeight", _LineHeight);
			} else {
				// Element styles need a link to an owner report at this point. That report's
				// language source is passed along with the Language expression below.
				string defaultStyleLanguage = Link.OwnerReport.Language.Source;
				// In this branch FontStyle is written before FontFamily, the reverse of the preset
				// branch, and every member uses Serialize instead of SerializeDefault.
				RdlPersistenceHelper.Serialize(writer, "FontStyle", _FontStyle);
				RdlPersistenceHelper.Serialize(writer, "FontFamily", _FontFamily);
				RdlPersistenceHelper.Serialize(writer, "FontSize", _FontSize);
				RdlPersistenceHelper.Serialize(writer, "FontWeight", _FontWeight);
				// Format is written only for textbox or axis parents, which matches the property
				// being hidden from the lists for other parents.
				if (SupportsFormat()) {
					RdlPersistenceHelper.Serialize(writer, "Format", _Format);
				}
				RdlPersistenceHelper.Serialize(writer, "TextDecoration", _TextDecoration);
				RdlPersistenceHelper.Serialize(writer, "TextAlign", _TextAlign);
				RdlPersistenceHelper.Serialize(writer, "VerticalAlign", _VerticalAlign);
				RdlPersistenceHelper.Serialize(writer, "Color", _Color);
				RdlPersistenceHelper.Serialize(writer, "Direction", _Direction);
				RdlPersistenceHelper.Serialize(writer, "WritingMode", _WritingMode);
				RdlPersistenceHelper.Serialize(writer, "BackgroundGradientType", _BackgroundGradientType);
				RdlPersistenceHelper.Serialize(writer, "BackgroundGradientEndColor", _BackgroundGradientEndColor);
				RdlPersistenceHelper.Serialize(writer, "BackgroundColor", _BackgroundColor);
				RdlPersistenceHelper.Serialize(writer, "PaddingLeft", _PaddingLeft);
				RdlPersistenceHelper.Serialize(writer, "PaddingTop", _PaddingTop);
				RdlPersistenceHelper.Serialize(writer, "PaddingRight", _PaddingRight);
				RdlPersistenceHelper.Serialize(writer, "PaddingBottom", _PaddingBottom);
				RdlPersistenceHelper.Serialize(writer, "LineHeight", _LineHeight);
				RdlPersistenceHelper.Serialize(writer, "Language", _Language, defaultStyleLanguage);
				// Three element names differ from their property names: UnicodeBiDi,
				// NumericalLanguage and NumericalVariant.
				RdlPersistenceHelper.Serialize(writer, "UnicodeBiDi", _UnicodeBiDirectional);
				RdlPersistenceHelper.Serialize(writer, "Calendar", _Calendar);
				RdlPersistenceHelper.Serialize(writer, "NumericalLanguage", _NumeralLanguage);
				RdlPersistenceHelper.Serialize(writer, "NumericalVariant", _NumeralVariant);
				RdlPersistenceHelper.Serialize(writer, _BackgroundImage);
			}
			// Borders are written last in both layouts, in the order colour, style, width.
			RdlPersistenceHelper.Serialize(writer, _BorderColor);
			RdlPersistenceHelper.Serialize(writer, _BorderStyle);
			RdlPersistenceHelper.Serialize(writer, _BorderWidth);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Returns an empty string for every style, so it carries nothing that could tell two
		/// styles apart; IsSameStyle does that.
		/// </summary>
		public override string ToString()
		{
			return string.Empty;
		}

		public override object Clone()
		{
			// After the base clone, OrderSequence, IsUserDefined and HintText are copied through
			// their setters. Each one notifies on the copy only when its value differs from what
			// the base clone left. Setting HintText this way also passes the text to the copy's
			// background image wrapper.
			DesignStyle designStyle = (base.Clone() as DesignStyle);
			designStyle.OrderSequence = OrderSequence;
			designStyle.IsUserDefined = IsUserDefined;
			designStyle.HintText = HintText;
			return designStyle;
		}

		public override BaseDesignItem GetDocumentPathRoot()
		{
			// A preset is its own document path root; an element style defers to the base class.
			if (_isPreset) {
				return this;
			}
			return base.GetDocumentPathRoot();
		}

		/// <summary>
		/// Returns true if the styleToCompare is the same
		/// </summary>
		/// <param name="styleToCompare"></param>
		/// <returns></returns>
		public bool IsSameStyle(DesignStyle styleToCompare)
		{
			// Both styles are written with ToXml to strings and compared as text, so a match needs
			// identical output: the same layout, the same attribute values, including a preset's
			// Name, and the same element order. A preset never matches an element style, because
			// only presets write attributes on the Style element. A null argument gives false.
			if (styleToCompare != null) {
				StringBuilder sb = new StringBuilder();
				// The writer is disposed before the builder is read, which flushes its buffered
				// output into the builder.
				using (XmlWriter writer = XmlWriter.Create(sb)) {
					styleToCompare.ToXml(writer);
				}
				string styleToCompareXml = sb.ToString();
				
				//this
				sb = new StringBuilder();
				// Here this style is written the same way; the order of the two serialisations has
				// no effect on the result.
				using (XmlWriter writer = XmlWriter.Create(sb)) {
					this.ToXml(writer);
				}
				return (sb.ToString() == styleToCompareXml);								
			} else {
				return false;
			}
		}
				
		public void UpdateBorderStyle(DesignStyleBorderStyle newBorderStyle)
		{
			//update our localised variable, RDL link value & property grid
			_BorderStyle = newBorderStyle;
			// Without clearing the cache, BorderSettings would keep returning the expressions of
			// the replaced wrapper.
			_borderSettings = null;
			// The as cast gives null when the new wrapper's link is of another type, which leaves
			// the engine style with a null border style.
			_rdlStyle.BorderStyle = newBorderStyle.Link as StyleBorderStyle;
			OnPropertyChanged("BorderStyle");
		}
		
		public void UpdateBorderColour(DesignStyleBorderColor newBorderColour)
		{
			//update our localised variable, RDL link value & property grid
			_BorderColor = newBorderColour;
			// Clearing the cache here also rebuilds the style and width entries of BorderSettings,
			// because the whole list is recreated.
			_borderSettings = null;
			// The engine style now shares the new wrapper's link. A link of another type becomes
			// null through the as cast.
			_rdlStyle.BorderColor = newBorderColour.Link as StyleBorderColor;
			OnPropertyChanged("BorderColor");
		}
		
		public void UpdateBorderWidth(DesignStyleBorderWidth newBorderWidth)
		{
			//update our localised variable, RDL link value & property grid
			_BorderWidth = newBorderWidth;
			// The same three steps as the other border updates. The width wrapper feeds entries 10
			// to 14 of the rebuilt BorderSettings list.
			_borderSettings = null;
			_rdlStyle.BorderWidth = newBorderWidth.Link as StyleBorderWidth;
			OnPropertyChanged("BorderWidth");
		}

		/// <summary>
		/// Edits the list in place and returns it. Presets lose the background image category,
		/// TextDirection and WritingMode in every list. Element styles lose Name only when
		/// forDesign is false. Any style whose parent is not a textbox or axis loses Format. For
		/// example, an element style on a textbox loses only Name from its format painter list.
		/// </summary>
		private List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties, bool forDesign)
		{
			if (_isPreset) {
				ObservableItem.RemoveCategoryProperties(properties, "DesignerModel_CategoryName_BackgroundImage");
				ObservableItem.RemoveProperty(properties, "TextDirection", typeof(DesignExpression));
				ObservableItem.RemoveProperty(properties, "WritingMode", typeof(DesignExpression));
			} else if (!forDesign) {
				// This is an else-if, so a preset keeps Name in all three lists.
				ObservableItem.RemoveProperty(properties, "Name", typeof(string));
			}
			if (!SupportsFormat()) {
				ObservableItem.RemoveProperty(properties, "Format", typeof(DesignExpression));
			}
			return properties;
		}

		private bool SupportsFormat()
		{
			// Checks only the type of DesignParent. The result is used both to hide Format from
			// the lists and to decide whether ToXml writes Format for element styles.
			return ((DesignParent is DesignTextbox) || (DesignParent is DesignAxis));
		}
	}
}
