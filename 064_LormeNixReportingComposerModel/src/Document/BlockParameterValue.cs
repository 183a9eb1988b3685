/*
 * Holds one named value for a parameter of the parent report block instance. It loads from and
 * saves to a ParameterValue element, with the name in the Name attribute and the value as the
 * element's text. The matching BlockParameter definition is looked up by name in the parent's
 * metadata on first use and then cached. IsValid, the private-value index and the display name all
 * depend on that lookup.
 */
using System.Collections.Generic;
using System.Xml;

using LormeNix.Reporting.ComposerModel.Helpers;

namespace LormeNix.Reporting.ComposerModel.Document
{
    public class BlockParameterValue : ComposerItem
    {
        internal const string _tagParameterValue = "ParameterValue";
        private const string _attribName = "Name";

        private string _name;
        private string _value;
        private BlockParameter _parameterDef = null;

        #region Properties

        public string Name
        {
            get { return _name; }
        }

        public string Value
        {
            get { return _value; }
            // Raises a document change only when the text actually differs, so assigning the same
            // value does not mark the report as modified.
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public BlockParameter Definition
        {
            // The lookup runs only when the parent is a ReportBlockInstance with metadata. While
            // the cached field is still null, every read repeats the lookup.
            get
            {
                if (_parameterDef == null)
                {
                    ReportBlockInstance rbi = this.Parent as ReportBlockInstance;
                    if (rbi != null && rbi.Metadata != null)
                        rbi.Metadata.TryGetParameter(_name, out _parameterDef);
                }
                return _parameterDef;
            }
        }

        /// <summary>
        /// A value whose name is missing, or whose name matches no parameter in the block metadata,
        /// is invalid.
        /// </summary>
        public bool IsValid
        {
            get { return !string.IsNullOrEmpty(_name) && Definition != null; }
        }

        #endregion

        #region Constructors

        public BlockParameterValue(ReportBlockInstance parent, string name)
            : base(parent)
        {
            _name = name;
            _value = string.Empty;
        }

        public BlockParameterValue(ReportBlockInstance parent, XmlReader reader)
            : base(parent)
        {
            _name = string.Empty;

            // Takes the first Name attribute it finds. If there is none, the name stays empty and
            // IsValid is false.
            for (bool r = reader.MoveToFirstAttribute(); r; r = reader.MoveToNextAttribute())
            {
                if (reader.LocalName == _attribName)
                {
                    _name = reader.Value;
                    break;
                }
            }
            // Moves back from the attributes to the element itself, so the empty-element check and
            // the text read apply to the element.
            reader.MoveToElement();

            if (reader.IsEmptyElement)
                _value = string.Empty;
            else
                _value = XmlInputHelper.ReadElementAsText(reader);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps only valid values whose definition is not public. If a name repeats, the first one
        /// wins: two private values both named "X" give one entry, the earlier one.
        /// </summary>
        public static Dictionary<string, BlockParameterValue> IndexPrivateValuesByName(IEnumerable<BlockParameterValue> values)
        {
            var valueSet = new Dictionary<string, BlockParameterValue>();
            foreach (BlockParameterValue parameterValue in values)
            {
                // The data needs has to be valid and private, and unique (the UI should prevent that but just be safe)
                if (parameterValue.IsValid && !parameterValue.Definition.IsPublic && !valueSet.ContainsKey(parameterValue.Name))
                {
                    valueSet.Add(parameterValue.Name, parameterValue);
                }
            }

            return valueSet;
        }

        /// <summary>
        /// Uses the prompt unless it is blank, and the definition name otherwise. Localization
        /// applies only when a ReportBlockInstance ancestor supplies the block id. This reads
        /// Definition directly, so it expects the lookup to succeed.
        /// </summary>
        public string GetSafeDisplayName()
        {
            string displayName = string.IsNullOrWhiteSpace(Definition.Prompt) ? Definition.Name : Definition.Prompt;

            ReportBlockInstance block;
            if (TryGetAncestor(out block))
            {
                return LormeNix.Reporting.ReportEngine.Localization.LocalizationManager.ApplyUiBlockParameterLocalization(block.ReportBlockId, this.Definition.PromptLocalizationKey, displayName);
            }

            return displayName;
        }

        public override void ToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(_tagParameterValue);
            writer.WriteAttributeString(_attribName, _name);
            // An empty value writes an element with only the Name attribute, and the reader
            // constructor turns that back into an empty string.
            if (!string.IsNullOrEmpty(_value))
                writer.WriteString(_value);
            writer.WriteEndElement();
        }

        #endregion

        #region Protected Methods

        protected override void DoCleanUp()
        {
            base.DoCleanUp();
        }

        public override string ToString()
        {
            // Produces text such as "Width := 10" for debugging views.
            return string.Format("{0} := {1}", _name, _value);
        }

        #endregion
    }
}
