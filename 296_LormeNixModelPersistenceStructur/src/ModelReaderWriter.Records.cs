using LormeNix.Common.BusinessEntities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using System;
using System.Collections.Generic;
using System.IO;

namespace LormeNix.ModelPersistence.Structure
{
    /// <summary>
    /// The members of IModelReaderWriter that read and write a storage record or a byte array. A record
    /// keeps the job file's bytes in its Model component (PackData goes between the two) and the
    /// creation data in its own component (DatabaseAccess); the job file holds no creation data.
    /// </summary>
    public partial class ModelReaderWriter
    {
        /// <inheritdoc/>
        public byte[] PackData(ModelData blob)
        {
            return blob.Model;
        }

        /// <inheritdoc/>
        public ModelData PackData(byte[] blob)
        {
            return new ModelData { Model = blob };
        }

        /// <inheritdoc/>
        public IJobContent Read(ModelData blob)
        {
            return Read(PackData(blob));
        }

        /// <inheritdoc/>
        public IModel ReadModel(ModelData blob)
        {
            return ReadModel(PackData(blob));
        }

        /// <inheritdoc/>
        public ITrussList ReadTrusses(ModelData blob)
        {
            return ReadTrusses(PackData(blob));
        }

        /// <inheritdoc/>
        public ISettingsContainer<ICommonJobSettings> ReadDefaults(ModelData blob)
        {
            return ReadDefaults(PackData(blob));
        }

        /// <inheritdoc/>
        public IEnumerable<IModelImage> ReadImages(ModelData blob)
        {
            return ReadImages(PackData(blob));
        }

        /// <inheritdoc/>
        public IEnumerable<IAnnotation> ReadAnnotations(ModelData blob)
        {
            return ReadAnnotations(PackData(blob));
        }

        /// <inheritdoc/>
        public IModelTemplate ReadCreationData(string fileName)
        {
            // As the job load contents: the creation data comes from the storage record only.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public IModelTemplate ReadCreationData(byte[] data)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public bool Write(IJobContent content, ref ModelData data)
        {
            byte[] jobFile = ConvertToByteArray(content);
            if (jobFile == null)
            {
                return false;
            }
            data = data ?? new ModelData();
            data.Model = jobFile;
            return true;
        }

        /// <inheritdoc/>
        public IDictionary<string, object> ReadObjectsFromByteArray(byte[] data)
        {
            return ReadFromTemporaryFile(data, FileAccess.ReadObjectsFromFile);
        }

        /// <inheritdoc/>
        public T ReadObjectFromByteArray<T>(byte[] data, Enum categoryIdentifier)
        {
            return ReadFromTemporaryFile(data, fileName => ReadObjectFromFile<T>(fileName, categoryIdentifier));
        }

        /// <inheritdoc/>
        public bool WriteObjectToByteArray<T>(T objectToSave, Enum categoryIdentifier, out byte[] objectAsByteArray)
        {
            return WriteObjectsToByteArray(new Dictionary<Enum, object> { { categoryIdentifier, objectToSave } }, out objectAsByteArray);
        }

        /// <inheritdoc/>
        public bool WriteObjectsToByteArray(IDictionary<Enum, object> objects, out byte[] objectsAsByteArray)
        {
            // The objects file is written as WriteObjectsToFile writes it; its bytes are the array.
            string fileName = Path.GetTempFileName();
            try
            {
                bool written = FileAccess.SaveObjectsToFile(objects, fileName);
                objectsAsByteArray = written ? File.ReadAllBytes(fileName) : null;
                return written;
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        private static T ReadFromTemporaryFile<T>(byte[] data, Func<string, T> read)
        {
            string fileName = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(fileName, data);
                return read(fileName);
            }
            finally
            {
                File.Delete(fileName);
            }
        }
    }
}
