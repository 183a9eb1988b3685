using LormeNix.Reporting.RawDataAccess.Schema;
using System;
using System.Xml;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// One map per locale and entity type, keyed by entity id; each child EntityTranslations must
    /// carry the same locale, type name and id as this map and its key.
    /// </summary>
    public class EntityTranslationsMap : EntityTranslationDictionary<Guid, EntityTranslations>
    {
        internal const string _rootElementName = "EntityTranslationsMap";

        internal const string _typeNameAttributeName = "EntityTypeName";

        private string _locale;

        private string _entityTypeName;

        // --- Constructors

        /// <summary>
        /// Create a new instance of the EntityTranslationsMap class.
        /// </summary>
        public EntityTranslationsMap()
        {
        }

        internal string Locale
        {
            get { return _locale; }
            set { _locale = value; }
        }

        internal string EntityTypeName
        {
            get { return _entityTypeName; }
            set { _entityTypeName = value; }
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
            get { return "EntityTranslation"; }
        }

        protected override string KeyAttributeName
        {
            get { return "Id"; }
        }

        /// <summary>
        /// Write attributes displayed on the root XML element
        /// </summary>
        protected override void WriteAttributes(XmlWriter writer)
        {
            base.WriteAttributes(writer);
            // The type name is written on the root so a reload can restore it; a null name is left
            // off by XmlWriter.
            writer.WriteAttributeString(_typeNameAttributeName, _entityTypeName);
        }

        /// <summary>
        /// Parse the value contained in the attribute that serves as the child structure innvetory key.
        /// </summary>
        /// <param name="attribute"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected override bool TryParseKeyAttribute(string attribute, out Guid key)
        {
            // An id that does not parse as a Guid makes the key invalid.
            return Guid.TryParse(attribute, out key);
        }

        /// <summary>
        /// Perform child structure initialisation before it is added to the dictionary.</summary>
        /// <remarks>This can call <see cref="Initialise()"/> if it is required to make choices about
        /// how to initialise a child.</remarks>
        /// <param name="child"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        protected override bool InitialiseChild(EntityTranslations child, Guid key)
        {
            // A child with no locale, type name or id is treated as new and takes this map's
            // values; a child with any of them set must match all three or it is rejected.
            if (child.Locale == null && child.EntityTypeName == null && child.EntityId == Guid.Empty)
            {
                // Initialise by copying values from the dictionary
                child.Locale = _locale;
                child.EntityTypeName = _entityTypeName;
                child.EntityId = key;
                return true;
            }
            else
            {
                // Validate by comparing values from the dictionary
                return child.Locale == _locale && child.EntityTypeName == _entityTypeName && child.EntityId == key;
            }
        }

        /// <summary>
        /// Package entries win: an id already present is updated in place from the package value,
        /// and an id not present is added with the package's own instance, so that instance is then
        /// shared by both maps.
        /// </summary>
        public void Merge(EntityTranslationsMap packageMap)
        {
            // always want to keep packageMap values over anything in this map
            foreach (EntityTranslations packageValue in packageMap.Values)
            {
                // Keyed by the child's EntityId rather than the package map's key, so both are
                // expected to agree, which InitialiseChild enforces on load.
                if (TryGetValue(packageValue.EntityId, out EntityTranslations serverValue))
                {
                    // update
                    serverValue.Update(packageValue);
                }
                else
                {
                    // add
                    Add(packageValue.EntityId, packageValue);
                }
            }
        }
    }
}
