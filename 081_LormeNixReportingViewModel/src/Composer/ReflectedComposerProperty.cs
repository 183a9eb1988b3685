/*
 * Wraps one property of a composer item, reached through a PropertyDescriptor, as an editable
 * entry with a localized name, a description and change notification. Reads and writes go through
 * the descriptor against the source item, and each write runs inside the report's deferred-update
 * scope. ComposerSize properties are handled differently: the shown value is the size's
 * DisplaySize text, edits change that size object in place, and change notifications come from the
 * size object rather than the item. The constructor subscribes to change events, and
 * DisconnectFromProperty removes that subscription again.
 */
using System.Drawing;
using System.Reflection;
using System;
using System.ComponentModel;
using System.Windows.Input;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Composer
{

    internal class ReflectedComposerProperty : IComposerProperty, INotifyPropertyChanged
    {
        #region Private Data Members

        /// <summary>
        /// The item whose property is wrapped; it is the target of every descriptor read and write,
        /// and it is the object watched for changes when the property is not a size.
        /// </summary>
        private ComposerItem _source;
        private PropertyDescriptor _property;
        private string _displayName;
        private string _displayDescription;
        private bool _isSize;
        private ICommand _editorCommand;
        /// <summary>
        /// Stays null for ComposerSize properties, because only the non-size branch of the
        /// constructor assigns it.
        /// </summary>
        private TypeConverter _converter;
        private bool _isReadOnly;

        #endregion

        #region Construction

        public ComposerItem Source
        {
            get { return _source; }
        }
        public string Name
        {
            get { return _property.Name; }
        }
        public Type PropertyType
        {
            get { return _property.PropertyType; }
        }
        /// <summary>
        /// The holding PropertyDescriptor
        /// </summary>
        private PropertyDescriptor Property
        {
            get { return _property; }
        }

        public bool IsSize
        {
            get { return _isSize; }
        }

        public object RawValue
        {
            get
            {
                // Read through the descriptor on every access; nothing is cached, so the value
                // always reflects the item's current state.
                return _property.GetValue(_source);
            }
            set
            {
                // The descriptor write happens inside the disposable scope returned by
                // DeferUpdates for the item's report, and the using block disposes that scope even
                // if SetValue throws.
                using (ComposedReport.GetReport(_source).DeferUpdates())
                {
                    _property.SetValue(_source, value);
                }
            }
        }

        public virtual object Value
        {
            get
            {
                if (_isSize)
                {
                    var size = RawValue as ComposerSize;
                    return size.DisplaySize;
                }
                else if (typeof(BaseReportingListEntity).IsAssignableFrom(_property.PropertyType))
                {
                    // Localize these things.
                    var localizedEntity = RawValue as ILocalizableEntity;
                    // A localizable entity shows its UiName first, any other list entity shows its
                    // DisplayName, and a null value shows an empty string.
                    if (localizedEntity != null)
                        return localizedEntity.UiName;
                    var baseEntity = RawValue as BaseReportingListEntity;
                    if (baseEntity != null)
                        return baseEntity.DisplayName;
                    return string.Empty;
                }
                return RawValue;
            }
            set
            {
                if (_isSize)
                {
                    // A null edit is treated as empty text before it is parsed into the size.
                    string stringValue = value == null ? string.Empty : value.ToString();
                    var size = RawValue as ComposerSize;
                    // The text is applied to the existing ComposerSize object in place, so this
                    // path does not go through the RawValue setter or its deferred-update scope.
                    size.DisplaySize = stringValue;
                    // The error message is built from a resource format string that includes the
                    // rejected text.
                    if (!size.IsValid)
                        throw new Exception(string.Format(ReportingResourceHelper.GetResourceString("ComposerSize_InvalidSize"), size.DisplaySize));
                }
                else
                {
                    RawValue = value;
                }
            }
        }

        public string DisplayName
        {
            get
            {
                // Looked up once and cached. A result that is null, empty or equal to the key is
                // traced as missing, and only a null result is then replaced by the key itself.
                if (_displayName == null)
                {
                    string resourceKey = NameResourceKey;
                    _displayName = ReportingResourceHelper.GetResourceString(resourceKey);
                    if (string.IsNullOrEmpty(_displayName) || _displayName == resourceKey)
                        System.Diagnostics.Trace.WriteLine("Missing resource key: " + resourceKey);
                    if (_displayName == null)
                        _displayName = resourceKey;
                }
                return _displayName;
            }
        }

        public string NameResourceKey
        {
            // Uses the item's runtime type, so for an item of type ReportLabel with a property
            // Font the key is "ComposerPropertyName_ReportLabel_Font", and a subclass gets its own
            // key.
            get { return "ComposerPropertyName_" + _source.GetType().Name + "_" + _property.Name; }
        }

        public string DisplayDescription
        {
            get
            {
                // Same lookup, caching and fallback rules as DisplayName, using the description
                // key.
                if (_displayDescription == null)
                {
                    string resourceKey = DescriptionResourceKey;
                    _displayDescription = ReportingResourceHelper.GetResourceString(resourceKey);
                    if (string.IsNullOrEmpty(_displayDescription) || _displayDescription == resourceKey)
                        System.Diagnostics.Trace.WriteLine("Missing resource key: " + resourceKey);
                    if (_displayDescription == null)
                        _displayDescription = resourceKey;
                }
                return _displayDescription;
            }
        }

        public string DescriptionResourceKey
        {
            get { return "ComposerPropertyDesc_" + _source.GetType().Name + "_" + _property.Name; }
        }

        public ICommand EditorCommand
        {
            get { return _editorCommand; }
            set { _editorCommand = value; }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
        }

        public TypeConverter Converter
        {
            get { return _converter; }
        }
        public ReflectedComposerProperty(ComposerItem source, PropertyDescriptor propertyInfo)
        {
            _source = source;
            _property = propertyInfo;
            // This is the only assignment of _isReadOnly in this class; subclasses can change the
            // result by overriding IsReadOnly.
            _isReadOnly = false;

            // Test for some special cases now.
            _isSize = _property.PropertyType == typeof(ComposerSize);

            object value = _property.GetValue(_source);

            if (_isSize)
            {
                // For a size, the subscription is made on the ComposerSize instance held at
                // construction time, and only if that instance is a ComposerBase.
                var composerBase = RawValue as ComposerBase;
                if (composerBase != null)
                    composerBase.PropertyChanged += OnSourcePropertyChanged;
            }
            else
            {
                _converter = _property.Converter;
                // For other properties, the whole item is watched, and OnSourcePropertyChanged
                // filters the events by property name.
                _source.PropertyChanged += OnSourcePropertyChanged;
            }
        }
        #endregion

        #region Event Handling and Callbacks
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // For a size, the sender is the size object itself, so every change it reports, such
            // as a change to one of its dimensions, is forwarded as a Value change without
            // checking the name.
            if (IsSize)
            {
                // Handle "XSize" and "YSize" as "Size"
                OnPropertyChanged("Value");
            }
            else if (e.PropertyName == _property.Name || e.PropertyName == "*")
            {
                // Watch for "*" too, as that is a common idiom throughout for notifying property changes.
                OnPropertyChanged("RawValue");
                // Value is raised along with RawValue because it is derived from it, for example
                // as a list entity's display name.
                OnPropertyChanged("Value");
            }
        }
        internal void OnPropertyChanged(string propertyName)
        {
            // If no handlers are attached, the event is not raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region IComposerProperty Overrides
        public void DisconnectFromProperty()
        {
            // Mirrors the constructor's subscriptions, detaching from the current size object or
            // from the item.
            if (IsSize)
            {
                var composerBase = RawValue as ComposerBase;
                if (composerBase != null)
                    composerBase.PropertyChanged -= OnSourcePropertyChanged;
            }
            else
            {
                _source.PropertyChanged -= OnSourcePropertyChanged;
            }
        }
        #endregion
    }
}
