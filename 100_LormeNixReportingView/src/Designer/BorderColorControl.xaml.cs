/*
 * Draws a live preview of a report item's border in the designer from three bindable settings:
 * colour, style and width, each split into top, left, right, bottom and default expressions. When
 * one of those settings is replaced, the control unhooks the old side expressions, hooks the new
 * ones and redraws. Any later change on a hooked expression also triggers a redraw. Rendering
 * turns the current settings into a Style fragment, builds a report Style from it for the owning
 * design item, and draws the resulting border commands inside the padded area. If none of the
 * three settings is populated, a faint hint text is drawn over the preview.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.SystemHelper;
using Style = LormeNix.Reporting.ReportEngine.Core.Style;
using WpfHelper = LormeNix.Reporting.SystemHelper.WpfHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// The control has no template of its own and all output comes from OnRender, so every input
    /// change has to end in InvalidateVisual to show up.
    /// </summary>
    public class BorderPreviewControl : Control
    {
        /// <summary>
        /// These are registered in the static constructor without metadata callbacks, so change
        /// handling for all four properties goes through the OnPropertyChanged override.
        /// </summary>
        private static DependencyProperty DesignBorderColourProperty;
        private static DependencyProperty DesignBorderThicknessProperty;
        private static DependencyProperty DesignBorderStyleProperty;
        private static DependencyProperty HintTextProperty;


        /// <summary>
        /// These hold the side expressions currently subscribed to. They are kept here rather than
        /// read back from the dependency properties so handlers can still be removed from the
        /// previous objects after a property value has been replaced.
        /// </summary>
        private DesignExpression _topColour;
        private DesignExpression _leftColour;
        private DesignExpression _rightColour;
        private DesignExpression _bottomColour;
        private DesignExpression _defaultColour;

        private DesignExpression _topStyle;
        private DesignExpression _leftStyle;
        private DesignExpression _rightStyle;
        private DesignExpression _bottomStyle;
        private DesignExpression _defaultStyle;

        private DesignExpression _topThickness;
        private DesignExpression _leftThickness;
        private DesignExpression _rightThickness;
        private DesignExpression _bottomThickness;
        private DesignExpression _defaultThickness;

        public BorderPreviewControl()
            : base()
        {
            // Dropping the subscriptions on Unloaded and restoring them on Loaded ties the redraw
            // handlers to the control's time in the visual tree. The cached fields are not
            // cleared, so a reload reattaches to the same expressions.
            this.Loaded += (s, a) => Attach(SideExpressions());
            this.Unloaded += (s, a) => Detach(SideExpressions());
        }

        /// <summary>
        /// Collects all fifteen cached expressions in a fixed order. Entries may be null, and
        /// Attach and Detach skip them.
        /// </summary>
        private DesignExpression[] SideExpressions()
        {
            return new DesignExpression[] { _topColour, _leftColour, _rightColour, _bottomColour, _defaultColour,
                _topStyle, _leftStyle, _rightStyle, _bottomStyle, _defaultStyle,
                _topThickness, _leftThickness, _rightThickness, _bottomThickness, _defaultThickness };
        }

        private void Attach(params DesignExpression[] expressions)
        {
            foreach (DesignExpression expression in expressions)
                if (expression != null)
                {
                    // Removing before adding stops the handler from being added twice when
                    // OnPropertyChanged has already subscribed it before Loaded fires.
                    expression.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    expression.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                }
        }

        private void Detach(params DesignExpression[] expressions)
        {
            foreach (DesignExpression expression in expressions)
                if (expression != null)
                    expression.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged);
        }

        /// <summary>
        /// No PropertyMetadata is given, so each property defaults to null until it is bound or
        /// set.
        /// </summary>
        static BorderPreviewControl()
        {
            DesignBorderColourProperty = DependencyProperty.Register("DesignBorderColour", typeof(DesignStyleBorderColor), typeof(BorderPreviewControl));
            DesignBorderStyleProperty = DependencyProperty.Register("DesignBorderStyle", typeof(DesignStyleBorderStyle), typeof(BorderPreviewControl));
            DesignBorderThicknessProperty = DependencyProperty.Register("DesignBorderThickness", typeof(DesignStyleBorderWidth), typeof(BorderPreviewControl));
            HintTextProperty = DependencyProperty.Register("HintText", typeof(string), typeof(BorderPreviewControl));
        }

        public DesignStyleBorderColor DesignBorderColour
        {
            get
            {
                return this.GetValue(DesignBorderColourProperty) as DesignStyleBorderColor;
            }
            set
            {
                this.SetValue(DesignBorderColourProperty, value);
            }
        }

        public DesignStyleBorderStyle DesignBorderStyle
        {
            get
            {
                return this.GetValue(DesignBorderStyleProperty) as DesignStyleBorderStyle;
            }
            set
            {
                this.SetValue(DesignBorderStyleProperty, value);
            }
        }

        public DesignStyleBorderWidth DesignBorderThickness
        {
            get
            {
                return this.GetValue(DesignBorderThicknessProperty) as DesignStyleBorderWidth;
            }
            set
            {
                this.SetValue(DesignBorderThicknessProperty, value);
            }
        }

        public String HintText
        {
            get
            {
                return this.GetValue(HintTextProperty) as String;
            }

            set
            {
                this.SetValue(HintTextProperty, value);
            }
        }


        /// <summary>
        /// The preview is redrawn from scratch each time. Nothing at all is drawn, hint included,
        /// when all three border settings are null, because no owner can then be found.
        /// </summary>
        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            // The owner is taken from the first non-null setting, in the order colour, width,
            // style. It supplies the report and link that the Style is built against.
            BaseDesignItem owner = null;
            if (DesignBorderColour != null)
                owner = DesignBorderColour.DesignParent;
            else if (DesignBorderThickness != null)
                owner = DesignBorderThickness.DesignParent;
            else if (DesignBorderStyle != null)
                owner = DesignBorderStyle.DesignParent;
            if (owner != null)
            {
                StringBuilder buffer = new StringBuilder();

                // The three settings are written as children of a single Style element. Each one
                // is passed to Serialize even when it is null.
                using (XmlWriter writer = XmlWriter.Create(buffer))
                {
                    writer.WriteStartElement("Style");
                    RdlPersistenceHelper.Serialize(writer, DesignBorderColour);
                    RdlPersistenceHelper.Serialize(writer, DesignBorderStyle);
                    RdlPersistenceHelper.Serialize(writer, DesignBorderThickness);
                    writer.WriteEndElement();
                }

                XmlNode node = ObservableItem.CreateRDLFragment(buffer.ToString());

                // The Style and DesignStyle built here are locals used only for this render and
                // are not kept on the control.
                Style style = new Style(owner.GetOwnerReport(), owner.Link, node);

                DesignStyle designStyle = new DesignStyle(owner, style);

                // StyleInfo carries the per-side border widths that are clamped below, and is then
                // handed to DrawingHelper to produce the drawing commands.
                StyleInfo info = style.GetDesignTimeStyleInfo(false);

                //Make sure our picture isn't bigger than the control itself
                float maxWidth = (float)Math.Min((this.RenderSize.Height * 0.7528125 / 2), this.RenderSize.Width * 0.7528125 / 2);

                // Each side width is capped at maxWidth, which is the smaller render dimension
                // times 0.7528125, halved. For a 100 by 60 control this gives 60 * 0.7528125 / 2 =
                // 22.584375, so a side of width 30 is drawn as 22.584375.
                info.BWidthLeft = (float)Math.Min(info.BWidthLeft, maxWidth);
                info.BWidthTop = (float)Math.Min(info.BWidthTop, maxWidth);
                info.BWidthRight = (float)Math.Min(info.BWidthRight, maxWidth);
                info.BWidthBottom = (float)Math.Min(info.BWidthBottom, maxWidth);

                // The inset is half the widest clamped side, scaled by 1.3283520132835203. With
                // side widths 2, 4, 0 and 1 the widest is 4, giving 4 * 1.3283520132835203 / 2 ≈
                // 2.657. The 0.0 term keeps the result at zero or more when every width is
                // negative.
                double borderWidth = Math.Max(info.BWidthLeft, Math.Max(info.BWidthTop, Math.Max(info.BWidthRight, Math.Max(info.BWidthBottom, 0.0f)))) * 1.3283520132835203 / 2.0;
                // Starts from the full render size and removes the control's Padding, then its
                // BorderThickness, to get the area in which both the border and the hint are
                // placed.
                Rect reducedRect = new Rect(this.RenderSize);
                reducedRect.X += this.Padding.Left;
                reducedRect.Y += this.Padding.Top;
                reducedRect.Width -= this.Padding.Left + this.Padding.Right;
                reducedRect.Height -= this.Padding.Top + this.Padding.Bottom;
                reducedRect.X += BorderThickness.Left;
                reducedRect.Y += BorderThickness.Top;
                reducedRect.Width -= BorderThickness.Left + BorderThickness.Right;
                reducedRect.Height -= BorderThickness.Top + BorderThickness.Bottom;
                // The size is kept at zero or more when the inset is larger than half the reduced
                // size, since Rect does not accept a negative width or height.
                Rect borderRect = new Rect(reducedRect.X + borderWidth, reducedRect.Y + borderWidth, Math.Max(0.0, reducedRect.Width - 2.0 * borderWidth), Math.Max(0.0, reducedRect.Height - 2.0 * borderWidth));

                // DrawingHelper fills this list with the commands for the border around
                // borderRect. Any null entries are skipped when drawing.
                List<DrawCommand> commands = new List<DrawCommand>();

                DrawingHelper.AppendBorderCommands(commands, borderRect, info);

                foreach (DrawCommand command in commands)
                {
                    if(command != null)
                        command.Draw(context);
                }

                // The hint shows only while the design style reports none of border style, colour
                // or width as populated, so it disappears as soon as any one of them is set.
                if (!designStyle.BorderStyle.IsPopulated && !designStyle.BorderColor.IsPopulated && !designStyle.BorderWidth.IsPopulated)
                {
                    String hintText = this.HintText;

                    if (!String.IsNullOrEmpty(hintText))
                    {
                        Typeface typeface = new Typeface(this.FontFamily, this.FontStyle, this.FontWeight, this.FontStretch);
                        FormattedText formattedText = new FormattedText(hintText, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, this.FontSize, this.Foreground, WpfHelper.ScreenPixelsPerDip);

                        double horizontalOffset = 0.0;

                        // Right and Center alignment position the text within the width of
                        // reducedRect, and every other alignment, Stretch included, uses a fixed
                        // offset of 2 from the left. For example, an area 100 wide with text 40
                        // wide centres at (100 - 40) / 2 = 30.
                        if (this.HorizontalContentAlignment == HorizontalAlignment.Right)
                            horizontalOffset = reducedRect.Width - formattedText.Width;
                        else if (this.HorizontalContentAlignment == HorizontalAlignment.Center)
                            horizontalOffset = (reducedRect.Width - formattedText.Width) / 2;
                        else
                            horizontalOffset = 2;

                        double verticaloffset = 0.0;

                        // The same rule applies vertically: Bottom and Center use the area's
                        // height, and every other alignment uses an offset of 2 from the top.
                        if (this.VerticalContentAlignment == VerticalAlignment.Bottom)
                            verticaloffset = reducedRect.Height - formattedText.Height;
                        else if (this.VerticalContentAlignment == VerticalAlignment.Center)
                            verticaloffset = (reducedRect.Height - formattedText.Height) / 2;
                        else
                            verticaloffset = 2;

                        // The offsets are relative to reducedRect, so its X and Y, which already
                        // include padding and border thickness, are added to them.
                        Point textOrigin = new Point(reducedRect.X + horizontalOffset, reducedRect.Y + verticaloffset);

                        // The text is drawn at 30% opacity and clipped to reducedRect, so a long
                        // hint cannot spill past the control's border. The two Pop calls remove
                        // the clip and then the opacity, in reverse order of pushing.
                        context.PushOpacity(0.3);
                        context.PushClip(new RectangleGeometry(reducedRect));
                        context.DrawText(formattedText, textOrigin);
                        context.Pop();
                        context.Pop();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the four registered properties. For each border setting, the previous side
        /// expressions are unsubscribed and cleared, the new ones are cached and subscribed, and
        /// the control is redrawn.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.Property == DesignBorderColourProperty)
            {
                DesignStyleBorderColor color = e.NewValue as DesignStyleBorderColor;
                // Handlers are removed from the old side expressions before being attached to the
                // new ones.
                Detach(_topColour, _leftColour, _rightColour, _bottomColour, _defaultColour);
                // The fields are cleared before the null check, so assigning null leaves no stale
                // expressions for a later Loaded to reattach.
                this._topColour = this._leftColour = this._rightColour = this._bottomColour = this._defaultColour = null;
                if (color != null)
                {
                    // Subscribing here as well as on Loaded means a value assigned while the
                    // control is already loaded is watched at once. Attach's remove-then-add then
                    // prevents a double subscription if Loaded fires afterwards.
                    this._topColour = color.Top;
                    this._topColour.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._leftColour = color.Left;
                    this._leftColour.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._rightColour = color.Right;
                    this._rightColour.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._bottomColour = color.Bottom;
                    this._bottomColour.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._defaultColour = color.Default;
                    this._defaultColour.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                }

                this.InvalidateVisual();
            }
            else if (e.Property == DesignBorderStyleProperty)
            {
                DesignStyleBorderStyle style = e.NewValue as DesignStyleBorderStyle;
                Detach(_topStyle, _leftStyle, _rightStyle, _bottomStyle, _defaultStyle);
                this._topStyle = this._leftStyle = this._rightStyle = this._bottomStyle = this._defaultStyle = null;
                if (style != null)
                {
                    this._topStyle = style.Top;
                    this._topStyle.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._leftStyle = style.Left;
                    this._leftStyle.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._rightStyle = style.Right;
                    this._rightStyle.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._bottomStyle = style.Bottom;
                    this._bottomStyle.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._defaultStyle = style.Default;
                    this._defaultStyle.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                }

                this.InvalidateVisual();
            }
            else if (e.Property == DesignBorderThicknessProperty)
            {
                DesignStyleBorderWidth width = e.NewValue as DesignStyleBorderWidth;
                Detach(_topThickness, _leftThickness, _rightThickness, _bottomThickness, _defaultThickness);
                this._topThickness = this._leftThickness = this._rightThickness = this._bottomThickness = this._defaultThickness = null;
                if (width != null)
                {
                    this._topThickness = width.Top;
                    this._topThickness.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._leftThickness = width.Left;
                    this._leftThickness.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._rightThickness = width.Right;
                    this._rightThickness.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._bottomThickness = width.Bottom;
                    this._bottomThickness.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                    this._defaultThickness = width.Default;
                    this._defaultThickness.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
                }

                this.InvalidateVisual();
            }
            else if (e.Property == HintTextProperty)
            {
                // Hint text has no expressions to track, so a redraw is all it needs.
                this.InvalidateVisual();
            }
        }

        /// <summary>
        /// This handler is shared by all fifteen side expressions. Any property change on any of
        /// them schedules a full re-render rather than a partial update.
        /// </summary>
        public void OnBorderPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            this.InvalidateVisual();
        }
    }
}
