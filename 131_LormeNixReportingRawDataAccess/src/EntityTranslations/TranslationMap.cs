using LormeNix.Reporting.RawDataAccess.Schema;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// This class contains a complete set of an application's entity translations.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A TranslationMap has a child <see cref="TypeTranslationMap"/> for each distinct locale within its <see cref="Keys"/>.
    /// </para>
    /// </remarks>
    public class TranslationMap : EntityTranslationDictionary<string, TypeTranslationMap>
    {
        // ------ Types and definitions

        internal const string _rootElementName = "TranslationMap";

        // ------ Constructors

        public TranslationMap()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        // ------ EntityTranslationDictionary implementation

        protected override string RootElementName
        {
            get { return _rootElementName; }
        }

        protected override string ChildElementName
        {
            get { return "TypeTranslationMap"; }
        }

        protected override string KeyAttributeName
        {
            get { return "Locale"; }
        }

        protected override bool TryParseKeyAttribute(string attribute, out string key)
        {
            // Any attribute value is accepted as a locale key, including an empty one.
            key = attribute;
            return true;
        }

        protected override bool InitialiseChild(TypeTranslationMap child, string key)
        {
            // A child with no locale takes the key; one that already has a locale must match it
            // exactly, case included, even though the dictionary itself ignores case.
            if (child.Locale == null)
            {
                // Initialise by copying values from the dictionary
                child.Locale = key;
                return true;
            }
            else
            {
                // Validate by comparing values from the dictionary
                return child.Locale == key;
            }
        }
        // ----- Public methods

        /// <summary>
        /// Get the XML representation of this dictionary.
        /// </summary>
        public string ToXmlString(TranslationOwnerType ownerType)
        {
            return WriteXmlString(ownerType, null);
        }

        /// <summary>
        /// Get the XML representation of this dictionary but only where it contains values for an id in a set of keys.
        /// </summary>
        public string ToXmlString(TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
        {
            // Returns null rather than an empty root when no entry for this owner type matches the
            // export keys, so callers can tell there is nothing to export.
            if (HasValuesForOwnerType(ownerType, exportKeys))
            {
                return WriteXmlString(ownerType, exportKeys);
            }
            return null;
        }

        /// <summary>
        /// Load this dictionary from its XML representation. If the XML is malformed the dictionary is not loaded.
        /// </summary>
        public void LoadXmlString(string xml, TranslationOwnerType ownerType)
        {
            // Parse all the XML to a dom.
            var document = new XmlDocument();
            // Malformed XML leaves the dictionary as it was, with no error raised, so a corrupt
            // stored value reads as no translations.
            try
            {
                document.LoadXml(xml);
            }
            catch (XmlException)
            {
                // the format is invalid so the data should be ignored
                return;
            }

            // Load the actual dictionary
            LoadXml(document.DocumentElement, ownerType);
        }

        /// <summary>
        /// Merges locale by locale; an unknown locale's package map is added as is, so it becomes
        /// shared with the package map.
        /// </summary>
        public void Merge(TranslationMap packageMap)
        {
            foreach(var child in packageMap.Values)
            {
                if (TryGetValue(child.Locale, out TypeTranslationMap serverMap))
                {
                    // merge the child
                    serverMap.Merge(child);
                }
                else
                {
                    // add the map to the server map
                    Add(child.Locale, child);
                }
            }
        }

        // ------ Private methods

        private string WriteXmlString(TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys)
        {
            // Unpopulated entries are removed before writing, which changes this instance, not
            // only its XML output.
            RemoveUnpopulatedEntries();


            // Create an xml writer
            var builder = new StringBuilder();
            using (var writer = XmlWriter.Create(builder))
            {
                ToXml(writer, ownerType, exportKeys);
            }

            return builder.ToString();
        }
    }
}
