/*
 * Adapts one composer property to the Actipro property grid's property model. Name, value, type,
 * read-only state and target are all read from and written to the wrapped IComposerProperty. The
 * model listens to that property's change events and passes value and read-only changes on to the
 * grid. It picks an editor template from a few property names first, then from a static table
 * keyed by exact property type. Disposing it unsubscribes and disconnects the wrapped property.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Settings;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.BusinessEntities.Settings;

namespace LormeNix.Reporting.ViewModel.Composer
{
    internal class ComposerItemPropertyModel : CachedPropertyModelBase
    {
        private IComposerProperty _propertyInfo;
        private ICollection _standardValues;
        /// <summary>
        /// Shared by all instances and filled once in the static constructor. Lookups match the
        /// exact property type, so a derived or differently closed generic type will not find an
        /// entry.
        /// </summary>
        private static Dictionary<Type, ResourceKey> _editorKeys;

        public string HintText
        {
            // Always empty; no hint text is offered for composer properties.
            get { return string.Empty; }
        }

        public IComposerProperty ComposerProperty
        {
            get { return _propertyInfo; }
        }

        static ComposerItemPropertyModel()
        {
            // Many collection and settings types share the dialog launcher template, while data
            // context types and the parameter mode share the value combo editor.
            _editorKeys = new Dictionary<Type, ResourceKey>();
            _editorKeys.Add(typeof(ComposerSize), DesignerKeys.DesignRSizeEditorTemplateKey);
            _editorKeys.Add(typeof(SharedImage), DesignerKeys.ComposerSharedImageEditorTemplateKey);
            _editorKeys.Add(typeof(ReportEngine.DataContext.DataContextType), DesignerKeys.GeneralValueComboEditorTemplateKey);
            _editorKeys.Add(typeof(ComposerCollection<InclusionFilter>), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(ComposerCollection<ContextFilter>), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(ComposerCollection<ContextSort>), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(ComposedReportCategories), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(ReportingRequiredPageSize), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(List<ReportEngine.DataContext.DataContextType>), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            //Used by general settings
            _editorKeys.Add(typeof(IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings>), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            //Used by report specific settings
            _editorKeys.Add(typeof(DynamicMarginsController), DesignerKeys.ComposerDialogLauncherEditorTemplateKey);
            _editorKeys.Add(typeof(SettingAndParameterMode), DesignerKeys.GeneralValueComboEditorTemplateKey);
        }

        public ComposerItemPropertyModel(IComposerProperty propertyInfo) : base()
        {
            _propertyInfo = propertyInfo;
            // The subscription keeps this model attached to the property until Dispose removes it.
            _propertyInfo.PropertyChanged += OnInnerPropertyChanged;
            if (_propertyInfo.Converter != null)
            {
                // Standard values are read once here and cached. Values the converter would return
                // later are not picked up.
                _standardValues = _propertyInfo.Converter.GetStandardValues();
            }
            // Marked initialized only after the property and its standard values are set up.
            IsInitialized = true;
        }

        /// <summary>
        /// Lets callers force the grid to re-read both read-only flags when something outside the
        /// wrapped property changes them.
        /// </summary>
        public void UpdateStates()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("IsReadOnly"));
            OnPropertyChanged(new PropertyChangedEventArgs("IsValueReadOnly"));
        }

        #region Methods

        private void OnInnerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                // A change of the inner value triggers a grid refresh for the value only.
                Refresh(PropertyRefreshReason.Value);
            }
            else if (e.PropertyName == "IsReadOnly")
            {
                // Both names are raised because IsValueReadOnly and IsValueReadOnlyCore both come
                // from the same inner IsReadOnly flag.
                OnPropertyChanged(new PropertyChangedEventArgs("IsReadOnly"));
                OnPropertyChanged(new PropertyChangedEventArgs("IsValueReadOnly"));
            }
        }

        #endregion

        public override bool IsLimitedToStandardValues
        {
            get
            {
                if (_propertyInfo.Converter != null)
                {
                    // Only when the converter marks its standard values as exclusive is the editor
                    // limited to that list. Without a converter, free entry is allowed.
                    return _propertyInfo.Converter.GetStandardValuesExclusive();
                }
                return false;
            }
        }

        public override TypeConverter Converter
        {
            get
            {
                TypeConverter retVal = _propertyInfo.Converter;
                if (retVal == null)
                {
                    // Falls back to the base model's converter when the composer property does not
                    // supply one.
                    retVal = base.Converter;
                }
                return retVal;
            }
        }

        public override IEnumerable StandardValues
        {
            get
            {
                if (_standardValues != null)
                {
                    return _standardValues;
                }
                else
                {
                    return base.StandardValues;
                }
            }
        }

        public override object Value
        {
            get { return _propertyInfo.Value; }
            set { _propertyInfo.Value = value; }
        }

        public override string Name
        {
            get { return _propertyInfo.DisplayName; }
        }

        public override string Description
        {
            get { return _propertyInfo.DisplayDescription; }
        }

        public override Type ValueType
        {
            get { return _propertyInfo.PropertyType; }
        }

        /// <summary>
        /// Reset is not supported: CanResetValue is always false, and ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue
        {
            get { return false; }
        }

        public override void ResetValue()
        {
        }

        public override object Target
        {
            get { return _propertyInfo.Source; }
        }

        public override object ValueTemplateKey
        {
            // The order matters. Property-name special cases win over the type table, so
            // PrimaryContextType gets its own editor whatever its type. The Name and IsSecured
            // checks apply only when the source's exact runtime type is ComposedReport. Example: a
            // string Name on a ComposedReport gets the report name editor, while a string property
            // on any other source falls through to the general value editor.
            get
            {
                //Special cases.
                if (_propertyInfo.Name == "PrimaryContextType")
                {
                    return DesignerKeys.ComposerPrimaryDataContextEditorTemplateKey;
                }
                //Composed report view model case
                else if (_propertyInfo.Source.GetType() == typeof(ComposedReport) && _propertyInfo.Name == "Name")
                {
                    return DesignerKeys.ComposedReportNameEditorTemplateKey;
                }
                //Composed report view model includes check
                else if (_propertyInfo.Source.GetType() == typeof(ComposedReport) && _propertyInfo.Name == "IsSecured")
                {
                    return DesignerKeys.ComposerReportSecuredTemplateKey;
                }

                //General cases.
                ResourceKey retVal;
                if (_editorKeys.TryGetValue(_propertyInfo.PropertyType, out retVal))
                {
                    return retVal;
                }
                else if (_propertyInfo.PropertyType == typeof(System.String))
                {
                    return DesignerKeys.GeneralValueEditorTemplateKey;
                }
                // Types that are neither in the table nor string use the grid's default template.
                return base.ValueTemplateKey;

            }
        }

        #region Property Overrides

        public override bool IsValueReadOnly
        {
            get { return _propertyInfo.IsReadOnly; }
        }

        #endregion

        #region CachedPropertyModelBase Member

        protected override bool IsValueReadOnlyCore
        {
            get { return _propertyInfo.IsReadOnly; }
        }
        /// <summary>
        /// The properties are never merged across several selected objects, and they never show as
        /// modified.
        /// </summary>
        protected override bool IsMergeableCore
        {
            get { return false; }
        }
        protected override bool CanResetValueCore
        {
            get { return false; }
        }

        protected override bool IsModifiedCore
        {
            get { return false; }
        }

        protected override string NameCore
        {
            get { return _propertyInfo.DisplayName; }
        }

        protected override object TargetCore
        {
            get { return _propertyInfo.Source; }
        }

        protected override object ValueCore
        {
            get
            {
                return _propertyInfo.Value;
            }
            set
            {
                _propertyInfo.Value = value;
            }
        }

        protected override Type ValueTypeCore
        {
            get { return _propertyInfo.PropertyType; }
        }

        #endregion

        #region CachedPropertyModelBase Method Overrides

        /// <summary>
        /// On dispose, the model unsubscribes before disconnecting, so the wrapped property no
        /// longer keeps this model alive or sends it events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _propertyInfo.PropertyChanged -= OnInnerPropertyChanged;
                _propertyInfo.DisconnectFromProperty();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
