using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Controls.Commands;
using LormeNix.Foundation.UI.Controls.RichText;
using LormeNix.Foundation.UI.Helpers;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace LormeNix.Reporting.View
{
    public class ViewValidator
    {
        private static Dictionary<TabItem, List<DependencyObject>> _tabItemToErrorControls = new Dictionary<TabItem, List<DependencyObject>>();

        private static Dictionary<GridViewColumn, List<DependencyObject>> _gridViewColToErrorControls = new Dictionary<GridViewColumn, List<DependencyObject>>();

        private static Dictionary<object, List<FrameworkElement>> _validationControls = new Dictionary<object, List<FrameworkElement>>();

        private static List<Type> _customizedValidationViewModels = new List<Type>();

        /// <summary>
        /// Identifies the ValidationHelper Attached Property View. This field is read-only.
        /// </summary>
        public static readonly DependencyProperty ViewProperty = DependencyProperty.RegisterAttached(
            "View", typeof(object),
            typeof(ViewValidator),
            new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Returns the value of the Attached Property ViewProperty.
        /// </summary>
        /// <param name="dependencyObject">The element from which the property value is read.</param>
        /// <returns>The value of <see cref="ViewProperty"/> .
        /// </returns>
        public static object GetView(DependencyObject dependencyObject)
        {
            // The view is resolved once and cached on the element through SetView. Later calls
            // then skip the tree walk. The walk stops at the first BaseView, BaseWindow or
            // BaseUserControl whose DataContext implements IValidate. If no such ancestor exists,
            // null is returned and nothing is cached.
            object view = dependencyObject.GetValue(ViewProperty);
            if (view == null)
            {
                DependencyObject node = null;
                DependencyObject nextNode = dependencyObject;
                while (nextNode != null)
                {
                    node = nextNode;

                    if (IsViewSupported(node) && ((FrameworkElement)node).DataContext is IValidate)
                    {
                        view = node;
                        SetView(dependencyObject, view);
                        break;
                    }

                    // The logical parent is preferred. The visual parent is used only when the
                    // logical parent is null, which happens for elements created from templates,
                    // such as grid cells.
                    nextNode = LogicalTreeHelper.GetParent(nextNode);
                    if (nextNode == null)
                    {
                        nextNode = VisualTreeHelper.GetParent(node);
                    }
                }
            }

            return view;
        }

        /// <summary>
        /// Sets the value of the Attached Property ViewProperty.
        /// </summary>
        /// <param name="obj">The element to which the property is written.</param>
        /// <param name="value">The value to write in the property.</param>
        public static void SetView(DependencyObject obj, object value)
        {
            obj.SetValue(ViewProperty, value);
        }

        /// <summary>
        /// Identifies the ValidationHelper Attached Property Entity.
        /// </summary>
        public static readonly DependencyProperty EntityProperty = DependencyProperty.RegisterAttached(
            "Entity", typeof(object), 
            typeof(ViewValidator),
            new PropertyMetadata(OnEntityPropertyChanged));

        /// <summary>
        /// Returns the value of the Attached Property EntityProperty.
        /// </summary>
        /// <param name="obj">The element from which the property value is read.</param>
        /// <returns>The value of <see cref="EntityProperty"/> .
        /// </returns>
        public static object GetEntity(DependencyObject obj)
        {
            return obj.GetValue(EntityProperty);
        }

        /// <summary>
        /// Sets the value of the Attached Property EntityProperty.
        /// </summary>
        /// <param name="obj">The element to which the property is written.</param>
        /// <param name="value">The value to write in the property.</param>
        public static void SetEntity(DependencyObject obj, object value)
        {
            obj.SetValue(EntityProperty, value);
        }

        /// <summary>
        /// If the Content/Text/SelectedValue/SelectedItem property of the dependencyObject,
        /// it will be validated according to
        /// a) the DataAnnotation attributes in the entity it is bound to,
        /// b) the registered validation rules via RuleManager.
        /// When validation fails,the corresponding ErrorProvider will display an icon to
        /// indicate that an error occurs, and a tooltip with the associated message.
        /// If the validation is successful, the ValidationHelper will remove the existing icon.
        /// 
        /// If dependencyObject is not a supported control, the content won't be validated.
        /// If the content is changed to a new entity, the dependencyObject will be revalidated
        /// according to the new entity's status.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param>
        private static void OnEntityPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (!IsControlSupported(dependencyObject))
            {
                return;
            }

            // Without a binding on the observed property there is nothing to validate yet. If the
            // control is not loaded, this is retried once on Loaded, when its DataContext and
            // bindings are in place.
            BindingExpression binding = GetBindingExpression(dependencyObject);
            if (binding == null)
            {
                FrameworkElement control = dependencyObject as FrameworkElement;
                if (!control.IsLoaded)
                {
                    //Handle the controls whose DataContext are not initialized when OnContentPropertyChanged fires for the first time.
                    control.Loaded += new RoutedEventHandler(NotYetInitializedControlLoaded);
                }
                return;
            }

            // The error template is only replaced while it still has its default value. A template
            // set explicitly on the control therefore takes precedence. The application-level
            // "validationTemplate" resource is tried first, and the theme resource keyed by this
            // class is used as a fallback.
            if (dependencyObject.GetValue(Validation.ErrorTemplateProperty) == Validation.ErrorTemplateProperty.DefaultMetadata.DefaultValue)
            {
                object validationTemplate = GlobalResources.GetApplicationResource("validationTemplate");
                if (validationTemplate == null)
                {
                    validationTemplate = Application.Current.FindResource(new ComponentResourceKey(typeof(ViewValidator), "validationTemplate"));
                }
                dependencyObject.SetValue(Validation.ErrorTemplateProperty, validationTemplate);
            }

            BaseEntity entity = e.NewValue as BaseEntity;
            if (entity == null)
            {
                return;
            }

            InitializeErrorAP(dependencyObject, entity);
        }

        /// <summary>
        /// Used to handle the loaded event of the control, which indicates
        /// if the control's DataContext is initialized.
        /// </summary>
        /// <param name="sender">the control</param>
        /// <param name="e"></param>
        private static void NotYetInitializedControlLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement control = sender as FrameworkElement;
            // The handler is detached before revalidating, so it runs only once per control. The
            // same entity is passed as both the old and the new value because only the re-run
            // matters, not the change itself.
            control.Loaded -= new RoutedEventHandler(NotYetInitializedControlLoaded);

            DependencyProperty dpo = GetDependencyProperty(control);
            if (dpo != null)
            {
                OnEntityPropertyChanged(control, new DependencyPropertyChangedEventArgs(dpo, GetEntity(control), GetEntity(control)));
            }
        }

        /// <summary>
        /// Identifies the ValidationHelper Attached Property Property.
        /// </summary>
        public static readonly DependencyProperty PropertyProperty = DependencyProperty.RegisterAttached(
            "Property", typeof(string),
            typeof(ViewValidator),
            new PropertyMetadata());

        /// <summary>
        /// Returns the value of the Attached Property PropertyProperty.
        /// </summary>
        /// <param name="obj">The element from which the property value is read.</param>
        /// <returns>The value of <see cref="PropertyProperty"/> .
        /// </returns>
        public static string GetProperty(DependencyObject obj)
        {
            return (string)obj.GetValue(PropertyProperty);
        }

        /// <summary>
        /// Sets the value of the Attached Property PropertyProperty.
        /// </summary>
        /// <param name="obj">The element to which the property is written.</param>
        /// <param name="value">The value to write in the property.</param>
        public static void SetProperty(DependencyObject obj, string value)
        {
            obj.SetValue(PropertyProperty, value);
        }

        /// <summary>
        /// Identifies the ValidationHelper Attached Property Error.
        /// </summary>
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.RegisterAttached(
            "Error", typeof(object),
            typeof(ViewValidator),
            new PropertyMetadata(OnErrorPropertyChanged));

        /// <summary>
        /// Returns the value of the Attached Property ErrorProperty.
        /// </summary>
        /// <param name="obj">The element from which the property value is read.</param>
        /// <returns>The value of <see cref="ErrorProperty"/> .
        /// </returns>
        public static object GetError(DependencyObject obj)
        {
            return obj.GetValue(ErrorProperty);
        }

        /// <summary>
        /// Sets the value of the Attached Property ErrorProperty.
        /// </summary>
        /// <param name="obj">The element to which the property is written.</param>
        /// <param name="value">The value to write in the property.</param>
        public static void SetError(DependencyObject obj, string value)
        {
            obj.SetValue(ErrorProperty, value);
        }

        /// <summary>
        /// The ErrorProvider will display an icon to indicate that an error occurs once an 
        /// error is added to IValidate.Errors colloection.
        /// It will clear the icon once the error is removed from the IValidate.Errors colloection.
        /// In this way, interfaces can also operate the BindingValidator to interact with it's users.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="e"></param>
        private static void OnErrorPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement control = dependencyObject as FrameworkElement;
            // Collapsed, invisible controls are skipped, so hidden fields never show an error
            // marker. Hidden controls still receive Error updates; the marker is drawn when
            // OnControlIsVisibleChanged reports them visible again.
            if (control != null && !control.IsVisible && control.Visibility == Visibility.Collapsed)
            {
                return;
            }
            // A null value means the keyed entry left the Errors collection, so the marker is
            // removed.
            BrokenRule brokenRule = (BrokenRule)e.NewValue;
            if (brokenRule == null)
            {
                //Clear the error icon
                ClearErrorIcon(dependencyObject);
                return;
            }
            // BindingErrorBrokenRule entries come from OnBindingError. In that case WPF has
            // already marked the binding through its ExceptionValidationRule, so no second marker
            // is drawn.
            if (!(brokenRule is BindingErrorBrokenRule))
            {
                ShowErrorIcon(dependencyObject, brokenRule);
            }
        }

        private static bool IsValidationCustomized(object viewModel)
        {
            return _customizedValidationViewModels.Contains(viewModel.GetType());
        }

        /// <summary>
        /// If the data can not be bound back to the source,validate it without data source binding if it contains validation rule(s)
        /// For example, for the textbox which is bound to age,when user type in "sadfs", the binding can not be success,
        /// the validation failure can not be got via OnErrorPropertyChanged,so we need to validate it without data source binding.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="errors"></param>
        /// <param name="isValidationCustomed">If the error is customized, don't use its own error text</param>
        private static BrokenRule ValidateIfDataSourceCanNotBeBound(DependencyObject dependencyObject,
            KeyedCollection<string, BrokenRule> errors, bool isValidationCustomed)
        {
            BrokenRule notBindingBrokenRule = null;
            BaseEntity entity = GetEntity(dependencyObject) as BaseEntity;
            if (entity == null)
            {
                return notBindingBrokenRule;
            }

            string propName = GetProperty(dependencyObject);
            object viewModelValue = dependencyObject.GetValue(GetDependencyProperty(dependencyObject));
            List<BaseRule> rules = RuleManager.Instance.GetRules(entity, propName);
            if (rules.Count > 0)
            {
                BindingExpression binding = GetBindingExpression(dependencyObject);
                //IExistsValueConverter check could not be added into this method, because after converting operation, the entity property value would be changed to others which don't
                //inherit from itself such as  Guid, ...
                if (binding != null && binding.ParentBinding.Converter != null)
                {
                    try
                    {
                        object entityValue = binding.ParentBinding.Converter.ConvertBack(viewModelValue,
                            null, binding.ParentBinding.ConverterParameter, System.Threading.Thread.CurrentThread.CurrentCulture);
                        // UnsetValue from ConvertBack means the text could not be converted. The
                        // raw view value is then validated instead, so the rules see the
                        // unconvertible input. For example, "abc" typed into a numeric field.
                        if (entityValue == DependencyProperty.UnsetValue)
                        {
                            //Set the string value to the entity to indicate there has been an convert error.
                            notBindingBrokenRule = RuleManager.Instance.Validate(entity, propName, viewModelValue, rules);
                        }
                        else
                        {
                            notBindingBrokenRule = RuleManager.Instance.Validate(entity, propName, entityValue, rules);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    notBindingBrokenRule = RuleManager.Instance.Validate(entity, propName, viewModelValue, rules);
                }
            }

            string errorKey = ValidationHelper.CreateErrorKey(entity.Id, propName);
            // Any stored entry for this field is removed and its marker cleared before the caller
            // adds the fresh result. This keeps at most one entry per key. For customized view
            // models, the stored rule is returned in place of the newly computed one, so its own
            // message survives the re-add.
            if (errors.Contains(errorKey))
            {
                if (isValidationCustomed)
                {
                    notBindingBrokenRule = errors[errorKey];
                }
                errors.Remove(errorKey);
                ClearErrorIcon(dependencyObject);
            }
            else if (ValidationHelper.IsNestedProperty(propName))
            {
                errorKey = ValidationHelper.CreateNestedErrorKey(entity, propName);
                if (errors.Contains(errorKey))
                {
                    if (isValidationCustomed)
                    {
                        notBindingBrokenRule = errors[errorKey];
                    }
                    errors.Remove(errorKey);
                    ClearErrorIcon(dependencyObject);
                }
            }
            return notBindingBrokenRule;
        }

        /// <summary>
        /// The database errors are added first, then the first control bound to one of them is
        /// focused. The view model must already be registered through RegisterEvents, or the
        /// dictionary lookup throws.
        /// </summary>
        public static void AddDatabaseValidationErrorsToErrorCollection(object viewModel, BrokenRule[] errors)
        {
            ((ErrorCollection)GetErrors(viewModel)).AddRange(errors);

            List<FrameworkElement> controls = _validationControls[viewModel];
            bool firstErrorControlFounded = false;
            for (int i = 0; i < controls.Count && !firstErrorControlFounded; i++)
            {
                FrameworkElement control = controls[i];
                if (!firstErrorControlFounded && errors != null && errors.Length > 0)
                {
                    firstErrorControlFounded = FindAndFocusFirstErrorControl(control, errors);
                }
            }
        }

        private static void Validate(object sender, RoutedEventArgs e)
        {
            DependencyObject dpo = sender as DependencyObject;

            object view = GetView(dpo);
            if (view == null)
            {
                return;
            }
            object viewModel = GetViewModel(view);
            if (viewModel == null)
            {
                return;
            }

            // This is the handler for LostFocus, and it is also called directly with a null
            // RoutedEventArgs. Only the sender is used.
            KeyedCollection<string, BrokenRule> errors = GetErrors(viewModel);
            BrokenRule error = ValidateIfDataSourceCanNotBeBound(dpo, errors, IsValidationCustomized(viewModel));
            if (error != null)
            {
                errors.Add(error);
                BindingExpression binding = GetBindingExpression(dpo);
                // If WPF already holds a conversion error on the binding, that marker stays.
                // Drawing this rule on top would replace the conversion message.
                if (binding != null && !binding.HasError)
                {
                    ShowErrorIcon(dpo, error);
                }
            }
            else if(errors.Count == 0)
            {
                ResetGridViewColumnHeader();
                ResetTabItemHeader();
            }
        }

        private static void ShowErrorIcon(DependencyObject dependencyObject, BrokenRule error)
        {
            BindingExpression binding = GetBindingExpression(dependencyObject);
            if (binding == null)
            {
                return;
            }
            if (dependencyObject is Label)
            {
                // A Label is marked invalid directly with Validation.MarkInvalid rather than
                // through an UpdateSource round trip. The ErrorValidationRule and the BrokenRule
                // are stored on the ValidationError so that ClearErrorIcon can later remove the
                // mark.
                ValidationError validationError = new ValidationError(new ErrorValidationRule(error), binding, error, null);
                validationError.ErrorContent = GetErrorContent(dependencyObject, error);
                Validation.MarkInvalid(binding, validationError);
            }
            else
            {
                // Pushing the value through an always-failing rule makes WPF's own validation mark
                // the binding invalid and show the error template with this message. Because the
                // rule fails, the value is not written to the source. The rules are cleared right
                // after, so later edits by the user are not rejected by this rule.
                binding.ParentBinding.ValidationRules.Add(new ErrorRule(GetErrorContent(dependencyObject, error)));
                binding.UpdateSource();
                // The rules must be cleared here. If they stayed, every later source update on
                // this binding would fail with the same message, even after the input is fixed.
                binding.ParentBinding.ValidationRules.Clear();
            }
            TriggerErrorIconOnGridViewAndTabContain(dependencyObject, true);
        }

        private static void ClearErrorIcon(DependencyObject dependencyObject)
        {
            BindingExpression binding = GetBindingExpression(dependencyObject);
            if (binding != null)
            {
                binding.ParentBinding.ValidationRules.Clear();
                Validation.ClearInvalid(binding);
            }
            TriggerErrorIconOnGridViewAndTabContain(dependencyObject, false);
        }

        private static void TriggerErrorIconOnGridViewAndTabContain(DependencyObject dependencyObject, bool hasError)
        {
            // A column is flagged only when the control implements IColumnHeader and reports a
            // column.
            GridViewColumn columnContained = GetColumnContain((object)dependencyObject as FrameworkElement, GetEntity(dependencyObject));
            if (columnContained != null)
            {
                ChangeGridViewColumnTemplateHeader(columnContained, dependencyObject, hasError);
            }
            TabItem tabItemContained = UIHelper.FindVisualParent(dependencyObject, typeof(TabItem)) as TabItem;
            if (tabItemContained != null)
            {
                // On unload the tab's entry is dropped from the header map, so an unloaded tab is
                // not kept as a key.
                tabItemContained.Unloaded -= new RoutedEventHandler(OnTabItemUnloaded);
                tabItemContained.Unloaded += new RoutedEventHandler(OnTabItemUnloaded);
                ChangeTabItemTemplateHeader(tabItemContained, dependencyObject, hasError);
            }
        }

        /// <summary>
        /// Cells built from templates have no readable DataContext at creation. The entity is
        /// resolved from the binding path and validation is started by hand.
        /// </summary>
        private static void OnGeneratingGridViewCell(FrameworkElement cell)
        {
            //data source may be a member of ItemSource
            object dataSource = GetDataSource(cell);
            if (dataSource == null)
            {
                dataSource = cell.DataContext;
            }
            SetEntity(cell, dataSource);
            OnEntityPropertyChanged(cell,
                new DependencyPropertyChangedEventArgs(GetDependencyProperty(cell), dataSource, dataSource));
        }

        /// <summary>
        /// This function is very important for gridview or tree to calculate the indirect data source,
        /// If the control's datacontext is the direct data source, nothing need to be done on it,
        /// but if the control is used for displaying a member of its data source which is a bound value, or"sample binding",
        /// the binding will be generated without DataContext property, then this bound value of the data source needs to be
        /// gotten and push it to the control's entity property.
        /// FrameworkElementFactory: property data context can not be read.
        /// http://msdn.microsoft.com/en-us/library/ms745727.aspx
        /// If it is in a cell, Binding.RelativeSource={RelativeSource FindAncestor, AncestorType= {x:Type GridViewCell}}
        /// http://msdn.microsoft.com/en-us/library/ms745727.aspx
        /// 
        /// for:	<TextBlock Text="{Binding Access}" />
        /// control.DataContext is the direct data source
        /// 
        /// for:	<TextBlock Text="{Binding ContentData.Name}" />
        /// In this case, control.DataContext is ContentData,
        /// The path is splitted into several tokens, if the token token[0] like "SelectedContent" is
        /// calculated out according to token[0] as property name, if it is null, the binding's DataContext
        /// is the direct data source and needs no handling again.
        /// 
        /// for: collectionsource = <temp:Person collection="{Binding [0]}">
        /// The binding path is an index, it could be handled by collectionsource collection[0].
        /// also get me a single String value out of the array i am binding too 
        /// https://social.msdn.microsoft.com/Forums/vstudio/en-US/96b2cd37-2f17-4f74-9a8e-236a0c99f0e4/get-me-a-single-string-value-out-of-the-array-i-am-binding-too?forum=wpf
        /// 
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private static object GetDataSource(FrameworkElement control)
        {
            object dataSource = control.DataContext;
            BindingExpression observedBinding = GetBindingExpression(control);
            if (observedBinding != null && !string.IsNullOrEmpty(observedBinding.ParentBinding.Path.Path))
            {
                // Every token but the last is walked to reach the object that owns the bound
                // property. For "Customer.Orders[2].Name" the walk goes Customer, then Orders item
                // 2, and Name is left as the validated property. A path with a single token leaves
                // the DataContext as the data source.
                string[] tokens = observedBinding.ParentBinding.Path.Path.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length > 1)
                {
                    for (int i = 0; i < tokens.Length - 1 && dataSource != null; i++)
                    {
                        int leftBracketIndex = tokens[i].IndexOf('[');
                        // A token with brackets is an index. "Orders[2]" reads the Orders list and
                        // takes item 2. "[0]" with no name indexes the current data source itself
                        // when that source is an IList.
                        if (leftBracketIndex > -1)
                        {
                            try
                            {
                                string propName = tokens[i].Substring(0, leftBracketIndex);
                                int rightBracketIndex = tokens[i].IndexOf(']', leftBracketIndex);
                                string indexer = tokens[i].Substring(leftBracketIndex + 1, rightBracketIndex - leftBracketIndex - 1);
                                IList collectionProp = null;
                                IList list = dataSource as IList;
                                if (string.IsNullOrEmpty(propName) && list != null)
                                {
                                    collectionProp = list;
                                }
                                else
                                {
                                    collectionProp = ReflectionHelper.GetPropertyValue(dataSource, propName) as IList;
                                }
                                if (collectionProp != null)
                                {
                                    // A non-numeric indexer or an index out of range throws. That
                                    // ends the walk with a null data source, so the caller falls
                                    // back to the cell's DataContext.
                                    dataSource = collectionProp[Convert.ToInt32(indexer)];
                                }
                            }
                            catch
                            {
                                return null;
                            }
                        }
                        else
                        {
                            // A null property value stops the loop. A null data source is then
                            // returned.
                            dataSource = ReflectionHelper.GetPropertyValue(dataSource, tokens[i]);
                        }
                    }
                }
            }
            return dataSource;
        }

        /// <summary>
        /// Retriggered validation error, once the control's visible property is set to true.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnControlIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This handler is attached to both IsVisibleChanged and IsEnabledChanged, so NewValue
            // can mean either visible or enabled.
            if (!(e.NewValue is bool))
            {
                return;
            }
            FrameworkElement control = sender as FrameworkElement;
            BaseEntity entity = GetEntity(control) as BaseEntity;
            if (entity == null)
            {
                return;
            }

            object view = GetView(control);
            if (view == null)
            {
                return;
            }
            // Errors are always read from the topmost view model, because child view models share
            // the main one's collection.
            object viewModel = GetMainViewModel(GetViewModel(view));
            if (viewModel == null)
            {
                return;
            }
            KeyedCollection<string, BrokenRule> errors = GetErrors(viewModel);
            string key = ValidationHelper.CreateErrorKey(entity.Id, GetProperty(control));

             //The control is not loaded till it is set to visible, so List<BrokenRule> errors hasn't been updated
            if ((bool)e.NewValue)
            {
                // A control that becomes visible before it is loaded is handled again on Loaded.
                // Its bindings and the Errors entry may not be current until then.
                if (!control.IsLoaded)
                {
                    control.Loaded += new RoutedEventHandler(OnInvisibleControlLoaded);
                }
                if (errors.Contains(key))
                {
                    ShowErrorIcon(control, errors[key]);
                }
            }
            else if (control.Visibility != Visibility.Visible)
            {
                if (errors.Contains(key))
                {
                    errors.Remove(key);
                    ClearErrorIcon(control);
                }
            }
        }

        private static void OnInvisibleControlLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement control = sender as FrameworkElement;
            control.Loaded -= new RoutedEventHandler(OnInvisibleControlLoaded);
            // Calling again with true re-runs the path for a visible control. By now the control
            // is loaded, so no further Loaded handler is added.
            OnControlIsVisibleChanged(sender, new DependencyPropertyChangedEventArgs(GetDependencyProperty(control), true, true));
        }

        /// <summary>
        /// Initializes the BindingErrorValidation according to the binding source and the control type.
        /// </summary>
        /// <param name="obj"></param>
        private static void InitializeBindingValidation(DependencyObject obj)
        {
            BindingExpression binding = GetBindingExpression(obj);
            if (binding == null)
            {
                return;
            }
        }

        /// <summary>
        /// It will be triggered when TextBox.Text/SelectedItem/SelectedValue has changed.
        /// 
        /// Here the type of BrokenRule is compared.
        /// when the singleton type BindingErrorBrokenRule matches, the object isn't added or removed from errors collection,
        /// it will not trigger UpdateSource in ValidationHelper.
        /// 
        /// Binding is just for generic validation mechamism, such as format validation for Long/Decimal/Date, so Binding's
        /// not suitable to deal with entity's status management. Therefore, this method only works on resetting/clearing the 
        /// error icon, other business will be done by ValidationHelper.
        /// </summary>
        /// <param name="sender">Text Box and so on</param>
        /// <param name="e"></param>
        private static void OnBindingError(object sender, ValidationErrorEventArgs e)
        {
            // Only conversion exceptions raised by WPF are tracked here. Errors from other rules,
            // including the temporary ErrorRule, are ignored.
            if (e.Error.RuleInError is ExceptionValidationRule)
            {
                DependencyObject dependencyObject = sender as DependencyObject;
                if (dependencyObject == null)
                {
                    return;
                }

                object view = GetView(dependencyObject);
                if (view == null)
                {
                    return;
                }
                object viewModel = GetViewModel(view);
                if (viewModel == null)
                {
                    return;
                }

                KeyedCollection<string, BrokenRule> errors = GetErrors(viewModel);
                if (errors == null)
                {
                    return;
                }

                BaseEntity entity = GetEntity(dependencyObject) as BaseEntity;
                if (entity == null)
                {
                    return;
                }
                string key = GetProperty(dependencyObject);
                if (key == null || key.Length == 0)
                {
                    return;
                }
                BrokenRule error = new BindingErrorBrokenRule(entity, key, "bindingErrorDescriptionId");
                string errorKey = ValidationHelper.CreateErrorKey(entity.Id, key);
                // An existing entry under this key is never doubled. A business rule entry is
                // removed so the binding error can take over on the next event. An existing
                // binding error entry is kept as it is.
                if (errors.Contains(errorKey))
                {
                    //Binding error happened on two steps 
                    //Step 1: User edit a value
                    //Step 2: User change control focus while error occurs
                    //OnBindingError is fired both on step 1 and step 2
                    //Unless the error is BindingError, don't remove or add it again
                    if (!(errors[errorKey] is BindingErrorBrokenRule))
                    {
                        errors.Remove(errorKey);
                    }
                    return;
                }
                errors.Add(error);
            }
        }

        private static string InitializePropertyAP(DependencyObject obj)
        {
            BindingExpression binding = GetBindingExpression(obj);
            if (binding == null)
            {
                return null;
            }

            Binding observedBinding = binding.ParentBinding;
            if (observedBinding == null)
            {
                return null;
            }

            // An explicitly set Property wins. Otherwise it is derived from the binding path by
            // dropping the part before the first '.' or '/'. For example, "Customer.Name" gives
            // "Name", "Items/Name" gives "Name", "A.B.C" gives "B.C", and "Name" stays "Name".
            string propPath = GetProperty(obj);
            if (propPath == null)
            {
                string property = observedBinding.Path.Path;
                if (property != null && property.Length > 0)
                {
                    char[] c = { '.', '/' };
                    int delimiterIndex = property.IndexOfAny(c);
                    propPath = property.Substring(delimiterIndex + 1);
                    SetProperty(obj, propPath);
                }
                else
                {
                    return null;
                }
            }
            return propPath;
        }

        private static object GetMainViewModel(object viewModel)
        {
            IChildren children = viewModel as IChildren;
            if (children == null)
            {
                return viewModel;
            }

            object mainViewModel = viewModel;
            // Parent links are followed up to the root. A parent that does not implement IChildren
            // ends the loop on the next check.
            while (children.Parent != null)
            {
                mainViewModel = children.Parent;
                children = mainViewModel as IChildren;
            }
            return mainViewModel;
        }

        private static void InitializeErrorAP(DependencyObject obj, BaseEntity entity)
        {
            FrameworkElement control = (FrameworkElement)obj;
            string propPath = InitializePropertyAP(obj);
            if (propPath == null)
            {
                return;
            }

            object view = GetView(obj);
            if (view == null)
            {
                return;
            }
            object viewModel = GetMainViewModel(GetViewModel(view));
            if (viewModel == null)
            {
                return;
            }
            BindingExpression binding = GetBindingExpression(obj);
            if(binding == null)
            {
                return;
            }

            // Events are registered on every entity change of the control. The view model's list
            // holds each control only once.
            RegisterEvents(view, control);

            if (binding.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.LostFocus)
            {
                // Removing the handler before adding it keeps one Validate handler per control,
                // even though this method runs on every entity change.
                control.LostFocus -= new RoutedEventHandler(Validate);
                control.LostFocus += new RoutedEventHandler(Validate);
            }

            if (ExposesErrorsProperty(viewModel))
            {
                // The indexer path "Errors[key]" binds Error to one entry. OnErrorPropertyChanged
                // then fires whenever a rule for this entity and property is added or removed.
                string errorKey = ValidationHelper.CreateErrorKey(entity.Id, propPath);
                string path = string.Format("Errors[{0}]", errorKey);


                Binding errorBinding = new Binding();
                /* We only want to track when the reference to the error changes,
                 * we do not care if the individual error items update, as we are
                 * only showing an Icon on another control. */
                errorBinding.Mode = BindingMode.OneWay;
                errorBinding.Source = viewModel;
                errorBinding.Path = new PropertyPath(path);

                control.SetBinding(ErrorProperty, errorBinding);
            }

            KeyedCollection<string, BrokenRule> errors = GetErrors(viewModel);
            string key = ValidationHelper.CreateErrorKey(entity.Id, propPath);
            // A control that is rebuilt, for example when a tab is reloaded, gets its marker back
            // immediately from the stored entry.
            if (errors.Contains(key)) //Once the control is relaod,the old instance is replaced by a new one, Error changes its reference
            {
                ShowErrorIcon(obj, errors[key]);
            }
        }

        private static void RegisterEvents(object view, FrameworkElement control)
        {
            //Support the scenario that left panel(container is always loaded/unloaded) has-a right panel which is container, too.
            if (view is BaseView || view is BaseWindow || view is BaseUserControl)
            {
                (view as FrameworkElement).Unloaded -= new RoutedEventHandler(OnViewUnloaded);
                (view as FrameworkElement).Unloaded += new RoutedEventHandler(OnViewUnloaded);
            }
            control.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OnControlIsVisibleChanged);
            control.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnControlIsVisibleChanged);
            control.IsEnabledChanged -= new DependencyPropertyChangedEventHandler(OnControlIsVisibleChanged);
            control.IsEnabledChanged += new DependencyPropertyChangedEventHandler(OnControlIsVisibleChanged);

            BindingExpression binding = GetBindingExpression(control);
            if (binding != null && binding.ParentBinding != null)
            {
                if (binding.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.Explicit)
                {
                    // Controls using Explicit updates are never validated on LostFocus by the
                    // binding. This handler only clears a stale mark there.
                    control.LostFocus -= new RoutedEventHandler(OnExplicitValidationControlLostFocus);
                    control.LostFocus += new RoutedEventHandler(OnExplicitValidationControlLostFocus);
                }
            }

            object viewModel = GetViewModel(view);
            if (viewModel == null)
            {
                return;
            }
            if (!_validationControls.ContainsKey(viewModel))
            {
                _validationControls.Add(viewModel, new List<FrameworkElement>());
            }
            if (!_validationControls[viewModel].Contains(control))
            {
                _validationControls[viewModel].Add(control);
            }

            IValidate validableViewModel = viewModel as LormeNix.Foundation.Validation.IValidate;
            // The check keeps one Validated subscription per view model, because this method runs
            // once for each control.
            if (validableViewModel != null && !validableViewModel.IsValidatedEventRegistered())
            {
                validableViewModel.Validated += new ValidatedEventHandler(OnValidated);
            }
        }

        private static void OnExplicitValidationControlLostFocus(object sender, RoutedEventArgs e)
        {
            #region PreProcess Validation Condition

            FrameworkElement control = sender as FrameworkElement;
            TextBox txtbox = control as TextBox;
            // Disabled, hidden and read-only text boxes are ignored, because the user cannot have
            // edited them.
            if (control == null || !control.IsEnabled || !control.IsVisible || (txtbox != null && txtbox.IsReadOnly))
            {
                return;
            }

            BindingExpression binding = GetBindingExpression(control);
            if (binding == null)
            {
                return;
            }

            DependencyProperty observedProperty = GetDependencyProperty(control);
            if (observedProperty == null)
            {
                return;
            }

            object newValue = control.GetValue(observedProperty);
            if (newValue == null)
            {
                return;
            }

            DependencyObject dpo = sender as DependencyObject; 
            BaseEntity entity = GetEntity(dpo) as BaseEntity;
            if (entity == null)
            {
                return;
            }
            string property = GetProperty(dpo);
            if (property == null)
            {
                return;
            }
            object originalValue = ReflectionHelper.GetPropertyValue(entity, property);

            // A null property and an empty string count as the same value, so tabbing out of an
            // empty field does not register as a change.
            string newStringValue = newValue as string;
            if (originalValue == null && newStringValue != null && string.IsNullOrEmpty(newStringValue))
            {
                originalValue = newValue;
            }

            #endregion

            //Not changed, nothing needs to be done with the control
            if (!newValue.Equals(originalValue))
            {
                // A changed value with no binding error needs nothing here. With an error, the
                // mark and the keyed entry are removed, so the user is not left with a stale
                // message.
                if (!binding.HasError)
                {
                    return;
                }

                Validation.ClearInvalid(binding);
                object view = GetView(control);
                if (view == null)
                {
                    return;
                }
                object viewModel = GetViewModel(view);
                if (viewModel == null)
                {
                    return;
                }

                IValidate validate = viewModel as IValidate;
                if (validate != null)
                {
                    validate.Errors.Remove(ValidationHelper.CreateErrorKey(entity.Id, property));
                }                
            }
        }

        private static void OnViewUnloaded(object sender, RoutedEventArgs e)
        {
            object viewModel = GetViewModel(sender);
            if (viewModel != null && _validationControls.ContainsKey(viewModel))
            {
                _validationControls.Remove(viewModel);
            }
        }

        private static void OnValidated(object viewModel, IList<BrokenRule> errors)
        {
            // If the view model has no controls of its own, its main view model's list is used.
            // One of the two must be registered, or the dictionary lookup throws.
            object mainViewModel = _validationControls.ContainsKey(viewModel) ? viewModel : GetMainViewModel(viewModel);
            bool firstErrorControlFounded = false;
            List<FrameworkElement> controls = _validationControls[mainViewModel];
            for (int i = 0; i < controls.Count; i++)
            {
                FrameworkElement control = controls[i];
                if (control.Visibility == Visibility.Visible)
                {
                    //Update the source on LostFocus and explicitly
                    //So the user can't modify the content to make broken rule disappear
                    BindingExpression expression = GetBindingExpression(control);
                    if (expression != null)
                    {
                        // LostFocus bindings may hold input that has not been pushed, so each such
                        // control is validated again here.
                        if (expression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.LostFocus)
                        {
                            Validate(control, null);
                        }
                    }
                    if (!firstErrorControlFounded)
                    {
                        firstErrorControlFounded = FindAndFocusFirstErrorControl(control, errors);
                    }
                }
            }
            // Child view models are handled recursively with the same error list. Focus may move
            // again inside a child, because the flag is per call.
            IParent parent = viewModel as IParent;
            if (parent != null)
            {
                foreach (object child in parent.Children)
                {
                    OnValidated(child, errors);
                }
            }
        }

        private static bool FindAndFocusFirstErrorControl(FrameworkElement control, IList<BrokenRule> errors)
        {
            object entity = GetEntity(control);
            string property = GetProperty(control);
            if(entity == null || string.IsNullOrEmpty(property))
            {
                return false;
            }

            for (int j = 0; j < errors.Count; j++)
            {
                BrokenRule error = errors[j];
                if (entity.Equals(error.Entity) && property.Equals(error.PropertyName))
                {
                    // Focus only moves to a control already recorded under a tab item, meaning one
                    // that showed a marker inside a TabItem. Its tab is selected first, so the
                    // control can be loaded and focused.
                    foreach (TabItem item in _tabItemToErrorControls.Keys)
                    {
                        if (_tabItemToErrorControls[item].Contains(control))
                        {
                            if (!item.IsSelected)
                            {
                                item.IsSelected = true;
                            }
                            if (control.IsLoaded)
                            {
                                control.Focus();
                            }
                            else
                            {
                                // A control on a tab that has not been loaded yet is focused once
                                // it loads. The handler then detaches itself.
                                control.Loaded += new RoutedEventHandler(OnFirstErrorControlLoaded);
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static void OnFirstErrorControlLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement control = sender as FrameworkElement;
            if (control != null)
            {
                control.Focus();
                control.Loaded -= new RoutedEventHandler(OnFirstErrorControlLoaded);
            }
        }

        /// <summary>
        /// The view must be a DependencyObject, or the cast throws.
        /// </summary>
        private static object GetViewModel(object view)
        {
            return ((DependencyObject)view).GetValue(FrameworkElement.DataContextProperty);
        }

        private static bool IsViewSupported(object view)
        {
            return view is BaseView || view is BaseWindow || view is BaseUserControl;
        }

        private static bool ExposesErrorsProperty(object viewModel)
        {
            return GetErrors(viewModel) != null;
        }

        /// <summary>
        /// The view model must implement IValidate. Otherwise the Errors access throws rather than
        /// returning null.
        /// </summary>
        private static KeyedCollection<string, BrokenRule> GetErrors(object viewModel)
        {
            return (viewModel as IValidate).Errors;
        }

        private static string GetLabel(DependencyObject dpo)
        {
            FrameworkElement control = dpo as FrameworkElement;
            // The label is taken from the first source that gives text, in this order: the
            // preceding sibling, the element named in Tag, then the column header.
            string word = GetLabelByLayout(control);
            if (string.IsNullOrEmpty(word))
            {
                word = GetLabelByTagProperty(control);
            }
            if (string.IsNullOrEmpty(word))
            {
                word = GetColumnHeader(control);
            }
            return word;
        }

        private static string GetColumnHeader(FrameworkElement control)
        {
            GridViewColumn columnContainedControl = GetColumnContain(control, GetEntity(control));
            if (columnContainedControl != null && columnContainedControl.Header != null)
            {
                // A colon is appended to match layout labels. GetErrorContent strips colons from
                // every source.
                return columnContainedControl.Header.ToString() + ":";
            }
            return string.Empty;
        }

        /// <summary>
        /// Get the text value of the Label element just before the dependency object element.
        /// </summary>
        /// <param name="dpo"></param>
        /// <returns></returns>
        private static string GetLabelByLayout(DependencyObject dpo)
        {
            string word = string.Empty;
            if (dpo != null)
            {
                DependencyObject parent = LogicalTreeHelper.GetParent(dpo);
                if (parent != null)
                {
                    IEnumerator obj = LogicalTreeHelper.GetChildren(parent).GetEnumerator();

                    // Only siblings before the control are read, and the last Label or TextBlock
                    // seen wins. For example, [Label "Name:", TextBox] gives "Name:".
                    while (obj.MoveNext())
                    {
                        if (obj.Current.Equals(dpo))
                        {
                            break;
                        }
                        else
                        {
                            if (obj.Current is Label)
                            {
                                word = (obj.Current as Label).Content as string;
                            }
                            if (obj.Current is TextBlock)
                            {
                                word = (obj.Current as TextBlock).Text;
                            }
                        }
                    };
                }
            }
            return word;
        }

        private static string GetLabelByTagProperty(FrameworkElement control)
        {
            if (control.Tag is string)
            {
                FrameworkElement element = LogicalTreeHelper.FindLogicalNode(GetView(control) as DependencyObject, control.Tag as string) as FrameworkElement;
                Label label = element as Label;
                TextBlock textBlock = element as TextBlock;
                if (label != null) return label.Content as string;
                if (textBlock != null) return textBlock.Text;
            }
            return string.Empty;
        }

        private static void OnTabItemUnloaded(object sender, RoutedEventArgs e)
        {
            TabItem item = (TabItem)sender;
            if (_tabItemToErrorControls.ContainsKey(item))
            {
                _tabItemToErrorControls.Remove(item);
            }
        }

        private static void ResetGridViewColumnHeader()
        {
            foreach (GridViewColumn col in _gridViewColToErrorControls.Keys)
            {
                // The loop runs backwards because ChangeGridViewColumnTemplateHeader removes the
                // current control from this same list.
                for (int i = _gridViewColToErrorControls[col].Count - 1; i > -1; i--)
                {
                    ChangeGridViewColumnTemplateHeader(col, _gridViewColToErrorControls[col][i], false);
                }
            }
        }

        private static void ResetTabItemHeader()
        {
            foreach (TabItem item in _tabItemToErrorControls.Keys)
            {
                // The loop runs backwards for the same reason: each call removes the control from
                // the list being walked.
                for (int i = _tabItemToErrorControls[item].Count - 1; i > -1; i--)
                {
                    ChangeTabItemTemplateHeader(item, _tabItemToErrorControls[item][i], false);
                }
            }
        }

        private static void ChangeGridViewColumnTemplateHeader(GridViewColumn col, DependencyObject control, bool hasError)
        {
            if (hasError)
            {
                if (_gridViewColToErrorControls.ContainsKey(col))
                {
                    if (!_gridViewColToErrorControls[col].Contains(control))
                    {
                        _gridViewColToErrorControls[col].Add(control);
                    }
                }
                else
                {
                    _gridViewColToErrorControls.Add(col, new List<DependencyObject>());
                    _gridViewColToErrorControls[col].Add(control);
                }

                object headerTemplate = GlobalResources.GetApplicationResource("headerValidationTemplate");
                if (headerTemplate == null)
                {
                    headerTemplate = Application.Current.FindResource(new ComponentResourceKey(typeof(ViewValidator), "headerValidationTemplate"));
                }
                col.SetValue(GridViewColumn.HeaderTemplateProperty, headerTemplate);
            }
            else
            {
                // The default header is restored only when the last erroring control of the column
                // is cleared. For example, with two bad cells, fixing one keeps the flag.
                if (_gridViewColToErrorControls.ContainsKey(col) && _gridViewColToErrorControls[col].Contains(control))
                {
                    _gridViewColToErrorControls[col].Remove(control);
                    if (_gridViewColToErrorControls[col].Count == 0)
                    {
                        object gridViewHeader = GlobalResources.GetApplicationResource("DefaultGridViewHeader");
                        if (gridViewHeader == null)
                        {
                            gridViewHeader = Application.Current.FindResource(new ComponentResourceKey(typeof(ViewValidator), "DefaultGridViewHeader"));
                        }
                        col.SetValue(GridViewColumn.HeaderTemplateProperty, gridViewHeader);
                    }
                }
            }
        }

        private static void ChangeTabItemTemplateHeader(TabItem tabItem, DependencyObject control, bool hasError)
        {
            if (hasError)
            {
                if (_tabItemToErrorControls.ContainsKey(tabItem))
                {
                    if (!_tabItemToErrorControls[tabItem].Contains(control))
                    {
                        _tabItemToErrorControls[tabItem].Add(control);
                    }
                }
                else
                {
                    _tabItemToErrorControls.Add(tabItem, new List<DependencyObject>());
                    _tabItemToErrorControls[tabItem].Add(control);
                }
                // The header template is set only when the first error control is added. Later
                // additions leave it as it is.
                if (_tabItemToErrorControls[tabItem].Count == 1)
                {
                    object headerTemplate = GlobalResources.GetApplicationResource("headerValidationTemplate");
                    if (headerTemplate == null)
                    {
                        headerTemplate = Application.Current.FindResource(new ComponentResourceKey(typeof(ViewValidator), "headerValidationTemplate"));
                    }
                    tabItem.SetValue(HeaderedContentControl.HeaderTemplateProperty, headerTemplate);
                }
            }
            else
            {
                if (_tabItemToErrorControls.ContainsKey(tabItem) && _tabItemToErrorControls[tabItem].Contains(control))
                {
                    _tabItemToErrorControls[tabItem].Remove(control);
                    if (_tabItemToErrorControls[tabItem].Count == 0)
                    {
                        object gridViewHeader = GlobalResources.GetApplicationResource("DefaultGridViewHeader");
                        if (gridViewHeader == null)
                        {
                            gridViewHeader = Application.Current.FindResource(new ComponentResourceKey(typeof(ViewValidator), "DefaultGridViewHeader"));
                        }
                        tabItem.SetValue(HeaderedContentControl.HeaderTemplateProperty, gridViewHeader);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a Dependency Property for a well-known type of dependency object.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <returns>The target dependency property.</returns>
        public static DependencyProperty GetDependencyProperty(DependencyObject obj)
        {
            DependencyProperty observedProperty = null;
            if (obj is TextBox)
            {
                observedProperty = TextBox.TextProperty;
            }
            else if (obj is Selector)
            {
                FrameworkElement element = obj as FrameworkElement;
                // For selectors, the first property that has a binding is observed, in this order:
                // SelectedValue, then Text, then SelectedItem.
                observedProperty = element.GetBindingExpression(Selector.SelectedValueProperty) != null ? Selector.SelectedValueProperty : null;
                observedProperty = observedProperty == null ? element.GetBindingExpression(ComboBox.TextProperty) != null ? ComboBox.TextProperty : null : observedProperty;
                observedProperty = observedProperty == null ? element.GetBindingExpression(Selector.SelectedItemProperty) != null ? Selector.SelectedItemProperty : null : observedProperty;
            }
            else if (obj is Label)
            {
                // A Label is validated through a binding on its Tag, not its Content.
                observedProperty = FrameworkElement.TagProperty;
            }
            else if (obj is BindableRichTextBox)
            {
                observedProperty = BindableRichTextBox.ContentProperty;
            }
            else if (obj is LormeNix.Foundation.UI.Controls.RichText.RichTextEditor)
            {
                observedProperty = RichTextEditor.DataProperty;
            }
            else if (obj is TextBlock)
            {
                observedProperty = TextBlock.TextProperty;
            }

            return observedProperty;
        }

        /// <summary>
        /// Gets the binding expression of a well-known type of dependency object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>BindingExpression</returns>
        public static BindingExpression GetBindingExpression(DependencyObject obj)
        {
            DependencyProperty dp = GetDependencyProperty(obj);
            if (dp == null)
            {
                return null;
            }
            return (obj as FrameworkElement).GetBindingExpression(dp);
        }

        private static bool IsControlSupported(object control)
        {
            return control is RichTextEditor || control is TextBoxBase || control is Selector || 
                control is TextBlock || control is Label;
        }

        private static GridViewColumn GetColumnContain(FrameworkElement control)
        {
            foreach (GridViewColumn col in _gridViewColToErrorControls.Keys)
            {
                if (_gridViewColToErrorControls[col].Contains(control))
                {
                    return col;
                }
            }
            return null;
        }

        private static GridViewColumn GetColumnContain(FrameworkElement control, object dataSource)
        {
            IColumnHeader prop = control as IColumnHeader;
            if (prop != null && prop.ColumnHeader != null)
            {
                return prop.ColumnHeader;
            }
            return null;
        }

        public static void AddCustomizedValidationViewModel(Type viewModel)
        {
            if (!_customizedValidationViewModels.Contains(viewModel))
            {
                _customizedValidationViewModels.Add(viewModel);
            }
        }

        /// <summary>
        /// The label, with colons removed, fills {0} of the resource message. When exactly two
        /// details are given, they fill {1} and {2}. For example, "{0} must be between {1} and {2}"
        /// with "Age:", 1 and 99 gives "Age must be between 1 and 99".
        /// </summary>
        public static string GetErrorContent(DependencyObject control, BrokenRule error)
        {
            string word = GetLabel(control);
            if (!string.IsNullOrEmpty(word))
            {
                //Some labels end with :
                word = word.Replace(":", "");
            }

            //When the rule supplies two message details, both are passed to the message format.
            if (error.MessageDetails != null && error.MessageDetails.Count() == 2)
            {
                return string.Format(GlobalResources.GetString(error.MessageOrMessageID), word, error.MessageDetails.ElementAt(0), error.MessageDetails.ElementAt(1));
            }
            else
            {
                return string.Format(GlobalResources.GetString(error.MessageOrMessageID), word);
            }
        }

        /// <summary>
        /// The range bounds are converted for display with each matching control's converter. A
        /// converter must return a string, or the cast throws. The path match uses Contains, so
        /// "Age" also matches "MaxAge".
        /// </summary>
        public static void GetValueInExternalFormat(object viewModel, string propertyPath, ref string minRange, ref string maxRange)
        {
            if (_validationControls.ContainsKey(viewModel))
            {
                foreach (FrameworkElement control in _validationControls[viewModel])
                {
                    BindingExpression binding = GetBindingExpression(control);
                    if (binding.ParentBinding.Path.Path.ToString().Contains(propertyPath))
                    {
                        if (binding.ParentBinding.Converter != null)
                        {
                            minRange = (string)binding.ParentBinding.Converter.Convert(minRange, null, binding.ParentBinding.ConverterParameter, null);
                            maxRange = (string)binding.ParentBinding.Converter.Convert(maxRange, null, binding.ParentBinding.ConverterParameter, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers UI validate according to the new property/rule.
        /// </summary>
        /// <param name="viewModel"></param>
        public static void Validate(object viewModel)
        {
            // Sources are pushed for this view model and all its children first, so the rules see
            // the current input before each control is validated.
            IList<BrokenRule> errors = GetErrors(viewModel);
            List<FrameworkElement> updatedControls = UpdateAllSources(viewModel);
            bool firstErrorControlFounded = false;
            foreach (FrameworkElement control in updatedControls)
            {
                Validate(control, null);
                if (!firstErrorControlFounded && errors != null && errors.Count > 0)
                {
                    firstErrorControlFounded = FindAndFocusFirstErrorControl(control, errors);
                }
            }
        }

        /// <summary>
        /// The result covers this view model's controls followed by each child's, collected
        /// depth-first.
        /// </summary>
        public static List<FrameworkElement> UpdateAllSources(object viewModel)
        {
            List<FrameworkElement> visibleControls = new List<FrameworkElement>();
            if (_validationControls.ContainsKey(viewModel))
            {
                visibleControls.AddRange(UpdateSources(viewModel));
            }

            IParent parent = viewModel as IParent;
            if (parent == null)
            {
                return visibleControls;
            }
            foreach (object obj in parent.Children)
            {
                visibleControls.AddRange(UpdateAllSources(obj));
            }
            return visibleControls;
        }

        public static List<FrameworkElement> UpdateSources(object viewModel)
        {
            List<FrameworkElement> visibleControls = new List<FrameworkElement>();
            foreach (FrameworkElement control in _validationControls[viewModel])
            {
                TextBox txtbox = control as TextBox;
                // Only visible, enabled and editable controls are pushed and returned. Hidden or
                // read-only fields are neither updated nor validated.
                if (control.Visibility == Visibility.Visible && control.IsEnabled
                    && (txtbox == null || !txtbox.IsReadOnly))
                {
                    // Rich text controls are pushed through their own update helpers, because
                    // their content is not held in a plain binding value.
                    RichTextBox richtbox = control as RichTextBox;
                    if (richtbox != null)
                    {
                        RichTextBoxHelper.DoUpdateSource(richtbox);
                    }
                    else
                    {
                        LormeNix.Foundation.UI.Controls.RichText.RichTextEditor editor = control as LormeNix.Foundation.UI.Controls.RichText.RichTextEditor;
                        if(editor != null)
                        {
                            editor.UpdateContent2Source();
                        }
                        else
                        {
                            BindingExpression expression = GetBindingExpression(control);
                            if (expression != null)
                            {
                                expression.UpdateSource();
                            }
                        }
                    }
                    visibleControls.Add(control);
                }
            }
            return visibleControls;
        }

        public static void UpdateSource(object dataSource)
        {
            foreach (List<FrameworkElement> controls in _validationControls.Values)
            {
                foreach (FrameworkElement control in controls)
                {
                    // The entity is matched with Equals, across every registered view model.
                    if (dataSource.Equals(GetEntity(control)))
                    {
                        RichTextBox richtbox = control as RichTextBox;
                        if (richtbox != null)
                        {
                            RichTextBoxHelper.DoUpdateSource(richtbox);
                        }
                        else
                        {
                            BindingExpression expression = GetBindingExpression(control);
                            if (expression != null)
                            {
                                expression.UpdateSource();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A ValidationRule that always fails with the given message, so that an error
        /// is generated on the binding it is added to.
        /// </summary>
        private class ErrorRule : ValidationRule
        {
            private string _errorMessage = string.Empty;

            public ErrorRule(string errorMessage)
            {
                _errorMessage = errorMessage;
            }

            /// <summary>
            /// The rule always fails, so the value never reaches the source while it is attached.
            /// </summary>
            public override ValidationResult Validate(object value, CultureInfo cultureInfo)
            { 
                return new ValidationResult(false, _errorMessage);
            }
        }
    }
}
