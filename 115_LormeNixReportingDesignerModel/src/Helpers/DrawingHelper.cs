using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media;
using DrawingColor = System.Drawing.Color;
using Style = LormeNix.Reporting.ReportEngine.Core.Style;
using Expression = LormeNix.Reporting.ReportEngine.Core.Expression;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    /// <summary>
    /// Provides drawing and image caching helpers for the design canvas.
    /// </summary>
    internal static class DrawingHelper
    {
        #region Private Types

        /// <summary>
        /// Keeps the information required to cache an image for the 
        /// design canvas.
        /// </summary>
        private class ImageCacheEntry
        {
            #region Private Member Variables

            private byte[] _imageData;
            private int _imageWidth;
            private int _imageHeight;
            private ImageFormat _format;

            #endregion Private Member Variables

            #region Public Constructors

            /// <summary>
            /// Initializes a new instance of the ImageCacheEntry class
            /// using the provided image and byte array.
            /// </summary>
            /// <param name="image">
            /// The image data that will be cached.
            /// </param>
            /// <param name="imageData">
            /// A byte array containing a copy of the image data.
            /// </param>
            public ImageCacheEntry(System.Drawing.Image image, byte[] imageData)
            {
                _imageData = imageData;
                _imageWidth = image.Width;
                _imageHeight = image.Height;
                _format = System.Drawing.Imaging.ImageFormat.Jpeg;
            }

            #endregion Public Constructors


            #region Public Properties

            /// <summary>
            /// Returns the image data contained within this
            /// cached entry.
            /// </summary>
            public byte[] ImageData
            {
                get
                {
                    return _imageData;
                }
            }


            #endregion Public Properties

            
            #region Public Functions

            /// <summary>
            /// Creates a page image from the cached image data.
            /// </summary>
            /// <param name="item">
            /// The report item that owns the returned image.
            /// </param>
            /// <returns>
            /// A page image with its width, height, image format and
            /// data initialized to the cached values.
            /// </returns>
            public PageImage CreateImage(ReportItem item)
            {
                return new PageImage(_format, _imageData, _imageWidth, _imageHeight, item);
            }
            #endregion Public Functions
        }

        /// <summary>
        /// Describes the image that the designer image cache is able to resolve.
        /// </summary>
        private struct ImageCacheKey
        {
            public string ImageId;
            public ImageSourceEnum SourceType;
            public DesignReport OwningReport;
        }

        #endregion Private Types


        #region Private Member Variables

        private static Dictionary<ImageCacheKey, ImageCacheEntry> _designImagesCache =
            new Dictionary<ImageCacheKey, ImageCacheEntry>();

        private static Pen _columnGapPen;
        private static Brush _columnGapBrush;
        private static Brush _columnDontUseBrush;

        #endregion Private Member Variables

        
        #region Constructors

        static DrawingHelper()
        {
            _columnGapPen = new Pen(Brushes.DimGray, 1.0);
            _columnGapPen.DashStyle = DashStyles.Dash;
            _columnGapPen.Freeze();

            _columnGapBrush = new SolidColorBrush(Colors.Silver);
            _columnGapBrush.Freeze();

            _columnDontUseBrush = new SolidColorBrush(Colors.Gainsboro);
            _columnDontUseBrush.Freeze();
        }

        #endregion Constructors


        #region Public Properties

        public static Color GuidlineBorderColour
        {
            get 
            { 
                return Colors.LightGray; 
            }
        }

        public static float GuidlineBorderThickness
        {
            get 
            { 
                return 1; 
            }
        }

        public static BorderStyleEnum GuidlineBorderStyle
        {
            get 
            { 
                return BorderStyleEnum.Dashed; 
            }
        }

        public static Pen ColumnGapPen
        {
            get { return _columnGapPen; }
        }

        public static Brush ColumnGapBrush
        {
            get { return _columnGapBrush; }
        }

        public static Brush ColumnDontUseBrush
        {
            get { return _columnDontUseBrush; }
        }

        #endregion Public Properties


        #region Public Functions

        public static void AppendRectangleBorderCommands(
            List<DrawCommand> commands,
            DesignRectangle designRectangle, 
            StyleInfo styleInfo)
        {
            Rect bounds = new Rect(
                0, 0,
                Math.Max(designRectangle.CanvasWidth, 0),
                Math.Max(designRectangle.CanvasHeight, 0));

            if (IsStrictlyDesignRectangle(designRectangle) &&
                designRectangle.CornerStyle != CornerStyle.Regular &&
                designRectangle.CornerOffset.LayoutValue > 0) 
            {
                double halfOfShortestSide = Math.Min(designRectangle.CanvasWidth, designRectangle.CanvasHeight) / 2.0;
                double chamferOffset = Math.Min(designRectangle.CornerOffset.LayoutValue, halfOfShortestSide);
                switch (designRectangle.CornerStyle)
                {
                    case CornerStyle.Filleted:
                        AppendFilletedBorderCommands(commands, bounds, chamferOffset, styleInfo);
                        break;
                    case CornerStyle.Chamfered:
                        AppendChamferedBorderCommands(commands, bounds, chamferOffset, styleInfo);
                        break;
                    case CornerStyle.Scalloped:
                        AppendScallopedBorderCommands(commands, bounds, chamferOffset, styleInfo);
                        break;
                }
            }            
            else
            {
                AppendBorderCommands(commands, bounds, styleInfo);
            }
        }

        public static void AppendBorderCommands(
            List<DrawCommand> commands,
            VisualDesignItem visualItem,
            StyleInfo styleInfo)
        {
            // First create a rectangle for the whole item, including its border
            Rect bounds = new Rect(
                0, 0,
                Math.Max(visualItem.CanvasWidth, 0),
                Math.Max(visualItem.CanvasHeight, 0));

            AppendBorderCommands(commands, bounds, styleInfo);
        }

        public static void AppendBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            StyleInfo styleInfo)
        {
            AppendBorderCommands(commands, bounds, styleInfo, true);
        }

        public static void AppendBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            StyleInfo styleInfo,
            bool applyGuideLine)
        {
            LineDrawCommand[] borderList = PageDrawing.CreateBorderDrawCommand(styleInfo, bounds);
            if (borderList[0] == null && borderList[1] == null)
            {
                if (applyGuideLine)
                {
                    // Draw the top border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,                           
                            bounds.Left, bounds.Top,
                            bounds.Right, bounds.Top,
                            DrawLineHelper.LineIntent.TopEdge,
                            DrawLineHelper.MitreOnLeft(styleInfo),
                            DrawLineHelper.MitreOnRight(styleInfo),
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(borderList[0], commands);
                AppendIfNotNull(borderList[1], commands);
            }

            if (borderList[2] == null && borderList[3] == null)
            {
                if (applyGuideLine)
                {
                    // Draw the right border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Right, bounds.Top,
                            bounds.Right, bounds.Bottom,
                            DrawLineHelper.LineIntent.RightEdge,
                            DrawLineHelper.MitreOnTop(styleInfo),
                            DrawLineHelper.MitreOnBottom(styleInfo),
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(borderList[2], commands);
                AppendIfNotNull(borderList[3], commands);
            }

            if (borderList[4] == null && borderList[5] == null)
            {
                if (applyGuideLine)
                {
                    // Draw the left border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Left, bounds.Top,
                            bounds.Left, bounds.Bottom,
                            DrawLineHelper.LineIntent.LeftEdge,
                            DrawLineHelper.MitreOnTop(styleInfo),
                            DrawLineHelper.MitreOnBottom(styleInfo),
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(borderList[4], commands);
                AppendIfNotNull(borderList[5], commands);
            }

            if (borderList[6] == null && borderList[7] == null)
            {
                if (applyGuideLine)
                {
                    // Draw the bottom border of the item
                    commands.Add(
                       PageDrawing.CreateLineDrawCommand(
                           GuidlineBorderColour,
                           GuidlineBorderStyle,
                           GuidlineBorderThickness,
                           bounds.Left, bounds.Bottom,
                           bounds.Right, bounds.Bottom,
                           DrawLineHelper.LineIntent.BottomEdge,
                           DrawLineHelper.MitreOnLeft(styleInfo),
                           DrawLineHelper.MitreOnRight(styleInfo),
                           0.0, 0.0, 1.0, 1.0,
                           out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(borderList[6], commands);
                AppendIfNotNull(borderList[7], commands);
            }
        }

        public static void AppendFilletedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            AppendFilletedBorderCommands(commands, bounds, offset, styleInfo, true);
        }

        public static void AppendFilletedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo,
            bool applyGuideline)
        {
            DrawCommand[] drawCommand = PageDrawing.CreateFilletedBorderDrawCommands(styleInfo, bounds, offset);
            if (drawCommand[0] == null && drawCommand[1] == null)
            {
                if (applyGuideline)
                {
                    // Draw the top border of the item
                    commands.Add(
                        PageDrawing.CreateFilletedLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,                           
                            bounds.Left, bounds.Top,
                            bounds.Right, bounds.Top,
                            DrawLineHelper.LineIntent.TopEdge,
                            offset,
                            0.0, 0.0, 1.0, 1.0,
                            out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[0], commands);
                AppendIfNotNull(drawCommand[1], commands);
            }

            if (drawCommand[2] == null && drawCommand[3] == null)
            {
                if (applyGuideline)
                {
                    // Draw the right border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Right, bounds.Top + offset,
                            bounds.Right, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.RightEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[2], commands);
                AppendIfNotNull(drawCommand[3], commands);
            }

            if (drawCommand[4] == null && drawCommand[5] == null)
            {
                if (applyGuideline)
                {
                    // Draw the left border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Left, bounds.Top + offset,
                            bounds.Left, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.LeftEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[4], commands);
                AppendIfNotNull(drawCommand[5], commands);
            }

            if (drawCommand[6] == null && drawCommand[7] == null)
            {
                if (applyGuideline)
                {
                    // Draw the bottom border of the item
                    commands.Add(
                       PageDrawing.CreateFilletedLineDrawCommand(
                           GuidlineBorderColour,
                           GuidlineBorderStyle,
                           GuidlineBorderThickness,
                           bounds.Left, bounds.Bottom,
                           bounds.Right, bounds.Bottom,
                           DrawLineHelper.LineIntent.BottomEdge,
                           offset,
                           0.0, 0.0, 1.0, 1.0,
                           out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[6], commands);
                AppendIfNotNull(drawCommand[7], commands);
            }
        }

        public static void AppendChamferedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            AppendChamferedBorderCommands(commands, bounds, offset, styleInfo, true);
        }

        public static void AppendChamferedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo,
            bool applyGuideline)
        {

            DrawCommand[] drawCommand = PageDrawing.CreateChamferedBorderDrawCommands(styleInfo, bounds, offset);
            if (drawCommand[0] == null && drawCommand[1] == null)
            {
                if (applyGuideline)
                {
                    // Draw the top border of the item
                    commands.Add(
                        PageDrawing.CreateChamferedLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,                           
                            bounds.Left, bounds.Top,
                            bounds.Right, bounds.Top,
                            DrawLineHelper.LineIntent.TopEdge,
                            offset,
                            0.0, 0.0, 1.0, 1.0,
                            out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[0], commands);
                AppendIfNotNull(drawCommand[1], commands);
            }

            if (drawCommand[2] == null && drawCommand[3] == null)
            {
                if (applyGuideline)
                {
                    // Draw the right border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Right, bounds.Top + offset,
                            bounds.Right, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.RightEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[2], commands);
                AppendIfNotNull(drawCommand[3], commands);
            }

            if (drawCommand[4] == null && drawCommand[5] == null)
            {
                if (applyGuideline)
                {
                    // Draw the left border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Left, bounds.Top + offset,
                            bounds.Left, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.LeftEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[4], commands);
                AppendIfNotNull(drawCommand[5], commands);
            }

            if (drawCommand[6] == null && drawCommand[7] == null)
            {
                if (applyGuideline)
                {
                    // Draw the bottom border of the item
                    commands.Add(
                       PageDrawing.CreateChamferedLineDrawCommand(
                           GuidlineBorderColour,
                           GuidlineBorderStyle,
                           GuidlineBorderThickness,
                           bounds.Left, bounds.Bottom,
                           bounds.Right, bounds.Bottom,
                           DrawLineHelper.LineIntent.BottomEdge,
                           offset,
                           0.0, 0.0, 1.0, 1.0,
                           out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[6], commands);
                AppendIfNotNull(drawCommand[7], commands);
            }
        }

        public static void AppendScallopedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            AppendScallopedBorderCommands(commands, bounds, offset, styleInfo, true);
        }

        public static void AppendScallopedBorderCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo,
            bool applyGuideline)
        {
            DrawCommand[] drawCommand = PageDrawing.CreateScallopedBorderDrawCommands(styleInfo, bounds, offset);
            if (drawCommand[0] == null && drawCommand[1] == null)
            {
                if (applyGuideline)
                {
                    // Draw the top border of the item
                    commands.Add(
                        PageDrawing.CreateScallopedLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,                           
                            bounds.Left, bounds.Top,
                            bounds.Right, bounds.Top,
                            DrawLineHelper.LineIntent.TopEdge,
                            offset,
                            0.0, 0.0, 1.0, 1.0,
                            out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[0], commands);
                AppendIfNotNull(drawCommand[1], commands);
            }

            if (drawCommand[2] == null && drawCommand[3] == null)
            {
                if (applyGuideline)
                {
                    // Draw the right border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Right, bounds.Top + offset,
                            bounds.Right, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.RightEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[2], commands);
                AppendIfNotNull(drawCommand[3], commands);
            }

            if (drawCommand[4] == null && drawCommand[5] == null)
            {
                if (applyGuideline)
                {
                    // Draw the left border of the item
                    commands.Add(
                        PageDrawing.CreateLineDrawCommand(
                            GuidlineBorderColour,
                            GuidlineBorderStyle,
                            GuidlineBorderThickness,
                            bounds.Left, bounds.Top + offset,
                            bounds.Left, bounds.Bottom - offset,
                            DrawLineHelper.LineIntent.LeftEdge,
                            false, false,
                            0.0, 0.0, 1.0, 1.0,
                            out LineDrawCommand _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[4], commands);
                AppendIfNotNull(drawCommand[5], commands);
            }

            if (drawCommand[6] == null && drawCommand[7] == null)
            {
                if (applyGuideline)
                {
                    // Draw the bottom border of the item
                    commands.Add(
                       PageDrawing.CreateScallopedLineDrawCommand(
                           GuidlineBorderColour,
                           GuidlineBorderStyle,
                           GuidlineBorderThickness,
                           bounds.Left, bounds.Bottom,
                           bounds.Right, bounds.Bottom,
                           DrawLineHelper.LineIntent.BottomEdge,
                           offset,
                           0.0, 0.0, 1.0, 1.0,
                           out _));
                }
            }
            else
            {
                AppendIfNotNull(drawCommand[6], commands);
                AppendIfNotNull(drawCommand[7], commands);
            }
        }

        private static void AppendIfNotNull(DrawCommand command, List<DrawCommand> commandList)
        {
            if (command != null)
            {
                commandList.Add(command);
            }
        }

        public static void ApplyDefaultTextStyles(StyleInfo styleInfo)
        {
            styleInfo.FontFamily = "Arial";
            styleInfo.FontSize = 10.0f;
            styleInfo.FontWeight = FontWeightEnum.Bold;
            styleInfo.FontStyle = FontStyleEnum.Normal;
            styleInfo.Color = DrawingColor.Black;
            styleInfo.TextAlign = TextAlignEnum.General;
            styleInfo.TextDecoration = TextDecorationEnum.None;
            styleInfo.VerticalAlign = VerticalAlignEnum.Inherited;
        }

        #endregion Public Functions


        #region Background Fill Rendering

        /// <summary>
        /// Emits background fill commands for a design rectangle while preserving
        /// the designer-only corner styles and any configured image background.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="designRectangle">Designer rectangle being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when any fill command was added; otherwise, false.</returns>
        /// <remarks>
        /// Strictly designer rectangles honour fillet, chamfer, and scallop background styling.
        /// Other visual items continue to use the normal rectangular background path.
        /// </remarks>
        public static bool AppendRectangleBackgroundCommands(
            List<DrawCommand> commands,
            DesignRectangle designRectangle,
            StyleInfo styleInfo)
        {
            Rect bounds = new Rect(
                0,
                0,
                Math.Max(designRectangle.CanvasWidth, 0),
                Math.Max(designRectangle.CanvasHeight, 0));

            return AppendRectangleBackgroundCommands(commands, bounds, designRectangle, styleInfo);
        }

        /// <summary>
        /// Emits background fill commands for a design rectangle within a supplied bounds rectangle.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="designRectangle">Designer rectangle being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when any fill command was added; otherwise, false.</returns>
        public static bool AppendRectangleBackgroundCommands(
            List<DrawCommand> commands,
            Rect bounds,
            DesignRectangle designRectangle,
            StyleInfo styleInfo)
        {
            bool fillAdded = false;

            if (IsStrictlyDesignRectangle(designRectangle) &&
                designRectangle.CornerStyle != CornerStyle.Regular &&
                designRectangle.CornerOffset.LayoutValue > 0)
            {
                switch (designRectangle.CornerStyle)
                {
                    case CornerStyle.Filleted:
                        fillAdded = AppendFilletedBackgroundFillCommands(
                            commands, bounds, designRectangle.CornerOffset.LayoutValue, styleInfo);
                        break;
                    case CornerStyle.Chamfered:
                        fillAdded = AppendChamferedBackgroundFillCommands(
                            commands, bounds, designRectangle.CornerOffset.LayoutValue, styleInfo);
                        break;
                    case CornerStyle.Scalloped:
                        fillAdded = AppendScallopedBackgroundFillCommands(
                            commands, bounds, designRectangle.CornerOffset.LayoutValue, styleInfo);
                        break;
                }

                // Cornered backgrounds still need their image layer, clipped to the same corner style.
                if (styleInfo.BackgroundImage != null)
                {
                    fillAdded |= AppendBackgroundImageCommands(
                        commands, designRectangle, styleInfo,
                        designRectangle.CornerStyle, designRectangle.CornerOffset.LayoutValue);
                }
            }
            else
            {
                fillAdded = AppendBackgroundFillCommands(commands, bounds, styleInfo);
                if (styleInfo.BackgroundImage != null)
                {
                    fillAdded |= AppendBackgroundImageCommands(commands, designRectangle, styleInfo);
                }
            }

            return fillAdded;
        }

        /// <summary>
        /// Emits background fill commands for a generic visual design item using the item actual size.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <returns>True when any fill command was added; otherwise, false.</returns>
        public static bool AppendBackgroundCommands(
            List<DrawCommand> commands,
            VisualDesignItem designItem,
            StyleInfo styleInfo)
        {
            Rect bounds = new Rect(
                0,
                0,
                Math.Max(designItem.CanvasWidth, 0),
                Math.Max(designItem.CanvasHeight, 0));

            return AppendBackgroundCommands(commands, bounds, designItem, styleInfo);
        }

        /// <summary>
        /// Emits background fill commands for a generic visual design item within supplied bounds.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <returns>True when any fill command was added; otherwise, false.</returns>
        /// <remarks>
        /// Generic visual items use the standard background path. Background images are included
        /// only when the resolved style includes a background image.
        /// </remarks>
        public static bool AppendBackgroundCommands(
            List<DrawCommand> commands,
            Rect bounds,
            VisualDesignItem designItem,
            StyleInfo styleInfo)
        {
            bool fillAdded = false;

            fillAdded = AppendBackgroundFillCommands(commands, bounds, styleInfo);
            if (styleInfo.BackgroundImage != null)
            {
                fillAdded |= AppendBackgroundImageCommands(commands, bounds, designItem, styleInfo);
            }

            return fillAdded;
        }

        /// <summary>
        /// Emits a rectangular background fill command when the resolved
        /// style contains a background colour.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when a fill command was added; otherwise, false.</returns>
        public static bool AppendBackgroundFillCommands(
            List<DrawCommand> commands,
            Rect bounds,
            StyleInfo styleInfo)
        {
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                commands.Add(PageDrawing.CreateRectangleDrawCommand(bounds, styleInfo));
                return true;
            }

            return false;
        }


        /// <summary>
        /// Emits a filled fillet-corner background command when a background colour is supplied.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="offset">Fillet radius-derived offset supplied by the designer.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when a fill command was added; otherwise, false.</returns>
        public static bool AppendFilletedBackgroundFillCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                commands.Add(PageDrawing.CreateFilletedRectangleDrawCommand(bounds, offset, styleInfo));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Emits a filled chamfer-corner background command when a background colour is supplied.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="offset">Chamfer offset supplied by the designer.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when a fill command was added; otherwise, false.</returns>
        public static bool AppendChamferedBackgroundFillCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                commands.Add(PageDrawing.CreateChamferedRectangleDrawCommand(bounds, offset, styleInfo));
                return true;
            }

            return false;
        }

        /// <summary>
        /// Emits a filled scallop-corner background command when a background colour is supplied.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the fill should be rendered.</param>
        /// <param name="offset">Scallop offset supplied by the designer.</param>
        /// <param name="styleInfo">Resolved style information for the rectangle.</param>
        /// <returns>True when a fill command was added; otherwise, false.</returns>
        public static bool AppendScallopedBackgroundFillCommands(
            List<DrawCommand> commands,
            Rect bounds,
            double offset,
            StyleInfo styleInfo)
        {
            if (!styleInfo.BackgroundColor.IsEmpty)
            {
                commands.Add(PageDrawing.CreateScallopedRectangleDrawCommand(bounds, offset, styleInfo));
                return true;
            }

            return false;
        }

        #endregion Background Fill Rendering


        #region Filled Shape Rendering

        /// <summary>
        /// Emits filled-rectangle commands directly in WPF model units with non-scaling outline widths.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="box">Rectangle to fill and outline.</param>
        /// <param name="fill">Brush used to fill the rectangle, or null to skip the fill command.</param>
        /// <param name="outline">Pen used to outline the rectangle, or null to skip the outline commands.</param>
        /// <returns>True when a fill or outline command was added; otherwise, false.</returns>
        /// <remarks>
        /// This helper is intended for in-canvas shapes whose geometry is already expressed
        /// in the current WPF coordinate space. Outline coordinates are always zero and line
        /// destinations are already absolute, so pen widths remain in model units.
        /// </remarks>
        public static bool AppendFilledRectCommands(
            List<DrawCommand> commands,
            Rect box,
            Brush fill,
            Pen outline)
        {
            bool commandAdded = false;

            // In-canvas: no layout-to-output scaling, so an identity scale is passed
            // and pen widths stay in WPF DIPs (model units).
            Point outlineCoordinates = new Point(0.0, 0.0);

            if (fill != null)
            {
                commands.Add(new RectangleDrawCommand(fill, box, outlineCoordinates, 1.0, 1.0));
                commandAdded = true;
            }

            if (outline != null)
            {
                commands.Add(new LineDrawCommand(outline, box.TopLeft,     box.TopRight,    outlineCoordinates, 1.0, 1.0));
                commands.Add(new LineDrawCommand(outline, box.TopRight,    box.BottomRight, outlineCoordinates, 1.0, 1.0));
                commands.Add(new LineDrawCommand(outline, box.BottomRight, box.BottomLeft,  outlineCoordinates, 1.0, 1.0));
                commands.Add(new LineDrawCommand(outline, box.BottomLeft,  box.TopLeft,     outlineCoordinates, 1.0, 1.0));
                commandAdded = true;
            }

            return commandAdded;
        }

        #endregion Filled Shape Rendering


        #region Background Image Rendering

        /// <summary>
        /// Emits background image commands for a generic visual design item while
        /// applying any tiling or centered positioning requested by the resolved style.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <returns>True when any image command was added; otherwise, false.</returns>
        private static bool AppendBackgroundImageCommands(
            List<DrawCommand> commands,
            VisualDesignItem designItem,
            StyleInfo styleInfo)
        {
            return AppendBackgroundImageCommands(
                commands, designItem, styleInfo, CornerStyle.Regular, 0);
        }

        /// <summary>
        /// Emits background image commands for a generic visual design item while
        /// applying the supplied corner style clipping to every repeated image tile.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <param name="cornerStyle">Corner style used to clip each rendered tile.</param>
        /// <param name="cornerOffset">Corner offset used when the corner style is not square.</param>
        /// <returns>True when any image command was added; otherwise, false.</returns>
        private static bool AppendBackgroundImageCommands(
            List<DrawCommand> commands,
            VisualDesignItem designItem,
            StyleInfo styleInfo,
            CornerStyle cornerStyle,
            double cornerOffset)
        {
            Rect bounds = new Rect(0, 0, designItem.CanvasWidth, designItem.CanvasHeight);

            return AppendBackgroundImageCommands(commands, bounds, designItem, styleInfo, cornerStyle, cornerOffset);
        }

        /// <summary>
        /// Emits background image commands for a generic visual design item within supplied bounds
        /// while applying any tiling or centered positioning requested by the resolved style.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the image background should be rendered.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <returns>True when any image command was added; otherwise, false.</returns>
        public static bool AppendBackgroundImageCommands(
            List<DrawCommand> commands,
            Rect bounds,
            VisualDesignItem designItem,
            StyleInfo styleInfo)
        {
            return AppendBackgroundImageCommands(
                commands, bounds, designItem, styleInfo, CornerStyle.Regular, 0);
        }

        /// <summary>
        /// Emits background image commands for a generic visual design item within supplied bounds
        /// while applying the supplied corner style clipping to every repeated image tile.
        /// </summary>
        /// <param name="commands">Command collection that receives the rendered drawing commands.</param>
        /// <param name="bounds">Rectangular area where the image background should be rendered.</param>
        /// <param name="designItem">Visual design item being rendered.</param>
        /// <param name="styleInfo">Resolved style information for the item.</param>
        /// <param name="cornerStyle">Corner style used to clip each rendered tile.</param>
        /// <param name="cornerOffset">Corner offset used when the corner style is not square.</param>
        /// <returns>True when any image command was added; otherwise, false.</returns>
        public static bool AppendBackgroundImageCommands(
            List<DrawCommand> commands,
            Rect bounds,
            VisualDesignItem designItem,
            StyleInfo styleInfo,
            CornerStyle cornerStyle,
            double cornerOffset)
        {
            bool imageAdded = false;

            if (styleInfo.BackgroundImageSource != StyleBackgroundImageSourceEnum.NoValue)
            {
                PageImage backgroundImage = styleInfo.BackgroundImage;
                if (backgroundImage != null)
                {
                    backgroundImage.Sizing = ImageSizingEnum.Clip;

                    if (backgroundImage.Repeat != ImageRepeat.NoRepeat)
                    {
                        int xReps; int yReps;
                        PageDrawingHelper.GetImageTileRepeatCounts(bounds, backgroundImage, out xReps, out yReps);

                        double x;
                        double y;
                        double bx = bounds.X;
                        double by = bounds.Y;
                        for (int xRepeatCount = 0; xRepeatCount < xReps; xRepeatCount++)
                        {
                            for (int yRepeatCount = 0; yRepeatCount < yReps; yRepeatCount ++)
                            {
                                x = bx + (xRepeatCount * backgroundImage.SamplesW);
                                y = by + (yRepeatCount * backgroundImage.SamplesH);

                                commands.Add
                                (
                                    PageDrawing.CreateBackgroundImageDrawCommand
                                    (
                                        x,
                                        y,
                                        backgroundImage,
                                        bounds,
                                        cornerStyle,
                                        cornerOffset
                                    )
                                );

                                imageAdded = true;
                            }
                        }
                    }
                    else
                    {
                        // No repeating wanted: just draw one image placed relative to the center of the host's rectangle
                        double x = 0;
                        double y = 0;

                        PageDrawingHelper.GetImageLeftAndTop(bounds.X, bounds.Y, bounds.Width, bounds.Height, bounds.Width/2, bounds.Height/2, backgroundImage, ref x, ref y);

                        commands.Add
                        (
                            PageDrawing.CreateBackgroundImageDrawCommand
                                        (
                                            x, 
                                            y, 
                                            backgroundImage, 
                                            bounds,
                                            cornerStyle,
                                            cornerOffset
                                        )
                        );

                        imageAdded = true;
                    }
                }
            }

            return imageAdded;
        }

        /// <summary>
        /// Creates a page image using the supplied report item and image expression.
        /// </summary>
        /// <param name="designItem">
        /// Design item that owns the image.
        /// </param>
        /// <param name="value">
        /// Expression containing the image key value.
        /// </param>
        /// <param name="source">
        /// Location type that the value references.
        /// </param>
        /// <returns>
        /// A page image with its width, height, image format and data
        /// initialized to the appropriate value from the image cache.
        /// </returns>
        public static PageImage CreatePageImage(LayoutDesignItem designItem, Expression value, ImageSourceEnum source)
        {
            ReportItem reportItem = designItem.ReportItem;
            PageImage image = null;
            ImageCacheEntry cacheEntry;

            if (value.IsDesignTimeConstant())
            {
                cacheEntry = FindImage(value.GetConstantSymbol(), source, designItem);
                if (cacheEntry != null)
                    image = cacheEntry.CreateImage(reportItem);
            }

            return image;
            
        }

        /// <summary>
        /// Finds a cached background image that the designer can resolve.
        /// </summary>
        /// <param name="resolvedStyle">
        /// Resolved style for the design item being rendered.
        /// </param>
        /// <param name="designItem">
        /// Design item whose ancestry is used to resolve embedded report images.
        /// </param>
        /// <returns>
        /// The cached image entry, or null when the style does not contain a resolvable constant image value.
        /// </returns>
        private static ImageCacheEntry FindCachedBackgroundImage(Style resolvedStyle, VisualDesignItem designItem)
        {
            if (designItem == null || resolvedStyle.BackgroundImage == null)
                return null;

            if (resolvedStyle.BackgroundImage.Source == StyleBackgroundImageSourceEnum.NoValue ||
                resolvedStyle.BackgroundImage.Source == StyleBackgroundImageSourceEnum.Shared)
            {
                return null;
            }

            if (IsConstantNonEmptyExpression(resolvedStyle.BackgroundImage.Value))
            {
                ImageSourceEnum imageSource = ImageSourceEnum.None;
                switch (resolvedStyle.BackgroundImage.Source)
                {
                    case StyleBackgroundImageSourceEnum.Embedded:
                        imageSource = ImageSourceEnum.Embedded;
                        break;

                    case StyleBackgroundImageSourceEnum.Expression:
                        imageSource = ImageSourceEnum.Shared;
                        break;

                    case StyleBackgroundImageSourceEnum.External:
                        imageSource = ImageSourceEnum.External;
                        break;

                    case StyleBackgroundImageSourceEnum.Database:
                        imageSource = ImageSourceEnum.Database;
                        break;
                }

                if (imageSource != ImageSourceEnum.None)
                {
                    return FindImage(resolvedStyle.BackgroundImage.Value.Source, imageSource, designItem);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a background image from the resolved style, when one can be found in the designer cache.
        /// </summary>
        /// <param name="resolvedStyle">
        /// Resolved style for the design item being rendered.
        /// </param>
        /// <param name="designItem">
        /// Design item whose ancestry is used to resolve embedded report images.
        /// </param>
        /// <returns>
        /// A page image initialized from the cached image data, or null when the style has no resolvable image.
        /// </returns>
        public static PageImage ResolveBackgroundImage(Style resolvedStyle, VisualDesignItem designItem)
        {
            PageImage pageImage = null;
            LayoutDesignItem layoutDesignItem = null;
            ImageCacheEntry imageEntry;

            if (designItem is LayoutDesignItem)
            {
                layoutDesignItem = designItem as LayoutDesignItem;
            }
            else
            {
                ObservableItem layoutParent;
                if (designItem.TryFindAncestor(typeof(LayoutDesignItem), out layoutParent))
                {
                    layoutDesignItem = layoutParent as LayoutDesignItem;
                }
                else
                {
                    return null;
                }
            }

            imageEntry = FindCachedBackgroundImage(resolvedStyle, designItem);
            if (imageEntry != null)
            {
                pageImage = imageEntry.CreateImage(layoutDesignItem.ReportItem);
                pageImage.Repeat = ImageRepeat.NoRepeat;
                if (resolvedStyle.BackgroundImage.BackgroundRepeat.IsDesignTimeConstant())
                {
                    switch (resolvedStyle.BackgroundImage.BackgroundRepeat.GetConstantSymbol())
                    {
                        case "repeat":
                            pageImage.Repeat = ImageRepeat.Repeat;
                            break;

                        case "repeatx":
                            pageImage.Repeat = ImageRepeat.RepeatX;
                            break;

                        case "repeaty":
                            pageImage.Repeat = ImageRepeat.RepeatY;
                            break;
                    }
                }
                pageImage.DisplayWholeTiles = ResolveBackgroundDisplayWholeTiles(resolvedStyle);
            }

            return pageImage;
        }

        /// <summary>
        /// Retrieves the cached embedded image data needed for output processing.
        /// </summary>
        /// <param name="resolvedStyle">
        /// Resolved style for the design item being rendered.
        /// </param>
        /// <param name="designItem">
        /// Design item whose ancestry is used to resolve embedded report images.
        /// </param>
        /// <returns>
        /// A byte array containing the cached image data, or null when the style has no resolvable embedded image.
        /// </returns>
         public static byte[] ResolveBackgroundImageData(Style resolvedStyle, VisualDesignItem designItem)
        {
            LayoutDesignItem layoutDesignItem = designItem as LayoutDesignItem;
            DesignReportPage designPage = designItem as DesignReportPage;
            ObservableItem layoutParent;
            ImageCacheEntry imageEntry;
            if (layoutDesignItem == null && designPage == null)
            {
                if (!designItem.TryFindAncestor(typeof(LayoutDesignItem), out layoutParent))
                {
                    return null;
                }
            }

            imageEntry = FindCachedBackgroundImage(resolvedStyle, designItem);
            if (imageEntry != null)
            {
                return imageEntry.ImageData;
            }

            return null;
        }

        /// <summary>
        /// Resolves the image format for background images, allowing
        /// the format to be calculated from the MIME type if it has been 
        /// defined on the settings for the background.
        /// </summary>
        /// <param name="resolvedStyle">
        /// The <see cref="Style"/> object containing the style that is
        /// to be rendered for the parent item.
        /// </param>
        /// <returns>
        /// The <see cref="ImageFormat"/> that best represents the
        /// background images data.
        /// </returns>
        public static ImageFormat ResolveBackgroundImageFormat(Style resolvedStyle)
        {
            if (resolvedStyle.BackgroundImage.MIMEType.IsDesignTimeConstant())
            {
                return StyleInfo.GetImageFormat(
                    resolvedStyle.BackgroundImage.MIMEType.GetConstantSymbol(),
                    ImageFormat.Png);
            }

            return ImageFormat.Png;
        }

        /// <summary>
        /// Resolves the background repeat options defined for a given 
        /// resolved style.
        /// </summary>
        /// <param name="resolvedStyle">
        /// The <see cref="Style"/> object containing the style
        /// that is to be rendered for the parent item.
        /// </param>
        /// <returns>
        /// A <see cref="BackgroundRepeat"/> enum that represents
        /// the operations that are to take place on the background
        /// image.
        /// </returns>
        public static BackgroundRepeat ResolveBackgroundImageRepeat(Style resolvedStyle)
        {
            if (resolvedStyle.BackgroundImage.BackgroundRepeat.IsDesignTimeConstant())
            {
                return StyleInfo.GetBackgroundRepeat(
                    resolvedStyle.BackgroundImage.BackgroundRepeat.GetConstantSymbol(),
                    BackgroundRepeat.NoRepeat);
            }

            return BackgroundRepeat.NoRepeat;
        }

        /// <summary>
        /// Resolves the option to display partial and full background
        /// images, or not.
        /// </summary>
        /// <param name="resolvedStyle">
        /// The <see cref="Style"/> object containing the style that
        /// is to be rendered for the parent item.
        /// </param>
        /// <returns>
        /// A boolean value indicating whether background images should
        /// be clipped at the edge of the elements they are rendered in, or not.
        /// </returns>
        public static bool ResolveBackgroundDisplayWholeTiles(Style resolvedStyle)
        {
            bool result;
            if (resolvedStyle.BackgroundImage.DisplayWholeTiles.IsDesignTimeConstant())
            {
                if (bool.TryParse(resolvedStyle.BackgroundImage.DisplayWholeTiles.GetConstantSymbol(), out result))
                {
                    return result;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves the background image union alignment.
        /// </summary>
        /// <param name="resolvedStyle">
        /// Current resolved style for the object.
        /// </param>
        /// <returns>
        /// An <see cref="ImageAlignment"/> value indicating the user settings
        /// for how background images should be aligned relative to their union.
        /// </returns>
        public static ImageAlignment ResolveBackgroundImageAlignment(Style resolvedStyle)
        {
            if (resolvedStyle.BackgroundImage.ImageAlignment.IsDesignTimeConstant())
            {
                return ImageAlignmentStyle.GetImageAlignment(
                    resolvedStyle.BackgroundImage.ImageAlignment.GetConstantSymbol(),
                    ImageAlignment.TopLeft,
                    null);
            }

            return ImageAlignment.TopLeft;
        }

        #endregion Background Image Rendering


        #region Image Caching

        /// <summary>
        /// Removes cached embedded report images that belong to a report being deleted or replaced.
        /// </summary>
        /// <param name="report">Report whose embedded images should be removed from the cache.</param>
        public static void FlushCachedEmbeddedImages(DesignReport report)
        {
            List<ImageCacheKey> keysToRemove = new List<ImageCacheKey>();
            foreach (ImageCacheKey key in _designImagesCache.Keys)
            {
                if (key.SourceType == ImageSourceEnum.Embedded && key.OwningReport == report)
                    keysToRemove.Add(key);
            }

            foreach (ImageCacheKey key in keysToRemove)
                _designImagesCache.Remove(key);
        }

        /// <summary>
        /// Locates an image entry in the cache using the image and its type.
        /// </summary>
        /// <param name="imageId">
        /// A string containing the unique image ID string.
        /// </param>
        /// <param name="sourceType">
        /// An <see cref="ImageSourceEnum"/> containing the
        /// type of image that this ID represents.
        /// </param>
        /// <param name="item">
        /// The item that opened the image.
        /// </param>
        /// <returns>
        /// A <see cref="ImageCacheEntry"/> containing the data related to the
        /// cached image.
        /// </returns>
        private static ImageCacheEntry FindImage(string imageId, ImageSourceEnum sourceType, ObservableItem item)
        {
            ImageCacheKey key = new ImageCacheKey();
            key.ImageId = imageId.ToUpperInvariant();
            key.SourceType = sourceType;
            key.OwningReport = (key.SourceType == ImageSourceEnum.Embedded) ? item.GetDesignReport() : null;

            // Find in cache
            ImageCacheEntry entry = null;            
            if (!_designImagesCache.TryGetValue(key, out entry))
            {
                // Grab the image stream
                using (Stream imageStream = GetDesignTimeImageData(imageId, sourceType, item))
                {   
                    try
                    {
                        if (imageStream != null)
                        {
                            // Create an image and keep a copy of its data
                            // for the cache entry
                            System.Drawing.Image image = System.Drawing.Image.FromStream(imageStream);
                            if (image != null)
                            {                                
                                byte[] imageData = null;
                                if (imageStream is MemoryStream)
                                {
                                    imageData = ((MemoryStream)imageStream).ToArray();
                                }
                                else
                                {
                                    using (MemoryStream tempStream = new MemoryStream())
                                    {
                                        image.Save(tempStream, image.RawFormat);
                                        imageData = tempStream.ToArray();
                                    }
                                }

                                if (imageData != null)
                                {
                                    // Create the cache entry and add it to the cache
                                    entry = new ImageCacheEntry(image, imageData);
                                    _designImagesCache.Add(key, entry);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex);
                        entry = null;
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Opens and returns a stream containing image data for a particular image ID.
        /// </summary>
        /// <param name="source">
        /// The string containing the URI, embedded image name, or image ID.
        /// </param>
        /// <param name="sourceType">
        /// An <see cref="ImageSourceEnum"/> containing the
        /// type of image that this ID represents.
        /// </param>
        /// <param name="item">
        /// The item that opened the image.
        /// </param>
        /// <returns>
        /// A stream containing the image data or null if an error was identified.
        /// </returns>
        private static Stream GetDesignTimeImageData(string source, ImageSourceEnum sourceType, ObservableItem item)
        {
            Stream sourceStream = null;

            try
            {
                switch (sourceType)
                {
                    // They've supplied a web address or a path to the image
                    case ImageSourceEnum.External:
                        if (source.StartsWith("http:") || source.StartsWith("file:") || source.StartsWith("https:"))
                            sourceStream = WebRequest.Create(source).GetResponse().GetResponseStream();
                        else if (File.Exists(source))
                            sourceStream = new FileStream(source, FileMode.Open, FileAccess.Read);
                        break;

                    // They've supplied an embedded image.
                    case ImageSourceEnum.Embedded:
                        if (item != null)
                        {
                            DesignReport report = item.GetDesignReport();
                            DesignEmbeddedImage embeddedImage = null;

                            foreach (DesignEmbeddedImage image in report.EmbeddedImages)
                            {
                                if (image.Name == source)
                                {
                                    embeddedImage = image;
                                    break;
                                }
                            }
                            if (embeddedImage != null && embeddedImage.ImageData != null)
                            {
                                sourceStream = new MemoryStream(embeddedImage.ImageData);
                            }
                        }
                        break;

                    // They've supplied an ID, perhaps from an Expression
                    case ImageSourceEnum.Shared:
                    case ImageSourceEnum.Database:
                        Guid imageId = new Guid(source);
                        byte[] data = Reporting.ReportEngine.DataConnector.Connector.Current.GetSharedImageBytesById(imageId);
                        if (data != null)
                        {
                            sourceStream = new MemoryStream(data);
                        }
                        break;
                }
            }
            catch (System.Exception e)
            {
                Trace.WriteLine(e.Message);

                // Close the stream 
                if (sourceStream != null)
                {
                    sourceStream.Close();
                    sourceStream = null;
                }
                sourceStream = null;
            }

            return sourceStream;
        }

        #endregion Image Caching


        #region Private Utility Functions

        /// <summary>
        /// Determines whether an expression contains a non-empty constant value
        /// that the designer can resolve without evaluating report data.
        /// </summary>
        /// <param name="expression">Expression to inspect.</param>
        /// <returns>
        /// True when the expression is a non-empty constant; otherwise, false.
        /// </returns>
        private static bool IsConstantNonEmptyExpression(Expression expression)
        {
            bool isConstantNonEmptyExpression = false;

            if (expression != null)
            {
                string source = expression.Source.Trim();
                isConstantNonEmptyExpression =
                    !string.IsNullOrEmpty(source) &&
                    !source.StartsWith("=");
            }

            return isConstantNonEmptyExpression;
        }

        /// <summary>
        /// Determines whether a design item is a plain rectangle rather than
        /// another <see cref="VisualDesignItem"/> subtype such as a text box.
        /// </summary>
        /// <param name="designItem">Design item to inspect.</param>
        /// <returns>
        /// True when the type is exactly <see cref="DesignRectangle"/>; otherwise, false.
        /// </returns>
        private static bool IsStrictlyDesignRectangle(VisualDesignItem designItem)
        {
            return designItem.GetType() == typeof(DesignRectangle);
        }

        /// <summary>
        /// Adjusts the incoming <see cref="Rect"/> so that it does not overlap onto the 
        /// border that is in place.
        /// </summary>
        /// <param name="input">
        /// The rectangle to adjust.
        /// </param>
        /// <param name="styleInfo">
        /// The <see cref="StyleInfo"/> object that contains the style information
        /// for the operation.
        /// </param>
        /// <param name="insideBorder">
        /// A boolean value indicating whether this new rectangle should be inside
        /// the border area or just outside.
        /// </param>
        /// <returns>
        /// A new <see cref="Rect"/> that does not overlap onto the borders of the
        /// input rectangle.
        /// </returns>
        public static Rect AdjustRectangleForBorder(Rect input, StyleInfo styleInfo, bool insideBorder)
        {
            // Copy the input to the output
            Rect output = new Rect(input.X, input.Y, input.Width, input.Height);

            // Adjust based on whether we want the rectangle to be
            // inset by the borders, or just outside them
            double borderAdjustBy = insideBorder ? 1 : 0.5;

            // Adjust the rectangle using the available border widths
            if (styleInfo.BStyleLeft != BorderStyleEnum.None && 
                styleInfo.BStyleLeft != BorderStyleEnum.PageDivider)
            {
                double deltaX = PtsToWpf(styleInfo.BWidthLeft) * borderAdjustBy;
                output.X += deltaX;
                output.Width -= deltaX;
            }

            if (styleInfo.BStyleTop != BorderStyleEnum.None &&
                styleInfo.BStyleTop != BorderStyleEnum.PageDivider)
            {
                double deltaY = PtsToWpf(styleInfo.BWidthTop) * borderAdjustBy;
                output.Y += deltaY;
                output.Height -= deltaY;
            }

            if (styleInfo.BStyleRight != BorderStyleEnum.None &&
                styleInfo.BStyleRight != BorderStyleEnum.PageDivider)
            {
                double deltaWidth = PtsToWpf(styleInfo.BWidthRight) * borderAdjustBy;
                output.Width -= deltaWidth;
            }

            if (styleInfo.BStyleBottom != BorderStyleEnum.None &&
                styleInfo.BStyleBottom != BorderStyleEnum.PageDivider)
            {
                double deltaHeight = PtsToWpf(styleInfo.BWidthBottom) * borderAdjustBy;
                output.Height -= deltaHeight;
            }

            return output;
        }

        /// <summary>
        /// Adjusts the incoming <see cref="Rect"/> so that it does not overlap onto the
        /// padding that is in place.
        /// </summary>
        /// <param name="input">
        /// The rectangle to adjust.
        /// </param>
        /// <param name="styleInfo">
        /// The <see cref="StyleInfo"/> object that contains the style information
        /// for the operation.
        /// </param>
        /// <returns>
        /// A new <see cref="Rect"/> that does not overlap onto the padding of the
        /// input rectangle.
        /// </returns>
        public static Rect AdjustRectangleForPadding(Rect input, StyleInfo styleInfo)
        {
            double deltaX = PtsToWpf(styleInfo.PaddingLeft);
            double deltaY = PtsToWpf(styleInfo.PaddingTop);
            double deltaWidth = PtsToWpf(styleInfo.PaddingRight);
            double deltaHeight = PtsToWpf(styleInfo.PaddingBottom);

            double newWidth = Math.Max(input.Width - (deltaX + deltaWidth), 0);
            double newHeight = Math.Max(input.Height - (deltaY + deltaHeight), 0);

            Rect output = new Rect(deltaX, deltaY, newWidth, newHeight);

            return output;
        }

        /// <summary>
        /// Converts the supplied size from points to WPF units.
        /// </summary>
        /// <param name="pts">
        /// A float in points.
        /// </param>
        /// <returns>
        /// A double in WPF units.
        /// </returns>
        private static double PtsToWpf(float pts)
        {
            return (pts / 72.27 * 96);
        }

        #endregion Private Utility Functions
    }
}
