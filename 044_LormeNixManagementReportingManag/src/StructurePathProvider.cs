namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Reporting.DataAccess;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Provides paths to project and structures.
    /// </summary>
    public class StructurePathProvider
    {
        private readonly DataContextPart _dataContextPart;
        private long _structureId;

        private string _rootPath;
        private DirectoryPath _exportPath;
        private string _modelPath;
        private DirectoryPath _attachmentPath;
        private string _engineeringJobPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructurePathProvider"/> class.
        /// </summary>
        /// <param name="dataContextPart">The data context.</param>
        public StructurePathProvider(DataContextPart dataContextPart)
        {
            // The context is resolved before the path lookup, because the lookup reads both this
            // resolved part and its context type.
            _dataContextPart = ContextHelper.ResolveContextPart(dataContextPart);

            // The paths are loaded eagerly here; the getters only retry the lookup when an earlier
            // call found nothing.
            SetExportAndAttachmentPath();
        }

        /// <summary>
        /// Gets the structure id.
        /// </summary>
        public long StructureId
        {
            get
            {
                // Zero means the lookup has not yet returned a structure, so it is retried on each
                // read until one is found.
                if (_structureId == 0)
                {
                    SetExportAndAttachmentPath();
                }

                return _structureId;
            }
        }

        /// <summary>
        /// Gets the the export path.
        /// </summary>
        public DirectoryPath ExportPath
        {
            get
            {
                if (_exportPath == null)
                {
                    SetExportAndAttachmentPath();
                }

                return _exportPath;
            }
        }

        /// <summary>
        /// Gets model path.
        /// </summary>
        public string ModelPath
        {
            get
            {
                // An empty model path is treated as not loaded, so every read re-queries while no
                // model folder is found.
                if (string.IsNullOrWhiteSpace(_modelPath))
                {
                    // The model path depends on the structure Id, so the Id is loaded first when
                    // still unset.
                    if (_structureId == 0)
                    {
                        SetExportAndAttachmentPath();
                    }

                    SetModelPath();
                }

                return _modelPath;
            }
        }

        /// <summary>
        /// Gets the Engineering job file path.
        /// </summary>
        /// <value>The Engineering job file path.</value>
        public string EngineeringJobPath
        {
            get
            {
                // The path is only set when the job file exists on disk, so every read re-queries
                // until the file appears.
                if (string.IsNullOrWhiteSpace(_engineeringJobPath))
                {
                    SetEngineeringJobPath();
                }

                return _engineeringJobPath;
            }
        }

        /// <summary>
        /// Gets the root directory of export and attachment files for the tract / project.
        /// </summary>
        public string RootPath
        {
            // This is not lazily reloaded; it stays null if the constructor lookup returned
            // nothing.
            get
            {
                return _rootPath;
            }
        }

        /// <summary>
        /// Gets the path to attachments.
        /// </summary>
        public DirectoryPath AttachmentPath
        {
            get
            {
                if (_attachmentPath == null)
                {
                    SetExportAndAttachmentPath();
                }

                return _attachmentPath;
            }
        }

        /// <summary>
        /// Creates the export directory.
        /// </summary>
        public void CreateExportDirectory()
        {
            string exportPath = ExportPath != null ? ExportPath.FullPath : null;
            // An empty or whitespace export path is skipped rather than creating a directory
            // relative to the working folder.
            if (!string.IsNullOrWhiteSpace(exportPath) && !Directory.Exists(exportPath))
            {
                Directory.CreateDirectory(exportPath);
            }
        }

        private void SetExportAndAttachmentPath()
        {
            Tuple<long, string, string, string> structureNodes = null;
            structureNodes = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<long, string, string, string>, DataProviderBC>(
                DataProviderBC.CustomFunction.GetExportAndAttachmentPath, _dataContextPart, _dataContextPart.ContextType);

            // A null result leaves every path unset, so the lazy getters will try again later.
            if (structureNodes != null)
            {
                _structureId = structureNodes.Item1;
                _rootPath = structureNodes.Item2;
                // The last flag differs between the export and attachment paths; the two are
                // otherwise built from the same root.
                _exportPath = new DirectoryPath(_rootPath, structureNodes.Item3, null, false);
                _attachmentPath = new DirectoryPath(_rootPath, structureNodes.Item4, null, true);
            }
        }

        private void SetModelPath()
        {
            // The context-part fallback runs only when no structure Id came back from the path
            // lookup.
            if (_structureId == 0)
            {
                //// Since there doesn't exist an BusinessEntity(or even a Reporting Entity)
                //// for structures and model files are stored with structure Ids only.
                //// So we have to convert path based contexts to structure based one.
                //// It will work only for non-Tract contexts. Tract contexts will not have model
                //// files stored at structure level yet.
                IList<DataContextPart> tractContext = new List<DataContextPart>();
                tractContext.Add(_dataContextPart);

                // A missing or non-numeric Id leaves the structure Id at 0, and the model path is
                // then asked for owner 0.
                long.TryParse(
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<IEnumerable<string>, DataProviderBC>(
                        DataProviderBC.CustomFunction.GetContextIdsFromContextParts, ReportingDataSetsEnum.GenericStructure, tractContext)
                        .FirstOrDefault(),
                    out _structureId);
            }

            _modelPath = ModelRetrievalAPI.GetModelPathByOwnerId(_structureId).FullPath;

            // A null result is normalised to an empty string, so the getter keeps retrying instead
            // of returning null.
            _modelPath = string.IsNullOrWhiteSpace(_modelPath) ? string.Empty : _modelPath;
        }

        private void SetEngineeringJobPath()
        {
            var structureNodes = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Tuple<long, string, string>, DataProviderBC>(
                DataProviderBC.CustomFunction.GetEngineeringJobPath, _dataContextPart);
            if (structureNodes != null)
            {
                // This overwrites any structure Id set by the export lookup.
                _structureId = structureNodes.Item1;
                // For example, parts "A12" and "3" give the file name "A12-3.smj".
                var engineeringJobFileName = string.Format("{0}-{1}.smj", structureNodes.Item2, structureNodes.Item3);
                // Reading ModelPath here may itself trigger the model path lookup.
                var engineeringJobPath = Path.Combine(ModelPath, engineeringJobFileName);
                if (File.Exists(engineeringJobPath))
                {
                    _engineeringJobPath = engineeringJobPath;
                }
            }
        }
    }
}
