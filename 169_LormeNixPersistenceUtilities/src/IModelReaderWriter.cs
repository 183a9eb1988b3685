/*
 * Declares one contract for loading and saving job content from three kinds of source: a file
 * path, a ModelData blob and a raw byte array. Whole-job reads choose their sections through
 * ModelDataTypes flags, and per-section readers each return one part, such as the model, trusses,
 * defaults, images or annotations. Writers report success as a bool. A separate group of methods
 * reads and writes arbitrary objects tagged by an enum category.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using System.Collections.Generic;

namespace LormeNix.Persistence.Utilities
{
    public interface IModelReaderWriter
    {
        /// <summary>
        /// By default the model (the job) and settings sections are read. Pass other ModelDataTypes
        /// flags to read more or fewer sections. The progress callback may be null.
        /// </summary>
        IJobContent Read(string fileName, ModelDataTypes sectionsToRead = ModelDataTypes.Model | ModelDataTypes.Defaults, PersistenceProgressCallback progressCallback = null);
        /// <summary>
        /// Takes the same inputs as the synchronous Read but returns an IJobContentAsync instead of
        /// an IJobContent.
        /// </summary>
        IJobContentAsync ReadAsync(string fileName, ModelDataTypes sectionsToRead = ModelDataTypes.Model | ModelDataTypes.Defaults, PersistenceProgressCallback progressCallback = null);
        /// <summary>
        /// Returns the stored objects keyed by string, whereas WriteObjectsToFile takes keys of
        /// type System.Enum.
        /// </summary>
        IDictionary<string, object> ReadObjectsFromFile(string fileName);
        /// <summary>
        /// The enum value selects which stored object is returned as T.
        /// </summary>
        T ReadObjectFromFile<T>(string fileName, System.Enum categoryIdentifier);
        IModel ReadModel(string fileName, PersistenceProgressCallback progressCallback = null);
        ITrussList ReadTrusses(string fileName, PersistenceProgressCallback progressCallback = null);
        ITrussDesignsResults ReadTrussDesignsResults(string fileName, PersistenceProgressCallback progressCallback = null);
        ISettingsContainer<ICommonJobSettings> ReadDefaults(string fileName);
        IModelTemplate ReadCreationData(string fileName);
        IEnumerable<IModelImage> ReadImages(string fileName);
        IEnumerable<IAnnotation> ReadAnnotations(string fileName);
        IBCCModelData ReadBCCModelData(string fullpath);
        IUserEngineeringSettings ReadUserEngineeringSettings(string fullpath);

        /// <summary>
        /// The ModelData overloads take neither section flags nor a progress callback, and this
        /// source has fewer section readers than the other two.
        /// </summary>
        IJobContent Read(ModelData blob);
        IModel ReadModel(ModelData blob);
        ITrussList ReadTrusses(ModelData blob);
        ISettingsContainer<ICommonJobSettings> ReadDefaults(ModelData blob);
        IModelTemplate ReadCreationData(ModelData blob);
        IEnumerable<IModelImage> ReadImages(ModelData blob);
        IEnumerable<IAnnotation> ReadAnnotations(ModelData blob);

        /// <summary>
        /// These byte-array overloads mirror the file-path set, with the same default sections of
        /// Model and Defaults.
        /// </summary>
        IJobContent Read(byte[] data, ModelDataTypes sectionsToRead = ModelDataTypes.Model | ModelDataTypes.Defaults, PersistenceProgressCallback progressCallback = null);
        IJobContentAsync ReadAsync(byte[] data, ModelDataTypes sectionsToRead = ModelDataTypes.Model | ModelDataTypes.Defaults, PersistenceProgressCallback progressCallback = null);
        IModel ReadModel(byte[] data, PersistenceProgressCallback progressCallback = null);
        ITrussList ReadTrusses(byte[] data, PersistenceProgressCallback progressCallback = null);
        ITrussDesignsResults ReadTrussDesignsResults(byte[] data, PersistenceProgressCallback progressCallback = null);
        ISettingsContainer<ICommonJobSettings> ReadDefaults(byte[] data);
        IModelTemplate ReadCreationData(byte[] data);
        IEnumerable<IModelImage> ReadImages(byte[] data);
        IEnumerable<IAnnotation> ReadAnnotations(byte[] data);
        IBCCModelData ReadBCCModelData(byte[] data);
        IUserEngineeringSettings ReadUserEngineeringSettings(byte[] data);
        IDictionary<string, object> ReadObjectsFromByteArray(byte[] data);
        T ReadObjectFromByteArray<T>(byte[] data, System.Enum categoryIdentifier);
        /// <summary>
        /// PackData converts in each direction between a ModelData blob and a byte array.
        /// </summary>
        byte[] PackData(ModelData blob);
        ModelData PackData(byte[] blob);
        /// <summary>
        /// The ModelData is passed by ref, so the implementation can assign a new instance to the
        /// caller's variable; the bool reports success.
        /// </summary>
        bool Write(IJobContent content, ref ModelData data);
        /// <summary>
        /// Writes only the given section to a file path, with a WriteContextMode chosen by the
        /// caller.
        /// </summary>
        bool WriteToFile(IJobContent content, string fullpath, ModelDataTypes section, WriteContextMode mode);
        bool Write(IJobContent content, ModelDataTypes section, ref ModelData data);
        byte[] ConvertToByteArray(IJobContent content);
        byte[] ConvertToByteArray(IJobContent content, ModelDataTypes section);
        bool WriteObjectToFile<T>(T objectToSave, System.Enum categoryIdentifier, string fileName);
        bool WriteObjectsToFile(IDictionary<System.Enum, object> objects, string fileName);
        /// <summary>
        /// The serialized bytes come back through the out parameter, and the bool reports success.
        /// </summary>
        bool WriteObjectToByteArray<T>(T objectToSave, System.Enum categoryIdentifier, out byte[] objectAsByteArray);
        bool WriteObjectsToByteArray(IDictionary<System.Enum, object> objects, out byte[] objectsAsByteArray);
    }
}
