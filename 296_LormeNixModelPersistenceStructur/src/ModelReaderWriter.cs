/*
 * Routes model reads and writes to two back ends: FileAccess for file paths and in-memory byte
 * arrays, and DatabaseAccess for ModelData blobs. Read and ReadAsync do no loading themselves.
 * They return content objects that hold the source, this instance, the requested sections and the
 * progress callback. The internal ReadSingleSection overloads fetch one section and cast it to the
 * caller's type. Write, copy and convert operations take a general IJobContent but go ahead only
 * when it is an IStructureJobSaveContent. Otherwise they return false or null.
 */
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Common.BusinessEntities;
using LormeNix.Structure.InfrastructureAdapters.PlugIns;
using Daldaren.Configuration;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.ServiceInterfaces.JobStorage.ProgressCallback;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ModelPersistence.Structure
{
    /// <summary>
    /// Represents an object that is capable of reading / writing model from / into different forms.
    /// </summary>
    public partial class ModelReaderWriter : IStructureModelReaderWriter, LormeNix.Persistence.Utilities.IModelReaderWriter
    {
        /// <summary>
        /// The static constructor runs once, before the type is first used. Default settings are
        /// initialized only when the configuration says settings come from the database; otherwise
        /// it does nothing.
        /// </summary>
        static ModelReaderWriter()
        {
            if ( ConfigurationRouter.ReadFromDB )
            {
                SystemInitializer.Initialize<SettingsDefaultInitializer>();
            }
        }

        #region IJobReaderWriter implementation

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IJobContent Read(string fileName, LormeNix.Common.BusinessEntities.ModelDataTypes sectionsToRead = LormeNix.Common.BusinessEntities.ModelDataTypes.All, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            // No file is touched here. The returned content object gets this instance and the
            // section mask, so loading happens later through that object.
            return new JobLoadContent( fileName, this, sectionsToRead, progressCallback );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IJobContentAsync ReadAsync(string fileName, LormeNix.Common.BusinessEntities.ModelDataTypes sectionsToRead = LormeNix.Common.BusinessEntities.ModelDataTypes.All, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            return new AsyncJobLoadContent( fileName, this, sectionsToRead, progressCallback );
        }

        /// <summary>
        /// FileAccess returns an untyped object, so the result is tested with "is T". A null
        /// result, a missing section or a result of another type all give default(T) rather than an
        /// exception, for example null for reference types and 0 for an int.
        /// </summary>
        internal T ReadSingleSection<T>(string fileName, LormeNix.Common.BusinessEntities.ModelDataTypes section, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback)
        {
            object result = FileAccess.ReadSpecificSection( fileName, section, progressCallback );
            if ( result is T )
            {
                return (T)result;
            }
            return default(T);
        }

        /// <inheritdoc/>
        public IDictionary<string, object> ReadObjectsFromFile(string fileName)
        {
            return FileAccess.ReadObjectsFromFile( fileName );
        }

        /// <inheritdoc/>
        public T ReadObjectFromFile<T>(string fileName, Enum categoryIdentifier)
        {
            // FileAccess takes the category before the file name, which is the reverse of this
            // method's parameter order. As with ReadSingleSection, a mismatched or null result
            // becomes default(T).
            object result = FileAccess.ReadObjectFromFile( categoryIdentifier, fileName );
            if ( result is T )
            {
                return (T)result;
            }
            return default(T);
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IModel ReadModel(string fileName, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            // The loaded job is wrapped in a StructureModel, so callers get the IModel view rather
            // than the raw job.
            return new StructureModel( FileAccess.LoadJob( fileName, progressCallback ) );
        }

        /// <inheritdoc/>
        public IEnumerable<LormeNix.Persistence.Utilities.IAnnotation> ReadAnnotations(string fileName)
        {
            return FileAccess.LoadAnnotations( fileName );
        }

        /// <inheritdoc/>
        public LormeNix.Settings.ISettingsContainer<LormeNix.Settings.ICommonJobSettings> ReadDefaults(string fileName)
        {
            return FileAccess.LoadJobDefaults( fileName );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IBCCModelData ReadBCCModelData(string fileName)
        {
            return FileAccess.LoadBCCData( fileName );
        }

        /// <inheritdoc/>
        public LormeNix.TrussBase.ITrussDesignsResults ReadTrussDesignsResults(string fileName, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            // The callback is passed by name, so this call binds to the FileAccess parameter named
            // progressCallback whatever its position.
            return FileAccess.LoadTrussDesignsResults( fileName, progressCallback: progressCallback );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IUserEngineeringSettings ReadUserEngineeringSettings(string fileName)
        {
            return FileAccess.LoadUserEngineeringSettings( fileName );
        }

        /// <inheritdoc/>
        public IEnumerable<LormeNix.Common.BusinessEntities.IModelImage> ReadImages(string fileName)
        {
            return FileAccess.LoadImages( fileName );
        }

        /// <inheritdoc/>
        public LormeNix.TrussBase.ITrussList ReadTrusses(string fileName, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            return FileAccess.LoadTrusses( fileName, progressCallback );
        }

        /// <inheritdoc/>
        public bool TryGetCategoryHeader(string fileName, JobStorageSettings.Category category, out byte[] header)
        {
            // A null header means the category entry could not be read from the file, and the out
            // value is then null as well.
            header = FileAccess.GetZipEntryHeader( fileName, category );

            // The return value only reflects whether a header came back; the header bytes
            // themselves are not checked.
            return header != null;
        }

        /// <inheritdoc/>
        public bool IsFileProtected(string fileName)
        {
            byte[] result;

            // Protection is judged only by whether an ImageList category header exists. The header
            // bytes are discarded, so any present ImageList header counts as protected.
            return TryGetCategoryHeader( fileName, JobStorageSettings.Category.ImageList, out result );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IModelTemplate ReadCreationData(ModelData blob)
        {
            // Unlike the other reads, this one reads a database ModelData blob through
            // DatabaseAccess rather than a file or byte array.
            return DatabaseAccess.LoadCreationData( blob );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IJobContent Read(byte[] data, LormeNix.Common.BusinessEntities.ModelDataTypes sectionsToRead = LormeNix.Common.BusinessEntities.ModelDataTypes.All, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            // This is the in-memory counterpart of the file-based Read; the byte array is kept by
            // the content object and read later.
            return new JobLoadContent( data, this, sectionsToRead, progressCallback );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IJobContentAsync ReadAsync(byte[] data, LormeNix.Common.BusinessEntities.ModelDataTypes sectionsToRead = LormeNix.Common.BusinessEntities.ModelDataTypes.All, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            return new AsyncJobLoadContent( data, this, sectionsToRead, progressCallback );
        }

        /// <summary>
        /// Same cast rule as the file-path overload: anything that is not a T, including null,
        /// yields default(T).
        /// </summary>
        internal T ReadSingleSection<T>(byte[] data, LormeNix.Common.BusinessEntities.ModelDataTypes section, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback)
        {
            object result = FileAccess.ReadSpecificSection( data, section, progressCallback );
            if ( result is T )
            {
                return (T)result;
            }

            return default(T);
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IModel ReadModel(byte[] data, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            // The byte-array overload of FileAccess.LoadJob is used, and the result is wrapped in
            // a StructureModel just as for a file.
            return new StructureModel( FileAccess.LoadJob( data, progressCallback ) );
        }

        /// <inheritdoc/>
        public IEnumerable<LormeNix.Persistence.Utilities.IAnnotation> ReadAnnotations(byte[] data)
        {
            return FileAccess.LoadAnnotations( data );
        }

        /// <inheritdoc/>
        public LormeNix.Settings.ISettingsContainer<LormeNix.Settings.ICommonJobSettings> ReadDefaults(byte[] data)
        {
            return FileAccess.LoadJobDefaults( data );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IBCCModelData ReadBCCModelData(byte[] data)
        {
            return FileAccess.LoadBCCData( data );
        }

        /// <inheritdoc/>
        public LormeNix.Persistence.Utilities.IUserEngineeringSettings ReadUserEngineeringSettings(byte[] data)
        {
            return FileAccess.LoadUserEngineeringSettings( data );
        }

        /// <inheritdoc/>
        public IEnumerable<LormeNix.Common.BusinessEntities.IModelImage> ReadImages(byte[] data)
        {
            return FileAccess.LoadImages( data );
        }

        /// <inheritdoc/>
        public LormeNix.TrussBase.ITrussList ReadTrusses(byte[] data, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            return FileAccess.LoadTrusses( data, progressCallback );
        }

        /// <inheritdoc/>
        public LormeNix.TrussBase.ITrussDesignsResults ReadTrussDesignsResults(byte[] data, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallback = null)
        {
            return FileAccess.LoadTrussDesignsResults( data, progressCallback );
        }

        /// <inheritdoc/>
        public bool TryGetCategoryHeader(byte[] data, JobStorageSettings.Category category, out byte[] header)
        {
            // A null return means the category entry could not be read from the byte array, so the
            // method reports false.
            header = FileAccess.GetZipEntryHeader( data, category );

            return header != null;
        }

        /// <inheritdoc/>
        public bool WriteToFile(LormeNix.Persistence.Utilities.IJobContent content, string fullPath, LormeNix.Common.BusinessEntities.ModelDataTypes section)
        {
            // Uses WriteContextMode.ReadWrite as the default mode and delegates to the
            // four-argument overload.
            return WriteToFile( content, fullPath, section, WriteContextMode.ReadWrite );
        }

        /// <inheritdoc/>
        public bool WriteToFile(LormeNix.Persistence.Utilities.IJobContent content, string fullPath, LormeNix.Common.BusinessEntities.ModelDataTypes section, WriteContextMode cm)
        {
            // The "as" cast yields null for any other IJobContent implementation. Because of &&
            // short-circuiting, SaveJob is then never called, no file is written and false is
            // returned.
            IStructureJobSaveContent jobContent = content as IStructureJobSaveContent;
            return jobContent != null && FileAccess.SaveJob( jobContent, fullPath, section, cm );
        }

        /// <inheritdoc/>
        public bool WriteObjectToFile<T>(T objectToSave, Enum categoryIdentifier, string fileName)
        {
            // No type check is done here; any object and category are passed straight to
            // FileAccess.
            return FileAccess.SaveObjectToFile( objectToSave, categoryIdentifier, fileName );
        }

        /// <inheritdoc/>
        public bool WriteObjectsToFile(IDictionary<Enum, object> objects, string fileName)
        {
            return FileAccess.SaveObjectsToFile( objects, fileName );
        }

        /// <inheritdoc/>
        public bool WriteSpecificSectionsToFile(LormeNix.Persistence.Utilities.IJobContent content, string fullPath, ModelDataTypes sections)
        {
            var jobContent = content as IStructureJobSaveContent;
            // Only the sections in the mask are saved. The mode is fixed to ReadWrite, with no
            // overload to choose another.
            return jobContent != null && FileAccess.SaveJobWithSpecificSectionsOnly( jobContent, fullPath, sections, WriteContextMode.ReadWrite );
        }

        /// <inheritdoc/>
        public bool CopySpecificSectionsToFile(string sourceFile, string destinationFile, ModelDataTypes sectionsToCopy)
        {
            // Works file to file without building a content object, so the source is never fully
            // loaded through this class.
            return FileAccess.CopyJobWithSpecificSectionsOnly( sourceFile, destinationFile, sectionsToCopy );
        }

        /// <inheritdoc/>
        public byte[] ConvertToByteArray(LormeNix.Persistence.Utilities.IJobContent content)
        {
            // Content of the wrong type gives null rather than an empty array, so callers must
            // test for null.
            IStructureJobSaveContent jobContent = content as IStructureJobSaveContent;
            if ( jobContent != null )
            {
                return FileAccess.ConvertToByteArray( jobContent );
            }

            return null;
        }

        /// <inheritdoc/>
        public byte[] ConvertToByteArray(LormeNix.Persistence.Utilities.IJobContent content, ModelDataTypes sections)
        {
            IStructureJobSaveContent jobContent = content as IStructureJobSaveContent;
            if ( jobContent != null )
            {
                // Same rule as the single-argument overload, but only the sections in the mask are
                // serialized.
                return FileAccess.ConvertToByteArray( jobContent, sections );
            }

            return null;
        }

        /// <inheritdoc/>
        public bool CopyToFile(LormeNix.Persistence.Utilities.IJobContent content, string fullPath, LormeNix.Common.BusinessEntities.ModelDataTypes section, System.IO.FileStream inputStream)
        {
            IStructureJobSaveContent jobSaveContent = content as IStructureJobSaveContent;

            // Both the content type and a non-null input stream are checked before CopyJob runs.
            // If either fails, false is returned and the destination is left untouched.
            return jobSaveContent != null && inputStream != null && FileAccess.CopyJob( jobSaveContent, fullPath, section, inputStream );
        }

        /// <inheritdoc/>
        public bool Write(LormeNix.Persistence.Utilities.IJobContent content, LormeNix.Common.BusinessEntities.ModelDataTypes section, ref ModelData data)
        {
            // Unlike the file writes, this path only requires non-null content, not
            // IStructureJobSaveContent. The ModelData is passed by ref, so DatabaseAccess may
            // replace the caller's instance.
            return content != null && DatabaseAccess.SaveJob( content, section, ref data );
        }

        #endregion
    }
}
