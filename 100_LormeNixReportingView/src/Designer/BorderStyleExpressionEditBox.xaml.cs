using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using Visibility = System.Windows.Visibility;
using Action = System.Action;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for BorderStyleExpressionEditBox.xaml
    /// </summary>
    public partial class BorderStyleExpressionEditBox : PopupEditBox, INotifyPropertyChanged
    {
        #region Public Properties

        /// <summary>
        /// Identifies the <see cref="BorderStyleExpression"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BorderStyleExpressionProperty =
            DependencyProperty.Register("BorderStyleExpression", typeof(DesignExpression), typeof(BorderStyleExpressionEditBox),
            new PropertyMetadata(null, OnExpressionChanged));

        /// <summary>
        /// Gets or sets the Expression Object.
        /// </summary>
        /// <value>The Expression to be associated with the item.</value>
        public DesignExpression BorderStyleExpression
        {
            get { return (DesignExpression)GetValue(BorderStyleExpressionProperty); }
            set { SetValue(BorderStyleExpressionProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="PropertyDataModelProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyDataModelProperty =
            DependencyProperty.Register("PropertyDataModel", typeof(IPropertyModel), typeof(BorderStyleExpressionEditBox),
            new PropertyMetadata(null, OnDataModelChanged));

        /// <summary>
        /// Gets or sets the <see cref="IPropertyModel"/> data model the <see cref="T:ActiproSoftware.Windows.Controls.Grids.PropertyData.PropertiesGrid"/> is based on.
        /// </summary>
        /// <value>The <see cref="IPropertyModel"/> the property grid is based on.</value>
        public IPropertyModel PropertyDataModel
        {
            get { return (IPropertyModel)GetValue(PropertyDataModelProperty); }
            set { SetValue(PropertyDataModelProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="EditExpressionCommand"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditExpressionCommandProperty =
            DependencyProperty.Register("EditExpressionCommand", typeof(ICommand), typeof(BorderStyleExpressionEditBox));

        /// <summary>
        /// The Command to be executed when the Edit Expression button is clicked.
        /// </summary>
        public ICommand EditExpressionCommand
        {
            get { return (ICommand)GetValue(EditExpressionCommandProperty); }
            set { SetValue(EditExpressionCommandProperty, value); }
        }

        /// <summary>
        /// Not registered with PropertyMetadata, so the hint text defaults to null.
        /// </summary>
        static readonly DependencyProperty HintTextProperty =
         DependencyProperty.Register("HintText", typeof(string), typeof(BorderStyleExpressionEditBox));
        /// <summary>
        /// String that provides a hint as to what entry is expected
        /// </summary>
        public string HintText
        {
            get { return GetValue(HintTextProperty) as string; }
            set { SetValue(HintTextProperty, value); }
        }

        /// <summary>
        /// All three option visibilities default to Visible, so every menu entry shows unless a
        /// host hides it.
        /// </summary>
        static readonly DependencyProperty NoneOptionVisibilityProperty =
          DependencyProperty.Register("NoneOptionVisibility", typeof(Visibility), typeof(BorderStyleExpressionEditBox),
          new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Gets or sets the visibility of the None option.
        /// </summary>
        public Visibility NoneOptionVisibility
        {
            get { return (Visibility)GetValue(NoneOptionVisibilityProperty); }
            set { SetValue(NoneOptionVisibilityProperty, value); }
        }

        static readonly DependencyProperty InheritOptionVisibilityProperty =
          DependencyProperty.Register("InheritOptionVisibility", typeof(Visibility), typeof(BorderStyleExpressionEditBox),
          new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets the visibility of the Inherit option.
        /// </summary>
        public Visibility InheritOptionVisibility
        {
            get { return (Visibility)GetValue(InheritOptionVisibilityProperty); }
            set { SetValue(InheritOptionVisibilityProperty, value); }
        }


        static readonly DependencyProperty DoubleOptionVisibilityProperty =
          DependencyProperty.Register("DoubleOptionVisibility", typeof(Visibility), typeof(BorderStyleExpressionEditBox),
          new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Gets or sets the visibility of the Double option.
        /// </summary>
        public Visibility DoubleOptionVisibility
        {
            get { return (Visibility)GetValue(DoubleOptionVisibilityProperty); }
            set { SetValue(DoubleOptionVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text that appears in the text box portion of the control.
        /// </summary>
        /// <value>The control text</value>
        public string TextValue
        {
            // When a property data model is set it takes precedence and the bound expression is
            // ignored, both for reading and writing the text.
            get
            {
                if (PropertyDataModel != null)
                {
                    DesignExpression dataContextExpression = PropertyDataModel.Value as DesignExpression;
                    return (dataContextExpression != null) ? dataContextExpression.Expression : null;
                }
                return (BorderStyleExpression != null) ? BorderStyleExpression.Expression : null;
            }
            set
            {
                // Writes go to the model's Value as a plain string; with neither a model nor an
                // expression the assignment is silently dropped.
                if (PropertyDataModel != null)
                    PropertyDataModel.Value = value;
                else if (BorderStyleExpression != null)
                    BorderStyleExpression.Expression = value;
            }
        }

        public object CommandParameter
        {
            // Commands receive the data model when one is set, otherwise the expression, which may
            // be null.
            get { return (PropertyDataModel != null) ? (object)PropertyDataModel : BorderStyleExpression; }
        }

        #endregion Public Properties
        #region TemplateParts

        // Gets or sets a reference to the Popup template part.
        private Popup Popup { get; set; }

        // Gets or sets a reference to the TextBox template part.
        private System.Windows.Controls.TextBox TextBox { get; set; }

        #endregion TemplateParts

        #region Construction

        public BorderStyleExpressionEditBox()
        {
            InitializeComponent();
            Loaded += BorderStyleExpressionEditBoxLoaded;
            PopupOpened += BorderStyleExpressionEditBoxDropDownOpened;
        }

        public override void OnApplyTemplate()
        {
            // Template parts may be absent; both references can stay null, and
            // StyleMenuButtonClick then throws when it closes the popup.
            Popup = GetTemplateChild("PART_Popup") as Popup;
            TextBox = GetTemplateChild("PART_TextBox") as System.Windows.Controls.TextBox;
            base.OnApplyTemplate();
        }

        void BorderStyleExpressionEditBoxLoaded(object sender, RoutedEventArgs e)
        {
            //This need not be a dataContext because, the binding our stuff here is more suitable for this control than the behind the scene binding of value item.
            //lets be explicit with some properties
            _styleMenu.DataContext = this;

            BorderStyleExpressionEditBox edit = sender as BorderStyleExpressionEditBox;
            // Validation is deferred to DataBind priority so the BorderStyleExpression binding
            // exists when GetBindingExpression is called; run now it could find no binding and
            // skip the check.
            Dispatcher.BeginInvoke(new InitialCheckDelegate(SetExpressionBindingState), DispatcherPriority.DataBind, new object[] { edit });
        }

        void BorderStyleExpressionEditBoxDropDownOpened(object sender, RoutedEventArgs e)
        {
            // Focus is posted at Input priority so it lands after the popup has finished opening
            // and taking focus itself.
            Dispatcher.BeginInvoke(new Action(() => _styleMenu.Focus()), DispatcherPriority.Input, null);

            BorderStyleEnum borderStyle;
            try
            {
                // An empty or blank text counts as Inherit, so Inherit is checked for a border
                // with no expression.
                if (String.IsNullOrWhiteSpace(TextValue))
                {
                    borderStyle = BorderStyleEnum.Inherited;
                }
                else
                {
                    string borderStyleString = TextValue.Trim();
                    // A leading '=' is stripped, so "=Solid" and "Solid" both check the Solid
                    // item; the parse ignores case.
                    if (borderStyleString[0] == '=')
                        borderStyleString = borderStyleString.Substring(1);
                    // Any text that is not an enum name, including a real expression, throws
                    // ArgumentException and falls to a value outside the enum, leaving every item
                    // unchecked.
                    borderStyle = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), borderStyleString, true);
                }
            }
            catch (ArgumentException)
            {
                borderStyle = (BorderStyleEnum)(-1);
            }
            noneStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.None);
            solidStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.Solid);
            doubleStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.Double);
            dottedStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.Dotted);
            dashedStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.Dashed);
            inheritStyleMenuItem.IsChecked = (borderStyle == BorderStyleEnum.Inherited);
        }

        /// <summary>
        /// Handles the Click event of the StyleMenuButton.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"><see cref="ExecuteRoutedEventArgs" /> instance containing the event data.</param>
        void StyleMenuButtonClick(object sender, ExecuteRoutedEventArgs e)
        {
            var styleButton = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            if (styleButton != null)
            {
                // The button Tag is written verbatim as the new text, such as "Dotted", with no
                // '=' prefix.
                TextValue = styleButton.Tag as string;
            }
            // Closes the popup and returns focus to the text box with everything selected so
            // typing replaces the chosen value.
            Popup.IsOpen = false;
            TextBox.SelectAll();
            TextBox.Focus();
        }
        #endregion Construction


        /// <summary>
        /// Handles the Expression Changed event of an instance of the <see cref="BorderStyleExpressionEditBox"/> class.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="args">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
        static void OnExpressionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            BorderStyleExpressionEditBox expEdit = dependencyObject as BorderStyleExpressionEditBox;
            if (expEdit != null)
            {
                DesignExpression oldExpression = args.OldValue as DesignExpression;
                if (oldExpression != null)
                {
                    // Unhooks the old expression so a replaced expression no longer raises updates
                    // or validation on this control.
                    oldExpression.PropertyChanged -= expEdit.ExpressionPropertyChanged;
                }
                DesignExpression newExpression = args.NewValue as DesignExpression;
                if (newExpression != null)
                {
                    newExpression.PropertyChanged += expEdit.ExpressionPropertyChanged;
                    // TextValue is raised only for a non-null new expression; CommandParameter is
                    // raised in every case because its source changes either way.
                    expEdit.OnPropertyChanged("TextValue");
                }
                expEdit.OnPropertyChanged("CommandParameter");
            }
        }

        /// <summary>
        /// Handles the Value Changed event of an instance of the <see cref="BorderStyleExpressionEditBox"/> class.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="args">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
        static void OnDataModelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            BorderStyleExpressionEditBox expEdit = dependencyObject as BorderStyleExpressionEditBox;
            if (expEdit != null)
            {
                // Only models deriving from CachedPropertyModelBase are listened to; other
                // IPropertyModel types still feed TextValue but raise no change notifications.
                CachedPropertyModelBase oldModel = args.OldValue as CachedPropertyModelBase;
                if (oldModel != null)
                {
                    oldModel.PropertyChanged -= expEdit.DataModelPropertyChanged;
                }
                CachedPropertyModelBase newModel = args.NewValue as CachedPropertyModelBase;
                if (newModel != null)
                {
                    newModel.PropertyChanged += expEdit.DataModelPropertyChanged;
                    expEdit.OnPropertyChanged("TextValue");
                }
                expEdit.OnPropertyChanged("CommandParameter");
            }
        }

        #region INotifyPropertyChanged members
        /// <summary>
        /// Occurs when one of the properties in a derived class are set.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged members

        /// <summary>
        /// Handles property changes of the bound expression and refreshes its validation state.
        /// </summary>
        private void ExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //when a data model is present it handles the raising of the property change
            if (PropertyDataModel == null)
            {
                OnPropertyChanged("TextValue");
            }
            // Revalidates on every expression property change, not only text changes, so the error
            // marker tracks the current state.
            SetExpressionBindingState(this);
        }

        private void DataModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the model's Value change affects the displayed text; other model properties are
            // ignored.
            if (e.PropertyName == "Value")
            {
                OnPropertyChanged("TextValue");
            }

        }

        /// <summary>
        /// Marks or clears a validation error on the BorderStyleExpression binding using the
        /// expression's own ValidateExpression result; does nothing without an expression or a
        /// binding.
        /// </summary>
        static void SetExpressionBindingState(BorderStyleExpressionEditBox expressionEditBox)
        {
            if (expressionEditBox != null)
            {
                DesignExpression BorderStyleExpression = expressionEditBox.BorderStyleExpression;
                if (BorderStyleExpression != null)
                {
                    BindingExpression be = expressionEditBox.GetBindingExpression(BorderStyleExpressionProperty);
                    if (be != null)
                    {
                        string errorMessage = BorderStyleExpression.ValidateExpression();
                        if (String.IsNullOrEmpty(errorMessage))
                        {
                            Validation.ClearInvalid(be);
                        }
                        else
                        {
                            // ExceptionValidationRule is only a placeholder rule; the message
                            // shown is the expression's error text.
                            Validation.MarkInvalid(be, new ValidationError(new ExceptionValidationRule(), expressionEditBox, errorMessage, null));
                        }
                    }
                }
            }
        }

        private delegate void InitialCheckDelegate(BorderStyleExpressionEditBox expressionEditBox);
    }
}
