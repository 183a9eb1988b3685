using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// The MultiBinding markup extension, which provides a mechanism for binding multiple 
    /// bindings to properties/dependency properties for which MultiBinding is not supported.
    /// <example>
    /// <code>&lt;Window.Resources>
    ///   &lt;globals:MathConverter x:Key="MathConverter" /&gt;
    /// &lt;/Window.Resources>
    ///        
    /// &lt;TextBox Text="Fooo" Grid.Column="0" x:Name="Textbox1" /&gt;
    /// &lt;TextBox Text="234" Grid.Column="2" x:Name="Textbox2" /&gt;
    /// &lt;TextBox Grid.Column="4" Margin="1,4">
    ///    &lt;TextBox.Text>
    ///        &lt;globals:MultiBinding Converter="{StaticResource MathConverter}" ConverterParameter="x+y"&gt;
    ///            &lt;Binding ElementName="Textbox1" Path="Text" /&gt;
    ///            &lt;Binding ElementName="Textbox2" Path="Text" /&gt;
    ///        &lt;/globals:MultiBinding&gt;
    ///    &lt;/TextBox.Text>
    ///&lt;/TextBox&gt;</code>
    /// </example>    
    /// </summary>
    /// <remarks>
    /// Currently it is not possible to bind directly to the sources of a MultiBinding, 
    /// but it is possible to reference a binding as a resource, 
    /// and use this resource to bind in the MultiBinding.
    /// </remarks>
    public class MultiBinding : MarkupExtension
    {
        #region Private Fields
        /// <summary>
        /// All properties and ProvideValue forward to this one WPF MultiBinding, so settings made
        /// in XAML apply directly to the binding that is finally produced.
        /// </summary>
        private System.Windows.Data.MultiBinding _multiBinding;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2)
        {
            // The constructors chain, so each overload adds only its last binding and the bindings
            // keep the order of the arguments; a converter receives its values in that same order.
            _multiBinding = new System.Windows.Data.MultiBinding();
            // The smallest overload takes two bindings, so this extension cannot be written with
            // fewer than two child bindings.
            _multiBinding.Bindings.Add(binding1);
            _multiBinding.Bindings.Add(binding2);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3) :
            this(binding1, binding2)
        {
            // Runs after the two-binding constructor has created the inner binding, so the third
            // value always lands at index 2.
            _multiBinding.Bindings.Add(binding3);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4) :
            this(binding1, binding2, binding3)
        {
            _multiBinding.Bindings.Add(binding4);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5) :
            this(binding1, binding2, binding3, binding4)
        {
            _multiBinding.Bindings.Add(binding5);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6) :
            this(binding1, binding2, binding3, binding4, binding5)
        {
            _multiBinding.Bindings.Add(binding6);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7) :
            this(binding1, binding2, binding3, binding4, binding5, binding6)
        {
            // Each longer overload relies on the shorter one having already filled the earlier
            // slots, so removing an overload in the middle breaks every longer overload after it.
            _multiBinding.Bindings.Add(binding7);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        /// <param name="binding8">The eighth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8) :
            this(binding1, binding2, binding3, binding4, binding5, binding6, binding7)
        {
            _multiBinding.Bindings.Add(binding8);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        /// <param name="binding8">The eighth binding.</param>
        /// <param name="binding9">The ninth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9) :
            this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8)
        {
            _multiBinding.Bindings.Add(binding9);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        /// <param name="binding8">The eighth binding.</param>
        /// <param name="binding9">The ninth binding.</param>
        /// <param name="binding10">The tenth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10) :
            this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9)
        {
            _multiBinding.Bindings.Add(binding10);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        /// <param name="binding8">The eighth binding.</param>
        /// <param name="binding9">The ninth binding.</param>
        /// <param name="binding10">The tenth binding.</param>
        /// <param name="binding11">The eleventh binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10, BindingBase binding11) :
            this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9, binding10)
        {
            _multiBinding.Bindings.Add(binding11);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="binding1">The first binding.</param>
        /// <param name="binding2">The second binding.</param>
        /// <param name="binding3">The third binding.</param>
        /// <param name="binding4">The fourth binding.</param>
        /// <param name="binding5">The fifth binding.</param>
        /// <param name="binding6">The sixth binding.</param>
        /// <param name="binding7">The seventh binding.</param>
        /// <param name="binding8">The eighth binding.</param>
        /// <param name="binding9">The ninth binding.</param>
        /// <param name="binding10">The tenth binding.</param>
        /// <param name="binding11">The eleventh binding.</param>
        /// <param name="binding12">The twelfth binding.</param>
        public MultiBinding(BindingBase binding1, BindingBase binding2, BindingBase binding3, BindingBase binding4, BindingBase binding5, BindingBase binding6, BindingBase binding7, BindingBase binding8, BindingBase binding9, BindingBase binding10, BindingBase binding11, BindingBase binding12) :
            this(binding1, binding2, binding3, binding4, binding5, binding6, binding7, binding8, binding9, binding10, binding11)
        {
            // Twelve bindings is the largest count these constructors accept; XAML with more child
            // bindings matches no constructor.
            _multiBinding.Bindings.Add(binding12);
        }
        #endregion

        #region Public Properties

        #region Public Property Implementations
        /// <summary>
        /// Gets or sets a value indicating whether to support the binding group when validating
        /// the data type.
        /// </summary>
        public string BindingGroupName
        {
            get
            {
                // Reads straight from the inner binding, so the value is exactly what was last
                // assigned through this wrapper.
                return _multiBinding.BindingGroupName;
            }
            set
            {
                _multiBinding.BindingGroupName = value;
            }
        }

        /// <summary>
        /// Gets or sets an IMultiValueConverter that takes the values from all of the bindings
        /// and produces a single value.
        /// </summary>
        /// <value>The converter.</value>
        public IMultiValueConverter Converter
        {
            get
            {
                // Without a converter the inner binding cannot turn several source values into one
                // target value, so in practice a converter must be supplied.
                return _multiBinding.Converter;
            }
            set
            {
                // The inner binding may not accept property changes once it has been used by
                // ProvideValue, so set these from XAML before the value is provided.
                _multiBinding.Converter = value;
            }
        }

        /// <summary>
        /// Gets or sets a Type that identifies the Type that will serve as the culture in
        /// converter operations.
        /// </summary>
        /// <value>The converter culture.</value>
        public CultureInfo ConverterCulture
        {
            get
            {
                return _multiBinding.ConverterCulture;
            }
            set
            {
                // When this is left null, WPF chooses the culture from the target element's
                // language.
                _multiBinding.ConverterCulture = value;
            }
        }

        /// <summary>
        /// Gets or sets a parameter value to implement custom MultiBinding behavior.
        /// </summary>
        /// <value>The converter parameter.</value>
        public object ConverterParameter
        {
            get
            {
                return _multiBinding.ConverterParameter;
            }
            set
            {
                // Passed unchanged to the converter with every conversion, for example the "x+y"
                // string in the example above.
                _multiBinding.ConverterParameter = value;
            }
        }

        /// <summary>
        /// Gets or sets the amount of time, in milliseconds, to wait between a change to a
        /// source property and the update of the binding target property.
        /// </summary>
        public int Delay
        {
            get
            {
                return _multiBinding.Delay;
            }
            set
            {
                // A value of zero means the target is updated with no wait.
                _multiBinding.Delay = value;
            }
        }

        /// <summary>
        /// Gets or sets the fallback value to use when the system cannot return a value.
        /// </summary>
        public object FallbackValue
        {
            get
            {
                return _multiBinding.FallbackValue;
            }
            set
            {
                // Used when the converter or a source binding cannot produce a value.
                _multiBinding.FallbackValue = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the direction of the data flow in this multi-binding.
        /// </summary>
        /// <value>The mode.</value>
        public BindingMode Mode
        {
            get
            {
                return _multiBinding.Mode;
            }
            set
            {
                // The choice of mode also governs whether the converter's ConvertBack is ever
                // called.
                _multiBinding.Mode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to raise the SourceUpdated event when a
        /// value is transferred from the binding target to the binding source.
        /// </summary>
        public bool NotifyOnSourceUpdated
        {
            get
            {
                return _multiBinding.NotifyOnSourceUpdated;
            }
            set
            {
                _multiBinding.NotifyOnSourceUpdated = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to raise the TargetUpdated event when a
        /// value is transferred from the binding source to the binding target.
        /// </summary>
        public bool NotifyOnTargetUpdated
        {
            get
            {
                return _multiBinding.NotifyOnTargetUpdated;
            }
            set
            {
                _multiBinding.NotifyOnTargetUpdated = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to raise the System.Windows.Controls.Validation.Error 
        /// attached event on the bound element when a validation error occurs during update of
        /// the binding source.
        /// </summary>
        public bool NotifyOnValidationError
        {
            get
            {
                return _multiBinding.NotifyOnValidationError;
            }
            set
            {
                _multiBinding.NotifyOnValidationError = value;
            }
        }

        /// <summary>
        /// Gets or sets a composite string that specifies how to format the value if it is displayed
        /// in a control.
        /// </summary>
        public string StringFormat
        {
            get
            {
                return _multiBinding.StringFormat;
            }
            set
            {
                // Applied to the converted result, and only when the target property is a string.
                _multiBinding.StringFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets a value to use when the binding is unable to return a value.
        /// </summary>
        public object TargetNullValue
        {
            get
            {
                // Shown in place of a null result from the converter.
                return _multiBinding.TargetNullValue;
            }
            set
            {
                _multiBinding.TargetNullValue = value;
            }
        }

        /// <summary>
        /// Sets the method that will handle the exception thrown when an error occurs updating
        /// the value in the source object.
        /// </summary>
        public UpdateSourceExceptionFilterCallback UpdateSourceExceptionFilter
        {
            get
            {
                return _multiBinding.UpdateSourceExceptionFilter;
            }
            set
            {
                // Only called for exceptions thrown while values are written back to the sources.
                _multiBinding.UpdateSourceExceptionFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the timing of binding source updates.
        /// </summary>
        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get
            {
                return _multiBinding.UpdateSourceTrigger;
            }
            set
            {
                // Only affects updates that go from the target back to the sources.
                _multiBinding.UpdateSourceTrigger = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to include the IDataErrorInfo binding
        /// rule, if this binding has one.
        /// </summary>
        public bool ValidatesOnDataErrors
        {
            get
            {
                return _multiBinding.ValidatesOnDataErrors;
            }
            set
            {
                _multiBinding.ValidatesOnDataErrors = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to include the ExceptionValidationRule.
        /// </summary>
        public bool ValidatesOnExceptions
        {
            get
            {
                return _multiBinding.ValidatesOnExceptions;
            }
            set
            {
                _multiBinding.ValidatesOnExceptions = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to include any error binding rule that
        /// implements the INotifyDataError interface.
        /// </summary>
        public bool ValidatesOnNotifyDataErrors
        {
            get
            {
                return _multiBinding.ValidatesOnNotifyDataErrors;
            }
            set
            {
                _multiBinding.ValidatesOnNotifyDataErrors = value;
            }
        }
        #endregion

        #endregion

        #region Public Methods
        /// <summary>
        /// When implemented in a derived class, returns an object that is provided as the value
        /// of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">A service provider helper that can provide services
        /// for the markup extension.</param>
        /// <returns>
        /// The object value to set on the property where the extension is applied.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns whatever the inner MultiBinding yields, so the target property receives a
            // binding expression exactly as if a plain MultiBinding had been used.
            return _multiBinding.ProvideValue(serviceProvider);
        }
        #endregion
    }
}
