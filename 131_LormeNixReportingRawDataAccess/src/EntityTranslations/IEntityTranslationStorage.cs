using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.RawDataAccess.Schema;

namespace LormeNix.Reporting.RawDataAccess.EntityTranslations
{
    /// <summary>
    /// A level of the translation hierarchy that can say whether it holds values and read and write
    /// them as XML.
    /// </summary>
    public interface IEntityTranslationStorage
    {
        bool IsPopulated { get; }

        bool HasValuesForOwnerType(TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys);

        void ToXml(XmlWriter writer, TranslationOwnerType ownerType, IReadOnlyCollection<ExportKey> exportKeys);

        void LoadXml(XmlNode node, TranslationOwnerType ownerType);
    }

    /// <summary>
    /// A level of the translation hierarchy that holds further levels.
    /// </summary>
    public interface IEntityTranslationDictionary : IEntityTranslationStorage
    {
        void RemoveUnpopulatedEntries();
    }
}
