/*
 * Lets XAML attach extra validation rules to an element's existing bindings; a rule that fails
 * pushes the source value back into the target. A RefreshTargetOnErrorVRsContainer holds the rules
 * and is set on an element through the RefreshTargetOnErrorVRs attached property. When the
 * container is set, each rule finds the binding on its Property for that element, saves that
 * expression and joins that binding's ValidationRules. A replaced container's rules are removed
 * again. Subclasses supply the check in InternalValidate, and the sealed Validate does the
 * refresh.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Foundation.UI.Helpers
{
    /// <summary>
    ///     RefreshTargetHelper
    /// </summary>
    public static class RefreshTargetHelper
    {
        #region static private readonly fields

        static private readonly DependencyProperty RefreshTargetOnErrorVRsProperty =
            DependencyProperty.RegisterAttached(
                "RefreshTargetOnErrorVRs",
                typeof(RefreshTargetOnErrorVRsContainer),
                typeof(RefreshTargetHelper),
                new PropertyMetadata(null, OnRefreshTargetOnErrorValidationRulesPropertyChanged)
            );

        #endregion

        #region event handles

        static private void OnRefreshTargetOnErrorValidationRulesPropertyChanged(
            DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e
        )
        {
            // This runs when the container is set or replaced; the old container's rules come off
            // their bindings before the new container's rules are added.
            if(e.OldValue != e.NewValue)
            {
                if(e.OldValue != null && e.OldValue is RefreshTargetOnErrorVRsContainer)
                {
                    ((RefreshTargetOnErrorVRsContainer) e.OldValue).DetachRules();
                }
            }

            if(e.NewValue != null && e.NewValue is RefreshTargetOnErrorVRsContainer)
            {
                if(e.OldValue != e.NewValue)
                {
                    ((RefreshTargetOnErrorVRsContainer) e.NewValue).AttachRules(dependencyObject);
                }
            }
        }

        #endregion

        #region static public getters/setters

        static public RefreshTargetOnErrorVRsContainer GetRefreshTargetOnErrorVRs(
            DependencyObject dependencyObject
        )
        {
            return dependencyObject.GetValue(RefreshTargetOnErrorVRsProperty)
                as RefreshTargetOnErrorVRsContainer;
        }

        static public void SetRefreshTargetOnErrorVRs(
            DependencyObject dependencyObject,
            RefreshTargetOnErrorVRsContainer value
        )
        {
            dependencyObject.SetValue(RefreshTargetOnErrorVRsProperty, value);
        }

        #endregion
    }

    #region RefreshTargetOnErrorVRsContainer

    /// <summary>
    /// CLASS: RefreshTargetOnErrorVRsContainer
    /// </summary>
    [ContentProperty("Rules")]
    public class RefreshTargetOnErrorVRsContainer
    {
        #region public properties

        /// <summary>
        /// Because this is the content property, rules written as XAML children of the container
        /// land in this collection. The collection itself cannot be replaced, only filled.
        /// </summary>
        public Collection<RefreshTargetOnErrorVR> Rules
        {
            get { return mRules; }
        }

        #endregion

        #region private non-static methods

        /// <summary>
        /// Each rule is taken off the binding it joined, using the expression saved by AttachRules;
        /// rules that never found a binding are skipped.
        /// </summary>
        internal void DetachRules()
        {
            foreach(var rule in mRules)
            {
                var bindingExpression = rule.BindingExpression;

                if(bindingExpression != null
                    && bindingExpression.ParentBinding != null
                    && bindingExpression.ParentBinding.ValidationRules != null)
                {
                    bindingExpression.ParentBinding.ValidationRules.Remove(rule);
                }
            }
        }


        internal void AttachRules(DependencyObject dependencyObject)
        {
            foreach(var rule in mRules)
            {
                // This looks up the binding on the rule's Property for this element. If that
                // property has no binding yet when the container is set, the rule is skipped and
                // not retried.
                var bindingExpression = BindingOperations.GetBindingExpression(dependencyObject,
                    rule.Property);

                if(bindingExpression != null
                    && bindingExpression.ParentBinding != null
                    && bindingExpression.ParentBinding.ValidationRules != null)
                {
                    // The expression is stored first, so Validate, which WPF runs only for rules
                    // in this collection, finds it already set.
                    rule.BindingExpression = bindingExpression;
                    // ValidationRules belongs to the Binding, not to the expression, so the rule
                    // runs for every expression created from this same Binding.
                    bindingExpression.ParentBinding.ValidationRules.Add(rule);
                }
            }
        }

        #endregion

        #region private field members

        private Collection<RefreshTargetOnErrorVR> mRules = new Collection<RefreshTargetOnErrorVR>();

        #endregion
    }

    #endregion

    #region RefreshTargetOnErrorVR

    /// <summary>
    /// CLASS: RefreshTargetOnErrorVR
    /// </summary>
    public abstract class RefreshTargetOnErrorVR : ValidationRule
    {
        #region public properties

        public DependencyProperty Property
        {
            get { return mProperty; }
            set { mProperty = value; }
        }

        /// <summary>
        /// Only AttachRules sets this; it holds the expression of the last element whose binding
        /// this rule joined.
        /// </summary>
        public BindingExpression BindingExpression
        {
            get { return mBindingExpression; }
            internal set { mBindingExpression = value; }
        }

        #endregion

        #region protected abstract methods

        /// <summary>
        /// Subclasses put the actual check here; because Validate is sealed, every rule goes
        /// through the refresh step.
        /// </summary>
        protected abstract ValidationResult InternalValidate(object value,
            System.Globalization.CultureInfo cultureInfo);

        #endregion

        #region virtual(overridable) methods

        public sealed override ValidationResult Validate(object value,
            System.Globalization.CultureInfo cultureInfo)
        {
            var validationResult = InternalValidate(value, cultureInfo);

            // UpdateTarget copies the source value back into the target, so the input that failed
            // is replaced by the last value that reached the source. The failed result is still
            // returned to WPF.
            if(!validationResult.IsValid)
            {
                mBindingExpression.UpdateTarget();
            }

            return validationResult;
        }

        #endregion

        #region private field members

        private BindingExpression mBindingExpression;
        private DependencyProperty mProperty;

        #endregion
    }

    #endregion
}
