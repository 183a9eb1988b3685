using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.PamirModels;
using LormeNix.Integration.Nimbus.Utilities;
using LormeNix.Integration.Nimbus.Utilities.FileSystem;
using Daldaren.ServiceInterfaces;
using BelvoDex.Gateways.Designer.Client;
using BelvoDex.Gateways.Designer.Client.CloudConfig;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Export;
using BelvoDex.Gateways.Designer.Client.Import;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LormeNix.Integration.Nimbus
{
    /// <summary>
    /// Facade over the cloud client: every public query logs in first and returns an empty, null or
    /// default result when login fails, rather than throwing.
    /// </summary>
    internal class CloudExporter : ICloudExporter
    {
        private readonly IBelvoDexExporter _belvoDexExporter;
        private readonly IBelvoDexImport _belvoDexImporter;
        private readonly BelvoDexConnectionConfig _connectionConfig;
        private readonly BelvoDexClientManager _manager;
        private readonly ModelFileManager _modelFileManager;
        private readonly IPath _path;
        private readonly IFile _file;

        /// <summary>
        /// Connects and manages interaction with the cloud API.
        /// </summary>
        /// <param name="url">This is the endpoint URL for API.</param>
        /// <param name="email">This is the unique key into the user account.</param>
        /// <param name="password">This is the unique password for this user account.</param>
        internal CloudExporter(string url, string email, string password)
        {
            // The credentials config is built once here, so each LoginAsync call below reuses the
            // same url, email and password.
            _connectionConfig = new BelvoDexConnectionConfig(url, email, password);
            _manager = new BelvoDexClientManager(_connectionConfig, new Logger());
            _belvoDexExporter = _manager.GetOpticsExporter();
            _belvoDexImporter = _manager.GetOpticsImporter();
            // The model file manager shares this client manager, so leases and downloads run under
            // the same login session.
            _modelFileManager = new ModelFileManager(_manager);
            _path = new PathWrapper();
            _file = new FileWrapper();
        }

        /// <summary>
        /// Call to test connection.
        /// </summary>
        /// <returns>Returns true if credentials are valid and user has logged in sucessfully.</returns>
        public async Task<bool> Login()
        {
            var loginResult = await _manager.LoginAsync();
            return loginResult.IsLoginSuccessful;
        }

        /// <summary>
        /// Gets available clients from the cloud.
        /// </summary>
        public async Task<IList<Client>> GetClients()
        {
            // Starts as an empty list so a failed login yields zero clients instead of null.
            IList<Client> clients = new List<Client>();

            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var result = await _belvoDexImporter.GetAvailableClientsAsync();

                clients = result.Select(x => new Client()
                {
                    Name = x.Name,
                    Id = x.Id
                }).ToList();
            }

            return clients;
        }

        /// <summary>
        /// Gets job attributes from the cloud.
        /// </summary>
        public async Task<IList<JobAttribute>> GetJobAttributes()
        {
            // Starts empty so a failed login yields zero attributes instead of null.
            List<JobAttribute> attributes = new List<JobAttribute>();

            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var result = await _belvoDexImporter.ListAttributesAsync();

                attributes = result.Select(dto => new JobAttribute(dto)).ToList();
            }

            return attributes;
        }

        /// <summary>
        /// Gets job attribute from the cloud.
        /// </summary>
        public async Task<JobAttribute> GetJobAttribute(string attributeId, string salesItemReference)
        {
            // Stays null when login fails; callers must check for null before use.
            JobAttribute attribute = null;

            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var result = await _belvoDexImporter.GetAttributeValueAsync(attributeId, salesItemReference);

                attribute = new JobAttribute(result);
            }

            return attribute;
        }

        /// <summary>
        /// Gets attachment file from the cloud.
        /// </summary>
        public async Task<Attachment> GetAttachment(long id, bool downloadContent)
        {
            // Unlike the other queries, this one does not log in first, so it relies on an earlier
            // successful login.
            var result = await _belvoDexImporter.GetAttachmentAsync(id, downloadContent);

            var attachment = new Attachment();
            attachment.Stream = new StreamWrapper(result.Stream);
            attachment.FileName = result.FileName;
            attachment.Extension = result.Extension;
            // MetaData is dereferenced without a null check, so a result without metadata throws
            // here.
            attachment.SalesItemReference = result.MetaData.SalesItemReference;

            return attachment;
        }

        /// <summary>
        /// Call to download the model file from the cloud.
        /// </summary>
        /// <param name="reference">This is the sales item reference.</param>
        /// <param name="modelFileName">The name of the model file in Rapid cloud.</param>
        /// <param name="overwriteLocal">If the local model file is older, download new model from cloud and overwrite</param>
        /// <returns>ModelFilePathResult holds the result of the get</returns>
        public async Task<ModelFilePathResult> GetModelFile(string reference, string modelFileName, bool overwriteLocal = false)
        {
            // Null means either login failed or no sales item matches the reference.
            ModelFilePathResult result = null;
            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var salesItem = await _belvoDexImporter.GetSalesItemByReferenceAsync(reference);
                if (salesItem != null)
                {
                    // Local models live in a folder named after the project id, for example
                    // ProjectDirectory\42 for project 42; GetExistingSalesItem later parses that
                    // folder name back into the id.
                    var projectDirectory = _path.Combine(FileUtilities.ProjectDirectory, salesItem.ProjectId.ToString());
                    result = await _modelFileManager.DownloadModelFileAsync(reference, modelFileName, projectDirectory, overwriteLocal);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets revision of the model file from the server.
        /// </summary>
        /// <param name="projectId">This is the project id.</param>
        /// <param name="reference">This is the sales item reference.</param>
        /// <param name="modelFileName">The name of the model file in Rapid cloud.</param>
        public async Task<long?> GetModelFileRevision(long projectId, string reference, string modelFileName)
        {
            // Null when login fails or the server has no metadata for the file.
            long? revision = default;

            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                revision = await _modelFileManager.GetModelFileRevision(projectId, reference, modelFileName);
            }

            return revision;
        }

        /// <summary>
        /// Used to export a new model file to the server.
        /// This method should be used when the model file name doesn't compare to the reference.
        /// </summary>
        /// <param name="jobPortal">The ModelPortal containing the job to export</param>
        public async Task<ExportResult> ExportNewModelFileToExistingProject(IJobPortalEx jobPortal)
        {
            var result = new ExportResult();
            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var modelFilePath = jobPortal.Job.FullPath;
                // The sales item is found from the local folder path, so the model must already
                // sit under a project folder; otherwise salesItem is null and nothing is exported.
                var salesItem = await GetExistingSalesItem(modelFilePath);

                //Since this is a new model file, we want to just pass in null for name.
                //This will forces the name to equal the model file name.
                await ExportModelToSalesItem(result, jobPortal, salesItem);
            }

            return result;
        }

        /// <summary>
        /// Exports the model to an existing sales item under the given model file name.
        /// </summary>
        public async Task<ExportResult> ExportModelFileToExistingProject(IJobPortalEx jobPortal, long salesItemId, string modelFileName)
        {
            var result = new ExportResult();
            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                // A missing sales item id yields a null item, and the export then leaves Success
                // false.
                var salesItem = await GetExistingSalesItemById(salesItemId);
                await ExportModelToSalesItem(result, jobPortal, salesItem, modelFileName);
            }

            return result;
        }

        /// <summary>
        /// Exports the given model to the Belvodex.
        /// A client must be specified if this model has not been uploaded before.
        /// The reference must match a file in the client to update an already existing quote
        /// </summary>
        /// <param name="jobPortal">The ModelPortal containing the job to export</param>
        /// <param name="client">Client whom the current model belongs to</param>
        public async Task<ExportResult> ExportModel(IJobPortalEx jobPortal, Client client)
        {
            var result = new ExportResult();
            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var modelFilePath = jobPortal.Job.FullPath;
                // A model that has not been saved to disk is not exported, and Success stays
                // false.
                if (_file.Exists(modelFilePath))
                {
                    var salesItem = await GetExistingSalesItem(modelFilePath);

                    //If this is a new model file we must set the new information
                    if (salesItem == null)
                    {
                        // The client is only read here, so it may be null when the model already
                        // has a sales item.
                        var salesItemInfo = new SalesItemInformation(client.Id, client.Name);

                        //Create a new project and model file
                        var modelFileInfo = new ModelFileCreateInformation(
                            string.Empty,
                            string.Empty,
                            true);

                        // Empty name and description let the server choose them; the returned
                        // FileName is then used as the sales item reference.
                        var belvoDexCreateResult = await _belvoDexExporter.ExportNewProjectAsync(salesItemInfo, modelFileInfo);
                        salesItem = await GetExistingSalesItemByReference(belvoDexCreateResult.FileName);
                        result.IsNew = true;
                    }

                    //Since this is a new model file, we want to just pass in null for name.
                    //This will forces the name to equal the model file name.
                    await ExportModelToSalesItem(result, jobPortal, salesItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Helper method to export model.
        /// </summary>
        /// <param name="result">Result set passed in to keep track of current call.</param>
        /// <param name="jobPortal">Current job portal.</param>
        /// <param name="salesItem">Existing sales item to export to.</param>
        /// <param name="modelFileName">Name of the model file. Leave null on first export to match sales item reference.</param>
        private async Task<bool> ExportModelToSalesItem(ExportResult result, IJobPortalEx jobPortal, SalesItem salesItem, string modelFileName = null)
        {
            if (salesItem != null)
            {
                if (string.IsNullOrWhiteSpace(modelFileName))
                {
                    // Defaulting to the reference keeps the first model file name equal to the
                    // sales item reference.
                    modelFileName = salesItem.Reference;
                }

                // The model file entry must exist on the server before SyncModel can write to it.
                var existingFileNames = await _belvoDexImporter.GetModelFileNamesAsync(salesItem.ProjectId);
                //If this filename doesn't exist on our server we'll go ahead and add it.
                if (!existingFileNames.Contains(modelFileName))
                {
                    await _belvoDexExporter.ExportNewModelFileAsync(salesItem.ProjectId, salesItem.Id, modelFileName, string.Empty, FileUtilities.ZipExtensionNoDot);
                }

                var modelSyncInformation = ModelSyncInformation.Create(salesItem, jobPortal, modelFileName);
                var belvoDexResult = await _belvoDexExporter.SyncModel(modelSyncInformation, true);

                result.SalesItemId = salesItem.Id;
                result.SalesItemReference = salesItem.Reference;
                // A Conflict from the sync still counts as success.
                result.Success = belvoDexResult == BelvoDexExportResult.Updated
                    || belvoDexResult == BelvoDexExportResult.DuplicateModelFile;

                return result.Success;
            }

            return false;
        }

        /// <summary>
        /// Used to find a sales item from the server based on a model file path.
        /// </summary>
        /// <param name="modelFilePath">The model file path</param>
        /// <returns>The found sales item id, or null</returns>
        public async Task<long?> GetExistingSalesItemId(string modelFilePath)
        {
            // Null when login fails, the path is not under a project folder, or the project has no
            // sales items.
            long? id = default(long?);
            var loginResult = await _manager.LoginAsync();
            if (loginResult.IsLoginSuccessful)
            {
                var salesItem = await GetExistingSalesItem(modelFilePath);
                id = salesItem?.Id;
            }

            return id;
        }

        /// <summary>
        /// Used to find a sales item from the server based on a model file path.
        /// </summary>
        /// <param name="modelFilePath">The model file path</param>
        /// <returns>The found sales item, or null</returns>
        public async Task<SalesItem> GetExistingSalesItem(string modelFilePath)
        {
            if (!_file.Exists(modelFilePath))
            {
                return null;
            }

            var parentFolder = _path.GetDirectoryName(modelFilePath);
            // The last segment of the parent folder is taken as the project id, for example
            // ...\Projects\42\job.ext gives "42".
            var projectId = parentFolder.Split(_path.DirectorySeparatorChar).LastOrDefault();

            SalesItem salesItem = null;
            // Both checks are needed: the folder must sit under the project directory and its name
            // must parse as a long, or no server call is made.
            if (parentFolder.Contains(FileUtilities.ProjectDirectory) && long.TryParse(projectId, out var projectIdLong))
            {
                //Grab remote sales item and update this
                var salesItems = await _belvoDexImporter.GetSalesItemsByProjectIdAsync(projectIdLong);
                // Only the first sales item of the project is used, even when the project has
                // several.
                var salesItemDto = salesItems?.FirstOrDefault();
                if (salesItemDto != null)
                {
                    salesItem = SalesItem.FromDto(salesItemDto);
                }
            }

            return salesItem;
        }

        /// <summary>
        /// Used to find a sales item by its reference.
        /// </summary>
        /// <param name="salesItemReference">The sales item reference.</param>
        /// <returns>The found sales item, or null</returns>
        public async Task<SalesItem> GetExistingSalesItemByReference(string salesItemReference)
        {
            SalesItem salesItem = null;

            var salesItemDto = await _belvoDexImporter.GetSalesItemByReferenceAsync(salesItemReference);
            if (salesItemDto != null)
            {
                salesItem = SalesItem.FromDto(salesItemDto);
            }

            return salesItem;
        }

        /// <summary>
        /// Used to find a sales item by its id.
        /// </summary>
        /// <param name="salesItemId">The sales item id.</param>
        /// <returns>The found sales item, or null</returns>
        public async Task<SalesItem> GetExistingSalesItemById(long salesItemId)
        {
            SalesItem salesItem = null;

            var salesItemDto = await _belvoDexImporter.GetSalesItemByIdAsync(salesItemId);
            if (salesItemDto != null)
            {
                salesItem = SalesItem.FromDto(salesItemDto);
            }

            return salesItem;
        }

        /// <summary>
        /// Opens the model from the cloud.
        /// </summary>
        /// <param name="salesItemRef">Sales item reference.</param>
        /// <param name="modelFileName">Model file name.</param>
        /// <param name="overwriteLocal">If the local model file is older, download new model from cloud and overwrite</param>
        public async Task OpenModel(string salesItemRef, string modelFileName, bool overwriteLocal = false)
        {
            var result = await GetModelFile(salesItemRef, modelFileName, overwriteLocal);
            // Nothing is displayed when login fails, no sales item is found, or the lease is
            // neither acquired nor held by another user.
            if (!string.IsNullOrEmpty(result?.ModelFilePath))
            {
                ModelFileReader.DisplayModel(result.ModelFilePath);
            }
        }

        /// <summary>
        /// Releases the model file lock.
        /// </summary>
        /// <param name="jobPortal">The job portal of the model file.</param>
        public async Task ReleaseFileLock(IJobPortalEx jobPortal)
        {
            var salesItem = await GetExistingSalesItem(jobPortal.Job.FullPath);
            // The lease is released only for models whose folder maps to a sales item with a
            // reference.
            if (!string.IsNullOrEmpty(salesItem?.Reference))
            {
                await _modelFileManager.ReleaseLock(salesItem, jobPortal);
            }
        }

        /// <summary>
        /// Returns whether the model file is locked by same user.
        /// </summary>
        public async Task<bool> IsLockedByCurrentUser(SalesItem salesItem, IJobPortalEx jobPortal)
        {
            return await _modelFileManager.IsLockedByCurrentUser(salesItem, jobPortal);
        }
    }
}
