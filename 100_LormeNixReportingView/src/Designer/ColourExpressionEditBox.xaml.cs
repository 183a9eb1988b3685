/*
 * Edits a colour value through a popup attached to a text box. The value comes either from a
 * property-grid model or from a design expression, and the model takes precedence when both are
 * set. The dependency-property callbacks move PropertyChanged subscriptions from the old object to
 * the new one. They then raise TextValue and CommandParameter changes so the XAML bindings
 * refresh. Opening the popup starts an undo record when both a model and an expression are
 * present, and closing the popup releases it. Expression validation puts its error on the
 * ColourExpression binding, both after loading and after each expression change.
 */
namespace LormeNix.Reporting.View.Designer
{
    using ActiproSoftware.Windows.Controls.Grids.PropertyData;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.DesignerModel.Facade;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.View.Properties;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    public partial class ColourExpressionEditBox : PopupEditBox, INotifyPropertyChanged
    {
        /// <summary>
        /// Changing this property runs OnExpressionChanged, which moves the change subscription to
        /// the new expression.
        /// </summary>
        public static readonly DependencyProperty ColourExpressionProperty =
            DependencyProperty.Register("ColourExpression", typeof(DesignExpression), typeof(ColourExpressionEditBox),
            new PropertyMetadata(null, OnExpressionChanged));

        /// <summary>
        /// Any IPropertyModel can be stored here, but OnDataModelChanged subscribes to its changes
        /// only when it is a CachedPropertyModelBase.
        /// </summary>
        public static readonly DependencyProperty PropertyDataModelProperty =
            DependencyProperty.Register("PropertyDataModel", typeof(IPropertyModel), typeof(ColourExpressionEditBox),
            new PropertyMetadata(null, OnDataModelChanged));

        /// <summary>
        /// The callback shows the box's button only while a command is assigned.
        /// </summary>
        public static readonly DependencyProperty EditExpressionCommandProperty =
            DependencyProperty.Register("EditExpressionCommand", typeof(ICommand), typeof(ColourExpressionEditBox),
            new PropertyMetadata(null, EditExpressionCommandChanged));

        /// <summary>
        /// Registered without metadata, so the value defaults to null and no change callback runs.
        /// </summary>
        private static readonly DependencyProperty HintTextProperty = DependencyProperty.Register("HintText", typeof(string), typeof(ColourExpressionEditBox));

        private TextBox _textBox;
        /// <summary>
        /// Set on the first popup opening and not cleared anywhere here. After that, popup property
        /// changes are pushed into the model even while the popup is closed.
        /// </summary>
        private bool _popupHasBeenOpened;
        /// <summary>
        /// Holds the undo record opened in OnPopupOpened and is released in OnPopupClosed. It stays
        /// null when no model or expression was present at opening.
        /// </summary>
        private IDocumentChangeContext _changeContext;

        /// <summary>
        /// Lets Dispatcher.BeginInvoke pass the edit box to the static SetExpressionBindingState.
        /// </summary>
        private delegate void InitialCheckDelegate(ColourExpressionEditBox expressionEditBox);

        public DesignExpression ColourExpression
        {
            get { return (DesignExpression)GetValue(ColourExpressionProperty); }
            set { SetValue(ColourExpressionProperty, value); }
        }

        public ICommand EditExpressionCommand
        {
            get { return (ICommand)GetValue(EditExpressionCommandProperty); }
            set { SetValue(EditExpressionCommandProperty, value); }
        }

        public IPropertyModel PropertyDataModel
        {
            get { return (IPropertyModel)GetValue(PropertyDataModelProperty); }
            set { SetValue(PropertyDataModelProperty, value); }
        }

        public string HintText
        {
            get { return GetValue(HintTextProperty) as string; }
            set { SetValue(HintTextProperty, value); }
        }

        /// <summary>
        /// Resolves text in priority order. For example, a model whose Value is null gives an empty
        /// string. No model but an expression gives Expression. Neither gives null.
        /// </summary>
        public string TextValue
        {
            get
            {
                if (PropertyDataModel != null)
                {
                    return PropertyDataModel.Value != null ? PropertyDataModel.Value.ToString() : string.Empty;
                }

                if (ColourExpression != null)
                {
                    return ColourExpression.Expression;
                }

                return null;
            }

            // Writes to the model when there is one, otherwise to the expression. With neither,
            // the assigned value is dropped.
            set
            {
                if (PropertyDataModel != null)
                {
                    PropertyDataModel.Value = value;
                }
                else if (ColourExpression != null)
                {
                    ColourExpression.Expression = value;
                }
            }
        }

        /// <summary>
        /// Bound as the parameter for the edit command. It is the model when present, otherwise the
        /// expression, which may be null.
        /// </summary>
        public object CommandParameter
        {
            get
            {
                if (PropertyDataModel != null)
                {
                    return PropertyDataModel;
                }

                return ColourExpression;
            }
        }

        /// <summary>
        /// Filled from the template part in OnApplyTemplate and used by OnPopupClosed to restore
        /// focus.
        /// </summary>
        private TextBox TextBox
        {
            get { return _textBox; }
            set { _textBox = value; }
        }

        // ------------------------------------------------------------------------------------------------------------
        public ColourExpressionEditBox()
        {
            this.InitializeComponent();

            Loaded += ColourExpressionEditBoxLoaded;

            // Popup property changes copy the expression text into the model; see
            // ColourPopupPropertyChanged.
            _colourPopup.PropertyChanged += ColourPopupPropertyChanged;
        }

        // ------------------------------------------------------------------------------------------------------------
        public override void OnApplyTemplate()
        {
            // Looks up the template part before the base call, so it is available once templating
            // completes.
            this.TextBox = this.GetTemplateChild("PART_TextBox") as TextBox;
            base.OnApplyTemplate();
        }

        // ------------------------------------------------------------------------------------------------------------
        private void ColourExpressionEditBoxLoaded(object sender, RoutedEventArgs e)
        {
            // Lets the popup's bindings resolve against this control's properties, such as
            // TextValue and CommandParameter.
            _colourPopup.DataContext = this;

            ColourExpressionEditBox editBox = sender as ColourExpressionEditBox;
            // Validation is queued on the dispatcher at DataBind priority rather than run inside
            // the Loaded handler.
            Dispatcher.BeginInvoke(new InitialCheckDelegate(SetExpressionBindingState), System.Windows.Threading.DispatcherPriority.DataBind, editBox);
        }

        void ColourPopupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Ignored until the popup has been opened at least once.
            if (IsPopupOpen || _popupHasBeenOpened)
            {
                IPropertyModel model = PropertyDataModel;

                // Copies the text only when the model offers a non-empty Values list and an
                // expression exists to copy from.
                if (model != null && model.Values != null && model.Values.Count > 0 && ColourExpression != null)
                {
                    model.Value = ColourExpression.Expression;
                }
            }
        }
        // ------------------------------------------------------------------------------------------------------------
        private void OnPopupOpened(object sender, EventArgs e)
        {
            _popupHasBeenOpened = true;

            DesignExpression expression = ColourExpression;
            IPropertyModel dataModel = PropertyDataModel;

            // An undo record is started only when both objects exist, because the description
            // needs the model's display name and the record is attached to the expression's
            // report.
            if ((expression != null) && (dataModel != null))
            {
                // Wrap this in an undo state to be able to undo the text value update operation.
                var designReport = expression.GetDesignReport();
                string undoRedoDescription = string.Format(ReportingResourceHelper.GetResourceString("UndoRedo_EditPropertyFormat"), dataModel.DisplayName);
                // Registers the expression as a change source, so edits made while the popup is
                // open fall into this one undo record.
                _changeContext = designReport.UndoRedo.RecordChange(undoRedoDescription, null, false);
                _changeContext.AddChangeSource(expression);
            }

            // Put focus on editor when it finally appears, using a delayed dispatcher call
            this.Dispatcher.BeginInvoke((System.Action)(() => { _colourPopup.Focus(); }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        // ------------------------------------------------------------------------------------------------------------
        private void OnPopupClosed(object sender, EventArgs e)
        {
            // Complete the undo state if we have opened it when the popup was opened.
            BaseDisposable.Release(ref _changeContext);
            // Selecting all text before focusing means the next keystroke replaces the whole
            // value.
            TextBox.SelectAll();
            TextBox.Focus();
        }

        // ------------------------------------------------------------------------------------------------------------
        private static void EditExpressionCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ColourExpressionEditBox editBox = sender as ColourExpressionEditBox;
            if (editBox != null)
            {
                // Keeps the button visibility in step with whether a command is assigned.
                editBox.HasButton = (e.NewValue != null);
            }
        }

        // ------------------------------------------------------------------------------------------------------------
        private static void OnExpressionChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ColourExpressionEditBox editBox = dependencyObject as ColourExpressionEditBox;

            if (editBox != null)
            {
                DesignExpression oldExpression = args.OldValue as DesignExpression;
                // Unsubscribes from the old expression so it no longer refreshes or revalidates
                // this box.
                if (oldExpression != null)
                {
                    oldExpression.PropertyChanged -= editBox.ExpressionPropertyChanged;
                }

                DesignExpression newExpression = args.NewValue as DesignExpression;
                if (newExpression != null)
                {
                    newExpression.PropertyChanged += editBox.ExpressionPropertyChanged;

                    // force the value of the expression to load
                    editBox.OnPropertyChanged("TextValue");
                }
                // Raised even when the new expression is null, because CommandParameter may now
                // fall back to the model or to null.
                editBox.OnPropertyChanged("CommandParameter");
            }
        }

        // ------------------------------------------------------------------------------------------------------------
        private static void OnDataModelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            ColourExpressionEditBox editBox = dependencyObject as ColourExpressionEditBox;

            if (editBox != null)
            {
                // Only CachedPropertyModelBase instances are watched. Other model types never push
                // Value changes into TextValue.
                CachedPropertyModelBase oldDataModel = args.OldValue as CachedPropertyModelBase;
                if (oldDataModel != null)
                {
                    oldDataModel.PropertyChanged -= editBox.DataModelPropertyChanged;
                }

                CachedPropertyModelBase newDataModel = args.NewValue as CachedPropertyModelBase;
                if (newDataModel != null)
                {
                    newDataModel.PropertyChanged += editBox.DataModelPropertyChanged;
                    // Refreshes the displayed text from the newly assigned model.
                    editBox.OnPropertyChanged("TextValue");
                }

                editBox.OnPropertyChanged("CommandParameter");
            }
        }

        // ------------------------------------------------------------------------------------------------------------
        private void ExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When a model is present, TextValue is read from the model, so expression changes
            // only trigger revalidation.
            if (PropertyDataModel == null)
            {
                OnPropertyChanged("TextValue");
            }

            SetExpressionBindingState(this);
        }

        // ------------------------------------------------------------------------------------------------------------
        private void DataModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the model's Value property affect the displayed text.
            if (e.PropertyName == "Value")
            {
                OnPropertyChanged("TextValue");
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event that is raised when a property on this object changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        // ------------------------------------------------------------------------------------------------------------
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion


        // ------------------------------------------------------------------------------------------------------------
        private static void SetExpressionBindingState(ColourExpressionEditBox expressionEditBox)
        {
            // Static so it matches InitialCheckDelegate for the deferred call made from the Loaded
            // handler.
            if (expressionEditBox != null)
            {
                DesignExpression colorExpression = expressionEditBox.ColourExpression;

                if (colorExpression != null)
                {
                    // Validation is shown only when ColourExpression is set through a binding. A
                    // directly assigned expression has no binding expression to mark.
                    BindingExpression bindingExpression = expressionEditBox.GetBindingExpression(ColourExpressionProperty);

                    if (bindingExpression != null)
                    {
                        string validationError = colorExpression.ValidateExpression();

                        // A null or empty validation result counts as valid and clears any earlier
                        // error.
                        if (string.IsNullOrEmpty(validationError))
                        {
                            Validation.ClearInvalid(bindingExpression);
                        }
                        else
                        {
                            // Mark this editor as invalid and display the error message in the
                            // tool tip for the invalid indicator.
                            Validation.MarkInvalid(bindingExpression, new ValidationError(new ExceptionValidationRule(), expressionEditBox, validationError, null));
                        }
                    }
                }
            }
        }
    }
}
