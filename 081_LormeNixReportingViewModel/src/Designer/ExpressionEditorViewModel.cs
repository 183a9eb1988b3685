/*
 * Backs the expression editor dialog. It holds the expression text being edited, the caret
 * selection, an optional rich-text FlowDocument and a browsable tree of insertable items built
 * from the report objects around the expression. Both constructors read flags from the
 * expression's ancestors and from ReportDesignerSettings, then build the rich text, the
 * code-module metadata, the tree and the delegate commands in that order; the tree's class groups
 * read the metadata loaded just before them. Tree nodes are ExpressionItemDescriptor leaves and
 * ExpressionItemGroup nodes, whose children may be created on first access and can be sorted,
 * filtered and searched by typing. Commands from the view insert fragments at the selection, step
 * Tab through placeholders and validate the whole text or part of it. On OK the text is written
 * back through the property model when there is one, or straight into the expression.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Media;
using System.Reflection;
using System.Text;
using System.Threading;                             // Tree Text Search Timer
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;                     // Tree Search Dispatcher
using System.Windows.Controls;
using ActiproSoftware.Windows.Media;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.Behaviors;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// Encapsulates a <see cref="DesignExpression"/> property value and allows validation before it is set.
    /// </summary>
    public class ExpressionEditorViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds the editor from a property grid entry. When the entry is a
        /// DesignItemPropertyModel, its raw value supplies the DesignExpression that drives the
        /// tree. Otherwise _expression stays null: the text comes from the first value's string
        /// form, and the fields, scopes, parameters, code and constants groups all come out empty.
        /// With a null model or no values nothing is read, the text stays null and
        /// IsInitiallyPopulated is false.
        /// </summary>
        public ExpressionEditorViewModel(DesignerMainViewModel designerMainViewModel, IPropertyModel expressionPropertyModel)
        {
            _propertyModel = expressionPropertyModel;

            // Values[0] is read further down, so a model with an empty value list is skipped as a
            // whole.
            if (_propertyModel != null && _propertyModel.Values.Count > 0)
            {
                DesignItemPropertyModel impl = _propertyModel as DesignItemPropertyModel;

                if (impl != null)
                {
                    _expression = impl.RawValue as DesignExpression;
                    _expressionText = _expression.Expression;
                    // Expressions under a DesignQueryParameter, or used as one of the page's
                    // dynamic margins, turn on HideFieldsAndAggregateFunctions. The field, parent
                    // field, scoped field, scope and aggregate groups then build no items and are
                    // left out of the tree.
                    _isQueryParameterExpression = _expression.TryFindAncestor(out DesignQueryParameter ignore);
                    _isPageMarginExpression = IsPageMarginExpression(_expression);
                }

                // The property name is compared with a localised resource string, so this check
                // follows the loaded resources. When it matches, field and scope lookups move out
                // to the enclosing data region; see ModifyExpressionScope and
                // CreateScopeItemsDescriptors.
                _isNoRowsMessage = (_propertyModel.Name == ReportingResourceHelper.GetResourceString("DesignerModel_PropertyName_NoRows"));

                // Reached when the property was not a DesignItemPropertyModel, or when the wrapped
                // expression's own text was null. The first value is then used as a string.
                if (_expressionText == null)
                {
                    _expressionText = _propertyModel.Values[0].ToString();   // expression is stored and edited by string value, convert it before initialising
                }
            }

            // Captured once at construction and never updated, so it reports whether the editor
            // opened with text, whatever the user types later.
            _isInitiallyPopulated = !String.IsNullOrEmpty(_expressionText);
            // The three tree preferences are copied from the shared designer settings, so the tree
            // opens the way it was last left. Each of their property setters writes the new value
            // back to the same settings.
            _isFieldsOrderAlphabetical = ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically;
            _isParametersAndSettingsOrderAlphabetical = ReportDesignerSettings.Instance.SortParametersAndSettingsAlphabetically;
            _canExpressionTreeSearchExpandGroups = ReportDesignerSettings.Instance.CanExpressionTreeSearchExpandGroups;

            // InitialiseClasses must run before InitialiseTree, because the class instance and
            // static class groups enumerate _moduleMetadata. InitialiseCommands runs last, so no
            // handler can fire against a half-built tree.
            InitialiseRichText();
            InitialiseClasses();
            InitialiseTree();
            InitialiseCommands();
        }

        /// <summary>
        /// Edits a bare expression with no constant-value requirement by delegating to the
        /// two-argument constructor.
        /// </summary>
        public ExpressionEditorViewModel(DesignExpression expression)
            : this(expression, false)
        {
        }

        /// <summary>
        /// Edits a DesignExpression directly, with no property model, so CommitChanges writes into
        /// the expression's Expression property. When isConstantValidationRequired is true, OK
        /// rejects empty text and text not starting with "=". _isNoRowsMessage is fixed at false,
        /// because there is no property name to compare.
        /// </summary>
        public ExpressionEditorViewModel(DesignExpression expression, bool isConstantValidationRequired)
        {
            _propertyModel = null;
            _expression = expression;
            _expressionText = _expression.Expression;
            _isConstantValidationRequired = isConstantValidationRequired;
            _isInitiallyPopulated = !String.IsNullOrEmpty(_expressionText);
            _isFieldsOrderAlphabetical = ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically;
            _isParametersAndSettingsOrderAlphabetical = ReportDesignerSettings.Instance.SortParametersAndSettingsAlphabetically;
            _canExpressionTreeSearchExpandGroups = ReportDesignerSettings.Instance.CanExpressionTreeSearchExpandGroups;
            _isQueryParameterExpression = expression.TryFindAncestor(out DesignQueryParameter ignore);
            _isPageMarginExpression = IsPageMarginExpression(expression);
            _isNoRowsMessage = false;

            InitialiseRichText();
            InitialiseClasses();
            InitialiseTree();
            InitialiseCommands();
        }

        /// <summary>
        /// Raises a change only when the text really differs. InsertExpression and UpdateRichText
        /// assign through this property so bindings refresh. The Tab and selection handlers read
        /// the backing field directly.
        /// </summary>
        public string ExpressionText
        {
            get
            {
                return _expressionText;
            }
            set
            {
                if (_expressionText != value)
                {
                    _expressionText = value;
                    OnPropertyChanged("ExpressionText");
                }
            }
        }

        public bool IsInitiallyPopulated
        {
            get
            {
                return _isInitiallyPopulated;
            }
        }

        /// <summary>
        /// Mirrors the text box selection start. ValidateSelection and ExpressionTextDoubleClick
        /// write the backing fields directly and then raise OnNonEntityPropertyChanged, instead of
        /// going through this setter.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return _selectionStart;
            }
            set
            {
                if (_selectionStart != value)
                {
                    _selectionStart = value;
                    OnPropertyChanged("SelectionStart");
                }
            }
        }

        public int SelectionLength
        {
            get
            {
                return _selectionLength;
            }
            set
            {
                if (_selectionLength != value)
                {
                    _selectionLength = value;
                    OnPropertyChanged("SelectionLength");
                }
            }
        }

        /// <summary>
        /// Starts true, and while it is true AddExpressionCmd.CanExecute returns false whatever its
        /// parameter. The view is expected to clear it once a tree item is selected.
        /// </summary>
        public bool IsSelectionAtRoot
        {
            get
            {
                return _isSelectionAtRoot;
            }
            set
            {
                if (_isSelectionAtRoot != value)
                {
                    _isSelectionAtRoot = value;
                    OnPropertyChanged("IsSelectionAtRoot");
                }
            }
        }

        #region Tree State
        /// <summary>
        /// Binding source for the tree: the children of the hidden root group. These reflect the
        /// current filter and any sorting.
        /// </summary>
        public IEnumerable RootItems
        {
            get
            {
                return _treeRootItem.Children;
            }
        }

        /// <summary>
        /// The four field-type root groups get their item lists at construction, so IsEmpty is
        /// already true or false here. The result is false only when all four are empty. For
        /// example, a page margin expression hides every field source, so all four are empty and
        /// this returns false.
        /// </summary>
        public bool HasFields
        {
            get
            {
                return !(_fieldsGroup.IsEmpty == true && _parentFieldsGroup.IsEmpty == true && _scopedFieldsGroup.IsEmpty == true && _scopesGroup.IsEmpty == true);
            }
        }

        /// <summary>
        /// Same rule for the shared parameter, parameter, shared setting and report setting groups.
        /// It is false only when none of the four has any item.
        /// </summary>
        public bool HasParametersOrSettings
        {
            get
            {
                return !(_sharedParametersGroup.IsEmpty == true && _parametersGroup.IsEmpty == true && _sharedSettingsGroup.IsEmpty == true && _settingsGroup.IsEmpty == true);
            }
        }

        /// <summary>
        /// Set by the view as the tree selection moves. TreeSelectionChangedCmd passes it, together
        /// with the selected item's display name, to the help lookup.
        /// </summary>
        public string TreeSelectionPath
        {
            get
            {
                return _treeSelectionPath;
            }
            set
            {
                if (value != _treeSelectionPath)
                {
                    _treeSelectionPath = value;
                    OnPropertyChanged("TreeSelectionPath");
                }
            }
        }

        public string ItemHelpTopic
        {
            get
            {
                return _itemHelpTopic;
            }
            set
            {
                if (value != _itemHelpTopic)
                {
                    _itemHelpTopic = value;
                    OnPropertyChanged("ItemHelpTopic");
                }
            }
        }

        public string ItemDescription
        {
            get
            {
                return _itemDescription;
            }
            set
            {
                if (value != _itemDescription)
                {
                    _itemDescription = value;
                    OnPropertyChanged("ItemDescription");
                }
            }
        }

        public string ItemTitle
        {
            get
            {
                return _itemTitle;
            }
            set
            {
                if (value != _itemTitle)
                {
                    _itemTitle = value;
                    OnPropertyChanged("ItemTitle");
                }
            }
        }

        /// <summary>
        /// Persists the choice, then pushes it to the Fields and Parent Fields groups directly. The
        /// Scoped Fields and Scopes roots list one group per scope rather than fields, so the flag
        /// is applied one level down to each scope's own field list.
        /// </summary>
        public bool IsFieldsOrderAlphabetical
        {
            get
            {
                return _isFieldsOrderAlphabetical;
            }
            set
            {
                if (_isFieldsOrderAlphabetical != value)
                {
                    _isFieldsOrderAlphabetical = value;
                    ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically = _isFieldsOrderAlphabetical;

                    if (_fieldsGroup != null)
                    {
                        _fieldsGroup.SortChildren = _isFieldsOrderAlphabetical;
                    }

                    if (_parentFieldsGroup != null)
                    {
                        _parentFieldsGroup.SortChildren = _isFieldsOrderAlphabetical;
                    }

                    // The one-argument overload leaves each scope group's CanSort as set during
                    // InitialiseTree and changes only SortChildren. Each group re-sorts lazily the
                    // next time its Children is read.
                    _scopedFieldsGroup?.UpdateGrandchildSorting(_isFieldsOrderAlphabetical);
                    _scopesGroup?.UpdateGrandchildSorting(_isFieldsOrderAlphabetical);

                    OnPropertyChanged("IsFieldsOrderAlphabetical");
                    OnPropertyChanged("FieldList");
                    OnPropertyChanged("ParentFieldsList");
                    OnPropertyChanged("ScopedFieldsList");
                }
            }
        }

        /// <summary>
        /// Persists the choice and applies it to the four parameter and setting root groups. Those
        /// groups were built with CanSort true, so they sort by ExpressionItemDescriptor.CompareTo
        /// on the next Children read.
        /// </summary>
        public bool IsParametersAndSettingsOrderAlphabetical
        {
            get
            {
                return _isParametersAndSettingsOrderAlphabetical;
            }
            set
            {
                if (_isParametersAndSettingsOrderAlphabetical != value)
                {
                    _isParametersAndSettingsOrderAlphabetical = value;
                    ReportDesignerSettings.Instance.SortParametersAndSettingsAlphabetically = _isParametersAndSettingsOrderAlphabetical;

                    if (_sharedParametersGroup != null)
                    {
                        _sharedParametersGroup.SortChildren = _isParametersAndSettingsOrderAlphabetical;
                    }

                    if (_parametersGroup != null)
                    {
                        _parametersGroup.SortChildren = _isParametersAndSettingsOrderAlphabetical;
                    }

                    if (_sharedSettingsGroup != null)
                    {
                        _sharedSettingsGroup.SortChildren = _isParametersAndSettingsOrderAlphabetical;
                    }

                    if (_settingsGroup != null)
                    {
                        _settingsGroup.SortChildren = _isParametersAndSettingsOrderAlphabetical;
                    }

                    OnPropertyChanged("IsParametersAndSettingsOrderAlphabetical");
                    OnPropertyChanged("SharedParametersList");
                    OnPropertyChanged("ParametersList");
                    OnPropertyChanged("SharedSettingsList");
                    OnPropertyChanged("SettingsList");
                }
            }
        }

        /// <summary>
        /// When true, the type-ahead search also descends into collapsed groups, which creates
        /// their lazy children, and PerformTreeTextSearch expands the ancestors of the match. When
        /// false, only expanded groups are searched. The setting is written back only when
        /// UpdateNonEntityProperty reports an actual change.
        /// </summary>
        public bool CanExpressionTreeSearchExpandGroups
        {
            get
            {
                return _canExpressionTreeSearchExpandGroups;
            }
            set
            {
                if (UpdateNonEntityProperty("CanExpressionTreeSearchExpandGroups", ref _canExpressionTreeSearchExpandGroups, value))
                {
                    ReportDesignerSettings.Instance.CanExpressionTreeSearchExpandGroups = _canExpressionTreeSearchExpandGroups;
                }
            }
        }

        /// <summary>
        /// Used to control visibility of element
        /// </summary>
        public bool AllowRichText
        {
            get
            {
                return _allowRichText;
            }
        }

        public bool EnableRichText
        {
            get
            {
                return _allowRichText;
            }
        }

        /// <summary>
        /// Turning this on converts the plain text into a FlowDocument; turning it off writes the
        /// document back into ExpressionText. Any conversion error is dropped here through the
        /// discard. ExpressionValidation repeats the document-to-text step on OK or Validate and
        /// reports the error there.
        /// </summary>
        public bool EditAsRichText
        {
            get
            {
                return _editAsRichText;
            }
            set
            {
                if (_editAsRichText != value)
                {
                    _editAsRichText = value;
                    // UpdateRichText must run after the field changes, so that
                    // ExpressionValidation sees the new mode when it next checks _editAsRichText.
                    UpdateRichText(_editAsRichText, out _);
                    OnNonEntityPropertyChanged("EditAsRichText");
                }
            }
        }

        public FlowDocument RichTextValue
        {
            get
            {
                return _richTextValue;
            }
            set
            {
                if (_richTextValue != value)
                {
                    _richTextValue = value;
                    OnNonEntityPropertyChanged("RichTextValue");
                }
            }
        }

        /// <summary>
        /// Persisted to settings, then UpdateFilter reapplies the tree filter. Turning filtering
        /// off keeps the typed criteria but ignores it, so turning it back on restores the same
        /// filtered view.
        /// </summary>
        public bool IsTreeFiltered
        {
            get
            {
                return _isTreeFiltered;
            }
            set
            {
                if (UpdateNonEntityProperty("IsTreeFiltered", ref _isTreeFiltered, value))
                {
                    ReportDesignerSettings.Instance.EnableExpressionTreeItemsFilter = _isTreeFiltered;
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Each real change refilters the whole tree. With non-empty criteria,
        /// ExpressionItemGroup.Filter visits every group and reads AllChildren, so every
        /// lazily-built group at every level gets its children created.
        /// </summary>
        public string TreeFilterCriteria
        {
            get
            {
                return _treeFilterCriteria;
            }
            set
            {
                if (UpdateNonEntityProperty("TreeFilterCriteria", ref _treeFilterCriteria, value))
                {
                    UpdateFilter();
                }
            }
        }

        /// <summary>
        /// Replaced by SetTreeSelectedItem with a one-element array after a type-ahead match, so
        /// the view's selection binding can move to the found item. Nothing in this class reads it
        /// back.
        /// </summary>
        public IList TreeSelectedItems
        {
            get
            {
                return _treeSelectedItems;
            }
            set
            {
                UpdateNonEntityProperty("TreeSelectedItems", ref _treeSelectedItems, value);
            }
        }

        /// <summary>
        /// The last descriptor passed to TreeSelectionChangedCmd, or null when the selection was
        /// something else. Return-key insertion, keypad expand or collapse, and the type-ahead
        /// start point all work from it.
        /// </summary>
        private ExpressionItemDescriptor TreeSelectedItem
        {
            get
            {
                return _treeSelectedItem;
            }
            set
            {
                _treeSelectedItem = value;
            }
        }

        /// <summary>
        /// True for query parameter and page margin expressions. The field, parent field, scope and
        /// aggregate function builders then return empty arrays, so AddRootItemGroup leaves those
        /// groups out of the tree.
        /// </summary>
        private bool HideFieldsAndAggregateFunctions
        {
            get
            {
                return _isQueryParameterExpression || _isPageMarginExpression;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created on first read and cached, so every binding to this property shares one command
        /// instance, which holds this view model.
        /// </summary>
        public ICommand AddExpressionCommand
        {
            get
            {
                if (_AddExpressionCommand == null)
                {
                    _AddExpressionCommand = new AddExpressionCmd(this);
                }

                return _AddExpressionCommand;
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_OkCommand == null)
                {
                    _OkCommand = new OkCmd(this);
                }

                return _OkCommand;
            }
        }

        public ICommand ValidateCommand
        {
            get
            {
                if (_validateCommand == null)
                {
                    _validateCommand = new ValidateCmd(this);
                }

                return _validateCommand;
            }
        }

        /// <summary>
        /// This and the other auto-properties below are assigned once in InitialiseCommands during
        /// construction; the private setters keep them fixed afterwards.
        /// </summary>
        public ICommand ValidateSelectionCommand
        {
            get;
            private set;
        }

        public ICommand ExpressionTextDoubleClickCommand
        {
            get;
            private set;
        }

        public ICommand ExpressionKeyDownCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Not an ICommand: the handler receives the raw mouse event, so it can read ClickCount and
        /// mark the event handled.
        /// </summary>
        public IMouseButtonEventHandler ExpressionClickCommand
        {
            get;
            private set;
        }

        public ICommand TreeSelectionChangedCommand
        {
            get
            {
                if (_treeSelectionChangedCommand == null)
                {
                    _treeSelectionChangedCommand = new TreeSelectionChangedCmd(this);
                }

                return _treeSelectionChangedCommand;
            }
        }

        public ICommand ItemHelpCommand
        {
            get
            {
                if (_itemHelpCommand == null)
                {
                    _itemHelpCommand = new ItemHelpCmd(this);
                }

                return _itemHelpCommand;
            }
        }

        public ICommand TreeKeyDownCommand
        {
            get;
            private set;
        }

        public ICommand TreeTextSearchCommand
        {
            get;
            private set;
        }

        public ICommand ClearTreeFilterCommand
        {
            get;
            private set;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Inserts a string, a keyed pair or a tree descriptor into the text at the current
        /// selection. When the parameter is the TreeView itself, its selected item is used instead,
        /// and focus returns to the expression text box after the insert.
        /// </summary>
        private class AddExpressionCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<ExpressionEditorViewModel>
        {
            public AddExpressionCmd(ExpressionEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Disabled while IsSelectionAtRoot is set. A descriptor, direct or taken from the
            /// TreeView, enables the command only when it carries a non-empty expression. Any other
            /// parameter, including null, leaves it enabled, and Execute then ignores values that
            /// are not strings.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.IsSelectionAtRoot)
                {
                    return false;
                }

                // ResolveParameter is called again here, so a TreeView parameter is judged by the
                // tree's current selection rather than by the control itself.
                if (ResolveParameter(parameter, out _) is ExpressionItemDescriptor descriptor)
                {
                    return descriptor.CanInsert;
                }

                return true;
            }

            public override void Execute(object parameter)
            {
                string fragment;
                object originalParam = ResolveParameter(parameter, out FrameworkElement source);

                // A KeyValuePair supplies its key as the text to insert; its descriptor value is
                // not used.
                if (originalParam is KeyValuePair<string, ExpressionItemDescriptor> pair)
                {
                    fragment = pair.Key;
                }
                else if (originalParam is ExpressionItemDescriptor descriptor)
                {
                    if (descriptor.CanInsert)
                    {
                        fragment = descriptor.Expression;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Values that are neither pairs, descriptors nor strings become null, and
                    // InsertExpression returns at once on null or blank fragments.
                    fragment = originalParam as string;
                }

                ViewModel.InsertExpression(fragment);

                // Only a TreeView parameter yields a source, so focus moves back to the text box
                // only for inserts driven from the tree.
                if (source != null)
                {
                    ViewModel.SwitchFocusToControl(source, _expressionInputControlName);
                }
            }

            /// <summary>
            /// Swaps a TreeView for its SelectedItem and reports the tree as the focus source.
            /// Every other parameter passes through unchanged, with no source.
            /// </summary>
            private static object ResolveParameter(object originalParam, out FrameworkElement source)
            {
                if (originalParam is TreeView treeView)
                {
                    source = treeView;
                    return treeView.SelectedItem;
                }

                source = null;
                return originalParam;
            }
        }

        /// <summary>
        /// Runs the constant-value check first; if it fails, an error box is shown and the dialog
        /// stays open. Otherwise full validation runs, and a failure asks whether to save anyway,
        /// with No as the default. A clean result or a Yes answer commits the text, then closes the
        /// editor with a true result.
        /// </summary>
        private class OkCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<ExpressionEditorViewModel>
        {
            public OkCmd(ExpressionEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // RequiredExpressionValidation returns an empty string, never null, when nothing
                // is wrong, so IsNullOrEmpty is the success test.
                string error = ViewModel.RequiredExpressionValidation();

                if (String.IsNullOrEmpty(error))
                {
                    error = ViewModel.ExpressionValidation();

                    if (!String.IsNullOrEmpty(error))
                    {
                        // FormatValidationMessage appends the save-anyway question here. Answering
                        // No returns with the dialog still open and nothing written back.
                        if (MessageBox.Show(FormatValidationMessage(error, false, true), ReportingResourceHelper.GetResourceString("DesignExpression_ValidationFailed_Title"),
                            MessageBoxButton.YesNo, MessageBoxImage.Error, MessageBoxResult.No) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    // CommitChanges must come before Close, because closing ends the editor
                    // session; changes are only written on this path.
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
                else
                {
                    MessageBox.Show(error, ReportingResourceHelper.GetResourceString("ExpressionEditor_Title"), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Validates the whole text and only reports the result in a message box. In rich-text
        /// mode, ExpressionValidation first writes the document back into ExpressionText, so the
        /// text can change even though nothing is committed.
        /// </summary>
        private class ValidateCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<ExpressionEditorViewModel>
        {
            public ValidateCmd(ExpressionEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return !string.IsNullOrEmpty(ViewModel.ExpressionText);
            }

            /// <summary>
            /// Always treated as a whole-expression check, so the success and error texts use the
            /// non-partial resource strings.
            /// </summary>
            public override void Execute(object parameter)
            {
                DisplayExpressionValidationResult(ViewModel.ExpressionValidation(), false);
            }
        }

        /// <summary>
        /// Fills the help panel for the tree selection. The lookup tries a help entry keyed by the
        /// tree path and display name first. Failing that, a root group, recognised by its non-null
        /// Tag, gets a root-level entry; any other item shows its own name and description. A
        /// parameter that is not a descriptor clears the selection, sets the title to empty and the
        /// topic and description to null.
        /// </summary>
        private class TreeSelectionChangedCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<ExpressionEditorViewModel>
        {
            public TreeSelectionChangedCmd(ExpressionEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                string itemTitle = string.Empty;
                string itemDescription = null;
                string itemHelpTopic = null;
                string selectionPath = ViewModel.TreeSelectionPath;

                if (parameter is ExpressionItemDescriptor selectedItem)
                {
                    ViewModel.TreeSelectedItem = selectedItem;

                    // A found entry with a blank description has it turned into null, so the panel
                    // can treat "no description" in one way.
                    if (HelpProvider.TryLookupDesignerExpressionItem(selectionPath, selectedItem.DisplayName, out itemTitle, out itemDescription, out itemHelpTopic))
                    {
                        if (String.IsNullOrWhiteSpace(itemDescription))
                        {
                            itemDescription = null;
                        }
                    }
                    else if (selectedItem.Tag != null)
                    {
                        // Tag is set only by AddRootItemGroup, so this branch covers the top-level
                        // groups such as Fields or Parameters.
                        HelpProvider.TryLookupDesignerExpressionRootItem(selectedItem.DisplayName, out itemTitle, out itemDescription, out itemHelpTopic);
                    }
                    else
                    {
                        // Plain items fall back to their own text. An empty description becomes
                        // null for the same reason as above; a masked shared parameter gets its
                        // wrapped tooltip text from Description.
                        itemTitle = selectedItem.DisplayName;
                        itemDescription = String.IsNullOrEmpty(selectedItem.Description) ? null : selectedItem.Description;
                    }
                }
                else
                {
                    ViewModel.TreeSelectedItem = null;
                }

                // All three panel properties are set even when unchanged; their setters raise
                // notifications only on a real change.
                ViewModel.ItemHelpTopic = itemHelpTopic;
                ViewModel.ItemTitle = itemTitle;
                ViewModel.ItemDescription = itemDescription;
            }
        }

        /// <summary>
        /// Enabled only while the current tree item has a help topic; Execute repeats the check
        /// before opening the topic through HelpProvider.
        /// </summary>
        private class ItemHelpCmd : LormeNix.Reporting.ViewModel.Commands.BaseCommand<ExpressionEditorViewModel>
        {
            public ItemHelpCmd(ExpressionEditorViewModel viewModel)
                : base(viewModel)
            {
            }

            public override bool CanExecute(object parameter)
            {
                return !string.IsNullOrEmpty(ViewModel.ItemHelpTopic);
            }

            public override void Execute(object parameter)
            {
                if (!string.IsNullOrEmpty(ViewModel.ItemHelpTopic))
                {
                    HelpProvider.ShowTopic(ViewModel.ItemHelpTopic);
                }
            }
        }

        /// <summary>
        /// Turns a triple click in the text box into select-all, by setting the selection to cover
        /// the whole text. Single and double clicks pass through untouched; double-click word
        /// selection is handled separately by ExpressionTextDoubleClick.
        /// </summary>
        private class ExpressionMouseButtonClickHander : IMouseButtonEventHandler
        {
            private readonly ExpressionEditorViewModel _viewModel;

            public ExpressionMouseButtonClickHander(ExpressionEditorViewModel viewModel)
            {
                _viewModel = viewModel;
            }

            public void Handle(object sender, MouseButtonEventArgs e, object parameter)
            {
                // Marking the event handled stops it routing further, so the text box does not
                // apply its own triple-click behaviour over this selection.
                if (e.ClickCount == 3)
                {
                    _viewModel.SelectionStart = 0;
                    _viewModel.SelectionLength = _viewModel.ExpressionText.Length;
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Claims only the keys that ProcessTreeKeyDown acts on, and marks them handled so the tree
        /// does not also process them. F1 counts only when a help topic is available, Tab only with
        /// exactly the Control modifier, and Return and the keypad * and / keys always. Every other
        /// key is left to the TreeView.
        /// </summary>
        private bool CanProcessTreeKeyDown(object parameter)
        {
            if (parameter is IKeyBehaviorParameter data)
            {
                bool isHandled;

                switch (data.Key)
                {
                    case Key.F1:
                        isHandled = !string.IsNullOrWhiteSpace(ItemHelpTopic);
                        break;

                    case Key.Tab:
                        // Exact equality, so Ctrl+Shift+Tab is not claimed here and reaches the
                        // tree's normal focus handling.
                        isHandled = data.Modifiers == ModifierKeys.Control;
                        break;

                    case Key.Return:
                    case Key.Multiply:
                    case Key.Divide:
                        isHandled = true;
                        break;

                    default:
                        isHandled = false;
                        break;
                }

                if (isHandled)
                {
                    data.IsHandled = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Return inserts the selected item when it is insertable; F1 opens its help topic;
        /// Ctrl+Tab moves focus to the text box. Keypad * expands and / collapses: with Control the
        /// whole tree, otherwise the selected item's subtree. Expanding or collapsing a group also
        /// builds its lazy children.
        /// </summary>
        private void ProcessTreeKeyDown(object parameter)
        {
            if (parameter is IKeyBehaviorParameter keyData)
            {
                if (keyData.Key == Key.Return)
                {
                    if (_treeSelectedItem != null && _treeSelectedItem.CanInsert)
                    {
                        InsertExpression(_treeSelectedItem.Expression);
                        if (keyData.EventArgs.Source is FrameworkElement source)
                        {
                            SwitchFocusToControl(source, _expressionInputControlName);
                        }
                    }
                    else
                    {
                        // Return on a group, a non-insertable item or no selection plays the
                        // system asterisk sound instead of inserting anything.
                        SystemSounds.Asterisk.Play();
                    }
                }
                else if (keyData.Key == Key.F1)
                {
                    if (!string.IsNullOrWhiteSpace(ItemHelpTopic))
                    {
                        HelpProvider.ShowTopic(ItemHelpTopic);
                    }
                }
                else if (keyData.Key == Key.Tab)
                {
                    if (keyData.EventArgs.Source is FrameworkElement source)
                    {
                        SwitchFocusToControl(source, _expressionInputControlName);
                    }
                }
                else
                {
                    bool expand;

                    if (keyData.Key == Key.Multiply)
                    {
                        expand = true;
                    }
                    else if (keyData.Key == Key.Divide)
                    {
                        expand = false;
                    }
                    else
                    {
                        return;
                    }

                    // HasFlag also accepts Control combined with other modifiers, unlike the
                    // exact-equality Control test used for Tab above.
                    if (keyData.Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        _treeRootItem.SetExpansion(expand);
                    }
                    else if (_treeSelectedItem != null)
                    {
                        _treeSelectedItem.SetExpansion(expand);
                    }
                }
            }
        }

        #region Tree Search

        /// <summary>
        /// Timer callback that empties the accumulated type-ahead text once _treeSearchTimeout
        /// milliseconds pass without a keystroke, so the next key starts a fresh search.
        /// </summary>
        private void ResetTreeSearchText(object state)
        {
            _treeSearchText = String.Empty;
        }

        /// <summary>
        /// Claims every text input reaching the tree and marks it handled, so typed characters
        /// always go to the type-ahead search, even when no match is then found.
        /// </summary>
        private bool CanPerformTreeTextSearch(object parameter)
        {
            if (parameter is ITextInputBehaviourParameter)
            {
                ((ITextInputBehaviourParameter)parameter).IsHandled = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Type-ahead search. Each keystroke re-arms the reset timer and appends to the accumulated
        /// text. Repeating one character searches for just that character, so pressing it again
        /// moves to the next item starting with it. When the current item still starts with the
        /// longer text, the selection stays. Otherwise the search runs onward from the current
        /// item, or from the root when nothing is selected.
        /// </summary>
        private void PerformTreeTextSearch(object parameter)
        {
            if (parameter is ITextInputBehaviourParameter data)
            {
                // Change(due, -1) schedules one firing _treeSearchTimeout milliseconds from now
                // with no repeat, so continued typing keeps postponing the reset.
                _treeSearchTimer.Change(_treeSearchTimeout, -1);
                _treeSearchText += data.Text;
                string searchText = _treeSearchText;

                // Example: typing "s" twice gives "ss", which equals new string('s', 2), so the
                // search uses "s" and steps to the next item beginning with "s". With "sh",
                // neither character repeats and the full text is used.
                if (data.Text.Length == 1 && searchText == new string(data.Text[0], searchText.Length))
                {
                    searchText = data.Text;
                }
                else if (_treeSelectedItem != null && _treeSelectedItem.IsMatch(searchText))
                {
                    // The current item already matches the extended prefix, so the selection stays
                    // put instead of jumping to a later match.
                    return;
                }

                // TextSearch begins just after the start item in tree order and wraps around. A
                // match causes its collapsed ancestors to be expanded before selection; no match
                // plays the asterisk sound.
                if ((_treeSelectedItem ?? _treeRootItem).TextSearch(searchText, _canExpressionTreeSearchExpandGroups, out ExpressionItemDescriptor item))
                {
                    // Expand parent items as required
                    for (ExpressionItemDescriptor parent = item.Parent; parent != null && !parent.IsExpanded; parent = parent.Parent)
                    {
                        parent.IsExpanded = true;
                    }

                    // BeginInvoke priority must be high enough to occur *after* Data Binding updates, but low enough to occur *before* the Tree has processed the item-expanded event
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Input, _setTreeSelectedItem, item);
                }
                else
                {
                    SystemSounds.Asterisk.Play();
                }
            }
        }

        /// <summary>
        /// Invoked through the dispatcher from PerformTreeTextSearch. It assigns a new one-element
        /// array so TreeSelectedItems reports a change even when the same item is found again.
        /// </summary>
        private void SetTreeSelectedItem(ExpressionItemDescriptor item)
        {
            TreeSelectedItems = new ExpressionItemDescriptor[] { item };
        }

        #endregion

        /// <summary>
        /// Clears through the TreeFilterCriteria property so that UpdateFilter runs. Does nothing
        /// when the criteria is already empty; IsTreeFiltered is left as it was.
        /// </summary>
        private void ClearTreeFilter(object parameter)
        {
            if (!String.IsNullOrEmpty(_treeFilterCriteria))
            {
                TreeFilterCriteria = string.Empty;
            }
        }

        /// <summary>
        /// Finds the named element in the window that contains source and focuses it. If there is
        /// no source, no window or no element with that name, focus is left where it is. The names
        /// used are _expressionInputControlName and _expressionTreeControlName.
        /// </summary>
        private void SwitchFocusToControl(FrameworkElement source, string controlName)
        {
            if (source != null)
            {
                Window parentWindow = source.GetAncestor<Window>();

                if (parentWindow != null)
                {
                    // FindName searches the window's name scope, so the named controls must be
                    // registered in that window's markup.
                    FrameworkElement control = parentWindow.FindName(controlName) as FrameworkElement;

                    if (control != null)
                    {
                        control.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Commit the current changes to the DesignExpression.
        /// NOTE: should only be executed when the OK command is executed, as changes are discarded if the property editor panel is closed with the cancel button or by some other methods.
        /// </summary>
        public void CommitChanges()
        {
            // Empty text on an expression that must hold a report measurement is replaced by a
            // zero size formatted by RSize in inches before it is written.
            string expressionText = _expressionText;
            if (String.IsNullOrEmpty(_expressionText) && _expression != null && _expression.IsRequiredReportUnitExpression())
            {
                expressionText = RSize.Format(0, RSizeUnit.Inches);
            }

            // When the editor was built from a property model, the value always goes through the
            // model, even though _expression may also be set. The direct write applies only to the
            // DesignExpression constructors.
            if (_propertyModel != null)
            {
                _propertyModel.Value = expressionText;
            }
            else if (_expression != null)
            {
                _expression.Expression = expressionText;
            }
        }

        /// <summary>
        /// Active only when constant validation was requested at construction; otherwise it returns
        /// an empty string. Example: "" fails with the field-required message, "Sum(x)" fails with
        /// the not-a-function message, and "=Sum(x)" passes. The ordinal StartsWith means a leading
        /// space before "=" also fails.
        /// </summary>
        private string RequiredExpressionValidation()
        {
            string returnValue = String.Empty;

            if (_isConstantValidationRequired)
            {
                // validate that a functional expression has been used, user should not be able to store a constant value
                if (String.IsNullOrEmpty(_expressionText))
                {
                    returnValue = ReportingResourceHelper.GetResourceString("ExpressionEditor_FieldRequired");
                }
                else if (!_expressionText.StartsWith("=", StringComparison.Ordinal))
                {
                    returnValue = ReportingResourceHelper.GetResourceString("ExpressionEditor_FieldNotFunction");
                }
            }

            return returnValue;
        }

        /// <summary>
        /// In rich-text mode, the document is first converted back into ExpressionText and any
        /// conversion error is returned. In plain mode, text that looks like a FlowDocument is
        /// checked to be a usable one. Only then does the expression validate the text; a null
        /// result means no error, which is also what comes back when there is no _expression.
        /// </summary>
        private string ExpressionValidation()
        {
            if (_editAsRichText)
            {
                // Passing false converts document to text, which is what the expression validator
                // below then checks.
                if (!UpdateRichText(false, out string errorMessage))
                {
                    return errorMessage;
                }
            }
            else if (FlowDocumentHelper.IsPossibleFlowDocument(ExpressionText))
            {
                // Ensure that any RichText has a usable version stored,
                // including any conversion of plain text to a FlowDocument
                if (!FlowDocumentHelper.IsValidDocument(ExpressionText, out FlowDocumentHelper.FlowDocumentResult result))
                {
                    return BuildFlowDocumentErrorMessage(result);
                }
            }

            // Returns null both for a valid expression and when no DesignExpression exists.
            // Callers treat null and empty as success.
            return _expression?.ValidateExpression(ExpressionText);
        }

        /// <summary>
        /// Builds one headline by priority: invalid XAML first, then UI containers, then any other
        /// status. A blank line, a title line and each error message on its own line follow. The
        /// status is a flags value, so a result with both the InvalidXaml and UiContainer flags
        /// reports only the InvalidXaml headline.
        /// </summary>
        private static string BuildFlowDocumentErrorMessage(FlowDocumentHelper.FlowDocumentResult result)
        {
            string errorMessage;

            if (result.Status == FlowDocumentHelper.FlowDocumentResult.FlowDocumentStatus.ValidFlowDocument)
            {
                // Valid should never reach this point, but if it does we should just fall through with no message
                errorMessage = null;
            }
            else
            {
                StringBuilder sb = new StringBuilder();

                // HasFlag is used because several problem flags can be set together; this if/else
                // chain picks just one of them for the headline.
                if (result.Status.HasFlag(FlowDocumentHelper.FlowDocumentResult.FlowDocumentStatus.InvalidXaml))
                {
                    sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_FlowDocument_InvalidXaml"));
                }
                else if (result.Status.HasFlag(FlowDocumentHelper.FlowDocumentResult.FlowDocumentStatus.UiContainer))
                {
                    sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_FlowDocument_HasUiContainers"));
                }
                else
                {
                    sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_FlowDocument_HasUnsupported"));
                }

                sb.AppendLine();
                sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_FlowDocument_ErrorMesssagesTitle"));
                // Join places no line break after the last message, so the text ends with the
                // final error message.
                sb.Append(String.Join(Environment.NewLine, result.ErrorMessages));

                errorMessage = sb.ToString();
            }

            return errorMessage;
        }

        /// <summary>
        /// Only in plain-text mode with a non-empty selection, since partial validation works on
        /// character offsets into _expressionText.
        /// </summary>
        private bool CanExecuteValidateSelection(object parameter)
        {
            return !_editAsRichText && SelectionLength > 0;
        }

        /// <summary>
        /// A selection covering the whole text runs the normal full validation. Otherwise the
        /// selected range is checked on its own through ValidatePartialExpression, which may move
        /// or resize the range. When that check passes, the returned range becomes the new
        /// selection, so the user sees exactly what was validated.
        /// </summary>
        private void ValidateSelection(object parameter)
        {
            if (!_editAsRichText)
            {
                // If entire expression is selected, validate expression as a whole
                if (SelectionStart == 0 && (SelectionLength == _expressionText.Length || SelectionLength == 0))
                {
                    // Full validation also applies when SelectionLength is zero at the start,
                    // although CanExecuteValidateSelection normally blocks empty selections.
                    DisplayExpressionValidationResult(ExpressionValidation(), false);
                }
                // Otherwise, only validate the required selected range
                else if (SelectionStart >= 0 && SelectionLength > 0)
                {
                    int start = SelectionStart;
                    int length = SelectionLength;
                    // start and length go in by reference; the validator may change them. They are
                    // applied only after a passing result, so a failure leaves the user's
                    // selection untouched.
                    string error = _expression.ValidatePartialExpression(_expressionText, ref start, ref length);

                    // DisplayExpressionValidationResult returns true only for a null or blank
                    // error, so the selection is updated on success only.
                    if (DisplayExpressionValidationResult(error, true))
                    {
                        _selectionStart = start;
                        _selectionLength = length;
                        OnNonEntityPropertyChanged("SelectionStart");
                        OnNonEntityPropertyChanged("SelectionLength");
                    }
                }
            }
        }

        /// <summary>
        /// Starts from a one-character range at the clicked offset and lets TryGetTokenBoundedRange
        /// widen it to the token around it; the widened range becomes the selection. When the
        /// lookup fails, the text box's own double-click selection stays.
        /// </summary>
        private void ExpressionTextDoubleClick(object parameter)
        {
            if (parameter is ITextSelectParameter data)
            {
                int start = data.SelectedCharacterOffset;
                int length = 1;

                // start and length are passed by reference and are read back only when the call
                // succeeds.
                if (DesignExpression.TryGetTokenBoundedRange(_expressionText, ref start, ref length))
                {
                    _selectionStart = start;
                    _selectionLength = length;

                    OnNonEntityPropertyChanged("SelectionStart");
                    OnNonEntityPropertyChanged("SelectionLength");
                }
            }
        }

        /// <summary>
        /// Claims Tab only when ExpressionKeyDown will do something with it. Ctrl+Tab is always
        /// claimed. Plain Tab is claimed unless the caret already sits at the end with no
        /// selection, and Shift+Tab unless it sits at position 0. Example: text of length 10, caret
        /// at 10, no selection: Tab is not claimed and normal focus movement happens; caret at 4:
        /// it is claimed.
        /// </summary>
        private bool CanExecuteExpressionKeyDown(object parameter)
        {
            if (parameter is IKeyBehaviorParameter data)
            {
                if (data.Key == Key.Tab)
                {
                    if (data.Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        data.IsHandled = true;
                        return true;
                    }

                    // Shift+Tab moves backwards, so its resting place is the start of the text;
                    // plain Tab moves forwards, so its resting place is the end.
                    int cursorPosition = data.Modifiers.HasFlag(ModifierKeys.Shift) ? 0 : _expressionText.Length;

                    // Any selection at all, or a caret anywhere other than the resting place,
                    // means there is still somewhere for Tab to move within the text.
                    if (_selectionLength > 0 || _selectionStart != cursorPosition)
                    {
                        data.IsHandled = true;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tab walks the placeholder ranges reported by TryCalculatePlaceholderRanges; each range
        /// is an (offset, length) pair. Ctrl+Tab moves focus to the tree, Shift+Tab selects the
        /// previous placeholder and plain Tab the next. With nothing in that direction, the caret
        /// goes to the start or the end.
        /// </summary>
        private void ExpressionKeyDown(object parameter)
        {
            if (parameter is IKeyBehaviorParameter data)
            {
                if (data.Key == Key.Tab)
                {
                    IList<Tuple<int,int>> placeholders;

                    if (data.Modifiers.HasFlag(ModifierKeys.Control))
                    {
                        // swap focus to the tree
                        if (data.EventArgs.Source is FrameworkElement source)
                        {
                            SwitchFocusToControl(source, _expressionTreeControlName);
                        }
                    }
                    else if (data.Modifiers.HasFlag(ModifierKeys.Shift))
                    {
                        // A failed placeholder scan counts as no placeholders, so Shift+Tab then
                        // moves the caret to position 0.
                        if (!DesignExpression.TryCalculatePlaceholderRanges(_expressionText, out placeholders))
                        {
                            placeholders = new Tuple<int, int>[0];
                        }

                        // Selects the placeholder whose end lies closest at or before the
                        // selection start. Example: placeholders (2,3) and (8,4) with the
                        // selection starting at 14 have ends 5 and 12, distances 9 and 2, so (8,4)
                        // is selected. matchOffset starts at the text length, the largest distance
                        // possible.
                        int matchOffset = _expressionText.Length;
                        Tuple<int, int> lastMatch = new Tuple<int, int>(0, 0);

                        foreach (Tuple<int, int> placeholder in placeholders)
                        {
                            int matchEnd = placeholder.Item1 + placeholder.Item2;
                            if (matchEnd <= _selectionStart)
                            {
                                int newOffset = _selectionStart - matchEnd;

                                if (newOffset < matchOffset)
                                {
                                    matchOffset = newOffset;
                                    lastMatch = placeholder;
                                }
                            }
                        }

                        // lastMatch keeps its (0,0) seed when no placeholder ends before the
                        // caret, and in that case the caret goes to the start of the text.
                        if (lastMatch.Item2 > 0)
                        {
                            SelectionStart = lastMatch.Item1;
                            SelectionLength = lastMatch.Item2;
                        }
                        else
                        {
                            SelectionLength = 0;
                            SelectionStart = 0;
                        }
                    }
                    else
                    {
                        if (!DesignExpression.TryCalculatePlaceholderRanges(_expressionText, out placeholders))
                        {
                            placeholders = new Tuple<int, int>[0];
                        }

                        // Selects the first placeholder, in list order, that starts strictly after
                        // the current selection end. Example: a selection (2,3) ends at 5; a
                        // placeholder at (8,4) starts after 5 and becomes the selection, while one
                        // starting exactly at 5 would be skipped.
                        int prevPlacholderEnd = _selectionStart + _selectionLength;
                        bool match = false;

                        foreach (Tuple<int, int> placeholder in placeholders)
                        {
                            // Strict less-than means that the placeholder currently selected,
                            // which starts before its own end, is never picked again.
                            if (prevPlacholderEnd < placeholder.Item1)
                            {
                                SelectionStart = placeholder.Item1;
                                SelectionLength = placeholder.Item2;

                                match = true;
                                break;
                            }
                        }

                        // No later placeholder: the caret moves to the end of the text, where
                        // CanExecuteExpressionKeyDown will then release Tab for normal focus
                        // movement.
                        if (!match)
                        {
                            SelectionLength = 0;
                            SelectionStart = _expressionText.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the current selection with fragment and then selects either the fragment's
        /// first placeholder or the whole inserted fragment. Null or blank fragments are ignored.
        /// When the text left after removing the selection is blank, the fragment becomes a new
        /// expression with a leading "=".
        /// </summary>
        private void InsertExpression(string fragment)
        {
            if (string.IsNullOrWhiteSpace(fragment))
            {
                return;
            }

            int selectionStart = _selectionStart;
            // By default the selection covers the whole inserted fragment, starting where the old
            // selection began.
            int selectionLength = fragment.Length;
            string expressionText = _expressionText;
            bool selectValue = false;

            // Placeholder offsets are relative to the fragment, so they are shifted by the
            // insertion point. Example: caret at 4 and a fragment whose first placeholder is
            // reported at (4,10): the new selection is (8,10).
            if (DesignExpression.TryCalculatePlaceholderRanges(fragment, out IList<Tuple<int, int>> placeholders))
            {
                Tuple<int, int> selectedRange = placeholders[0];
                selectionStart += selectedRange.Item1;
                selectionLength = selectedRange.Item2;
                selectValue = true;
            }

            // The removal and the insert below both use the old selection start, so the fragment
            // lands exactly where the replaced selection began.
            if (_selectionLength > 0)
            {
                expressionText = expressionText.Remove(_selectionStart, _selectionLength);
            }

            // Any blank remainder is thrown away, and the "=" prefix shifts the text by one
            // character. A placeholder selection therefore moves one place right; otherwise the
            // selection grows by one so that it also takes in the added "=".
            if (string.IsNullOrWhiteSpace(expressionText))
            {
                // Empty and whitespace-only expressions are not valid, so just set to new expression
                expressionText = "=" + fragment;
                if (selectValue)
                {
                    ++selectionStart;
                }
                else
                {
                    ++selectionLength;  // Simple VB identifiers don't have  = stripped. But this increment is only approximate.
                }
            }
            else
            {
                // Insert uses the old start against the already-shortened text, which is right
                // because the removed range began at that same position.
                expressionText = expressionText.Insert(_selectionStart, fragment);
            }

            // The text is set before the selection, because the new selection offsets refer to the
            // new text.
            ExpressionText = expressionText;
            SelectionStart = selectionStart;
            SelectionLength = selectionLength;
        }

        /// <summary>
        /// Pairs each handler with its CanExecute check. Handlers without a check are always
        /// enabled and do their own type tests on the parameter.
        /// </summary>
        private void InitialiseCommands()
        {
            ValidateSelectionCommand = new DelegateCommand(ValidateSelection, CanExecuteValidateSelection);
            ExpressionTextDoubleClickCommand = new DelegateCommand(ExpressionTextDoubleClick);
            ExpressionKeyDownCommand = new DelegateCommand(ExpressionKeyDown, CanExecuteExpressionKeyDown);
            ExpressionClickCommand = new ExpressionMouseButtonClickHander(this);
            TreeKeyDownCommand = new DelegateCommand(ProcessTreeKeyDown, CanProcessTreeKeyDown);
            TreeTextSearchCommand = new DelegateCommand(PerformTreeTextSearch, CanPerformTreeTextSearch);
            ClearTreeFilterCommand = new DelegateCommand(ClearTreeFilter);
        }

        #region Tree 

        /// <summary>
        /// Adds the root groups in a fixed display order. AddRootItemGroup leaves empty groups out
        /// of the tree but always returns them, so the stored group fields are never null
        /// afterwards, which HasFields and the sort setters rely on. The list is then wrapped in
        /// the hidden root group, the filter state is restored, the stopped search timer is created
        /// and the dispatcher callback is cached.
        /// </summary>
        private void InitialiseTree()
        {
            // Starts the help panel blank until a tree selection arrives.
            ItemTitle = string.Empty;
            ItemDescription = string.Empty;
            _rootItems = new List<ExpressionItemDescriptor>();

            // user items
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_UserNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_UserNode_Description",
                helpTag: "USER",
                items: CreateDescriptorItemsFromStrings(DesignerUtility.StaticLists.UserList));

            // globals items
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_GlobalNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_GlobalNode_Description",
                helpTag: "GLOBAL",
                items: CreateDescriptorItemsFromStrings(_isQueryParameterExpression
                    ? DesignerUtility.StaticLists.QueryParameterGlobalsList
                    : DesignerUtility.StaticLists.GlobalsList));

            // fields
            _fieldsGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_FieldsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_FieldsNode_Description",
                helpTag: "FIELDS",
                items: CreateFieldItemDescriptors(),
                canSortChildren: true,
                sortChildren: _isFieldsOrderAlphabetical);

            // parent fields
            _parentFieldsGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ParentFieldsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ParentFieldsNode_Description",
                helpTag: "PARENTFIELDS",
                items: CreateParentFieldItemDescriptors(),
                canSortChildren: true,
                sortChildren: _isFieldsOrderAlphabetical);

            // scoped fields/ scopes
            CreateScopeItemsDescriptors(out IList<ExpressionItemDescriptor> scopedFieldItems, out IList<ExpressionItemDescriptor> scopeItems);

            // The Scoped Fields root lists one group per scope; the actual field lists live one
            // level down and are built only when a scope group is first opened.
            _scopedFieldsGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ScopedFieldsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ScopedFieldsNode_Description",
                helpTag: "SCOPEFIELDS",
                items: scopedFieldItems);

            // Enables sorting on each scope group's field list and applies the current field-order
            // preference. Later toggles use the overload that changes only SortChildren.
            _scopedFieldsGroup.UpdateGrandchildSorting(canSort: true, sortChildren: _isFieldsOrderAlphabetical);

            // shared parameters and settings
            CreateSharedParametersAndSettingsItemDescriptors(out IList<ExpressionItemDescriptor> sharedParamItems, out IList<ExpressionItemDescriptor> sharedSettingItems);

            // Shared parameters and settings come from ReportingDataProvider rather than from the
            // report, so they can appear even when _expression is null.
            _sharedParametersGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_SharedParametersNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_SharedParametersNode_Description",
                helpTag: "SHAREDPARAMETERS",
                items: sharedParamItems,
                canSortChildren: true,
                sortChildren: _isParametersAndSettingsOrderAlphabetical);

            // parameters
            _parametersGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ParametersNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ParametersNode_Description",
                helpTag: "PARAMETERS",
                items: CreateReportParameterItemDescriptors(),
                canSortChildren: true,
                sortChildren: _isParametersAndSettingsOrderAlphabetical);

            // shared settings
            _sharedSettingsGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_SharedSettingsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_SharedSettingsNode_Description",
                helpTag: "SHAREDSETTINGS",
                items: sharedSettingItems,
                canSortChildren: true,
                sortChildren: _isParametersAndSettingsOrderAlphabetical);

            // report settings
            _settingsGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ReportSettingsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ReportSettingsNode_Description",
                helpTag: "SETTINGS",
                items: CreateReportSettingItemDescriptors(),
                canSortChildren: true,
                sortChildren: _isParametersAndSettingsOrderAlphabetical);

            // code
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_CodeNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_CodeNode_Description",
                helpTag: "CODE",
                items: CreateCodeItemDescriptors());

            // class instances
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ClassInstancesNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ClassInstancesNode_Description",
                helpTag: "CLASSINSTANCES",
                items: CreateClassInstanceItemDescriptors());

            // static classes
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_StaticClassesNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_StaticClassesNode_Description",
                helpTag: "STATICCLASSES",
                items: CreateStaticClassItemDescriptors());

            // functions
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_FunctionsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_FunctionsNode_Description",
                helpTag: "FUNCTIONS",
                items: CreateFunctionItemDescriptors());

            // aggregate functions
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_AggregateFunctionsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_AggregateFunctionsNode_Description",
                helpTag: "AGGREGATE",
                items: CreateAggregateFunctionItemDescriptors());

            // scopes
            _scopesGroup = AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ScopesNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ScopesNode_Description",
                helpTag: "SCOPES",
                items: scopeItems,
                canSortChildren: true,
                sortChildren: true);    //because it is not built from DesignDataSetDef, so there is no IsFieldsOrderAlphabetical load set up.

            // The Scopes root itself always sorts scope names. The field lists under each scope
            // follow the user's field-order preference, like the Fields group.
            _scopesGroup.UpdateGrandchildSorting(canSort: true, sortChildren: _isFieldsOrderAlphabetical);

            // named value items
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_NamedValuesNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_NamedValuesNode_Description",
                helpTag: "NAMEDVALUES",
                items: CreateNamedValueItemDescriptors());

            // operators
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_OperatorsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_OperatorsNode_Description",
                helpTag: "OPERATORS",
                items: CreateDescriptorItemsFromStrings(DesignerUtility.StaticLists.OperatorList));

            // constants
            AddRootItemGroup(
                titleResourceKey: "ExpressionEditor_ConstantsNode_DisplayName",
                descriptionResourceKey: "ExpressionEditor_ConstantsNode_Description",
                helpTag: "CONSTANTS",
                items: CreateConstantItemDescriptors());

            // Create root group for tree display
            _treeRootItem = new ExpressionItemGroup(_rootItems);
            // The saved filter flag is restored, but the criteria starts empty, so the tree opens
            // unfiltered until text is entered.
            _isTreeFiltered = ReportDesignerSettings.Instance.EnableExpressionTreeItemsFilter;
            _treeFilterCriteria = string.Empty;

            _treeSearchText = String.Empty;
            // A due time and period of -1 create the timer stopped; PerformTreeTextSearch arms it
            // with each keystroke.
            _treeSearchTimer = new Timer(ResetTreeSearchText, null, -1, -1);

            // Cached as a typed delegate, so Dispatcher.BeginInvoke can be handed a Delegate
            // together with the found item as its argument.
            _setTreeSelectedItem = SetTreeSelectedItem;
        }

        private ExpressionItemGroup AddRootItemGroup(string titleResourceKey, string descriptionResourceKey, string helpTag, IList<ExpressionItemDescriptor> items)
        {
            return AddRootItemGroup(titleResourceKey, descriptionResourceKey, helpTag, items, false, false);
        }

        /// <summary>
        /// Builds a root group with localised title and description and stores the help tag in Tag,
        /// which TreeSelectionChangedCmd uses to recognise root groups. A group whose item list is
        /// null or empty is still returned but not added to the tree.
        /// </summary>
        private ExpressionItemGroup AddRootItemGroup(string titleResourceKey, string descriptionResourceKey, string helpTag, IList<ExpressionItemDescriptor> items, bool canSortChildren, bool sortChildren)
        {
            ExpressionItemGroup group = new ExpressionItemGroup(
                displayName: ReportingResourceHelper.GetResourceString(titleResourceKey),
                description: ReportingResourceHelper.GetResourceString(descriptionResourceKey),
                children: items)
            {
                Tag = helpTag,
                CanSort = canSortChildren,
                SortChildren = sortChildren
            };

            // Empty groups are skipped here, so, for example, a report without settings shows no
            // Report Settings node at all.
            if (items != null && items.Count > 0)
            {
                _rootItems.Add(group);
            }

            return group;
        }

        /// <summary>
        /// Picks the data set to list. Inside a data region it is that region's data set; for a
        /// no-rows message it is the enclosing region's. Outside a region, the data set definition
        /// the expression belongs to is used, for example when editing its filters. With neither,
        /// BuildDataSetFields gets null and returns no items.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateFieldItemDescriptors()
        {
            if (HideFieldsAndAggregateFunctions || _expression == null)
            {
                return new ExpressionItemDescriptor[0];
            }

            DesignDataSetDefn dataSetDef = null;
            ObservableItem item;

            if (_expression.TryFindAncestor(typeof(DesignDataRegion), out item))
            {
                DesignDataRegion dataRegion = item as DesignDataRegion;

                // A no-rows message with no outer data region yields no fields at all.
                if (!ModifyExpressionScope(ref dataRegion))
                {
                    return new ExpressionItemDescriptor[0];
                }

                dataSetDef = dataRegion.DataSetDefn;
            }
            else if (_expression.TryFindAncestor(typeof(DesignDataSetDefn), out item))
            {
                // If in the data set def properties (e.g.Filters), get fields from the data set that use this expression
                dataSetDef = item as DesignDataSetDefn;
            }

            // Items insert as "Fields!" plus the field name, and "Fields(name)" is appended when
            // at least one field exists.
            return BuildDataSetFields(dataSetDef, "Fields!", "Fields(name)");
        }

        /// <summary>
        /// Lists the data set of the data region that encloses the expression's own data region,
        /// two region levels out. An expression in a top-level region gets no parent fields. For a
        /// no-rows message, ModifyExpressionScope moves one level further out.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateParentFieldItemDescriptors()
        {
            if (HideFieldsAndAggregateFunctions || _expression == null)
            {
                return new ExpressionItemDescriptor[0];
            }

            DesignDataSetDefn dataSetDef = null;
            ObservableItem item;

            // Try to get the parent data set fields
            if (_expression.TryFindAncestor(typeof(DesignDataRegion), out item))
            {
                DesignDataRegion dataRegion = item as DesignDataRegion;

                // The search starts from the found region, so the region found here is a
                // different, outer one.
                if (dataRegion.TryFindAncestor(typeof(DesignDataRegion), out item))
                {
                    dataRegion = item as DesignDataRegion;

                    if (!ModifyExpressionScope(ref dataRegion))
                    {
                        return new ExpressionItemDescriptor[0];
                    }

                    if (dataRegion.DataSetDefn != null)
                    {
                        dataSetDef = dataRegion.DataSetDefn;
                    }
                }
            }

            // Items insert as "ParentFields!" plus the field name, and "ParentFields(name)" is
            // appended when fields exist.
            return BuildDataSetFields(dataSetDef, "ParentFields!", "ParentFields(name)");
        }

        /// <summary>
        /// Makes one descriptor per field in key order of the data set's Fields: the expression is
        /// the prefix plus the field name, shown as "DisplayName (expression)" when the field has a
        /// display name. Example: prefix "Fields!", field Amount with display name Total gives
        /// "Fields!Amount" shown as "Total (Fields!Amount)". The collection function is appended
        /// only when one is given and at least one field exists.
        /// </summary>
        private IList<ExpressionItemDescriptor> BuildDataSetFields(DesignDataSetDefn dataSetDef, string fieldPrefix, string collectionFunctionName)
        {
            List<ExpressionItemDescriptor> fieldItems = new List<ExpressionItemDescriptor>();

            if (dataSetDef != null)
            {
                DesignDataSourceDefn dataSource = dataSetDef.Query.DataSourceDefn;
                // Column metadata comes from running DesignerUtility.GetQueryColumns against the
                // data set's data source, query text and parameters. It is used only to fill in
                // missing field descriptions, and a null result skips that step.
                List<DesignerUtility.QueryColumn> queryColumns = DesignerUtility.GetQueryColumns(
                    dataSource.ConnectionProperties.DataProvider,
                    dataSource.ConnectionProperties.ConnectString.Expression.ToString(),
                    dataSetDef.Query.CommandText.Expression,
                    dataSetDef.Query.QueryParameters,
                    false,
                    true);
                DesignFields fields = dataSetDef.Fields;

                foreach (string key in fields.Keys)
                {
                    DesignField field = fields[key];
                    string description = field.Description;
                    string fieldDisplayName = field.DisplayName;

                    // Fall back to the query column description when the field has none
                    if (queryColumns != null && string.IsNullOrEmpty(description))
                    {
                        // The loop does not stop at the first hit, so when several columns share a
                        // name the last one's description is kept.
                        foreach (DesignerUtility.QueryColumn column in queryColumns)
                        {
                            if (column.Name == field.Name)
                            {
                                description = column.Description;
                            }
                        }
                    }

                    // The prefix is used as given, so scope groups can pass "Scope!Fields!" and
                    // get "Scope!Fields!Amount".
                    string expression = fieldPrefix + field.Name;
                    string displayName = string.IsNullOrWhiteSpace(fieldDisplayName)
                        ? expression
                        : string.Format(CultureInfo.InvariantCulture, "{0} ({1})", fieldDisplayName, expression);

                    fieldItems.Add(new ExpressionItemDescriptor(expression, displayName, description));
                }

                // Scope and scoped-field child lists pass null here, so the collection function
                // appears only at the top level of Fields and Parent Fields.
                if (!string.IsNullOrEmpty(collectionFunctionName))
                {
                    AddCollectionsFunction(fieldItems, collectionFunctionName);
                }
            }

            return fieldItems.ToArray();
        }

        /// <summary>
        /// For a no-rows message, replaces the data region with its nearest enclosing data region
        /// and returns true, or returns false when there is none; callers then return no items.
        /// Every other expression keeps its region and gets true.
        /// </summary>
        private bool ModifyExpressionScope(ref DesignDataRegion dataRegion)
        {
            DesignDataRegion parentDataRegion = null;

            if (_isNoRowsMessage == true)
            {
                // if the expression is in the 'no rows' message take the field source from the parent data region.

                if (dataRegion.TryFindAncestor<DesignDataRegion>(out parentDataRegion))
                {
                    dataRegion = parentDataRegion;
                    return true;
                }
                else
                {
                    // can't find a data region to replace with, this means report is corrupt and we should return error.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks from the expression up through every DesignParent to the top. On the way it
        /// collects scope groups (groupings, data regions, data sets) and scoped-field groups
        /// (filters, sorts, lists and other data regions). The type tests run in order, so
        /// DesignList, DesignMatrix and DesignChart get their own branches before the general
        /// DesignDataRegion branch. "ScopedFields(scope, name)" is appended when any scoped-field
        /// group was added.
        /// </summary>
        private void CreateScopeItemsDescriptors(out IList<ExpressionItemDescriptor> scopedFieldItems, out IList<ExpressionItemDescriptor> scopeItems)
        {
            if (HideFieldsAndAggregateFunctions || _expression == null)
            {
                scopedFieldItems = new ExpressionItemDescriptor[0];
                scopeItems = new ExpressionItemDescriptor[0];
                return;
            }

            BaseDesignItem oParent = _expression;
            scopedFieldItems = new List<ExpressionItemDescriptor>();
            scopeItems = new List<ExpressionItemDescriptor>();

            // For a no-rows message the walk starts at the parent of the enclosing data region, so
            // that region contributes neither a scope nor scoped fields.
            if (_isNoRowsMessage == true)
            {
                // if the expression is in the 'no rows' message take the scope from the parent data region.
                DesignDataRegion dataRegion;

                if (oParent.TryFindAncestor<DesignDataRegion>(out dataRegion))
                {
                    oParent = dataRegion.DesignParent;
                }
            }
                        
            // Each ancestor may add entries, so nearer scopes come before outer ones in the
            // unsorted lists.
            while (oParent != null)
            {
                // Filters and sorts contribute a group named with the "Current" alias rather than
                // a real scope name.
                if (oParent is DesignFilter dataFilter)
                {
                    AddScopedFieldsGroup(scopedFieldItems, dataFilter);
                }
                else if (oParent is DesignSortBy dataSort)
                {
                    AddScopedFieldsGroup(scopedFieldItems, dataSort);
                }
                else if (oParent is DesignTableGroup dynamicGroup)
                {
                    AddScopeGroup(scopeItems, dynamicGroup.Grouping);
                }
                else if (oParent is DesignDetails)
                {
                    // Table details add the grouping of every table group in the parent table,
                    // then the details row grouping.
                    DesignDetails table = (DesignDetails)oParent;

                    if (table.DesignParent is DesignTable)
                    {
                        foreach (DesignTableGroup group in ((DesignTable)(table.DesignParent)).Groups)
                        {
                            AddScopeGroup(scopeItems, group.Grouping);
                        }
                    }

                    AddScopeGroup(scopeItems, table.RowGrouping);
                }
                else if (oParent is DesignList list)
                {
                    // A list contributes its grouping as a scope, itself as a scope, and itself as
                    // a scoped-field source.
                    AddScopeGroup(scopeItems, list.ListGrouping);
                    AddScopeGroup(scopeItems, list);
                    AddScopedFieldsGroup(scopedFieldItems, list);
                }
                else if (oParent is DesignMatrix || oParent is DesignChart)
                {
                    // Matrix and chart data regions contribute no scopes or scoped fields
                }
                else if (oParent is DesignDataRegion dataRegion)
                {
                    // Other data regions become both a scope and a scoped-field source under their
                    // own name.
                    AddScopeGroup(scopeItems, dataRegion);
                    AddScopedFieldsGroup(scopedFieldItems, dataRegion);
                }
                else if (oParent is DesignReport)
                {
                    DesignReport report = (DesignReport)oParent;

                    // Data sets that ReportingDataProvider reports as internal are not offered as
                    // scopes.
                    foreach (DesignDataSetDefn dataSetDef in report.DataSetDefinitions)
                    {
                        if (!ReportingDataProvider.IsInternalDataSet(dataSetDef.Name))
                        {
                            AddScopeGroup(scopeItems, dataSetDef);
                        }
                    }
                }

                oParent = oParent.DesignParent;
            }

            // Not sorted to the end by position: CompareTo always places collection functions last
            // when the group is sorted.
            AddCollectionsFunction(scopedFieldItems, "ScopedFields(scope, name)");
        }

        /// <summary>
        /// Adds a lazily filled, non-insertable group for a scoped-field source. Data regions use
        /// their own name and a description formatted with it; filters and sorts use the "Current"
        /// alias. Any other item, or an empty name, adds nothing.
        /// </summary>
        private void AddScopedFieldsGroup(IList<ExpressionItemDescriptor> scopedFieldItems, BaseDesignItem fieldProvider)
        {
            string scopeName = null;
            string description = null;

            if (fieldProvider is DesignDataRegion dataRegion)
            {
                scopeName = dataRegion.Name;
                description = String.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopedFieldsNode_DataRegionDescription"), scopeName);
            }
            else if (fieldProvider is DesignFilter || fieldProvider is DesignSortBy)
            {
                scopeName = _currentScopeNameAlias;
                description = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopedFieldsNode_CurrentDataRegionDescription");
            }

            // The fields themselves are not built here: the group keeps fieldProvider as context
            // and calls CreateScopeFieldItems the first time its children are read.
            if (!String.IsNullOrEmpty(scopeName) && !String.IsNullOrEmpty(description))
            {
                scopedFieldItems.Add(new ExpressionItemGroup(scopeName, description, fieldProvider, CreateScopeFieldItems));
            }
        }

        /// <summary>
        /// Runs when a scoped-field group is first opened. It resolves the scope name and data set
        /// from the context and builds fields prefixed "&lt;scope&gt;!Fields!", for example
        /// "Current!Fields!Amount" under a filter. A filter outside any data region may fall back
        /// to an enclosing data set definition; a sort there yields nothing.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateScopeFieldItems(object context)
        {
            string scopeName = null;
            DesignDataSetDefn dataSetDef = null;
            DesignDataRegion dataRegion = context as DesignDataRegion;

            if (dataRegion != null)
            {
                scopeName = dataRegion.Name;
                dataSetDef = dataRegion.DataSetDefn;
            }
            else
            {
                DesignFilter filter = context as DesignFilter;

                if (filter != null)
                {
                    scopeName = _currentScopeNameAlias;

                    // The nearest enclosing data region wins over a data set definition when both
                    // enclose the filter.
                    if (filter.TryFindAncestor<DesignDataRegion>(out DesignDataRegion scopingRegion))
                    {
                        dataSetDef = scopingRegion.DataSetDefn;
                    }
                    else if (filter.TryFindAncestor<DesignDataSetDefn>(out DesignDataSetDefn tablixSetDef))
                    {
                        dataSetDef = tablixSetDef;
                    }
                }
                else
                {
                    DesignSortBy sortBy = context as DesignSortBy;

                    if (sortBy != null)
                    {
                        scopeName = _currentScopeNameAlias;

                        if (sortBy.TryFindAncestor<DesignDataRegion>(out DesignDataRegion scopingRegion))
                        {
                            dataSetDef = scopingRegion.DataSetDefn;
                        }
                    }
                }
            }

            // Both a scope name and a data set are required; otherwise the group expands to
            // nothing. No collection function is added at this level.
            if (!String.IsNullOrEmpty(scopeName) && dataSetDef != null)
            {
                return BuildDataSetFields(dataSetDef, scopeName + "!Fields!", null);
            }
            else
            {
                return new ExpressionItemDescriptor[0];
            }
        }

        /// <summary>
        /// Adds an insertable, lazily filled group whose expression is the scope name and whose
        /// label adds a type text, giving "scopeName (type)". Groupings count only when populated,
        /// and their type text depends on what owns them. Anything that does not resolve to a data
        /// set adds nothing.
        /// </summary>
        private void AddScopeGroup(IList<ExpressionItemDescriptor> scopeItems, BaseDesignItem scopeItem)
        {
            string scopeName = null;
            string scopeType = scopeItem.ObjectTypeText;
            DesignDataSetDefn dataSetDef = null;

            if (scopeItem is DesignDataSetDefn sharedSetDef)
            {
                scopeName = sharedSetDef.Name;
                dataSetDef = sharedSetDef;
            }
            else if (scopeItem is DesignDataRegion dataRegion)
            {
                scopeName = dataRegion.Name;
                dataSetDef = dataRegion.DataSetDefn;
            }
            else if (scopeItem is DesignGrouping scopeGrouping)
            {
                // An unpopulated grouping leaves dataSetDef null and is skipped below.
                if (scopeGrouping.IsPopulated == true)
                {
                    scopeName = scopeGrouping.Name;

                    // A grouping's fields come from its nearest enclosing data region. Without
                    // one, dataSetDef is null and no scope is added.
                    dataSetDef = scopeGrouping.TryFindAncestor<DesignDataRegion>(out dataRegion) ? dataRegion.DataSetDefn : null;

                    BaseDesignItem parentObject = scopeItem.DesignParent;

                    // Owner types not listed here keep the grouping's own ObjectTypeText as the
                    // type label.
                    if (parentObject is DesignTableGroup)
                    {
                        scopeType = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_TableGroupingDisplayName");
                    }
                    else if (parentObject is DesignDetails)
                    {
                        scopeType = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_GlobalTableGroupingDisplayName");
                    }
                    else if (parentObject is DesignList)
                    {
                        scopeType = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_ListGroupingDisplayName");
                    }
                    else if (parentObject is DesignDynamicColumns)
                    {
                        scopeType = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_MatrixColumnGroupingDisplayName");
                    }
                    else if (parentObject is DesignDynamicRows)
                    {
                        scopeType = ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_MatrixRowGroupingDisplayName");
                    }
                }
            }

            // The group keeps the data set as context; CreateScopeItems builds its field list when
            // it is first opened.
            if (dataSetDef != null)
            {
                string displayName = string.Format("{0} ({1})", scopeName, scopeType);
                string description = String.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ExpressionEditor_ScopesNode_ScopeGroupDescriptionFormat"), scopeName);
                scopeItems.Add(new ExpressionItemGroup(scopeName, displayName, description, dataSetDef, CreateScopeItems));
            }
        }

        /// <summary>
        /// Children of a scope group: the data set's fields with the plain "Fields!" prefix and no
        /// collection function.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateScopeItems(object context)
        {
            DesignDataSetDefn dataSetDef = context as DesignDataSetDefn;

            if (dataSetDef != null)
            {
                return BuildDataSetFields(dataSetDef, "Fields!", null);
            }
            else
            {
                return new ExpressionItemDescriptor[0];
            }
        }

        /// <summary>
        /// Each shared setting gives three items: its value (with ".Value(index)" when multivalue),
        /// ".Prompt" and ".DisplayValue". Each shared parameter gives two, under the same
        /// "Parameters!" prefix that report parameters use. Shared parameters whose name matches a
        /// non-shared report parameter are marked masked, which wraps their description in the
        /// masked-parameter tooltip. Each list gets its collection function when not empty.
        /// </summary>
        private void CreateSharedParametersAndSettingsItemDescriptors(out IList<ExpressionItemDescriptor> paramItems, out IList<ExpressionItemDescriptor> settingItems)
        {
            List<ExpressionItemDescriptor> pItems = new List<ExpressionItemDescriptor>();
            List<ExpressionItemDescriptor> sItems = new List<ExpressionItemDescriptor>();
            IList<ReportParameter> allParameters;
            IList<ReportSettingDefinition> allSettings;

            ReportingDataProvider.GetAllSharedParametersAndSettings(true, out allParameters, out allSettings);

            foreach (ReportSettingDefinition setting in allSettings)
            {
                // Example: a multivalue shared setting Region inserts
                // "SharedSettings!Region.Value(index)", and a single-value one inserts
                // "SharedSettings!Region".
                string value = setting.IsMultivalue
                    ? String.Format("SharedSettings!{0}.Value(index)", setting.Name)
                    : String.Format("SharedSettings!{0}", setting.Name);
                string prompt = String.Format("SharedSettings!{0}.Prompt", setting.Name);
                string displayValue = String.Format("SharedSettings!{0}.DisplayValue", setting.Name);

                sItems.Add(new ExpressionItemDescriptor(value, value, setting.Description));
                sItems.Add(new ExpressionItemDescriptor(prompt, prompt, setting.Description));
                sItems.Add(new ExpressionItemDescriptor(displayValue, displayValue, setting.Description));
            }

            AddCollectionsFunction(sItems, "SharedSettings(name)");

            List<string> reportNames = GetReportParameterNames();

            foreach (ReportParameter param in allParameters)
            {
                // Example: if the report defines its own non-shared parameter Region, both Region
                // items from the shared list are marked masked.
                bool isMasked = reportNames.Contains(param.Name.ToString());           // mask off shared parameters if report has local parameter with same name

                string paramValue = param.MultiValue
                    ? String.Format("Parameters!{0}.Value(index)", param.Name)
                    : String.Format("Parameters!{0}", param.Name);

                ExpressionItemDescriptor pItem = new ExpressionItemDescriptor(paramValue, paramValue, param.Prompt);

                pItem.IsMasked = isMasked;
                pItems.Add(pItem);

                string paramPrompt = String.Format("Parameters!{0}.Prompt", param.Name);
                ExpressionItemDescriptor pItem2 = new ExpressionItemDescriptor(paramPrompt, paramPrompt, param.Prompt);

                pItem2.IsMasked = isMasked;
                pItems.Add(pItem2);
            }

            AddCollectionsFunction(pItems, "Parameters(name)");

            paramItems = pItems.ToArray();
            settingItems = sItems.ToArray();
        }

        /// <summary>
        /// Names of the non-shared parameters of the report that encloses the expression; an empty
        /// list when there is no expression or no report.
        /// </summary>
        private List<string> GetReportParameterNames()
        {
            List<string> reportNames = new List<string>();

            if (_expression != null && _expression.TryFindAncestor(out DesignReport report))
            {
                foreach (DesignReportParameter repParam in report.DesignReportParameters.Items)
                {
                    if (!repParam.IsShared)
                    {
                        reportNames.Add(repParam.Name);
                    }
                }
            }

            return reportNames;
        }

        /// <summary>
        /// Lists only non-shared report parameters, each as a value item and a ".Prompt" item;
        /// shared ones appear in the shared group instead. "Parameters(name)" is appended when at
        /// least one parameter was added.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateReportParameterItemDescriptors()
        {
            // The report is searched for from the expression's DesignParent, whereas the code,
            // named value and parameter-name lookups start from the expression itself.
            if (_expression != null && _expression.DesignParent.TryFindAncestor(out DesignReport report))
            {
                List<ExpressionItemDescriptor> paramItems = new List<ExpressionItemDescriptor>();

                foreach (DesignReportParameter repParam in report.DesignReportParameters.Items)
                {
                    if (!repParam.IsShared)
                    {
                        string paramValue = repParam.IsMultiValue
                            ? String.Format("Parameters!{0}.Value(index)", repParam.Name)
                            : String.Format("Parameters!{0}", repParam.Name);
                        paramItems.Add(new ExpressionItemDescriptor(paramValue, paramValue, repParam.Prompt));

                        string paramPrompt = String.Format("Parameters!{0}.Prompt", repParam.Name);
                        paramItems.Add(new ExpressionItemDescriptor(paramPrompt, paramPrompt, repParam.Prompt));
                    }
                }

                AddCollectionsFunction(paramItems, "Parameters(name)");

                return paramItems.ToArray();
            }

            return new ExpressionItemDescriptor[0];
        }

        /// <summary>
        /// Like shared settings, each report setting gives value, ".Prompt" and ".DisplayValue"
        /// items, named by the dictionary key. Settings backed by a data provider setting also get
        /// ".Lookup(value)". Nothing is built when the report has no setting definitions.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateReportSettingItemDescriptors()
        {
            if (_expression != null && _expression.DesignParent.TryFindAncestor(out DesignReport report) && report.ReportSettingDefinitions.Count > 0)
            {
                List<ExpressionItemDescriptor> settingItems = new List<ExpressionItemDescriptor>();

                foreach (KeyValuePair<string, DesignReportSettingDefinition> setting in report.ReportSettingDefinitions)
                {
                    DesignReportSettingDefinition settingDef = setting.Value;
                    string settingValue = settingDef.IsMultivalue
                        ? String.Format("ReportSettings!{0}.Value(index)", setting.Key)
                        : String.Format("ReportSettings!{0}", setting.Key);

                    settingItems.Add(new ExpressionItemDescriptor(settingValue, settingValue, setting.Value.Description));

                    string settingPrompt = String.Format("ReportSettings!{0}.Prompt", setting.Key);
                    settingItems.Add(new ExpressionItemDescriptor(settingPrompt, settingPrompt, settingDef.Description));

                    string settingDisplayValue = String.Format("ReportSettings!{0}.DisplayValue", setting.Key);
                    settingItems.Add(new ExpressionItemDescriptor(settingDisplayValue, settingDisplayValue, settingDef.Description));

                    // Only settings with a DataProviderSetting offer Lookup; GetFunctionIndex
                    // ranks it last among a setting's items.
                    if (settingDef.DataProviderSetting != null)
                    {
                        string settingLookup = String.Format("ReportSettings!{0}.Lookup(value)", setting.Key);
                        settingItems.Add(new ExpressionItemDescriptor(settingLookup, settingLookup, settingDef.Description));
                    }
                }

                AddCollectionsFunction(settingItems, "ReportSettings(name)");

                return settingItems.ToArray();
            }

            return new ExpressionItemDescriptor[0];
        }

        /// <summary>
        /// MethodInfo.ToString gives "ReturnType Name(ParamTypes)"; cutting at the method name
        /// drops the return type. Example: "Int32 Add(Int32, Int32)" becomes "Code.Add(Int32,
        /// Int32)", inserted as shown, while the full signature is kept as the description.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateCodeItemDescriptors()
        {
            if (_expression != null && _expression.TryFindAncestor(out DesignReport report))
            {
                List<ExpressionItemDescriptor> codeItems = new List<ExpressionItemDescriptor>();

                foreach (MethodInfo method in report.DesignCode.Functions)
                {
                    string displayName = method.ToString();
                    // IndexOf finds the first occurrence of the name; when it is missing the whole
                    // string is kept.
                    int displayNameoffset = displayName.IndexOf(method.Name);

                    if (displayNameoffset > -1)
                    {
                        displayName = displayName.Substring(displayNameoffset);
                    }

                    string expression = string.Format(CultureInfo.InvariantCulture, "Code.{0}", displayName);
                    codeItems.Add(new ExpressionItemDescriptor(expression, expression, method.ToString()));
                }

                return codeItems.ToArray();
            }

            return new ExpressionItemDescriptor[0];
        }

        /// <summary>
        /// Build labels and descriptions for user-defined class instances
        /// </summary>
        /// <returns></returns>
        private IList<ExpressionItemDescriptor> CreateClassInstanceItemDescriptors()
        {
            // One lazily filled group per named class instance across all loaded modules. Their
            // members insert with the instance name as prefix.
            List<ExpressionItemDescriptor> results = new List<ExpressionItemDescriptor>();

            foreach (CodeModuleMetadata moduleMetadata in _moduleMetadata)
            {
                foreach (KeyValuePair<string, CodeClassMetadata> instance in moduleMetadata.NamedClassInstances)
                {
                    results.Add(CreateInstanceClassNode(instance.Value, instance.Key));
                }
            }

            return results.ToArray();
        }

        /// <summary>
        /// Build labels and descriptions for user-defined static classes
        /// </summary>
        /// <returns></returns>
        private IList<ExpressionItemDescriptor> CreateStaticClassItemDescriptors()
        {
            // Every favourite is also added to the all-classes list, so whenever favourites exist
            // both lists are non-empty and the result is two sub-groups. Otherwise it is a flat,
            // sorted list of all visible classes. Classes marked HideInExpressionEditorAttribute
            // are skipped in both loops.
            List<ExpressionItemDescriptor> favourites = new List<ExpressionItemDescriptor>();
            List<ExpressionItemDescriptor> allClasses = new List<ExpressionItemDescriptor>();

            foreach (CodeModuleMetadata moduleMetadata in _moduleMetadata)
            {
                foreach (CodeClassMetadata classMetadata in moduleMetadata.FavouriteStaticClasses)
                {
                    if (!classMetadata.ClassType.HasAttribute<HideInExpressionEditorAttribute>())
                    {
                        favourites.Add(CreateStaticClassNode(classMetadata));
                        allClasses.Add(CreateStaticClassNode(classMetadata));    // NOTE: none of the existing objects can be pased to multiple parents, create a new object with the same metadata
                    }
                }

                foreach (CodeClassMetadata classMetadata in moduleMetadata.StaticClasses)
                {
                    if (!classMetadata.ClassType.HasAttribute<HideInExpressionEditorAttribute>())
                    {
                        allClasses.Add(CreateStaticClassNode(classMetadata));
                    }
                }
            }

            // Both lists are sorted with ExpressionItemDescriptor.CompareTo, which for class nodes
            // orders by display name.
            if (favourites.Count > 0 && allClasses.Count > 0)
            {
                ExpressionItemDescriptor[] items = new ExpressionItemDescriptor[2];
                favourites.Sort();
                allClasses.Sort();

                items[0] = new ExpressionItemGroup(
                    displayName: ReportingResourceHelper.GetResourceString("ExpressionEditor_FavouriteClasses_DisplayName"),
                    description: ReportingResourceHelper.GetResourceString("ExpressionEditor_FavouriteClasses_Description"),
                    children: favourites);

                items[1] = new ExpressionItemGroup(
                    displayName: ReportingResourceHelper.GetResourceString("ExpressionEditor_AllStaticClasses_DisplayName"),
                    description: ReportingResourceHelper.GetResourceString("ExpressionEditor_AllStaticClasses_Description"),
                    children: allClasses);

                return items;
            }
            else if (favourites.Count > 0)
            {
                favourites.Sort();
                return favourites.ToArray();
            }
            else
            {
                allClasses.Sort();
                return allClasses.ToArray();
            }
        }

        /// <summary>
        /// Build labels and descriptions for framework and user static methods that are exposed as functions or return values
        /// </summary>
        /// <returns></returns>
        private IList<ExpressionItemDescriptor> CreateFunctionItemDescriptors()
        {
            // The framework and product function lists are merged and sorted as plain strings
            // before becoming descriptors, so each entry is both the shown and the inserted text.
            List<string> functions = new List<string>(DesignerUtility.StaticLists.FunctionList);
            functions.AddRange(DesignerUtility.StaticLists.LormeNixFunctionList);
            functions.Sort();

            return CreateDescriptorItemsFromStrings(functions);
        }

        /// <summary>
        /// Build labels and descriptions for framework and user static methods that are exposed as aggregate functions
        /// </summary>
        /// <returns></returns>
        private IList<ExpressionItemDescriptor> CreateAggregateFunctionItemDescriptors()
        {
            // Aggregate functions are withheld for query parameter and page margin expressions,
            // like fields.
            if (HideFieldsAndAggregateFunctions)
            {
                return new ExpressionItemDescriptor[0];
            }

            List<string> aggrFunctions = new List<string>(DesignerUtility.StaticLists.AggrFunctionList);
            aggrFunctions.Sort();

            return CreateDescriptorItemsFromStrings(aggrFunctions);
        }

        /// <summary>
        /// Build labels and descriptions for named values defined in the report and its scheme
        /// </summary>
        /// <returns></returns>
        private IList<ExpressionItemDescriptor> CreateNamedValueItemDescriptors()
        {
            // Report named values are inserted and shown as they are. Scheme named values insert
            // the bare name but display through a localised format. Both lists are sorted, report
            // values first. With no report, or when the searcher fails, nothing is listed.
            if (_expression != null && _expression.TryFindAncestor(out DesignReport report) &&
                NamedValueSearcher.TryGetNamedValuesFromReport(report, out List<string> reportValues, out List<string> schemeValues))
            {
                List<ExpressionItemDescriptor> namedValueItems = new List<ExpressionItemDescriptor>();

                if (reportValues.Count > 0)
                {
                    reportValues.Sort();
                    namedValueItems.AddRange(CreateDescriptorItemsFromStrings(reportValues));
                }

                if (schemeValues.Count > 0)
                {
                    schemeValues.Sort();

                    foreach (string namedValue in schemeValues)
                    {
                        // Only the display name is formatted; the expression stays the plain name.
                        string displayName = String.Format(CultureInfo.CurrentCulture, ReportingResourceHelper.GetResourceString("ExpressionEditor_SchemeNamedValue_DisplayNameFormat"), namedValue);
                        namedValueItems.Add(new ExpressionItemDescriptor(namedValue, displayName, null));
                    }
                }
                return namedValueItems.ToArray();
            }

            return new ExpressionItemDescriptor[0];
        }

        /// <summary>
        /// The constants depend on the expression's type. Enumerations list their member names,
        /// restricted to the parent's valid values when it supplies them; colour expressions list
        /// the colour list; booleans list True and False; any other type gets none. The result is
        /// sorted alphabetically.
        /// </summary>
        private IList<ExpressionItemDescriptor> CreateConstantItemDescriptors()
        {
            List<string> constantValues = new List<string>();

            if (_expression != null && _expression.IsEnumeration)
            {
                Type enumType = _expression.EnumerationTypeInfo;

                if (enumType != null && enumType.IsEnum)
                {
                    List<string> enumNames = new List<string>();

                    // The parent may narrow the members allowed for this expression; without that,
                    // every name of the enum type is offered.
                    if (_expression.DesignParent != null && _expression.DesignParent.TryGetValidEnumValues(enumType, _expression, out List<Object> validValues))
                    {
                        foreach (object value in validValues)
                        {
                            enumNames.Add(Enum.GetName(enumType, value));
                        }
                    }
                    else
                    {
                        enumNames.AddRange(Enum.GetNames(enumType));
                    }

                    foreach (string name in enumNames)
                    {
                        // The comparison ignores case, so any casing of "Inherited" is left out.
                        if (string.Compare(name, "Inherited", true) != 0)  // ignore Inherited enumeration, this is only used when serializing/loading report file
                        {
                            constantValues.Add(name);
                        }
                    }
                }
            }
            else if (_expression != null && _expression.IsColour)
            {
                constantValues.AddRange(DesignerUtility.StaticLists.ColorList);
            }
            else if (_expression != null && _expression.IsBoolean)
            {
                constantValues.Add(bool.TrueString);
                constantValues.Add(bool.FalseString);
            }

            constantValues.Sort();

            return CreateDescriptorItemsFromStrings(constantValues);
        }

        /// <summary>
        /// Each string becomes an insertable item that displays and inserts the same text. A null
        /// sequence gives an empty array.
        /// </summary>
        private static IList<ExpressionItemDescriptor> CreateDescriptorItemsFromStrings(IEnumerable<string> items)
        {
            List<ExpressionItemDescriptor> returnValue = new List<ExpressionItemDescriptor>();

            if (items != null)
            {
                foreach (string item in items)
                {
                    returnValue.Add(new ExpressionItemDescriptor(item));
                }
            }

            return returnValue.ToArray();
        }

        /// <summary>
        /// The label is the display name or else the type name; the description is the metadata
        /// description or else the full type name. The members are built on first expansion, and
        /// the class node itself is not insertable.
        /// </summary>
        private static ExpressionItemDescriptor CreateStaticClassNode(CodeClassMetadata metadata)
        {
            string label = String.IsNullOrEmpty(metadata.DisplayName) ? metadata.ClassType.Name : metadata.DisplayName;
            string description = String.IsNullOrEmpty(metadata.Description) ? metadata.ClassType.FullName : metadata.Description;
            return new ExpressionItemGroup(label, description, metadata, GetStaticClassMembers);
        }

        /// <summary>
        /// The label is the instance name. The description falls back from the description to the
        /// display name to the full type name. The context pairs the metadata with the instance
        /// name, so the members are prefixed by the instance.
        /// </summary>
        private static ExpressionItemDescriptor CreateInstanceClassNode(CodeClassMetadata dataType, string instanceName)
        {
            string label = instanceName;
            string description = String.IsNullOrEmpty(dataType.Description) ? (String.IsNullOrEmpty(dataType.DisplayName) ? dataType.ClassType.FullName : dataType.DisplayName) : dataType.Description;
            return new ExpressionItemGroup(label, description, new Tuple<CodeClassMetadata, string>(dataType, instanceName), GetInstanceClassMembers);
        }

        /// <summary>
        /// Lists the public static methods declared on the class itself, not inherited ones. It
        /// skips special-name methods such as property accessors and operators, hidden methods and
        /// methods with DynamicParameterInfoAttribute. Each inserts with the full type name and a
        /// dot as prefix, and the result is sorted.
        /// </summary>
        private static IList<ExpressionItemDescriptor> GetStaticClassMembers(object context)
        {
            CodeClassMetadata classInfo = (CodeClassMetadata)context;
            List<ExpressionItemDescriptor> returnValue = new List<ExpressionItemDescriptor>();
            String expressionPrefix = classInfo.ClassType.FullName + ".";

            // DeclaredOnly limits the listing to methods defined on this type.
            foreach (MethodInfo info in classInfo.ClassType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public))
            {
                if (!info.IsSpecialName && !info.HasAttribute<HideInExpressionEditorAttribute>() && !info.HasAttribute<DynamicParameterInfoAttribute>())
                {
                    returnValue.Add(CreateMethodNode(classInfo, info, expressionPrefix));
                }
            }

            returnValue.Sort();
            return returnValue;
        }

        /// <summary>
        /// Lists the public instance methods declared on the class, skipping special-name and
        /// hidden ones, prefixed by the instance name and a dot, and sorted.
        /// </summary>
        private static IList<ExpressionItemDescriptor> GetInstanceClassMembers(object context)
        {
            Tuple<CodeClassMetadata, string> tuple = (Tuple<CodeClassMetadata, string>)context;
            CodeClassMetadata classInfo = tuple.Item1;
            List<ExpressionItemDescriptor> returnValue = new List<ExpressionItemDescriptor>();
            String expressionPrefix = tuple.Item2 + ".";

            foreach (MethodInfo info in classInfo.ClassType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
            {
                if (!info.IsSpecialName && !info.HasAttribute<HideInExpressionEditorAttribute>())
                {
                    returnValue.Add(CreateMethodNode(classInfo, info, expressionPrefix));
                }
            }

            returnValue.Sort();
            return returnValue;
        }

        /// <summary>
        /// Builds three texts: the display name (from metadata or "Name(a, b)"); a description
        /// holding the typed prototype "ReturnType prefix.Name(T a, T b)" with parameter docs and
        /// valid values; and the inserted expression "prefix.Name(a, b)". Methods with documented
        /// parameters become insertable groups whose children are the parameters that have valid
        /// values; others become leaves.
        /// </summary>
        private static ExpressionItemDescriptor CreateMethodNode(CodeClassMetadata classInfo, MethodInfo method, String prefix)
        {
            CodeMethodMetadata userMetadata = classInfo.GetMethodMetadata(method);
            string displayName;

            // Without a metadata display name, the label is the untyped prototype, for example
            // "Max(a, b)".
            if (string.IsNullOrWhiteSpace(userMetadata.DisplayName))
            {
                StringBuilder fc = new StringBuilder();

                BuildMethodPrototype(method, fc, false);

                displayName = fc.ToString();
            }
            else
            {
                displayName = userMetadata.DisplayName;
            }

            // Example: static int Max(int a, int b) with prefix "Lib.Calc." gives the prototype
            // "Int32 Lib.Calc.Max(Int32 a, Int32 b)".
            StringBuilder sb = new StringBuilder();

            sb.Append(method.ReturnType.Name);
            sb.Append(' ');
            sb.Append(prefix);

            BuildMethodPrototype(method, sb, true);

            string prototype = sb.ToString();

            sb.Clear();

            if (!string.IsNullOrWhiteSpace(userMetadata.Description))
            {
                sb.Append(userMetadata.Description);
                sb.AppendLine();
                sb.AppendLine();
            }

            // The prototype is placed through a resource format string, so its wording around the
            // prototype is localised.
            sb.AppendFormat(ReportingResourceHelper.GetResourceString("ExpressionEditor_MethodDescriptionFormat"), prototype);

            bool hasDocumentedParameters = userMetadata.HasDocumentedParameters;

            if (hasDocumentedParameters)
            {
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_MethodParameters"));

                foreach (CodeMethodParameterMetadata parameterMetadata in userMetadata.Parameters)
                {
                    IList<MethodParameterValueInfo> validValues = parameterMetadata.ValidValues;

                    sb.Append(string.IsNullOrWhiteSpace(parameterMetadata.DisplayName)
                        ? parameterMetadata.ParameterMetadata.Name
                        : parameterMetadata.DisplayName);

                    if (!string.IsNullOrWhiteSpace(parameterMetadata.Description))
                    {
                        sb.Append(" - ");
                        sb.AppendLine(parameterMetadata.Description);
                    }
                    else if (validValues != null && validValues.Count > 0)
                    {
                        // With no description but valid values following, only the separator is
                        // written, and the valid-values heading continues on the same line as the
                        // name.
                        sb.Append(" - ");
                    }

                    // Each valid value is listed on its own tab-indented line, with its
                    // description after a dash when it has one, followed by a blank line.
                    if (validValues != null && validValues.Count > 0)
                    {
                        sb.AppendLine(ReportingResourceHelper.GetResourceString("ExpressionEditor_MethodValidParameterValues"));

                        foreach (MethodParameterValueInfo value in validValues)
                        {
                            sb.Append('\t');
                            sb.Append(value.DisplayValue);

                            string valueDescription = value.Description;

                            if (!string.IsNullOrWhiteSpace(valueDescription))
                            {
                                sb.Append(" - ");
                                sb.Append(valueDescription);
                            }

                            sb.AppendLine();
                        }

                        sb.AppendLine();
                    }
                }
            }

            string description = sb.ToString();

            // The builder is reused a third time for the untyped call form that is actually
            // inserted.
            sb.Clear();
            sb.Append(prefix);
            BuildMethodPrototype(method, sb, false);
            string expression = sb.ToString();

            // The group constructor starts as not insertable; assigning a non-empty Expression
            // through the property turns CanInsert on.
            if (hasDocumentedParameters)
            {
                return new ExpressionItemGroup(displayName, description, userMetadata, CreateMethodParameters) { Expression = expression };
            }
            else
            {
                return new ExpressionItemDescriptor(expression, displayName, description);
            }
        }

        /// <summary>
        /// Only parameters with at least one valid value get a child group; these groups are not
        /// insertable and expand to their values.
        /// </summary>
        private static IList<ExpressionItemDescriptor> CreateMethodParameters(object context)
        {
            CodeMethodMetadata methodMetadata = (CodeMethodMetadata)context;
            List<ExpressionItemDescriptor> results = new List<ExpressionItemDescriptor>();

            foreach (CodeMethodParameterMetadata parameter in methodMetadata.Parameters)
            {
                if (parameter.ValidValues.Count > 0)
                {
                    results.Add(new ExpressionItemGroup(parameter.DisplayName, parameter.Description, parameter, CreateMethodParameterValues));
                }
            }

            return results;
        }

        /// <summary>
        /// Each valid value inserts its ExpressionValue while showing DisplayValue and its
        /// description.
        /// </summary>
        private static IList<ExpressionItemDescriptor> CreateMethodParameterValues(object context)
        {
            List<ExpressionItemDescriptor> results = new List<ExpressionItemDescriptor>();

            foreach (MethodParameterValueInfo value in ((CodeMethodParameterMetadata)context).ValidValues)
            {
                results.Add(new ExpressionItemDescriptor(value.ExpressionValue, value.DisplayValue, value.Description));
            }

            return results;
        }

        /// <summary>
        /// Appends "Name(", then the parameters separated by ", ", each preceded by its type's
        /// short name when includeParamTypes is set, then ")". A method without parameters gives
        /// "Name()".
        /// </summary>
        private static void BuildMethodPrototype(MethodInfo method, StringBuilder text, bool includeParamTypes)
        {
            text.Append(method.Name);
            text.Append('(');

            bool isFirstParam = true;

            foreach (ParameterInfo parameter in method.GetParameters())
            {
                if (isFirstParam)
                {
                    isFirstParam = false;
                }
                else
                {
                    text.Append(", ");
                }

                if (includeParamTypes)
                {
                    text.Append(parameter.ParameterType.Name);
                    text.Append(' ');
                }

                text.Append(parameter.Name);
            }

            text.Append(')');
        }

        /// <summary>
        /// The headline resource depends on whether a partial or a whole expression was checked,
        /// followed by a blank line and the error text. OkCmd adds the save-anyway question after
        /// two more line breaks.
        /// </summary>
        private static string FormatValidationMessage(string error, bool isPartialExpr, bool includeSaveAnywayQuestion)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ReportingResourceHelper.GetResourceString(isPartialExpr ? "DesignExpression_PartialValidation_ErrorMessage" : "DesignExpression_Validation_ErrorMessage"));
            sb.AppendLine();
            sb.Append(error);

            if (includeSaveAnywayQuestion)
            {
                sb.AppendLine();
                sb.AppendLine();
                sb.Append(ReportingResourceHelper.GetResourceString("DesignExpression_ValidationFailed_Message"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Display validation result when check button is pressed
        /// </summary>
        /// <param name="error"></param>
        /// <param name="isPartialExpr"></param>
        private static bool DisplayExpressionValidationResult(string error, bool isPartialExpr)
        {
            bool isOk;
            string message;

            // A null or whitespace-only error counts as success. The returned flag lets
            // ValidateSelection decide whether to adopt the validator's adjusted range.
            if (string.IsNullOrWhiteSpace(error))
            {
                message = ReportingResourceHelper.GetResourceString(isPartialExpr ? "DesignExpression_PartialValidation_OkMessage" : "DesignExpression_Validation_OkMessage");
                isOk = true;
            }
            else
            {
                message = FormatValidationMessage(error, isPartialExpr, false);
                isOk = false;
            }

            MessageBoxImage image = isOk ? MessageBoxImage.Information : MessageBoxImage.Error;

            MessageBox.Show(WindowHelper.GetActiveWindow(), message, ReportingResourceHelper.GetResourceString("DesignExpression_Validation_Title"), MessageBoxButton.OK, image);

            return isOk;
        }

        /// <summary>
        /// True when the expression is one of the four dynamic margin expressions of the enclosing
        /// page, compared with Equals. Expressions with no page ancestor return false.
        /// </summary>
        private static bool IsPageMarginExpression(DesignExpression expression)
        {
            return expression.TryFindAncestor(out DesignReportPage page) && (
                expression.Equals(page.DynamicLeftPageMargin) ||
                expression.Equals(page.DynamicTopPageMargin) ||
                expression.Equals(page.DynamicRightPageMargin) ||
                expression.Equals(page.DynamicBottomPageMargin));
        }

        /// <summary>
        /// Appends a catch-all item such as "Parameters(name)" only to non-empty lists, so that
        /// empty sources stay empty and AddRootItemGroup still drops their groups.
        /// </summary>
        private static void AddCollectionsFunction(IList<ExpressionItemDescriptor> itemDescriptors, string functionName)
        {
            if (itemDescriptors.Count > 0)
            {
                itemDescriptors.Add(new ExpressionItemDescriptor(functionName));
            }
        }

        /// <summary>
        /// Uppercases the criteria with the invariant culture to match
        /// ExpressionItemDescriptor.Filter, which uppercases display names the same way. Blank
        /// criteria, or filtering switched off, filters with an empty string, which shows
        /// everything again.
        /// </summary>
        private void UpdateFilter()
        {
            // Example: criteria "sum" with filtering on becomes "SUM" and keeps any item whose
            // display name contains it, such as "CumSum".
            string filterCriteria = _isTreeFiltered ? _treeFilterCriteria.ToUpperInvariant() : String.Empty;

            if (String.IsNullOrWhiteSpace(filterCriteria))
            {
                _treeRootItem.Filter(String.Empty);
            }
            else
            {
                _treeRootItem.Filter(filterCriteria);
            }

            // RootItems is re-announced because the root's filtered child list may have been
            // replaced.
            OnNonEntityPropertyChanged("RootItems");
        }

        #region ExpressionItemDescriptors

        /// <summary>
        /// Encapsulates a help item managed by the ExpressionEditorViewModel
        /// </summary>
        private class ExpressionItemDescriptor : BaseObservable, IComparable<ExpressionItemDescriptor>
        {
            /// <summary>
            /// Shared zero-length array returned by every leaf's Children, and used as a failed
            /// group's children; it holds no items to reparent.
            /// </summary>
            protected static readonly ExpressionItemDescriptor[] _emptyChildren = new ExpressionItemDescriptor[0];

            /// <summary>
            /// Set only by the owning group's SetChildren. The type-ahead search climbs through it,
            /// and PerformTreeTextSearch uses it to expand a match's ancestors.
            /// </summary>
            private ExpressionItemGroup _parent;
            private readonly string _displayName;
            private readonly string _description;
            private string _expression;
            /// <summary>
            /// Stays false for groups built without an expression, which AddExpressionCmd and the
            /// Return key then refuse to insert.
            /// </summary>
            private bool _canInsert;
            private bool _isExpanded;
            private bool _isMasked;
            private object _tag;

            /// <summary>
            /// Get or set the parent group of this item
            /// </summary>
            public ExpressionItemGroup Parent
            {
                get
                {
                    return _parent;
                }

                set
                {
                    _parent = value;
                }
            }

            /// <summary>
            /// Get or set the expression inserted when the item is used
            /// </summary>
            public string Expression
            {
                get
                {
                    return _expression;
                }

                // A null or empty value stores an empty string and makes the item non-insertable;
                // any other value makes it insertable. This is the only way CanInsert changes
                // after construction.
                set
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        _expression = String.Empty;
                        _canInsert = false;
                    }
                    else
                    {
                        _expression = value;
                        _canInsert = true;
                    }
                }
            }

            /// <summary>
            /// Get the display name for this item
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return _displayName;
                }
            }

            /// <summary>
            /// Get the description for this item
            /// </summary>
            public string Description
            {
                get
                {
                    // Masked shared parameters wrap their own description in a localised format,
                    // so the help panel explains that a report parameter hides them.
                    if (_isMasked == true)
                    {
                        return string.Format(ReportingResourceHelper.GetResourceString("ExpressionEditor_MaskedSharedParameterTooltipFormat"), _description);
                    }
                    else
                    {
                        return _description;
                    }
                }
            }

            /// <summary>
            /// Indicates if this item represents an insertable expression
            /// </summary>
            public bool CanInsert
            {
                get
                {
                    return _canInsert;
                }
            }

            /// <summary>
            /// Indicates if the tree node for this item is expanded
            /// </summary>
            public virtual bool IsExpanded
            {
                get { return _isExpanded; }
                set
                {
                    UpdateProperty("IsExpanded", ref _isExpanded, value);
                }
            }

            /// <summary>
            /// Indicates if this item is masked by another item
            /// </summary>
            public bool IsMasked
            {
                get
                {
                    return _isMasked;
                }

                set
                {
                    _isMasked = value;
                }
            }

            /// <summary>
            /// Get the child items for this item
            /// </summary>
            public virtual IList<ExpressionItemDescriptor> Children
            {
                get
                {
                    return _emptyChildren;
                }
            }

            /// <summary>
            /// Get or set a tag object associated with this item
            /// </summary>
            public object Tag
            {
                get
                {
                    return _tag;
                }

                set
                {
                    _tag = value;
                }
            }

            /// <summary>
            /// Initialises a new instance of the ExpressionItemDescriptor class with the specified insertable expression to use for both the Name
            /// and the Expression
            /// </summary>
            /// <param name="expression">The expression to insert and to display</param>
            public ExpressionItemDescriptor(string expression)
                : this(expression, expression, null, true)
            {
            }

            /// <summary>
            /// Initialises a new instance of the ExpressionItemDescriptor class with the specified insertable expression and mapper
            /// </summary>
            /// <param name="expression">The expression to insert</param>
            /// <param name="displayName">The name to display</param>
            /// <param name="description">The description to display</param>
            public ExpressionItemDescriptor(string expression, string displayName, string description)
                : this(expression, displayName, description, true)
            {
            }

            protected ExpressionItemDescriptor(string expression, string displayName, string description, bool canInsert)
            {
                _displayName = displayName;
                _description = description;
                _expression = expression;
                _canInsert = canInsert;
            }

            /// <summary>
            /// A leaf stays visible when the criteria is blank or its uppercased display name
            /// contains the criteria. The criteria arrives already uppercased from UpdateFilter.
            /// </summary>
            public virtual bool Filter(string filterCriteria)
            {
                return string.IsNullOrWhiteSpace(filterCriteria) || _displayName.ToUpperInvariant().Contains(filterCriteria);
            }

            public virtual void SetExpansion(bool expand)
            {
                IsExpanded = expand;
            }

            /// <summary>
            /// Case-insensitive prefix test used by the type-ahead search.
            /// </summary>
            public bool IsMatch(string searchText)
            {
                return _displayName.StartsWith(searchText, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Searches onward from this item in tree order and wraps around, returning the first
            /// item whose name starts with searchText.
            /// </summary>
            public bool TextSearch(string searchText, bool canExpand, out ExpressionItemDescriptor nextMatch)
            {
                return TextSearch(searchText, canExpand, this, out nextMatch);
            }

            /// <summary>
            /// Sort order: collection functions go last; the check on this item runs first, so it
            /// returns 1 even when both items are collection functions. Parameter and setting items
            /// of the same kind are ordered by name, then by function rank. Everything else uses
            /// String.Compare on display names.
            /// </summary>
            public int CompareTo(ExpressionItemDescriptor other)
            {
                if (other == null)
                {
                    return 1;
                }

                // Hack to force collection functions to the end of the list
                if (DesignerUtility.StaticFunctionNames.CollectionFunctions.Contains(_displayName))
                {
                    return 1;
                }

                if (DesignerUtility.StaticFunctionNames.CollectionFunctions.Contains(other.DisplayName))
                {
                    return -1;
                }

                // Hack to ensure that functions (e.g. Value(index), Prompt, DisplayValue, Lookup(value))
                // are displayed in a sensible order..
                if ((_displayName.Contains("Parameters!") && other.DisplayName.Contains("Parameters!")) ||
                    (_displayName.Contains("SharedSettings!") && other.DisplayName.Contains("SharedSettings!")) ||
                    (_displayName.Contains("ReportSettings!") && other.DisplayName.Contains("ReportSettings!")))
                {
                    // Example: "Parameters!Region.Prompt" splits into Parameters, Region, Prompt;
                    // "Parameters!Region" splits into Parameters and Region.
                    var thisParts = _displayName.Split(new char[] { '!', '.' });
                    var otherParts = other.DisplayName.Split(new char[] { '!', '.' });

                    // Names compare first, so all the items for Area come before all the items for
                    // Region, whatever their suffix.
                    int nameCompare = String.Compare(thisParts[1], otherParts[1]);

                    if (nameCompare != 0)
                    {
                        return nameCompare;
                    }

                    // there is no function name part of "Parameter!name"
                    string firstFunctionName = thisParts.Length == 3 ? thisParts[2] : "";
                    string secondFunctionName = otherParts.Length == 3 ? otherParts[2] : "";

                    // A plain value item has no third part and counts as "", ranking with
                    // Value(index) ahead of Prompt, DisplayValue and Lookup(value).
                    nameCompare = CompareFunctionNames(firstFunctionName, secondFunctionName);

                    return nameCompare;
                }

                return String.Compare(_displayName, other.DisplayName);
            }

            /// <summary>
            /// Orders by the fixed ranks from GetFunctionIndex; equal ranks compare as equal.
            /// </summary>
            private static int CompareFunctionNames(string firstFunctionName, string secondFunctionName)
            {
                int firstFunctionIndex = GetFunctionIndex(firstFunctionName);
                int secondFunctionIndex = GetFunctionIndex(secondFunctionName);

                if (firstFunctionIndex < secondFunctionIndex)
                {
                    return -1;
                }

                if (firstFunctionIndex > secondFunctionIndex)
                {
                    return 1;
                }

                return 0;
            }

            /// <summary>
            /// Unknown suffixes rank -1, which places them ahead of even the plain value item.
            /// </summary>
            private static int GetFunctionIndex(string functionName)
            {
                switch (functionName)
                {
                    case "Value(index)":
                    case "": return 0;
                    case "Prompt": return 1;
                    case "DisplayValue": return 2;
                    case "Lookup(value)": return 3;
                    default: return -1;
                }
            }

            /// <summary>
            /// Called on the start item and then on each ancestor in turn. On the start item itself
            /// the search begins with its first child. On an ancestor it resumes with the sibling
            /// after the child that holds the start item. Each candidate is searched depth-first,
            /// and failing that the parent continues. At the top the search wraps from the first
            /// child and stops on reaching the start item again.
            /// </summary>
            private bool TextSearch(string searchText, bool canExpand, ExpressionItemDescriptor initialItem, out ExpressionItemDescriptor nextMatch)
            {
                nextMatch = null;

                int itemIndex;

                if (this == initialItem)
                {
                    itemIndex = 0;
                }
                else if (TryFindAncestorIndex(initialItem, out itemIndex))
                {
                    // Skips the branch that contains the start item, since everything before and
                    // inside it is covered by the wrap-around pass.
                    ++itemIndex;
                }
                else
                {
                    // did not find item in current tree, perform traditional search
                    return false;
                }

                // Groups that are filtered or are the tree root count as expanded, so they are
                // searched even when the user has not opened them.
                if ((canExpand || IsExpanded) && Children.Count > 0)
                {
                    for (int i = itemIndex; i < Children.Count; ++i)
                    {
                        // These subtrees all lie after the start item and cannot contain it, so
                        // only a match ends this forward pass.
                        if (Children[i].TextSearchDescendants(searchText, canExpand, initialItem, out bool ignore, out nextMatch))
                        {
                            return nextMatch != null;
                        }
                    }
                }

                // Not found below this node, so the parent continues from the branch holding this
                // node. Only the top node performs the wrap-around.
                if (Parent != null)
                {
                    return Parent.TextSearch(searchText, canExpand, initialItem, out nextMatch);
                }

                // Loop around by searching through parent's children
                for (int i = 0; i <= itemIndex && i < Children.Count; ++i)
                {
                    // Here reaching the start item again halts the search, so a full cycle without
                    // a match ends with false.
                    if (Children[i].TextSearchDescendants(searchText, canExpand, initialItem, out bool searchHalted, out nextMatch) || searchHalted)
                    {
                        return nextMatch != null;
                    }
                }

                return false;
            }

            /// <summary>
            /// Pre-order search: the node itself first, then its children when it may be expanded.
            /// A group whose own name matches is returned without looking inside it. Reaching the
            /// start item sets searchHalted, which the wrap-around pass uses to stop.
            /// </summary>
            private bool TextSearchDescendants(string searchText, bool canExpand, ExpressionItemDescriptor initialItem, out bool searchHalted, out ExpressionItemDescriptor nextMatch)
            {
                searchHalted = false;
                nextMatch = null;

                // The start item is never returned as its own match, so repeated searches always
                // move forward.
                if (this == initialItem)
                {
                    searchHalted = true;
                }
                else if (IsMatch(searchText))
                {
                    nextMatch = this;
                }
                else if ((canExpand || IsExpanded) && Children.Count > 0)
                {
                    foreach (ExpressionItemDescriptor child in Children)
                    {
                        if (child.TextSearchDescendants(searchText, canExpand, initialItem, out searchHalted, out nextMatch) || searchHalted)
                        {
                            break;
                        }
                    }
                }

                return nextMatch != null;
            }

            /// <summary>
            /// Returns the index of the child of this node that is the item or contains it, by
            /// climbing the item's parents. Example: item b2 inside child B at index 1 gives 1. It
            /// returns false when the item is not under this node.
            /// </summary>
            private bool TryFindAncestorIndex(ExpressionItemDescriptor item, out int ancestorIndex)
            {
                ancestorIndex = Children.IndexOf(item);

                while (ancestorIndex < 0 && item.Parent != null)
                {
                    item = item.Parent;
                    ancestorIndex = Children.IndexOf(item);
                }

                return ancestorIndex >= 0;
            }
        }

        /// <summary>
        /// A node that wraps an expandable list of ExpressionItemDescriptors
        /// </summary>
        private class ExpressionItemGroup : ExpressionItemDescriptor
        {
            /// <summary>
            /// Handed to _initialisationFunction the first time the children are needed.
            /// </summary>
            private readonly object _context;
            private bool _canSort;
            private bool _sortChildren;
            /// <summary>
            /// True while a non-blank filter is applied, which also makes IsExpanded report true.
            /// </summary>
            private bool _isFiltered;
            /// <summary>
            /// Set only by the root constructor. It keeps the root expanded, so searches and
            /// SetExpansion always reach its children.
            /// </summary>
            private readonly bool _isTreeRoot;

            /// <summary>
            /// Used only when _children is still null. Groups given a child list at construction
            /// never call it.
            /// </summary>
            private readonly Func<object, IList<ExpressionItemDescriptor>> _initialisationFunction;
            /// <summary>
            /// Null until the children are created. Then it is set once and never replaced, so the
            /// sorted cache below never goes stale.
            /// </summary>
            private IList<ExpressionItemDescriptor> _children;
            private IList<ExpressionItemDescriptor> _sortedChildren;
            /// <summary>
            /// Null until the first non-blank filter. From then on it stays a list that each Filter
            /// call rebuilds, even a blank one.
            /// </summary>
            private List<ExpressionItemDescriptor> _filteredChildren;
            private List<ExpressionItemDescriptor> _sortedFilteredChildren;


            /// <summary>
            /// Indicates if any children are knows not to be available. Always null if the children have not been initialised.
            /// </summary>
            public bool? IsEmpty
            {
                // Null while the children have not been created, true for zero children and false
                // otherwise.
                get
                {
                    return _children == null ? (bool?)null : _children.Count < 1;
                }
            }

            /// <summary>
            /// Indicates if the tree node for this item is expanded, or implicitly expanded; implicity expanded groups are not explicitly expanded.
            /// </summary>
            public override bool IsExpanded
            {
                // Reports expanded while filtering or at the tree root without touching the user's
                // own expansion flag, which returns once the filter is cleared.
                get { return base.IsExpanded || _isFiltered || _isTreeRoot; }
                set { base.IsExpanded = value; }
            }

            /// <summary>
            /// Indicates if this groups child nodes may be sorted
            /// </summary>
            public bool CanSort
            {
                get
                {
                    return _canSort;
                }

                set
                {
                    _canSort = value;
                }
            }

            /// <summary>
            /// Indicates if this groups child nodes should be sorted
            /// </summary>
            public bool SortChildren
            {
                get
                {
                    return _sortChildren;
                }

                // A change re-announces Children, so bound views reread the list in the new order.
                // The sorted copy is built only when Children is next read.
                set
                {
                    if (UpdateProperty("SortedChildren", ref _sortChildren, value))
                    {
                        OnPropertyChanged("Children");
                    }
                }
            }

            /// <summary>
            /// The child nodes of this group
            /// </summary>
            public override IList<ExpressionItemDescriptor> Children
            {
                // Unfiltered: the sorted copy when SortChildren is on, and AllChildren when
                // CanSort is off, since SortedChildren falls back to it. Filtered: a sorted copy
                // of the filtered list only when both CanSort and SortChildren are on; otherwise
                // the filtered list as it stands.
                get
                {
                    if (_filteredChildren == null)
                    {
                        return _sortChildren ? SortedChildren : AllChildren;
                    }
                    else if (_canSort && _sortChildren)
                    {
                        if (_sortedFilteredChildren == null)
                        {
                            _sortedFilteredChildren = new List<ExpressionItemDescriptor>(_filteredChildren);
                            _sortedFilteredChildren.Sort();
                        }

                        return _sortedFilteredChildren;
                    }
                    else
                    {
                        return _filteredChildren;
                    }
                }
            }

            /// <summary>
            /// The first read runs the initialisation function with the stored context and sets
            /// Parent on every child.
            /// </summary>
            private IList<ExpressionItemDescriptor> AllChildren
            {
                get
                {
                    if (_children == null)
                    {
                        // A failing initialisation is traced and the group is given no children,
                        // so the rest of the tree still works.
                        try
                        {
                            SetChildren(_initialisationFunction(_context));
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("Failed to enumerate expression item children: " + e.Message);
                            SetChildren(_emptyChildren);
                        }
                    }

                    return _children;
                }
            }

            /// <summary>
            /// The sorted array is built once from AllChildren and cached; groups with CanSort off
            /// return the unsorted list.
            /// </summary>
            private IList<ExpressionItemDescriptor> SortedChildren
            {
                get
                {
                    if (_canSort)
                    {
                        if (_sortedChildren == null)
                        {
                            List<ExpressionItemDescriptor> nodes = new List<ExpressionItemDescriptor>(AllChildren);
                            nodes.Sort();
                            _sortedChildren = nodes.ToArray();
                        }

                        return _sortedChildren;
                    }

                    return AllChildren;
                }
            }

            /// <summary>
            /// A change raises IsExpanded, because the expanded state includes the filter flag, so
            /// groups open while filtered and return to their own state afterwards.
            /// </summary>
            private bool IsFiltered
            {
                get
                {
                    return _isFiltered;
                }

                set
                {
                    if (_isFiltered != value)
                    {
                        _isFiltered = value;
                        OnPropertyChanged("IsExpanded");
                    }
                }
            }

            /// <summary>
            /// Initialises a new instance of the ExpressionItemGroup class with the specified display name and initialisation function that will be used to generate
            /// nodes when the node is expanded.
            /// </summary>
            /// <param name="displayName">The name to display for this group</param>
            /// <param name="description">The description to display for this group</param>
            /// <param name="context">A context object that will be supplied to the lambda expression</param>
            /// <param name="initFn">A lambda expression called when the group is expanded to initialise its child nodes</param>
            public ExpressionItemGroup(string displayName, string description, object context, Func<object, IList<ExpressionItemDescriptor>> initFn)
                : base(string.Empty, displayName, description, false)
            {
                _context = context;
                _initialisationFunction = initFn;
            }

            /// <summary>
            /// Initialises a new instance of the ExpressionItemGroup class with the specified display name, expression and initialisation function that will be used to generate
            /// nodes when the node is expanded.
            /// </summary>
            /// <param name="expression">The expression that this node will generate when activated</param>
            /// <param name="displayName">The name to display for this group</param>
            /// <param name="description">The description to display for this group</param>
            /// <param name="context">A context object that will be supplied to the lambda expression</param>
            /// <param name="initFn">A lambda expression called when the group is expanded to initialise its child nodes</param>
            public ExpressionItemGroup(string expression, string displayName, string description, object context, Func<object, IList<ExpressionItemDescriptor>> initFn)
                : base(expression, displayName, description, true)
            {
                _context = context;
                _initialisationFunction = initFn;
            }

            /// <summary>
            /// Initialises a new instance of the ExpressionItemGroup class with the specified display name, description and child nodes.
            /// </summary>
            /// <param name="displayName">The name to display for this group</param>
            /// <param name="description">The description to display for this group</param>
            /// <param name="children">Child items to initialise this group with</param>
            public ExpressionItemGroup(string displayName, string description, IList<ExpressionItemDescriptor> children)
                : base(string.Empty, displayName, description, false)
            {
                // Groups built from a list own their children at once and set each child's Parent.
                SetChildren(children);
            }

            /// <summary>
            /// The hidden tree root: no name or description, and always expanded through
            /// _isTreeRoot.
            /// </summary>
            public ExpressionItemGroup(IList<ExpressionItemDescriptor> children)
                : this(string.Empty, string.Empty, children)
            {
                _isTreeRoot = true;
            }

            /// <summary>
            /// Returns whether this group should stay visible: it has matching children, or it is
            /// insertable itself and its name matches. Calling Filter on every child filters all
            /// levels. A group that has never been filtered treats a blank filter as a no-op and
            /// just reports whether it has children. The Children change is raised only when the
            /// matching list differs from the previous one.
            /// </summary>
            public override bool Filter(string filterCriteria)
            {
                // Set first, so the IsExpanded notification reaches the view before the children
                // list changes.
                IsFiltered = !string.IsNullOrWhiteSpace(filterCriteria);
                IList<ExpressionItemDescriptor> allItems = AllChildren;

                // A first blank filter needs no list, and starting from an empty previous list
                // makes any later match count as a change.
                if (_filteredChildren == null)
                {
                    if (!IsFiltered)
                    {
                        return allItems.Count > 0;
                    }
                    else
                    {
                        _filteredChildren = new List<ExpressionItemDescriptor>(0);
                    }
                }

                // A child group stays only while something inside it matches, unless it is
                // insertable and its own name matches, so a matching group name alone does not
                // keep a non-insertable group.
                List<ExpressionItemDescriptor> result = new List<ExpressionItemDescriptor>(allItems.Count);
                bool resultChanged = false;

                foreach (ExpressionItemDescriptor child in allItems)
                {
                    if (child.Filter(filterCriteria))
                    {
                        int resultIndex = result.Count;

                        result.Add(child);

                        // Compares by position with the previous list: the first entry that
                        // differs marks the result as changed.
                        if (!resultChanged && (resultIndex >= _filteredChildren.Count || child != _filteredChildren[resultIndex]))
                        {
                            resultChanged = true;
                        }
                    }
                }

                // Example: going from A, B, C to A, C differs at index 1; going from A, B, C to A,
                // B has no positional difference but a different count, so it counts as changed as
                // well.
                if (resultChanged || _filteredChildren.Count != result.Count)
                {
                    _filteredChildren = result;

                    // The sorted filtered copy is rebuilt whenever CanSort is set, even with
                    // SortChildren off, so a later sort toggle finds it up to date.
                    if (_canSort)
                    {
                        _sortedFilteredChildren = new List<ExpressionItemDescriptor>(_filteredChildren);
                        _sortedFilteredChildren.Sort();
                    }
                    else
                    {
                        _sortedFilteredChildren = null;
                    }

                    OnPropertyChanged("Children");
                }

                // An insertable group with no matching children can still stay visible through its
                // own name.
                return _filteredChildren.Count > 0 || (CanInsert && base.Filter(filterCriteria));
            }

            /// <summary>
            /// Leaves each child group's CanSort as it is and changes only SortChildren.
            /// </summary>
            internal void UpdateGrandchildSorting(bool sortChildren)
            {
                UpdateGrandchildSorting(null, sortChildren);
            }

            /// <summary>
            /// Sets flags only on the direct children that are groups. Their own lazy children are
            /// not built until they are read.
            /// </summary>
            internal void UpdateGrandchildSorting(bool? canSort, bool sortChildren)
            {
                foreach (ExpressionItemDescriptor child in Children)
                {
                    if (child is ExpressionItemGroup group)
                    {
                        if (canSort != null)
                        {
                            group.CanSort = canSort.Value;
                        }

                        group.SortChildren = sortChildren;
                    }
                }
            }

            /// <summary>
            /// Sets this group's flag, then recurses through Children, so every level below is
            /// expanded or collapsed too. AllChildren builds lazy children on the way; Ctrl with
            /// keypad * on the root therefore builds the whole tree.
            /// </summary>
            public override void SetExpansion(bool expand)
            {
                IsExpanded = expand;

                // Reading AllChildren here creates the children first when needed, so even a group
                // never opened before gets its descendants expanded.
                if (AllChildren.Count > 0)
                {
                    foreach (ExpressionItemDescriptor child in Children)
                    {
                        child.SetExpansion(expand);
                    }
                }
            }

            /// <summary>
            /// Sets Parent on each child, which the search and PerformTreeTextSearch's ancestor
            /// expansion rely on. A descriptor has just one parent, which is why favourites and the
            /// all-classes list each get their own node objects.
            /// </summary>
            private void SetChildren(IList<ExpressionItemDescriptor> children)
            {
                _children = children;

                if (_children != null)
                {
                    foreach (ExpressionItemDescriptor child in _children)
                    {
                        child.Parent = this;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Initialisation

        /// <summary>
        /// Only a text box's Value expression may be edited as rich text. When the current text
        /// already parses as a FlowDocument, the editor opens in rich mode with that document and
        /// remembers the text as _savedRichText for later comparison.
        /// </summary>
        private void InitialiseRichText()
        {
            if (CanSupportRichText(_expression))
            {
                _allowRichText = true;

                // The plain-text string is left as it is; this only sets the starting mode and
                // document.
                if (FlowDocumentHelper.TryGetFlowDocument(_expressionText, out _richTextValue))
                {
                    _savedRichText = _expressionText;
                    _editAsRichText = true;
                }
            }
        }

        /// <summary>
        /// True only when the expression is the Value of the DesignTextbox that owns it.
        /// </summary>
        private static bool CanSupportRichText(DesignExpression expr)
        {
            return expr != null && expr.DesignParent is DesignTextbox textbox && expr == textbox.Value;
        }

        /// <summary>
        /// Converts between the two modes. To a document: blank text gives no document, and text
        /// that is not already a FlowDocument is wrapped as plain text. From a document: empty
        /// document text clears ExpressionText; otherwise the text is rewritten only when the
        /// serialised document differs from _savedRichText. Returns false with a message for
        /// unsupported content, though the text is still updated.
        /// </summary>
        private bool UpdateRichText(bool toFlowDocument, out string errorMessage)
        {
            errorMessage = null;

            if (toFlowDocument)
            {
                FlowDocument richText = null;

                // No document is made for blank text, and the saved form records the blank text
                // itself.
                if (string.IsNullOrWhiteSpace(_expressionText))
                {
                    richText = null;
                    _savedRichText = _expressionText;
                }
                else
                {
                    // Existing XAML text is parsed as it is; any other text becomes a plain-text
                    // document.
                    if (!FlowDocumentHelper.TryGetFlowDocument(_expressionText, out richText))
                    {
                        richText = FlowDocumentHelper.PlainTextToFlowDocument(_expressionText);
                    }

                    _savedRichText = FlowDocumentHelper.SaveFlowDocument(richText);
                }

                RichTextValue = richText;
            }
            else
            {
                string docText;
                string newSavedRichText;

                // With no document there is nothing to convert, so the expression text is cleared
                // below.
                if (_richTextValue == null)
                {
                    docText = String.Empty;
                    newSavedRichText = null;
                }
                else
                {
                    docText = FlowDocumentHelper.GetDocumentText(_richTextValue, out FlowDocumentHelper.FlowDocumentResult result);
                    newSavedRichText = FlowDocumentHelper.SaveFlowDocument(_richTextValue);

                    // Anything other than a fully valid document yields an error message, but the
                    // conversion below still takes place.
                    if (result.Status != FlowDocumentHelper.FlowDocumentResult.FlowDocumentStatus.ValidFlowDocument)
                    {
                        errorMessage = BuildFlowDocumentErrorMessage(result);
                    }
                }

                // A document with no visible text clears the expression rather than storing empty
                // markup.
                if (String.IsNullOrWhiteSpace(docText))
                {
                    ExpressionText = String.Empty;
                }
                else if (newSavedRichText != _savedRichText)
                {
                    // Toggling modes without edits serialises to the same saved text, so the
                    // original string is kept unchanged.
                    ExpressionText = FlowDocumentHelper.SaveFlowDocument(_richTextValue);
                }
            }

            return String.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Loads metadata for the report's code modules, showing a wait cursor while it runs. An
        /// instance-name to class-name lookup is built from the report classes, and each module is
        /// turned into metadata by ModulesAndClassesHelper. A module that throws is reported in a
        /// message box and skipped, and the others still load. Without a report, or without
        /// modules, the list is empty.
        /// </summary>
        private void InitialiseClasses()
        {
            DesignModulesClasses modulesClasses = _expression?.GetDesignReport()?.ModulesClasses;

            if (modulesClasses != null && modulesClasses.CodeModules.Count > 0)
            {
                using (new WindowHelper.OverrideCursor(Cursors.Wait))
                {
                    Dictionary<string, string> classNameLookup = new Dictionary<string, string>();

                    // The lookup lets module metadata resolve each named report class instance to
                    // its class.
                    foreach (DesignReportClass rc in modulesClasses.ReportClasses)
                    {
                        classNameLookup.Add(rc.InstanceName, rc.ClassName);
                    }

                    List<CodeModuleMetadata> metadata = new List<CodeModuleMetadata>(modulesClasses.CodeModules.Count);
                    CodeModuleMetadata result = default(CodeModuleMetadata);

                    foreach (DesignCodeModule codeModule in modulesClasses.CodeModules)
                    {
                        try
                        {
                            // Only the keys of AssociatedCriCounts are passed on, as a set, or
                            // null when the module has none.
                            HashSet<string> criCounts = codeModule.AssociatedCriCounts == null
                            ? null
                            : new HashSet<string>(codeModule.AssociatedCriCounts.Keys);

                            // Modules for which TryGetCodeModule returns false are dropped without
                            // any message.
                            if (ModulesAndClassesHelper.TryGetCodeModule(codeModule.CodeModule, criCounts, classNameLookup, out result))
                            {
                                metadata.Add(result);
                            }
                        }
                        catch (Exception e)
                        {
                            // The loop continues after the message box, so one bad module does not
                            // stop the others.
                            MessageBox.Show(e.Message, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Stop);
                        }
                    }

                    _moduleMetadata = metadata;
                }
            }
            else
            {
                // Empty metadata makes the class instance and static class groups empty, so
                // AddRootItemGroup leaves them out.
                _moduleMetadata = new CodeModuleMetadata[0];
            }
        }

        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Literal identifier for the expression input control name, this will be found in the View and focus set accordingly
        /// </summary>
        private const string _expressionInputControlName = "expressionTextBox";

        /// <summary>
        /// Literal identifier for the expression tree control name, this will be found in the View and focus set accordingly
        /// </summary>
        private const string _expressionTreeControlName = "expressionTree";

        /// <summary>
        /// Alias used to indicate the current scope when building arguments to the ScopedFields function
        /// </summary>
        private const string _currentScopeNameAlias = "Current";

        /// <summary>
        /// The IPropertyModel owning the expression if created through such, else null
        /// </summary>
        private readonly IPropertyModel _propertyModel;

        /// <summary>
        /// The expression we're to edit
        /// </summary>
        private readonly DesignExpression _expression;

        /// <summary>
        /// The current value of the expression
        /// </summary>
        private string _expressionText;

        /// <summary>
        /// Backer for IsInitiallyPopulated property
        /// </summary>
        private readonly bool _isInitiallyPopulated;

        /// <summary>
        /// Backer for SelectionStart
        /// </summary>
        private int _selectionStart;

        /// <summary>
        /// Backer for SelectionLength
        /// </summary>
        private int _selectionLength;

        /// <summary>
        /// Backer for TreeSelectionPath
        /// </summary>
        private string _treeSelectionPath;

        /// <summary>
        /// Backer for ItemHelpTopic
        /// </summary>
        private string _itemHelpTopic;

        /// <summary>
        /// Backer for ItemDescription
        /// </summary>
        private string _itemDescription;

        /// <summary>
        /// Backer for ItemTitle
        /// </summary>
        private string _itemTitle;

        /// <summary>
        /// Backed for IsTreeFiltered property
        /// </summary>
        private bool _isTreeFiltered;

        /// <summary>
        /// Backed for TreeFilterCriteria property
        /// </summary>
        private string _treeFilterCriteria;

        /// <summary>
        /// Text accumulated by the tree text search
        /// </summary>
        private string _treeSearchText;

        /// <summary>
        /// Timer that clears the tree search text
        /// </summary>
        private Timer _treeSearchTimer;

        /// <summary>
        /// Callback used to select a tree item found by the text search
        /// </summary>
        private Action<ExpressionItemDescriptor> _setTreeSelectedItem;

        /// <summary>
        /// Backer for RootItems
        /// </summary>
        private ExpressionItemGroup _treeRootItem;

        /// <summary>
        /// Initial collection of items from which the RootItems node descriptor is created
        /// </summary>
        private List<ExpressionItemDescriptor> _rootItems;

        /// <summary>
        /// Backer for TreeSelectedItems
        /// </summary>
        private IList _treeSelectedItems;

        /// <summary>
        /// Backer for TreeSelectedItem
        /// </summary>
        private ExpressionItemDescriptor _treeSelectedItem;

        /// <summary>
        /// Metadata of the code modules available to the report
        /// </summary>
        private IList<CodeModuleMetadata> _moduleMetadata;

        /// <summary>
        /// Store a reference to the Fields root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _fieldsGroup;

        /// <summary>
        /// Store a reference to the Parent Fields root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _parentFieldsGroup;

        /// <summary>
        /// Store a reference to the Scoped Fields root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _scopedFieldsGroup;

        /// <summary>
        /// Store a reference to the Scopes root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _scopesGroup;

        /// <summary>
        /// Store a reference to the Shared Parameters root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _sharedParametersGroup;

        /// <summary>
        /// Store a reference to the Parameters root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _parametersGroup;

        /// <summary>
        /// Store a reference to the Shared Settings root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _sharedSettingsGroup;

        /// <summary>
        /// Store a reference to the Settings root node for Data Binding purposes
        /// </summary>
        private ExpressionItemGroup _settingsGroup;

        /// <summary>
        /// Indicates if the expression is part of a QueryParameterValue property. On a QueryParameterValue no
        /// field data, aggregate functions or scoped field objects are permitted
        /// </summary>
        private bool _isQueryParameterExpression;

        /// <summary>
        /// Indicates if the expression is part of a PageMargin property. On a PageMargin no
        /// field data, aggregate functions or scoped field objects are permitted
        /// </summary>
        private bool _isPageMarginExpression;

        /// <summary>
        /// Identifies if current expression is referring to the 'DynamicMessage' of a NoRows element
        /// </summary>
        private bool _isNoRowsMessage;

        /// <summary>
        /// Command bound to the 'AddExpressionCommand'
        /// </summary>
        private ICommand _AddExpressionCommand;

        /// <summary>
        /// Command bound to the 'OkCommand'
        /// </summary>
        private ICommand _OkCommand;

        /// <summary>
        /// Command bound to the 'ValidateCommand'
        /// </summary>
        private ICommand _validateCommand;

        /// <summary>
        /// Command bound to the 'TreeSelectionChanged'
        /// </summary>
        private ICommand _treeSelectionChangedCommand;

        /// <summary>
        /// Command bound to the 'ItemHelp'
        /// </summary>
        private ICommand _itemHelpCommand;

        /// <summary>
        /// Indicates whether the validation result of current expression is expected to be constant or functional
        /// </summary>
        private readonly bool _isConstantValidationRequired;

        /// <summary>
        /// Backer for IsFieldsOrderAlphabetical
        /// </summary>
        private bool _isFieldsOrderAlphabetical;

        /// <summary>
        /// Backer for IsParametersAndSettingsOrderAlphabetical
        /// </summary>
        private bool _isParametersAndSettingsOrderAlphabetical;

        /// <summary>
        /// Backer for CanExpressionTreeSearchExpandGroups
        /// </summary>
        private bool _canExpressionTreeSearchExpandGroups;

        /// <summary>
        /// Backer for AllowRichText property
        /// </summary>
        private bool _allowRichText;

        /// <summary>
        /// Backer for EditAsRichText property
        /// </summary>
        private bool _editAsRichText;

        /// <summary>
        /// Saved version of expression text to determine when it needs to be auto updated
        /// </summary>
        private string _savedRichText;

        /// <summary>
        /// Backer for RichTextValue property
        /// </summary>
        private FlowDocument _richTextValue;

        /// <summary>
        /// Backer for IsSelectionAtRoot property
        /// </summary>
        private bool _isSelectionAtRoot = true;  // start in true state to prevent enable of Add button when designer launches

        /// <summary>
        /// Defines the amont of time in milleseconds between text searches before the search text is cleared
        /// </summary>
        private static readonly int _treeSearchTimeout = 1000;

        #endregion
    }
}
