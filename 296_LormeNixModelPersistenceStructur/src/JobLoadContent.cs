namespace LormeNix.ModelPersistence.Structure
{
   using System;
   using System.Linq;
   using System.Collections.Generic;

   using Daldaren.ServiceInterfaces;
   using Daldaren.ServiceInterfaces.JobStorage;

   using LormeNix.Persistence.Utilities;
   using LormeNix.Common.BusinessEntities;
   using LormeNix.Settings;
   using LormeNix.TrussBase;
   using LormeNix.DisplayProperties;
   using LormeNix.Structure.Data.Initializer;

   /// <summary>
   /// This class is a data container, which behaves similar to a hollow structure pattern.
   /// </summary>
   /// <seealso cref="LormeNix.Persistence.Utilities.IJobContent" />
   internal class JobLoadContent : IStructureJobLoadContent
   {
      /// <summary>
      /// The model writer and reader
      /// </summary>
      private ModelReaderWriter modelReaderWriter;
      /// <summary>
      /// The sections to load into memory
      /// </summary>
      private ModelDataTypes sectionsToRead;
      /// <summary>
      /// The progress callback
      /// </summary>
      private PersistenceProgressCallback progressCallback;
      /// <summary>
      /// The job data we are processing
      /// </summary>
      private IJob job;
      /// <summary>
      /// The file name used for reading the job data
      /// </summary>
      private String fileName;
      /// <summary>
      /// The buffers containing the job data
      /// </summary>
      private byte[] jobData;
      /// <summary>
      /// The annotations defined for the current job
      /// </summary>
      private IEnumerable<IAnnotation> annotations;
      /// <summary>
      /// The images defined for the current job
      /// </summary>
      private IEnumerable<IModelImage> images;
      /// <summary>
      /// The default settings for the current job, including the options used
      /// </summary>
      private ISettingsContainer<ICommonJobSettings> defaults;
      /// <summary>
      /// The list trusses related to the current jobs
      /// </summary>
      private ITrussList trusses;
      /// <summary>
      /// The results of any design performed on the job, which include all iterations of designing the job.
      /// </summary>
      private ITrussDesignsResults trussDesignsResults;
      /// <summary>
      /// The section used by BCC models
      /// </summary>
      private IBCCModelData bccSection;
      /// <summary>
      /// The State gathered at design time.
      /// </summary>
      private IUserEngineeringSettings userEngineeringSettings;

      /// <summary>
      /// Initializes the shared state of the <see cref="JobLoadContent"/> class.
      /// </summary>
      /// <param name="modelReaderWriter">The model reader writer.</param>
      /// <param name="sectionsToRead">The sections to read.</param>
      /// <param name="progressCallback">The progress callback.</param>
      /// <exception cref="System.ArgumentNullException">modelReaderWriter</exception>
      private JobLoadContent(ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback)
      {
         // Only the reader is required; the file name or job data may still be null here.
         this.modelReaderWriter = modelReaderWriter ?? throw new ArgumentNullException(nameof(modelReaderWriter));
         this.sectionsToRead = sectionsToRead;
         this.progressCallback = progressCallback;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="JobLoadContent"/> class.
      /// </summary>
      /// <param name="fileName">Name of the file.</param>
      /// <param name="modelReaderWriter">The model reader writer.</param>
      /// <param name="sectionsToRead">The sections to read.</param>
      /// <param name="progressCallback">The progress callback.</param>
      public JobLoadContent(String fileName, ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback) : this(modelReaderWriter, sectionsToRead, progressCallback)
      {
         // Read from only while jobData stays null, which is always the case for this constructor.
         this.fileName = fileName;
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="JobLoadContent"/> class.
      /// </summary>
      /// <param name="jobData">The job data.</param>
      /// <param name="modelReaderWriter">The model reader writer.</param>
      /// <param name="sectionsToRead">The sections to read.</param>
      /// <param name="progressCallback">The progress callback.</param>
      public JobLoadContent(Byte[] jobData, ModelReaderWriter modelReaderWriter, ModelDataTypes sectionsToRead, PersistenceProgressCallback progressCallback) : this(modelReaderWriter, sectionsToRead, progressCallback)
      {
         // The array is kept, not copied. Changes the caller makes before a section is first read
         // show up in what gets loaded.
         this.jobData = jobData;
      }
      #region IJobLoadContent Implementation
      /// <summary>
      /// Gets the job loaded by the job container.
      /// </summary>
      /// <value>The job.</value>
      public IJob Job
      {
         get
         {
            // Null when JobHeader is not in sectionsToRead.
            this.LazyLoadSection(ref this.job, ModelDataTypes.JobHeader);
            return this.job;
         }
      }
      /// <summary>
      /// Gets the original name of the file where the original job was stored.
      /// </summary>
      /// <value>The name of the original file.</value>
      public String OriginalFileName
      {
         get
         {
            return this.fileName;
         }
      }
      /// <summary>
      /// Gets the original job data (if the section was loaded) that was read.
      /// </summary>
      /// <value>The original job data.</value>
      public Byte[] OriginalJobData
      {
         get
         {
            // Null when the content was created from a file name. Otherwise the caller gets the
            // same array passed to the constructor.
            return this.jobData;
         }
      }
      /// <summary>
      /// Gets the annotations loaded from the job container.
      /// </summary>
      /// <value>The annotation collection.</value>
      public IEnumerable<IAnnotation> Annotations
      {
         get
         {
            this.LazyLoadSection(ref this.annotations, ModelDataTypes.Annotations);
            // An empty sequence replaces null so callers can enumerate without a check. It is not
            // stored, so the section is retried on the next access.
            return this.annotations ?? Enumerable.Empty<IAnnotation>();
         }
      }
      /// <summary>
      /// Gets the images loaded from the job container.
      /// </summary>
      /// <value>The images.</value>
      public IEnumerable<IModelImage> Images
      {
         get
         {
            this.LazyLoadSection(ref this.images, ModelDataTypes.Images);
            // An empty sequence replaces null so callers can enumerate without a check. It is not
            // stored, so the section is retried on the next access.
            return this.images ?? Enumerable.Empty<IModelImage>();
         }
      }
      /// <summary>
      /// Gets the job defaults loaded from the job container.
      /// </summary>
      /// <value>The job defaults.</value>
      public ISettingsContainer<ICommonJobSettings> Defaults
      {
         get
         {
            // Null when JobData is not in sectionsToRead.
            this.LazyLoadSection(ref this.defaults, ModelDataTypes.JobData);
            return this.defaults;
         }
      }
      /// <summary>
      /// Gets the model loaded from the job container.
      /// </summary>
      /// <value>The model.</value>
      public IModel Model
      {
         get
         {
            // A new StructureModel is built on each call, and the job header is loaded through
            // Job. If Structure is requested but JobHeader is not, the model gets a null job.
            if(this.sectionsToRead.HasFlag(ModelDataTypes.Structure))
            {
               return new StructureModel(this.Job);
            }
            return null;
         }
      }
      /// <summary>
      /// Gets the identifier of the model loaded from the job container.
      /// </summary>
      /// <value>The model identifier.</value>
      public Guid ModelID
      {
         get
         {
            // Guid.Empty when the Structure section was not requested. Each access builds a fresh
            // model.
            return this.Model?.ID ?? Guid.Empty;
         }
      }
      /// <summary>
      /// Gets the trusses defined for the job loaded from the job container.
      /// </summary>
      /// <value>The trusses.</value>
      public IEnumerable<ITrussList> Trusses
      {
         get
         {
            this.LazyLoadSection(ref this.trusses, ModelDataTypes.Trusses);
            // Always exactly one list. The empty fallback is not cached, so while no trusses are
            // loaded each call returns a new empty list.
            return new ITrussList[]
            {
               this.trusses ?? new TrussList()
            };
         }
      }
      /// <summary>
      /// Gets the designs results loaded fron the job container.
      /// </summary>
      /// <value>The designs results.</value>
      public ITrussDesignsResults DesignsResults
      {
         get
         {
            this.LazyLoadSection(ref this.trussDesignsResults, ModelDataTypes.Results);
            // Null when Results is not in sectionsToRead.
            return this.trussDesignsResults;
         }
      }
      /// <summary>
      /// Gets the BCC data and associated job endorsements from the job container.
      /// </summary>
      /// <value>The BCC data.</value>
      public IBCCModelData BCCSection
      {
         get
         {
            this.LazyLoadSection(ref this.bccSection, ModelDataTypes.BCCData);
            // Null when BCCData is not in sectionsToRead.
            return this.bccSection;
         }
      }
      /// <summary>
      /// Gets the creation data used to generate the job container.
      /// </summary>
      /// <value>The creation data.</value>
      public IModelTemplate CreationData
      {
         get
         {
            // This container cannot supply creation data; every read throws.
            throw new NotSupportedException();
         }
      }
      /// <summary>
      /// Gets the user engineering settings.
      /// </summary>
      /// <value>The user engineering settings.</value>
      public IUserEngineeringSettings UserEngineeringSettings
      {
         get
         {
            // Null when UserEngineeringSetting is not in sectionsToRead.
            this.LazyLoadSection(ref this.userEngineeringSettings, ModelDataTypes.UserEngineeringSetting);
            return this.userEngineeringSettings;
         }
      }
      #endregion
      /// <summary>
      /// Lazies the load section to load the data on demand instead of loading all the sections at once.
      /// </summary>
      /// <typeparam name="T">The type of object being converted.</typeparam>
      /// <param name="objToLoad">The object to load.</param>
      /// <param name="section">The section to load.</param>
      private void LazyLoadSection<T>(ref T objToLoad, ModelDataTypes section)
      {
         // Null means not loaded yet, so a section that reads back as null is read again on every
         // access. Sections not named in sectionsToRead are never read and keep their default.
         if(objToLoad == null && this.sectionsToRead.HasFlag(section))
         {
            // Memory data wins over the file name; each public constructor sets only one of them.
            if(this.jobData != null)
            {
               objToLoad = this.modelReaderWriter.ReadSingleSection<T>(this.jobData, section, this.progressCallback);
            }
            else
            {
               objToLoad = this.modelReaderWriter.ReadSingleSection<T>(this.fileName, section, this.progressCallback);
            }
         }
      }
   }
}
