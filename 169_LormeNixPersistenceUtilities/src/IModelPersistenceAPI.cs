using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Common.BusinessEntities;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.Persistence.Utilities
{
    /// <summary>The API for persistence classes.</summary>
    public interface IModelPersistenceAPI : IImageReader
    {
        #region IModelReaderWriter

        /// <summary>Instantiates a new <see cref="IModelReaderWriter"/> object.</summary>
        IModelReaderWriter CreateModelReaderWriter();

        #endregion IModelReaderWriter

        #region Read from file

        /// <summary>Reads job contents from file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <param name="sectionsToRead">The kinds of information to read back in.  Default to every Section in the file.</param>
        /// <param name="progressCallback"></param>
        /// <returns>The entire set of requested job sections.  Items not requested are not filled in but should not be null.</returns>
        IJobContent Read(string fullpath,
                         ModelDataTypes sectionsToRead = ModelDataTypes.All,
                         PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads job contents from file asynchronously.</summary>
        /// <param name="fileName">The job file filename to read.</param>
        /// <param name="sectionsToRead">The kinds of information to read back in.  Default to every Section in the file.</param>
        /// <param name="progressCallback"></param>
        /// <returns>The entire set of requested job sections.  Items not requested are not filled in but should not be null.</returns>
        IJobContentAsync ReadAsync(string fileName,
                                   ModelDataTypes sectionsToRead = ModelDataTypes.All,
                                   PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads job contents from file.</summary>
        /// <param name="fileName">The job file filename to read.</param>
        /// <returns>The objects read.</returns>
        IDictionary<string, object> ReadObjectsFromFile(string fileName);

        /// <summary>Reads job contents from file.</summary>
        /// <param name="fileName">The file to read from.</param>
        /// <param name="categoryIdentifier">The object to read.</param>
        /// <returns>The specified object read.</returns>
        T ReadObjectFromFile<T>(string fileName, Enum categoryIdentifier);

        /// <summary>Reads the Model section out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <param name="progressCallback"></param>
        /// <returns>The requested <see cref="IModel"/> section.</returns>
        IModel ReadModel(string fullpath, PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the Trusses section out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <param name="progressCallback"></param>
        /// <returns>The requested <see cref="ITrussList"/>.</returns>
        ITrussList ReadTrusses(string fullpath, PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the truss design results out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <param name="progressCallback"></param>
        /// <returns>The requested <see cref="ITrussDesignsResults"/>.</returns>
        ITrussDesignsResults ReadTrussDesignsResults(string fullpath, PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the Application Defaults section out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <returns>The requested <see cref="CommonJobSettings"/> section.</returns>
        ISettingsContainer<ICommonJobSettings> ReadDefaults(string fullpath);

        /// <summary>Reads the creation data out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <returns>The creation data as a dictionary with key/value pairs.</returns>
        IModelTemplate ReadCreationData(string fullpath);

        /// <summary>Reads the Much Van data for graphic designs out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <returns>The requested Much Van dictionary data.</returns>
        IEnumerable<IAnnotation> ReadAnnotations(string fullpath);

        /// <summary>Reads the BCC Model Data out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <returns>The requested Builders Contract Center data <see cref="BCCModelData"/> section.</returns>
        IBCCModelData ReadBCCModelData(string fullpath);

        /// <summary>Reads the User Engineering Settings out of the job file.</summary>
        /// <param name="fullpath">The file to read from.</param>
        /// <returns>The requested <see cref="UserEngineeringSettings"/> section.</returns>
        IUserEngineeringSettings ReadUserEngineeringSettings(string fullpath);

        #endregion Read from file

        #region Read by Model ID

        /// <summary>
        ///     Searches file locations for persisted job contents by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The entire set of job sections.  Items not requested are not filled in but should not be null.</returns>
        IJobContent Read(Guid modelId);

        /// <summary>
        ///     Searches file locations for job model information by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The <see cref="IModel"/> section.</returns>
        IModel ReadModel(Guid modelId);

        /// <summary>
        ///     Searches file locations for truss list by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The <see cref="ITrussList"/> section.</returns>
        ITrussList ReadTrusses(Guid modelId);

        /// <summary>
        ///     Searches file locations for common job settings by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The <see cref="CommonJobSettings"/> section.</returns>
        ISettingsContainer<ICommonJobSettings> ReadDefaults(Guid modelId);

        /// <summary>
        ///     Searches file locations for creation data by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The creation data section.</returns>
        IModelTemplate ReadCreationData(Guid modelId);

        /// <summary>
        ///     Searches file locations for much van data by the model guid.
        /// </summary>
        /// <param name="modelId">The job model id to find.</param>
        /// <returns>The much van data section.</returns>
        IEnumerable<IAnnotation> ReadAnnotations(Guid modelId);

        #endregion Read by Model ID

        #region Read from memory

        /// <summary>Reads job contents from a byte[].</summary>
        /// <param name="data">The byte[] contents to read from.</param>
        /// <param name="sectionsToRead">The kinds of information to read back in.  Default to every Section in the file.</param>
        /// <param name="progressCallback">A call back method to notify when progress has been made.</param>
        /// <returns>The entire set of requested job sections.  Items not requested are not filled in but should not be null.</returns>
        IJobContent Read(byte[] data,
                         ModelDataTypes sectionsToRead = ModelDataTypes.All,
                         PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads job contents from a byte[] asynchronously.</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <param name="sectionsToRead">The kinds of information to read back in.  Default to every Section in the file.</param>
        /// <param name="progressCallback">A call back method to notify when progress has been made.</param>
        /// <returns>The entire set of requested job sections.  Items not requested are not filled in but should not be null.</returns>
        IJobContentAsync ReadAsync(byte[] data,
                                   ModelDataTypes sectionsToRead = ModelDataTypes.All,
                                   PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the Model section out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <param name="progressCallback">A call back method to notify when progress has been made.</param>
        /// <returns>The requested <see cref="IModel"/> section.</returns>
        IModel ReadModel(byte[] data, PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the Trusses section out of byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <param name="progressCallback">A call back method to notify when progress has been made.</param>
        /// <returns>The requested <see cref="ITrussList"/> section.</returns>
        ITrussList ReadTrusses(byte[] data, PersistenceProgressCallback progressCallback = null);

        /// <summary>Reads the Application Defaults section out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The requested <see cref="CommonJobSettings"/> section.</returns>
        ISettingsContainer<ICommonJobSettings> ReadDefaults(byte[] data);

        /// <summary>Reads the creation data out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The creation data section.</returns>
        IModelTemplate ReadCreationData(byte[] data);

        /// <summary>Reads the Much Van data for graphic designs out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The much van data section.</returns>
        IEnumerable<IAnnotation> ReadAnnotations(byte[] data);

        /// <summary>Reads the BCC Model Data out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The requested Builders Contract Center data <see cref="BCCModelData"/> section.</returns>
        IBCCModelData ReadBCCModelData(byte[] data);

        /// <summary>Reads the User Engineering Settings out of a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The requested <see cref="UserEngineeringSettings"/> section.</returns>
        IUserEngineeringSettings ReadUserEngineeringSettings(byte[] data);

        /// <summary>Reads job contents from a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <returns>The objects read.</returns>
        IDictionary<string, object> ReadObjectsFromByteArray(byte[] data);

        /// <summary>Reads job contents from a byte[].</summary>
        /// <param name="data">The byte[] to read from.</param>
        /// <param name="categoryIdentifier">The object to read.</param>
        /// <returns>The specified object read.</returns>
        T ReadObjectFromByteArray<T>(byte[] data, Enum categoryIdentifier);

        #endregion Read from memory

        #region Write to file

        /// <summary>Writes the given job contents to the file at the given path.</summary>
        /// <param name="contents">The job contents to write.</param>
        /// <param name="fullpath">The path to save the file to.</param>
        /// <param name="sections">The sections to persist.  Leaves sections that are out of state unchanged.</param>
        /// <param name="mode">The context in which the save is occurring.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool Write(IJobContent contents, string fullpath, ModelDataTypes sections, WriteContextMode mode);

        /// <summary>
        ///     Searches file locations for persisted job contents by the model guid and updates it
        ///     with the given job contents.
        /// </summary>
        /// <param name="contents">The job contents to write.</param>
        /// <param name="modelId">The job model id to update.</param>
        /// <param name="sections">The sections to persist.  Leaves sections that are out of state unchanged.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool Write(IJobContent contents, Guid modelId, ModelDataTypes sections);

        /// <summary>Converts the given job to a byte array in memory.</summary>
        /// <param name="jobContent">IJobContent to convert</param>
        /// <returns>Returns a byte array.</returns>
        byte[] ConvertToByteArray(IJobContent jobContent);

        /// <summary>Converts files to a byte array in memory based on a ModelDataTypes section.</summary>
        /// <param name="jobContent">IJobContent to convert.</param>
        /// <param name="section">The ModelDataType to write to the byte[].</param>
        byte[] ConvertToByteArray(IJobContent jobContent, ModelDataTypes section);

        /// <summary>Writes the given job contents to the file at the given path.</summary>
        /// <param name="objectToSave">The job contents to write.</param>
        /// <param name="fileName">Path to save the file.</param>
        /// <param name="categoryIdentifier">The object to save.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool WriteObjectToFile<T>(T objectToSave, Enum categoryIdentifier, string fileName);

        /// <summary>Writes the given job contents to the file at the given path.</summary>
        /// <param name="objects">The collection objects to write.</param>
        /// <param name="fileName">Path to save the file.</param>
        /// <returns>True if successful, false otherwise.</returns>
        bool WriteObjectsToFile(IDictionary<Enum, object> objects, string fileName);

        #endregion Write to file

        #region Write to memory

        /// <summary>Writes the given job contents to the byteArray.</summary>
        /// <param name="objectToSave">The job contents to write.</param>
        /// <param name="categoryIdentifier">The object to save.</param>
        /// <param name="objectAsByteArray">Out parameter for containing the converted byte array.</param>
        /// <returns>True if successful; false otherwise.</returns>
        bool WriteObjectToByteArray<T>(T objectToSave, Enum categoryIdentifier, out byte[] objectAsByteArray);

        /// <summary>Writes the given job contents to the byteArray.</summary>
        /// <param name="objects">The job contents to write.</param>
        /// <param name="objectsAsByteArray">Out parameter for containing the converted byte array.</param>
        /// <returns>True if successful; false otherwise.</returns>
        bool WriteObjectsToByteArray(IDictionary<Enum, object> objects, out byte[] objectsAsByteArray);

        #endregion Write to memory
    }
}
