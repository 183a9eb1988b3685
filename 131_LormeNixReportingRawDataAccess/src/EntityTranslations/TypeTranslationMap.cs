using LormeNix.Reporting.RawDataAccess.Schema;
using System;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// One map per locale, keyed by entity type name, holding an EntityTranslationsMap for each
    /// type.
    /// </summary>
    public class TypeTranslationMap : EntityTranslationDictionary<string, EntityTranslationsMap>
    {
        internal const string _rootElementName = "TypeTranslationMap";

        internal const string _localeAttributeName = "Locale";

        private string _locale;

        // --- Constructors

        /// <summary>
        /// Create a new instance of TypeTranslationMap
        /// </summary>
        public TypeTranslationMap()
        {
        }
        internal string Locale
        {
            get { return _locale; }
            set { _locale = value; }
        }

        // --- EntityTranslationDictionary implementation

        /// <summary>
        /// Gets the name XML element containing XML elements for all the child structures in the dictionary.
        /// </summary>
        protected override string RootElementName
        {
            get { return _rootElementName; }
        }

        /// <summary>
        /// Gets the name of the XML element that represents one child structure in the dictionary.
        /// </summary>
        protected override string ChildElementName
        {
            get { return "EntityTranslationsMap"; }
        }

        /// <summary>
        /// Gets the name of the XML attribute that contains the key to use for child structures in the dictionary.
        /// </summary>
        protected override string KeyAttributeName
        {
            get { return "EntityTypeName"; }
        }

        /// <summary>
        /// Write attributes displayed on the root XML element
        /// </summary>
        protected override void WriteAttributes(XmlWriter writer)
        {
            base.WriteAttributes(writer);
            writer.WriteAttributeString(_localeAttributeName, _locale);
        }

        /// <summary>
        /// Parse the value contained in the attribute that serves as the child structure inventory key.
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected override bool TryParseKeyAttribute(string attribute, out string key)
        {
            // An empty or missing type name makes the key invalid.
            key = attribute;
            // String keys are valid if they are not empty.
            return !string.IsNullOrEmpty(key);
        }

        /// <summary>
        /// Perform child structure initialisation before it is added to the dictionary.</summary>
        /// <remarks>This can call <see cref="Initialise()"/> if it is required to make choices about
        /// how to initialise a child.</remarks>
        /// <param name="child"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected override bool InitialiseChild(EntityTranslationsMap child, string key)
        {
            // A child with neither locale nor type set takes this map's locale and the key;
            // otherwise both must already match.
            if (child.Locale == null && child.EntityTypeName == null)
            {
                // Initialise by copying values from the dictionary
                child.Locale = _locale;
                child.EntityTypeName = key;
                return true;
            }
            else
            {
                // Validate by comparing values from the dictionary
                return child.Locale == _locale && child.EntityTypeName == key;
            }
        }

        /// <summary>
        /// Package values win; an existing type map is merged entry by entry, a new one is added
        /// with the package's own instance.
        /// </summary>
        public void Merge(TypeTranslationMap packageMap)
        {
            // always want to keep packageMap values over anything in this map
            foreach(var packageValue in packageMap.Values)
            {
                if (TryGetValue(packageValue.EntityTypeName, out EntityTranslationsMap serverValue))
                {
                    serverValue.Merge(packageValue);
                }
                else
                {
                    // add
                    Add(packageValue.EntityTypeName, packageValue);
                }
            }
        }
    }
}
