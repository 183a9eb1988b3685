using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Integration.Utilities
{
    /// <summary>
    /// Reads and writes objects in a file, each kept under the name of its category, as the
    /// truss library's import and export use it.
    /// </summary>
    public partial class ModelPersistenceAPI
    {
        /// <summary>Writes the object under its category; other categories in the file stay.</summary>
        public bool WriteObjectToFile<T>(T objectToSave, Enum categoryIdentifier, string fileName)
        {
            IDictionary<string, object> objects = File.Exists(fileName) ? ReadObjects(fileName) : new Dictionary<string, object>();
            objects[categoryIdentifier.ToString()] = objectToSave;
            using (FileStream stream = File.Create(fileName))
            {
                new BinaryFormatter().Serialize(stream, objects);
            }
            return true;
        }

        /// <summary>Reads the object kept under the category; the default when there is none.</summary>
        public T ReadObjectFromFile<T>(string fileName, Enum categoryIdentifier)
        {
            return ReadObjects(fileName).TryGetValue(categoryIdentifier.ToString(), out object value) ? (T)value : default(T);
        }

        private static IDictionary<string, object> ReadObjects(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return (IDictionary<string, object>)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
