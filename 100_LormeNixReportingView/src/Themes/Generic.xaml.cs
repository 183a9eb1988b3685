/*
 * Builds a theme resource dictionary that, when constructed, loads a fixed list of XAML
 * dictionaries from this assembly's Themes folder and merges them in list order; a bitmap handler
 * detaches itself after its first Changed event.
 */
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.View.Themes
{
    public partial class Generic : ResourceDictionary, IComponentConnector
    {
        private const string _resourceDictionaryUriFormat = "{0};component/Themes/{1}";
        /// <summary>
        /// Order matters: WPF searches merged dictionaries from last to first, so a key defined in
        /// a later file here overrides the same key in an earlier one.
        /// </summary>
        private readonly string[] _resourceDictionaryNames = new string[] { "ItemScrolledListBox.xaml", "Toolbar.xaml", "RibbonTabs.xaml", "ThumbnailListBoxStyle.xaml", "PageThumbnail.xaml", "RadioButtonListStyle.xaml", "CollationFlow.xaml", "DocTreeImages.xaml", "DesignerPropertyTemplates.xaml", "PrinterComboBoxStyle.xaml", "ControlsDependentStyles.xaml" };
        public Generic()
        {
            var executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            foreach (var resourceDictionaryName in _resourceDictionaryNames)
            {
                // The pack URI is relative, built from this assembly's short name, e.g.
                // "LormeNix.Reporting.View;component/Themes/Toolbar.xaml". A loaded component that
                // is not a ResourceDictionary is skipped without error.
                if (Application.LoadComponent(new Uri(string.Format(_resourceDictionaryUriFormat, executingAssembly.GetName().Name, resourceDictionaryName), UriKind.Relative)) is ResourceDictionary resources)
                {
                    MergedDictionaries.Add(resources);
                }
            }
        }

        /// <summary>
        /// Removes itself from the sender's Changed event, so it runs at most once per image;
        /// senders that are not BitmapImage are ignored.
        /// </summary>
        private void BitmapImage_Changed(object sender, EventArgs e)
        {
            if (sender is BitmapImage bitmapImage)
            {
                bitmapImage.Changed -= new EventHandler(BitmapImage_Changed);
            }
        }
    }
}
