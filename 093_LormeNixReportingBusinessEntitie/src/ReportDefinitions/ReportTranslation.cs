/*
 * Holds one locale's key-to-text translations for either a report definition or a report block;
 * which of the two nullable ids is set tells them apart. The Translations getter creates the
 * dictionary lazily, and Initialise clears it through that getter before LoadXml parses, so
 * LoadTranslations can add to _translations directly. SaveToXml writes a LocaleTranslation element
 * whose children LoadXml reads back. UpdateTargetId swaps in a new target id after an import, and
 * picks the slot by whether a report definition id is present.
 */
namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    using System;
    using System.Data.SqlTypes;
    using System.Xml;
    using LormeNix.Reporting.ReportEngine.Localization;
    using LormeNix.Reporting.SystemHelper;

    [Serializable]
    public class ReportTranslation : BaseLormeNixOwnedEntity
    {
        private string _locale;
        private TranslationDictionary _translations;
        /// <summary>
        /// Which of these two ids is set marks what the translation belongs to, and UpdateTargetId
        /// relies on that.
        /// </summary>
        private Guid? _reportDefinitionId;
        private Guid? _reportBlockId;

        #region properties

        public string Locale
        {
            get { return _locale; }

            set
            {
                if (_locale != value)
                {
                    _locale = value;
                    OnPropertyChanged("Locale");
                }
            }
        }

        public Guid? ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            // Guid.Empty is ignored and the old value stays, but null passes the check and clears
            // the id.
            internal set
            {
                if (value != Guid.Empty)
                {
                    _reportDefinitionId = value;
                }
            }
        }

        public Guid? ReportBlockId
        {
            get { return _reportBlockId; }
            // Follows the same rule as ReportDefinitionId, though this setter is public.
            set
            {
                if (value != Guid.Empty)
                {
                    _reportBlockId = value;
                }
            }
        }

        public TranslationDictionary Translations
        {
            // Creates an empty dictionary on the first read, so the getter never returns null even
            // when the constructor stored a null dictionary.
            get
            {
                if (_translations == null)
                {
                    _translations = new TranslationDictionary();
                }
                return _translations;
            }
        }

        #endregion

        #region construction

        public ReportTranslation()
        {
        }

        public ReportTranslation(Guid id, Guid? reportDefinitionId, Guid? reportBlockId, string locale, TranslationDictionary translations, SqlBinary timestamp, bool isUserDefined, bool isActive)
            : base(id, isUserDefined, isActive)
        {
            _reportDefinitionId = reportDefinitionId;
            _reportBlockId = reportBlockId;
            _locale = locale;
            // Keeps the given dictionary instance itself, so the caller's later changes show here
            // and Initialise clears that same instance.
            _translations = translations;

            TimeStamp = timestamp;
        }

        #endregion

        #region public methods

        public void ReplaceTranslations(TranslationDictionary newTranslations)
        {
            // Keeps the given instance; a null argument is replaced by an empty dictionary on the
            // next read of Translations.
            _translations = newTranslations;
        }

        #endregion

        #region clone

        public override object Clone()
        {
            var translation = (base.Clone() as ReportTranslation);

            if (translation != null)
            {
                // Gives the clone a new TranslationDictionary instance, constructed from this
                // one's, instead of sharing the same instance.
                translation._translations = new TranslationDictionary(_translations);
            }
            
            return translation;
        }

        #endregion

        /// <summary>
        /// Updates the target id.
        /// This is used in the data mover import where we want to bring back the target database id - eg the report def id that has been imported.
        /// </summary>
        public void UpdateTargetId(Guid id)
        {
            // Guid.Empty is ignored. If a report definition id is set it is replaced; otherwise
            // the id goes into _reportBlockId, even when that was null too.
            if (id != Guid.Empty)
            {
                if (_reportDefinitionId.HasValue)
                {
                    _reportDefinitionId = id;
                }
                else
                {
                    _reportBlockId = id;
                }
            }
        }

        public override void SaveToXml(XmlWriter writer)
        {
            writer.WriteStartElement("LocaleTranslation");

            writer.WriteElementString("Id", Id.ToString());

            // Nullable ids are written through XmlHelper under ReportId and ReportBlockId, the
            // names LoadXml looks for.
            XmlHelper.WriteNullableGuidElement(writer, "ReportId", ReportDefinitionId);
            XmlHelper.WriteNullableGuidElement(writer, "ReportBlockId", ReportBlockId);

            writer.WriteElementString("Locale", Locale);

            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());

            writer.WriteStartElement("Translations");

            // The cast relies on TranslationDictionary being a Dictionary<string, string>. Each
            // entry becomes a Translation element with the key as an attribute and the value as
            // text, which is what LoadTranslations reads.
            foreach (var item in (Translations as System.Collections.Generic.Dictionary<string, string>))
            {
                writer.WriteStartElement("Translation");
                writer.WriteAttributeString("Key", item.Key);
                writer.WriteString(item.Value);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        public override bool LoadXml(XmlNode node)
        {
            // Resets the ids and locale and empties the dictionary, creating it if needed so
            // LoadTranslations has one. IsUserDefined and IsActive are not reset, so flag elements
            // that are absent keep their current values.
            Initialise();

            if (node != null)
            {
                XmlElement rootElement = node as XmlElement;

                if (rootElement != null && rootElement.LocalName == "LocaleTranslation")
                {
                    Guid id = Guid.Empty;

                    XmlNode childNode = rootElement.FirstChild;
                    while (childNode != null)
                    {
                        XmlElement element = childNode as XmlElement;
                        if (element != null)
                        {
                            if (!element.IsEmpty)
                            {
                                switch (element.LocalName)
                                {
                                    case "Id":
                                        Guid.TryParse(element.InnerText, out id);
                                        break;
                                    case "Locale":
                                        _locale = element.InnerText;
                                        break;
                                    case "ReportId":
                                        Guid v;
                                        // ReportId or ReportBlockId text that can't be parsed is
                                        // ignored, leaving that id null.
                                        if (Guid.TryParse(element.InnerText, out v))
                                        {
                                            _reportDefinitionId = v;
                                        }
                                        break;
                                    case "ReportBlockId":
                                        Guid rbid;
                                        if (Guid.TryParse(element.InnerText, out rbid))
                                        {
                                            _reportBlockId = rbid;
                                        }
                                        break;
                                    case "Translations":
                                        // Entries are added to the dictionary that Initialise
                                        // emptied.
                                        LoadTranslations(element);
                                        break;
                                    case "IsUserDefined":
                                        bool t;
                                        if (bool.TryParse(element.InnerText, out t))
                                        {
                                            IsUserDefined = t;
                                        }
                                        break;
                                        case "IsActive":
                                        bool a;
                                        if (bool.TryParse(element.InnerText, out a))
                                        {
                                            IsActive = a;
                                        }
                                        break;
                                }
                            }
                        }

                        childNode = childNode.NextSibling;
                    }


                    // Success needs a non-empty Id and at least one target id; otherwise _id is
                    // unchanged, though the other fields have already been overwritten.
                    if (id != Guid.Empty && (_reportBlockId != null || _reportDefinitionId != null))
                    {
                        _id = id;
                        return true;
                    }
                }
            }

            return false;
        }

        private void Initialise()
        {
            _reportDefinitionId = null;
            _reportBlockId = null;
            _locale = string.Empty;
            Translations.Clear();
        }

        private void LoadTranslations(XmlElement translationsElement)
        {
            foreach (XmlNode node in translationsElement.ChildNodes)
            {
                var transElement = node as XmlElement;
                // Child nodes that aren't elements, or have no Key attribute, are skipped; an
                // element with a Key but no text adds an empty value.
                if (transElement != null && transElement.HasAttribute("Key"))
                {
                    string key = transElement.GetAttribute("Key");
                    string value = transElement.InnerText;

                    _translations.Add(key, value);
                }
            }
        }
    }
}
