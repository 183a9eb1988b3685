using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for ColorPickerControl.xaml
    /// </summary>
    public partial class ColorPickerControl : ComboBox
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorPickerControl()
        {
            InitializeComponent();
            // Markup values such as DefaultColor are applied after the constructor, so the initial
            // selection is taken from DefaultColor when the control first loads, unless markup or a
            // binding has set the selection.
            Loaded += OnFirstLoaded;
        }

        private void OnFirstLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnFirstLoaded;
            if (ReadLocalValue(SelectedColorProperty) == DependencyProperty.UnsetValue)
                SelectedColor = DefaultColor;
        }
        #endregion

        #region DependencyProperties

        /// <summary>
        /// The registration passes no metadata, so the brush stays null until XAML or code sets it.
        /// </summary>
        private static readonly DependencyProperty StandardColorsBrushProperty =
            DependencyProperty.Register("StandardColorsBrush", typeof(Brush), typeof(ColorPickerControl), null);

        private static readonly DependencyProperty ThemeColorsBrushProperty =
            DependencyProperty.Register("ThemeColorsBrush", typeof(Brush), typeof(ColorPickerControl), null);

        /// <summary>
        /// With no metadata the default is default(Color), which is transparent black, until a
        /// value is assigned.
        /// </summary>
        /// <summary>The colour chosen in the picker.</summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPickerControl), null);

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private static readonly DependencyProperty DefaultColorProperty =
            DependencyProperty.Register("DefaultColor", typeof(Color), typeof(ColorPickerControl), null);

        /// <summary>
        /// With no metadata this starts as false.
        /// </summary>
        private static readonly DependencyProperty UsingDefaultColorProperty =
            DependencyProperty.Register("UsingDefaultColor", typeof(bool), typeof(ColorPickerControl), null);

        /// <summary>
        /// With no metadata there is no shared list instance, so the property is null until a list
        /// is assigned.
        /// </summary>
        private static readonly DependencyProperty RecentColorsProperty =
            DependencyProperty.Register("RecentColors", typeof(List<Color>), typeof(ColorPickerControl), null);

        #endregion

        #region PropertiesValues
        /// <summary>
        /// Standard Colors Brush 
        /// </summary>
        public Brush StandardColorsBrush
        {
            get { return (Brush)GetValue(StandardColorsBrushProperty); }
            set { SetValue(StandardColorsBrushProperty, value); }
        }

        /// <summary>
        /// Theme Color Brush
        /// </summary>
        public Brush ThemeColorsBrush
        {
            get { return (Brush)GetValue(ThemeColorsBrushProperty); }
            set { SetValue(ThemeColorsBrushProperty, value); }
        }

        /// <summary>
        /// Color to use when the 'Default' Button is pushed.
        /// </summary>
        public Color DefaultColor
        {
            get { return (Color)GetValue(DefaultColorProperty); }
            set { SetValue(DefaultColorProperty, value); }
        }

        /// <summary>
        /// Flag to use as indication that 'Default' color is selected. Will be True when the 'Default' 
        /// button is selected.
        /// </summary>
        public bool UsingDefaultColor
        {
            get { return (bool)GetValue(UsingDefaultColorProperty); }
            set { SetValue(UsingDefaultColorProperty, value); }
        }

        /// <summary>
        /// Recent Colors
        /// </summary>
        public List<Color> RecentColors
        {
            get { return (List<Color>)GetValue(RecentColorsProperty); }
            set { SetValue(RecentColorsProperty, value); }
        }

        #endregion
    }
}
