using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// A whole-number box with up and down buttons, kept between its minimum and maximum; a value
    /// above the maximum shows the maximum's error message, and the hint tells what to enter.
    /// </summary>
    public class CustomSpinner : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(int), typeof(CustomSpinner),
                new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(int), typeof(CustomSpinner), new PropertyMetadata(0));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(int), typeof(CustomSpinner), new PropertyMetadata(int.MaxValue));

        public static readonly DependencyProperty HintValueProperty =
            DependencyProperty.Register("HintValue", typeof(string), typeof(CustomSpinner), new PropertyMetadata(string.Empty, OnHintValueChanged));

        public static readonly DependencyProperty MaxErrorMessageProperty =
            DependencyProperty.Register("MaxErrorMessage", typeof(string), typeof(CustomSpinner), new PropertyMetadata(string.Empty));

        public static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomSpinner));

        public static readonly RoutedCommand IncreaseCommand = new RoutedCommand("Increase", typeof(CustomSpinner));

        public static readonly RoutedCommand DecreaseCommand = new RoutedCommand("Decrease", typeof(CustomSpinner));

        public CustomSpinner()
        {
            CommandBindings.Add(new CommandBinding(IncreaseCommand, (s, e) => Value = Clamp(Value + 1)));
            CommandBindings.Add(new CommandBinding(DecreaseCommand, (s, e) => Value = Clamp(Value - 1)));
            Text = "0";
        }

        /// <summary>Raised when the value changes.</summary>
        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public string HintValue
        {
            get { return (string)GetValue(HintValueProperty); }
            set { SetValue(HintValueProperty, value); }
        }

        public string MaxErrorMessage
        {
            get { return (string)GetValue(MaxErrorMessageProperty); }
            set { SetValue(MaxErrorMessageProperty, value); }
        }

        /// <summary>The typed text as a number; text that is no number leaves the value as it was.</summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (int.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out int value))
            {
                ToolTip = value > Maximum && !string.IsNullOrEmpty(MaxErrorMessage) ? MaxErrorMessage : HintValue;
                if (value <= Maximum && value >= Minimum)
                {
                    Value = value;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Value = Clamp(Value + (e.Key == Key.Up ? 1 : -1));
                e.Handled = true;
            }
        }

        private int Clamp(int value) => Math.Min(Maximum, Math.Max(Minimum, value));

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var spinner = (CustomSpinner)d;
            string text = ((int)e.NewValue).ToString(CultureInfo.CurrentCulture);
            if (spinner.Text != text)
            {
                spinner.Text = text;
            }
            spinner.RaiseEvent(new RoutedEventArgs(ValueChangedEvent, spinner));
        }

        private static void OnHintValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CustomSpinner)d).ToolTip = e.NewValue;
        }
    }
}
