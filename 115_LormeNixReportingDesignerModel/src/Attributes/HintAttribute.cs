using LormeNix.Reporting.Resources;
using System;

namespace LormeNix.Reporting.DesignerModel.Attributes
{
    /// <summary>
    /// Specifies how the property grid (or a custom property editor) should behave when obtaining
    /// hint text for a property, including where the hint comes from and what format to use.
    /// </summary>
    /// <remarks>
    /// This attribute can be applied to properties so that a headed property grid (or a custom
    /// property editor) knows what to do when trying to find out what to display as the hint text.
    /// 
    /// You can choose to specify the hint as a literal, a key for resource lookup, or a `{0}` style
    /// format string. Two format strings where `{0}` is the plural is supported:
    /// [`"{0} item selected;{0} items selected"`](xref:LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceFormatString*)
    /// and
    /// [`"{0} row (merged at Element {1});{0} rows (merged between Elements {1}-{2})"`](xref:LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceFormatString*).
    /// </remarks>
    /// <seealso cref="T:LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceFormatString*"/>
    [AttributeUsage(AttributeTargets.Property)]
    public class HintAttribute : Attribute
    {
        #region Member Variables

        /// <summary>
        /// Default text for Multiple Values.
        /// </summary>
        private static string _multipleValuesText;

        /// <summary>
        /// Default text for Inherit.
        /// </summary>
        private static string _inheritText;

        /// <summary>
        /// Default text for FromStyle.
        /// </summary>
        private static string _fromStyleText;

        /// <summary>
        /// Holds the HintMode to use in the workflow.
        /// </summary>
        private HintMode _hintMode;

        /// <summary>
        /// Holds the text value or key for the text value to use in the workflow.
        /// </summary>
        private string _hintTextOrKey;

        /// <summary>
        /// Holds the name of the property to get the hint from.
        /// <remarks>
        /// <para>If this name starts with a "#" then it is a property on <see cref="DesignReport"/>,
        /// else it is searched for on the current design item (<see cref="BaseDesignItem"/>)</para>
        /// </remarks>
        /// </summary>
        private string _hintFromPropertyName;

        /// <summary>
        /// Priority list of properties to be used for the dynamic hint.
        /// </summary>
        private string[] _hintDynamicPropertyNames;

        /// <summary>
        /// Holds the format of the hint to use if required.
        /// </summary>
        private string _hintFormat;

        /// <summary>
        /// Whether to make the property read only if no hint identified.
        /// <remarks>
        /// <para>Not currently used in this version of the property grid</para>
        /// </remarks>
        /// </summary>
        private bool _setReadonlyIfNoHint;

        #endregion

        #region Constructors

        /// <summary>
        /// Override constructor for <see cref="HintMode"/> of type 
        /// <see cref="HintMode.NoHint"/>, <see cref="HintMode.ShowPropertyValue"/>, 
        /// <see cref="HintMode.ShowDefaultValueIfPropertyNotSet"/> and <see cref="HintMode.MultipleValuesIfApplicable"/>.
        /// </summary>
        /// <param name="hintMode">hint mode to use.</param>
        public HintAttribute(HintMode hintMode)
        {
            // HintDynamicPropertyNames stays null for these modes.
            this._hintMode = hintMode;
            this._hintTextOrKey = string.Empty;
            this._hintFromPropertyName = string.Empty;
        }

        /// <summary>
        /// Override constructor for <see cref="HintMode"/> of type <see cref="HintMode.FixedTextKey"/>.
        /// <example>
        /// <code language="csharp">
        /// "DesignerModel_Hint_MultipleValues"
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="hintTextKey">text used as the key used for text resource.</param>
        public HintAttribute(string hintTextKey)
        {
            this._hintMode = HintMode.FixedTextKey;
            this._hintTextOrKey = hintTextKey;
            this._hintFromPropertyName = string.Empty;
        }

        /// <summary>
        /// Generic constructor.
        /// </summary>
        /// <param name="hintMode">mode type used for hint attribute</param>
        /// <param name="hintValue">
        /// <list type="bullet">
        /// <item>
        ///     <term><see cref="HintMode.FixedText"/></term>
        ///     <description>hardcoded text inserted into the UI:
        ///     <example>
        ///     <code language="csharp">
        /// "* Inherit"
        /// "* Multiple values"
        /// "* Hello World"
        ///     </code>
        ///     </example>
        ///     </description>
        /// </item>
        /// <item>
        ///     <term><see cref="HintMode.FixedTextKey"/></term>
        ///     <description>text used as the key used for text resource:
        ///     <example>
        ///     <code language="csharp">
        /// "DesignerModel_Hint_MultipleValues"
        /// "DesignerModel_Hint_MultipleValues"
        /// "DesignerModel_Hello_World"
        ///     </code>
        ///     </example>
        ///     </description>
        /// </item>
        /// <item>
        ///     <term><see cref="HintMode.FromPropertyValue"/></term>
        ///     <description>a property that matches the propertiy name on <see cref="DesignReport"/> or <see cref="BaseDesignItem"/>:
        ///     <example>
        ///     <code language="csharp">
        /// "#Title"
        /// "Color"
        ///     </code>
        ///     </example>
        ///     </description>
        /// </item>
        /// <item>
        ///     <term><see cref="HintMode.Dynamic"/></term>
        ///     <description>a comma delimited list of properties that matches the propertiy name on <see cref="DesignReport"/> or <see cref="BaseDesignItem"/>:
        ///     <example>
        ///     <code language="csharp">
        /// "#Title, #AuthorName, DocumentName"
        /// "HorizontalAlignment, VerticalAlignment"
        ///     </code>
        ///     </example>
        ///     </description>
        /// </item>
        /// <item>
        ///     <term><see cref="HintMode.OverrideInherited"/></term>
        ///     <description>a property that matches the propertiy name on <see cref="DesignReport"/> or <see cref="BaseDesignItem"/>:
        ///     <example>
        ///     <code language="csharp">
        /// "#Title"
        /// "Color"
        ///     </code>
        ///     </example>
        ///     </description>
        /// </item>
        /// </list>
        /// </param>
        public HintAttribute(HintMode hintMode, string hintValue)
        {
            this._hintMode = hintMode;

            switch(hintMode)
            {
                case HintMode.FixedText:
                case HintMode.FixedTextKey:
                    // Modes that take text leave the property name null, unlike the
                    // single-argument constructors which set it to empty.
                    this._hintTextOrKey = hintValue;
                    break;
                case HintMode.FromPropertyValue:
                    this._hintFromPropertyName = hintValue;
                    break;
                case HintMode.Dynamic:
                    // Each name is trimmed, so "A, B" becomes "A" and "B"; empty entries from
                    // doubled commas are kept as empty strings.
                    this._hintDynamicPropertyNames = hintValue.Split(',');
                    for(int idx = 0; idx < this._hintDynamicPropertyNames.Length; ++idx)
                    {
                        string trim = this._hintDynamicPropertyNames[idx].Trim();
                        if(trim != this._hintDynamicPropertyNames[idx])
                            this._hintDynamicPropertyNames[idx] = trim;
                    }
                    break;
                case HintMode.OverrideInherited:
                    this._hintFromPropertyName = hintValue;
                    break;
                // Other modes ignore hintValue.
                default:
                    this._hintTextOrKey = string.Empty;
                    break;
            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// Hint mode that determines the behaviour for hint text in property grid.
        /// </summary>
        public HintMode HintMode
        {
            get
            {
                return this._hintMode;
            }
            set
            {
                this._hintMode = value;
            }
        }

        /// <summary>
        /// Either the text literal or text key that the designer should use
        /// for the <see cref="HintMode"/> of type
        /// <see cref="HintMode.NoHint"/>, <see cref="HintMode.FixedText"/>,
        /// <see cref="HintMode.FixedTextKey"/> and <see cref="HintMode.OverrideInherited"/>.
        /// </summary>
        public string HintTextOrKey
        {
            get
            {
                return this._hintTextOrKey;
            }
            set
            {
                this._hintTextOrKey = value;
            }
        }

        /// <summary>
        /// Name of property to get hint text from if <see cref="HintMode"/> 
        /// is of type <see cref="HintMode.FromPropertyValue"/> or 
        /// <see cref="HintMode.OverrideInherited"/>.
        /// <remarks>
        /// <para>If name starts with a "#" then it is a property on <see cref="DesignReport"/>,
        /// else it is searched for on the current design item (<see cref="BaseDesignItem"/>)</para>
        /// </remarks>
        /// </summary>
        public string HintFromPropertyName
        {
            get
            {
                return this._hintFromPropertyName;
            }
            set
            {
                this._hintFromPropertyName = value;
            }
        }

        /// <summary>
        /// Priority list of property names to use with <see cref="HintMode"/> 
        /// of type <see cref="HintMode.Dynamic"/>.
        /// </summary>
        public string[] HintDynamicPropertyNames
        {
            get
            {
                return this._hintDynamicPropertyNames;
            }
        }

        /// <summary>
        /// Format string required to format a message (Ie {0} item, {1} items).
        /// </summary>
        public string HintFormat
        {
            get
            {
                return this._hintFormat;
            }
            set
            {
                this._hintFormat = value;
            }
        }

        /// <summary>
        /// Currently not being used in this version of the report designer.
        /// </summary>
        public bool SetReadonlyIfNoHint
        {
            get
            {
                return this._setReadonlyIfNoHint;
            }
            set
            {
                this._setReadonlyIfNoHint = value;
            }
        }

        /// <summary>
        /// Text shown when multiple values apply.
        /// </summary>
        public static string MultipleValuesText
        {
            get
            {
                // An empty resource result is looked up again on every call instead of being
                // cached.
                if(string.IsNullOrEmpty(_multipleValuesText))
                {
                    _multipleValuesText = ReportingResourceHelper.GetResourceString(@"DesignerModel_Hint_MultipleValues");
                }
                return _multipleValuesText;
            }
        }

        /// <summary>
        /// Text shown when the value is inherited.
        /// </summary>
        public static string InheritedText
        {
            get
            {
                if(string.IsNullOrEmpty(_inheritText))
                {
                    _inheritText = ReportingResourceHelper.GetResourceString(@"DesignerModel_Hint_Inherit");
                }
                return _inheritText;
            }
        }

        /// <summary>
        /// Text when property is set from a style.
        /// </summary>
        public static string FromStyleText
        {
            get
            {
                if(string.IsNullOrEmpty(_fromStyleText))
                {
                    _fromStyleText = ReportingResourceHelper.GetResourceString(@"DesignerModel_Hint_FromStyle");
                }
                return _fromStyleText;
            }
        }

        #endregion
    }
}
