using LormeNix.Common.BusinessEntities;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;
using LormeNix.TrussBase;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.ModelPersistence.Structure
{
    /// <summary>
    /// This class consolidates and synchronizes the efforts of all responsible tasks involved in reading/loading a job
    /// </summary>
    internal class AsyncJobLoadContent : Daldaren.ServiceInterfaces.JobStorage.IStructureJobLoadContentAsync
    {
        /// <summary>
        /// Reference to the reader/writer responsible for actually reading a section of the job data
        /// </summary>
        private readonly ModelReaderWriter modelReaderWriter;

        /// <summary>
        /// The job sections that are to be read NOT the sections that are available:
        /// Example: ModelDataTypes.All will read all sections, but ModelDataTypes.Default will only read Job, Model and Defaults
        /// </summary>
        private readonly ModelDataTypes sectionsToRead;

        /// <summary>
        /// The progress callback given to us that we will use to display progress while reading the job
        /// </summary>
        private readonly PersistenceProgressCallback progressCallback;

        /// <summary>
        /// All method calls are based on the construct of the class
        /// </summary>
        /// <param name="jobData">The buffer that contains all the serialized job data</param>
        /// <param name="modelReaderWriter">The writer for all streaming into and out of the job</param>
        /// <param name="sectionsToRead">The job sections that are to be read NOT the sections that are available
        /// Example: ModelDataTypes.All will read all sections, but ModelDataTypes.Default will read Job,Model and Defaults</param>
        /// <param name="progressCallback">The progress callback given to us that we will use to display progress while reading the job</param>
        private AsyncJobLoadContent(byte[] jobData, string fileName, ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback)
        {
            // The reader/writer is the only argument checked for null; a null buffer or file name
            // passes through and fails later when the headers or sections are read.
            this.modelReaderWriter = modelReaderWriter ?? throw new ArgumentNullException(nameof(modelReaderWriter));
            this.sectionsToRead = sectionsToRead;
            this.progressCallback = progressCallback;
            this.jobData = jobData;
            this.fileName = fileName;

            // The synchronization object must exist before StartLoading, because the Load*Section
            // methods read its percent callbacks and start tasks through it.
            syncTasks = new AsyncJobLoadSynchronization(this.progressCallback);

            // Loading begins inside the constructor, so section tasks may already be running when
            // the constructor returns.
            StartLoading();
        }

        /// <summary>
        /// All method calls are based on the construct of the class
        /// </summary>
        /// <param name="jobData">The buffer that contains all the serialized job data</param>
        /// <param name="modelReaderWriter">The writer for all streaming into and out of the job</param>
        /// <param name="sectionsToRead">The job sections that are to be read NOT the sections that are available.
        /// Example: ModelDataTypes.All will read all sections, but ModelDataTypes.Default will read Job,Model and Defaults</param>
        /// <param name="progressCallback">The progress callback given to us that we will use to display progress while reading the job</param>
        public AsyncJobLoadContent(byte[] jobData, ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback)
            :this(jobData, string.Empty, modelReaderWriter, sectionsToRead, progressCallback)
        {
        }

        /// <summary>
        /// All method calls are based on the construct of the class
        /// </summary>
        /// <param name="fileName">The full path to the serialized data</param>
        /// <param name="modelReaderWriter">The writer for all streaming into and out of the job</param>
        /// <param name="sectionsToRead">The job sections that are to be read NOT the sections that are available.
        /// Example: ModelDataTypes.All will read all sections, but ModelDataTypes.Default will read Job,Model and Defaults</param>
        /// <param name="progressCallback">The progress callback given to us that we will use to display progress while reading the job</param>
        public AsyncJobLoadContent(string fileName, ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback)
            :this(File.ReadAllBytes(fileName), fileName,  modelReaderWriter, sectionsToRead, progressCallback)
        {
        }

        /// <summary>
        /// Reads the header to build the progress text, then hands all section tasks to the
        /// synchronization object, which decides when the unstarted ones run.
        /// </summary>
        private void StartLoading()
        {            
            byte[] headerData;
            string versionString = string.Empty;

            //Attempt to get a version number
            using (MemoryStream inStream = new MemoryStream(jobData))
            {
                // The stream wraps the same buffer that the sections are later read from; it is
                // disposed here and does not affect that buffer.
                CompatibilityChecker.ReadFileHeaders(inStream, fileName, out headerData);
            }
            // Header bytes 6, 7 and 8 make up the version shown in the message; with a shorter or
            // missing header the version text stays empty.
            if ((headerData != null) && (headerData.Length >= 9))
            {
                // For example, header bytes 6, 7 and 8 of 2, 1 and 0 give " (V: 2.1.0)".
                versionString = string.Format(" (V: {0}.{1}.{2})", headerData[6], headerData[7], headerData[8]);
            }

            // When loading from a byte buffer the file name is empty, so only the reading text and
            // any version are shown.
            progressMessage = Strings.Text(Strings.ID.temp_Reading) + (Path.GetFileNameWithoutExtension(fileName) ?? string.Empty) + versionString;
            progressCallback?.Invoke(0, progressMessage);

            // Argument order matters: Images, Trusses, Design Results and User Engineering
            // Settings start while their tasks are created here, but Job, Annotations, Defaults
            // and BCC are created unstarted and are started in sequence by the synchronization
            // object.
            syncTasks.Execute(LoadJobSection(), LoadAnnotationsSection(), LoadImagesSection(), LoadDefaultsSection(), LoadTrussesSection(),
                              LoadTrussDesignsSection(), LoadUserEngineeringSettingsSection(), LoadBCCConnectSection());
        }

        #region IStructureJobLoadContentAsync implementation

        /// <summary>
        /// Returns the Job Section (IJob) of the job being read.
        /// If the reader was not instructed to read the Job Section, null is returned
        /// </summary>
        /// <returns>An object of type IJob</returns>
        public IJob Job => syncTasks.Job;

        /// <summary>
        /// This is the empty string when the content was built from a byte buffer.
        /// </summary>
        public string OriginalFileName => fileName;

        /// <summary>
        /// Gets a reference to the associated job data on which this object is based on
        /// </summary>
        public byte[] OriginalJobData => jobData;

        /// <summary>
        /// Returns a task that, if waited for it to available, will wait for the Job to be fully loaded
        /// </summary>
        public Task<IJob> GetJobAsync() => syncTasks.JobAsTask;
        /// <summary>
        /// Returns the Annotations collection that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;IAnnotation&gt;</returns>
        public IEnumerable<IAnnotation> Annotations => syncTasks.Annotations;

        /// <summary>
        /// Returns the Images Collection that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;IModelImage&gt;</returns>
        public IEnumerable<IModelImage> Images => syncTasks.Images;

        /// <summary>
        /// Returns the Defaults section (IJobDefaults) that belong to the job being read
        /// </summary>
        /// <returns>An object of type IJobDefaults</returns>
        public ISettingsContainer<ICommonJobSettings> Defaults => syncTasks.Defaults;

        /// <summary>
        /// Returns the Model section (IModel) that belong to the job's model being read
        /// </summary>
        /// <returns>An object of type IModel</returns>
        public IModel Model => syncTasks.Model;

        /// <summary>
        /// Gets the model ID as written to file,
        /// </summary>
        public Guid ModelID => Model?.ID ?? Guid.Empty;

        /// <summary>
        /// Returns the one of the Trusses Collections (ITrussList) that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;ITrussList&gt;</returns>
        public IEnumerable<ITrussList> Trusses => syncTasks.Trusses;

        /// <summary>
        /// Returns the Design Result that belong to the job being read
        /// </summary>
        /// <returns>An object of type ITrussDesignsResult</returns>
        public ITrussDesignsResults DesignsResults => syncTasks.TrussDesignsResults;

        /// <summary>
        /// Gets the BCC Section that saves data related to BCC Connections
        /// </summary>
        public IBCCModelData BCCSection => syncTasks.BccSection;

        /// <summary>
        /// Gets the data for Model Creation by template
        /// </summary>
        public IModelTemplate CreationData => throw new NotSupportedException();

        /// <summary>
        /// Gets the user engineering settings from the job content
        /// </summary>
        public IUserEngineeringSettings UserEngineeringSettings => syncTasks.UserEngineeringSettings;

        /// <summary>
        /// Returns the Model ID that belongs to the job being read
        /// </summary>
        /// <returns>A type of Guid. Guid.Empty if the method failed.</returns>
        public Task<Guid> GetModelIDAsync()
        {
            // This blocks on the model task and then wraps an already completed result, so the
            // returned task never runs asynchronously.
            return Task.FromResult(GetModelAsync()?.Result?.ID ?? Guid.Empty);
        }

        /// <summary>
        /// Returns the Model section (IModel) that belong to the job's model being read
        /// </summary>
        /// <returns>An object of type IModel</returns>
        public Task<IModel> GetModelAsync()
        {
            // The model is built from the Job section, so without the Job flag this returns null
            // rather than a task, and callers must check for null before awaiting.
            if (!sectionsToRead.HasFlag(ModelDataTypes.Job))
                return null;

            return syncTasks.ModelAsTask;
        }

        /// <summary>
        /// Returns the Trusses Collections (IEnumerable&lt;ITrussList&gt;) that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;ITrussList&gt;</returns>
        public Task<IEnumerable<ITrussList>> GetTrussesAsync()
        {
            return syncTasks.TrussesAsTask;
        }

        /// <summary>
        /// Returns the Images Collection that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;IModelImage&gt;</returns>
        public Task<IEnumerable<IModelImage>> GetImagesAsync()
        {
            return syncTasks.ImagesAsTask;
        }

        /// <summary>
        /// Returns the Defaults section (IJobDefaults) that belong to the job being read
        /// </summary>
        /// <returns>An object of type IJobDefaults</returns>
        public Task<ISettingsContainer<ICommonJobSettings>> GetDefaultsAsync()
        {
            return syncTasks.DefaultsAsTask;
        }

        /// <summary>
        /// Returns the Annotations collection that belong to the job being read
        /// </summary>
        /// <returns>An object of type IEnumerable&lt;IAnnotation&gt;</returns>
        public Task<IEnumerable<IAnnotation>> GetAnnotationsAsync()
        {
            return syncTasks.AnnotationsAsTask;
        }

        /// <summary>
        /// The Model Template data is not available from this reader
        /// </summary>
        public Task<IModelTemplate> GetCreationDataAsync()
        {
            // Template data comes from the storage record (see DatabaseAccess.LoadCreationData),
            // not from this reader.
            throw new NotSupportedException();
        }

        public Task<IBCCModelData> GetBCCSectionAsync()
        {
            return syncTasks.BccSectionAsTask;
        }

        public Task<IUserEngineeringSettings> GetUserEngineeringSettingsAsync()
        {
            return syncTasks.UserEngineeringSettingsAsTask;
        }

        public Task<ITrussDesignsResults> GetDesignsResultsAsync()
        {
            return syncTasks.TrussDesignsResultsAsTask;
        }

        #endregion IStructureJobLoadContentAsync implementation

        #region Loading Section Tasks

        /// <summary>
        /// Starts the asynchronous task to loads the Job Section
        /// </summary>
        private Task<IJob> LoadJobSection()
        {
            // The Job section is created unstarted because it must run only after Defaults, BCC
            // and Annotations have finished.
            return LoadSection<IJob>(ModelDataTypes.Job, syncTasks.JobPercentCallback, LoadSectionRunType.NotStarted);
        }
        
        /// <summary>
        /// Starts the asynchronous task to loads the Annotations Section
        /// </summary>
        private Task<IEnumerable<IAnnotation>> LoadAnnotationsSection()
        {
            // The Annotations section is created unstarted so that it runs after Defaults and BCC
            // and before Job.
            return LoadSection<IEnumerable<IAnnotation>>(ModelDataTypes.Annotations, null, LoadSectionRunType.NotStarted);
        }
        
        /// <summary>
        /// Starts the asynchronous task to loads the Images Section
        /// </summary>
        private Task<IEnumerable<IModelImage>> LoadImagesSection()
        {
            // The Images section has no ordering dependency, so it is started as soon as it is
            // created.
            return LoadSection<IEnumerable<IModelImage>>(ModelDataTypes.Images, null);
        }
        
        /// <summary>
        /// Starts the asynchronous task to loads the Defaults Section
        /// </summary>
        private Task<ISettingsContainer<ICommonJobSettings>> LoadDefaultsSection()
        {
            // The Defaults section is created unstarted because it heads the ordered chain
            // together with BCC.
            return LoadSection<ISettingsContainer<ICommonJobSettings>>(ModelDataTypes.Defaults, null, LoadSectionRunType.NotStarted);
        }
        
        /// <summary>
        /// Starts the asynchronous task to loads the Trusses Section
        /// </summary>
        private Task<ITrussList> LoadTrussesSection()
        {
            // The Truss section reports into the combined percentage, which is the average of
            // Truss, Design Results and Job progress.
            return LoadSection<ITrussList>(ModelDataTypes.Trusses, syncTasks.TrussPercentCallback);
        }
        
        /// <summary>
        /// Starts the asynchronous task to loads the Design Result Section
        /// </summary>
        private Task<ITrussDesignsResults> LoadTrussDesignsSection()
        {
            return LoadSection<ITrussDesignsResults>(ModelDataTypes.DesignResults, syncTasks.TrussDesignResultsPercentCallback);
        }

        /// <summary>
        /// Starts the asynchronous task to loads the User Engineering Settings Section
        /// </summary>
        private Task<IUserEngineeringSettings> LoadUserEngineeringSettingsSection()
        {
            return LoadSection<IUserEngineeringSettings>(ModelDataTypes.UserEngineeringSettings, null);
        }

        /// <summary>
        /// Starts the asynchronous task to loads the BCC Connect Section
        /// </summary>
        private Task<IBCCModelData> LoadBCCConnectSection()
        {
            // The BCC section is created unstarted because it runs in parallel with Defaults at
            // the start of the ordered chain.
            return LoadSection<IBCCModelData>(ModelDataTypes.BCCConnectSynch, null, LoadSectionRunType.NotStarted);
        }

        /// <summary>
        /// For a section that is not requested, the task is already complete with a default result,
        /// and its progress is reported as 100% at once so the combined average can still reach the
        /// end.
        /// </summary>
        private Task<T> LoadSection<T>(ModelDataTypes section, PersistenceProgressCallback progressCallback, LoadSectionRunType runType = LoadSectionRunType.Asynchronously)
        {
            Task<T> task;

            if (sectionsToRead.HasFlag(section))
            {
                task = new Task<T>(() =>
                {
                    // The full buffer is passed to every section read; the reader/writer picks out
                    // the one section it needs.
                    return modelReaderWriter.ReadSingleSection<T>(jobData, section, progressCallback);
                });
            }
            else
            {
                progressCallback?.Invoke(100, string.Empty);
                // A section that is not requested yields null for reference types; the enumerable
                // getters turn that into empty collections, and Trusses turns it into an empty
                // list.
                task = Task.FromResult((T)default);
            }

            switch (runType)
            {
                case LoadSectionRunType.Asynchronously: 
                    // StartTaskIfNotCompleted only starts tasks in the Created state, so a
                    // completed FromResult task is left alone.
                    syncTasks.StartTaskIfNotCompleted(task); 
                    break;
                case LoadSectionRunType.NotStarted: 
                    // A NotStarted task must later be started by AsyncJobLoadSynchronization, or
                    // anything waiting on it blocks forever.
                    break;
            }

            return task;
        }

        #endregion Loading Section Tasks

        #region Fields
        private AsyncJobLoadSynchronization syncTasks;
        private string progressMessage;
        private readonly byte[] jobData;
        private readonly string fileName;

        private enum LoadSectionRunType
        {
            Asynchronously,
            NotStarted
        }
        #endregion Fields
    }
}
