/*
 * Builds a report parameter definition from an XML element, keeps its settings and works out its
 * runtime values. The constructor reads attributes and child elements into fields and logs
 * elements it does not know and required parts that are missing. FinalPass then resolves the
 * default-value and valid-value expressions. At run time, SetRuntimeValue and SetRuntimeValues
 * convert values and store them in the report cache under "runtimevalue" and "rtvs", and the
 * getters fall back to the default value when nothing is cached or when a controlling setting
 * hides the parameter. Values drawn from standard value lists are remapped between keys and
 * values, with separate Legacy and extended rules. Nested adapters give value providers to
 * callers, and a comparer orders parameters by shared status and sort order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
   ///<summary>
   /// A ReportParameter is the definition of a parameter for the report.
   /// The parameter values are usually passed in with the ReportDefinition.
   /// This class describes the parameter.
   ///</summary>
   [Serializable]
   public class ReportParameter:ReportLink
   {
      /// <summary>
      /// Defaults are set before parsing. A definition with no DataType element keeps
      /// TypeCode.Object, which the end of the constructor logs as a missing data type, and a sort
      /// order of -1 means no SortOrder attribute was given.
      /// </summary>
      public ReportParameter(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : 
         base(reportDefinition, reportLink)
      {
         _dataType = TypeCode.Object;
         _usedInQuery = TrueFalseAutoEnum.Auto;
         _rootNode = node;
         _sortOrder = -1;

         // With no owner report there is no log, and every log call below checks for null, so
         // parsing then goes on without any messages.
         ReportLog log = this.OwnerReport != null ? OwnerReport.Log : null;
         foreach (XmlAttribute xAttr in node.Attributes)
         {
            switch (xAttr.Name)
            {
               case "Name":
                  _name = new Name(xAttr.Value);
                  break;
               case "Id":
                  // An Id that does not parse as a GUID is ignored and _id stays null, so the
                  // parameter is not treated as shared (IsShared only tests _id.HasValue).
                  if (Guid.TryParse(xAttr.Value, out Guid parameterId))
                  {
                     this._id = parameterId;
                  }
                  break;
               case "SortOrder":
                  this._sortOrder = XmlUtil.Integer(xAttr.Value);
                  break;
               default:
                  break;
            }
         }

         // Starts as Variant and changes only when a DataType element is read. Child elements are
         // handled in document order, so a DefaultValue that appears before DataType is built with
         // Variant rather than the declared type.
         ExpressionType parameterValueType = ExpressionType.Variant;

         // Loop thru all the child nodes 
         foreach (XmlNode xNodeLoop in node.ChildNodes)
         {
            // Comments, whitespace and text nodes are skipped, so only element children can set
            // fields or be logged as unknown.
            if (xNodeLoop.NodeType != XmlNodeType.Element)
               continue;
            switch (xNodeLoop.Name)
            {
               case "DataType":
                  // The numeric flag and the expression type both come from the same mapped type
                  // code, so they always agree with _dataType after this element.
                  _dataType = DataType.MapTypeNameToTypeCode(xNodeLoop.InnerText);
                  _numericType = DataType.IsNumeric(_dataType);
                  parameterValueType = DataType.ConvertToExpressionType(_dataType);
                  break;
               case "Nullable":
                  _nullable = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "DefaultValue":
                  _defaultValue = new DefaultValue(reportDefinition, this, xNodeLoop, parameterValueType);
                  break;
               case "AllowBlank":
                  _allowBlank = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "Prompt":
                  _prompt = xNodeLoop.InnerText;
                  break;
               case "Hidden":
                  // The flag is still stored even though a severity-4 message says the element is
                  // ignored; the Hidden property still exposes it.
                  _hidden = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  if (log != null)
                     log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_HiddenElementIgnored"));
                  break;
               case "MultiValue":
                  _isMultivalue = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "ValidValues":
                  _validValues = new ValidValues(reportDefinition, this, xNodeLoop);
                  break;

               case "UsedInQuery":
                  // Parsed into a TrueFalseAutoEnum; without this element the Auto value set above
                  // remains.
                  _usedInQuery = TrueFalseAuto.GetStyle(xNodeLoop.InnerText, log);
                  break;
               case "InputRequired":
                  _isInputRequired = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "PromptWhenEmpty":
                  _promptWhenEmpty = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "IsPublic":
                  _isPublic = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "IsMultiLine":
                  _isMultiLine = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "AllowedDeliveryTypes":
                  // Each call adds to the same set, so several AllowedDeliveryTypes elements merge
                  // their entries.
                  ReadAllowedDeliveryTypes(xNodeLoop);
                  break;
               case "ControllingSettingName":
                  _controllingSettingName = xNodeLoop.InnerText;
                  break;
               case "ControllingSettingSetState":
                  _controllingSettingSetState = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               case "UseDefaultIfHidden":
                  _useDefaultIfHidden = XmlUtil.Boolean(xNodeLoop.InnerText, log);
                  break;
               default:
                  // An unknown element only produces a severity-4 message with its name, and
                  // parsing carries on with the next child.
                  if (log != null)
                  {
                     log.LogError(4, String.Format(
                        CultureInfo.InvariantCulture,
                        EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_UnknownElement"),
                        xNodeLoop.Name));
                  }
                  break;
            }
         }

         // Missing name and missing data type are logged at severity 8 instead of thrown, so an
         // object is still built. Later members such as ToString and CreatePackageXml read
         // _name.Nm.
         if (_name == null && log != null)
         {
            log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_RequiredName"));
         }

         if (_dataType == TypeCode.Object && log != null)
         {
            log.LogError(8, String.Format(CultureInfo.InvariantCulture,
               EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_RequiredDataType"),
               _name == null? EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_UnknownName"):_name.Nm));
         }

      }
      

      /// <summary>
      /// Writes the definition as an XML fragment with no declaration. Id and SortOrder are written
      /// only for shared parameters. PromptWhenEmpty, IsPublic and IsMultiLine are written only
      /// when true, and the three controlling-setting elements only when a name is set, so missing
      /// elements fall back to the constructor's defaults when read again.
      /// </summary>
      internal string CreatePackageXml()
      {
         StringBuilder sb = new StringBuilder();
         // The StringWriter writes into sb, so the finished text is read from sb after the writer
         // has been closed.
         var sw = new StringWriter(sb);

         var xws = new XmlWriterSettings();
         xws.OmitXmlDeclaration = true;
         using (var xtw = System.Xml.XmlWriter.Create(sw, xws))
         {
            xtw.WriteStartElement("ReportParameter");

            xtw.WriteAttributeString("Name", this._name.Nm);
            if (IsShared)
            {
               xtw.WriteAttributeString("Id", this._id.ToString());
               xtw.WriteAttributeString("SortOrder", this._sortOrder.ToString());
            }

            // DataType is written before DefaultValue, so when the constructor reads this fragment
            // again the default value is built with the declared type rather than Variant.
            xtw.WriteElementString("DataType", this._dataType.ToString());
            if (_defaultValue != null)
            {
               this._defaultValue.CreatePackageXml(xtw, "DefaultValue");
            }

            xtw.WriteElementString("Nullable", this._nullable.ToString());
            xtw.WriteElementString("AllowBlank", this._allowBlank.ToString());
            xtw.WriteElementString("MultiValue", this._isMultivalue.ToString());
            xtw.WriteElementString("Prompt", this._prompt);
            xtw.WriteElementString("InputRequired", this._isInputRequired.ToString());
            // The enum is written by member name through ToString.
            xtw.WriteElementString("UsedInQuery", this._usedInQuery.ToString());

            if (this._promptWhenEmpty)
            {
               xtw.WriteElementString("PromptWhenEmpty", this._promptWhenEmpty.ToString());
            }

            if (this._isPublic)
            {
               xtw.WriteElementString("IsPublic", this._isPublic.ToString());
            }

            if (this._isMultiLine)
            {
               xtw.WriteElementString("IsMultiLine", this._isMultiLine.ToString());
            }

            // A null set and an empty set are treated alike, and no AllowedDeliveryTypes element
            // is written for either.
            if ((this._deliveryTypes?.Count ?? 0) > 0)
            {
               xtw.WriteStartElement("AllowedDeliveryTypes");
               foreach (var deliveryType in this._deliveryTypes)
               {
                  xtw.WriteElementString("DeliveryType", deliveryType.ToString());
               }

               xtw.WriteEndElement();
            }

            // A name that is only whitespace counts as none, and then the set-state and
            // use-default flags are not written either.
            if (!string.IsNullOrWhiteSpace(this._controllingSettingName))
            {
               xtw.WriteElementString("ControllingSettingName", this._controllingSettingName);
               xtw.WriteElementString("ControllingSettingSetState", this._controllingSettingSetState.ToString());
               xtw.WriteElementString("UseDefaultIfHidden", this._useDefaultIfHidden.ToString());
            }

            if (this.ValidValues != null)
            {
               this.ValidValues.CreatePackageXml(xtw, "ValidValues");
            }

            xtw.WriteEndElement();
            // Flush and Close run before the using block disposes the writer, so all output is in
            // sb before it is returned.
            xtw.Flush();
            xtw.Close();
         }
         return sb.ToString();
      }

      #region Public Properties
      public Name Name
      {
         get { return this._name; }
         set { this._name = value; }
      }

      public bool IsInputRequired
      {
         get
         {
            return this._isInputRequired;
         }
         set
         {
            this._isInputRequired = value;
         }
      }
      /// <summary>
      /// Gets/sets bool indicating if we should always prompt
      /// for this parameter if no value has been provided
      /// </summary>
      public bool PromptWhenEmpty
      {
         get
         {
            return this._promptWhenEmpty;
         }
         set
         {
            this._promptWhenEmpty = value;
         }
      }
      /// <summary>
      /// Gets/sets the type code to use for this parameter
      /// </summary>
      public TypeCode DataTypeCode
      {
         get { return _dataType; }
         set { _dataType = value; }
      }

      /// <summary>
      /// Gets/sets bool indicating if the parameter is a nullable type
      /// </summary>
      public bool Nullable
      {
         get { return _nullable; }
         set { _nullable = value; }
      }

      internal bool Hidden
      {
         get { return _hidden; }
         set { _hidden = value; }
      }

      /// <summary>
      /// Get/sets indicating the parameter accepts multiple values
      /// </summary>
      public bool MultiValue
      {
         get { return _isMultivalue; }
         set { _isMultivalue = value; }
      }

      /// <summary>
      /// Gets or sets the default value for this parameter
      /// </summary>
      internal DefaultValue DefaultValue
      {
         get { return _defaultValue; }
         set { _defaultValue = value; }
      }

      /// <summary>
      /// Gets a bool indicating if the ReportParameter has a default value
      /// </summary>
      public bool HasDefaultValue
      {
         // True whenever a DefaultValue object exists, whether or not it yields any values when
         // evaluated.
         get { return (_defaultValue != null);}
      }

      /// <summary>
      /// Specifies whether when using the default values a blank value is allowed 
      /// </summary>
      public bool AllowBlank
      {
         get { return _allowBlank; }
         set { _allowBlank = value; }
      }

      public string Prompt
      {
         get { return _prompt; }
         set { _prompt = value; }
      }

      /// <summary>
      /// Gets the localization key for the parameter prompt
      /// </summary>
      public string PromptLocalizationKey
      {
         get { return _promptLocalizationKey; }
      }

      /// <summary>
      /// Valid values for the parameter.
      /// </summary>
      public ValidValues ValidValues
      {
         get { return _validValues; }
         set { _validValues = value; }
      }

      /// <summary>
      /// Specifies whether the parameter is used in a query.
      /// </summary>
      internal TrueFalseAutoEnum UsedInQuery
      {
         get { return _usedInQuery; }
         set { _usedInQuery = value; }
      }

      /// <summary>
      /// When set, the id property identifies the parameter as being shared. Shared parameters are defined in
      /// report include files and must be defined in all reports that use the include file. The parameter definitions
      /// must match exactly, including data type, choice values, etc.
      /// </summary>
      public Guid? Id
      {
         // Returns the nullable field itself; setting null makes the parameter non-shared.
         get { return this._id; }
         set { this._id = value; }
      }

      public bool IsPublic
      {
         get { return this._isPublic; }
         set { this._isPublic = value; }
      }

      public bool IsMultiLine
      {
         get { return this._isMultiLine; }
         set { this._isMultiLine = value; }
      }

      public bool IsReferenced
      {
         get { return _isReferenced; }
         set { _isReferenced = value; }
      }

      /// <summary>
      /// Shared means only that an Id is present. It decides whether CreatePackageXml writes Id and
      /// SortOrder and where the comparer places the parameter.
      /// </summary>
      public bool IsShared
      {
         get { return this._id.HasValue; }
      }

      public HashSet<TargetType> DeliveryTypes
      {
         get { return this._deliveryTypes; }
         set { this._deliveryTypes = value; }
      }

      public string ControllingSettingName
      {
         get { return this._controllingSettingName; }
         set { this._controllingSettingName = value; }
      }

      public bool ControllingSettingSetState
      {
         get { return this._controllingSettingSetState; }
         set { this._controllingSettingSetState = value; }
      }

      public bool UseDefaultIfHidden
      {
         get { return this._useDefaultIfHidden; }
         set { this._useDefaultIfHidden = value; }
      }

      public int SortOrder
      {
         get
         {
            return this._sortOrder;
         }
         set
         {
            if(this._sortOrder != value)
            {
               this._sortOrder = value;
            }
         }
      }

      /// <summary>
      /// Falls back to Extended when there is no owner report, so only an owner set to Legacy
      /// selects the legacy branches below.
      /// </summary>
      private SettingAndParameterMode SettingAndParameterMode => OwnerReport?.SettingAndParameterMode ?? SettingAndParameterMode.Extended;

      #endregion

      #region Public Methods
      /// <summary>
      /// Resolves the expressions of the default and valid values; each part is skipped when it is
      /// absent.
      /// </summary>
      internal override void  FinalPass()
      {
         // Resolve any expressions
         if (_defaultValue != null)
            _defaultValue.FinalPass();
         if (_validValues != null)
            _validValues.FinalPass();

         return;
      }

      /// <summary>
      /// Returns the name text, so listings and debugging show the parameter by name.
      /// </summary>
      public override string ToString()
      {
         return _name.Nm;
      }

      /// <summary>
      /// Evaluates and returns value.  It solves the default expression if necessary.
      /// When multivalues are set just return the first one.
      /// </summary>
      /// <returns></returns>
      internal object GetRuntimeValue(Report report)
      { 
         // Check if we stored the runtime value
         object value;
         // The cache is skipped only when a controlling setting hides the parameter and
         // UseDefaultIfHidden is true; in that case the default always wins over a value the
         // caller has set.
         if (!IsHiddenBySetting(report) || !_useDefaultIfHidden)
         {
            // Without a report there is no cache, so the default expression is evaluated on every
            // call.
            value = report == null ? null : report.Cache.Get(this, "runtimevalue");
            if (value != null)
            {
               return value;
            }
         }

         // Need to solve the default expression for value
         if (_defaultValue == null)
         {
            return null;
         }

         // The default can hold several values; an empty or null result gives null without
         // anything being cached.
         object[] vals = this._defaultValue.GetValue(report);
         if (vals == null || vals.Length == 0)
         {
            return null;
         }

         // When using multi-values retrieve the first one
         object rawValue = vals[0];
         // Legacy mode converts the first default with the punctuation-stripping conversion.
         // Extended mode goes through the stored string form so that standard-list keys can be
         // remapped to their values before typing.
         if (this.SettingAndParameterMode == SettingAndParameterMode.Legacy)
         {
            value = this.ConvertToRuntimeType(report, rawValue);
         }
         else
         {
            if (this._isMultivalue)
            {
               // In extended mode a multi-value default is stored as one encoded string; only its
               // first entry is kept for this single-value getter.
               rawValue = ValuePersistenceHelper.SplitMultiValueString(rawValue as string).First();
            }

            // When the helper cannot format the value for the data type, its plain ToString text
            // is used instead.
            if (!ValuePersistenceHelper.TryObjectToString(rawValue, this._dataType, out string parameterValue))
            {
               parameterValue = rawValue.ToString();
            }

            // With no standard list, or when remapping fails, the string is used unchanged. A
            // default that holds a list key is replaced by the list value for that key.
            if (!this.TryRemapSelectionListValues(report, parameterValue, out string remappedParameterValue))
            {
               remappedParameterValue = parameterValue;
            }

            // When typed conversion fails, the original raw value, not the string, is returned and
            // cached.
            if (ValuePersistenceHelper.TryStringToObject(remappedParameterValue, this._dataType, out object convertedValue))
            {
               value = convertedValue;
            }
            else
            {
               value = rawValue;
            }
         }

         // Cached under "runtimevalue", so later calls return it directly unless the
         // hidden-by-setting rule bypasses the cache.
         if (report != null)
         {
            // cache the value
            report.Cache.AddReplace(this, "runtimevalue", value);
         }

         return value;
      }

      /// <summary>
      /// Returns an array of the values for the parameter suitable for binding to a query.
      /// </summary>
      /// <returns></returns>
      internal ArrayList GetRuntimeValues(Report report)
      {
         // Check if we stored the runtime value
         if (!IsHiddenBySetting(report) || !_useDefaultIfHidden)
         {
            // Same bypass rule as GetRuntimeValue, but the list is kept under the separate "rtvs"
            // key, so single and multiple values are cached independently.
            ArrayList value = report == null ? null : (ArrayList)report.Cache.Get(this, "rtvs");
            if (value != null)
            {
               return value;
            }
         }

         // Need to solve the default expression for value
         if (_defaultValue == null)
         {
            return null;
         }

         object[] values = _defaultValue.GetValue(report);
         // An empty default array gives null in extended mode, but in Legacy mode it goes on to
         // produce and cache an empty list.
         if (values == null || (values.Length == 0 && this.SettingAndParameterMode != SettingAndParameterMode.Legacy))
         {
            return null;
         }

         ArrayList vals;
         if (this.SettingAndParameterMode == SettingAndParameterMode.Legacy)
         {
            // Legacy: each default entry is converted separately. Numeric strings first lose
            // current-culture group separators and currency symbols, so "1,234" under en-US
            // becomes "1234" before it is converted to Int32.
            vals = new ArrayList(values.Length);
            // Convert each value
            foreach (object val in values)
            {
               object newVal = val;
               string sVal = newVal as string;
               if (!string.IsNullOrEmpty(sVal) && _numericType)
               {  // Remove any punctuation
                  newVal = ConvertStringToNumber(sVal);
               }

               // ChangeType parses with the invariant culture, and an exception from it is not
               // caught here.
               vals.Add(Convert.ChangeType(newVal, _dataType, CultureInfo.InvariantCulture));
            }
         }
         else
         {

            // Extended mode reads only the first default entry, which encodes all values in one
            // string. Each split entry is remapped and typed separately, and the remapped string
            // is kept when typing fails.
            var rawValues = ValuePersistenceHelper.SplitMultiValueString(values[0].ToString());
            vals = new ArrayList(rawValues.Count());
            foreach (string rawValue in rawValues)
            {
               if (!this.TryRemapSelectionListValues(report, rawValue, out string remappedParameterValue))
               {
                  remappedParameterValue = rawValue;
               }

               if (!ValuePersistenceHelper.TryStringToObject(remappedParameterValue, this.DataTypeCode, out object convertedValue))
               {
                  convertedValue = remappedParameterValue;
               }

               vals.Add(convertedValue);
            }
         }

         // Caching under "rtvs" means later calls skip the evaluation above.
         if (report != null)
         {
            // cache the value
            report.Cache.AddReplace(this, "rtvs", vals);
         }
         return vals;
      }

      /// <summary>
      /// Turns standard-list keys in a string value into the list values they stand for. It returns
      /// false with an empty output when neither valid values nor the default value come from a
      /// standard value list, so callers keep their own string.
      /// </summary>
      internal bool TryRemapSelectionListValues(Report report, string stringParameterValue, out string remappedParameterValue)
      {
         if (this.TryGetExternalListReferences(out StandardValueListReference validValuesList, out StandardValueListReference defaultValueList, out string defaultValueKey))
         {
            // Legacy: the input is split on ';'. Each part is looked up in the valid-values list,
            // then in the default list only if it equals the selected default key; parts that
            // match neither pass through. For example, "A;B" where only A is a key becomes the
            // value of A, then ";B".
            if (this.SettingAndParameterMode == SettingAndParameterMode.Legacy)
            {
               string[] parameterValues = null;
               if (this.MultiValue)
               {
                  parameterValues = stringParameterValue.Split(';');
               }
               else
               {
                  parameterValues = new string[] { stringParameterValue };
               }

               bool isFirst = true;
               StringBuilder valueBuilder = new StringBuilder();
               foreach (var parameterValue in parameterValues)
               {
                  // Puts a separator only between entries, so the output never starts with ';'.
                  if (isFirst)
                  {
                     isFirst = false;
                  }
                  else
                  {
                     valueBuilder.Append(';');
                  }

                  if (validValuesList != null && validValuesList.LookupValue(report, parameterValue, out object legacyValue))
                  {
                     // StringBuilder.Append(object) writes the value's ToString text.
                     valueBuilder.Append(legacyValue);
                  }
                  else if (defaultValueList != null && parameterValue == defaultValueKey && defaultValueList.LookupValue(report, parameterValue, out legacyValue))
                  {
                     valueBuilder.Append(legacyValue);
                  }
                  else
                  {
                     valueBuilder.Append(parameterValue);
                  }
               }

               remappedParameterValue = valueBuilder.ToString();
               // An empty result counts as failure, so an empty input returns false here even
               // though a list exists.
               return !string.IsNullOrEmpty(remappedParameterValue);
            }
            else
            {
               // Extended: empty or null input is passed back unchanged and counts as success.
               if (string.IsNullOrEmpty(stringParameterValue))
               {
                  remappedParameterValue = stringParameterValue;
                  return true;
               }

               IEnumerable<string> parameterValues;
               if (this.MultiValue)
               {
                  // Multi-value input uses the helper's encoding instead of a plain ';' split.
                  parameterValues = ValuePersistenceHelper.SplitMultiValueString(stringParameterValue);
               }
               else
               {
                  parameterValues = new List<string>() { stringParameterValue };
               }

               List<object> remappedValues = new List<object>();
               foreach (var parameterValue in parameterValues)
               {
                  // Same lookup order as the Legacy branch. An unmatched entry is converted to the
                  // data type when possible, so that ObjectsToStrings formats it in the same way
                  // as looked-up values.
                  if (validValuesList != null && validValuesList.LookupValue(report, parameterValue, out object remappedValue))
                  {
                     remappedValues.Add(remappedValue);
                  }
                  else if (defaultValueList != null && parameterValue == defaultValueKey && defaultValueList.LookupValue(report, parameterValue, out remappedValue))
                  {
                     remappedValues.Add(remappedValue);
                  }
                  else
                  {
                     // Try converting to expected value type if necessary
                     if (ValuePersistenceHelper.TryObjectToExpectedType(parameterValue, this.DataTypeCode, out object convertedValue))
                     {
                        remappedValues.Add(convertedValue);
                     }
                     else
                     {
                        remappedValues.Add(parameterValue);
                     }
                  }
               }

               // Any formatting exception gives an empty string and false, so callers fall back to
               // the string they passed in.
               try
               {
                  if (this.MultiValue)
                  {
                     var remappedStringValues = ValuePersistenceHelper.ObjectsToStrings(remappedValues, this.DataTypeCode);
                     remappedParameterValue = ValuePersistenceHelper.MakeMultiValueString(remappedStringValues);
                  }
                  else
                  {
                     // For a single value the list holds exactly one entry, because exactly one
                     // string was looked up.
                     remappedParameterValue = ValuePersistenceHelper.ObjectToString(remappedValues[0], this.DataTypeCode);
                  }
               }
               catch
               {
                  remappedParameterValue = string.Empty;
                  return false;
               }

               return true;
            }
         }

         // Reached only when neither valid values nor default value uses a standard list.
         remappedParameterValue = string.Empty;
         return false;
      }

      /// <summary>
      /// Works in the opposite direction to TryRemapSelectionListValues, from a value to its key.
      /// The valid-values list is searched first, then the default list; any key from the default
      /// list is accepted here, not just the selected default key.
      /// </summary>
      internal bool TryFindSelectionListKey(Report report, object parameterValue, out string selectionListKey)
      {
         // We have to look up if the value now maps to a value in the selection list....assume it did if at all.
         if (this.TryGetExternalListReferences(out StandardValueListReference validValuesList, out StandardValueListReference defaultValueList, out string defaultValueKey))
         {
            if (validValuesList != null && validValuesList.LookupKey(report, parameterValue, out string key))
            {
               selectionListKey = key;
               return true;
            }
            else if (defaultValueList != null && defaultValueList.LookupKey(report, parameterValue, out key))
            {
               selectionListKey = key;
               return true;
            }
         }

         selectionListKey = string.Empty;
         return false;
      }

      /// <summary>
      /// Sets the value(s) for the parameter.  If multivalue - pass in the parameters as a single
      /// string separated by commas else just pass in the parameter
      /// </summary>
      /// <param name="value"></param>
      internal void SetRuntimeValue(Report report, object value)
      {
         // Multi-value input is turned into a list. A non-empty string is split by ParameterLexer,
         // any other collection is copied, and anything else, including null or an empty string,
         // becomes a one-item list. All of these go through SetRuntimeValues and the "rtvs" cache.
         if (this.MultiValue)
         {
            ArrayList tvalues;
            // Get each comma separated entry and put into an array list
            string s = value as string;
            if (!string.IsNullOrEmpty(s))
            {
               ParameterLexer pl = new ParameterLexer(s);
               tvalues = pl.Lex();
            }
            else if (value is ICollection)
            {
               tvalues = new ArrayList((ICollection)value);
            }
            else
            {
               tvalues = new ArrayList { value };
            }
            
            this.SetRuntimeValues(report, tvalues);
            return;
         }

         // For single string parameters with AllowBlank false, whitespace-only text is rejected,
         // while null passes. The multi-value path checks only zero-length strings, so "  " is
         // accepted there.
         if (AllowBlank == false && _dataType == TypeCode.String && value != null && string.IsNullOrWhiteSpace(value.ToString()))
         {
            throw new ArgumentException(
               string.Format(
                  CultureInfo.InvariantCulture,
                  EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_EmptyString"),
                  Name.Nm
               )
            );
         }

         // Conversion may throw ArgumentException. The report is dereferenced for its cache, so
         // this path needs a report.
         object cvtValue = ConvertToRuntimeType(report, value);

         // Store the runtime value
         report.Cache.AddReplace(this, "runtimevalue", cvtValue);

         return;
      }

      /// <summary>
      /// Sets the value(s) for the parameter.   Must be an ArrayList.
      /// </summary>
      /// <param name="value"></param>
      internal void SetRuntimeValues(Report report, ArrayList values)
      {
         // Only multi-value parameters accept a list; others throw with the parameter name.
         if (!this.MultiValue)
         {
            throw new ArgumentException(
               string.Format(
                  CultureInfo.InvariantCulture,
                  EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_MultivalueException"),
                  Name.Nm
               )
            );
         }

         // Store the runtime value
         ArrayList vals = new ArrayList(values.Count);
         // Values are checked and converted in order, and the first failure throws before the
         // cache is written, so the earlier "rtvs" list stays in place.
         foreach (object value in values)
         {
            if (AllowBlank == false && _dataType == TypeCode.String && value != null && value.ToString().Length == 0)
            {
               string msg = string.Format(
                     CultureInfo.InvariantCulture,
                     EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_EmptyString"),
                     Name.Nm
               );
               // The message goes to the log of the report passed in, otherwise to the owner
               // report's log, otherwise nowhere, and then the exception is thrown.
               if (report == null)
               {
                  if (OwnerReport != null)
                  {
                     OwnerReport.Log.LogError(
                        4,
                        msg
                     );
                  }
               }
               else
               {
                  report.Log.LogError(
                     4,
                     msg
                  );
               }

            throw new ArgumentException(
                  msg
               );
            }

            object cvtValue = this.ConvertToRuntimeType(report, value);
            vals.Add(cvtValue);
         }

         // Store the runtime value
         report.Cache.AddReplace(this, "rtvs", vals);

         return;
      }

      /// <summary>
      /// Reports which of the two parts draw on a standard value list. defaultValueKey is set only
      /// together with the default list, and the result is true when at least one list was found.
      /// </summary>
      private bool TryGetExternalListReferences(out StandardValueListReference validValuesList, out StandardValueListReference defaultValueList, out string defaultValueKey)
      {
         defaultValueKey = null;
         validValuesList = null;
         defaultValueList = null;
         if (this.ValidValues != null && this.ValidValues.ValuesSourceType == ValueSourceType.StandardValueList)
         {
            validValuesList = this.ValidValues.StandardValueListReference;
         }
         if (this.DefaultValue != null && this.DefaultValue.ValueSourceType == ValueSourceType.StandardValueList)
         {
            defaultValueKey = this.DefaultValue.SelectedStandardValueKey;
            defaultValueList = this.DefaultValue.StandardValueListReference;
         }

         return validValuesList != null || defaultValueList != null;
      }

      /// <summary>
      /// Converts a value to _dataType. Null stays null. A value whose type code already matches is
      /// returned as is. For Int32, the en-US string "$1,234" becomes "1234" and then 1234. Empty
      /// strings give null for non-string types, and other failures are logged and rethrown as
      /// ArgumentException.
      /// </summary>
      private object ConvertToRuntimeType(Report report, object value)
      {
         object otmp = null;
         if (value != null)
         {
            try
            {
               // A matching type code returns the same object without conversion.
               if (Type.GetTypeCode(value.GetType()) == _dataType)
               {    // use same value if type is compatible
                  otmp = value;
               }
               else
               {
                  if (value is string && _numericType)
                  {  // Remove any punctuation
                     value = ConvertStringToNumber((string)value);
                  }

                  if (value is string && _dataType == TypeCode.DateTime)
                  {
                     // A string that does not parse as a date becomes null; null is not
                     // IConvertible and the type is not String, so the result is null and nothing
                     // is thrown.
                     value = ConvertStringToDateTime((string)value);
                  }

                  if (value is IConvertible)
                  {
                     // An empty string is left as null for every type except String, because
                     // ChangeType cannot turn it into a number or date.
                     if (!value.Equals(string.Empty) || _dataType == TypeCode.String)
                     {
                        otmp = Convert.ChangeType(value, _dataType, CultureInfo.InvariantCulture); // Convert.ChangeType() fails with empty string
                     }
                  }
                  else if (_dataType == TypeCode.String)
                  {  // Types that don't support IConvertible can still use ToString()
                     // Objects that are not IConvertible are converted only to strings; for every
                     // other type they give null.
                     otmp = value.ToString();
                  }
               }
            }
            catch (Exception ex)
            {
               // Pass an invalid parameter exception; this will give the report 
               //   a chance to deal with the error.
               string msg = string.Format(
                  CultureInfo.InvariantCulture, 
                  EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_IllegalParameterValue"),
                  this.Name.Nm,
                  value.ToString()
               );
               if (report == null)
               {
                  if (OwnerReport != null)
                  {
                     OwnerReport.Log.LogError(
                        4,
                        msg
                     );
                  }
               }
               else
               {
                  report.Log.LogError(
                     4,
                     msg
                  );
               }

               throw new ArgumentException(
                    string.Format(
                       CultureInfo.InvariantCulture, 
                       EngineResourceHelper.GetResourceString("RDLEngine_ReportParameter_ConversionError"),
                       value, 
                       this._dataType,
                       this.Name.Nm
                    ),
                    ex
               );
            }

         }
         return otmp;
      }

      /// <summary>
      /// Only DeliveryType elements whose text parses as a TargetType name or number are added, and
      /// others are skipped silently. The set is created only when the first entry parses, so it
      /// stays null if none do.
      /// </summary>
      private void ReadAllowedDeliveryTypes(XmlNode node)
      {
         foreach (XmlNode deliveryNode in node.ChildNodes)
         {
            if (deliveryNode.NodeType != XmlNodeType.Element || deliveryNode.Name != "DeliveryType")
            {
               continue;
            }

            if (Enum.TryParse(deliveryNode.InnerText, out TargetType deliveryType))
            {
               if(this._deliveryTypes == null)
               {
                  this._deliveryTypes = new HashSet<TargetType>();
               }

               this._deliveryTypes.Add(deliveryType);
            }
         }
      }

      /// <summary>
      /// Removes the current culture's group separator and currency symbol but leaves the decimal
      /// separator. Under en-US, "$1,234.50" becomes "1234.50". The result is still a string.
      /// </summary>
      private static object ConvertStringToNumber(string value)
      {
         // find out what the current culture is to strip out punctuation
         NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
         value = value.Replace(nfi.NumberGroupSeparator, "");     // remove group seperator from model string
         value = value.Replace(nfi.CurrencySymbol, "");   // remove currency from model string

         return value;
      }

      /// <summary>
      /// Exports a serialized representation of the parameter.
      /// </summary>
      /// <returns>A serialized representation of the report parameter.</returns>
      public string ToXml()
      {
         // Returns the XML the parameter was parsed from, so later property changes do not show
         // up. _rootNode is not serialized, so after deserialization this returns an empty string.
         if (this._rootNode != null)
         {
            return this._rootNode.OuterXml;
         }

         return string.Empty;
      }

      /// <summary>
      /// Exports a serialized representation of the parameter suitable for
      /// comparison of report parameters against report template (block)
      /// parameters. Namespace declarations are removed because report
      /// templates are match by namespace and so report parameters will
      /// never have the custom namespace declaration, but the attribute will
      /// be present on report template parameters.
      /// </summary>
      /// <returns></returns>
      public string ToComparableXml()
      {
         if (this._rootNode != null)
         {
            // Uses the same parsed XML as ToXml with namespace declarations removed.
            return RemoveNamespaceDeclarations(this._rootNode.OuterXml);
         }

         return string.Empty;
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// RoundtripKind keeps a "Z" or offset in the parsed kind; a string that does not parse gives
      /// null rather than an exception.
      /// </summary>
      private static object ConvertStringToDateTime(string value)
      {
         if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime dateVal))
         {
            return dateVal;
         }
         return null;
      }
      #endregion

      /// <summary>
      /// The keyed adapter is chosen when valid values or default value come from a standard value
      /// list that is not marked legacy; otherwise the plain adapter is used.
      /// </summary>
      public IValidParameterValueProvider GetValidValueProvider(Report ownerReport)
      {
         if ((_validValues != null && _validValues.ValuesSourceType == ValueSourceType.StandardValueList && !_validValues.StandardValueListReference.IsLegacy) ||
             (_defaultValue != null && _defaultValue.ValueSourceType == ValueSourceType.StandardValueList && !_defaultValue.StandardValueListReference.IsLegacy))
         {
            return new KeyedParameterValueProviderAdapter(ownerReport, this);
         }

         return new ParameterValueProviderAdapter(ownerReport, this);
      }

      /// <summary>
      /// Collects the controlling setting's values from four sources, using each only when the
      /// earlier ones gave nothing: the report's own setting or the definition default, then
      /// contained report blocks, then a shared setting. With no report, no controlling setting
      /// name or no value found, the parameter is not hidden.
      /// </summary>
      public bool IsHiddenBySetting(Report ownerReport)
      {
         if (ownerReport != null && !string.IsNullOrWhiteSpace(this.ControllingSettingName))
         {
            ReportDefn reportDefinition = ownerReport.ReportDefinition;
            RuntimeReportSetting setting = null;
            List<string> settingValues = new List<string>();
            if (ownerReport.ReportSettings != null)
            {
               // A setting present at run time takes precedence over the definition's default
               // value.
               setting = ownerReport.ReportSettings[this.ControllingSettingName];
            }

            if (setting != null)
            {
               settingValues.Add(setting.Value);
            }
            else if (reportDefinition != null && reportDefinition.TryGetReportSettingDefinitionByName(this.ControllingSettingName, out ReportSettingDefinition settingDefinition))
            {
               settingValues.Add(settingDefinition.DefaultValue);
            }

            // Look for the controlling setting in the contained report blocks
            if (settingValues.Count == 0 && reportDefinition != null && reportDefinition.ContainedSubReports != null)
            {
               // Groups contained subreports by referenced block Id; TryGetReportBlockId leaves
               // out subreports that are not report blocks.
               MultiMap<Guid, Subreport> blocksById = CollectionHelper.MapBy<Guid, Subreport>(reportDefinition.ContainedSubReports, _tryGetReportBlockId, true);
               foreach (Guid blockId in blocksById.Keys)
               {
                  IList<Subreport> blockSubreports = blocksById[blockId];
                  // The first subreport in each group provides the block definition for the whole
                  // group.
                  ReportDefn blockDefinition = blockSubreports[0].ReportDefn;
                  if (blockDefinition != null && blockDefinition.ReportParameters != null)
                  {
                     ReportParameter blockParameter = blockDefinition.ReportParameters.FindReportParameterByName(_name.Nm);
                     // A block counts only if it has a public parameter with the same name and
                     // defines the controlling setting itself.
                     if (blockParameter != null && blockParameter.IsPublic && blockDefinition.TryGetReportSettingDefinitionByName(this.ControllingSettingName, out ReportSettingDefinition blockSettingDefinition))
                     {
                        foreach (Subreport subreport in blockSubreports)
                        {
                           setting = null;
                           // Each subreport's own runtime settings are looked up by subreport
                           // name, and the block's default is used when none is set.
                           if (ownerReport.ReportSettingsMap.TryGetSetting(subreport.Name.Nm, out RuntimeReportSettings subreportSettings))
                           {
                              setting = subreportSettings[this.ControllingSettingName];
                           }

                           if (setting != null)
                           {
                              settingValues.Add(setting.Value);
                           }
                           else
                           {
                              settingValues.Add(blockSettingDefinition.DefaultValue);
                           }
                        }
                        // Only the first matching block is used; all of its subreports have
                        // already added their values.
                        break;
                     }
                  }
               }
            }

            // A shared setting is the last source; a runtime shared value takes precedence over
            // its default.
            if (settingValues.Count == 0 && reportDefinition != null && reportDefinition.TryGetSharedSettingDefinition(this.ControllingSettingName, out ReportSettingDefinition sharedSettingDefinition))
            {
               if (ownerReport.TryGetSharedSettingValue(sharedSettingDefinition.SharedSettingDefinitionId.Value, out setting))
               {
                  settingValues.Add(setting.Value);
               }
               else
               {
                  settingValues.Add(sharedSettingDefinition.DefaultValue);
               }
            }

            if (settingValues.Count > 0)
            {
               // Hidden only if every collected value parses as a bool equal to
               // ControllingSettingSetState. With the state false, values "False" and "False" hide
               // the parameter; "False" and "True", or a value such as "yes", do not.
               bool isHidden = true;
               foreach (string settingValue in settingValues)
               {
                  isHidden &= bool.TryParse(settingValue, out bool settingState) && settingState == this.ControllingSettingSetState;
               }
               return isHidden;
            }
         }

         return false;
      }

      /// <summary>
      /// A null subreport gives Guid.Empty and false; a subreport that is not a report block gives
      /// its Id but false.
      /// </summary>
      private static bool TryGetReportBlockId(Subreport subreport, out Guid referencedBlockId)
      {
         referencedBlockId = subreport?.ReportId ?? Guid.Empty;
         return subreport != null && subreport.IsReportBlock;
      }

      /// <summary>
      /// Checks whether the default appears among the valid values. No default gives false and no
      /// valid values gives true. A default source of None gives false, and a valid source of None
      /// gives true. Only when both sources are Internal is the first converted default compared
      /// with the converted valid values; every other combination gives false.
      /// </summary>
      public bool IsDefaultValueValid(Report report)
      {
         if (this.DefaultValue == null)
         {
            return false;
         }

         if (this.ValidValues == null)
         {
            return true;
         }

         if (this.DefaultValue.ValueSourceType == ValueSourceType.None)
         {
            return false;
         }

         if (this.ValidValues.ValuesSourceType == ValueSourceType.None)
         {
            return true;
         }

         if (this.ValidValues.ValuesSourceType == ValueSourceType.Internal && this.DefaultValue.ValueSourceType == ValueSourceType.Internal)
         {
            object[] validDataValues = this.ValidValues.DataValues(report);
            object[] defaultValues = this.DefaultValue.GetValue(report);
            if (validDataValues != null)
            {
               for (int i = 0; i < validDataValues.Length; i++)
               {
                  // Valid values are converted in place to the parameter type, and conversion may
                  // throw ArgumentException.
                  validDataValues[i] = ConvertToRuntimeType(report, validDataValues[i]);
               }

               if (defaultValues != null && defaultValues.Length != 0)
               {
                  object defaultRuntimeValue = ConvertToRuntimeType(report, defaultValues[0]);
                  if (defaultRuntimeValue != null)
                  {
                     foreach (object validDataValue in validDataValues)
                     {
                        // The comparison uses ToString text, so 5 and a valid value that converts
                        // to 5 match, and only the first default value is tested.
                        if (validDataValue != null && validDataValue.ToString() == defaultRuntimeValue.ToString())
                        {
                           return true;
                        }
                     }
                  }
               }
            }
         }

         return false;
      }

      /// <summary>
      /// Removes both default and prefixed namespace declarations together with their leading
      /// space. For example, &lt;ReportParameter xmlns:a="u" Name="P"&gt; becomes
      /// &lt;ReportParameter Name="P"&gt;.
      /// </summary>
      internal static string RemoveNamespaceDeclarations(string parameterDefinition)
      {
         return Regex.Replace(parameterDefinition, _xmlNamespaceRegex, string.Empty);
      }

      /// <summary>
      /// Every block key must exist in reportParameters, and non-null report entries must match
      /// ordinally. A matched entry is set to null in the caller's dictionary, so when the same
      /// dictionary is checked against later blocks, that key is accepted without another
      /// comparison.
      /// </summary>
      internal static bool AreParametersCompatible(Dictionary<string, string> reportParameters, Dictionary<string, string> blockParameters)
      {
         foreach (KeyValuePair<string, string> blockParameter in blockParameters)
         {
            if (!reportParameters.TryGetValue(blockParameter.Key, out string reportParameter))
            {
               return false;
            }

            if (reportParameter != null)
            {
               if (string.CompareOrdinal(reportParameter, blockParameter.Value) != 0)
               {
                  return false;
               }

               reportParameters[blockParameter.Key] = null;
            }
         }

         return true;
      }

      /// <summary>
      /// Runs only with an owner report, and only for parameters that are not shared or are
      /// referenced. It stores the prompt text, or the name when the prompt is empty, under a key
      /// built from the format and the name, and then updates the valid values for the same name.
      /// </summary>
      internal void UpdateLocalization()
      {
         if (OwnerReport != null)
         {
            if (_isReferenced || !_id.HasValue)
            {
               _promptLocalizationKey = LocalizationManager.MakeParameterOrSettingKey(_promptLocalizationKeyFormat, new object[] { _name.Nm });
               OwnerReport.LocalizableTextDictionary[_promptLocalizationKey] = !string.IsNullOrEmpty(_prompt) ? _prompt : _name.Nm;
               if (_validValues != null)
               {
                  _validValues.UpdateLocalization(_name.Nm);
               }
            }
         }
      }

      /// <summary>
      /// Matches a space, "xmlns", an optional ":prefix", and a double-quoted value.
      /// </summary>
      private const string _xmlNamespaceRegex = @" xmlns(:[^=]+)?=""[^""]*""";

      #region Variables
      /// <summary>
      /// The format's placeholder is filled with the parameter name.
      /// </summary>
      const string _promptLocalizationKeyFormat = "Parameters!{0}.Prompt";
      private Name _name;
      /// <summary>
      /// TypeCode.Object here means no DataType element was read.
      /// </summary>
      private TypeCode _dataType; // Holds the internal data type
      private bool _numericType;      // Indicates the datatype is numeric
      private bool _nullable;         // Indicates the parameter is nullable
      private DefaultValue _defaultValue;     
      private bool _allowBlank;       // This flag can be used to specify whether  
                                      //  “blank” value is allowed as a default.
                                      //  This does not affect allowability of blank 
                                      //  values for user entered mode. 

      private string _prompt;         // The prompt to use when displaying the parameter
      private ValidValues _validValues; // valid values for a parameter
      private bool _hidden;           // Indicates if the parameter must be displayed
      private bool _isMultivalue;     // Indicates this parameter passes multiple values
      private TrueFalseAutoEnum _usedInQuery; // Is the parameter used in the query

      private bool _isMultiLine;       // Indicates that its a multiline string - for text box rendering;

      /// <summary>
      /// Not serialized, so ToXml and ToComparableXml return an empty string after deserialization.
      /// </summary>
      [NonSerialized]
      private XmlNode _rootNode;      // cache of Root Node of DataSource
      /// <summary>
      /// Null means not shared; set only from a valid Id attribute or through the Id property.
      /// </summary>
      private Guid? _id;              // identifier. Unique for each shared parameter defined

      private bool _isInputRequired;
      private bool _promptWhenEmpty;

      private bool _isPublic;
      private bool _isReferenced;

      private HashSet<TargetType> _deliveryTypes;

      private string _controllingSettingName;
      private bool _controllingSettingSetState;
      private bool _useDefaultIfHidden;

      /// <summary>
      /// -1 when no SortOrder attribute was given.
      /// </summary>
      private int _sortOrder;

      /// <summary>
      /// Not serialized, and null until UpdateLocalization has built it.
      /// </summary>
      [NonSerialized]
      private string _promptLocalizationKey;
      #endregion
      /// <summary>
      /// Held once as a static delegate for the block grouping in IsHiddenBySetting.
      /// </summary>
      private static readonly CollectionHelper.TryDeriveKey<Subreport, Guid> _tryGetReportBlockId = TryGetReportBlockId;
      /// <summary>
      /// A shared comparer instance; see ByTypeAndSortOrder for the order.
      /// </summary>
      public static readonly IComparer<ReportParameter> CompareBySortOrder = new ByTypeAndSortOrder();

      #region Nested Types
      /// <summary>
      /// Exposes one parameter's valid and default values for a given report. The default values
      /// are cached in this adapter until FlushCachedValues runs, and new values are passed to the
      /// parameter's SetRuntimeValue.
      /// </summary>
      private class ParameterValueProviderAdapter : IValidParameterValueProvider
      {
         protected Report _ownerReport;
         protected ReportParameter _parameter;
         private object[] _defaultValues;

         public ParameterValueProviderAdapter(Report ownerReport, ReportParameter paramDefinition)
         {
            this._ownerReport = ownerReport;
            this._parameter = paramDefinition;

            this._defaultValues = null;
         }
      
         
         /// <summary>
         /// Clears the cached values held by the valid and default values for this report, then
         /// clears this adapter's own default cache, so the next request evaluates them again.
         /// </summary>
         public void FlushCachedValues()
         {
            if (_ownerReport != null && _parameter != null)
            {
               if (_parameter.ValidValues != null)
               {
                  _parameter.ValidValues.FlushCachedValues(this._ownerReport);
               }
               if (_parameter.DefaultValue != null)
               {
                  _parameter.DefaultValue.FlushCachedValues(this._ownerReport);
               }
            }

            _defaultValues = null;
         }

         /// <summary>
         /// Applies only to valid values backed by a data set. Display and data values are paired
         /// by index up to the shorter array, so 3 display values and 2 data values give 2 pairs.
         /// </summary>
         public bool TryGetValidValues(out IEnumerable<ValidParameterValue> validValues)
         {
            validValues = null;

            ValidValues v = this._parameter.ValidValues;
            if (v != null && v.DataSetReference != null)
            {
               string[] dvs = v.DisplayValues(this._ownerReport);
               object[] vvs = v.DataValues(this._ownerReport);

               int count = Math.Max(Math.Min(dvs.Length, vvs.Length), 0);
               List<ValidParameterValue> aggregatedValidValues = new List<ValidParameterValue>(count);
               for (int i = 0; i < count; i++)
               {
                  aggregatedValidValues.Add(new ValidParameterValue(dvs[i], vvs[i]));
               }

               validValues = aggregatedValidValues;
               return true;
            }
            return false;
         }

         /// <summary>
         /// Evaluated once and then cached. Legacy mode cuts a single-value parameter's list to its
         /// first entry. Extended mode splits a multi-value encoded string into raw strings for
         /// keyed consumers or typed objects for others, and keeps only the first entry for single
         /// values.
         /// </summary>
         public bool TryGetDefaultValues(out object[] defaultParameterValue)
         {
            if (_defaultValues == null && _parameter.DefaultValue != null)
            {
               this._defaultValues = this._parameter.DefaultValue.GetValue(this._ownerReport);
               if (this._ownerReport.SettingAndParameterMode == SettingAndParameterMode.Legacy)
               {
                  if (!this._parameter._isMultivalue && this._defaultValues != null && this._defaultValues.Length > 1)
                  {
                     this._defaultValues = new object[1] { this._defaultValues[0] };
                  }
               }
               else
               {
                  if (this._defaultValues != null && this._defaultValues.Length > 0)
                  {
                     if (this._parameter._isMultivalue)
                     {
                        // values are encoded into a single string, so must split
                        IEnumerable<string> rawValues = ValuePersistenceHelper.SplitMultiValueString(this._defaultValues[0].ToString());

                        if (this._parameter.GetValidValueProvider(this._ownerReport) is IKeyedValidParameterValueProvider)
                        {
                           // The consumer of keyed multi-value default values is expecting these values as raw strings
                           this._defaultValues = rawValues.ToArray();
                        }
                        else
                        {
                           this._defaultValues = ValuePersistenceHelper.StringsToObjects(rawValues, this._parameter.DataTypeCode).ToArray();
                        }
                     }
                     else
                     {
                        this._defaultValues = new object[1] { this._defaultValues[0] };
                     }
                  }
               }
            }

            defaultParameterValue = this._defaultValues;
            // Returns false when there is no default or when it evaluated to null; in that case
            // nothing is cached, so the next call evaluates it again.
            return this._defaultValues != null;
         }

         /// <summary>
         /// Strings are not treated as collections. A single-value parameter given a collection
         /// takes only its first element, and an empty collection sets nothing.
         /// </summary>
         public void UpdateParameterValue(object parameterValue)
         {
            // Special cases for multi-value parameter type
            IEnumerable valuesEnum = parameterValue is string ? null : parameterValue as IEnumerable;
            if (!this._parameter.MultiValue && valuesEnum != null)
            {
               // The UI might inadvertently pass multiple values even though the parameter type only supports single values
               // Assume that the multi-valued instance is the result of selecting a single value and clearing a default value
               foreach (object value in valuesEnum)
               {
                  this._parameter.SetRuntimeValue(this._ownerReport, value);
                  return;
               }
            }
            else
            {
               this._parameter.SetRuntimeValue(this._ownerReport, parameterValue);
            }
         }
      }

      /// <summary>
      /// Adds key and value lookups against non-legacy standard lists. Which lists are used is
      /// fixed when the adapter is built.
      /// </summary>
      private class KeyedParameterValueProviderAdapter : ParameterValueProviderAdapter, IKeyedValidParameterValueProvider, IValidParameterValueProvider
      {
         private bool _hasKeyedValidValues;
         private bool _hasKeyedDefaultValue;

         public KeyedParameterValueProviderAdapter(Report ownerReport, ReportParameter parameterDefinition) : 
            base(ownerReport, parameterDefinition)
         {
            // These flags use the same tests as GetValidValueProvider, so each keyed lookup below
            // reads only a list that is known to exist and is not legacy.
            this._hasKeyedValidValues = _parameter.ValidValues != null && _parameter.ValidValues.ValuesSourceType == ValueSourceType.StandardValueList && !_parameter.ValidValues.StandardValueListReference.IsLegacy;
            this._hasKeyedDefaultValue = _parameter.DefaultValue != null && _parameter.DefaultValue.ValueSourceType == ValueSourceType.StandardValueList && !_parameter.DefaultValue.StandardValueListReference.IsLegacy;
         }


         #region Implementation of IKeyedValidParameterValueProvider
         /// <summary>
         /// A key found in the valid-values list is returned first. From the default list, a key
         /// counts only if it equals the selected default key.
         /// </summary>
         public bool TryGetValueKey(object value, out string key)
         {
            if (this._hasKeyedValidValues && this._parameter.ValidValues.StandardValueListReference.LookupKey(_ownerReport, value, out key))
            {
               return true;
            }
            else if (this._hasKeyedDefaultValue && this._parameter.DefaultValue.StandardValueListReference.LookupKey(this._ownerReport, value, out key) && key == this._parameter.DefaultValue.SelectedStandardValueKey)
            {
               return true;
            }
            else
            {
               key = null;
               return false;
            }
         }

         /// <summary>
         /// The reverse of TryGetValueKey; the default list is consulted only for the selected
         /// default key.
         /// </summary>
         public bool TryGetValue(string key, out object value)
         {
            if (_hasKeyedValidValues && _parameter.ValidValues.StandardValueListReference.LookupValue(this._ownerReport, key, out value))
            {
               return true;
            }
            else if (_hasKeyedDefaultValue && key == _parameter.DefaultValue.SelectedStandardValueKey)
            {
               return _parameter.DefaultValue.StandardValueListReference.LookupValue(this._ownerReport, key, out value);
            }
            else
            {
               value = null;
               return false;
            }
         }
         #endregion
      }

      /// <summary>
      /// Null parameters go last, parameters that are not shared come before shared ones, and
      /// within each group the order is by SortOrder ascending. A non-shared parameter with sort
      /// order 5 comes before a shared one with sort order 1.
      /// </summary>
      private class ByTypeAndSortOrder : IComparer<ReportParameter>
      {
         #region IComparer<ReportParameter>

         public int Compare(ReportParameter lhs, ReportParameter rhs)
         {
            if (lhs == null && rhs == null)
         {
               return 0;
            }
            else if (lhs == null)
            {
               return 1;
            }
            else if (rhs == null)
            {
               return -1;
            }
            else
            {
               if (lhs.IsShared)
               {
                  if (!rhs.IsShared)
                  {
                     return 1;
                  }
                }
                else if (rhs.IsShared)
                {
                  return -1;
                }

                return lhs.SortOrder.CompareTo(rhs.SortOrder);
            }
         }

        #endregion
      }
      #endregion
   }
}
