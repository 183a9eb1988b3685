using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// A check box that stands for a flag value (such as a privilege): when the user clicks it, the
    /// toggle action is handed the flag (under <see cref="ValueProperty"/>) and the box's new state
    /// (under <see cref="ToggleButton.IsCheckedProperty"/>).
    /// </summary>
    public class CheckBoxFlagsBehaviour : Behavior<CheckBox>
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(CheckBoxFlagsBehaviour), new PropertyMetadata(null));

        public static readonly DependencyProperty ToggleActionProperty =
            DependencyProperty.Register("ToggleAction", typeof(Action<Dictionary<DependencyProperty, object>>), typeof(CheckBoxFlagsBehaviour), new PropertyMetadata(null));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Action<Dictionary<DependencyProperty, object>> ToggleAction
        {
            get { return (Action<Dictionary<DependencyProperty, object>>)GetValue(ToggleActionProperty); }
            set { SetValue(ToggleActionProperty, value); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.Click += OnClick;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Click -= OnClick;
        }

        private void OnClick(object sender, RoutedEventArgs e)
        {
            ToggleAction?.Invoke(new Dictionary<DependencyProperty, object>
            {
                { ValueProperty, Value },
                { ToggleButton.IsCheckedProperty, AssociatedObject.IsChecked },
            });
        }
    }
}
