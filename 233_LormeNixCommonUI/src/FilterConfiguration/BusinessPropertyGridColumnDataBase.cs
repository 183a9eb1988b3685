/*
 * Holds the per-column settings a bulk-update grid reads for a business property: display
 * converter, date filter, one row filter per editor kind, a null-input flag, binding paths and the
 * binding lists for two multi-value converters. Only the property metadata is required; every
 * other member starts as null, false or an empty list. Filters, converters and the null flag have
 * public setters for outside configuration. Binding-related members have protected setters, so
 * derived classes fill them in their constructors, as the DataTable-backed subclass does.
 */
using Prism.Commands;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Behaviors;
using LormeNix.Foundation.Utilities;
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;

namespace LormeNix.Common.UI.FilterConfiguration
{
    public class BusinessPropertyGridColumnDataBase : ObservableObject, IBusinessPropertyGridColumnData
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards.
        /// </summary>
        private readonly BusinessPropertyMetadata _property;

        private IValueConverter _displayTextConverter;
        private object _displayTextConverterParameter;

        /// <summary>
        /// These fields are set through plain setters that raise no property-changed notification,
        /// unlike RefreshLookUpRow in the subclass, which goes through SetObject.
        /// </summary>
        private Func<DateTime, bool> _dateFilter;

        private Action<BulkGridUpdateRowFilter> _checkEditRowFilter;
        private Action<BulkGridUpdateRowFilter> _textEditRowFilter;
        private Action<BulkGridUpdateRowFilter> _dateEditRowFilter;
        private Action<BulkGridUpdateRowFilter> _lookUpEditRowFilter;
        private Action<BulkGridUpdateRowFilter> _comboBoxRowFilter;

        private bool _allowNullInput;

        private string _cellValueBindingPath;
        private IMultiValueConverter _cellEnabledConverter;
        /// <summary>
        /// Created here and never replaced; callers add (path, source) pairs through the getter.
        /// The property names the tuple elements path and source while this field leaves them
        /// unnamed. Tuple names exist only at compile time, so both refer to the same items.
        /// </summary>
        private readonly List<(string, string)> _cellEnabledConverterBindings = new List<(string, string)>();
        private IMultiValueConverter _lookUpItemsSourceConverter;
        private readonly List<(string, string)> _lookUpItemsSourceBindings = new List<(string, string)>();
        private DelegateCommand<object> _lookUpOpeningCommand;
        private string _lookUpOpeningCommandParameter;
        private DelegateCommand<object> _dateEditGotFocusCommand;
        private string _dateEditGotFocusCommandParameter;
        private string _foregroundColorBindingPath;
        private string _backgroundColorBindingPath;
        private string _fontStyleBindingPath;
        private string _fontWeightBindingPath;
        private string _textDecorationsBindingPath;

        /// <summary>
        /// Throws ArgumentNullException for a null property, before any state is stored.
        /// </summary>
        public BusinessPropertyGridColumnDataBase(BusinessPropertyMetadata property)
        {
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            _property = property;
        }

        public BusinessPropertyMetadata Property { get { return _property; } }

        public Func<DateTime, bool> DateFilter { get { return _dateFilter; } set { _dateFilter = value; } }

        public IValueConverter DisplayTextConverter { get { return _displayTextConverter; } set { _displayTextConverter = value; } }
        public object DisplayTextConverterParameter { get { return _displayTextConverterParameter; } set { _displayTextConverterParameter = value; } }

        public Action<BulkGridUpdateRowFilter> CheckEditRowFilter { get { return _checkEditRowFilter; } set { _checkEditRowFilter = value; } }
        public Action<BulkGridUpdateRowFilter> TextEditRowFilter { get { return _textEditRowFilter; } set { _textEditRowFilter = value; } }
        public Action<BulkGridUpdateRowFilter> DateEditRowFilter { get { return _dateEditRowFilter; } set { _dateEditRowFilter = value; } }
        public Action<BulkGridUpdateRowFilter> LookUpEditRowFilter { get { return _lookUpEditRowFilter; } set { _lookUpEditRowFilter = value; } }
        public Action<BulkGridUpdateRowFilter> ComboBoxRowFilter { get { return _comboBoxRowFilter; } set { _comboBoxRowFilter = value; } }

        public bool AllowNullInput { get { return _allowNullInput; } set { _allowNullInput = value; } }

        public string CellValueBindingPath { get { return _cellValueBindingPath; } protected set { _cellValueBindingPath = value; } }

        public IMultiValueConverter CellEnabledConverter { get { return _cellEnabledConverter; } protected set { _cellEnabledConverter = value; } }
        /// <summary>
        /// The getter returns the live list, not a copy, so pairs added by a derived constructor
        /// stay in it in insertion order. A null source means the subclass supplies only a path for
        /// that entry.
        /// </summary>
        public List<(string path, string source)> CellEnabledConverterBindings { get { return _cellEnabledConverterBindings; } }

        public IMultiValueConverter LookUpItemsSourceConverter { get { return _lookUpItemsSourceConverter; } protected set { _lookUpItemsSourceConverter = value; } }
        public List<(string path, string source)> LookUpItemsSourceBindings { get { return _lookUpItemsSourceBindings; } }
        /// <summary>
        /// The setter casts to DelegateCommand&lt;object&gt;, so it accepts null or that type; any
        /// other ICommand throws InvalidCastException.
        /// </summary>
        public ICommand LookUpOpeningCommand { get { return _lookUpOpeningCommand; } protected set { _lookUpOpeningCommand = (DelegateCommand<object>)value; } }
        /// <summary>
        /// Holds binding markup as text, for example the subclass's row binding, not a resolved
        /// value.
        /// </summary>
        public string LookUpOpeningCommandParameter { get { return _lookUpOpeningCommandParameter; } protected set { _lookUpOpeningCommandParameter = value; } }

        /// <summary>
        /// The same cast applies here: only null or a DelegateCommand&lt;object&gt; can be
        /// assigned.
        /// </summary>
        public ICommand DateEditGotFocusCommand { get { return _dateEditGotFocusCommand; } protected set { _dateEditGotFocusCommand = (DelegateCommand<object>)value; } }
        public string DateEditGotFocusCommandParameter { get { return _dateEditGotFocusCommandParameter; } protected set { _dateEditGotFocusCommandParameter = value; } }

        /// <summary>
        /// These styling paths stay null unless a derived class assigns them.
        /// </summary>
        public string ForegroundColorBindingPath { get { return _foregroundColorBindingPath; } protected set { _foregroundColorBindingPath = value; } }
        public string BackgroundColorBindingPath { get { return _backgroundColorBindingPath; } protected set { _backgroundColorBindingPath = value; } }
        public string FontStyleBindingPath { get { return _fontStyleBindingPath; } protected set { _fontStyleBindingPath = value; } }
        public string FontWeightBindingPath { get { return _fontWeightBindingPath; } protected set { _fontWeightBindingPath = value; } }
        public string TextDecorationsBindingPath { get { return _textDecorationsBindingPath; } protected set { _textDecorationsBindingPath = value; } }
    }
}
