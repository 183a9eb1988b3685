/*
 * Shows a placeholder label over an empty, unfocused, visible Control by placing a TextBlock
 * adorner in the control's adorner layer. Each control gets one WatermarkBehavior instance, stored
 * in a private attached property. Changing that property detaches the old instance and attaches
 * the new one, so setting the property creates and drops instances. Attach hooks text, password or
 * ComboBox text changes, which keep the private HasText property current. Load, run once the
 * element is loaded, watches HasText, focus and visibility and calls UpdateElementAdorner on each
 * change. UpdateElementAdorner always removes existing watermark adorners before deciding whether
 * to add the current one.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace LormeNix.Foundation.UI.Behaviors
{
    public class WatermarkBehavior
    {
        /// <summary>
        /// The control the watermark is drawn over; every event hook and adorner-layer lookup in
        /// the instance methods uses it.
        /// </summary>
        private Control _element;
        /// <summary>
        /// Replaced on every RefreshWatermark call and null until the first one, which Load or the
        /// Label/LabelStyle callback performs.
        /// </summary>
        private TextBlockAdorner _textBlockAdorner;

        public WatermarkBehavior(Control element)
        {
            _element = element;
        }

        #region Attached Properties and Read-Only Dependency Properties

        /// <summary>
        /// Holds the per-control instance; its change callback is the only caller of Attach and
        /// Detach, so instances are wired and unwired just by setting this value.
        /// </summary>
        private static readonly DependencyProperty WatermarkBehaviorProperty =
            DependencyProperty.RegisterAttached("WatermarkBehavior", typeof(WatermarkBehavior), typeof(WatermarkBehavior),
                new PropertyMetadata(null, OnWatermarkBehaviorPropertyChanged));

        // Using a DependencyProperty as the backing store for IsEnabled.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(WatermarkBehavior),
                new FrameworkPropertyMetadata(true, OnIsEnabledPropertyChanged));

        // Using a DependencyProperty as the backing store for Label.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.RegisterAttached("Label", typeof(string), typeof(WatermarkBehavior),
                new FrameworkPropertyMetadata(string.Empty, RefreshWatermark));

        // Using a DependencyProperty as the backing store for LabelStyle.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelStyleProperty =
            DependencyProperty.RegisterAttached("LabelStyle", typeof(Style), typeof(WatermarkBehavior),
                new FrameworkPropertyMetadata(null, RefreshWatermark));

        /// <summary>
        /// Registered privately with a public getter, so only this class writes it; Load watches it
        /// so that text changes of any supported control type reach UpdateElementAdorner.
        /// </summary>
        private static readonly DependencyProperty HasTextProperty =
            DependencyProperty.RegisterAttached("HasText", typeof(bool), typeof(WatermarkBehavior),
                new PropertyMetadata(false));

        // Update the watermark whenever the focus of the element changes
        private static readonly DependencyPropertyDescriptor _focusProperty = DependencyPropertyDescriptor.FromProperty(UIElement.IsFocusedProperty, typeof(FrameworkElement));
        // Update the watermark whenever the text of the element changes
        private static readonly DependencyPropertyDescriptor _containsTextProperty = DependencyPropertyDescriptor.FromProperty(HasTextProperty, typeof(Control));
        // Update if the ComboBox text changes
        private static readonly DependencyPropertyDescriptor _comboBoxTextProperty = DependencyPropertyDescriptor.FromProperty(ComboBox.TextProperty, typeof(ComboBox));
        // Update the watermark whenever the Visibility of the element changes
        private static readonly DependencyPropertyDescriptor _isVisibleProperty = DependencyPropertyDescriptor.FromProperty(UIElement.IsVisibleProperty, typeof(UIElement));

        private static WatermarkBehavior GetWatermarkBehavior(DependencyObject obj)
        {
            return (WatermarkBehavior)obj.GetValue(WatermarkBehaviorProperty);
        }

        private static void SetWatermarkBehavior(DependencyObject obj, WatermarkBehavior value)
        {
            obj.SetValue(WatermarkBehaviorProperty, value);
        }

        /// <summary>
        /// Gets the is enabled value.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Control))]
        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        /// <summary>
        /// Sets the is enabled value.
        /// </summary>
        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// Gets the watermark label
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Control))]
        public static string GetLabel(DependencyObject obj)
        {
            return (string)obj.GetValue(LabelProperty);
        }

        /// <summary>
        /// Sets the watermark label
        /// </summary>
        public static void SetLabel(DependencyObject obj, string value)
        {
            obj.SetValue(LabelProperty, value);
        }

        /// <summary>
        /// Gets the label style.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Control))]
        public static Style? GetLabelStyle(DependencyObject obj)
        {
            return (Style?)obj.GetValue(LabelStyleProperty);
        }

        /// <summary>
        /// Sets the label style.
        /// </summary>
        public static void SetLabelStyle(DependencyObject obj, Style? value)
        {
            obj.SetValue(LabelStyleProperty, value);
        }

        /// <summary>
        /// Gets the has text
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Control))]
        public static bool GetHasText(DependencyObject obj)
        {
            return (bool)obj.GetValue(HasTextProperty);
        }

        private static void SetHasText(DependencyObject obj, bool value)
        {
            obj.SetValue(HasTextProperty, value);
        }

        #endregion // Attached Properties and Read-Only Dependency Properties

        #region Private Members

        /// <summary>
        /// Detach runs before Attach, so a control swapping instances does not keep the old
        /// handlers and adorner alongside the new ones.
        /// </summary>
        private static void OnWatermarkBehaviorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var oldWatermarkBehavior = e.OldValue as WatermarkBehavior;
            if (oldWatermarkBehavior != null)
            {
                oldWatermarkBehavior.Detach();
            }

            var newWatermarkBehavior = e.NewValue as WatermarkBehavior;
            newWatermarkBehavior?.Attach();
        }

        /// <summary>
        /// The default is true and this callback fires only on an actual change, so a control that
        /// never sets IsEnabled gets its instance from RefreshWatermark when Label or LabelStyle is
        /// set. Setting false clears the instance, which detaches it; setting true again creates a
        /// fresh one, but only for a Control.
        /// </summary>
        private static void OnIsEnabledPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue != null && (bool)e.OldValue)
            {
                SetWatermarkBehavior(sender, null);
            }

            if (e.NewValue != null && (bool)e.NewValue)
            {
                var control = sender as Control;
                if (control != null)
                {
                    SetWatermarkBehavior(sender, new WatermarkBehavior(control));
                }
            }
        }

        /// <summary>
        /// Shared change callback for Label and LabelStyle. If no instance exists yet, it creates
        /// one for an enabled Control; storing it runs Attach, which may already refresh through
        /// Load, and the call at the end then rebuilds the adorner once more with the current
        /// values.
        /// </summary>
        private static void RefreshWatermark(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var watermarkBehavior = GetWatermarkBehavior(sender);
            if (watermarkBehavior == null)
            {
                var control = sender as Control;

                if (control is null) return;
                if (!GetIsEnabled(control)) return;

                watermarkBehavior = new WatermarkBehavior(control);
                SetWatermarkBehavior(sender, watermarkBehavior);
            }

            watermarkBehavior.RefreshWatermark();
        }

        /// <summary>
        /// Removes the watermark from the control to make room for whatever it is the user is
        /// dragging over the control.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(_element);
            RemoveTextBlockAdorners(adornerLayer);
        }

        /// <summary>
        /// When the user is done dragging something over the control, we want to put the
        /// adorner back in place.
        /// </summary>
        private void OnDragLeave(object sender, DragEventArgs e)
        {
            UpdateElementAdorner();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Load();
        }

        /// <summary>
        /// Runs on every Loaded event, or straight from Attach when the element is already loaded;
        /// Unload removes the hooks added here again.
        /// </summary>
        private void Load()
        {
            _element.Unloaded += OnUnload;

            // Builds the adorner from the current label and style before the value-changed hooks
            // start calling UpdateElementAdorner.
            RefreshWatermark();

            if (_focusProperty != null)
            {
                _focusProperty.AddValueChanged(_element, UpdateElementAdorner);
            }

            if (_containsTextProperty != null)
            {
                _containsTextProperty.AddValueChanged(_element, UpdateElementAdorner);
            }

            if (_isVisibleProperty != null)
            {
                _isVisibleProperty.AddValueChanged(_element, UpdateElementAdorner);
            }
        }

        /// <summary>
        /// HasText is the bridge to the adorner: setting it raises the value-changed hook added in
        /// Load, which refreshes the watermark, so this handler never touches the adorner itself.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            string? currentText;

            if (sender is TextBox)
            {
                currentText = ((TextBox)sender).Text;
            }
            else if (sender is RichTextBox)
            {
                // An empty document still yields a paragraph break in its range text, so without
                // the trim an empty RichTextBox would count as having text.
                var richTextBox = ((RichTextBox)sender).Document;
                var currentTextRange = new TextRange(richTextBox.ContentStart, richTextBox.ContentEnd);
                currentText = currentTextRange.Text.TrimEnd('\r', '\n');
            }
            else
            {
                currentText = null;
            }

            // Empty or null counts as no text; for RichTextBox the trailing line breaks of the
            // range text are dropped first.
            SetHasText((DependencyObject)sender, !string.IsNullOrEmpty(currentText));
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            var passwordBox = (PasswordBox)sender;
            SetHasText(passwordBox, !string.IsNullOrEmpty(passwordBox.Password));
        }

        /// <summary>
        /// Only one text source is hooked, chosen by type in this order: TextBoxBase (covering
        /// TextBox and RichTextBox), then PasswordBox, then ComboBox. Other controls never update
        /// HasText, so their watermark depends only on focus and visibility.
        /// </summary>
        private void Attach()
        {
            _element.DragEnter += OnDragEnter;
            _element.DragLeave += OnDragLeave;
            _element.Loaded += OnLoaded;

            if (_element is TextBoxBase)
            {
                ((TextBoxBase)_element).TextChanged += OnTextChanged;
            }
            else if (_element is PasswordBox)
            {
                ((PasswordBox)_element).PasswordChanged += OnPasswordChanged;
            }
            else if (_element is ComboBox comboBox)
            {
                // The shared descriptor tracks ComboBox.Text for this element only; Detach removes
                // the same handler with the same descriptor.
                _comboBoxTextProperty.AddValueChanged(_element, OnTextInput);
            }

            // If Loaded has already fired, the handler just added will not run until a later load,
            // so Load is called directly.
            if (_element.IsLoaded)
            {
                Load();
            }
        }

        void OnTextInput(object sender, EventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                // && binds tighter than ||, so this means non-empty Text, or a selected item whose
                // ToString is not blank. Example: Text "" with SelectedItem "Red" gives true; Text
                // "" with no selection gives false.
                SetHasText(comboBox, !string.IsNullOrEmpty(comboBox.Text) || comboBox.SelectedItem != null && !string.IsNullOrWhiteSpace(comboBox.SelectedItem.ToString()));
            }
        }

        /// <summary>
        /// Removing the adorner here leaves nothing drawn over the unloaded element; Load rebuilds
        /// it on the next load.
        /// </summary>
        private void OnUnload(object sender, RoutedEventArgs e)
        {
            Unload();
            // Unload drops the value-changed hooks; the control event handlers stay so the
            // watermark returns when the element loads again.
            var adornerLayer = AdornerLayer.GetAdornerLayer(_element);
            if (adornerLayer != null)
            {
                RemoveTextBlockAdorners(adornerLayer);
            }
        }

        private void Unload()
        {
            _element.Unloaded -= OnUnload;

            if (_focusProperty != null)
            {
                _focusProperty.RemoveValueChanged(_element, UpdateElementAdorner);
            }

            if (_containsTextProperty != null)
            {
                _containsTextProperty.RemoveValueChanged(_element, UpdateElementAdorner);
            }

            if (_isVisibleProperty != null)
            {
                _isVisibleProperty.RemoveValueChanged(_element, UpdateElementAdorner);
            }
        }

        /// <summary>
        /// Undoes Attach: removes any watermark adorner, the load-time hooks while still loaded,
        /// and the control event handlers of the same type branch that Attach chose.
        /// </summary>
        private void Detach()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(_element);
            if (adornerLayer != null)
            {
                RemoveTextBlockAdorners(adornerLayer);
            }

            // UnitTest Note: Detach is being called while the Element is loaded but the
            // unload event never actuall gets called.  Therefore we have to make
            // to remove the event handler here.
            if (_element.IsLoaded)
            {
                Unload();
            }

            _element.DragEnter -= OnDragEnter;
            _element.DragLeave -= OnDragLeave;
            _element.Loaded -= OnLoaded;

            if (_element is TextBoxBase)
            {
                ((TextBoxBase)_element).TextChanged -= OnTextChanged;
            }
            else if (_element is PasswordBox)
            {
                ((PasswordBox)_element).PasswordChanged -= OnPasswordChanged;
            }
            else if (_element is ComboBox comboBox)
            {
                _comboBoxTextProperty.RemoveValueChanged(_element, OnTextInput);
            }
        }

        private void RefreshWatermark()
        {
            // A new adorner is built on each call instead of changing the old TextBlock;
            // UpdateElementAdorner then removes the previous one from the layer before adding this
            // one.
            _textBlockAdorner = new TextBlockAdorner(_element, GetLabel(_element), GetLabelStyle(_element));
            UpdateElementAdorner();
        }

        private void UpdateElementAdorner(object? obj, EventArgs e)
        {
            UpdateElementAdorner();
        }

        /// <summary>
        /// Single place where the watermark is shown or hidden. Example: an empty TextBox, not
        /// focused and visible, gets the adorner; focusing it changes IsFocused, the hook reruns
        /// this method, and the adorner is removed and not added back. Without an adorner layer
        /// nothing happens.
        /// </summary>
        private void UpdateElementAdorner()
        {
            var adornerLayer = AdornerLayer.GetAdornerLayer(_element);
            if (adornerLayer != null)
            {
                RemoveTextBlockAdorners(adornerLayer);
                if (!GetHasText(_element) && !_element.IsFocused && _element.IsVisible)
                {
                    adornerLayer.Add(_textBlockAdorner);
                }
            }
        }

        /// <summary>
        /// Removes by type rather than by reference, so adorners left from earlier RefreshWatermark
        /// calls are cleared too; the loop walks the array GetAdorners returned, so removing from
        /// the layer does not disturb it.
        /// </summary>
        private void RemoveTextBlockAdorners(AdornerLayer adornerLayer)
        {
            var adorners = adornerLayer.GetAdorners(_element);
            if (adorners != null)
            {
                foreach (var adorner in adorners)
                {
                    if (adorner is TextBlockAdorner)
                    {
                        adornerLayer.Remove(adorner);
                    }
                }
            }
        }

        #endregion // Private Members

        #region Private Classes

        /// <summary>
        /// Hosts a single TextBlock, carrying the label text and style, as the adorner's only
        /// visual child.
        /// </summary>
        private class TextBlockAdorner : Adorner
        {
            private readonly TextBlock _textBlock;

            #region Constructors

            public TextBlockAdorner(UIElement element, string label, Style? style)
                : base(element)
            {
                _textBlock = new TextBlock
                             {
                                 Style = style,
                                 Text = label
                             };
            }

            #endregion // Constructors

            #region Adorner

            protected override Size MeasureOverride(Size constraint)
            {
                // The TextBlock is measured so it can render, but the size returned comes from the
                // base Adorner, not from the text.
                _textBlock.Measure(constraint);
                return base.MeasureOverride(constraint);
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                // The TextBlock gets the whole arranged area of the adorner, placed at its
                // top-left corner.
                _textBlock.Arrange(new Rect(finalSize));
                return base.ArrangeOverride(finalSize);
            }

            /// <summary>
            /// The index is ignored, which holds because VisualChildrenCount reports exactly one
            /// child.
            /// </summary>
            protected override Visual GetVisualChild(int index)
            {
                return _textBlock;
            }

            protected override int VisualChildrenCount => 1;

            #endregion // Adorner
        }

        #endregion // Private Classes
    }
}
