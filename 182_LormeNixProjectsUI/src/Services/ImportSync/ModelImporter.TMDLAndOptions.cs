using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Events;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.BusinessManagerInterfaces;
using LormeNix.Management.Diagnostics;
using LormeNix.ModelApp.Interfaces;
using LormeNix.Materials.ModelAccess;
using LormeNix.Projects.UI.Converters;
using LormeNix.Projects.UI.Events;
using LormeNix.Projects.UI.OptionsModel;
using LormeNix.Projects.UI.TractGroups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.Resources;
using LormeNix.SortEngine;
using LormeNix.TrussHelper;
using LormeNix.TrussHelper.Models;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// Model importer handles the importing of structures and framing model data
    /// based on the information provided in a model file.
    /// </summary>
    public sealed partial class ModelImporter : IModelImporter
    {

        /// <summary>
        /// This method imports TMDL files.
        /// </summary>
        /// <param name="importTractGroupArgs">The import tract group args.</param>
        /// <param name="specificFramingModels">The specific framing models to import. Optional parameter.</param>
        /// <returns>A result info object.</returns>
        public ResultInfo ImportTMDL(ImportTractGroupArgs importTractGroupArgs, IEnumerable<string> specificFramingModels)
        {
            string filepath = importTractGroupArgs.Filepath;

            Log.Debug("ModelImporter.ImportTMDL|Importing TMDL|File=" + filepath);

            OrderTransaction orderTransaction = importTractGroupArgs.OrderTransaction;

            IPricingEngine pricingEngine = importTractGroupArgs.PricingEngine;

            // First() throws InvalidOperationException if no TrussDesignXML scheme has the
            // tract-group import pattern id, so that scheme must exist before any import.
            string trussDesignImportPatternXML = _mgmtSchemeManagerBC.GetAllSchemesByType(SchemeType.TrussDesignXML).First(ip => ip.Id == MgmtSchemeManagerBC.TractGroupsImportPatternId).XML;

            if (importTractGroupArgs.IncludeDeliveryProduction)
            {
                List<ImportTemplateNode> importPatternNodes = MgmtSchemeManagerBC.GetImportPatternNodesFromString(trussDesignImportPatternXML);

                //Include the following nodes: Delivery, Production.
                ((ImportTemplateNode)MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupDelivery, importPatternNodes)).IsSelected = true;
                ((ImportTemplateNode)MgmtSchemeManagerBC.GetGroupNode(MgmtSchemeManagerBC.NodeTypeId_GroupProduction, importPatternNodes)).IsSelected = true;

                //Update the import pattern to include the delivery and production nodes.
                trussDesignImportPatternXML = MgmtSchemeManagerBC.GetStringFromImportPatternNodes(importPatternNodes);
            }

            importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_ReadingFile, Path.GetFileNameWithoutExtension(filepath));

            IMultiModelInfo multiModelInfo = _modelFileReader.ReadTMDLForImportOrSync(filepath, orderTransaction, importTractGroupArgs.SelectAll ? null : specificFramingModels);

            ResultInfo validInfo = ResultInfo.ValidResult;

            //if this is an actual sync (in or out), rather than a manual model import (which wants to pass through the behavior of all, so user doesn't have to manually click each one for importing to work),
            //then keep the existing behavior.  In this scenario (creating a tract group), having no 'specificFramingModels' should actually mean, if a single elevation exists in the model, but no structures in the tract group,
            //then create a new assembly for it and add it to the TG.
            if (multiModelInfo != null && multiModelInfo.FramingModels != null && multiModelInfo.FramingModels.Any())
            {
                // The parent is the structure whose DatabaseId equals the LinkedStructureDbId of
                // the first linked structure. It is null when nothing is linked, or when that id
                // matches no structure in this order.
                Structure parentStructure = orderTransaction.Structures.FirstOrDefault(ps => ps.DatabaseId == orderTransaction.Structures.FirstOrDefault(st => st.IsLinked)?.LinkedStructureDbId);
                DateTime modelSyncDateTime = DateTime.MinValue;

                //Check to see if any structures are linked, meaning this is a Sync operation as opposed to a Model Import
                if (parentStructure == null)  //Model Import (no structures linked)
                {
                    // Linked structures whose parent is not in this order can't be re-linked to a
                    // new parent, so the import stops rather than mixing two link targets.
                    if (orderTransaction.Structures.Any(st => st.IsLinked))
                    {
                        throw new InvalidOperationException("Unlink required for this operation.");
                    }

                    // With specificFramingModels given, the first structure whose elevation equals
                    // its first entry becomes the parent, and First() throws if none matches. With
                    // null, the predicate always holds, so the first structure in the order is
                    // used. The result is never null here, as a structure that does not match
                    // throws instead.
                    parentStructure = orderTransaction.Structures.First(str => str.Elevation == (specificFramingModels != null ? specificFramingModels.First() : str.Elevation));
                }

                if (specificFramingModels == null || specificFramingModels.Contains(parentStructure.Elevation))
                {
                    importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(
                        Resource.ImportTractGroup_PopulatingStructure, parentStructure.Reference, parentStructure.Elevation);

                    //If modelFilepath is null, don't blast away structure model values
                    UpdateModelPathAndName(parentStructure, orderTransaction, filepath, true);

                    parentStructure.ModelImportPatternXML = trussDesignImportPatternXML;

                    PopulateStructureFromTMDL(multiModelInfo, parentStructure, orderTransaction, pricingEngine, true, modelSyncDateTime, validInfo);
                }

                // The parent's sync time is read after it has been populated, so the linked
                // structures below get the parent's updated timestamp rather than
                // DateTime.MinValue.
                modelSyncDateTime = parentStructure.ModelSyncDateTime;

                foreach (Structure linkedStructure in orderTransaction.Structures)
                {
                    importTractGroupArgs.ProgressDialogWindowViewModel.StatusText = string.Format(Resource.ImportTractGroup_PopulatingStructure, linkedStructure.Reference, linkedStructure.Elevation);

                    bool isLinked = false;

                    // Linking only happens for structures not yet linked to this parent. The
                    // parent itself is also linked here when it is not already marked as linked to
                    // its own DatabaseId. DatabaseId.Value throws if the parent has never been
                    // saved.
                    if (!linkedStructure.IsLinked || linkedStructure.LinkedStructureDbId != parentStructure.DatabaseId)
                    {
                        _structureManagerBC.LinkStructure(
                            linkedStructure,
                            parentStructure.Id,
                            parentStructure.DatabaseId.Value,
                            orderTransaction,
                            DateTime.MinValue);

                        // Both sides of the new link are announced, so views showing either
                        // structure can refresh their link state.
                        _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(linkedStructure.Id));

                        _eventAggregator.GetEvent<StructureLinkStatusChangedEvent>().Publish(new StructureLinkStatusChangedEventArgs(parentStructure.Id));

                        isLinked = true;
                    }

                    //If modelFilepath is null, don't blast away structure model values
                    UpdateModelPathAndName(linkedStructure, orderTransaction, useTMDLExtension: true);

                    linkedStructure.ModelImportPatternXML = trussDesignImportPatternXML;

                    // The parent is skipped because it was already populated above. Structures
                    // with no elevation, or with one outside the requested framing models, are
                    // linked but not populated.
                    if (!String.IsNullOrEmpty(linkedStructure.Elevation) && (specificFramingModels == null || specificFramingModels.Contains(linkedStructure.Elevation)) && linkedStructure != parentStructure)
                    {
                        // isLinked is true only for structures linked during this call; structures
                        // that were already linked pass false.
                        PopulateStructureFromTMDL(multiModelInfo, linkedStructure, orderTransaction, pricingEngine, isLinked, modelSyncDateTime, validInfo);
                    }
                }
            }
            else
            {
                // An unreadable file or a file with no framing models returns one broken rule
                // naming the file, and no structure is touched.
                var brokenRules = new List<BrokenRule>();

                brokenRules.Add(new ModelSyncBrokenRule(new string[] { filepath }));

                validInfo = new ResultInfo(brokenRules);
            }

            return validInfo;
        }

        /// <summary>
        /// This method syncs TMDL files in to structures.
        /// </summary>
        /// <param name="structures">The structures.</param>
        /// <param name="filepath">The filepath.</param>
        /// <param name="pricingEngine">The pricing engine.</param>
        /// <param name="worker">The worker.</param>
        /// <returns>A result info object.</returns>
        public ResultInfo SyncTMDL(List<Structure> structures, string filepath, IPricingEngine pricingEngine, BackgroundWorker worker)
        {
            Log.Debug("ModelImporter.SyncTMDL|Syncing TMDL|File=" + filepath);

            // Each elevation is listed once, so the reader is asked for each framing model a
            // single time even when several structures share it.
            List<string> framingModels = new List<string>();

            foreach (Structure structure in structures)
            {
                if (!framingModels.Contains(structure.Elevation))
                {
                    framingModels.Add(structure.Elevation);
                }
            }

            Structure orderStructure = null;

            //Get the current structure to obtain the MPD settings
            if (structures.Any(st => st.IsLinked))
            {
                // The first structure's QuoteStructureDbId is assumed to belong to the root
                // whenever any structure is linked. Value throws if it is null, and so does the id
                // lookup when no structure has that DbId.
                long rootDbId = structures.First().QuoteStructureDbId.Value;
                Guid structureId = _structureManagerBC.GetStructureIdFromDbId(rootDbId).Value;
                orderStructure = _structureManagerBC.Get(structureId, rootDbId);
            }

            DateTime modelSyncDateTime = orderStructure == null ? DateTime.MinValue : orderStructure.ModelSyncDateTime;

            bool success;

            // A cloned order transaction is read for the model file, so the reader works against a
            // copy rather than the live order.
            OrderTransaction orderTransaction = _orderTransactionManagerBC.GetClonedOrderTransaction((orderStructure == null ? structures.First().ParentDbId : orderStructure.ParentDbId), out success, default(Guid), false, false, true);

            IMultiModelInfo multiModelInfo = _modelFileReader.ReadTMDLForImportOrSync(filepath, orderTransaction, framingModels);

            ResultInfo validInfo = ResultInfo.ValidResult;

            // Progress is reset to zero before any structure is populated.
            worker.ReportProgress(0);

            if (multiModelInfo != null && multiModelInfo.FramingModels != null && multiModelInfo.FramingModels.Any())
            {
                foreach (var linkedStructure in structures)
                {
                    // Each structure gets its own cloned transaction from its own ParentDbId,
                    // because structures in the list may belong to different orders. None is
                    // treated as newly linked.
                    PopulateStructureFromTMDL(multiModelInfo, linkedStructure, _orderTransactionManagerBC.GetClonedOrderTransaction(linkedStructure.ParentDbId, out success, default(Guid), false, false, true), pricingEngine, false, modelSyncDateTime, validInfo);
                }
            }
            else
            {
                var brokenRules = new List<BrokenRule>();

                brokenRules.Add(new ModelSyncBrokenRule(new string[] { filepath }));

                validInfo = new ResultInfo(brokenRules);
            }

            return validInfo;
        }

        /// <summary>
        /// Handles importing an options model file.
        /// </summary>
        /// <param name="multiModelInfo">The multimodel generated from the imported model file.</param>
        /// <param name="optionsModelArgs">Args for handling reading an options model.</param>
        /// <param name="parentStructure">The structure into which the options model will be imported.</param>
        /// <returns>A valid result info object.</returns>
        public ResultInfo ImportOptionsModel(IMultiModelInfo multiModelInfo, ReadOptionsModelArgs optionsModelArgs, Structure parentStructure)
        {
            ResultInfo validInfo = ResultInfo.ValidResult;
            // DateTime.Now is stamped as the sync time, unlike the TMDL paths, which carry the
            // parent's stored sync time forward.
            PopulateStructureFromElevation(multiModelInfo, optionsModelArgs, parentStructure, true, DateTime.Now, validInfo);
            return validInfo;
        }

        /// <summary>
        /// Handles syncing options models.
        /// </summary>
        public void SyncOptionsModel()
        {
        }

        #region Private Methods

        /// <summary>
        /// Updates the structure's Model path and name, to include the job number, plant ID, and tract group name it is tied to.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="filepath">The filepath.</param>
        /// <param name="useTMDLExtension">True if the tmdl extension should be used as the import type, otherwise false.</param>
        public void UpdateModelPathAndName(Structure structure, OrderTransaction orderTransaction, string filepath = null, bool useTMDLExtension = false)
        {
            _modelFileReader.UpdateModelPathAndName(structure, orderTransaction, useTMDLExtension, filepath);
        }

        /// <summary>
        /// Checks for problems with trusses.
        /// </summary>
        /// <param name="framingModel">The framing model.</param>
        /// <returns>True to continue with the import, false otherwise.</returns>
        private bool CheckForProblemsWithTrusses(IFramingModel framingModel, Structure structure)
        {
            Log.Debug("ModelImporter.CheckForProblemsWithTrusses|Checking for problems with trusses|Structure=" + structure?.Reference);

            //Check to make sure all the trusses contained in the framing model actually exist in the assembly already.
            List<string> modelTrusses = _trussImporter.GetListOfAllModelTrusses(framingModel);

            //Check the structure for trusses not associated with ANY framing models.
            IEnumerable<ComponentItem> trussesNotAssociatedToAFramingModel =
                ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>().GetItems(structure, true).OfType<ComponentItem>().Where(cp => !cp.FramingModelReferences.Any());

            // Only trusses that are in no framing model at all are checked. Trusses already tied
            // to some model are never treated as duplicates here.
            if (modelTrusses.Any() && trussesNotAssociatedToAFramingModel.Any())
            {
                // Names are matched ignoring case under the current culture, so "T1" and "t1"
                // count as the same truss.
                IEnumerable<ComponentItem> trussesBeging =
                    trussesNotAssociatedToAFramingModel.Where(t => modelTrusses.Exists(m => m.Equals(t.Name, StringComparison.CurrentCultureIgnoreCase)));

                if (trussesBeging.Any())
                {
                    ItemLocationConverter hierarchyConverter = new ItemLocationConverter();
                    hierarchyConverter.UseReferenceWhenNameNotAvailable = true;
                    hierarchyConverter.IncludeItemName = true;

                    IEnumerable<string> duplicateTrussItemLocations =
                        trussesBeging.Select(item => hierarchyConverter.Convert(item, null, null, null).ToString());

                    //Ask the user if they want to update their order
                    MessageBoxEx.ResultValue result = MessageBoxEx.ShowWarningMessages(LormeNix.Fusion.Resources.Resource.DuplicateTrusses_Warning_Sync_Text, duplicateTrussItemLocations, MessageBoxEx.MessageBoxExButton.YesNo);

                    if (result == MessageBoxEx.ResultValue.Yes)
                    {
                        SetManagerBC setManagerBC = ManagerBCMapper.Instance.GetManagerBC<SetManagerBC, Set>();

                        OptionManagerBC optionManagerBC = ManagerBCMapper.Instance.GetManagerBC<OptionManagerBC, Option>();

                        // On Yes, each duplicate is removed from whichever container holds it: the
                        // structure, its set, or its option. A truss flagged as none of these
                        // stays where it is.
                        foreach (ComponentItem truss in trussesBeging)
                        {
                            if (truss.IsChildOfStructure)
                            {
                                structure.GetItems().Remove(truss);
                            }
                            else if (truss.IsChildOfSet)
                            {
                                setManagerBC.GetSets(structure.Sets).FirstOrDefault(s => s.Id == truss.SetId.Value).GetItems().Remove(truss);
                            }
                            else if (truss.IsChildOfOption)
                            {
                                // Options are matched on the truss's SetId, the same field used
                                // for sets.
                                optionManagerBC.GetOptions(structure.Options).FirstOrDefault(s => s.Id == truss.SetId.Value).GetItems().Remove(truss);
                            }
                        }
                    }
                    else
                    {
                        // Declining the duplicate warning stops the import before the label check
                        // runs.
                        return false;
                    }
                }
            }

            // if enabled and exists, get the error info from truss helper
            ITrussHelper iTrussHelper = TrussHelperFactory.CreateTrussHelper(true);

            // The factory may return null when the helper is unavailable, and in that case the
            // label check is skipped and the import goes on.
            if (iTrussHelper != null)
            {
                // this is for sync in
                IEnumerable<string> invalidTrussList = iTrussHelper.GetMislabelledTrussesFromJob(structure.ModelId.Value);

                // make the warning window
                if (invalidTrussList != null && MessageBoxEx.ShowWarningMessages(LormeNix.Fusion.Resources.Resource.TrussLabelIssues_Warning_Sync_Text, invalidTrussList, MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.No)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
