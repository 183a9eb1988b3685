using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Media;
using LormeNix.Reporting.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;
using TextBlock = System.Windows.Controls.TextBlock;
using Window = ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Helper class for backstage and scope tab.
    /// </summary>
    internal static class BackstageHelper
    {
        /// <summary>
        /// Generates the preview <see cref="Image"/> for the specified <paramref name="window"/>.
        /// </summary>
        /// <param name="window">The window.</param>
        /// <param name="previewImage">The preview image.</param>
        internal static void GeneratePreviewImage(Window window, Image previewImage)
        {
            if (window != null)
            {
                // The smaller of the width and height ratios keeps the aspect ratio, e.g. 1200x800
                // into a 300x300 maximum gives scale 0.25 and a 300x200 preview.
                double scale = previewImage.MaxWidth / window.ActualWidth;

                scale = Math.Min(scale, previewImage.MaxHeight / window.ActualHeight);

                // The bitmap is rendered at full window size and scaled only through the image's
                // Width and Height; a window that is not yet measured has zero size.
                RenderTargetBitmap thumbnail = new RenderTargetBitmap((int)window.ActualWidth, (int)window.ActualHeight,
                    96, 96, PixelFormats.Default);
                thumbnail.Render(window);
                // Freezing makes the bitmap read-only and lets it be shared without further change
                // tracking.
                thumbnail.Freeze();

                previewImage.Source = thumbnail;
                previewImage.Width = window.ActualWidth * scale;
                previewImage.Height = window.ActualHeight * scale;
                previewImage.InvalidateVisual();
            }
        }

        /// <summary>
        /// Refreshes the text on backstage tab.
        /// </summary>
        /// <param name="backstageTab"></param>
        internal static void RefreshTextOnTab(BackstageTab backstageTab)
        {
            // This helper is required for backstage controls that needs to be refreshed
            // when tab changed. There is a bug where some of the textblock/labels within backstage tabs
            // are displaying in blank.
            backstageTab.Dispatcher.BeginInvoke(new Action(delegate
            {
                // Find TextBlock controls inside the backstage that have a binding applied to the TextProperty
                var contentRoot = backstageTab.Content as DependencyObject;
                // Runs at Input priority so the tab content has been created and laid out before
                // the bindings are refreshed.
                if (contentRoot != null)
                {
                    var descendants = VisualTreeHelperExtended.GetAllDescendants(contentRoot, typeof(TextBlock));
                    if (descendants != null)
                    {
                        foreach (DependencyObject descendant in descendants)
                        {
                            var expression = BindingOperations.GetBindingExpressionBase(descendant,
                                TextBlock.TextProperty);
                            if (expression != null)
                            {
                                // Only bindings on TextBlock.Text are pushed again; other
                                // properties and controls are left as they are.
                                expression.UpdateTarget();
                            }
                        }
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        /// <summary>
        /// Sets the help topic to the selected tab's Tag, falling back to the backstage's own Tag
        /// when no tab was added or the tab's Tag is empty.
        /// </summary>
        internal static void ProcessTabSelectionChangeHelpUpdate(Backstage backstage, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string helpTag = null;

            if (backstage.IsLoaded && e != null && e.AddedItems != null && e.AddedItems.Count > 0)
            {
                BackstageTab selectedTab = e.AddedItems[0] as BackstageTab;
                if (selectedTab != null)
                {
                    // A tab without a Tag leaves helpTag empty so the backstage Tag is used.
                    helpTag = selectedTab.Tag != null ? selectedTab.Tag.ToString() : null;
                }
            }
            // If help tag not assigned on tab, then set the default one - when the backstage is opened. 
            if (string.IsNullOrEmpty(helpTag))
            {
                // The backstage Tag must be set, since it is the fallback for every selection.
                helpTag = backstage.Tag.ToString();
            }
            HelpProvider.SetHelpTopic(backstage, helpTag);
        }
    }
}
