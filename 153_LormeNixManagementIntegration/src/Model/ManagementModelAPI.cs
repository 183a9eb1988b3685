/*
 * Exposes model operations to the management server: recording that a model was saved, finding a
 * structure's owner facility, and getting an engineering job file path. A save is handled on a new
 * thread. That thread builds the list of structure database ids excluded from smart sync and
 * stores the saved time with that list through a structure custom function. It then sends a
 * ModelSavedMessage to each running process named Management found under the alternate design
 * path. The project management business managers are initialized through ManualInitialization,
 * which a static flag guards.
 */
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Accessors;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Infrastructure.ApplicationFramework;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.Integration.Client;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.ApplicationFramework;
using LormeNix.ManagementApp.Interfaces.Model;
using LormeNix.ProjectManagement.BusinessEntities.Engineering;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Engineering;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Fusion.Client;
using LormeNix.TrussBase.BusinessEntities;
using System;
using System.Linq;
using System.Threading;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Management.Integration.Model
{
    public sealed class ManagementModelAPI : BaseManagementAPI, IManagementModelAPI
    {

        /// <summary>
        /// Structure manager resolved once in the constructor; the background save handler uses it
        /// to build the smart sync excluded list.
        /// </summary>
        private readonly StructureManagerBC _strunctureManagerBC;
        public ManagementModelAPI() : base(true) 
        {
            _strunctureManagerBC = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>();
        }

        /// <summary>
        /// Static, so after the first instance sets it, later instances in the same process skip
        /// the business manager initializer.
        /// </summary>
        private static bool _isInitialized = false;
        /// <summary>
        /// Process name used to find the receivers; only processes with this name get the saved
        /// message.
        /// </summary>
        private readonly string ProcessName = "Management";

        /// <summary>
        /// Sets the model saved date/time for earlier processing validation by comparing the model saved date/time vs the model process request date/time.
        /// </summary>
        /// <param name="modelId">The model id</param>
        /// <param name="savedDateTime">The model saved date/time</param>
        public void ModelSaved(Guid modelId, DateTime savedDateTime)
        {
            // Forwards with null change info; what the excluded list then holds is up to
            // GetSmartSyncExcludedList.
            ModelSaved(modelId, savedDateTime, null);
        }

        /// <summary>
        /// Sets the model saved date/time for earlier processing validation by comparing the model saved date/time vs the model process request date/time.
        /// </summary>
        /// <param name="modelId">The model id</param>
        /// <param name="savedDateTime">The model saved date/time</param>
        public void ModelSaved(Guid modelId, DateTime savedDateTime, IModelChangeInfoAccessor changedInfo)
        {           
            // The work runs on a new foreground thread and this call returns at once, so the
            // caller sees neither completion nor errors, and each call starts its own thread.
            Thread loadThreaded = new Thread(() => ModelSavedInModellingApplication(modelId, savedDateTime, changedInfo));
            loadThreaded.Start();
        }

        public Guid GetOwnerFacilityIdForStructure(Guid structureId)
        {
            var transactionManager = new TransactionManager(Infrastructure.Entity.DataContextBuilder.PrimaryContext);
            // The first custom function maps the structure Guid to its database id, which the
            // second needs to look up the owning facility; that result is cast straight to Guid.
            long? ownerId = (long?)transactionManager.ExecuteCustomFunction(StructureBC.CustomFunction.GetStructureDbId, typeof(Structure), structureId);
            return (Guid)transactionManager.ExecuteCustomFunction(StructureBC.CustomFunction.GetOwnerFacilityId, typeof(Structure), ownerId);
        }

        public DirectoryPath GetEngineeringJobFilePath(Guid structureId)
        {
            return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().GetEngineeringJobFilePath(structureId);
        }

        protected override void ManualInitialization()
        {
            if (!_isInitialized)
            {
                SystemInitializer.Initialize<ProjectManagement.BusinessManagers.Initializer>();
                _isInitialized = true;
            }
        }

        /// <summary>
        /// ModelSavedInModellingApplication is executed as a separate thread, it will broadcast the model saved time to Management server and SMART-WOOD.
        /// </summary>
        private void ModelSavedInModellingApplication(Guid modelId, DateTime savedDateTime, IModelChangeInfoAccessor changedInfo)
        {
            // ToArray materializes the ids once, so the same array is stored with the saved time
            // and carried in every message.
            var smartSyncExcludedList = _strunctureManagerBC.GetSmartSyncExcludedList(modelId, changedInfo).ToArray();
            TransactionManager.DefaultInstance.ExecuteCustomFunction(StructureBC.CustomFunction.UpdateModelSavedTime, typeof(Structure), modelId, savedDateTime, smartSyncExcludedList);
            try
            {
                // Only the broadcast sits inside the try block; an exception while sending ends
                // the loop for the remaining processes and is logged as an error.
                foreach (IProcess process in ProcessManager.Instance.FindProcessesByName(ProcessName, new[] { PluginProvider.AlternateDesignPath }))
                {
                    process.SendAsynchronousMessage(new ModelSavedMessage(modelId, savedDateTime, smartSyncExcludedList));
                }
            }
            catch (Exception e)
            {
                SuiteLogger.Instance.WriteError(e.ToString());
            }
        }
    }
}
