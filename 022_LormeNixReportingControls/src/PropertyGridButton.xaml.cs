/*
 * Button placed inside a property grid cell that copies the cell's mouse-over and keyboard-focus
 * state into its own IsMouseOverParent and IsKeyboardFocusWithinParent properties for its markup
 * to use. On each Loaded it unhooks any previous cell, searches its visual ancestors for a tree
 * list cell or else a cell proxy, and hooks that cell's mouse and focus events. An Unloaded while
 * not visible tears this down for good.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Grids;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for PropertyGridButton.xaml
    /// </summary>
    public partial class PropertyGridButton : Button
    {
        /// <summary>
        /// Cell whose events are observed; set by FindParentControl and null when no ancestor
        /// matched.
        /// </summary>
        private Control _parentControl;

        public PropertyGridButton()
        {
            InitializeComponent();

            Loaded += PropertyGridButtonLoaded;
            Unloaded += PropertyGridButtonUnloaded;
        }

        public PropertyGridButtonIntent Intent
        {
            get
            {
                return (PropertyGridButtonIntent)GetValue(IntentProperty);
            }
            set
            {
                SetValue(IntentProperty, value);
            }
        }

        public bool IsMouseOverParent
        {
            get
            {
                return (bool)GetValue(IsMouseOverParentProperty);
            }
            set
            {
                SetValue(IsMouseOverParentProperty, value);
            }
        }

        public bool IsKeyboardFocusWithinParent
        {
            get
            {
                return (bool)GetValue(IsKeyboardFocusWithinParentProperty);
            }
            set
            {
                SetValue(IsKeyboardFocusWithinParentProperty, value);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        void PropertyGridButtonLoaded(object sender, RoutedEventArgs e)
        {
            //Need to find our parent cell here bc we can't get to our parents
            //data context yet because we don't know our container for sure.
            if (_parentControl != null)
            {
                // Unhooking first means a repeated Loaded never subscribes the same handlers
                // twice.
                _parentControl.MouseLeave -= ParentCellMouseLeave;
                _parentControl.PreviewMouseMove -= ParentCellPreviewMouseMove;
                _parentControl.IsKeyboardFocusWithinChanged -= ParentCellIsKeyboardFocusWithinChanged;
            }

            FindParentControl();

            if (_parentControl != null)
            {
                _parentControl.MouseLeave += ParentCellMouseLeave;
                _parentControl.PreviewMouseMove += ParentCellPreviewMouseMove;
                _parentControl.IsKeyboardFocusWithinChanged += ParentCellIsKeyboardFocusWithinChanged;
            }
            else
            {
                //we have never found a valid container,  we don't need to be here again
                Loaded -= PropertyGridButtonLoaded;
            }
        }

        public void PropertyGridButtonUnloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded while still visible is ignored. Otherwise the cell is unhooked, Command and
            // CommandParameter are cleared, and the button stops listening to its own Loaded and
            // Unloaded, so a later reload does not reconnect it.
            if (!IsVisible)
            {
                if (_parentControl != null)
                {
                    _parentControl.MouseLeave -= ParentCellMouseLeave;
                    _parentControl.PreviewMouseMove -= ParentCellPreviewMouseMove;
                    _parentControl.IsKeyboardFocusWithinChanged -= ParentCellIsKeyboardFocusWithinChanged;

                    Command = null;
                    CommandParameter = null;

                    Loaded -= PropertyGridButtonLoaded;
                    Unloaded -= PropertyGridButtonUnloaded;
                }
                else
                {
                    // With no cell ever found, Loaded was already removed, so only Unloaded is
                    // left to drop.
                    Unloaded -= PropertyGridButtonUnloaded;
                }
            }
        }

        void ParentCellIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            IsKeyboardFocusWithinParent = _parentControl.IsKeyboardFocusWithin;
        }

        void ParentCellPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Written only on the first move after entering, which avoids a property write on
            // every move; MouseLeave resets it.
            if (!IsMouseOverParent)
            {
                IsMouseOverParent = true;
            }
        }

        void ParentCellMouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseOverParent = false;
        }

        /// <summary>
        /// Two passes, so a TreeListViewItemCell anywhere above wins over a nearer
        /// IPropertyGridCellProxy. A proxy is cast to Control, so it must derive from Control or
        /// the cast throws.
        /// </summary>
        void FindParentControl()
        {
            UIElement element = this;

            while (element!=null)
            {
                if (element is TreeListViewItemCell)
                {
                    _parentControl = (Control)element;
                    return;
                }

                element = VisualTreeHelper.GetParent(element) as UIElement;
            }

            element = this;

            while (element != null)
            {
                if (element is IPropertyGridCellProxy)
                {
                    _parentControl = (Control)element;
                    return;
                }

                element = VisualTreeHelper.GetParent(element) as UIElement;
            }

            _parentControl = null;
        }

        /// <summary>
        /// Defaults to ExpressionEditor when never set.
        /// </summary>
        public static readonly DependencyProperty IntentProperty =
            DependencyProperty.Register("Intent", typeof (PropertyGridButtonIntent),
            typeof(PropertyGridButton),
            new PropertyMetadata(PropertyGridButtonIntent.ExpressionEditor));

        public static readonly DependencyProperty IsMouseOverParentProperty =
            DependencyProperty.Register("IsMouseOverParent", typeof (bool),
            typeof (PropertyGridButton), new PropertyMetadata(false));

        public static readonly DependencyProperty IsKeyboardFocusWithinParentProperty = 
            DependencyProperty.Register("IsKeyboardFocusWithinParent", typeof(bool), 
            typeof(PropertyGridButton), new PropertyMetadata(false));
    }
}
