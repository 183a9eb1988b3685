// Stand-in for ActiproSoftware.Ribbon.Wpf's recent document menu, font family combo box and in-ribbon
// gallery, as the reporting controls (part 022) derive from them.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ActiproSoftware.Windows.DocumentManagement;

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>The application menu's list of recent documents, from its Manager, newest first, shown again as the list changes.</summary>
    public class RecentDocumentMenu : ItemsControl
    {
        public static readonly DependencyProperty ManagerProperty =
            DependencyProperty.Register("Manager", typeof(RecentDocumentManager), typeof(RecentDocumentMenu), new PropertyMetadata(null, OnManagerChanged));

        public RecentDocumentManager Manager
        {
            get { return (RecentDocumentManager)GetValue(ManagerProperty); }
            set { SetValue(ManagerProperty, value); }
        }

        private static void OnManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var menu = (RecentDocumentMenu)d;
            if (e.OldValue is RecentDocumentManager old) old.Documents.CollectionChanged -= menu.OnDocumentsChanged;
            if (e.NewValue is RecentDocumentManager manager) manager.Documents.CollectionChanged += menu.OnDocumentsChanged;
            menu.ShowDocuments();
        }

        private void OnDocumentsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowDocuments();

        private void ShowDocuments()
        {
            var manager = Manager;
            ItemsSource = manager?.Documents.OrderByDescending(doc => doc.LastOpenedDateTime).Take(manager.MaxFilteredDocumentCount).ToList();
        }
    }

    /// <summary>A combo box of the system's font families, by name, each shown in its own font.</summary>
    public class FontFamilyComboBox : ComboBox
    {
        public FontFamilyComboBox()
        {
            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies.OrderBy(f => f.Source, StringComparer.InvariantCulture))
            {
                Items.Add(new ComboBoxItem { Content = fontFamily, FontFamily = fontFamily, ToolTip = fontFamily.ToString() });
            }
        }
    }

    /// <summary>A gallery shown in the ribbon itself, in lines that scroll: its items stand in a ribbon gallery panel.</summary>
    public partial class RibbonGallery : PopupGallery
    {
        public RibbonGallery()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(Primitives.RibbonGalleryPanel)));
        }
    }
}

namespace ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
    /// <summary>
    /// The panel of a ribbon gallery: its items wrapped in lines of ColumnCount columns (as many items
    /// as the width holds); VerticalOffset is the scroll of its lines, 0 while its lines do not scroll.
    /// </summary>
    public class RibbonGalleryPanel : WrapPanel
    {
        public static readonly DependencyProperty ColumnCountProperty =
            DependencyProperty.Register("ColumnCount", typeof(int), typeof(RibbonGalleryPanel), new PropertyMetadata(1));

        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(RibbonGalleryPanel), new PropertyMetadata(0.0));

        protected override Size MeasureOverride(Size constraint)
        {
            Size size = base.MeasureOverride(constraint);
            double itemWidth = InternalChildren.Count > 0 ? InternalChildren[0].DesiredSize.Width : 0;
            int columns = itemWidth > 0 && !double.IsInfinity(constraint.Width) ? (int)(constraint.Width / itemWidth) : InternalChildren.Count;
            SetValue(ColumnCountProperty, Math.Max(1, columns));
            return size;
        }
    }
}
