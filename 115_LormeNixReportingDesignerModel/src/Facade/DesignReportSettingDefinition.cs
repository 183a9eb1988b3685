/*
 * Wraps a report setting definition from the report engine as a designer item. Each property reads
 * straight through to that definition, and each setter writes and raises a change notification
 * only when the value actually differs. Three constructors build the item: one from an existing
 * definition under a parent, one from a business-entity parameter definition, and one from a bare
 * name turned into an XML fragment. UseSelectFromValues is the one piece of state held here rather
 * than on the definition; the constructors and the SelectFromValues setter seed it. ToXml writes
 * the definition back out, GetComparisonProperties trims the property list to what fits the
 * current value type and controlling setting, and PerformSearch feeds this item's texts to a
 * searcher.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Represents a report definition member in a design scope
    /// </summary>
    [Serializable]
    public class DesignReportSettingDefinition : BaseDesignItem
    {
        #region Construction
        /// <summary>
        /// Wraps a definition that already exists under a parent item; the same object is handed to
        /// the base as its link and kept in the typed field.
        /// </summary>
        internal DesignReportSettingDefinition(
            BaseDesignItem parent,
            ReportSettingDefinition rdlReportSettingDefinition)
            : base(parent, rdlReportSettingDefinition)
        {
            // The field must be assigned before the next statement, because computing
            // UseSelectFromValues reads the definition through it.
            _rdlReportSettingDefinition = rdlReportSettingDefinition;
            // A list of choices counts as present if there is an inline dictionary or either the
            // standard or embedded list flag is on; e.g. no dictionary but
            // UseEmbeddedSelectFromValues true gives true.
            this.UseSelectFromValues =
                ((_rdlReportSettingDefinition.SelectFromValues != null)
                    || _rdlReportSettingDefinition.UseStandardSelectFromValues
                    || _rdlReportSettingDefinition.UseEmbeddedSelectFromValues);
        }

        /// <summary>
        /// Builds a parentless item from a parameter definition by parsing its Definition text into
        /// a new engine definition, then stamping the parameter's own name and id over whatever the
        /// fragment held.
        /// </summary>
        public DesignReportSettingDefinition(BusinessEntities.ReportDefinitions.ReportParameterDefinition paramDef)
            : base(null, new ReportSettingDefinition(null, null, ObservableItem.CreateRDLFragment(paramDef.Definition)))
        {
            // Recovers the engine definition from the base class link; the lines below use it
            // without a null check.
            _rdlReportSettingDefinition = this.Link as ReportSettingDefinition;

            _rdlReportSettingDefinition.Name = paramDef.Name;
            // A non-null id marks the item as carrying a shared setting definition id, which makes
            // ToXml write SortOrder and makes PerformSearch skip the item.
            _rdlReportSettingDefinition.SharedSettingDefinitionId = paramDef.Id;

            this.UseSelectFromValues =
                ((_rdlReportSettingDefinition.SelectFromValues != null)
                    || _rdlReportSettingDefinition.UseStandardSelectFromValues
                    || _rdlReportSettingDefinition.UseEmbeddedSelectFromValues);
        }

        /// <summary>
        /// Builds a standalone item whose XML holds only the given name. The name is escaped for
        /// XML and goes into an attribute through string.Format.
        /// </summary>
        public DesignReportSettingDefinition(string name)
            : base(
                null,
                new ReportSettingDefinition(
                    null,
                    null,
                    ObservableItem.CreateRDLFragment(
                        string.Format(CultureInfo.InvariantCulture, _emptySharedSettingFormat, SecurityElement.Escape(name)))))
        {
            // Same recovery as the other standalone constructor, but guarded, since the name-only
            // fragment is what gets parsed here.
            _rdlReportSettingDefinition = this.Link as ReportSettingDefinition;
            if (_rdlReportSettingDefinition != null)
            {
                // Only when the parsed fragment yields no id is the item given Guid.Empty, so it
                // still counts as having an id for ToXml and PerformSearch; if an id was already
                // present, UseSelectFromValues keeps its default false.
                if (_rdlReportSettingDefinition.SharedSettingDefinitionId == null)
                {
                    _rdlReportSettingDefinition.SharedSettingDefinitionId = Guid.Empty;
                    this.UseSelectFromValues =
                        ((_rdlReportSettingDefinition.SelectFromValues != null)
                            || _rdlReportSettingDefinition.UseStandardSelectFromValues
                            || _rdlReportSettingDefinition.UseEmbeddedSelectFromValues);
                }
            }
        }
        #endregion Construction

        #region Properties
        #region Expandables
        /// <summary>
        /// Like the properties below, Group reads and writes the definition directly and raises
        /// OnPropertyChanged only on a real change, so assigning the same value is silent.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(15)]
        public string Group
        {
            get
            {
                return _rdlReportSettingDefinition.Group;
            }
            set
            {
                if (_rdlReportSettingDefinition.Group != value)
                {
                    _rdlReportSettingDefinition.Group = value;
                    OnPropertyChanged(nameof(Group));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(0)]
        public string Name
        {
            get
            {
                return _rdlReportSettingDefinition.Name;
            }
            set
            {
                if (_rdlReportSettingDefinition.Name != value)
                {
                    _rdlReportSettingDefinition.Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [DisplayNameKey("DesignerModel_PropertyName_DesignReportSettingDefinition_DisplayName")]
        [Priority(10)]
        public string DisplayName
        {
            get
            {
                return _rdlReportSettingDefinition.DisplayName;
            }
            set
            {
                if (_rdlReportSettingDefinition.DisplayName != value)
                {
                    _rdlReportSettingDefinition.DisplayName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(20)]
        public string Description
        {
            get
            {
                return _rdlReportSettingDefinition.Description;
            }
            set
            {
                if (_rdlReportSettingDefinition.Description != value)
                {
                    _rdlReportSettingDefinition.Description = value;
                    OnPropertyChanged(nameof(Description));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(5)]
        public ReportEngine.Integration.SettingValueType ValueType
        {
            get
            {
                return _rdlReportSettingDefinition.ValueType;
            }
            set
            {
                if (_rdlReportSettingDefinition.ValueType != value)
                {
                    _rdlReportSettingDefinition.ValueType = value;
                    OnPropertyChanged(nameof(ValueType));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(40)]
        public ReportEngine.DataProvider.SettingSelectFromValuesDictionary SelectFromValues
        {
            get
            {
                return _rdlReportSettingDefinition.SelectFromValues;
            }
            set
            {
                if (_rdlReportSettingDefinition.SelectFromValues != value)
                {
                    _rdlReportSettingDefinition.SelectFromValues = value;
                    OnPropertyChanged(nameof(SelectFromValues));
                    // Unlike the constructors, this only looks at the dictionary: assigning null
                    // sets UseSelectFromValues false even when the standard or embedded list flag
                    // is on.
                    this.UseSelectFromValues = (value != null);
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(45)]
        public string DefaultValue
        {
            get
            {
                return _rdlReportSettingDefinition.DefaultValue;
            }
            set
            {
                if (_rdlReportSettingDefinition.DefaultValue != value)
                {
                    _rdlReportSettingDefinition.DefaultValue = value;
                    OnPropertyChanged(nameof(DefaultValue));
                    // UserDefaultValue is computed from DefaultValue, so its listeners are told of
                    // the change too.
                    OnPropertyChanged(nameof(UserDefaultValue));
                }
            }
        }

        /// <summary>
        /// Converts between the stored DefaultValue string and what a user sees or types, using
        /// ValuePersistenceHelper with the current ValueType; values that fail to convert pass
        /// through as they stand.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.NotVisible)]
        public object UserDefaultValue
        {
            get
            {
                // No stored default means no user value, for both single and multi-valued
                // settings.
                if (this.DefaultValue == null)
                {
                    return null;
                }

                // A multi-valued default is split into parts, each converted to an object and then
                // to its user string, and the parts are joined into one display string; an empty
                // or whitespace-only default short-circuits to an empty string.
                if (this.IsMultivalue)
                {
                    if (string.IsNullOrWhiteSpace(this.DefaultValue))
                    {
                        return string.Empty;
                    }
                    var multiValueArray = ReportEngine.Helpers.ValuePersistenceHelper.SplitMultiValueString(this.DefaultValue);
                    var uiObjects = ReportEngine.Helpers.ValuePersistenceHelper.StringsToObjects(multiValueArray, this.ValueType);
                    var userStrings = ReportEngine.Helpers.ValuePersistenceHelper.ObjectsToUserStrings(uiObjects, this.ValueType);
                    var displayValues = ReportEngine.Helpers.ValuePersistenceHelper.MakeMultiValueUserDisplayString(userStrings);
                    return displayValues;
                }

                // A single value that parses for the ValueType is returned as its UI object; one
                // that does not parse is returned as the raw stored string, so a value stored for
                // another type still shows.
                if (ReportEngine.Helpers.ValuePersistenceHelper.TryStringToObject(
                        this.DefaultValue,
                        this.ValueType,
                        out _))
                {
                    return ReportEngine.Helpers.ValuePersistenceHelper.StringToUiObject(this.DefaultValue, this.ValueType);
                }
                else
                {
                    return this.DefaultValue;
                }
            }
            set
            {
                // Multi-valued defaults cannot be set through this property; the assignment is
                // ignored, so such defaults change only through DefaultValue.
                if (this.IsMultivalue)
                {
                    return;
                }

                object objVal;
                // Strings are first read as user input for the ValueType; if that fails the string
                // itself goes on to the next step unchanged.
                if (value is string stringValue)
                {
                    if (!ReportEngine.Helpers.ValuePersistenceHelper
                            .TryUserStringToObject(
                                stringValue,
                                this.ValueType,
                                out objVal))
                    {
                        objVal = value;
                    }
                }
                else
                {
                    objVal = value;
                }

                // The object is then turned into the stored string form; if that fails its
                // ToString result is stored instead, e.g. text that fits no format is saved as
                // typed.
                if (!ReportEngine.Helpers.ValuePersistenceHelper.TryObjectToString(
                        objVal,
                        this.ValueType,
                        out string stringVal))
                {
                    stringVal = value.ToString();
                }

                // Goes through the DefaultValue setter, so both DefaultValue and UserDefaultValue
                // notifications are raised only when the stored string changes.
                this.DefaultValue = stringVal;
            }
        }

        [Comparable]
        [Priority(35)]
        public ReportEngine.DataProvider.IDataProviderReportSetting DataProviderSetting
        {
            get
            {
                return _rdlReportSettingDefinition.DataProviderSetting;
            }
            set
            {
                if (_rdlReportSettingDefinition.DataProviderSetting != value)
                {
                    _rdlReportSettingDefinition.DataProviderSetting = value;
                    // Keeps the stored id in step with the setting object, and assigning null
                    // clears it; the id setter raises its own notification alongside the one
                    // below.
                    this.DataProviderSettingId = value?.Id;
                    OnNonDesignPropertyChanged(nameof(DataProviderSetting));
                }
            }
        }

        [Comparable(ExpansionMode.NotVisible)]
        public Guid? DataProviderSettingId
        {
            get
            {
                return _rdlReportSettingDefinition.DataProviderSettingId;
            }
            set
            {
                if (_rdlReportSettingDefinition.DataProviderSettingId != value)
                {
                    _rdlReportSettingDefinition.DataProviderSettingId = value;
                    OnPropertyChanged(nameof(DataProviderSettingId));
                }
            }
        }

        [Comparable]
        [Priority(40)]
        public string DataProviderSettingConfiguration
        {
            get
            {
                return _rdlReportSettingDefinition.DataProviderSettingConfiguration;
            }
            set
            {
                if (_rdlReportSettingDefinition.DataProviderSettingConfiguration != value)
                {
                    _rdlReportSettingDefinition.DataProviderSettingConfiguration = value;
                    OnPropertyChanged(nameof(DataProviderSettingConfiguration));
                }
            }
        }

        /// <summary>
        /// SortOrder changes raise OnNonDesignPropertyChanged, as DataProviderSetting does, rather
        /// than OnPropertyChanged.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public int SortOrder
        {
            get
            {
                return _rdlReportSettingDefinition.SortOrder;
            }
            set
            {
                if (_rdlReportSettingDefinition.SortOrder != value)
                {
                    _rdlReportSettingDefinition.SortOrder = value;
                    OnNonDesignPropertyChanged(nameof(SortOrder));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(50)]
        public string ControllingSettingName
        {
            get
            {
                return _rdlReportSettingDefinition.ControllingSettingName;
            }
            set
            {
                if (_rdlReportSettingDefinition.ControllingSettingName != value)
                {
                    _rdlReportSettingDefinition.ControllingSettingName = value;
                    OnPropertyChanged(nameof(ControllingSettingName));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [DisplayNameKey("DesignerModel_PropertyName_Setting_ControllingSettingSetState")]
        [Priority(55)]
        public bool ControllingSettingSetState
        {
            get
            {
                return _rdlReportSettingDefinition.ControllingSettingSetState;
            }
            set
            {
                if (_rdlReportSettingDefinition.ControllingSettingSetState != value)
                {
                    _rdlReportSettingDefinition.ControllingSettingSetState = value;
                    OnPropertyChanged(nameof(ControllingSettingSetState));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(65)]
        [System.ComponentModel.DefaultValue(false)]
        public bool HideIfControllingSettingIsSet
        {
            get
            {
                return _rdlReportSettingDefinition.HideIfControllingSettingIsSet;
            }
            set
            {
                if (_rdlReportSettingDefinition.HideIfControllingSettingIsSet != value)
                {
                    _rdlReportSettingDefinition.HideIfControllingSettingIsSet = value;
                    OnPropertyChanged(nameof(HideIfControllingSettingIsSet));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(60)]
        [System.ComponentModel.DefaultValue(false)]
        public bool DisableIfControllingSettingIsSet
        {
            get
            {
                return _rdlReportSettingDefinition.DisableIfControllingSettingIsSet;
            }
            set
            {
                if (_rdlReportSettingDefinition.DisableIfControllingSettingIsSet != value)
                {
                    _rdlReportSettingDefinition.DisableIfControllingSettingIsSet = value;
                    OnPropertyChanged(nameof(DisableIfControllingSettingIsSet));
                }
            }
        }

        /// <summary>
        /// Held in this object's own field, not on the engine definition; it changes only through
        /// the constructors, the SelectFromValues setter or direct assignment, and toggling the
        /// standard or embedded flags does not update it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.NotVisible)]
        public bool UseSelectFromValues
        {
            get
            {
                return _useSelectFromValues;
            }
            set
            {
                if (_useSelectFromValues != value)
                {
                    _useSelectFromValues = value;
                    OnPropertyChanged(nameof(UseSelectFromValues));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(35)]
        [System.ComponentModel.DefaultValue(false)]
        public bool UseStandardSelectFromValues
        {
            get
            {
                return _rdlReportSettingDefinition.UseStandardSelectFromValues;
            }
            set
            {
                if (_rdlReportSettingDefinition.UseStandardSelectFromValues != value)
                {
                    _rdlReportSettingDefinition.UseStandardSelectFromValues = value;
                    OnPropertyChanged(nameof(UseStandardSelectFromValues));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(40)]
        public string StandardSelectFromValuesName
        {
            get
            {
                return _rdlReportSettingDefinition.StandardSelectFromValuesName;
            }
            set
            {
                if (_rdlReportSettingDefinition.StandardSelectFromValuesName != value)
                {
                    _rdlReportSettingDefinition.StandardSelectFromValuesName = value;
                    OnPropertyChanged(nameof(StandardSelectFromValuesName));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(41)]
        [System.ComponentModel.DefaultValue(false)]
        public bool UseEmbeddedSelectFromValues
        {
            get
            {
                return _rdlReportSettingDefinition.UseEmbeddedSelectFromValues;
            }
            set
            {
                if (_rdlReportSettingDefinition.UseEmbeddedSelectFromValues != value)
                {
                    _rdlReportSettingDefinition.UseEmbeddedSelectFromValues = value;
                    OnPropertyChanged(nameof(UseEmbeddedSelectFromValues));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable]
        [Priority(42)]
        public string EmbeddedSelectFromValuesName
        {
            get
            {
                return _rdlReportSettingDefinition.EmbeddedSelectFromValuesName;
            }
            set
            {
                if (_rdlReportSettingDefinition.EmbeddedSelectFromValuesName != value)
                {
                    _rdlReportSettingDefinition.EmbeddedSelectFromValuesName = value;
                    OnPropertyChanged(nameof(EmbeddedSelectFromValuesName));
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public Guid? SharedSettingDefinitionId
        {
            get
            {
                return _rdlReportSettingDefinition.SharedSettingDefinitionId;
            }
            // Unlike the other setters, this one neither compares the old value nor raises a
            // change notification.
            set
            {
                _rdlReportSettingDefinition.SharedSettingDefinitionId = value;
            }
        }

        [Comparable]
        [Priority(70)]
        [System.ComponentModel.DefaultValue(false)]
        public bool UseDefaultIfHidden
        {
            get
            {
                return _rdlReportSettingDefinition.UseDefaultIfHidden;
            }
            set
            {
                if (_rdlReportSettingDefinition.UseDefaultIfHidden != value)
                {
                    _rdlReportSettingDefinition.UseDefaultIfHidden = value;
                    OnPropertyChanged(nameof(UseDefaultIfHidden));
                }
            }
        }

        [Comparable]
        [Priority(25)]
        [System.ComponentModel.DefaultValue(0)]
        public int IndentLevel
        {
            get
            {
                return _rdlReportSettingDefinition.IndentLevel;
            }
            set
            {
                if (_rdlReportSettingDefinition.IndentLevel != value)
                {
                    _rdlReportSettingDefinition.IndentLevel = value;
                    OnPropertyChanged(nameof(IndentLevel));
                }
            }
        }

        [Comparable]
        [Priority(30)]
        [DisplayNameKey("DesignerModel_PropertyName_Setting_IsMultivalue")]
        [System.ComponentModel.DefaultValue(false)]
        public bool IsMultivalue
        {
            get
            {
                return _rdlReportSettingDefinition.IsMultivalue;
            }
            set
            {
                if (_rdlReportSettingDefinition.IsMultivalue != value)
                {
                    _rdlReportSettingDefinition.IsMultivalue = value;
                    OnPropertyChanged(nameof(IsMultivalue));
                }
            }
        }

        /// <summary>
        /// An item counts as populated exactly when its name is non-null and non-empty.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return string.IsNullOrEmpty(_rdlReportSettingDefinition.Name) == false;
            }
        }
        #endregion Expandables
        #endregion Properties

        /// <summary>
        /// Writes one ReportSettingDefinition element with its scalar values, then an optional
        /// SelectFromValues child holding one SelectFromValue element per usable label and value
        /// pair.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ReportSettingDefinition");
            // Group and Name go straight to the writer, unlike the fields below, which go through
            // RdlPersistenceHelper.
            writer.WriteAttributeString("Group", this._rdlReportSettingDefinition.Group);
            writer.WriteAttributeString("Name", this._rdlReportSettingDefinition.Name);

            RdlPersistenceHelper.SerializeAttribute(writer, "DisplayName", this.DisplayName);
            RdlPersistenceHelper.SerializeAttribute(writer, "Description", this.Description);
            // The enum's default member is never written, so reading it back must treat a missing
            // ValueType as that default.
            if (this.ValueType != default(ReportEngine.Integration.SettingValueType))
            {
                writer.WriteAttributeString("ValueType", this.ValueType.ToString());
            }

            // SortOrder is written only for items that carry a shared setting definition id, which
            // includes the Guid.Empty set by the name-only constructor.
            if (_rdlReportSettingDefinition.SharedSettingDefinitionId != null)
            {
                RdlPersistenceHelper.SerializeAttribute(writer, "SortOrder", _rdlReportSettingDefinition.SortOrder.ToString());
            }

            RdlPersistenceHelper.SerializeAttribute(writer, "DefaultValue", this.DefaultValue);
            // The provider configuration is written only together with a provider setting id; a
            // configuration with no id is dropped from the output.
            if (this.DataProviderSettingId != null)
            {
                RdlPersistenceHelper.Serialize(writer, "DataProviderSettingId", this.DataProviderSettingId.ToString());
                if (!string.IsNullOrEmpty(this.DataProviderSettingConfiguration))
                {
                    RdlPersistenceHelper.Serialize(
                        writer,
                        "DataProviderSettingConfiguration",
                        this.DataProviderSettingConfiguration);
                }
            }

            RdlPersistenceHelper.Serialize(writer, "ControllingSettingName", this.ControllingSettingName);
            // Boolean and integer flags are each passed with their default value: false for the
            // flags and 0 for IndentLevel.
            RdlPersistenceHelper.Serialize(
                writer,
                "HideIfControllingSettingIsSet",
                this.HideIfControllingSettingIsSet,
                defaultValue: false);
            RdlPersistenceHelper.Serialize(
                writer,
                "DisableIfControllingSettingIsSet",
                this.DisableIfControllingSettingIsSet,
                defaultValue: false);
            RdlPersistenceHelper.Serialize(
                writer,
                "ControllingSettingSetState",
                this.ControllingSettingSetState,
                defaultValue: false);
            RdlPersistenceHelper.Serialize(
                writer,
                "UseStandardSelectFromValues",
                this.UseStandardSelectFromValues,
                defaultValue: false);
            RdlPersistenceHelper.Serialize(writer, "StandardSelectFromValuesName", this.StandardSelectFromValuesName);
            RdlPersistenceHelper.Serialize(
                writer,
                "UseEmbeddedSelectFromValues",
                this.UseEmbeddedSelectFromValues,
                defaultValue: false);
            RdlPersistenceHelper.Serialize(writer, "EmbeddedSelectFromValuesName", this.EmbeddedSelectFromValuesName);

            RdlPersistenceHelper.Serialize(
                writer,
                "UseDefaultIfHidden",
                this.UseDefaultIfHidden,
                defaultValue: false);

            RdlPersistenceHelper.Serialize(
                writer,
                "IndentLevel",
                this.IndentLevel,
                defaultValue: 0);
            RdlPersistenceHelper.Serialize(
                writer,
                "IsMultivalue",
                this.IsMultivalue,
                defaultValue: false);

            // The SelectFromValues element is opened lazily, on the first pair whose key and value
            // are both non-empty, so a null dictionary or one holding only empty entries writes no
            // empty wrapper.
            bool selectFromValuesNodeStarted = false;
            if (this._rdlReportSettingDefinition.SelectFromValues != null)
            {
                foreach (var svd in this._rdlReportSettingDefinition.SelectFromValues)
                {
                    if ((string.IsNullOrEmpty(svd.Key) == false) && (string.IsNullOrEmpty(svd.Value) == false))
                    {
                        if (selectFromValuesNodeStarted == false)
                        {
                            writer.WriteStartElement("SelectFromValues");
                            selectFromValuesNodeStarted = true;
                        }

                        writer.WriteStartElement("SelectFromValue");
                        writer.WriteAttributeString("Label", svd.Key);
                        writer.WriteAttributeString("Value", svd.Value);
                        writer.WriteEndElement();
                    }
                }
            }

            // Closes the wrapper only if it was opened, keeping start and end elements balanced
            // before the outer element is closed.
            if (selectFromValuesNodeStarted)
            {
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Starts from the base list and removes properties that do not fit the current state; e.g.
        /// a DataProvider value type drops UseStandardSelectFromValues, SelectFromValues and
        /// StandardSelectFromValuesName but keeps DataProviderSetting and its configuration.
        /// </summary>
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> props = base.GetComparisonProperties(beingExpanded);
            bool dataProviderValueType = (this.ValueType == ReportEngine.Integration.SettingValueType.DataProvider);
            if (dataProviderValueType)
            {
                RemoveProperty(props, "UseStandardSelectFromValues", typeof(bool));
            }
            else
            {
                // Any other value type drops both provider properties; with
                // UseStandardSelectFromValues true it also drops SelectFromValues and keeps
                // StandardSelectFromValuesName, and with it false the reverse holds.
                RemoveProperty(props, "DataProviderSetting", typeof(IDataProviderReportSetting));
                RemoveProperty(props, "DataProviderSettingConfiguration", typeof(string));
            }

            if (dataProviderValueType || this.UseStandardSelectFromValues)
            {
                RemoveProperty(props, "SelectFromValues", typeof(SettingSelectFromValuesDictionary));
            }

            if (dataProviderValueType || this.UseStandardSelectFromValues == false)
            {
                RemoveProperty(props, "StandardSelectFromValuesName", typeof(string));
            }

            // The check is for null only, so an empty ControllingSettingName keeps all five
            // related properties, UseDefaultIfHidden among them.
            if (this.ControllingSettingName == null)
            {
                RemoveProperty(props, "ControllingSettingName", typeof(string));
                RemoveProperty(props, "ControllingSettingSetState", typeof(bool));
                RemoveProperty(props, "DisableIfControllingSettingIsSet", typeof(bool));
                RemoveProperty(props, "HideIfControllingSettingIsSet", typeof(bool));
                RemoveProperty(props, "UseDefaultIfHidden", typeof(bool));
            }

            return props;
        }

        /// <summary>
        /// The item is its own root for document paths.
        /// </summary>
        public override BaseDesignItem GetDocumentPathRoot()
        {
            return this;
        }

        /// <summary>
        /// Runs only for items with no shared setting definition id; every search is made against
        /// the parent report under the ReportSettingDefinitions category.
        /// </summary>
        internal void PerformSearch(
            VisualDesignItem parentReport,
            BaseSearcher searcher)
        {
            if (this.SharedSettingDefinitionId == null)
            {
                // The context value is added before any search and removed after the last, so
                // every search in between runs while this item's name is set as
                // CollectionItemName.
                searcher.AddResultContextValue("CollectionItemName", this.Name);
                searcher.Search(parentReport, "ReportSettingDefinitions", this.Name);
                if (this.SelectFromValues != null)
                {
                    // Both each label and the value it maps to are searched.
                    foreach (string key in this.SelectFromValues.Keys)
                    {
                        searcher.Search(parentReport, "ReportSettingDefinitions", key);
                        searcher.Search(parentReport, "ReportSettingDefinitions", this.SelectFromValues[key]);
                    }
                }

                searcher.Search(parentReport, "ReportSettingDefinitions", this.DataProviderSettingConfiguration);
                searcher.Search(parentReport, "ReportSettingDefinitions", this.DefaultValue);
                searcher.TryRemoveResultContextValue("CollectionItemName");
            }
        }

        #region Private Members
        /// <summary>
        /// Template for the name-only constructor; its single placeholder receives the XML-escaped
        /// name as the Name attribute.
        /// </summary>
        private const string _emptySharedSettingFormat = "<ReportSettingDefinition Name=\"{0}\" />";

        /// <summary>
        /// Note that <see cref="UseSelectFromValues"/> is not serialized but is used by UI to determine whether to
        /// allow input selection from a list of values.
        /// </summary>
        private bool _useSelectFromValues;

        private readonly ReportSettingDefinition _rdlReportSettingDefinition;

        #region Comparer
        /// <summary>
        /// Orders items by SortOrder, lowest first, using int.CompareTo, so no subtraction can
        /// overflow.
        /// </summary>
        private class BySortOrder : IComparer<DesignReportSettingDefinition>
        {
            public int Compare(DesignReportSettingDefinition lhs, DesignReportSettingDefinition rhs)
            {
                return lhs.SortOrder.CompareTo(rhs.SortOrder);
            }
        }

        /// <summary>
        /// A single shared comparer instance; it holds no state.
        /// </summary>
        public static readonly IComparer<DesignReportSettingDefinition> CompareBySortOrder = new BySortOrder();
        #endregion Comparer

        #region Static Helpers
        /// <summary>
        /// Convenience overload that passes a fresh empty list as the inherited values.
        /// </summary>
        public static string GetDPSettingValueRepresentation(
            IDataProviderReportSetting settingDefinition,
            string value)
        {
            return GetDPSettingValueRepresentation(settingDefinition, new List<string>(), value);
        }

        /// <summary>
        /// Returns an empty string when no setting is given; otherwise it asks the setting for a
        /// display text inside a monitored progress task labelled with the setting's display name.
        /// </summary>
        public static string GetDPSettingValueRepresentation(
            IDataProviderReportSetting settingDefinition,
            List<string> inheritedValues,
            string value)
        {
            if (settingDefinition != null)
            {
                using (ProgressHelper.BeginMonitoredTask(
                    false,
                    Resources.ReportingResourceHelper.GetResourceString("DataProviderSettings_GetDisplayRepresentationFormat"),
                    settingDefinition.DisplayName))
                {
                    // Mergeable settings also receive the inherited values; any other setting is
                    // asked with the value alone, and the using block disposes the task on either
                    // return.
                    if (settingDefinition
                        is IDataProviderReportSettingMergeable mergeable)
                    {
                        return mergeable.GetDisplayRepresentation(inheritedValues, value);
                    }

                    return settingDefinition.GetDisplayRepresentation(value);
                }
            }

            return string.Empty;
        }
        #endregion Static Helpers
        #endregion Private Members
    }
}
