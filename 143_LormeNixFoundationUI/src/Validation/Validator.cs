/*
 * Attaches WPF validation to controls inside one container and runs it on demand. Attached
 * properties mark a control's bound property, rules path, label and data item. Setting the target
 * property configures the control once it is loaded: rules are added to its binding expression,
 * the expression joins the container's binding group, and a dictionary maps it back to its
 * control. UpdateAllSources walks that group, skips obsolete, disabled or invisible targets,
 * pushes values to the source so the rules run, and then recurses into sub-validators. AddError,
 * RemoveError, UpdateErrors and the obsolete-data-item methods edit the shared Errors collection,
 * which UpdateAllSources clears at its start.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.UI;
using LormeNix.Foundation.Utilities.Extensions;
using LormeNix.Foundation.UI.Validation.Rules;
using DataGrid = System.Windows.Controls.DataGrid;

namespace LormeNix.Foundation.UI.Validation
{
    using Validation = System.Windows.Controls.Validation;

    /// <summary>
    /// Each instance belongs to one container, whose binding group holds every expression it
    /// validates, and it may own a tree of sub-validators that are validated and cleared after it.
    /// </summary>
    public sealed class Validator : IValidatorContext
    {
        #region Dependency property definition

        /// <summary>
        /// The stored value defaults to an empty string. GetRulesPath returns it as is when empty,
        /// and otherwise may append a property model name to it.
        /// </summary>
        public static readonly DependencyProperty RulesPathProperty = DependencyProperty.RegisterAttached(
            "RulesPath", typeof(String), typeof(Validator),
            new UIPropertyMetadata(String.Empty));

        /// <summary>
        /// Internal boolean flag with a default of false, read and written only through the two
        /// internal accessors below.
        /// </summary>
        internal static readonly DependencyProperty IsBasedOnSingleBindingProperty =
            DependencyProperty.RegisterAttached("IsBasedOnSingleBinding", typeof(Boolean), typeof(Validator), new UIPropertyMetadata(false));

        /// <summary>
        /// A change is not handled at once: OnDataItemForValidatorChanged queues it on the
        /// dispatcher, and the new item then reaches either UpdateDataItemAction or the RuleBase
        /// rules of the target's binding.
        /// </summary>
        public static readonly DependencyProperty DataItemForValidatorProperty =
            DependencyProperty.RegisterAttached("DataItemForValidator", typeof(Object), typeof(Validator),
                new FrameworkPropertyMetadata(null, OnDataItemForValidatorChanged));

        /// <summary>
        /// An optional callback that replaces the default DataItemChanged handling when a new data
        /// item arrives. Its signature matches UpdateDataItemInBindingWhenTemplateChanges.
        /// </summary>
        public static readonly DependencyProperty UpdateDataItemActionProperty =
            DependencyProperty.RegisterAttached("UpdateDataItemAction", typeof(Action<DependencyObject, Object>), typeof(Validator));

        /// <summary>
        /// Setting this on a loaded element, or on one that loads later, makes the element's
        /// validator configure the binding on the named property.
        /// </summary>
        public static readonly DependencyProperty TargetPropertyProperty =
            DependencyProperty.RegisterAttached("TargetProperty", typeof(DependencyProperty), typeof(Validator),
                new PropertyMetadata(OnTargetPropertyChanged));

        /// <summary>
        /// When set to true on a DataGrid, each cell selection copies the column's validation
        /// settings onto the cell's content.
        /// </summary>
        public static readonly DependencyProperty IsDataGridProperty =
            DependencyProperty.RegisterAttached("IsDataGrid", typeof(Boolean), typeof(Validator),
                new UIPropertyMetadata(OnIsDataGridChanged));

        /// <summary>
        /// Stored label text. GetLabelContent prefers a property model's DisplayName over this
        /// value.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.RegisterAttached("LabelContent", typeof(String), typeof(Validator));

        /// <summary>
        /// Name of a label control. AddError passes it to ValidationHelper.GetLabelContent when no
        /// label text is available.
        /// </summary>
        public static readonly DependencyProperty LabelControlNameProperty =
            DependencyProperty.RegisterAttached("LabelControlName", typeof(String), typeof(Validator));

        /// <summary>
        /// Marks content elements created for grid cells. Such elements get a new binding object
        /// during configuration, and stale expressions for the same row and path are removed.
        /// </summary>
        public static readonly DependencyProperty IsCellProperty =
            DependencyProperty.RegisterAttached("IsCell", typeof(Boolean), typeof(Validator), new UIPropertyMetadata(false));

        /// <summary>
        /// Marks list item elements, which also get a new binding object before their binding is
        /// configured.
        /// </summary>
        public static readonly DependencyProperty IsListItemProperty =
            DependencyProperty.RegisterAttached("IsListItem", typeof(Boolean), typeof(Validator), new UIPropertyMetadata(false));

        public static String GetRulesPath(DependencyObject obj)
        {
            // The null check on obj happens inside GetAttachedProperty, so a null obj throws
            // ArgumentNullException here.
            var val = (String) GetAttachedProperty(obj, RulesPathProperty);
            if (String.IsNullOrEmpty(val))
            {
                return val;
            }
            // For a property grid item the model's Name is appended, so a stored "Order" with Name
            // "Total" yields "Order.Total". For any other data item the stored path is returned
            // unchanged.
            var idm = GetDataItemForValidator(obj) as IPropertyModel;
            if (idm != null)
            {
                val = val + "." + idm.Name;
            }
            return val;
        }

        public static void SetRulesPath(DependencyObject obj, String value)
        {
            SetAttachedProperty(obj, RulesPathProperty, value);
        }

        internal static Boolean GetIsBasedOnSingleBinding(DependencyObject obj)
        {
            return (Boolean) GetAttachedProperty(obj, IsBasedOnSingleBindingProperty);
        }

        internal static void SetIsBasedOnSingleBinding(DependencyObject obj, Boolean value)
        {
            SetAttachedProperty(obj, IsBasedOnSingleBindingProperty, value);
        }

        public static Object GetDataItemForValidator(DependencyObject obj)
        {
            return GetAttachedProperty(obj, DataItemForValidatorProperty);
        }

        public static void SetDataItemForValidator(DependencyObject obj, Object value)
        {
            SetAttachedProperty(obj, DataItemForValidatorProperty, value);
        }

        public static Action<DependencyObject, Object> GetUpdateDataItemAction(DependencyObject target)
        {
            return GetAttachedProperty(target, UpdateDataItemActionProperty) as Action<DependencyObject, Object>;
        }

        public static void SetUpdateDataItemAction(DependencyObject target, Action<DependencyObject, Object> value)
        {
            SetAttachedProperty(target, UpdateDataItemActionProperty, value);
        }

        public static DependencyProperty GetTargetProperty(DependencyObject obj)
        {
            return GetAttachedProperty(obj, TargetPropertyProperty) as DependencyProperty;
        }

        public static void SetTargetProperty(DependencyObject obj, DependencyProperty value)
        {
            SetAttachedProperty(obj, TargetPropertyProperty, value);
        }

        private static void OnTargetPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Columns only carry the settings that InitializeDataGridCell copies to cell content,
            // so a column itself is never configured. In design mode nothing is wired up.
            if (dependencyObject is DataGridColumn || IsInDesignMode)
            {
                return;
            }

            if (dependencyObject is FrameworkElement elem)
            {
                // A validator can only be found and the binding inspected once the element is in
                // the tree. An unloaded element waits for its Loaded event instead, and a missing
                // validator means nothing is configured.
                if (elem.IsLoaded)
                {
                    var validator = ValidationBehavior.GetValidator(dependencyObject);
                    validator?.ConfigureObjectForValidation(elem);
                }
                else
                {
                    elem.Loaded += ConfigureForValidation;
                }
            }
        }

        private static void ConfigureForValidation(Object sender, RoutedEventArgs e)
        {
            if (sender is FrameworkElement frameworkElement)
            {
                // The handler detaches itself first, so each subscription configures the element
                // on one Loaded event only, not on every later reload.
                frameworkElement.Loaded -= ConfigureForValidation;
                var validator = ValidationBehavior.GetValidator(frameworkElement);
                validator?.ConfigureObjectForValidation(frameworkElement);
            }
        }

        private static void DataItemChanged(System.Windows.DependencyObject target, Object newDataItem)
        {
            // Finds the binding on the target property and hands the new data item to each rule in
            // it that is a RuleBase. Nothing happens when no target property or binding exists.
            var dependencyProperty = GetTargetProperty(target);
            if (dependencyProperty == null)
            {
                return;
            }

            var bindingExpressionBase = BindingOperations.GetBindingExpressionBase(target, dependencyProperty);
            if (bindingExpressionBase == null)
            {
                return;
            }

            // The rules come from the parent Binding or MultiBinding, so the change reaches every
            // element that shares that binding definition.
            IEnumerable<ValidationRule> validationRules = null;
            if (bindingExpressionBase is BindingExpression expression)
            {
                validationRules = expression.ParentBinding.ValidationRules;
            }
            else if (bindingExpressionBase is MultiBindingExpression multiBindingExpression)
            {
                if (multiBindingExpression.ParentBindingBase is MultiBinding multiBinding)
                {
                    validationRules = multiBinding.ValidationRules;
                }
            }
            if (validationRules != null)
            {
                foreach (ValidationRule rule in validationRules)
                {
                    switch (rule)
                    {
                        // Only RuleBase rules carry a DataItem; other ValidationRule types are
                        // passed over by the switch.
                        case RuleBase _:
                            var ruleBase = rule as RuleBase;
                            if (ruleBase != null) ruleBase.DataItem = newDataItem;
                            break;
                    }
                }
            }
        }

        public static Boolean GetIsDataGrid(DependencyObject obj)
        {
            return (Boolean) GetAttachedProperty(obj, IsDataGridProperty);
        }

        public static void SetIsDataGrid(DependencyObject obj, Boolean value)
        {
            SetAttachedProperty(obj, IsDataGridProperty, value);
        }

        private static void OnIsDataGridChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The handler is attached only when the new value reads true. The element is treated
            // as a DataGrid through an as-cast.
            if (GetIsDataGrid(dependencyObject))
            {
                (dependencyObject as DataGrid).SelectedCellsChanged += InitializeDataGridCell;
            }
        }

        private static void InitializeDataGridCell(Object sender, SelectedCellsChangedEventArgs e)
        {
            // Settings are copied to each newly selected cell whose column carries a
            // TargetProperty. Cells of columns without one are left alone.
            foreach (DataGridCellInfo cell in e.AddedCells)
            {
                if (GetTargetProperty(cell.Column) != null)
                {
                    var contentControl = (FrameworkElement) cell.Column.GetCellContent(cell.Item);
                    // Content that already has a TargetProperty was set up on an earlier selection
                    // and is skipped. TargetProperty is set last because setting it triggers
                    // configuration, which reads IsCell, the label and the rules path.
                    if (contentControl != null && GetTargetProperty(contentControl) == null)
                    {
                        SetIsCell(contentControl, true);
                        // A column without a header gives a null label.
                        SetLabelContent(contentControl, cell.Column.Header?.ToString());
                        // The column's path is read through GetRulesPath, so any property model
                        // name on the column is already appended before the cell stores it.
                        SetRulesPath(contentControl, GetRulesPath(cell.Column));
                        SetTargetProperty(contentControl, GetTargetProperty(cell.Column));
                    }
                }
            }
        }

        public static String GetLabelContent(DependencyObject obj)
        {
            // A property model's DisplayName wins. Otherwise the stored string is returned, which
            // may be null.
            if (GetDataItemForValidator(obj) is IPropertyModel idm)
            {
                return idm.DisplayName;
            }

            return GetAttachedProperty(obj, LabelContentProperty) as String;
        }

        public static void SetLabelContent(DependencyObject obj, String value)
        {
            SetAttachedProperty(obj, LabelContentProperty, value);
        }

        public static String GetLabelControlName(DependencyObject obj)
        {
            return GetAttachedProperty(obj, LabelControlNameProperty) as String;
        }

        public static void SetLabelControlName(DependencyObject obj, String value)
        {
            SetAttachedProperty(obj, LabelControlNameProperty, value);
        }

        public static Boolean GetIsCell(DependencyObject obj)
        {
            return (Boolean) GetAttachedProperty(obj, IsCellProperty);
        }

        public static void SetIsCell(DependencyObject obj, Boolean value)
        {
            SetAttachedProperty(obj, IsCellProperty, value);
        }

        public static Boolean GetIsListItem(DependencyObject obj)
        {
            return (Boolean) GetAttachedProperty(obj, IsListItemProperty);
        }

        public static void SetIsListItem(DependencyObject obj, Boolean value)
        {
            SetAttachedProperty(obj, IsListItemProperty, value);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Maps each configured binding expression to the element it targets. The exclusion check
        /// reads it for enabled and visible state, and the grid row removal uses it to reconfigure
        /// cells. Expressions absent from it are excluded from validation.
        /// </summary>
        private readonly Dictionary<BindingExpressionBase, DependencyObject> _dpoDic = new Dictionary<BindingExpressionBase, DependencyObject>();
        /// <summary>
        /// Data items whose bindings UpdateAllSources skips and whose errors are treated as stale.
        /// Entries are only added, never removed here.
        /// </summary>
        private readonly List<Object> _obsoleteDataItems = new List<Object>();
        /// <summary>
        /// Child validators, kept free of cycles and duplicates by AddSubValidator.
        /// </summary>
        private readonly List<Validator> _subValidators = new List<Validator>();
        /// <summary>
        /// Rules currently failing, as recorded through UpdateErrors; exposed as Errors.
        /// </summary>
        private readonly Collection<RuleBase> _errors = new Collection<RuleBase>();
        /// <summary>
        /// Elements whose binding mode is neither Default nor TwoWay. They cannot run rules through
        /// UpdateSource, so AddError and RemoveError drive them through their own BindingGroup.
        /// </summary>
        private readonly List<DependencyObject> _oneWayBindingObjects = new List<DependencyObject>();
        private readonly DependencyObject _container;
        /// <summary>
        /// Set to SavingTime while UpdateAllSources pushes values and back to Auto afterwards, so
        /// rules that read CurrentValidationType during that pass see SavingTime.
        /// </summary>
        private ValidationType _currentValidationType;

        #endregion

        #region Constructors

        /// <summary>
        /// Internal, so instances are created inside this assembly; the container must later have a
        /// binding group before any of the group-based methods run.
        /// </summary>
        internal Validator(DependencyObject container)
        {
            _container = container;
        }

        #endregion

        #region Properties

        public DependencyObject Container => _container;

        public IEnumerable<Validator> SubValidators => _subValidators;

        /// <summary>
        /// Reads the design-mode flag from a fresh DependencyObject, which gives the default value
        /// for the whole process rather than for a particular element.
        /// </summary>
        private static Boolean IsInDesignMode => DesignerProperties.GetIsInDesignMode(new DependencyObject());

        #endregion

        #region Private methods

        /// <summary>
        /// Wires one element into this validator: it finds the binding on the element's
        /// TargetProperty, attaches rules or marks the element as one-way, moves the expression
        /// into the container's binding group and records which element owns it.
        /// </summary>
        internal void ConfigureObjectForValidation(DependencyObject obj)
        {
            // For cells and list items ValidationHelper.CreateNewBindingObject runs before the
            // expression is read, so the lookup below sees whatever binding that call leaves on
            // the element.
            if (GetIsCell(obj) || GetIsListItem(obj))
            {
                ValidationHelper.CreateNewBindingObject(obj);
            }

            var bindingGroup = ValidationHelper.GetBindingGroup(Container);
            DependencyProperty dependencyProperty = GetTargetProperty(obj);
            BindingExpressionBase bindingExpressionBase = null;
            if (dependencyProperty != null)
            {
                bindingExpressionBase = BindingOperations.GetBindingExpressionBase(obj, dependencyProperty);
            }
            if (bindingExpressionBase == null)
            {
                // If the TargetProperty is not a property of DependencyObject.
                return;
            }
            // Only Default and TwoWay bindings get dynamic rules. Existing dynamic rules are
            // cleared first, so an element configured again, such as a grid cell reconfigured
            // after ContentChanged, starts from a fresh rule set.
            if (IsBindingModeSupported(bindingExpressionBase))
            {
                RuleManager.Instance.ClearDynamicallyAddedBindingRules(bindingExpressionBase);
                RuleManager.Instance.AddRulesDynamically(obj, bindingExpressionBase);
            }
            else
            {
                //A simple workaround to handle one way binding validation.
                CacheOneWayBindingObject(obj);
            }
            
            // The expression joins the container group in both branches, so one-way bindings are
            // also visited by the group-wide methods.
            AddBindingExpressionBase(obj, bindingExpressionBase, bindingGroup);

            // The first element registered for an expression stays its owner; later configuration
            // of the same expression does not replace it.
            if (!_dpoDic.ContainsKey(bindingExpressionBase))
            {
                _dpoDic.Add(bindingExpressionBase, obj);
            }
        }

        private static void OnDataItemForValidatorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // The work runs at Loaded priority instead of inside the property change, so it waits
            // until the dispatcher reaches that priority and its bindings are in place. The event
            // args travel along with the target.
            target.Dispatcher.BeginInvoke(new Action<DependencyObject, DependencyPropertyChangedEventArgs>(ProcessDataItemForValidatorChanged), DispatcherPriority.Loaded, new object[] { target, e });
        }

        private static void ProcessDataItemForValidatorChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // A cleared data item is ignored, so rules keep the last non-null item they were
            // given.
            if (e.NewValue == null)
            {
                return;
            }

            var action = GetUpdateDataItemAction(target);
            if (action != null)
            {
                action(target, e.NewValue);
            }
            else
            {
                DataItemChanged(target, e.NewValue);
            }
        }

        /// <summary>
        /// True when either argument is null, when the expression was never configured by this
        /// validator, or when its element is disabled or IsControlVisible reports it as not
        /// visible.
        /// </summary>
        private static Boolean IsBindingExpressionTargetExcludedFromValidation(BindingExpressionBase bindingExpBase, Validator validator)
        {
            if (bindingExpBase == null || validator == null)
                return true;
            
            DependencyObject dpo;
            return !validator._dpoDic.TryGetValue(bindingExpBase, out dpo) //remove expired/removed BindingExpressionBases
                   || !(Boolean)dpo.GetValue(UIElement.IsEnabledProperty) || !dpo.IsControlVisible();
        }
        
        /// <summary>
        /// True only when the parent Binding or MultiBinding holds at least one rule, so bindings
        /// without rules are never pushed by UpdateAllSources.
        /// </summary>
        private static Boolean IsValidationApplied(BindingExpressionBase bindingExpressionBase)
        {
            if (bindingExpressionBase == null)
            {
                return false;
            }

            ICollection<ValidationRule> validationRules = null;
            var parentBindingBase = bindingExpressionBase.ParentBindingBase;
            if (parentBindingBase is Binding)
            {
                validationRules = ((Binding) parentBindingBase).ValidationRules;
            }
            else if (parentBindingBase is MultiBinding)
            {
                validationRules = ((MultiBinding) parentBindingBase).ValidationRules;
            }
            return validationRules != null && validationRules.Count > 0;
        }

        /// <summary>
        /// Default is accepted alongside TwoWay, so a binding whose mode resolves from its
        /// property's metadata is treated as able to update its source.
        /// </summary>
        private static Boolean IsBindingModeSupported(BindingMode mode)
        {
            return (mode == BindingMode.Default || mode == BindingMode.TwoWay);
        }

        /// <summary>
        /// Only single and multi binding expressions are considered; any other expression kind
        /// counts as unsupported.
        /// </summary>
        private static Boolean IsBindingModeSupported(BindingExpressionBase bindExpBase)
        {
            if (bindExpBase is BindingExpression)
            {
                return IsBindingModeSupported(((BindingExpression) bindExpBase).ParentBinding.Mode);
            }
            return (bindExpBase is MultiBindingExpression && IsBindingModeSupported(((MultiBindingExpression)bindExpBase).ParentMultiBinding.Mode));
        }

        /// <summary>
        /// The element gets its own fresh BindingGroup, which AddError fills with an InvalidRule
        /// and validates without touching the source.
        /// </summary>
        private void CacheOneWayBindingObject(DependencyObject obj)
        {
            _oneWayBindingObjects.Add(obj);
            obj.SetValue(FrameworkElement.BindingGroupProperty, new BindingGroup());
        }

        /// <summary>
        /// Returns the first single-binding expression in the container group whose DataItem is the
        /// same reference as dataItem and whose path, or one of its RuleBase rules' RulesPath,
        /// equals path. Multi bindings are not searched. A container without a binding group
        /// throws.
        /// </summary>
        private BindingExpressionBase GetBindingExpressionBase(Object dataItem, String path)
        {
            BindingGroup containerBindingGroup = ValidationHelper.GetBindingGroup(_container);
            if (containerBindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            foreach (BindingExpressionBase bindingExpressionBase in containerBindingGroup.BindingExpressions)
            {
                if (bindingExpressionBase is BindingExpression)
                {
                    var bindingExpression = (BindingExpression) bindingExpressionBase;
                    Binding binding = bindingExpression.ParentBinding;
                    if (bindingExpression.DataItem == dataItem && (binding.Path.Path.Equals(path) || binding.ValidationRules.OfType<RuleBase>().Any(vr => vr.RulesPath.Equals(path))))
                    {
                        return bindingExpressionBase;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on path alone, so with several data items bound to the same path the first
        /// expression in group order wins. Inside a multi binding only a child binding's Path is
        /// compared, not RulesPath.
        /// </summary>
        private BindingExpressionBase GetBindingExpressionBase(String path)
        {
            BindingGroup containerBindingGroup = ValidationHelper.GetBindingGroup(_container);
            if (containerBindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            foreach (BindingExpressionBase bindingExpressionBase in containerBindingGroup.BindingExpressions)
            {
                if (bindingExpressionBase is BindingExpression)
                {
                    Binding binding = ((BindingExpression) bindingExpressionBase).ParentBinding;
                    if (binding.Path.Path.Equals(path) || binding.ValidationRules.OfType<RuleBase>().Any(vr => vr.RulesPath.Equals(path)))
                    {
                        return bindingExpressionBase;
                    }
                }
                else if (bindingExpressionBase is MultiBindingExpression)
                {
                    foreach (BindingBase bindingBase in ((MultiBindingExpression) bindingExpressionBase).ParentMultiBinding.Bindings)
                    {
                        var binding = bindingBase as Binding;
                        if (binding != null && binding.Path.Path.Equals(path))
                        {
                            return bindingExpressionBase;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Pushes the value only for Default or TwoWay bindings; for any other mode the call does
        /// nothing.
        /// </summary>
        private void UpdateSource(BindingExpressionBase bindingExpressionBase)
        {
            if ((bindingExpressionBase is BindingExpression && IsBindingModeSupported(((BindingExpression) bindingExpressionBase).ParentBinding.Mode))
                || (bindingExpressionBase is MultiBindingExpression && IsBindingModeSupported(((MultiBindingExpression) bindingExpressionBase).ParentMultiBinding.Mode)))
            {
                bindingExpressionBase.UpdateSource();
            } 
        }

        /// <summary>
        /// Moves a new expression out of the element's own binding group into the container's
        /// group, then for grid cells drops the stale expression for the same row and path.
        /// </summary>
        private void AddBindingExpressionBase(DependencyObject dpo, BindingExpressionBase newExpBase, BindingGroup bindingGroup)
        {
            BindingGroup localBindingGroup;
            if (newExpBase != null && !bindingGroup.BindingExpressions.Contains(newExpBase))
            {
                localBindingGroup = (dpo as FrameworkElement)?.BindingGroup ?? (dpo as FrameworkContentElement)?.BindingGroup;
                // Removing it from the local group first keeps the expression from sitting in two
                // groups at once.
                if (localBindingGroup != null && localBindingGroup.BindingExpressions.Contains(newExpBase))
                {
                    localBindingGroup.BindingExpressions.Remove(newExpBase);
                }

                // Read after the local removal: if the expression still reports a group, a failed
                // add is a real conflict and is rethrown; with no group left the failure is
                // ignored.
                localBindingGroup = newExpBase.BindingGroup;
                try
                {
                    bindingGroup.BindingExpressions.Add(newExpBase);
                }
                catch (InvalidOperationException)
                {
                    if (localBindingGroup != null)
                    {
                        throw;
                    }
                    // In flat data grid, BindingExpression in not editted cell will also have parent's binding group
                }
            }
            // This step runs even when the expression was already in the group, so reselecting a
            // cell still clears any duplicate left from an earlier content element.
            if (GetIsCell(dpo) && newExpBase is BindingExpression)
            {
                RemoveOldBindingExpression((BindingExpression) newExpBase, bindingGroup);
            }
        }

        /// <summary>
        /// Scans the group from its end and returns the last-added other expression with the same
        /// row and path. For grid cell data, rows are compared instead of cell objects: two
        /// EditGridCellData for row R bound to "Price" match even though the cell objects differ.
        /// </summary>
        private BindingExpression FindOldBindingExpression(BindingExpression newBindingExp, BindingGroup bindingGroup)
        {
            for (Int32 i = bindingGroup.BindingExpressions.Count - 1; i > -1; i--)
            {
                var bindExp = bindingGroup.BindingExpressions[i] as BindingExpression;
                if (bindExp != null && bindExp != newBindingExp)
                {
                    Object x;
                    Object y;
                    if (bindExp.DataItem is EditGridCellData && newBindingExp.DataItem is EditGridCellData)
                    {
                        var gcd = (EditGridCellData) bindExp.DataItem;
                        var gcd2 = (EditGridCellData) newBindingExp.DataItem;
                        x = (gcd).RowData.Row;
                        y = (gcd2).RowData.Row;
                    }
                    else
                    {
                        x = bindExp.DataItem;
                        y = newBindingExp.DataItem;
                    }
                    if (x == y && bindExp.ParentBinding.Path.Path.Equals(newBindingExp.ParentBinding.Path.Path))
                    {
                        return bindExp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// When the stale expression shows an error, its RuleBase rules leave Errors, the new
        /// expression is revalidated so a real error reappears on it, and the stale error mark is
        /// cleared. The stale expression is then removed from the group whether or not it had an
        /// error.
        /// </summary>
        private void RemoveOldBindingExpression(BindingExpression newBindingExp, BindingGroup bindingGroup)
        {
            BindingExpression bindingExp = FindOldBindingExpression(newBindingExp, bindingGroup);
            if (bindingExp != null)
            {
                if (bindingExp.HasError)
                {
                    // Only RuleBase rules are passed on; other ValidationRule types in that
                    // binding are skipped.
                    foreach (RuleBase rule in bindingExp.ParentBinding.ValidationRules.OfType<RuleBase>())
                    {
                        UpdateErrors(rule, ValidationResult.ValidResult);
                    }
                    UpdateSource(newBindingExp);
                    Validation.ClearInvalid(bindingExp);
                }
                bindingGroup.BindingExpressions.Remove(bindingExp);
            }
        }

        /// <summary>
        /// With no dataItem, an expression is obsolete when its item is in the obsolete list; with
        /// one, when its item is that dataItem. A multi binding is obsolete when any child is. Grid
        /// cells compare their row, property models compare their Target, by reference or Equals.
        /// </summary>
        private Boolean IsBindingExpressionObsolete(BindingExpressionBase bindingExpression, Object dataItem = null)
        {
            Boolean result = false;
            if (bindingExpression is MultiBindingExpression)
            {
                result = ((MultiBindingExpression)bindingExpression).BindingExpressions
                    .Any(be => IsBindingExpressionObsolete(be, dataItem));
            }
            else if (bindingExpression is BindingExpression)
            {
                var bindExp = (BindingExpression) bindingExpression;
                // An element item whose DataContext is a disconnected source is obsolete whatever
                // dataItem is passed.
                if (bindExp.DataItem is FrameworkElement && ((FrameworkElement) bindExp.DataItem).DataContext.IsDisconnectedSource())
                {
                    return true;
                }

                if (bindExp.DataItem is EditGridCellData)
                {
                    object row = ((EditGridCellData) bindExp.DataItem).RowData.Row;
                    result = dataItem == null ? _obsoleteDataItems.Contains(row) : dataItem == row;
                }
                else if (bindExp.DataItem is IPropertyModel)
                {
                    object target = ((IPropertyModel)bindExp.DataItem).Target;
                    result = dataItem == null
                        ? _obsoleteDataItems.Contains(target)
                        : dataItem == target || dataItem.Equals(target);
                }
                else
                {
                    result = dataItem == null ? _obsoleteDataItems.Contains(bindExp.DataItem) : dataItem == bindExp.DataItem;
                }
            }
            return result;
        }

        /// <summary>
        /// Handles only expressions that currently show an error and belong to dataItem. Either
        /// their rules are removed, or their error is cleared and the target refreshed from the
        /// source. In both cases the matching rules leave Errors.
        /// </summary>
        private void ClearInvalidForObsoleteDataItem(Object dataItem, Boolean isRemoveValidationRules = true)
        {
            BindingGroup bindingGroup = ValidationHelper.GetBindingGroup(Container);
            if (bindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            foreach (BindingExpressionBase bindingExpressionBase in bindingGroup.BindingExpressions)
            {
                if (bindingExpressionBase.HasError && IsBindingExpressionObsolete(bindingExpressionBase, dataItem))
                {
                    // The default true removes the rules for good. False keeps the rules so the
                    // binding can validate again, and only resets what is shown.
                    if (isRemoveValidationRules)
                    {
                        ValidationHelper.RemoveAllRules(bindingExpressionBase);
                    }
                    else
                    {
                        Validation.ClearInvalid(bindingExpressionBase);
                        bindingExpressionBase.UpdateTarget();
                    }
                    //Remove Rule Instances with path only in Errors List
                    Array.ForEach(RuleManager.Instance.GetBindingRules(bindingExpressionBase).Cast<RuleBase>().ToArray(), rule =>
                        {
                            if (Errors.Contains(rule))
                            {
                                Errors.Remove(rule);
                            }
                        });
                }
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Shared by every accessor above, so each Get and Set throws ArgumentNullException for a
        /// null element instead of failing inside GetValue.
        /// </summary>
        private static Object GetAttachedProperty(DependencyObject obj, DependencyProperty prop)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            return obj.GetValue(prop);
        }

        private static void SetAttachedProperty(DependencyObject obj, DependencyProperty prop, Object value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (prop == null)
            {
                throw new ArgumentNullException("prop");
            }

            obj.SetValue(prop, value);
        }

        /// <summary>
        /// Depth-first search of sourceDescendant's tree for targetAncestor. If A already holds B,
        /// then B.AddSubValidator(A) calls this with (B, A); A's child B equals the target, so true
        /// is returned.
        /// </summary>
        private static Boolean IsCyclicValidator(Validator targetAncestor, Validator sourceDescendant)
        {
            if(targetAncestor == sourceDescendant)
                return true;

            foreach (Validator subValidator in sourceDescendant.SubValidators)
            {
                if (IsCyclicValidator(targetAncestor, subValidator))
                    return true;
            }

            return false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A validator cannot be added to itself or to one of its own descendants, and adding an
        /// existing child again changes nothing.
        /// </summary>
        public void AddSubValidator(Validator subValidator)
        {
            if (subValidator == null)
            {
                throw new ArgumentNullException("subValidator");
            }
            if (IsCyclicValidator(this, subValidator))
            {
                throw new ArgumentException("Attempted to add sub-validator that would cause a cycle in the hierarchy!", "subValidator");
            }
            if (!_subValidators.Contains(subValidator))
            {
                _subValidators.Add(subValidator);
            }
        }

        /// <summary>
        /// Removing a validator that is not a direct child does nothing.
        /// </summary>
        public void RemoveSubValidator(Validator subValidator)
        {
            _subValidators.Remove(subValidator);
        }

        public void AddObsoleteDataItem(Object dataItem)
        {
            AddObsoleteDataItem(dataItem, true);
        }

        /// <summary>
        /// Stale errors for this item are cleared before it is listed, and the clearing pass
        /// compares against this item only, not against the whole list. A null item is ignored.
        /// </summary>
        public void AddObsoleteDataItem(Object dataItem, Boolean isRemoveValidationRules)
        {
            if (dataItem == null)
            {
                return;
            }
            ClearInvalidForObsoleteDataItem(dataItem, isRemoveValidationRules);
            if (!_obsoleteDataItems.Contains(dataItem))
            {
                _obsoleteDataItems.Add(dataItem);
            }
        }

        /// <summary>
        /// A null sequence is ignored; each item goes through AddObsoleteDataItem with rule removal
        /// switched on.
        /// </summary>
        public void AddObsoleteDataItems(IEnumerable<Object> dataItems)
        {
            if (dataItems == null)
            {
                return;
            }
            foreach (Object dataItem in dataItems)
            {
                AddObsoleteDataItem(dataItem);
            }
        }

        /// <summary>
        /// Runs a full validation pass first, so the errors collected afterwards reflect current
        /// values, including those of sub-validators.
        /// </summary>
        public List<LormeNix.Foundation.Validation.BrokenRule> Validate()
        {
            UpdateAllSources();
            
            return RuleManager.Instance.Parse(ValidationHelper.GetAllErrors(this));
        }

        public void UpdateAllSources()
        {
            // Only this validator's own errors are cleared here; each sub-validator clears its own
            // when it recurses.
            Errors.Clear();
            BindingGroup bindingGroup = ValidationHelper.GetBindingGroup(Container);
            if (bindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            _currentValidationType = ValidationType.SavingTime;
            // Obsolete expressions are filtered out and the rest copied to an array, so updates
            // that change the group during the loop do not disturb the iteration.
            BindingExpressionBase[] bindingExpressions = bindingGroup.BindingExpressions.Where(bExp => !IsBindingExpressionObsolete(bExp)).ToArray();
            for (Int32 i = bindingExpressions.Length - 1; i > -1; i--)
            {
                BindingExpressionBase bindingExpressionBase = bindingExpressions[i];
                // Only active, Default or TwoWay bindings with at least one rule are pushed; the
                // others keep whatever state they show.
                if (bindingExpressionBase.Status == BindingStatus.Active && IsBindingModeSupported(bindingExpressionBase) && IsValidationApplied(bindingExpressionBase))
                {
                    // Disabled, invisible or unregistered targets are not validated; any error
                    // they show is cleared so it does not linger.
                    if (IsBindingExpressionTargetExcludedFromValidation(bindingExpressionBase, this))
                    {
                        if (bindingExpressionBase.HasError)
                        {
                            Validation.ClearInvalid(bindingExpressionBase);
                        }
                    }
                    else
                    {
                        try
                        {
                            bindingExpressionBase.UpdateSource();
                        }
                        catch (NullReferenceException)
                        {
                            // In flat data grid, we can't detect what is the old dataitem(property model) for new dataitem, it causes NullReferenceException, but needs to suppress
                        }
                    }
                }
            }
            // Reset before the sub-validators run, because each of them sets and resets its own
            // flag.
            _currentValidationType = ValidationType.Auto;
            foreach (var subValidator in SubValidators)
            {
                subValidator.UpdateAllSources();
            }
        }
            
        /// <summary>
        /// Forces an error on the binding found by path. A Default or TwoWay binding gets an
        /// InvalidRule and is pushed so the rule runs. Otherwise the path is looked up among
        /// one-way elements. Returns false only when neither matches.
        /// </summary>
        public Boolean AddError(String path, String messageId)
        {
            var bindingExpressionBase = GetBindingExpressionBase(path);
            Collection<ValidationRule> ruleCollection;
            // A matched binding that is one-way fails this check and falls through to the one-way
            // branch below, so its path must match an element's GetRulesPath there.
            if (bindingExpressionBase != null && IsBindingModeSupported(bindingExpressionBase))
            {
                ruleCollection = RuleManager.Instance.GetBindingRules(bindingExpressionBase);
                if (ruleCollection != null)
                {
                    // Only one manual error is kept per binding, in slot 0: an earlier InvalidRule
                    // in that slot is removed before the new one is inserted there.
                    if (ruleCollection.Count > 0 && ruleCollection[0] is InvalidRule)
                    {
                        ruleCollection.RemoveAt(0);
                    }
                    var invalidRule = RuleManager.Instance.CreateGenericInvalidRule();
                    invalidRule.MessageId = messageId;
                    invalidRule.Context = this;
                    ruleCollection.Insert(0, invalidRule);
                    UpdateSource(bindingExpressionBase);
                }
                // True is returned even when no rule collection was found and no rule was added.
                return true;
            }

            // Matches through GetRulesPath, so for property grid items the path must include the
            // appended model name.
            DependencyObject dpo = _oneWayBindingObjects.FirstOrDefault(obj => path.Equals(GetRulesPath(obj)));
            if (dpo != null)
            {
                var labelContent = GetLabelContent(dpo);
                // The label comes from GetLabelContent first, then from ValidationHelper using the
                // label control name. With no label the rule keeps the plain message id.
                if (String.IsNullOrWhiteSpace(labelContent))
                {
                    labelContent = ValidationHelper.GetLabelContent(dpo, GetLabelControlName(dpo));
                }
                var bindingGroup = ValidationHelper.GetBindingGroup(dpo);
                // Any earlier forced error is replaced, so the element's group holds one
                // InvalidRule at a time.
                bindingGroup.ValidationRules.Clear();
                var rule = RuleManager.Instance.CreateGenericInvalidRule();
                rule.MessageId = messageId;
                if (!String.IsNullOrWhiteSpace(labelContent))
                {
                    rule.FormattedMessageId = messageId;
                    rule.FormattedMessageParameters = new[] {labelContent};
                }
                rule.Context = this;
                bindingGroup.ValidationRules.Add(rule);
                // Validates the element's group without writing to the source, so a one-way
                // element shows the error while its value is left alone.
                bindingGroup.ValidateWithoutUpdate();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Undoes AddError for a path: the error mark is cleared and the rule at index 0, the slot
        /// AddError fills, is removed. Unlike AddError, any matched binding takes this branch
        /// whatever its mode.
        /// </summary>
        public Boolean RemoveError(String path)
        {
            var bindingExpressionBase = GetBindingExpressionBase(path);
            Collection<ValidationRule> ruleCollection;
            if (bindingExpressionBase != null)
            {
                Validation.ClearInvalid(bindingExpressionBase);
                ruleCollection = RuleManager.Instance.GetBindingRules(bindingExpressionBase);
                if (ruleCollection != null && ruleCollection.Count > 0)
                {
                    ruleCollection.RemoveAt(0);
                }
                return true;
            }

            DependencyObject dpo = _oneWayBindingObjects.FirstOrDefault(obj => path.Equals(GetRulesPath(obj)));
            if (dpo != null)
            {
                BindingGroup bindingGroup = ValidationHelper.GetBindingGroup(dpo);
                if (bindingGroup.ValidationRules.Count > 0)
                {
                    // The first rule of the element's group leaves Errors before the group is
                    // emptied and revalidated, which clears the shown error.
                    Errors.Remove(bindingGroup.ValidationRules[0] as RuleBase);
                }
                bindingGroup.ValidationRules.Clear();
                bindingGroup.ValidateWithoutUpdate();
                return true;
            }
            
            // False is returned when neither a binding nor a one-way object matches the path.
            return false;
        }

        /// <summary>
        /// Looks the control up by name in the container's name scope, stores the path and
        /// configures it at once. Nothing happens if the container is not a FrameworkElement or the
        /// name is unknown.
        /// </summary>
        public void AddRules(String controlName, String rulesPath)
        {
            if (Container is FrameworkElement frameworkElement && frameworkElement.FindName(controlName) is DependencyObject dpo)
            {
                SetRulesPath(dpo, rulesPath);
                ConfigureObjectForValidation(dpo);
            }
        }

        /// <summary>
        /// Acts on the first expression whose path matches; nothing happens when no expression
        /// matches.
        /// </summary>
        public void RemoveAllRules(String path)
        {
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(path);
            if (bindingExpressionBase != null)
            {
                ValidationHelper.RemoveAllRules(bindingExpressionBase);    
            }
        }

        /// <summary>
        /// The data item narrows the search to one row's binding when several rows share the same
        /// path.
        /// </summary>
        public void RemoveAllRules(Object dataItem, String path)
        {
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(dataItem, path);
            if (bindingExpressionBase != null)
            {
                ValidationHelper.RemoveAllRules(bindingExpressionBase);
            }
        }

        /// <summary>
        /// Removes one named rule and clears the error it caused on the first matching expression.
        /// </summary>
        public void RemoveRule(String path, String ruleName)
        {
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(path);
            if (bindingExpressionBase != null)
            {
                ValidationHelper.RemoveRuleAndClearInvalid(bindingExpressionBase, ruleName);
            }
        }

        /// <summary>
        /// Same as the path-only overload, restricted to the expression bound to dataItem.
        /// </summary>
        public void RemoveRule(Object dataItem, String path, String ruleName)
        {
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(dataItem, path);
            if (bindingExpressionBase != null)
            {
                ValidationHelper.RemoveRuleAndClearInvalid(bindingExpressionBase, ruleName);
            }
        }

        /// <summary>
        /// Drops the rules of grid cell bindings, either all of them when dataItem is null or those
        /// of one row, and takes them out of the container group. Matches are collected first
        /// because the group cannot change while it is enumerated.
        /// </summary>
        public void RemoveDxGridRowValidation(Object dataItem = null)
        {
            var bindingExpressionCollection = new List<BindingExpression>();
            var containerBindingGroup = ValidationHelper.GetBindingGroup(_container);
            if (containerBindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            foreach (BindingExpressionBase expBase in containerBindingGroup.BindingExpressions)
            {
                if (expBase is BindingExpression bindExpr)
                {
                    if (bindExpr.DataItem is EditGridCellData cellData)
                    {
                        if (dataItem == null || (cellData).RowData.Row == dataItem)
                        {
                            bindingExpressionCollection.Add(bindExpr);
                        }
                    }
                }
            }
            foreach (BindingExpression expBase in bindingExpressionCollection)
            {
                ValidationHelper.RemoveAllRules(expBase);
                containerBindingGroup.BindingExpressions.Remove(expBase);

                //Add back the validation rules when the cell content changes.
                if (_dpoDic.TryGetValue(expBase, out DependencyObject bindingTarget))
                {
                    EditGridCellData cellData = (EditGridCellData)expBase.DataItem;
                    EventHandler handler = null;
                    // The cell is reconfigured the first time its content changes; the handler
                    // then detaches itself so later changes do not stack repeated configurations.
                    handler = (s, e) =>
                    {
                        ConfigureObjectForValidation(bindingTarget);
                        cellData.ContentChanged -= handler as EventHandler;
                    };
                    cellData.ContentChanged += handler;
                }
            }
        }

        /// <summary>
        /// Matches the UpdateDataItemAction signature. It hands the new item to the binding's rules
        /// and moves the current expression into the validator's container group. A null expression
        /// is skipped inside AddBindingExpressionBase.
        /// </summary>
        public static void UpdateDataItemInBindingWhenTemplateChanges(DependencyObject target, object newDataItem)
        {
            DataItemChanged(target, newDataItem);

            var dependencyProperty = GetTargetProperty(target);
            if (dependencyProperty != null)
            {
                var bindingExpressionBase = BindingOperations.GetBindingExpressionBase(target, dependencyProperty);
                var validator = ValidationBehavior.GetValidator(target);
                validator?.AddBindingExpressionBase(target, bindingExpressionBase, ValidationHelper.GetBindingGroup(validator.Container));
            }
        } 

        /// <summary>
        /// Removes the rules of every single binding whose DataItem is this exact reference and
        /// takes them out of the container group. Matches are collected first, as the group cannot
        /// change during enumeration.
        /// </summary>
        public void RemoveDataGridRowValidation(Object dataItem)
        {
            var bindingExpressionCollection = new List<BindingExpression>();
            BindingGroup containerBindingGroup = ValidationHelper.GetBindingGroup(_container);
            if (containerBindingGroup == null)
            {
                throw new InvalidOperationException("Container's binding group has not initialized yet.");
            }
            foreach (BindingExpressionBase expBase in containerBindingGroup.BindingExpressions)
            {
                if (expBase is BindingExpression)
                {
                    var bindExpr = (BindingExpression) expBase;
                    if (bindExpr.DataItem == dataItem)
                    {
                        bindingExpressionCollection.Add(bindExpr);
                    }
                }
            }
            foreach (BindingExpression expBase in bindingExpressionCollection)
            {
                ValidationHelper.RemoveAllRules(expBase);
                containerBindingGroup.BindingExpressions.Remove(expBase);
            }
        }

        /// <summary>
        /// Clears shown errors on every erroneous expression and refreshes each target from its
        /// source, then repeats this for every sub-validator. Errors itself is left as it is.
        /// </summary>
        public void RemoveAllErrors()
        {
            // When the container shows no error, only the sub-validators are cleared.
            if (!(Boolean)Container.GetValue(Validation.HasErrorProperty))
            {
                foreach (var subValidator in SubValidators)
                {
                    subValidator.RemoveAllErrors();
                }
                return;
            }
            BindingGroup bindingGroup = ValidationHelper.GetBindingGroup(Container);
            if (bindingGroup != null)
            {
                foreach (BindingExpressionBase bindingExpressionBase in bindingGroup.BindingExpressions)
                {
                    if (bindingExpressionBase.HasError)
                    {
                        Validation.ClearInvalid(bindingExpressionBase);
                        bindingExpressionBase.UpdateTarget();
                    }
                }
            }
            foreach (var subValidator in SubValidators)
            {
                subValidator.RemoveAllErrors();
            }
        }

        /// <summary>
        /// The container's current DataContext, read on each access.
        /// </summary>
        public Object DataSource => _container.GetValue(FrameworkElement.DataContextProperty);

        public Collection<RuleBase> Errors => _errors;

        public ValidationType CurrentValidationType => _currentValidationType;

        /// <summary>
        /// Filters the rules found for path down to those of type T; returns an empty list when
        /// none match.
        /// </summary>
        public List<T> Lookup<T>(String path) where T : RuleBase
        {
            return Lookup(path).OfType<T>().ToList();
        }

        /// <summary>
        /// Returns the rules RuleManager holds for the first expression matching path, or an empty
        /// list when no expression or rule collection is found.
        /// </summary>
        public List<RuleBase> Lookup(String path)
        {
            var result = new List<RuleBase>();
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(path);
            if (bindingExpressionBase != null)
            {
                Collection<ValidationRule> rules = RuleManager.Instance.GetBindingRules(bindingExpressionBase);
                if (rules != null)
                {
                    result.AddRange(rules.Cast<RuleBase>());
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the rules again when forced or when the binding already shows an error.
        /// UpdateSource is called directly, without a binding mode check.
        /// </summary>
        public void Revalidate(String path, Boolean isForced)
        {
            BindingExpressionBase bindingExpressionBase = GetBindingExpressionBase(path);
            if (bindingExpressionBase != null)
            {
                if (isForced || bindingExpressionBase.HasError)
                {
                    bindingExpressionBase.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Keeps Errors free of duplicates: a valid result removes the rule if present, and an
        /// invalid one adds it once. A null result throws before anything changes.
        /// </summary>
        public void UpdateErrors(RuleBase rule, ValidationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result");
            }
            if (result.IsValid)
            {
                if (Errors.Contains(rule))
                {
                    Errors.Remove(rule);
                }
            }
            else
            {
                if (!Errors.Contains(rule))
                {
                    Errors.Add(rule);
                }
            }
        }

        #endregion
    }
}
