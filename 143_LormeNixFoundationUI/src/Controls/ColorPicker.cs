/*
 * A WPF drop-down color picker. The constructor reads every static Color property of Colors into a
 * palette and a hex-to-name table. On Loaded, the template's PART_ColorTable grid gets one button
 * per distinct color, sorted by hex text. Clicking a button stores the color as an RGB integer in
 * SelectedColor, whose change callback rebuilds SelectedBrush; that raises SelectedBrushChanged
 * and PropertyChanged and refreshes the tooltip. IsPressed is the popup's open state: the
 * PART_DropDown border toggles it, and a pick or the mouse leaving PART_Popup clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Text;
using System.ComponentModel;


namespace LormeNix.Foundation.UI.Controls
{
    public class ColorPicker : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Palette filled in the order Colors properties are returned, duplicates included; it is
        /// only sorted through the view built in ArrangeColorTables.
        /// </summary>
        private Color[] brushes;
        /// <summary>
        /// Maps Color.ToString() text such as "#FFFF0000" to a display name; the initializer is
        /// replaced in InitializeColorTable.
        /// </summary>
        private Dictionary<string, string> names = new Dictionary<string, string>();
        /// <summary>
        /// Grid last filled with buttons, so a repeated Loaded on the same template does not add
        /// the buttons a second time.
        /// </summary>
        private UniformGrid filledTable;
        public static readonly DependencyProperty IsPressedProperty;
        public static readonly DependencyProperty SelectedBrushProperty;
        public static readonly DependencyProperty SelectedColorProperty;
        public static readonly DependencyProperty IsSelectForTextProperty;
        public event SelectionChangedEventHandler SelectedBrushChanged;

        public bool IsPressed
        {
            get
            {
                return (bool)GetValue(IsPressedProperty);
            }
            set
            {
                SetValue(IsPressedProperty, value);
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return (Brush)GetValue(SelectedBrushProperty);
            }
            set
            {
                // Any SelectedColor of zero or more overrides the assigned brush, so through this
                // setter only a negative SelectedColor lets a caller-supplied brush through;
                // bindings and SetValue do not run this setter at all.
                if (SelectedColor > -1)
                {
                    value = new SolidColorBrush(Int2Color(SelectedColor));
                    value.Freeze();
                }

                SetValue(SelectedBrushProperty, value);
                // The tooltip reads SelectedColor, not the brush, so it names the integer color.
                UpdateToolTip();
                OnPropertyChanged("SelectedBrush");
            }
        }

        public int SelectedColor
        {
            get
            {
                return (int)GetValue(SelectedColorProperty);
            }
            set
            {
                SetValue(SelectedColorProperty, value);
                OnPropertyChanged("SelectedColor");
            }
        }

        public bool IsSelectForText
        {
            get
            {
                return (bool)GetValue(IsSelectForTextProperty);
            }
            set
            {
                SetValue(IsSelectForTextProperty, value);
            }
        }

        static ColorPicker()
        {
            IsSelectForTextProperty = DependencyProperty.Register("IsSelectForText", typeof(bool), typeof(ColorPicker), new UIPropertyMetadata(true, OnIsSelectForTextChanged));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
            IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeof(ColorPicker), new UIPropertyMetadata(false));
            SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(ColorPicker), new UIPropertyMetadata(Brushes.Black, OnBrushChangedCallback));
            // The default 0 converts through Int2Color to opaque black, matching the Brushes.Black
            // default of SelectedBrush.
            SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(int), typeof(ColorPicker), new PropertyMetadata(0, OnColorChangedCallback));
        }

        public ColorPicker()
        {
            // The table must be built before UpdateToolTip, which looks names up in it.
            InitializeColorTable();
            Loaded += ColorPicker_Loaded;
            UpdateToolTip();
        }

        private void UpdateToolTip()
        {
            // Int2Color always yields alpha FF, so the key has the form "#FFRRGGBB"; for the
            // default 0 it is "#FF000000", giving "Text Color ( Black)" because Split leaves a
            // leading space.
            string colorKey = Int2Color(SelectedColor).ToString();
            string colorName;
            if (!names.TryGetValue(colorKey, out colorName))
            {
                colorName = colorKey;
            }
            ToolTip = string.Format("{0} ({1})", IsSelectForText ? "Text Color" : "Background", colorName);
        }

        private static void OnIsSelectForTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker pick = d as ColorPicker;
            if (pick != null)
            {
                if (!e.OldValue.Equals(e.NewValue))
                {
                    pick.UpdateToolTip();
                }
            }
        }

        private static void OnBrushChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker pick = d as ColorPicker;
            if (pick != null)
            {
                if (!e.OldValue.Equals(e.NewValue))
                {
                    pick.RaiseSelectedBrushChangedEvent(e.OldValue as Brush, e.NewValue as Brush);
                }
            }
        }

        internal void RaiseSelectedBrushChangedEvent(Brush oldValue, Brush newValue)
        {
            if (SelectedBrushChanged != null)
            {
                List<Brush> oldItems = new List<Brush>();
                oldItems.Add(oldValue);
                List<Brush> newItems = new List<Brush>();
                newItems.Add(newValue);
                // The args carry MouseDownEvent only as their routed-event identity; the handler
                // is invoked directly as a CLR event, and the old and new lists each hold exactly
                // one brush.
                SelectionChangedEventArgs args = new SelectionChangedEventArgs(MouseDownEvent, oldItems, newItems);
                SelectedBrushChanged(this, args);
            }
        }

        private static void OnColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker ctrl = (ColorPicker)d;
            // Setting the same value again does not re-enter this callback, but it does raise
            // PropertyChanged for SelectedColor.
            ctrl.SelectedColor = (int)e.NewValue;
            Brush brush = new SolidColorBrush(ctrl.Int2Color(ctrl.SelectedColor));
            brush.Freeze();
            // Goes through the CLR setter, which swaps this brush for another one built from
            // SelectedColor; each new brush instance is a changed value, so SelectedBrushChanged
            // fires.
            ctrl.SelectedBrush = brush;
        }

        private void InitializeColorTable()
        {
            var properties = typeof(Colors).GetProperties();
            brushes = new Color[properties.Length];
            names = new Dictionary<string, string>(properties.Length);
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo p = properties[i];
                if (p != null)
                {
                    // The properties are static, so the target argument is ignored.
                    brushes[i] = (Color)p.GetValue(p, null);
                    string key = brushes[i].ToString();
                    // Several Colors properties can share a value; only the first one returned
                    // keeps its name for that hex key, while brushes still holds every entry.
                    if (!names.ContainsKey(key))
                    {
                        names.Add(key, Split(p.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a space before each uppercase letter, the first included, so "AliceBlue" becomes
        /// " Alice Blue".
        /// </summary>
        private string Split(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            char[] array = str.ToCharArray();
            StringBuilder sb = new StringBuilder();
            foreach (char c in array)
            {
                if (char.IsUpper(c))
                {
                    sb.Append(" ");
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        private CollectionView ArrangeColorTables()
        {
            ListCollectionView view = new ListCollectionView(brushes);
            view.CustomSort = new ColorComparer();
            view.Refresh();
            return view;
        }


        private class ColorComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                Color xColor = (Color)x;
                Color yColor = (Color)y;

                // Orders colors by their "#AARRGGBB" text, so equal colors end up next to each
                // other in the view.
                return string.Compare(xColor.ToString(), yColor.ToString());
            }
        }

        protected void ColorPicker_Loaded(object sender, RoutedEventArgs e)
        {
            UniformGrid table = Template.FindName("PART_ColorTable", this) as UniformGrid;
            // A new template instance yields a new grid and gets filled; the same grid is skipped
            // on later Loaded events.
            if (table != null && table != filledTable)
            {
                filledTable = table;
                CollectionView view = ArrangeColorTables();
                // FindResource throws if the key cannot be resolved, so the style must be
                // reachable from this control.
                Style elementStyle = FindResource("ColorElementStyleKey") as Style;
                List<Color> list = new List<Color>(view.Count);
                view.MoveCurrentToFirst();
                while (!view.IsCurrentAfterLast)
                {
                    Color color = (Color)view.CurrentItem;
                    // Skips colors already added, so duplicate values give a single button.
                    if (!list.Contains(color))
                    {
                        Brush brush = new SolidColorBrush(color);
                        brush.Freeze();

                        Button element = new Button();
                        element.Background = brush;
                        // Tag holds the opaque RGB integer that element_Click writes to
                        // SelectedColor; e.g. orange #FFFFA500 becomes 255*65536 + 165*256 + 0 =
                        // 16753920.
                        element.Tag = Color2Int(color);
                        element.Style = elementStyle;
                        // Every palette color was keyed in InitializeColorTable, so this lookup
                        // finds a name.
                        element.ToolTip = names[color.ToString()];
                        element.Click += element_Click;
                        table.Children.Add(element);
                        list.Add(color);
                    }
                    view.MoveCurrentToNext();
                }
            }

            //找到下拉控件
            Border drop = Template.FindName("PART_DropDown", this) as Border;
            if (drop != null)
            {
                //处理点击区域的MouseLeftButtonDown事件 
                //显示或隐藏弹出层
                drop.MouseLeftButtonDown -= drop_MouseLeftButtonDown;
                drop.MouseLeftButtonDown += drop_MouseLeftButtonDown;
            }
            //找到弹出控件
            Popup popup = Template.FindName("PART_Popup", this) as Popup;
            if (popup != null)
            {
                //鼠标离开弹出层时
                //隐藏弹出层
                popup.MouseLeave += popup_MouseLeave;
            }
        }

        /// <summary>
        /// Reads the low 24 bits as 0xRRGGBB, masks higher bits away and always returns alpha 255;
        /// e.g. 16753920 gives R 255, G 165, B 0.
        /// </summary>
        private Color Int2Color(int value)
        {
            byte b0 = Convert.ToByte(value & 255);
            byte b1 = Convert.ToByte(((value >> 8) & 255));
            byte b2 = Convert.ToByte(((value >> 16) & 255));

            return Color.FromRgb(b2, b1, b0);
        }

        private int Color2Int(Color color)
        {
            // Drops alpha, so a color with alpha under 255 comes back from Int2Color as opaque.
            return Convert.ToInt32(color.R * Math.Pow(2, 16) + color.G * Math.Pow(2, 8) + color.B);
        }

        private void popup_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            IsPressed = false;
        }

        private void element_Click(object sender, RoutedEventArgs e)
        {
            Button element = sender as Button;
            // Setting SelectedColor already rebuilds the brush through its callback; the next
            // assignment is again replaced by a brush built from SelectedColor.
            SelectedColor = Convert.ToInt32(element.Tag);
            SelectedBrush = element.Background;

            // Closes the popup after a pick.
            IsPressed = false;
        }

        private void drop_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each press on the drop-down area flips the popup between open and closed.
            IsPressed = !IsPressed;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
