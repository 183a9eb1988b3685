/*
 * Renders one block of FormattedText at an origin, and can also paint highlight rectangles over
 * parts of that same text. Both passes apply the same stack in the same order: optional rotation
 * about _rotationOrigin, then an optional rectangular clip, then a translate-and-rotate pair for
 * top-to-bottom writing mode. They pop it in reverse, so the stack is balanced inside the scale
 * transforms that DrawCommand's Draw and DrawHighlight wrap around them. CalculateHighlightBounds
 * and ProcessHighlight both write each highlight's Bounds, so the bounds can be hit-tested.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    public class TextDrawCommand: DrawCommand
    {
        private FormattedText _formattedText;

        private Point _origin;

        private Color _color;

        /// <summary>
        /// Stays null when the decoration is not underline, line-through or overline, because the
        /// switch's default case assigns nothing.
        /// </summary>
        private TextDecorationCollection _textDecorationCollection;

        private TextAlignment _textAlignment;

        private VerticalAlignEnum _verticalAlignment;

        private WritingModeEnum _writingMode;

        /// <summary>
        /// Read only in tb_rl writing mode, where its width sets the pivot of the 90 degree turn
        /// and its top sets the shift that follows.
        /// </summary>
        private Rect _bound;

        /// <summary>
        /// A value equal to Rect.Empty means no clip is pushed in either pass.
        /// </summary>
        private Rect _clipRect;

        // rotation information.
        private double _textAngle;
        private Point _rotationOrigin;

        private List<PageTextHighlight> _textHighlights;

        public TextDrawCommand(FormattedText formattedText, Point origin, Color color, TextDecorationEnum textDecoration, TextAlignment textAlignment, VerticalAlignEnum verticalAlignment, WritingModeEnum writingMode, Rect bound, Rect clipRect, Point parentOrg, double scaleX, double scaleY, double textAngle, Point rotationOrigin)
            : base(parentOrg, scaleX, scaleY)
        {
            _formattedText = formattedText;

            _origin = origin;
            _color = color;

            switch (textDecoration)
            {
                case TextDecorationEnum.Underline:
                    _textDecorationCollection = TextDecorations.Underline;
                    break;
                case TextDecorationEnum.LineThrough:
                    _textDecorationCollection = TextDecorations.Strikethrough;
                    break;
                case TextDecorationEnum.Overline:
                    _textDecorationCollection = TextDecorations.OverLine;
                    break;
                default:
                    break;
            }

            _textAlignment = textAlignment;
            _verticalAlignment = verticalAlignment;
            _writingMode = writingMode;
            _bound = bound;
            _clipRect = clipRect;

            _textAngle = textAngle;
            _rotationOrigin = rotationOrigin;
        }

        /// <summary>
        /// ProcessHighlight iterates this list, so it must be set before DrawHighlight is called. A
        /// null list throws inside the try and is rethrown wrapped.
        /// </summary>
        internal List<PageTextHighlight> TextHighlights
        {
            get { return _textHighlights; }
            set
            {
                if (_textHighlights != value)
                {
                    _textHighlights = value;
                }
            }
        }

        /// <summary>
        /// Sets alignment and decorations first so the geometry matches the drawn layout. Bounds
        /// come from _origin with none of the rotation, clip or vertical transforms applied.
        /// </summary>
        internal void CalculateHighlightBounds(List<PageTextHighlight> textHighlights)
        {
            _formattedText.TextAlignment = _textAlignment;

            _formattedText.SetTextDecorations(_textDecorationCollection);

            foreach (PageTextHighlight textHighlight in textHighlights)
            {
                // A highlight that runs past the end of the text is skipped and keeps its previous
                // Bounds. For example, offset 8 with length 5 on a 10-character text.
                if (textHighlight.Offset + textHighlight.Length <= _formattedText.Text.Length)
                {
                    textHighlight.Bounds = _formattedText.BuildHighlightGeometry(_origin, textHighlight.Offset, textHighlight.Length).Bounds;
                }
            }
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            try
            {
                // Alignment and decorations are reapplied on each draw so the layout matches the
                // one the highlight methods build geometry from.
                _formattedText.TextAlignment = _textAlignment;

                _formattedText.SetTextDecorations(_textDecorationCollection);

                // look for the color in a hashtable.
                _formattedText.SetForegroundBrush( PageDrawingHelper.FindSolidBrush(_color) );

                // Pushed first, so it is the outermost transform and the clip and vertical
                // rotation below are placed in the rotated space.
                if (_textAngle != 0)
                {
                    RotateTransform rotateTransformAngle = new RotateTransform(_textAngle, _rotationOrigin.X, _rotationOrigin.Y);
                    context.PushTransform(rotateTransformAngle);
                }

                // if this item has a clip rectangle that is not empty, then set the context push clip to this area.
                if (_clipRect != Rect.Empty)
                {
                    context.PushClip(new RectangleGeometry(_clipRect));
                }

                // Support writing modes (currently Horizontal and Vertical only)
                if ( _writingMode == WritingModeEnum.tb_rl )
                {
                    RotateTransform rotateTransform = new RotateTransform( 90 );

                    double renderWidth = 0d;
                    // renderWidth is the distance right of the origin where the 90 degree turn
                    // pivots. Top uses the full bound width, Bottom the text height, and Middle
                    // the average of the two.
                    switch ( _verticalAlignment )
                    {
                        case VerticalAlignEnum.Bottom:
                            renderWidth = _formattedText.Height;
                            break;
                        case VerticalAlignEnum.Middle:
                            renderWidth = ( _bound.Width + _formattedText.Height ) / 2;
                            break;
                        case VerticalAlignEnum.Top:
                        default:
                            renderWidth = _bound.Width;
                            break;
                    }

                    rotateTransform.CenterX = _origin.X + renderWidth;
                    rotateTransform.CenterY = _origin.Y;

                    Rect debugBound = rotateTransform.TransformBounds( _bound );
                    // Measures how far the turn lifts the bound and pushes that amount back down.
                    // For example, bound (0,0,100,20), origin (0,0) and Top give a pivot of
                    // (100,0). The rotated bound spans y -100 to 0, so the shift is 0 - (-100) =
                    // 100, which moves the column to y 0 to 100 at x 80 to 100.
                    double debugTranslation = _bound.TopLeft.Y - debugBound.TopLeft.Y;

                    context.PushTransform( new TranslateTransform( 0, debugTranslation ) );

                    // Rotate
                    context.PushTransform( rotateTransform );
                }

                // the context is not cleaned up after the text is drawn, so every
                // transform and clip that was pushed is popped again below.
                context.DrawText(_formattedText, _origin);

                // A vertically drawn object must be translated and rotated,
                // so we need to restore these.
                if ( _writingMode == WritingModeEnum.tb_rl )
                {
                    // Two pops for the translate and rotate pushed in tb_rl mode. They come before
                    // the clip and angle pops because the context pops in reverse push order.
                    context.Pop();
                    context.Pop();
                }

                if (_clipRect != Rect.Empty)
                {
                    context.Pop();
                }

                if (_textAngle != 0)
                {
                    context.Pop();
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a general Exception carrying a resource message, with
                // the original as its inner exception.
                throw new Exception( ReportingResourceHelper.GetResourceString( "TextDrawCommand_ProcessDrawingException" ), ex );
            }
        }

        /// <summary>
        /// A single static transform that shifts each highlight geometry half a unit to the right.
        /// Every instance assigns it to its geometries.
        /// </summary>
        private static readonly TranslateTransform _highlightTranslation = new TranslateTransform( 0.5, 0 );

        protected override void ProcessHighlight(DrawingContext context)
        {
            try
            {
                _formattedText.TextAlignment = _textAlignment;

                _formattedText.SetTextDecorations(_textDecorationCollection);

                if (_textAngle != 0)
                {
                    RotateTransform rotateTransformAngle = new RotateTransform(_textAngle, _rotationOrigin.X, _rotationOrigin.Y);
                    context.PushTransform(rotateTransformAngle);
                }

                // if this item has a clip rectangle that is not empty, then set the context push clip to this area.
                if (_clipRect != Rect.Empty)
                {
                    context.PushClip(new RectangleGeometry(_clipRect));
                }

                // Support writing modes (currently Horizontal and Vertical only)
                if ( _writingMode == WritingModeEnum.tb_rl )
                {
                    RotateTransform rotateTransform = new RotateTransform( 90 );

                    double renderWidth = 0d;
                    switch ( _verticalAlignment )
                    {
                        case VerticalAlignEnum.Bottom:
                            renderWidth = _formattedText.Height;
                            break;
                        case VerticalAlignEnum.Middle:
                            renderWidth = ( _bound.Width + _formattedText.Height ) / 2;
                            break;
                        case VerticalAlignEnum.Top:
                        default:
                            renderWidth = _bound.Width;
                            break;
                    }

                    rotateTransform.CenterX = _origin.X + renderWidth;
                    rotateTransform.CenterY = _origin.Y;

                    Rect debugBound = rotateTransform.TransformBounds( _bound );
                    double debugTranslation = _bound.TopLeft.Y - debugBound.TopLeft.Y;

                    context.PushTransform( new TranslateTransform( 0, debugTranslation ) );

                    // Rotate
                    context.PushTransform( rotateTransform );
                }

                // Runs after the same rotation, clip and vertical transforms as ProcessDrawing, so
                // the highlights land over the drawn glyphs.
                foreach ( PageTextHighlight highlight in _textHighlights )
                {
                    Geometry geometry = _formattedText.BuildHighlightGeometry(_origin, highlight.Offset, highlight.Length);

                    // A null geometry is skipped. Bounds are stored before the half-unit shift is
                    // attached, so hit-test bounds are not moved by it.
                    if ( geometry != null )
                    {
                        // Store bounds for hit-testing
                        highlight.Bounds = geometry.Bounds;

                        // Draw highlight for active instruction line - need to offset geometry in order to get around a drawing bug
                        geometry.Transform = _highlightTranslation;
                        Brush brush = PageDrawingHelper.FindSolidBrush( System.Windows.Media.Colors.Yellow );
                        // The opacity applies only to the yellow fill and is popped at once, so
                        // the orange outline below is drawn fully opaque.
                        context.PushOpacity( 0.5 );
                        context.DrawGeometry( brush, null, geometry );
                        context.Pop();

                        // Draw outline around selected highlight
                        if ( highlight == PageTextHighlight.SelectedTextHighlight )
                        {
                            // Only the highlight equal to PageTextHighlight.SelectedTextHighlight
                            // gets a 2.0 thick orange outline with a transparent fill.
                            Pen pen = PageDrawingHelper.FindPen( System.Windows.Media.Colors.Orange, 2.0d, BorderStyleEnum.Solid);
                            context.DrawGeometry( Brushes.Transparent, pen, geometry );
                        }
                    }
                }

                // A vertically drawn object must be translated and rotated,
                // so we need to restore these.
                if ( _writingMode == WritingModeEnum.tb_rl )
                {
                    context.Pop();
                    context.Pop();
                }

                // The clip pop and the angle pop below follow the same tests as their pushes, in
                // reverse order.
                if (_clipRect != Rect.Empty)
                {
                    context.Pop();
                }

                if (_textAngle != 0)
                {
                    context.Pop();
                }
            }
            catch (Exception ex)
            {
                throw new Exception( ReportingResourceHelper.GetResourceString( "TextDrawCommand_ProcessHighlightException" ), ex );
            }
        }
    }
}
