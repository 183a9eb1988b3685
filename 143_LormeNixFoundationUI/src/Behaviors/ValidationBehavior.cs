using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// Links a Validator per enabled element into the validator of its logical parent, and hands it
    /// to an IValidatableViewModel DataContext.
    /// </summary>
    public static class ValidationBehavior
    {
        #region Attached Properties and Read-Only Dependency Properties

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ValidationBehavior), new PropertyMetadata(false, OnIsEnabledChanged));
        /// <summary>
        /// Inherits, so elements without their own Validator see the nearest ancestor's;
        /// GetValidator on a parent therefore returns an inherited one when the parent has none of
        /// its own.
        /// </summary>
        public static readonly DependencyProperty ValidatorProperty =
            DependencyProperty.RegisterAttached(nameof(Validator), typeof(Validator), typeof(ValidationBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// Gets the is enabled value.
        /// </summary> 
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
        /// Gets the validator.
        /// </summary> 
        public static Validator GetValidator(DependencyObject obj)
        {
            return (Validator)obj.GetValue(ValidatorProperty);
        }

        private static void SetValidator(DependencyObject obj, Validator value)
        {
            obj.SetValue(ValidatorProperty, value);
        }


        #endregion // Attached Properties and Read-Only Dependency Properties

        #region Internal Methods

        /// <summary>
        /// This DependencyProperty enables validation on Controls (any FrameworkElement) 
        /// by creating a Validator and adding it to the validation tree.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            bool newValue = (bool)e.NewValue;

            FrameworkElement frameworkElement = sender as FrameworkElement;

            // Each enable creates a fresh Validator, replacing any earlier one on the element.
            if (newValue)
            {
                Validator validator = new Validator(sender);
                SetValidator(sender, validator);

                // reset the BindingGroup so the control does not clash with 
                // any existing validation
                sender.SetValue(FrameworkElement.BindingGroupProperty, new BindingGroup());

                // Non-FrameworkElements get a Validator and BindingGroup but are never linked to a
                // parent or a view model.
                if (frameworkElement != null)
                {
                    // when the element is loaded and/or attached to the VisualTree and/or LogicalTree, attempt to
                    //  append the Validator to the parent's validation chain
                    if (frameworkElement.IsLoaded)
                    {
                        // The logical parent is only reliable once loaded, which is why unloaded
                        // elements wait for Loaded.
                        AddValidatorToParent(frameworkElement);

                        // Set the validator for ViewModels
                        SetValidatorForViewModel(frameworkElement);

                        // set the validator when the control changes
                        frameworkElement.DataContextChanged += SetValidatorForViewModel;
                    }
                    else
                    {
                        // Loaded removes this handler itself, while DataContextChanged stays
                        // hooked so later DataContexts also get the Validator.
                        frameworkElement.Loaded += AddValidatorToParent;

                        // set the validator when the control changes
                        frameworkElement.DataContextChanged += SetValidatorForViewModel;

                    }
                }
            }
            else
            {
                // remove the Validator from the LogicalTree
                RemoveValidatorFromParent(sender);
                // Runs after removal from the parent, which needs the child's validator to still
                // be readable.
                sender.ClearValue(ValidatorProperty);

                // reset the BindingGroup to clear out the Validator
                sender.SetValue(FrameworkElement.BindingGroupProperty, new BindingGroup());

                if (frameworkElement != null)
                {
                    // remove the events that assist with appending the Validator to the LogicalTree
                    frameworkElement.Loaded -= AddValidatorToParent;

                    // remove the event that sets the validator when the control changes
                    frameworkElement.DataContextChanged -= SetValidatorForViewModel;
                }
            }
        }

        /// <summary>
        /// Applies the Validator to the parent's Validator collection (if a parent is found)
        /// </summary> 
        private static void AddValidatorToParent(object sender, RoutedEventArgs e)
        {
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                // throttle so this is applied only once
                frameworkElement.Loaded -= AddValidatorToParent;
                AddValidatorToParent(frameworkElement);
            }
        }

        /// <summary>
        /// Actually adds the reference of the validator to the parent's validator
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        private static void AddValidatorToParent(DependencyObject dependencyObject)
        {
            // find the parent
            DependencyObject parentObject = LogicalTreeHelper.GetParent(dependencyObject);
            if (parentObject != null)
            {
                // if the parent has a validator
                Validator parentValidator = GetValidator(parentObject);
                if (parentValidator != null)
                {
                    // get the child's validator
                    Validator childValidator = GetValidator(dependencyObject);
                    // Because the property inherits, the child can read the parent's own
                    // validator; this check keeps a validator from being added under itself.
                    if (childValidator != null && parentValidator != childValidator)
                    {
                        // add the child validator to the parent
                        parentValidator.AddSubValidator(childValidator);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the reference of the validator from the parent's validator
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        private static void RemoveValidatorFromParent(DependencyObject dependencyObject)
        {
            // find the parent
            DependencyObject parentObject = LogicalTreeHelper.GetParent(dependencyObject);
            if (parentObject != null)
            {
                // if the parent has a validator
                Validator parentValidator = GetValidator(parentObject);
                if (parentValidator != null)
                {
                    // get the child's validator
                    Validator childValidator = GetValidator(dependencyObject);
                    // remove the child validator from the parent
                    parentValidator.RemoveSubValidator(childValidator);
                }
            }
        }

        private static void SetValidatorForViewModel(object sender, DependencyPropertyChangedEventArgs e)
        {
            // when the DataContext is changed for the control, attempt to set the Validator in 
            // the ViewModel (if it is an IValidatableViewModel)
            var frameworkElement = sender as FrameworkElement;
            if (frameworkElement != null)
            {
                SetValidatorForViewModel(frameworkElement);
            }
        }

        private static void SetValidatorForViewModel(FrameworkElement frameworkElement)
        {
            // in the case where there are MultiBindings, the DataContext applies to all
            //  so we only need to assign the Validator once
            if (frameworkElement.DataContext is IValidatableViewModel viewModel)
            {
                // The validator may be an inherited one when the element's own was cleared.
                viewModel.Validator = GetValidator(frameworkElement);
            }
        }

        #endregion // Internal Methods
    }
}
