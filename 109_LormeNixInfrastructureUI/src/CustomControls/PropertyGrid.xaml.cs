/*
 * Wraps an inner property grid, held in _propertyGrid, so that a WPF control can host and drive
 * it. Each dependency property set up in the static constructor has a change callback that copies
 * the new value onto the matching member of the inner grid. Brush values are first turned into
 * System.Drawing colours. Sort order, search text and the selected item also flow back: the
 * constructor subscribes to the inner grid's change events, and their handlers write the inner
 * value into the dependency property, so the two stay in sync both ways. Disposing this control
 * disposes the inner grid.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WpfColor = System.Windows.Media.Color;
using System.Windows.Forms;
using System.Windows.Controls;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Infrastructure.Helpers;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI.CustomControls.WinForms;
using FdColor = System.Drawing.Color;

namespace LormeNix.Infrastructure.UI.CustomControls
{
    /// <summary>
    /// Interaction logic for PropertyGrid.xaml
    /// </summary>
    public partial class PropertyGrid : System.Windows.Controls.UserControl, IDisposable
    {
        #region Fields
        /// <summary>
        /// Registered once in the static constructor and shared by every instance; each one is
        /// paired with a static change callback further down.
        /// </summary>
        public static DependencyProperty BrowsableAttributesProperty;
        public static DependencyProperty DisplaySettingsProperty;
        public static DependencyProperty DisplaySettingsTypeProperty;
        public static DependencyProperty HelpVisibleProperty;
        public static DependencyProperty LineColorProperty;
        public static DependencyProperty PropertySortProperty;
        public static DependencyProperty SearchStringProperty;
        public static DependencyProperty SelectedGridItemProperty;
        public static DependencyProperty ToolbarVisibleProperty;
        #endregion

        #region Constructor
        /// <summary>
        /// Registration must finish before any instance is created, because the instance callbacks
        /// and property wrappers read these static fields.
        /// </summary>
        static PropertyGrid()
        {
            // Defaults set in this metadata never reach the inner grid, since WPF does not raise a
            // change callback for a default value. The inner grid keeps its own setting until a
            // value is assigned here.
            BrowsableAttributesProperty = DependencyProperty.Register("BrowsableAttributes",
                                           typeof(AttributeCollection), typeof(PropertyGrid),
                                           new FrameworkPropertyMetadata(null,
                                           new PropertyChangedCallback(OnBrowsableAttributesChanged)));

            DisplaySettingsProperty = DependencyProperty.Register("DisplaySettings", typeof(IDisplaySettings),
                                       typeof(PropertyGrid), new FrameworkPropertyMetadata(null,
                                       new PropertyChangedCallback(OnDisplaySettingsChanged)));
            DisplaySettingsTypeProperty = DependencyProperty.Register("DisplaySettingsType", typeof(Type),
                                               typeof(PropertyGrid), new FrameworkPropertyMetadata(null,
                                               new PropertyChangedCallback(OnDisplaySettingsTypeChanged)));
            HelpVisibleProperty = DependencyProperty.Register("HelpVisible",
                                    typeof(bool), typeof(PropertyGrid),
                                    new FrameworkPropertyMetadata(true,
                                    new PropertyChangedCallback(OnHelpVisibleChanged)));
            // The default brush is a single object stored in the metadata, so all instances that
            // never set LineColor share the same default brush.
            LineColorProperty = DependencyProperty.Register("LineColor",
                                    typeof(SolidColorBrush), typeof(PropertyGrid),
                                    new FrameworkPropertyMetadata(new SolidColorBrush(),
                                    new PropertyChangedCallback(OnLineColorChanged)));
            PropertySortProperty = DependencyProperty.Register("PropertySort",
                                    typeof(PropertySort), typeof(PropertyGrid),
                                    new FrameworkPropertyMetadata(PropertySort.CategorizedAlphabetical,
                                    new PropertyChangedCallback(OnPropertySortChanged)));
            SearchStringProperty = DependencyProperty.Register("SearchString",
                                    typeof(string), typeof(PropertyGrid),
                                    new FrameworkPropertyMetadata(string.Empty,
                                    new PropertyChangedCallback(OnSearchStringChanged)));
            SelectedGridItemProperty = DependencyProperty.Register("SelectedGridItem",
                                    typeof(GridItem), typeof(PropertyGrid),
                                    new FrameworkPropertyMetadata(null,
                                    new PropertyChangedCallback(OnSelectedGridItemChanged)));

            ToolbarVisibleProperty = DependencyProperty.Register("ToolbarVisible", typeof(bool),
                                        typeof(PropertyGrid),
                                        new FrameworkPropertyMetadata(true,
                                        new PropertyChangedCallback(OnToolbarVisibleChanged)));

            // Background and Foreground are inherited from Control. Overriding their metadata
            // attaches callbacks that push the converted colour to the inner grid's BackColor and
            // ForeColor.
            BackgroundProperty.OverrideMetadata(typeof(PropertyGrid),
                                                new FrameworkPropertyMetadata(new SolidColorBrush(),
                                                new PropertyChangedCallback(OnBackgroundChanged)));
            ForegroundProperty.OverrideMetadata(typeof(PropertyGrid),
                                                new FrameworkPropertyMetadata(new SolidColorBrush(),
                                                new PropertyChangedCallback(OnForegroundChanged)));
        }

        /// <summary>
        /// Initialize PropertyGrid control.
        /// </summary>
        public PropertyGrid()
        {
            // Must run first, because InitializeComponent creates the _propertyGrid element that
            // the subscriptions below attach to.
            InitializeComponent();

            // These three subscriptions carry the reverse direction of the sync. When the user
            // changes the sort, search text or selection inside the inner grid, the matching
            // dependency property is updated.
            _propertyGrid.PropertySortChanged += OnPropertySortChanged;
            _propertyGrid.SearchStringChanged += OnSearchStringChanged;
            _propertyGrid.SelectedGridItemChanged += OnSelectedGridItemChanged;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Passes false, and OnDispose only acts when disposing is true, so finalization never
        /// touches the inner grid.
        /// </summary>
        ~PropertyGrid()
        {
            OnDispose(false);
        }
        #endregion

        #region Properties
        public AttributeCollection BrowsableAttributes
        {
            get { return (AttributeCollection)GetValue(BrowsableAttributesProperty); }
            set { SetValue(BrowsableAttributesProperty, value); }
        }

        private static void OnBrowsableAttributesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Reference comparison; for this reference-typed value it only tests whether the same
            // collection instance was assigned again.
            if (e.OldValue != e.NewValue)
            {
                ((PropertyGrid)sender)._propertyGrid.BrowsableAttributes = (AttributeCollection)e.NewValue;
            }
        }

        public IDisplaySettings DisplaySettings
        {
            get { return (IDisplaySettings)GetValue(DisplaySettingsProperty); }
            set { SetValue(DisplaySettingsProperty, value); }
        }

        private static void OnDisplaySettingsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                ((PropertyGrid)sender)._propertyGrid.DisplaySettings = (IDisplaySettings)e.NewValue;
            }
        }

        public Type DisplaySettingsType
        {
            get { return (Type)GetValue(DisplaySettingsTypeProperty); }
            set { SetValue(DisplaySettingsTypeProperty, value); }
        }

        private static void OnDisplaySettingsTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                ((PropertyGrid)sender)._propertyGrid.DisplaySettingsType = (Type)e.NewValue;
            }
        }

        public bool HelpVisible
        {
            get { return (bool)GetValue(HelpVisibleProperty); }
            set { SetValue(HelpVisibleProperty, value); }
        }

        private static void OnHelpVisibleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Equals is used because the values arrive boxed as object, and != on two boxed bools
            // compares references, not values.
            if (!e.OldValue.Equals(e.NewValue))
            {
                ((PropertyGrid)sender)._propertyGrid.HelpVisible = (bool)e.NewValue;
            }
        }

        public SolidColorBrush LineColor
        {
            get { return (SolidColorBrush)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        private static void OnLineColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                PropertyGrid me = sender as PropertyGrid;
                // The inner grid takes a System.Drawing colour, so the brush is reduced to one
                // colour. For example, a gradient brush gives its first stop's colour.
                System.Drawing.Color backcolor = PropertyGrid.GetDrawingColorFromBrush((System.Windows.Media.Brush)e.NewValue);
                me._propertyGrid.LineColor = backcolor;
            }
        }

        public PropertySort PropertySort
        {
            get { return (PropertySort)GetValue(PropertySortProperty); }
            set { SetValue(PropertySortProperty, value); }
        }

        private static void OnPropertySortChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!e.OldValue.Equals(e.NewValue))
            {
                PropertyGrid owner = (PropertyGrid)sender;
                PropertySort propertySort = (PropertySort)e.NewValue;

                // Checks the inner grid before writing, because the write-back handler below sets
                // this property from the inner grid. The check stops a value that came from the
                // inner grid from being assigned back to it.
                if (owner._propertyGrid.PropertySort != propertySort)
                {
                    owner._propertyGrid.PropertySort = propertySort;
                }
            }
        }

        /// <summary>
        /// Instance handler for the inner grid's event, sharing its name with the static callback.
        /// Assigning the dependency property runs the static callback, which finds the inner value
        /// already equal and stops.
        /// </summary>
        private void OnPropertySortChanged(object sender, EventArgs e)
        {
            this.PropertySort = _propertyGrid.PropertySort;
        }

        public string SearchString
        {
            get { return (string)GetValue(SearchStringProperty); }
            set { SetValue(SearchStringProperty, value); }
        }

        private static void OnSearchStringChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // object.Equals handles null on either side, since a null search string can be
            // assigned.
            if (!object.Equals(e.OldValue, e.NewValue))
            {
                PropertyGrid owner = (PropertyGrid)sender;
                string value = (string)e.NewValue;
                if (owner._propertyGrid.SearchString != value)
                {
                    owner._propertyGrid.SearchString = value;
                }
            }
        }

        /// <summary>
        /// Mirrors the inner grid's search text into SearchString. The guard in the static callback
        /// keeps the round trip from writing the text back.
        /// </summary>
        private void OnSearchStringChanged(object sender, EventArgs e)
        {
            this.SearchString = _propertyGrid.SearchString;
        }

        public GridItem SelectedGridItem
        {
            get { return (GridItem)GetValue(SelectedGridItemProperty); }
            set { SetValue(SelectedGridItemProperty, value); }
        }

        private static void OnSelectedGridItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                PropertyGrid owner = (PropertyGrid)sender;

                // Compares by reference against the inner grid's current item, so the write-back
                // from OnSelectedGridItemChanged does not re-assign the same GridItem.
                if (e.NewValue != owner._propertyGrid.SelectedGridItem)
                {
                    owner._propertyGrid.SelectedGridItem = (GridItem)e.NewValue;
                }
            }
        }

        private void OnSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            this.SelectedGridItem = _propertyGrid.SelectedGridItem;
        }

        /// <summary>
        /// Plain CLR pass-through, not a dependency property, so it can't be the target of a WPF
        /// binding. Reading and writing go straight to the inner grid.
        /// </summary>
        public object SelectedObject
        {
            get { return _propertyGrid.SelectedObject; }
            set { _propertyGrid.SelectedObject = value; }
        }

        /// <summary>
        /// Pass-through as well; the array is handed to and taken from the inner grid as is.
        /// </summary>
        public object[] SelectedObjects
        {
            get { return _propertyGrid.SelectedObjects; }
            set { _propertyGrid.SelectedObjects = value; }
        }

        /// <summary>
        /// Converts the new Background brush and applies it as the inner grid's BackColor.
        /// </summary>
        private static void OnBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                PropertyGrid me = sender as PropertyGrid;
                System.Drawing.Color backcolor = PropertyGrid.GetDrawingColorFromBrush((System.Windows.Media.Brush)e.NewValue);
                me._propertyGrid.BackColor = backcolor;
            }
        }
        private static void OnForegroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != e.NewValue)
            {
                PropertyGrid me = sender as PropertyGrid;
                System.Drawing.Color forecolor = PropertyGrid.GetDrawingColorFromBrush((System.Windows.Media.Brush)e.NewValue);
                me._propertyGrid.ForeColor = forecolor;
            }
        }

        public bool ToolbarVisible
        {
            get { return (bool)GetValue(ToolbarVisibleProperty); }
            set { SetValue(ToolbarVisibleProperty, value); }
        }
        private static void OnToolbarVisibleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!e.OldValue.Equals(e.NewValue))
            {
                ((PropertyGrid)sender)._propertyGrid.ToolbarVisible = (bool)e.NewValue;
            }
        }
        #endregion

        /// <summary>
        /// Reduces any WPF brush to one System.Drawing colour, keeping the alpha channel.
        /// </summary>
        private static FdColor GetDrawingColorFromBrush(Brush brush)
        {
            // Fallback for null and for brushes that are neither solid nor gradient: opaque
            // mid-grey (A=255, R=G=B=128).
            WpfColor backcolor = WpfColor.FromRgb(128, 128, 128);

            // A null brush fails both type tests and keeps the grey fallback.
            if (brush is SolidColorBrush)
            {
                backcolor = ((SolidColorBrush)brush).Color;
            }
            else if (brush is GradientBrush)
            {
                // Takes the first stop in collection order, not the stop with the lowest offset.
                // An empty stop collection leaves the grey fallback.
                GradientStopCollection gradientStopCollection = ((GradientBrush)brush).GradientStops;
                if (gradientStopCollection.Count > 0)
                    backcolor = gradientStopCollection[0].Color;
            }

            // Copies channel by channel. For example, WPF colour A=200, R=10, G=20, B=30 becomes
            // FromArgb(200, 10, 20, 30).
            return FdColor.FromArgb(backcolor.A, backcolor.R, backcolor.G, backcolor.B);
        }

        public void Dispose()
        {
            OnDispose(true);
            // The inner grid is already released at this point, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose(bool disposing)
        {
            // The Disposing and IsDisposed checks make repeated Dispose calls do nothing after the
            // first.
            if ((disposing) && (!_propertyGrid.Disposing) && (!_propertyGrid.IsDisposed))
            {
                _propertyGrid.Dispose();
            }
        }
    }
}
