using System;

namespace LormeNix.Integration.Utilities
{
    /// <summary>
    /// Reads and writes an object in a file under the name of its category, as the truss library's
    /// import and export use it: a job file of the model persistence engine, as every read and write.
    /// </summary>
    public partial class ModelPersistenceAPI
    {
        /// <summary>Writes the object under its category, as the file's only content.</summary>
        public bool WriteObjectToFile<T>(T objectToSave, Enum categoryIdentifier, string fileName)
        {
            return CreateModelReaderWriter().WriteObjectToFile(objectToSave, categoryIdentifier, fileName);
        }

        /// <summary>Reads the object kept under the category; the default when there is none.</summary>
        public T ReadObjectFromFile<T>(string fileName, Enum categoryIdentifier)
        {
            return CreateModelReaderWriter().ReadObjectFromFile<T>(fileName, categoryIdentifier);
        }
    }
}
