using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.Integration.Utilities
{
    /// <summary>
    /// The job file persistence of the program: each read and write hands on to the model reader and
    /// writer of the model persistence engine (LormeNix.ModelPersistence.Structure.dll in the program
    /// folder). A model named by its id is found at the path the model store keeps for it.
    /// </summary>
    public partial class ModelPersistenceAPI : IModelPersistenceAPI
    {
        private const string ModelReaderWriterAssembly = "LormeNix.ModelPersistence.Structure.dll";

        public IModelReaderWriter CreateModelReaderWriter()
        {
            return PluginsManager.GetPluginsFromAssembly<IModelReaderWriter>(ModelReaderWriterAssembly, PluginsManager.SearchFolder.Programs).First();
        }

        private static string GetModelFilePath(Guid modelId)
        {
            return ModelRetrievalAPI.GetModelPathByModelId(modelId).FilePath;
        }

        public IEnumerable<IModelImage> ReadImages(Guid modelId, ImageUsages imageType)
        {
            return ReadImages(GetModelFilePath(modelId), imageType);
        }

        public IEnumerable<IModelImage> ReadImages(string fullpath, ImageUsages imageType)
        {
            return CreateModelReaderWriter().ReadImages(fullpath).Where(image => (image.Usage & imageType) != 0);
        }

        public IJobContent Read(string fullpath, ModelDataTypes sectionsToRead = ModelDataTypes.All, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().Read(fullpath, sectionsToRead, progressCallback);
        }

        public IJobContentAsync ReadAsync(string fileName, ModelDataTypes sectionsToRead = ModelDataTypes.All, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadAsync(fileName, sectionsToRead, progressCallback);
        }

        public IDictionary<string, object> ReadObjectsFromFile(string fileName)
        {
            return CreateModelReaderWriter().ReadObjectsFromFile(fileName);
        }

        public IModel ReadModel(string fullpath, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadModel(fullpath, progressCallback);
        }

        public ITrussList ReadTrusses(string fullpath, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadTrusses(fullpath, progressCallback);
        }

        public ITrussDesignsResults ReadTrussDesignsResults(string fullpath, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadTrussDesignsResults(fullpath, progressCallback);
        }

        public ISettingsContainer<ICommonJobSettings> ReadDefaults(string fullpath)
        {
            return CreateModelReaderWriter().ReadDefaults(fullpath);
        }

        public IModelTemplate ReadCreationData(string fullpath)
        {
            return CreateModelReaderWriter().ReadCreationData(fullpath);
        }

        public IEnumerable<IAnnotation> ReadAnnotations(string fullpath)
        {
            return CreateModelReaderWriter().ReadAnnotations(fullpath);
        }

        public IBCCModelData ReadBCCModelData(string fullpath)
        {
            return CreateModelReaderWriter().ReadBCCModelData(fullpath);
        }

        public IUserEngineeringSettings ReadUserEngineeringSettings(string fullpath)
        {
            return CreateModelReaderWriter().ReadUserEngineeringSettings(fullpath);
        }

        public IJobContent Read(Guid modelId)
        {
            return Read(GetModelFilePath(modelId));
        }

        public IModel ReadModel(Guid modelId)
        {
            return ReadModel(GetModelFilePath(modelId));
        }

        public ITrussList ReadTrusses(Guid modelId)
        {
            return ReadTrusses(GetModelFilePath(modelId));
        }

        public ISettingsContainer<ICommonJobSettings> ReadDefaults(Guid modelId)
        {
            return ReadDefaults(GetModelFilePath(modelId));
        }

        public IModelTemplate ReadCreationData(Guid modelId)
        {
            return ReadCreationData(GetModelFilePath(modelId));
        }

        public IEnumerable<IAnnotation> ReadAnnotations(Guid modelId)
        {
            return ReadAnnotations(GetModelFilePath(modelId));
        }

        public IJobContent Read(byte[] data, ModelDataTypes sectionsToRead = ModelDataTypes.All, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().Read(data, sectionsToRead, progressCallback);
        }

        public IJobContentAsync ReadAsync(byte[] data, ModelDataTypes sectionsToRead = ModelDataTypes.All, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadAsync(data, sectionsToRead, progressCallback);
        }

        public IModel ReadModel(byte[] data, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadModel(data, progressCallback);
        }

        public ITrussList ReadTrusses(byte[] data, PersistenceProgressCallback progressCallback = null)
        {
            return CreateModelReaderWriter().ReadTrusses(data, progressCallback);
        }

        public ISettingsContainer<ICommonJobSettings> ReadDefaults(byte[] data)
        {
            return CreateModelReaderWriter().ReadDefaults(data);
        }

        public IModelTemplate ReadCreationData(byte[] data)
        {
            return CreateModelReaderWriter().ReadCreationData(data);
        }

        public IEnumerable<IAnnotation> ReadAnnotations(byte[] data)
        {
            return CreateModelReaderWriter().ReadAnnotations(data);
        }

        public IBCCModelData ReadBCCModelData(byte[] data)
        {
            return CreateModelReaderWriter().ReadBCCModelData(data);
        }

        public IUserEngineeringSettings ReadUserEngineeringSettings(byte[] data)
        {
            return CreateModelReaderWriter().ReadUserEngineeringSettings(data);
        }

        public IDictionary<string, object> ReadObjectsFromByteArray(byte[] data)
        {
            return CreateModelReaderWriter().ReadObjectsFromByteArray(data);
        }

        public T ReadObjectFromByteArray<T>(byte[] data, Enum categoryIdentifier)
        {
            return CreateModelReaderWriter().ReadObjectFromByteArray<T>(data, categoryIdentifier);
        }

        public bool Write(IJobContent contents, string fullpath, ModelDataTypes sections, WriteContextMode mode)
        {
            return CreateModelReaderWriter().WriteToFile(contents, fullpath, sections, mode);
        }

        public bool Write(IJobContent contents, Guid modelId, ModelDataTypes sections)
        {
            return Write(contents, GetModelFilePath(modelId), sections, WriteContextMode.Full);
        }

        public byte[] ConvertToByteArray(IJobContent jobContent)
        {
            return CreateModelReaderWriter().ConvertToByteArray(jobContent);
        }

        public byte[] ConvertToByteArray(IJobContent jobContent, ModelDataTypes section)
        {
            return CreateModelReaderWriter().ConvertToByteArray(jobContent, section);
        }

        public bool WriteObjectsToFile(IDictionary<Enum, object> objects, string fileName)
        {
            return CreateModelReaderWriter().WriteObjectsToFile(objects, fileName);
        }

        public bool WriteObjectToByteArray<T>(T objectToSave, Enum categoryIdentifier, out byte[] objectAsByteArray)
        {
            return CreateModelReaderWriter().WriteObjectToByteArray(objectToSave, categoryIdentifier, out objectAsByteArray);
        }

        public bool WriteObjectsToByteArray(IDictionary<Enum, object> objects, out byte[] objectsAsByteArray)
        {
            return CreateModelReaderWriter().WriteObjectsToByteArray(objects, out objectsAsByteArray);
        }
    }
}
