/*
 * Keeps a group of radio buttons and one string value on a container in step, in both directions.
 * Each button names its container through RadioContainer and its own value through EnumValue. The
 * container keeps a private list of its buttons and holds the selected value in RadioEnumValue.
 * Checking a button copies its EnumValue to the container, and a new RadioEnumValue checks the
 * matching button or, when empty, clears every button. Values are compared as plain strings with
 * ==.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Helpers {
    /// <summary>
    ///     RadioButtonHelper
    /// </summary>
    public static class RadioButtonHelper {
        /// <summary>
        /// Each container has its own list of registered buttons; the property has no default, so
        /// the list stays null until the first button joins.
        /// </summary>
        private static readonly DependencyProperty ChildRadioButtonsProperty =
            DependencyProperty.RegisterAttached(
                "ChildRadioButtons",
                typeof(Collection<RadioButton>),
                typeof(RadioButtonHelper)
            );

        public static readonly DependencyProperty RadioEnumValueProperty =
            DependencyProperty.RegisterAttached(
                "RadioEnumValue",
                typeof(string),
                typeof(RadioButtonHelper),
                new PropertyMetadata(string.Empty, OnRadioEnumValueChanged)
            );

        public static readonly DependencyProperty EnumValueProperty =
            DependencyProperty.RegisterAttached(
                "EnumValue",
                typeof(string),
                typeof(RadioButtonHelper),
                new PropertyMetadata(string.Empty, OnEnumValueChanged)
            );

        public static readonly DependencyProperty RadioContainerProperty =
            DependencyProperty.RegisterAttached(
                "RadioContainer",
                typeof(FrameworkElement),
                typeof(RadioButtonHelper),
                new PropertyMetadata(null, OnRadioContainerChanged)
            );

        private static Collection<RadioButton> GetChildRadioButtons(DependencyObject dependencyObject) {
            return dependencyObject.GetValue(ChildRadioButtonsProperty) as Collection<RadioButton>;
        }

        /// <summary>
        /// The Contains check keeps a button that joins twice from being listed or subscribed
        /// twice. A button that joins a container whose value already equals its EnumValue is
        /// checked at once, so the value may be set before or after the buttons join.
        /// </summary>
        private static void AddChildRadioButton(DependencyObject dependencyObject, RadioButton value) {
            var radioButtons = GetChildRadioButtons(dependencyObject);
            if(radioButtons == null) {
                radioButtons = new Collection<RadioButton>();
                dependencyObject.SetValue(ChildRadioButtonsProperty, radioButtons);
            }

            if(!radioButtons.Contains(value)) {
                value.Checked += Child_Checked;
                radioButtons.Add(value);
                if(GetRadioEnumValue(dependencyObject) == GetEnumValue(value)) {
                    value.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Unsubscribing stops a button that moved to another container from still writing its
        /// value into this one.
        /// </summary>
        private static void RemoveChildRadioButton(DependencyObject dependencyObject, RadioButton value) {
            var radioButtons = GetChildRadioButtons(dependencyObject);
            if(radioButtons != null && radioButtons.Contains(value)) {
                value.Checked -= Child_Checked;
                radioButtons.Remove(value);
            }
        }

        private static void OnRadioEnumValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e) {
            UpdateRadioLayOut(dependencyObject);
        }

        /// <summary>
        /// value must be a string or null; the property is registered as string, and WPF rejects
        /// values of other types.
        /// </summary>
        public static void SetRadioEnumValue(DependencyObject dependencyObject, object value) {
            dependencyObject.SetValue(RadioEnumValueProperty, value);
        }

        public static string GetRadioEnumValue(DependencyObject dependencyObject) {
            return (string) dependencyObject.GetValue(RadioEnumValueProperty);
        }

        private static void OnEnumValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e) {
            // This covers EnumValue being set after the button has already joined its container:
            // the button is checked if it now matches.
            var grid = GetRadioContainer(dependencyObject);
            if(grid != null && GetRadioEnumValue(grid) == e.NewValue.ToString()) {
                (dependencyObject as RadioButton).IsChecked = true;
            }
        }

        public static void SetEnumValue(DependencyObject dependencyObject, object value) {
            dependencyObject.SetValue(EnumValueProperty, value);
        }

        public static string GetEnumValue(DependencyObject dependencyObject) {
            return (string) dependencyObject.GetValue(EnumValueProperty);
        }

        private static void OnRadioContainerChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e) {
            // This runs on a button when its container changes and moves it from the old
            // container's list to the new one; targets that are not RadioButtons are ignored.
            var radioButton = dependencyObject as RadioButton;
            if(radioButton != null) {
                var oldControl = e.OldValue as FrameworkElement;
                if(oldControl != null) {
                    RemoveChildRadioButton(oldControl, radioButton);
                }

                var newControl = e.NewValue as FrameworkElement;
                if(newControl != null) {
                    AddChildRadioButton(newControl, radioButton);
                }
            }
        }

        public static void SetRadioContainer(DependencyObject dependencyObject, FrameworkElement value) {
            dependencyObject.SetValue(RadioContainerProperty, value);
        }

        public static FrameworkElement GetRadioContainer(DependencyObject dependencyObject) {
            var value = dependencyObject.GetValue(RadioContainerProperty);
            if(value == null) {
                return null;
            }

            return value as FrameworkElement;
        }

        /// <summary>
        /// This runs whenever a registered button is checked, whether by the user or by code.
        /// </summary>
        private static void Child_Checked(object sender, RoutedEventArgs e) {
            var radioButton = sender as RadioButton;
            var radioContainer = GetRadioContainer(radioButton);
            // The inequality check skips the write when the container already holds this value, as
            // when UpdateRadioLayOut itself checked the button.
            if(radioContainer != null && GetEnumValue(radioButton) != GetRadioEnumValue(radioContainer)) {
                SetRadioEnumValue(radioContainer, GetEnumValue(radioButton));
            }
        }

        private static void UpdateRadioLayOut(DependencyObject dependencyObject) {
            var sRadioEnumValue = GetRadioEnumValue(dependencyObject);
            if(!string.IsNullOrEmpty(sRadioEnumValue)) {
                if(GetChildRadioButtons(dependencyObject) != null) {
                    foreach(var childRadioButton in GetChildRadioButtons(dependencyObject)) {
                        // With the value "B" and buttons A, B and C, only B is checked. If B is
                        // already checked, the loop keeps looking for a later button with the same
                        // value, and it returns after the first button it checks.
                        if(sRadioEnumValue == GetEnumValue(childRadioButton)) {
                            if(childRadioButton.IsChecked.HasValue &&
                                childRadioButton.IsChecked.Value) {
                                continue;
                            }

                            childRadioButton.IsChecked = true;
                            return;
                        }
                    }
                }
            } else if(GetChildRadioButtons(dependencyObject) != null) {
                // An empty or null value sets every button to the indeterminate null state rather
                // than false, so none is selected.
                foreach(var childRadioButton in GetChildRadioButtons(dependencyObject)) {
                    childRadioButton.IsChecked = null;
                }
            }
        }
    }
}
