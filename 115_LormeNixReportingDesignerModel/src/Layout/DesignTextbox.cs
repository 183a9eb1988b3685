using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using System.Xml;
using System.ComponentModel;
using ReportEngine = LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.DesignerModel.Layout
{
  #region DesignTextbox

  /// <summary>
  /// A Design time 'facade' for the RDL Textbox object.
  /// </summary>
  [Serializable]
  public class DesignTextbox : LayoutDesignItem
  {
    #region Constructor

    /// <summary>
    /// Constructor for creating the DesignTextbox object
    /// </summary>
    /// <param name="parent">Parent DesignItem (visual) of this control</param>
    /// <param name="rdlTextbox">The RDL Textbox that exists within the report DOM</param>
    public DesignTextbox(BaseDesignItem parent, Textbox rdlTextbox)
      : base(parent, rdlTextbox)
    {
      _rdlTextbox = rdlTextbox;

      // Every optional RDL expression is created when it is missing, so the wrapped expressions
      // below are never null and later code can read their Expression without null checks.
      if (_rdlTextbox.Value == null)
      {
        _rdlTextbox.Value = CreateRDLExpression(ExpressionType.String);
      }
      _Value = new DesignExpression(this, _rdlTextbox.Value);

      if (_rdlTextbox.ToggleImage == null)
      {
        _rdlTextbox.ToggleImage = CreateRDLToggleImage();
      }
      _ToggleImage = new DesignToggleImage(this, _rdlTextbox.ToggleImage);

      if (_rdlTextbox.AllowEdit == null)
      {
        _rdlTextbox.AllowEdit = CreateRDLExpression(ExpressionType.Boolean);
      }
      _allowEdit = new DesignExpression(this, _rdlTextbox.AllowEdit);

      if (_rdlTextbox.ActivePreviewValues == null)
      {
        _rdlTextbox.ActivePreviewValues = CreateRDLActivePreviewValues();
      }
      _activePreviewValues = new DesignActivePreviewValues(this, _rdlTextbox.ActivePreviewValues);

      // This must run after the RDL textbox is assigned, because it reads Angle from it and may
      // write CanGrow and CanShrink back into it.
      UpdateCanGrowAndShrink();

      if (_rdlTextbox.MaximumAllowedHeight == null)
      {
        _rdlTextbox.MaximumAllowedHeight = CreateRDLExpression(ExpressionType.ReportUnit);
      }
      _maximumAllowedHeight = new DesignExpression(this, _rdlTextbox.MaximumAllowedHeight);

      if (_rdlTextbox.MinimumAllowedHeight == null)
      {
        _rdlTextbox.MinimumAllowedHeight = CreateRDLExpression(ExpressionType.ReportUnit);
      }
      _minimumAllowedHeight = new DesignExpression(this, _rdlTextbox.MinimumAllowedHeight);

      if (_rdlTextbox.MinimumAllowedWidth == null)
      {
        _rdlTextbox.MinimumAllowedWidth = CreateRDLExpression(ExpressionType.ReportUnit);
      }
      _minimumAllowedWidth = new DesignExpression(this, _rdlTextbox.MinimumAllowedWidth);

      if (_rdlTextbox.MinimumFontSize == null)
      {
        _rdlTextbox.MinimumFontSize = CreateRDLExpression(ExpressionType.ReportUnit);
      }
      _minimumFontSize = new DesignExpression(this, _rdlTextbox.MinimumFontSize);

      if (_rdlTextbox.MaximumFontSize == null)
      {
        _rdlTextbox.MaximumFontSize = CreateRDLExpression(ExpressionType.ReportUnit);
      }
      _maximumFontSize = new DesignExpression(this, _rdlTextbox.MaximumFontSize);

      if (_rdlTextbox.DisplayTrailingSpaces == null)
      {
        _rdlTextbox.DisplayTrailingSpaces = CreateRDLExpression(ExpressionType.Boolean);
      }
      _displayTrailingSpaces = new DesignExpression(this, _rdlTextbox.DisplayTrailingSpaces);

      // Records the split behaviour in force at load time so that turning CanGrow off and on again
      // restores it instead of leaving Default.
      _previousTextSplitBehavior = _rdlTextbox.TextSplitBehaviour;

      // Runs after _allowEdit and _Value exist, because it reads both; the change handlers below
      // then keep the flags current.
      UpdateActivePreviewControls();

      // Both subscriptions feed OnExpressionChanged, which recomputes the active preview flags
      // whenever either expression changes, including edits made directly on the expression
      // objects rather than through these properties.
      _Value.PropertyChanged += OnExpressionChanged;
      _allowEdit.PropertyChanged += OnExpressionChanged;
    }
    #endregion

    #region Properties

    /// <summary>
    /// The RDL Textbox that exists within the report DOM.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public Textbox RdlTextBox
    {
      get { return _rdlTextbox; }
    }

    #region Value
    /// <summary>
    /// Gets or sets the initial value of the textbox.
    /// </summary>
    /// <value>The value of the 'Value' Element.</value>
    [CategoryPriority(1)]
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_Value")]
    [Priority(10)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    public DesignExpression Value
    {
      get { return _Value; }
      set
      {
        if (_Value.Expression != value.Expression)
        {
          _Value.Expression = value.Expression;
          OnPropertyChanged("Value");
        }
      }
    }
    #endregion

    #region MaximumRotationAngleDegrees
    /// <summary>
    /// Gets the maximum angle of rotation for this textbox in degrees.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public double MaximumRotationAngleDegrees
    {
      get { return MaximumRotationAngle; }
    }
    #endregion

    #region MinimumRotationAngleDegrees
    /// <summary>
    /// Gets the minimum angle of rotation for this textbox in degrees.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public double MinimumRotationAngleDegrees
    {
      get { return MinimumRotationAngle; }
    }
    #endregion

    #region RotationAngleIncrement
    /// <summary>
    /// Gets the size of increment applied to the rotation angle when using the increase and decrease angle buttons.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public double RotationAngleIncrement
    {
      // This returns 90 inside an arranged parent to match the Angle setter, which rejects any
      // value that is not a multiple of 90 there.
      get
      {
        //  when the textbox is being arranged by parent the angle of separate
        //  textboxes must be 90 degrees apart / same orientation
        if (IsArrangedByParent)
        {
          return 90;
        }

        // in other cases we use 1 degree
        return 1;
      }
    }
    #endregion

    #region Angle
    /// <summary>
    /// Angle of the visual item.
    /// </summary>
    [CategoryPriority(10)]
    [Category("DesignerModel_CategoryName_SizePosition")]
    [Description("DesignerModel_DesignTextbox_Description_Angle")]
    [Expandable(ExpansionMode.VisibleOnly)]
    [DefaultValue(0.0)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public override double Angle
    {
      get
      {
        return _rdlTextbox.Angle;
      }

      set
      {
        // The range check and clamp apply only when the value differs, so setting the current
        // angle again never throws, even inside a cell.
        if (_rdlTextbox.Angle != value)
        {
          // not valid to change angle if the textbox is inside a cell, 
          // it must remain aligned to 90 degree intervals
          if (IsArrangedByParent && (value % 90) != 0)
          {
            throw new InvalidOperationException(ReportingResourceHelper.GetResourceString(
              "DesignerModel_AngleProperty_CellError"));
          }

          // Values outside the allowed rotation range are clamped rather than rejected, so the
          // stored angle can differ from the value the caller passed in.
          _rdlTextbox.Angle = Math.Min(Math.Max(value, MinimumRotationAngle), MaximumRotationAngle);

          OnPropertyChanged("Angle");

          // A non right angle switches off CanGrow and CanShrink as a side effect of setting the
          // angle.
          UpdateCanGrowAndShrink();
        }
      }
    }
    #endregion

    #region IsRotatableItem

    /// <summary>
    /// Identifies if the textbox can be rotated or not.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public override bool IsRotatableItem
    {
      //  textboxes can be rotated
      get { return true; }
    }

    #endregion

    #region LayoutRotation

    /// <summary>
    /// Identifies if rotation by layout transform should be used.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public override bool LayoutRotation
    {
      // Layout-transform rotation is used only for free-standing textboxes; arranged textboxes are
      // rotated when drawn, which is why DrawingCommands passes the negated angle only in that
      // case.
      get { return !IsArrangedByParent; }
    }

    #endregion

    #region CanGrow
    /// <summary>
    /// Gets a value indicating whether this textbox can expand in height if it contains 
    /// more text than can be displayed in the initial height.
    /// </summary>
    /// <value><c>true</c> if this instance can grow; otherwise, <c>false</c>.</value>
    [CategoryPriority(1)]
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_CanGrow")]
    [Priority(20)]
    [DefaultValue(false)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public bool CanGrow
    {
      get { return _rdlTextbox.CanGrow; }
      set
      {
        if (_rdlTextbox.CanGrow != value)
        {
          _rdlTextbox.CanGrow = value;
          OnPropertyChanged("CanGrow");

          // Turning CanGrow on restores the split behaviour saved when it was last turned off, or
          // the one loaded with the textbox.
          if (_rdlTextbox.CanGrow)
          {
            TextSplitBehaviour = _previousTextSplitBehavior;
          }
          else
          {
            // The current split behaviour is saved before being forced to Default, because without
            // growth only Default applies and the saved value is needed to restore it later.
            _previousTextSplitBehavior = TextSplitBehaviour;
            TextSplitBehaviour = TextSplitBehaviour.Default;
          }
          // AllowMaximumHeight depends on both CanGrow and TextSplitBehaviour, so it is re-raised
          // here and again in the TextSplitBehaviour setter.
          OnNonDesignPropertyChanged("AllowMaximumHeight");
        }
      }
    }
    #endregion

    #region AllowMaximumHeight
    /// <summary>
    /// If the textbox can grow, and the split behaviour is not allow splitting, a maximum allowed height can be set
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    [FormatPainter(ExpansionMode.NotVisible)]
    public bool AllowMaximumHeight
    {
      get
      {
        // A maximum height is only meaningful when the textbox grows and keeps the Default split
        // behaviour.
        return _rdlTextbox.CanGrow && (_rdlTextbox.TextSplitBehaviour == TextSplitBehaviour.Default);
      }
    }
    #endregion

    #region TextSplitBehaviour
    /// <summary>
    /// Gets or sets how the textbox can be split between pages.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_TextSplitBehaviour")]
    [TypeConverter(typeof(TextSplitBehaviourConverter))]
    [DefaultValue(TextSplitBehaviour.Default)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public TextSplitBehaviour TextSplitBehaviour
    {
      get
      {
        return _rdlTextbox.TextSplitBehaviour;
      }
      set
      {
        if (_rdlTextbox.TextSplitBehaviour != value)
        {
          _rdlTextbox.TextSplitBehaviour = value;
          OnPropertyChanged("TextSplitBehaviour");
          OnNonDesignPropertyChanged("AllowMaximumHeight");
        }
      }
    }
    #endregion

    #region MaximumAllowedHeight
    /// <summary>
    /// Gets or sets an expression that defines the maximum height within which this textbox can expand.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_MaximumAllowedHeight")]
    [Hint("DesignerModel_Hint_AllowedDimension")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression MaximumAllowedHeight
    {
      get { return _maximumAllowedHeight; }
      set
      {
        // Changes are silently ignored while CanGrow is off, and ToXml also skips this value in
        // that state.
        if (_rdlTextbox.CanGrow && _maximumAllowedHeight.Expression != value.Expression)
        {
          _maximumAllowedHeight.Expression = value.Expression;
          OnPropertyChanged("MaximumAllowedHeight");
        }
      }
    }
    #endregion

    #region CanShrink
    /// <summary>
    /// Gets a value indicating whether this textbox's height can expand and contract, 
    /// as well as expand, depending on the number of lines of text displayed.
    /// </summary>
    /// <value><c>true</c> if this instance can shrink; otherwise, <c>false</c>.</value>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_CanShrink")]
    [DefaultValue(false)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public bool CanShrink
    {
      get
      {
        return _rdlTextbox.CanShrink;
      }
      set
      {
        if (_rdlTextbox.CanShrink != value)
        {
          _rdlTextbox.CanShrink = value;
          OnPropertyChanged("CanShrink");
        }
      }
    }
    #endregion

    #region MinimumAllowedHeight
    /// <summary>
    /// Gets or sets an expression that defines the minimum height within which this textbox can shrink.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_MinimumAllowedHeight")]
    [Hint("DesignerModel_Hint_AllowedDimension")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression MinimumAllowedHeight
    {
      get { return _minimumAllowedHeight; }
      set
      {
        // Ignored while CanShrink is off; MinimumAllowedWidth follows the same rule, and ToXml
        // writes neither unless CanShrink is on.
        if (_rdlTextbox.CanShrink && _minimumAllowedHeight.Expression != value.Expression)
        {
          _minimumAllowedHeight.Expression = value.Expression;
          OnPropertyChanged("MinimumAllowedHeight");
        }
      }
    }
    #endregion

    #region MinimumAllowedWidth
    /// <summary>
    /// Gets or sets an expression that defines the minimum width within which this textbox can shrink.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_MinimumAllowedWidth")]
    [Hint("DesignerModel_Hint_AllowedDimension")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression MinimumAllowedWidth
    {
      get { return _minimumAllowedWidth; }
      set
      {
        if (_rdlTextbox.CanShrink && _minimumAllowedWidth.Expression != value.Expression)
        {
          _minimumAllowedWidth.Expression = value.Expression;
          OnPropertyChanged("MinimumAllowedWidth");
        }
      }
    }
    #endregion

    #region AutoFitText
    /// <summary>
    /// Gets whether the text in the textbox can be automatically adjusted in size. 
    /// This can be used with CanGrow or CanShrink to determine the appropriate height of the textbox.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_AutoFitText")]
    [DefaultValue(false)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public bool AutoFitText
    {
      get
      {
        return _rdlTextbox.AutoFitText;
      }
      set
      {
        if (_rdlTextbox.AutoFitText != value)
        {
          _rdlTextbox.AutoFitText = value;
          OnPropertyChanged("AutoFitText");
        }
      }
    }
    #endregion

    #region MinimumFontSize
    /// <summary>
    /// An expression that defines the minimum font size used when <see cref="AutoFitText"/> is <c>True</c>.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_MinimumFontSize")]
    [Hint("DesignerModel_Hint_AllowedDimension")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression MinimumFontSize
    {
      get { return _minimumFontSize; }
      set
      {
        // Font size limits can only be changed while AutoFitText is on; otherwise the assignment
        // has no effect.
        if (_rdlTextbox.AutoFitText && _minimumFontSize.Expression != value.Expression)
        {
          _minimumFontSize.Expression = value.Expression;
          OnPropertyChanged("MinimumFontSize");
        }
      }
    }
    #endregion

    #region MaximumFontSize
    /// <summary>
    /// An expression that defines the maximum font size used when <see cref="AutoFitText"/> is <c>True</c>.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_MaximumFontSize")]
    [Hint("DesignerModel_Hint_AllowedDimension")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression MaximumFontSize
    {
      get { return _maximumFontSize; }
      set
      {
        if (_rdlTextbox.AutoFitText && _maximumFontSize.Expression != value.Expression)
        {
          _maximumFontSize.Expression = value.Expression;
          OnPropertyChanged("MaximumFontSize");
        }
      }
    }
    #endregion

    #region TextTrimming
    /// <summary>
    /// Gets or sets how the textbox will trim text when the textbox is too small to display it.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_TextTrimming")]
    [TypeConverter(typeof(TextTrimmingConverter))]
    [DefaultValue(System.Windows.TextTrimming.None)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public System.Windows.TextTrimming TextTrimming
    {
      get { return _rdlTextbox.TextTrimming; }
      set
      {
        if (_rdlTextbox.TextTrimming != value)
        {
          _rdlTextbox.TextTrimming = value;
          OnPropertyChanged("TextTrimming");
        }
      }
    }
    #endregion

    #region IsCanGrowAndShrinkEnabled
    /// <summary>
    /// Gets a value to indicate whether CanGrow and CanShrink are enabled.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public bool IsCanGrowAndShrinkEnabled
    {
      get { return _isCanGrowAndShrinkEnabled; }

      set
      {
        if (_isCanGrowAndShrinkEnabled != value)
        {
          _isCanGrowAndShrinkEnabled = value;
          OnPropertyChanged("IsCanGrowAndShrinkEnabled");
        }
      }
    }
    #endregion

    #region DisplayTrailingSpaces

    /// <summary>
    /// An expression that defines whether trailing spaces in the text are displayed.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_DisplayTrailingSpaces")]
    [TypeConverter(typeof(BoolExpressionConverter))]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public DesignExpression DisplayTrailingSpaces
    {
      get
      {
        return _displayTrailingSpaces;
      }
      set
      {
        if (_displayTrailingSpaces.Expression != value.Expression)
        {
          _displayTrailingSpaces.Expression = value.Expression;
          OnPropertyChanged("DisplayTrailingSpaces");
        }
      }
    }

    #endregion

    #region LineBreakBehaviour

    /// <summary>
    /// Gets or sets an adornment for text located at line breaks.
    /// </summary>
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_LineBreakBehaviour")]
    [TypeConverter(typeof(LineBreakBehaviourConverter))]
    [DefaultValue(LineBreakBehaviour.None)]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public LineBreakBehaviour LineBreakBehaviour
    {
      get { return _rdlTextbox.LineBreakBehaviour; }
      set
      {
        if (_rdlTextbox.LineBreakBehaviour != value)
        {
          _rdlTextbox.LineBreakBehaviour = value;
          OnPropertyChanged("LineBreakBehaviour");
        }
      }
    }


    #endregion LineBreakBehaviour

    #region HideDuplicates

    /// <summary>
    /// An expression that defines the scope for which to show the textbox only once, hiding any subsequent duplicates
    /// </summary>
    [CategoryPriority(70)]
    [Category("DesignerModel_CategoryName_Textbox")]
    [Description("DesignerModel_DesignTextbox_Description_HideDuplicates")]
    [LivePreview(LivePreviewPropertyMode.Refresh)]
    [FormatPainter(ExpansionMode.VisibleOnly)]
    public string HideDuplicates
    {
      get { return _rdlTextbox.HideDuplicates; }
      set
      {
        if (_rdlTextbox.HideDuplicates != value)
        {
          _rdlTextbox.HideDuplicates = value;
          OnPropertyChanged("HideDuplicates");
        }
      }
    }

    #endregion HideDuplicates

    #region ToggleImage

    /// <summary>
    /// Gets the image to use for toggling to expand this textbox.
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public DesignToggleImage ToggleImage
    {
      get { return _ToggleImage; }
    }

    #endregion ToggleImage

    #region DataElementStyle

    /// <summary>
    /// How to represent this textbox in the RDL's XML element.
    /// </summary>
    [Category("DesignerModel_CategoryName_XML")]
    [Description("DesignerModel_DesignTextbox_Description_DataElementStyle")]
    [TypeConverter(typeof(DataElementStyleConverter))]
    [Priority(30)]
    [DefaultValue(DataElementStyleEnum.Auto)]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    public DataElementStyleEnum DataElementStyle
    {
      get { return _rdlTextbox.OverrideDataElementStyle; }
      set
      {
        if (_rdlTextbox.OverrideDataElementStyle != value)
        {
          _rdlTextbox.OverrideDataElementStyle = value;
          OnPropertyChanged("DataElementStyle");
        }
      }
    }

    #endregion

    #region IsToggle

    /// <summary>
    /// Gets or sets whether this textbox is initially shown or hidden.
    /// </summary>
    /// <remarks>
    /// This property represents the ToggleInitial element in RDL.
    /// </remarks>
    [Expandable(ExpansionMode.NotVisible)]
    public bool IsToggle
    {
      get { return _rdlTextbox.IsToggle; }
      set
      {
        if (_rdlTextbox.IsToggle != value)
        {
          _rdlTextbox.IsToggle = value;
          OnPropertyChanged("IsToggle");
        }
      }
    }

    #endregion IsToggle

    #region DrawingCommands

    /// <summary>
    /// Produces a sequence of instructions needed to draw this textbox on the design surface.
    /// </summary>
    /// <remarks>
    ///  The textbox will only draw its trimmed text with no visible trimming, an expanded textbox may have additional text on subsequent pages.
    ///  Trimming is also ignored for textboxes in a column cell.
    /// </remarks>
    [Expandable(ExpansionMode.NotVisible)]
    public override ICollection<DrawCommand> DrawingCommands
    {
      get
      {
        List<DrawCommand> items = new List<DrawCommand>();
        StyleInfo style = ResolvedStyle;

        DrawingHelper.AppendBackgroundCommands(items, this, style);

        string name = _Value.Expression;

        // An empty Value draws only the background and border, with no text command.
        if (!string.IsNullOrEmpty(name))
        {
          Rect bounds = new Rect(0, 0, CanvasWidth, CanvasHeight);
          // The angle is passed negated for drawing, and as zero when the layout transform already
          // applies the rotation.
          double angle = LayoutRotation ? 0.0 : (Angle * -1.0);
          // Trailing spaces are shown only when DisplayTrailingSpaces evaluates to true at design
          // time; anything else falls back to false.
          if (DisplayTrailingSpaces.DesignTimeEvaluateBool(false))
          {
            name = Textbox.AddNonBreakingTrailingSpaces(name);
          }

          items.Add(PageDrawing.CreateDesignTimeStringDrawCommand(style, bounds, name, angle, IsArrangedByParent, TextTrimming));
        }

        DrawingHelper.AppendBorderCommands(items, this, style);

        return items;
      }
    }
    #endregion

    #region AllowEdit

    /// <summary>
    /// An expression that defines if, when this control is used in the active preview, it can be edited.
    /// </summary>
    [CategoryPriority(98)]
    [Category("DesignerModel_CategoryName_Behaviour")]
    [Description("DesignerModel_DesignTextbox_Description_AllowEdit")]
    [TypeConverter(typeof(BoolExpressionConverter))]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    public DesignExpression AllowEdit
    {
      get { return _allowEdit; }
      set
      {
        if (_allowEdit.Expression != value.Expression)
        {
          _allowEdit.Expression = value.Expression;
          OnPropertyChanged("AllowEdit");
          UpdateActivePreviewControls();
        }
      }
    }

    #endregion

    #region CanSaveData

    /// <summary>
    /// Whether this control can save data to a dataset, during Active Preview
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public bool CanSaveData
    {
      get { return _canSaveData; }

      set
      {
        if (_canSaveData != value)
        {
          _canSaveData = value;
          OnPropertyChanged("CanSaveData");
        }
      }
    }

    #endregion

    #region AllowMultiline
    /// <summary>
    /// Whether this control can create multiline data in its dataset, during Active Preview
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public bool AllowMultiline
    {
      get { return _allowMultiline; }

      set
      {
        if (_allowMultiline != value)
        {
          _allowMultiline = value;
          OnPropertyChanged("AllowMultiline");
        }
      }
    }

    #endregion

    #region CanSetActivePreviewValues
    /// <summary>
    /// Whether the control allows the assignment of active preview values
    /// </summary>
    [Expandable(ExpansionMode.NotVisible)]
    public bool CanSetActivePreviewValues
    {
      get { return _canSetActivePreviewValues; }

      set
      {
        if (_canSetActivePreviewValues != value)
        {
          _canSetActivePreviewValues = value;
          OnPropertyChanged("CanSetActivePreviewValues");
        }
      }
    }

    #endregion

    #region MultilineEdit
    /// <summary>
    /// An expression that defines if, when this control is used in the active preview, it can be edited with multiple lines.
    /// </summary>
    [Category("DesignerModel_CategoryName_Behaviour")]
    [Description("DesignerModel_DesignTextbox_Description_MultilineEdit")]
    [DefaultValue(false)]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    public bool MultilineEdit
    {
      get { return _rdlTextbox.MultilineEdit; }
      set
      {
        if (_rdlTextbox.MultilineEdit != value)
        {
          _rdlTextbox.MultilineEdit = value;
          OnPropertyChanged("MultilineEdit");
        }
      }
    }

    #endregion

    #region SaveToDataSet
    /// <summary>
    /// An expression that defines if, when this control is used in the active preview, the items data is saved to the dataset.
    /// </summary>
    [Category("DesignerModel_CategoryName_Behaviour")]
    [Description("DesignerModel_DesignTextbox_Description_SaveToDataSet")]
    [DefaultValue(false)]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    public bool SaveToDataSet
    {
      get { return _rdlTextbox.SaveToDataSet; }
      set
      {
        if (_rdlTextbox.SaveToDataSet != value)
        {
          _rdlTextbox.SaveToDataSet = value;
          OnPropertyChanged("SaveToDataSet");
        }
      }
    }

    #endregion

    #region ActivePreviewValues

    [Category("DesignerModel_CategoryName_Behaviour")]
    [Description("DesignerModel_DesignTextbox_Description_ActivePreviewValues")]
    [Expandable(ExpansionMode.VisibleOnly)]
    [Comparable(ExpansionMode.NotVisible)]
    [LivePreview(LivePreviewPropertyMode.NotSupported)]
    public DesignActivePreviewValues ActivePreviewValues
    {
      get { return _activePreviewValues; }
      set
      {
        // The comparison is by reference, so assigning a different object with identical content
        // still replaces the value and raises a change notification.
        if (!Object.ReferenceEquals(_activePreviewValues, value))
        {
          _activePreviewValues = value;
          OnPropertyChanged("ActivePreviewValues");
        }
      }
    }

    #endregion

    #region Update Textbox

    /// <summary>
    /// Updates the value in the textbox.
    /// </summary>
    /// <param name="value">The content to be displayed within the textbox.</param>
    public void UpdateValue(string value)
    {
      if (_Value.Expression != value)
      {
        _Value.Expression = value;
        OnPropertyChanged("Value");
      }
    }

    /// <summary>
    /// Appends a string/character to the end of the textbox.
    /// </summary>
    /// <param name="value">The character to be appended.</param>
    public void AppendString(string value)
    {
      // Unlike UpdateValue, this always raises a change notification, even when the appended text
      // is empty.
      _Value.Expression = _Value.Expression + value;
      OnPropertyChanged("Value");
    }

    /// <summary>
    /// Deletes the last character on the textbox.
    /// </summary>
    public void DeleteLastCharacter()
    {
      if (!string.IsNullOrEmpty(_Value.Expression))
      {
        // Removes exactly one character; nothing happens and no notification is raised when the
        // value is null or empty.
        _Value.Expression = _Value.Expression.Remove(_Value.Expression.Length - 1);
        OnPropertyChanged("Value");
      }
    }

    /// <summary>
    /// Used after the expression has been changed elsewhere; it raises the change notification only
    /// when the text differs from the value captured before the change, compared ordinally.
    /// </summary>
    internal void NotifyValueChange(string originalValue)
    {
      if (string.CompareOrdinal(originalValue, _Value.Expression) != 0)
      {
        OnPropertyChanged("Value");
      }
    }

    #endregion Update Textbox

    #endregion Properties

    #region Methods

    /// <summary>
    /// Called from the constructor and after every angle change, so a textbox loaded at a slanted
    /// angle loses CanGrow and CanShrink as soon as it is wrapped.
    /// </summary>
    void UpdateCanGrowAndShrink()
    {
      // Only angles on a 90 degree boundary keep grow and shrink available; for example 180 or
      // -270 enable them, while 45 turns CanGrow and CanShrink off and disables both settings.
      if (Math.Abs(Angle) % 90 == 0)
      {
        IsCanGrowAndShrinkEnabled = true;
      }
      else
      {
        // Clearing CanGrow goes through its setter, which also saves the current split behaviour
        // and resets it to Default, so that behaviour comes back if CanGrow is switched on again
        // after rotating back to a right angle.
        CanGrow = false;
        CanShrink = false;
        IsCanGrowAndShrinkEnabled = false;
      }
    }

    /// <summary>
    /// Recomputes CanSaveData, AllowMultiline and CanSetActivePreviewValues from the current
    /// AllowEdit and Value expressions. Each setter raises a change notification only when its flag
    /// actually changes.
    /// </summary>
    void UpdateActivePreviewControls()
    {
      bool canSaveData;

      // A blank or whitespace AllowEdit means editing is off; this is also the test ToXml uses to
      // decide whether to write SaveToDataSet, MultilineEdit and the active preview values.
      if (string.IsNullOrWhiteSpace(_allowEdit.Expression))
      {
        canSaveData = false;
      }
      else
      {
        if (!_allowEdit.IsValidExpression)
        {
          canSaveData = false;
        }
        else
        {
          if (_allowEdit.IsConstantExpression())
          {
            // A constant AllowEdit is evaluated at design time and parsed as a boolean; text that
            // does not parse, for example "Yes", leaves editing off rather than throwing.
            if (!bool.TryParse(_allowEdit.DesignTimeEvaluateString(false), out canSaveData))
            {
              canSaveData = false;
            }
          }
          else
          {
            // A non-constant AllowEdit can only be decided at run time, so the designer assumes it
            // may allow editing and enables the active preview options.
            canSaveData = true;
          }
        }
      }

      bool multiline;
      bool canSaveMultiline;
      if (string.IsNullOrWhiteSpace(_Value.Expression))
      {
        multiline = false;
        canSaveMultiline = false;
      }
      else
      {
        // GetTypeCode here is called on the expression string itself, so it always yields
        // TypeCode.String for any non-blank expression; multiline therefore becomes true whenever
        // Value holds any text at all.
        TypeCode typeCode = _Value.Expression.GetTypeCode();
        multiline = ((typeCode == TypeCode.String) || (typeCode == TypeCode.Object));

        canSaveMultiline = _Value.HasEditableField;
      }

      // CanSaveData needs both an editable AllowEdit and a Value with an editable field, while
      // AllowMultiline needs only an editable AllowEdit plus non-blank Value text, so the two
      // flags can differ for the same textbox.
      CanSaveData = canSaveData && canSaveMultiline;
      AllowMultiline = canSaveData && multiline;

      // Active preview values can be assigned whenever AllowEdit resolves to editable, regardless
      // of what Value contains.
      CanSetActivePreviewValues = canSaveData;
    }

    void OnExpressionChanged(object sender, PropertyChangedEventArgs e)
    {
      // The handler is shared by both expressions, and the sender check ties the recomputation to
      // those two sources only.
      if (sender == _allowEdit || sender == _Value)
      {
        UpdateActivePreviewControls();
      }
    }

    /// <summary>
    /// Retrieves all the editable properties on the object, using reflection, leaving out
    /// those that do not apply when the textbox is arranged by a parent item.
    /// </summary>
    /// <returns>Anon type of each property matching the BrowsableAttribute requirement</returns>
    public override List<DesignProperty> GetDesignProperties()
    {
      return RemoveInappropriateProperties(base.GetDesignProperties());
    }

    /// <summary>
    /// Retrieves all the live preview properties on the object, using reflection, leaving out
    /// those that do not apply when the textbox is arranged by a parent item.
    /// </summary>
    /// <returns>Anon type of each property matching the BrowsableAttribute requirement</returns>
    public override List<DesignProperty> GetLivePreviewProperties()
    {
      return RemoveInappropriateProperties(base.GetLivePreviewProperties());
    }

    internal override List<DesignProperty> GetFormatPainterProperties()
    {
      return RemoveInappropriateProperties(base.GetFormatPainterProperties());
    }

    /// <summary>
    /// The list passed in is changed in place and then returned, so all three property lists drop
    /// the shrink settings for arranged textboxes.
    /// </summary>
    List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
    {
      if (IsArrangedByParent)
      {
        //  when the textbox is being arranged by a parent item the 
        //  properties below are not applicable and are hidden

        ObservableItem.RemoveProperty(properties, "CanShrink", typeof(bool));
        ObservableItem.RemoveProperty(properties, "MinimumAllowedHeight", typeof(DesignExpression));
        ObservableItem.RemoveProperty(properties, "MinimumAllowedWidth", typeof(DesignExpression));
      }

      return properties;
    }

    #region Static helpers


    /// <summary>
    /// Creates a new instance based on passed parameters. 
    /// </summary>
    /// <param name="createParams">The parameters, in a V4 design object, that describe the proposed object for insertion to the report.</param>
    /// <remarks>
    /// The creation is not complete yet, since the latest design object has always to call InitialiseCreatedItems which 
    /// updates and refelcts the information at the global level (such as size/position). This is extracted to a common routine in
    /// order to reduce the repetition to a minimum for all classes derived from DesignBase, at whatever level of the inheritance hierarchy.
    /// </remarks>
    protected static new DesignTextbox CreateInstance(CreationParameters createParams)
    {
      // create a unique name for the control
      string name = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");

      // The Value element is left empty on purpose; the constructor turns it into a string
      // expression.
      const string defaultFormat = "<Textbox Name=\"{0}\"><Value/></Textbox>";

      // attempt to create a unique name for the textbox
      DesignReport design = createParams.VisualParent.GetDesignReport();
      if (design != null)
      {
        // Without a design report the resource default name is used unchanged and may not be
        // unique.
        name = design.DesignItemNames.GenerateName(name, false);
      }

      // create a default RDL node - a string pasting in the unique name
      XmlNode node = CreateRDLFragment(string.Format(defaultFormat, name));

      // create the RDL model object for this - the constructor creates the Value node
      Textbox newItem = new Textbox(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, node);

      // assembles a new V4 Facade object and links it to the RDL model object. Note that we're not asking the 
      // assemble routine to create anything from RDL - simply to assemble - since it's all prepared here.
      DesignTextbox returnItem = new DesignTextbox(createParams.VisualParent, newItem);

      // the new instance needs initialising (size and position for example) with whatever has been 
      // passed in via the creation parameters
      returnItem.InitialiseCreatedItem(createParams);

      // The stored height is set to 12pt only when the default height of about 0.1667 inches fits
      // within the maximum height calculated for the creation position.
      if (createParams.HasDefaultSize)
      {
        double maxAllowedHeight = CalculateMaxAllowedHeight(createParams, DefaultHeight);
        if (DefaultHeight <= maxAllowedHeight)
        {
          returnItem.Height.Original = "12pt";
        }
      }

      return returnItem;
    }

    /// <summary>
    /// Writes a minimal Textbox with its name, position, size and value; WPF sizes are converted to
    /// points on the way out.
    /// </summary>
    internal static void WriteTextBoxXml(XmlWriter writer, string name, Rect bounds, string value)
    {
      writer.WriteStartElement("Textbox");
      writer.WriteAttributeString("Name", name);
      RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Left", bounds.Left);
      RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Top", bounds.Top);
      RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Width", bounds.Width);
      RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Height", bounds.Height);
      writer.WriteElementString("Value", value);
      writer.WriteEndElement();
    }
    #endregion

    #region ToXml

    /// <summary>
    /// The order of elements matters: common layout properties come first, then the
    /// textbox-specific ones. Defaults are usually left out so the report definition stays minimal.
    /// </summary>
    internal override void ToXml(XmlWriter writer)
    {
      // write the element name
      writer.WriteStartElement("Textbox");

      /*
       * Write any common Layout properties 
       */
      base.ToXml(writer);

      /*
       * Write the specific properties to this type 
       */
      writer.WriteElementString("Value", _Value.Expression);
      RdlPersistenceHelper.Serialize(writer, "Angle", Angle, 0.0);

      // only serialise CanGrow if it's not default
      RdlPersistenceHelper.Serialize(writer, "CanGrow", CanGrow, false);

      // only serialize MaximumAllowedHeight if CanGrow is True, and it's not default
      if (CanGrow && MaximumAllowedHeight != null
        && MaximumAllowedHeight.IsPopulated)
      {
        RdlPersistenceHelper.Serialize(writer, "MaximumAllowedHeight", MaximumAllowedHeight);
      }

      RdlPersistenceHelper.Serialize(writer, "CanShrink", CanShrink, false);

      // only serialize MinimumAllowedHeight if CanShrink is True, and it's not default
      if (CanShrink && MinimumAllowedHeight != null
        && MinimumAllowedHeight.IsPopulated)
      {
        RdlPersistenceHelper.Serialize(writer, "MinimumAllowedHeight", MinimumAllowedHeight);
      }

      // only serialize MinimumAllowedWidth if CanShrink is True, and it's not default
      if (CanShrink && MinimumAllowedWidth != null && MinimumAllowedWidth.IsPopulated)
      {
        RdlPersistenceHelper.Serialize(writer, "MinimumAllowedWidth", MinimumAllowedWidth);
      }

      RdlPersistenceHelper.Serialize(writer, "AutoFitText", AutoFitText, false);
      // Unlike the height limits, the font size limits are written whether or not AutoFitText is
      // on; any defaults are left to the helper.
      RdlPersistenceHelper.Serialize(writer, "MinimumFontSize", MinimumFontSize);
      RdlPersistenceHelper.Serialize(writer, "MaximumFontSize", MaximumFontSize);

      if (LineBreakBehaviour != LineBreakBehaviour.None)
      {
        RdlPersistenceHelper.Serialize(writer, "LineBreakBehaviour", LineBreakBehaviour.ToString());
      }

      if (TextSplitBehaviour != TextSplitBehaviour.Default)
      {
        RdlPersistenceHelper.Serialize(writer, "TextSplitBehaviour", TextSplitBehaviour.ToString());
      }

      RdlPersistenceHelper.Serialize(writer, "HideDuplicates", HideDuplicates);

      RdlPersistenceHelper.Serialize(writer, _ToggleImage);

      RdlPersistenceHelper.SerializeDefault(writer, "AllowEdit", _allowEdit);
      RdlPersistenceHelper.Serialize(writer, "DisplayTrailingSpaces", DisplayTrailingSpaces, "False");

      if (TextTrimming != TextTrimming.None)
      {
        RdlPersistenceHelper.Serialize(writer, "TextTrimming", TextTrimming.ToString());
      }

      // The active preview settings are written only when AllowEdit has text; with AllowEdit blank
      // they are dropped from the output even if they are set in the model.
      if (!string.IsNullOrWhiteSpace(_allowEdit.Expression))
      {
        RdlPersistenceHelper.Serialize(writer, "SaveToDataSet", SaveToDataSet, false);
        RdlPersistenceHelper.Serialize(writer, "MultilineEdit", MultilineEdit, false);
        RdlPersistenceHelper.Serialize(writer, _activePreviewValues);
      }

      if (DataElementStyle != DataElementStyleEnum.Auto)
      {
        RdlPersistenceHelper.Serialize(writer, "DataElementStyle", DataElementStyle.ToString());
      }

      // end element, which is 'Textbox'
      writer.WriteEndElement();
    }

    #endregion ToXml

    #region PerformSearch
    /// <summary>
    /// Searches this object instance for the specified string.
    /// </summary>
    /// <remarks>
    /// Implementations of this method should test all the properties that can be viewed by users
    /// using designers, including those only displayed under 'Advanced', and not merely the RDL 
    /// elements read. This directive particularly relates to Style attributes. Implementations
    /// should also refrain from indending attributes of the RDL 'element'.
    /// </remarks>
    /// <param name="searcher">Container for the search text, properties, comparison approach and results</param>
    internal override void PerformSearch(BaseSearcher searcher)
    {
      searcher.Search(this, "Value", Value);
      searcher.Search(this, "Angle", Angle);

      // Grow and shrink settings are searched only while they are enabled, which means the angle
      // is a multiple of 90; arranged textboxes also skip the shrink settings, matching the
      // properties hidden in RemoveInappropriateProperties.
      if (_isCanGrowAndShrinkEnabled)
      {
        searcher.Search(this, "CanGrow", CanGrow);
        searcher.Search(this, "MaximumAllowedHeight", MaximumAllowedHeight);
        searcher.Search(this, "TextSplitBehaviour", TextSplitBehaviour);

        if (!IsArrangedByParent)
        {
          // when the textbox is not arranged by a parent item these
          // properties are applicable and can be searched

          searcher.Search(this, "CanShrink", CanShrink);
          searcher.Search(this, "MinimumAllowedHeight", MinimumAllowedHeight);
          searcher.Search(this, "MinimumAllowedWidth", MinimumAllowedWidth);
        }
      }

      searcher.Search(this, "AutoFitText", AutoFitText);

      // The font size limits are searched only when AutoFitText is on, since they have no effect
      // otherwise.
      if (AutoFitText)
      {
        searcher.Search(this, "MinimumFontSize", MinimumFontSize);
        searcher.Search(this, "MaximumFontSize", MaximumFontSize);
      }

      searcher.Search(this, "LineBreakBehaviour", LineBreakBehaviour);
      searcher.Search(this, "HideDuplicates", HideDuplicates);

      searcher.Search(this, "DataElementStyle", DataElementStyle);
      searcher.Search(this, "AllowEdit", AllowEdit);
      searcher.Search(this, "MultilineEdit", MultilineEdit);
      searcher.Search(this, "SaveToDataSet", SaveToDataSet);
      ActivePreviewValues.PerformSearch(this, searcher);

      searcher.Search(this, "DisplayTrailingSpaces", DisplayTrailingSpaces);
      searcher.Search(this, "TextTrimming", TextTrimming);

      base.PerformSearch(searcher);
    }
    #endregion

    #region GetComparisonChildren
    /// <summary>
    /// Retrieves all child components that should be recursed when an item compare is performed.
    /// </summary>
    /// <returns>A collection of all child DesignItems</returns>
    public override List<BaseDesignItem> GetComparisonChildren()
    {
      List<BaseDesignItem> children = base.GetComparisonChildren();

      // Active preview values take part in comparison only when they hold data, so empty ones do
      // not show up as differences.
      if (_activePreviewValues.IsPopulated)
      {
        children.Add(_activePreviewValues);
      }

      return children;
    }
    #endregion

    #endregion Methods

    #region Private Members

    Textbox _rdlTextbox;
    DesignExpression _Value;
    DesignToggleImage _ToggleImage;

    bool _isCanGrowAndShrinkEnabled;

    DesignExpression _maximumAllowedHeight;

    /// <summary>
    /// Holds the split behaviour to restore when CanGrow is switched on again.
    /// </summary>
    TextSplitBehaviour _previousTextSplitBehavior;
    DesignExpression _minimumAllowedHeight;
    DesignExpression _minimumAllowedWidth;

    DesignExpression _minimumFontSize;
    DesignExpression _maximumFontSize;

    bool _canSaveData;
    bool _allowMultiline;
    bool _canSetActivePreviewValues;

    DesignExpression _displayTrailingSpaces;

    DesignExpression _allowEdit;
    DesignActivePreviewValues _activePreviewValues;

    /// <summary>
    /// The default height of the control, when a width and no height are specified, from Toolbox. It's 
    /// expressed in points
    /// </summary>
    public static readonly double DefaultHeight = RSize.ConvertDouble(12, RSizeUnit.Points, RSizeUnit.Inches); // .1667"

    #endregion Private Members
  }
  #endregion DesignTextbox
}
