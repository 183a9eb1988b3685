/*
 * Draws a 64 by 48 WPF picture of an output task, or an "empty gallery" placeholder when no task
 * is given, and returns it as a GDI+ image. The static constructor loads shared brushes, a font
 * and bitmaps once. Resources it cannot find stay null, and the layer that needs them is skipped.
 * CreateTaskGalleryImage builds a two-row Grid and adds layers in a fixed order, since later
 * children draw on top: background, task thumbnail, action overlay, then name text. It then
 * renders the Grid into a RenderTargetBitmap and passes the result through PNG into a
 * System.Drawing.Bitmap.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// Helper class that contains general utility functionality for working with WPF in WinForms.
    /// </summary>
    internal static class WinFormsWpfHelper
    {
        /// <summary>
        /// Runs once, before the first use of this class, so every later image shares these
        /// resources instead of creating them per call.
        /// </summary>
        static WinFormsWpfHelper()
        {
            _nameTextForegroundBrush = new SolidColorBrush( System.Windows.Media.Color.FromRgb( 0x46, 0x4D, 0x56 ) );
            // Freezing makes the brush immutable, so the one shared instance can be reused by
            // every rendered grid.
            _nameTextForegroundBrush.Freeze();

            _nameTextFontFamily = new FontFamily( "Calibri" );

            // A new element has no parent, so TryFindResource looks past it to application and
            // theme resources. It yields null for a missing key, and the "as" casts also yield
            // null when the resource has a different type.
            FrameworkElement referenceElement = new FrameworkElement();
            _nameBorderBackgroundBrush = referenceElement.TryFindResource( ResourceKeys.SemiTransparentBackgroundKey ) as Brush;
            _schemeBackgroundBitmapImage = referenceElement.TryFindResource( ResourceKeys.GalleryWrappedSchemeTypeImageKey ) as BitmapImage;
            _reportBackgroundBitmapImage = referenceElement.TryFindResource( ResourceKeys.GalleryWrappedReportTypeImageKey ) as BitmapImage;
            _previewOverlayBitmapImage = referenceElement.TryFindResource( ResourceKeys.GalleryPreviewOverlayImageKey ) as BitmapImage;
            _processOverlayBitmapImage = referenceElement.TryFindResource( ResourceKeys.GalleryPrintOverlayImageKey ) as BitmapImage;
            _promptOverlayBitmapImage = referenceElement.TryFindResource( ResourceKeys.GalleryPromptOverlayImageKey ) as BitmapImage;
        }

        /// <summary>
        /// With a descriptor, drawAsDisabled fades the whole picture. Without one, it only marks
        /// the placeholder grid as disabled.
        /// </summary>
        internal static System.Drawing.Image CreateTaskGalleryImage( TaskUIDescriptor taskDescriptor, bool drawAsDisabled )
        {
            // Build up a Grid composed of several layers of different Images.
            Grid imageGridControl = new Grid();
            // The star row takes whatever height the auto row leaves. For example, if the name
            // text needs 20 units, the top row gets 28 of the 48.
            RowDefinition topRow = new RowDefinition() { Height = new GridLength( 1, GridUnitType.Star ) };
            imageGridControl.RowDefinitions.Add( topRow );
            RowDefinition bottomRow = new RowDefinition() { Height = new GridLength( 1, GridUnitType.Auto ) };
            imageGridControl.RowDefinitions.Add( bottomRow );

            // These sizes match the Arrange rectangle and the bitmap below, so nothing is clipped
            // or scaled when rendering.
            imageGridControl.Width = 64;
            imageGridControl.Height = 48;
            imageGridControl.Background = Brushes.White;
            imageGridControl.SnapsToDevicePixels = true;

            if ( null != taskDescriptor )
            {
                // The call order is the drawing order: the background is lowest and the name text
                // is drawn over everything else.
                AddBackgroundImage( imageGridControl, taskDescriptor.WrappedItem );
                AddTaskImage( imageGridControl, taskDescriptor.TaskImageId );
                AddActionOverlayImage( imageGridControl, taskDescriptor.TaskAction );
                AddNameText( imageGridControl, taskDescriptor.Name );

                if ( drawAsDisabled )
                {
                    // Opacity also applies to the white background, so every rendered pixel ends
                    // up at 30% alpha over the transparent bitmap.
                    imageGridControl.Opacity = 0.3;
                }
            }
            else
            {
                // This situation occurs when trying to render an empty Ribbon.
                AddEmptyGalleryText( imageGridControl );

                if ( drawAsDisabled )
                {
                    imageGridControl.IsEnabled = false;
                }
            }

            // The following is the Microsoft way to generate a RenderTargetBitmap from a UIElement (that has been properly arranged/measured).
            // This produces crisp looking text in the output (which is important because the image is generally small).
            imageGridControl.Arrange( new Rect( 0, 0, 64, 48 ) );
            // This lets text inside the element use ClearType in the render below.
            imageGridControl.SetValue( RenderOptions.ClearTypeHintProperty, ClearTypeHint.Enabled );
            // At 96 DPI one WPF unit is one pixel, so the bitmap is exactly 64 by 48 pixels.
            // Pbgra32 keeps the alpha from the faded case.
            RenderTargetBitmap rtb = new RenderTargetBitmap( 64, 48, 96, 96, PixelFormats.Pbgra32 );
            rtb.Render( imageGridControl );

            // Convert the final WPF BitmapImage into a GDI+ Bitmap so that it can be added to a WinForms RibbonGalleryExControl.
            return ConvertRenderTargetBitmapToGdiImage( rtb );
        }

        /// <summary>
        /// The scheme background is used only when WrappedType equals the plain class name
        /// "OutputScheme". Every other type gets the report background.
        /// </summary>
        private static void AddBackgroundImage( Grid grid, ItemUIDescriptor wrappedItem )
        {
            BitmapImage backgroundBitmapImage;
            if ( wrappedItem.WrappedType == nameof( OutputScheme ) )
            {
                backgroundBitmapImage = _schemeBackgroundBitmapImage;
            }
            else
            {
                backgroundBitmapImage = _reportBackgroundBitmapImage;
            }

            if ( null != backgroundBitmapImage )
            {
                Image bkgrdImage = new Image() { Source = backgroundBitmapImage };
                bkgrdImage.SetValue( Grid.RowProperty, 0 );
                bkgrdImage.SetValue( Grid.ColumnProperty, 0 );
                bkgrdImage.SetValue( Grid.RowSpanProperty, 2 );
                // Uniform scaling with DownOnly fits the source inside 64 by 48 without enlarging
                // it. For example, a 128 by 64 source scales by min(64/128, 48/64) = 0.5 to 64 by
                // 32, while a 40 by 30 source stays at its own size.
                bkgrdImage.Width = 64;
                bkgrdImage.Height = 48;
                bkgrdImage.Stretch = Stretch.Uniform;
                bkgrdImage.StretchDirection = StretchDirection.DownOnly;    // Ensures that the stretch can't enlarge the image - only shrink it.
                grid.Children.Add( bkgrdImage );
            }
        }

        /// <summary>
        /// Guid.Empty means the task has no shared image, so no layer is added.
        /// </summary>
        private static void AddTaskImage( Grid grid, Guid taskImageId )
        {
            if ( Guid.Empty != taskImageId )
            {
                var imageBC =
                    ManagerBCMapper.Instance.GetManagerBC<SharedImageManagerBC, BusinessEntities.ImageLibrary.SharedImage>();
                // The image is fetched by id on every call and is not cached here. A null result
                // also leaves the layer out.
                BusinessEntities.ImageLibrary.SharedImage image = imageBC.Get( taskImageId );
                if ( null != image )
                {
                    Image taskImage = new Image();
                    taskImage.Source = image.ThumbnailBitmapImage;
                    taskImage.SetValue( Grid.RowProperty, 0 );
                    taskImage.SetValue( Grid.ColumnProperty, 0 );
                    taskImage.SetValue( Grid.RowSpanProperty, 2 );
                    taskImage.Margin = new Thickness( 0, 0, 0, 1 );   // Adding 1 here, because the task image looks just a little bit high for some reason.
                    // Because the image spans both rows, this 24 by 24 box is centred on the whole
                    // grid rather than on the top row.
                    taskImage.Width = 24;
                    taskImage.Height = 24;
                    taskImage.HorizontalAlignment = HorizontalAlignment.Center;
                    taskImage.VerticalAlignment = VerticalAlignment.Center;
                    taskImage.Stretch = Stretch.Uniform;
                    taskImage.StretchDirection = StretchDirection.DownOnly;     // Ensures that the stretch can't enlarge the image - only shrink it.
                    grid.Children.Add( taskImage );
                }
            }
        }

        /// <summary>
        /// Only the three listed actions get an overlay. Any other action value, or a resource that
        /// was not found, leaves the picture without one.
        /// </summary>
        private static void AddActionOverlayImage( Grid grid, OutputTaskAction action )
        {
            BitmapImage overlayImage;
            switch ( action )
            {
                case OutputTaskAction.OpenInViewer:
                {
                    overlayImage = _previewOverlayBitmapImage;
                    break;
                }
                case OutputTaskAction.SendToProcessingQueue:
                {
                    overlayImage = _processOverlayBitmapImage;
                    break;
                }
                case OutputTaskAction.PromptUser:
                {
                    overlayImage = _promptOverlayBitmapImage;
                    break;
                }
                default:
                {
                    overlayImage = null;
                    break;
                }
            }

            if ( null != overlayImage )
            {
                Image overlayImageControl = new Image() { Source = overlayImage };
                overlayImageControl.SetValue( Grid.RowProperty, 0 );
                overlayImageControl.SetValue( Grid.ColumnProperty, 0 );
                overlayImageControl.SetValue( Grid.RowSpanProperty, 2 );
                // This 23 by 23 badge sits in the top right corner of the whole grid because it
                // spans both rows.
                overlayImageControl.Width = 23;
                overlayImageControl.Height = 23;
                overlayImageControl.Stretch = Stretch.Uniform;
                overlayImageControl.StretchDirection = StretchDirection.DownOnly;   // Ensures that the stretch can't enlarge the image - only shrink it.
                overlayImageControl.VerticalAlignment = VerticalAlignment.Top;
                overlayImageControl.HorizontalAlignment = HorizontalAlignment.Right;
                grid.Children.Add( overlayImageControl );
            }
        }

        /// <summary>
        /// The name sits in the auto-height bottom row, so its measured height decides how much the
        /// star row keeps.
        /// </summary>
        private static void AddNameText( Grid grid, string taskName )
        {
            StackPanel nameTextStackPanel = new StackPanel();
            nameTextStackPanel.SetValue( Grid.RowProperty, 1 );
            nameTextStackPanel.SetValue( Grid.ColumnProperty, 0 );
            // The available width works out to 64 − 2 − 4 = 58 for the panel, and 54 for the text
            // after its own margins. Longer names are cut with an ellipsis at that width.
            nameTextStackPanel.Margin = new Thickness( 2, 0, 4, 2 );
            nameTextStackPanel.HorizontalAlignment = HorizontalAlignment.Center;
            nameTextStackPanel.VerticalAlignment = VerticalAlignment.Bottom;

            Border nameTextBorder = new Border();
            nameTextBorder.CornerRadius = new CornerRadius( 6.0 );
            // This brush comes from the resource lookup and may be null, in which case the border
            // has no background.
            nameTextBorder.Background = _nameBorderBackgroundBrush;

            TextBlock nameTextBlock = new TextBlock();
            nameTextBlock.Margin = new Thickness( 2, 0, 2, 0 );
            nameTextBlock.FontFamily = _nameTextFontFamily;
            nameTextBlock.FontSize = 13;
            nameTextBlock.Foreground = _nameTextForegroundBrush;
            nameTextBlock.Background = Brushes.Transparent;
            nameTextBlock.VerticalAlignment = VerticalAlignment.Bottom;
            nameTextBlock.TextAlignment = TextAlignment.Left;
            nameTextBlock.TextTrimming = TextTrimming.CharacterEllipsis;
            nameTextBlock.Text = taskName;

            nameTextBorder.Child = nameTextBlock;
            nameTextStackPanel.Children.Add( nameTextBorder );
            grid.Children.Add( nameTextStackPanel );
        }

        /// <summary>
        /// The placeholder spans both rows, is centred and wraps, so a long localized message can
        /// use the full 64 by 48 area.
        /// </summary>
        private static void AddEmptyGalleryText( Grid grid )
        {
            TextBlock emptyTextBlock = new TextBlock();
            emptyTextBlock.SetValue( Grid.RowProperty, 0 );
            emptyTextBlock.SetValue( Grid.RowSpanProperty, 2 );
            emptyTextBlock.SetValue( Grid.ColumnProperty, 0 );
            emptyTextBlock.Background = Brushes.Transparent;
            emptyTextBlock.TextAlignment = TextAlignment.Center;
            emptyTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
            emptyTextBlock.VerticalAlignment = VerticalAlignment.Center;
            emptyTextBlock.TextWrapping = TextWrapping.Wrap;
            // The text comes from the resource key, so its length and wording depend on the
            // current resources.
            emptyTextBlock.Text = ReportingResourceHelper.GetResourceString( "TaskGallery_NoTasks" );
            grid.Children.Add( emptyTextBlock );
        }

        /// <summary>
        /// PNG is used because it is lossless and keeps the alpha channel of the Pbgra32 render.
        /// </summary>
        private static System.Drawing.Image ConvertRenderTargetBitmapToGdiImage( RenderTargetBitmap rtb )
        {
            System.Drawing.Image gdiImage = null;

            var encoder = new PngBitmapEncoder();
            // BitmapFrame.Create wraps the rendered bitmap as the single frame that the encoder
            // writes.
            encoder.Frames.Add( BitmapFrame.Create( rtb ) );
            using ( MemoryStream ms = new MemoryStream() )
            {
                encoder.Save( ms );
                // The decoded image is copied into a new Bitmap so that it no longer depends on
                // the stream, which is disposed at the end of this block.
                using ( System.Drawing.Image streamImage = System.Drawing.Image.FromStream( ms ) )
                {
                    gdiImage = new System.Drawing.Bitmap( streamImage );
                }
            }

            return gdiImage;
        }

        /// <summary>
        /// These fields are assigned only in the static constructor and are shared by every call.
        /// The ones loaded from resources can be null.
        /// </summary>
        private static Brush _nameBorderBackgroundBrush;
        private static FontFamily _nameTextFontFamily;
        /// <summary>
        /// This brush is frozen in the static constructor, so it cannot be changed through this
        /// field.
        /// </summary>
        private static SolidColorBrush _nameTextForegroundBrush;
        /// <summary>
        /// Only one of the two background images is used per picture, chosen by the wrapped item's
        /// type.
        /// </summary>
        private static BitmapImage _reportBackgroundBitmapImage;
        private static BitmapImage _schemeBackgroundBitmapImage;
        /// <summary>
        /// The three overlay images correspond one-to-one to the actions handled in
        /// AddActionOverlayImage.
        /// </summary>
        private static BitmapImage _previewOverlayBitmapImage;
        private static BitmapImage _processOverlayBitmapImage;
        private static BitmapImage _promptOverlayBitmapImage;
    }
}
