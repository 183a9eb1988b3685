/*
 * Draws a horizontal strip of colour swatches for a DesignCustomColours collection, or a faint
 * hint text when the collection is empty, and draws nothing extra when it is null. OnRender insets
 * the render size by Padding and BorderThickness. It then builds a list of DrawCommand objects
 * through DrawingHelper.AppendFilledRectCommands and draws them straight into the DrawingContext.
 * OnPropertyChanged links the two dependency properties to rendering by invalidating the visual
 * whenever either one is replaced.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using LormeNix.Reporting.ComposerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.SystemHelper;
using WpfHelper = LormeNix.Reporting.SystemHelper.WpfHelper;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// This control previews a set of design custom colours.
    /// </summary>
    public class CustomColoursPreviewControl : Control
    {
        #region Public Properties (2) 

        // Using a DependencyProperty as the backing store for DesignCustomColours.  This enables animation, styling, binding, etc...
        private static DependencyProperty DesignCustomColoursProperty =
            DependencyProperty.Register("DesignCustomColours", typeof(DesignCustomColours), typeof(CustomColoursPreviewControl));

        /// <summary>
        /// Gets or sets the design custom colours.
        /// </summary>
        /// <value>
        /// The design custom colours.
        /// </value>
        public DesignCustomColours DesignCustomColours
        {
            get { return (DesignCustomColours)GetValue(DesignCustomColoursProperty); }
            set { SetValue(DesignCustomColoursProperty, value); }
        }


        // Using a DependencyProperty as the backing store for HintText.  This enables animation, styling, binding, etc...
        private static DependencyProperty HintTextProperty =
            DependencyProperty.Register("HintText", typeof(string), typeof(CustomColoursPreviewControl));

        /// <summary>
        /// Gets or sets the hint text.
        /// </summary>
        /// <value>
        /// The hint text.
        /// </value>
        public string HintText
        {
            get { return (string)GetValue(HintTextProperty); }
            set { SetValue(HintTextProperty, value); }
        }

        #endregion Public Properties 

        #region Protected Methods (2) 

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // OnRender reads both properties, so replacing either one must force a new render
            // pass. Edits made inside an existing collection raise no property change here and do
            // not redraw on their own.
            if (e.Property == HintTextProperty || e.Property == DesignCustomColoursProperty)
            {
                InvalidateVisual();
            }
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by
        /// the layout system.
        /// </summary>
        /// <param name="context">The drawing instructions for a specific element.</param>
        protected override void OnRender(DrawingContext context)
        {
            base.OnRender(context);

            var designCustomColours = DesignCustomColours;

            if (designCustomColours != null)
            {
                // The drawing area starts as the full render size and is inset first by padding,
                // then by border. A 100 x 20 control with padding 2 and border 1 on every side
                // ends as X 3, Y 3, width 94, height 14.
                Rect renderRect = new Rect(this.RenderSize);

                // Take into account padding
                Thickness padding = this.Padding;
                renderRect.X += padding.Left;
                renderRect.Y += padding.Top;
                renderRect.Width -= padding.Left + padding.Right;
                renderRect.Height -= padding.Top + padding.Bottom;

                // Take into account the border
                Thickness borderThickness = this.BorderThickness;
                renderRect.X += borderThickness.Left;
                renderRect.Y += borderThickness.Top;
                renderRect.Width -= borderThickness.Left + borderThickness.Right;
                renderRect.Height -= borderThickness.Top + borderThickness.Bottom;

                // Every rectangle, the background and each swatch, is outlined with the same
                // one-unit dashed pen in the guideline border colour.
                Pen borderPen = PageDrawingHelper.FindPen(LormeNix.Reporting.DesignerModel.Helpers.DrawingHelper.GuidlineBorderColour, 1.0, BorderStyleEnum.Dashed);
                Brush chequerboardBrush = null;
                // The chequerboard resource is only looked up when there are swatches to draw over
                // it. With an empty collection, or a missing resource key, the background
                // rectangle is given a null brush.
                if (designCustomColours.Count > 0)
                {
                    chequerboardBrush = TryFindResource(ResourceKeys.ChequerboardBrushKey) as Brush;
                }
                List<DrawCommand> commands = new List<DrawCommand>();
                // This command covers the whole inset area and is appended before any swatch, so
                // it is drawn underneath them.
                LormeNix.Reporting.DesignerModel.Helpers.DrawingHelper.AppendFilledRectCommands(commands, renderRect, chequerboardBrush, borderPen);

                if (designCustomColours.Count > 0)
                {
                    // The inset width is split evenly, and each swatch keeps the full inset
                    // height. For example, 120 units and three colours give swatches 40 wide at X
                    // offsets 0, 40 and 80 from the inset left edge.
                    double width = renderRect.Width / designCustomColours.Count;
                    renderRect.Width = width;
                    // The cast requires the collection to be a Collection<DesignCustomColour>; any
                    // other runtime type throws InvalidCastException.
                    System.Collections.ObjectModel.Collection<DesignCustomColour> designCustomColourColl
                        = (System.Collections.ObjectModel.Collection<DesignCustomColour>)designCustomColours;
                    foreach (DesignCustomColour designCustomColour in designCustomColourColl)
                    {
                        SolidColorBrush brush = PageDrawingHelper.FindSolidBrush(designCustomColour.DesignTimeColor);
                        LormeNix.Reporting.DesignerModel.Helpers.DrawingHelper.AppendFilledRectCommands(commands, renderRect, brush, borderPen);
                        // renderRect becomes the moving swatch rectangle, so after the loop it no
                        // longer describes the whole area; the hint branch never sees this changed
                        // value.
                        renderRect.X += width;
                    }

                    // Commands are drawn in list order, putting the background first and the
                    // swatches left to right over it; null entries are skipped.
                    foreach (DrawCommand cmd in commands)
                    {
                        if (cmd != null)
                        {
                            cmd.Draw(context);
                        }
                    }
                }
                else
                {
                    // Drawing the commands before the hint text!
                    foreach (DrawCommand cmd in commands)
                    {
                        if (cmd != null)
                        {
                            cmd.Draw(context);
                        }
                    }

                    // Draw some light text in the control
                    {
                        // The hint appears only when the collection exists but is empty and
                        // HintText is non-empty. It uses the control's font properties and
                        // Foreground.
                        string text = HintText;
                        if (!String.IsNullOrEmpty(text))
                        {
                            Typeface typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
                            FormattedText formattedText = new FormattedText(
                                    text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Foreground, WpfHelper.ScreenPixelsPerDip);

                            double x;
                            // Right alignment puts the text's right edge on the area's edge, and
                            // centre splits the spare width. Any other alignment uses a fixed
                            // 2-unit inset; for an area 94 wide and text 50 wide, centre gives x
                            // 22.
                            if (this.HorizontalContentAlignment == HorizontalAlignment.Right)
                                x = renderRect.Width - formattedText.Width;
                            else if (this.HorizontalContentAlignment == HorizontalAlignment.Center)
                                x = (renderRect.Width - formattedText.Width) * 0.5;
                            else
                                x = 2.0;

                            double y;
                            // Text larger than the area gives a negative offset here, and the clip
                            // pushed below keeps it inside the area.
                            if (this.VerticalContentAlignment == VerticalAlignment.Bottom)
                                y = renderRect.Height - formattedText.Height;
                            else if (this.VerticalContentAlignment == VerticalAlignment.Center)
                                y = (renderRect.Height - formattedText.Height) * 0.5;
                            else
                                y = 2.0;

                            Point point = new Point(renderRect.X + x, renderRect.Y + y);

                            // The text is faded to 30% opacity and clipped to the inset area, so
                            // long hint text cannot spill over the border.
                            context.PushOpacity(0.3);
                            context.PushClip(new RectangleGeometry(renderRect));
                            context.DrawText(formattedText, point);
                            // The pops undo the pushes in reverse order, clip first and then
                            // opacity, so later drawing on this context is neither clipped nor
                            // faded.
                            context.Pop();
                            context.Pop();
                        }
                    }
                }
            }
        }

        #endregion Protected Methods 

        #region Constructors (1) 

        public CustomColoursPreviewControl()
        {
        }

        #endregion Constructors 
    }
}
