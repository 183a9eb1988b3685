/*
 * Manages Structure entities for the root-entity framework: it validates them before they are
 * written, creates their attachment folders once they are saved, and passes the new database key
 * down to their child records after an insert. Insert and update checks reject a structure linked
 * to itself and a duplicate reference within its transaction. An update is also refused when the
 * data layer reports the structure as the child side of a link. ExecuteCustomFunction routes named
 * operations either straight to the StructureDAC or to private helpers that save dependent records
 * (item associations, group items, pieces, packages, variable values) after a model sync or a
 * copy. Those helpers read DatabaseId.Value from items, sets and parents, so those must already be
 * stored.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.Services;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.DocumentManagement;
using LormeNix.Common.BusinessLogic.DocumentManagement;
using LormeNix.Foundation.Utilities;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BC;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Diagnostics;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.Management.Settings;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    public class StructureBC : RootEntityBC<Structure>
    {
        /// <summary>
        /// The field name that a reference-uniqueness BrokenRule is attached to.
        /// </summary>
        const string ReferenceField = "Reference";
        /// <summary>
        /// Rule keys passed to BrokenRule; the two link keys are raised without an entity or field,
        /// the uniqueness key is raised against the Reference field.
        /// </summary>
        const string StructureReferenceUnique = "Structure_Reference_Unique";
        const string StructureInvalidLinkToSelf = "Structure_Link_InvalidSelf";
        const string StructureInvalidLinkToParent = "Structure_Link_InvalidParent";

        readonly LormeNix.Administration.BusinessLogic.Services.FacilityRelationUpdateService _facilityRelationUpdateService = new FacilityRelationUpdateService();

        #region Public Methods

        /// <summary>
        /// Matches on the Guid Id, not the database id, and returns null when no structure in the
        /// sequence matches.
        /// </summary>
        public static Structure GetStructure(IEnumerable<Structure> structures, Guid structureId)
        {
            return structures.FirstOrDefault(st => st.Id == structureId);
        }

        /// <summary>
        /// Membership is tested against Items, but the removal goes through the collection returned
        /// by GetItems(); an item that is not present is ignored rather than raising.
        /// </summary>
        public static void RemoveItem(Structure structure, Item item)
        {
            if (structure.Items.Contains(item))
                structure.GetItems().Remove(item);
        }

        /// <summary>
        /// Inserts get only the shared self-link and reference checks; the parent-link check in
        /// ValidateForDatabaseUpdate needs an existing database id.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForDatabaseInsertAndUpdate(entity as Structure);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // A null or non-Structure entity yields an empty list, so the update proceeds with no
            // broken rules.
            Structure structure = entity as Structure;
            List<BrokenRule> validationResults = new List<BrokenRule>();

            if (structure == null)
            {
                return validationResults;
            }

            // Only linked structures are asked about link status, and DatabaseId.Value assumes the
            // structure was already stored, which holds on an update.
            if (structure.IsLinked)
            {
                // A structure the DAC reports as a Child in a link is refused with the parent-link
                // rule alone; the function returns early, so the reference-uniqueness check never
                // runs for it.
                if (this.MyDAC.GetStructuresLinkStatusByStructureID(structure.DatabaseId.Value) == StructureLinkStatus.Child)
                {
                    validationResults.Add(new BrokenRule(StructureInvalidLinkToParent, null, null));
                    return validationResults;
                }
            }

            validationResults.AddRange(ValidateForDatabaseInsertAndUpdate(structure));

            return validationResults;
        }

        /// <summary>
        /// Shared by insert and update; it returns at most one broken rule, because a self-link
        /// returns early and skips the uniqueness query.
        /// </summary>
        List<BrokenRule> ValidateForDatabaseInsertAndUpdate(Structure structure)
        {
            List<BrokenRule> validationResults = new List<BrokenRule>();
            if (structure == null)
            {
                return validationResults;
            }

            var structureId = structure.Id;
            var linkedStructureId = structure.LinkedStructureId;
            // A structure whose LinkedStructureId equals its own Id is treated as linked to
            // itself.
            if (structureId == linkedStructureId)
            {
                validationResults.Add(new BrokenRule(StructureInvalidLinkToSelf, null, null));
                return validationResults;
            }

            return IsReferenceUnique(structure);
        }

        /// <summary>
        /// Queries the DAC for whether Reference is unique within the structure's transaction and
        /// returns a one-element list on a clash, otherwise an empty one.
        /// </summary>
        List<BrokenRule> IsReferenceUnique(Structure structure)
        {
            List<BrokenRule> rules = new List<BrokenRule>();
            bool isUnique;
            // A stored structure uses the overload that also takes its database id; a new
            // structure, with no database id yet, uses the two-argument overload.
            if (structure.DatabaseId.HasValue)
                isUnique = this.MyDAC.IsReferenceUnique(structure.TransactionsDbId, structure.DatabaseId.Value, structure.Reference);
            else
                isUnique = this.MyDAC.IsReferenceUnique(structure.TransactionsDbId, structure.Reference);

            if (!isUnique)
            {
                rules.Add(new BrokenRule(structure,
                    ReferenceField,
                    StructureReferenceUnique));
            }
            return rules;
        }

        /// <summary>
        /// Thin pass-through to the DAC, also reachable through the
        /// GetStructureContractPriceByTransaction custom function.
        /// </summary>
        public IDictionary<long, decimal> GetStructureContractPriceByTransaction(long transactionId)
        {
            return this.MyDAC.GetStructureContractPriceByTransaction(transactionId);
        }

        /// <summary>
        /// Gives the structure the first name of the form "&lt;nameString&gt; NNN" that no
        /// structure in the transaction already uses, and copies it into Reference too.
        /// </summary>
        public static void CreateStructureName(OrderTransaction orderTransaction, Structure structure, string nameString)
        {
            string name;
            // Suffix counter; it starts at 1, so the first candidate for "Wall" is "Wall 001".
            int length = 1;
            bool foundUniqueName;
            do
            {
                // Despite its name, foundUniqueName is set true when the candidate is already
                // taken, and that keeps the loop going.
                foundUniqueName = false;
                // The 000 format pads to three digits: 7 gives "Wall 007", while 1000 gives "Wall
                // 1000" with no truncation.
                name = string.Format("{0} {1:000}", nameString, length);

                // Check if the name is already used within the transaction
                if (orderTransaction.Structures != null)
                {
                    foreach (Structure otherStructure in orderTransaction.Structures)
                    {
                        // The match uses current culture and ignores case, so an existing "wall
                        // 001" also blocks "Wall 001" and the loop moves on to "Wall 002".
                        if (string.Compare(otherStructure.Name, name, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            foundUniqueName = true;
                            break;
                        }
                    }
                }

                // The counter advances even when the candidate was free, but by then the loop
                // ends, so name keeps the free candidate.
                length++;

            } while (foundUniqueName);

            // With a null Structures collection no clash is possible, and the first candidate,
            // "<nameString> 001", is assigned.
            structure.Name = name;
            structure.Reference = name;
        }

        /// <summary>
        /// Folders are created only after the base insert reports no broken rules, so a rejected
        /// structure leaves nothing on disk.
        /// </summary>
        public override List<BrokenRule> Insert(BaseEntity entity)
        {
            List<BrokenRule> brokenRuleList = base.Insert(entity);

            if (!brokenRuleList.Any())
            {
                CreatePathAndAttachmentFolder((Structure)entity);
            }

            return brokenRuleList;
        }

        public override List<BrokenRule> Update(BaseEntity entity)
        {
            // Same as Insert: a successful update also ensures the attachment folder exists, for
            // example after AttachmentPath changed.
            List<BrokenRule> brokenRuleList = base.Update(entity);

            if (!brokenRuleList.Any())
            {
                CreatePathAndAttachmentFolder((Structure)entity);
            }

            return brokenRuleList;
        }

        /// <summary>
        /// Skips a blank path; when the main folder already exists nothing is created, so
        /// subfolders are only built together with a newly created main folder.
        /// </summary>
        private void CreatePathAndAttachmentFolder(Structure structure)
        {
            string path = structure.AttachmentPath.FullPath;

            //Create the folder structure
            if (!string.IsNullOrWhiteSpace(path))
            {
                // The string argument passed to FileSystemLogger is a label for the operation
                // being logged, here the calling method's name.
                if (!FileSystemLogger.Directory.Exists(path, "CreatePathAndAttachmentFolder"))
                {
                    CreateDirectory(path);
                    // DatabaseId is passed as nullable and handed on unchanged to the facility
                    // lookup.
                    CreateAttachmentSubfolders(structure.DatabaseId, path);
                }
            }
        }
        /// <summary>
        /// Asks FacilityBC for the configured attachment subfolders of the StructureAttachments
        /// folder type for this id, and creates each one under the structure's folder.
        /// </summary>
        private void CreateAttachmentSubfolders(long? Id, string path)
        {
            // The FacilityBC is obtained through BCHelper with this component's DataContext, so
            // the lookup shares the current data context.
            IEnumerable<string> relativePaths = BCHelper.GetBC<Administration.BusinessLogic.BusinessOrganizationConfiguration.FacilityBC, Facility>(this.DataContext).
                GetAttachmentSubfoldersByIdAndType(Id, (byte)FolderType.StructureAttachments).Select(p => p.RelativePath);

            // Relative paths are joined with a backslash: a relative path "Drawings" under root R
            // becomes "R\Drawings".
            foreach (string relativePath in relativePaths)
                CreateDirectory(path + @"\" + relativePath);
        }

        /// <summary>
        /// Creates one directory when it is missing; an exception from the creation is caught and
        /// discarded, so callers continue with the remaining folders.
        /// </summary>
        private void CreateDirectory(string path)
        {
            if (!FileSystemLogger.Directory.Exists(path, "CreateDirectory"))
            {
                try
                {
                    FileSystemLogger.Directory.CreateDirectory(path, "CreateDirectory");
                }
                catch { }
            }
        }

        /// <summary>
        /// Walks a set tree depth-first, giving every set, its items and all nested subsets the
        /// transaction and structure database keys they need before they are inserted.
        /// </summary>
        void SetParentIds(IEnumerable<Set> sets, long orderTransactionDbId, long structureDbId)
        {
            foreach (var set in sets)
            {
                //populate structure and orderTransaction DB keys needed for inserting
                set.OrderTransactionDbId = orderTransactionDbId;
                set.StructureDbId = structureDbId;

                //populate productItemStructure
                foreach (Item item in set.Items)
                {
                    // Items in a set go through the item overload, so component children of those
                    // items are stamped as well.
                    SetParentIds(item, orderTransactionDbId, structureDbId);
                }

                //populate set's subset ids recursively
                SetParentIds(set.SubSets, orderTransactionDbId, structureDbId);
            }
        }

        /// <summary>
        /// Stamps an item with both keys and then recurses into a ComponentItem's children, so
        /// every level of nesting gets the same keys.
        /// </summary>
        void SetParentIds(Item item, long orderTransactionDbId, long structureDbId)
        {
            item.StructureDbId = structureDbId;
            item.OrderTransactionDbId = orderTransactionDbId;

            ComponentItem ci = item as ComponentItem;
            if ((ci != null) && ci.ComponentItemsCollection.Any())
            {
                // Iterates over an array copy of the children rather than the collection itself.
                Array.ForEach(ci.ComponentItemsCollection.ToArray(), i => SetParentIds(i, orderTransactionDbId, structureDbId));
            }
        }

        /// <summary>
        /// Runs after the structure row is written; the base step is expected to have assigned
        /// DatabaseId, which every stamp below reads through DatabaseId.Value.
        /// </summary>
        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {

            Structure structure = (Structure)entity;

            // The base result is materialised into a list so that an exception caught later can be
            // appended as a further broken rule.
            IList<BrokenRule> result = base.AfterDatabaseInsert(entity).ToList();

            //if insert unsuccessful then return, we don't need to update ids of the children
            if (result != null && result.Any())
            {
                // When the base step reported problems, child records keep their old keys and the
                // numbering system is not touched.
                return result;
            }

            //set productItemStructure Ids
            Array.ForEach(structure.Items.ToArray(), it => SetParentIds(it, structure.TransactionsDbId, structure.DatabaseId.Value));

            //set sets db Ids            
            SetParentIds(structure.Sets, structure.TransactionsDbId, structure.DatabaseId.Value);

            //set purchase order numbers
            foreach(PurchaseOrderNumber pon in structure.PurchaseOrderNumbers)
            {
                // Purchase order numbers, assigned contacts and project notes all reference the
                // structure through OwnerDbId.
                pon.OwnerDbId = structure.DatabaseId.Value;
            }

            //Set assigned contact DBIdss
            foreach (AssignedContact ac in structure.AssignedContacts)
            {
                ac.OwnerDbId = structure.DatabaseId.Value;
            }

            foreach (ProjectNote note in structure.ProjectNotes)
            {
                note.OwnerDbId = structure.DatabaseId.Value;
            }

            //set delivery groups
            Array.ForEach(structure.DeliveryGroups.ToArray(), ig => ig.GroupContainerDbId = structure.DatabaseId.Value);            

            //Set production groups
            Array.ForEach(structure.ProductionGroups.ToArray(), pg => pg.ContainerDbId = structure.DatabaseId.Value); 

            //Set banding pack DBIds
            Array.ForEach(structure.BandingPackCollection.ToArray(), bp => bp.ContainerDbId = structure.DatabaseId.Value);

            //Set production pack DBIds
            Array.ForEach(structure.ProductionPacks.ToArray(), bp => bp.GroupContainerDbId = structure.DatabaseId.Value);

            // Only the JobSiteInfo, DeliveryCostCalculation and numbering updates are inside this
            // try; an exception while stamping the collections above propagates to the caller
            // instead.
            try
            {
                //Set transaction Dbids on JobSiteInfo (if there is one)
                if (structure.JobSiteInfo != null)
                {
                    // JobSiteInfo receives only the transaction key, while DeliveryCostCalculation
                    // receives both the structure and the transaction keys.
                    structure.JobSiteInfo.TransactionDbId = structure.TransactionsDbId;
                }

                //Set structure and transaction DbIds on DeliveryCostCalculation (if there is one)
                if (structure.DeliveryCostCalculation != null)
                {
                    structure.DeliveryCostCalculation.StructuresDbId = structure.DatabaseId;
                    structure.DeliveryCostCalculation.OrderTransactionsDbId = structure.TransactionsDbId;
                }

                //update any numbering system references concerning this structure reference
                var cache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
                // The transaction and project are read from the entity caches, not the database;
                // if either is missing from its cache, the numbering reference is silently left
                // unchanged.
                var transaction = cache.GetValue(structure.TransactionsId);
                if (transaction != null)
                {
                    var projectCache = EntityCacheFactory.Instance.GetCache<Project>();
                    var project = projectCache.GetValue(transaction.ProjectId);
                    if (project != null)
                    {
                        // The NumberingSystemBC is resolved by type name through BCMapper in the
                        // same data context.
                        var numberingSystemBC = BCMapper.Instance.GetBC(this.DataContext, typeof(NumberingSystem).Name) as NumberingSystemBC;

                        // Records this structure's database id, reference and owning facility,
                        // project and transaction against the Structure category in the
                        // application's numbering systems.
                        numberingSystemBC.UpdateReferenceOwner(ApplicationModel.NumberingSystems,
                            entity.DatabaseId.Value,
                            CategoryType.Structure,
                            structure.Reference,
                            null,
                            project.FacilityId,
                            project.Id,
                            transaction.Id,
                            structure.Id);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the block becomes a broken rule that carries only the exception
                // message, so the insert reports an error instead of throwing.
                result.Add(new BrokenRule(e.Message, null, null));
            }

            return result;
        }
        #endregion

        #region Public Custom Functions

        /// <summary>
        /// Named operations accepted by ExecuteCustomFunction; each member has its own case there,
        /// which fixes the parameter layout it expects.
        /// </summary>
        public enum CustomFunction
        {
            GetChildIdsThatCanBeLocked,
            UpdateModelSavedTime,
            UpdateDependenciesAfterSync,//includes GroupItem, GroupPiece, and GroupPackage
            RemoveSyncVersions,
            GetOwnerFacilityId,
            GetStructureDbId,
            GetMaterialCostSchemeId,
            GetRoundingWastageSchemeId,
            GetModelInteractionTimes,
            GetMaterialCostEffectiveDateId,
            GetLaborCostSchemeId,
            SaveDependentEntitiesDuringCopy,//includes structure links and model interation times
            GetStructuresLinksByStructureID,
            GetStructuresLinkStatusByStructureID,
            GetManyStructureLinkStatuses, // IEnumerable<long> structures
            GetStructureLinkToData,
            SaveLinkedModelInteractionTimes,
            GetReferencesByStructureId, //guid structureId
            GetStructureFiles,
            SaveStructureFiles,
            UpdateAllStructuresWithCurrentJobNames,
            GetEngineeringFilePropertiesForAllStructures,
            GetStructureIdFromDbId,
            GetStructureContractPriceByTransaction,
            GetModelImportPatternFromXML,
            GetStructureIdsByModelId,
            GetStructureItemSummaries,
            GetManyContractPrices,
            GetStructureIdsByModelPath,
            GetStructuresSyncVersions,
            // Read by the Management report data provider (part 044), appended.
            GetJobStructureByStructureId,
            CalculateLaborRateId,
            GetStructureCuttingIdByStructureId
        }

        /// <summary>
        /// Checks that the enum value belongs to CustomFunction before casting, so a value from
        /// another component's enum is refused there and not misread.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            // Because the argument is cast to CustomFunction, overload resolution picks the public
            // CustomFunction overload rather than calling this method again.
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }


        /// <summary>
        /// Returns null for operations that only write, such as UpdateModelSavedTime or
        /// RemoveSyncVersions; query cases return whatever the DAC or helper produced.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object results = null;
            switch (customFunction)
            {
                case CustomFunction.GetChildIdsThatCanBeLocked:
                    VerifyParameters<long>(customFunction, parameters);
                    results = GetChildIdsThatCanBeLocked((long)parameters[0]);
                    break;
                case CustomFunction.UpdateModelSavedTime:
                    {
                        // Parameters: model Guid, saved time, and an array of database ids
                        // excluded from smart sync, which may be null because it is read with as.
                        VerifyParameters(customFunction, parameters, new Type[] 
                        { 
                            typeof(Guid), 
                            typeof(DateTime), 
                            typeof(long[])
                        });
                        UpdateModelSavedTime((Guid)parameters[0], (DateTime)parameters[1], parameters[2] as long[]);
                        break;
                    }
                case CustomFunction.UpdateDependenciesAfterSync:
                    {
                        // Layout: 0 structure, 1 new-model flag, 2 items, 3 associations, 4 group
                        // item changes, 5 group package changes, 6 sets, 7 group piece changes.
                        VerifyParameters(customFunction, parameters, new Type[] 
                        { 
                            typeof(Structure), 
                            typeof(bool),
                            typeof(Item[]), 
                            typeof(ItemsAssociation[]), 
                            typeof(ChangedEntity[]), 
                            typeof(ChangedEntity[]),
                            typeof(Set[]),
                            typeof(ChangedEntity[])
                        });
                        
                        // Associations, group items, pieces and packages are saved before the
                        // model sync time; all of them read item and set database ids that must
                        // already be assigned.
                        UpdateItemsAssociation(
                            ((Item[])parameters[2]),
                            ((ItemsAssociation[])parameters[3]));
                        
                        // The false flag makes UpdateGroupItems use Single, so a group item whose
                        // item is not in the array throws here.
                        UpdateGroupItems(
                            ((Item[])parameters[2]),
                            ((ChangedEntity[])parameters[4]),
                            false);
                        
                        UpdateGroupPieces(
                            ((Item[])parameters[2]),
                            ((ChangedEntity[])parameters[7]));
                        
                        UpdateGroupPackages(
                            ((Set[])parameters[6]),
                            ((ChangedEntity[])parameters[5]));
                        
                        UpdateModelSyncTime(
                            ((Structure)parameters[0]),
                            ((bool)parameters[1]));
                        
                        break;
                    }
                case CustomFunction.RemoveSyncVersions:
                    VerifyParameters<long>(customFunction, parameters);
                    RemoveSyncVersions((long)parameters[0]);
                    break;
                case CustomFunction.GetOwnerFacilityId:
                    VerifyParameters<long>(customFunction, parameters);
                    // The boxed long is unboxed straight to long?, so the DAC receives a non-null
                    // value.
                    results = GetOwnerFacilityId((long?)parameters[0]);
                    break;
                case CustomFunction.GetStructureDbId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    results = GetStructureDbId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetJobStructureByStructureId:
                    // The structure's database id, the id of its Structure report context; 0 when
                    // no structure has the id.
                    VerifyParameters<Guid>(customFunction, parameters);
                    results = GetStructureDbId((Guid)parameters[0]) ?? 0L;
                    break;
                case CustomFunction.CalculateLaborRateId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // GetStructureDbId returns null for an unknown Guid, and that null is passed
                    // to the DAC unchanged.
                    results = MyDAC.GetLaborRateId(GetStructureDbId((Guid)parameters[0]));
                    break;
                case CustomFunction.GetStructureCuttingIdByStructureId:
                    // 0 when the structure has no cutting.
                    VerifyParameters<Guid>(customFunction, parameters);
                    results = MyDAC.GetStructureCuttingId(GetStructureDbId((Guid)parameters[0])) ?? 0L;
                    break;
                case CustomFunction.GetMaterialCostSchemeId:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetMaterialCostSchemeId((long?)parameters[0]);
                    break;
                case CustomFunction.GetRoundingWastageSchemeId:
                    // Parameters are the nullable structure database id and the scheme type to
                    // look up.
                    VerifyParameters<long, SchemeType>(customFunction, parameters);
                    results = MyDAC.GetRoundingWastageSchemeId((long?)parameters[0], (SchemeType)parameters[1]);
                    break;
                case CustomFunction.GetModelInteractionTimes:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetModelInteractionTimes((long)parameters[0]);
                    break;
                case CustomFunction.GetMaterialCostEffectiveDateId:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetMaterialCostEffectiveDateId((long?)parameters[0]);
                    break;
                case CustomFunction.GetLaborCostSchemeId:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetLaborCostSchemeId((long?)parameters[0]);
                    break;
                // This case runs no parameter check and casts directly; layout: 0 structures, 1
                // items, 2 associations, 3 group item changes, 4 invoice groups, 5 purchase order
                // numbers, 6 variable value changes, 7 group package changes, 8 sets, 9 group
                // piece changes, 10 isTract flag, 11 delivery groups.
                case CustomFunction.SaveDependentEntitiesDuringCopy:
                    SaveCopyOfModelInteractionTimes((IEnumerable<Structure>)parameters[0]);
                    // The timestamp information from saving the link data is the value this case
                    // returns.
                    results = SaveLinkStructureInformation((IEnumerable<Structure>)parameters[0]);
                    UpdateItemsAssociation(
                        ((Item[])parameters[1]),
                        ((ItemsAssociation[])parameters[2]));
                    UpdateGroupItems(
                        ((Item[])parameters[1]),
                        ((ChangedEntity[])parameters[3]),
                        ((bool)parameters[10]));
                    UpdateGroupPieces(
                        ((Item[])parameters[1]),
                        ((ChangedEntity[])parameters[9]));
                    UpdateGroupPackages(
                        ((Set[])parameters[8]),
                        ((ChangedEntity[])parameters[7]));
                    // Both purchase order relations are saved through GroupBC with the same
                    // purchase order list and structures.
                    var groupBC = BCMapper.Instance.GetBC(DataContext, typeof(Group).Name) as GroupBC;
                    groupBC.SaveInvoiceGroupPurchaseOrderNumberRelation(
                        ((IEnumerable<InvoiceGroup>)parameters[4]),
                        ((IEnumerable<PurchaseOrderNumber>)parameters[5]),
                        ((IEnumerable<Structure>)parameters[0]));
                    groupBC.SaveDeliveryGroupPurchaseOrderNumberRelation(
                        ((IEnumerable<StructureDeliveryGroup>)parameters[11]),
                        ((IEnumerable<PurchaseOrderNumber>)parameters[5]),
                        ((IEnumerable<Structure>)parameters[0]));
                    // Variable values are saved last, after their parents have been stored.
                    SaveVariableValues((IEnumerable<ChangedEntity>)parameters[6]);
                    break;
                case CustomFunction.GetStructuresLinksByStructureID:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetStructuresLinksByStructureID((long)parameters[0]);
                    break;
                case CustomFunction.GetStructuresLinkStatusByStructureID:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetStructuresLinkStatusByStructureID((long)parameters[0]);
                    break;
                case CustomFunction.GetManyStructureLinkStatuses:
                    VerifyParameters<IEnumerable<long>>(customFunction, parameters);
                    results = MyDAC.GetLinkStatusForManyStructures((IEnumerable<long>)parameters[0]);
                    break;
                case CustomFunction.GetStructureLinkToData:
                    VerifyParameters<Guid, long>(customFunction, parameters);
                    results = MyDAC.GetStructureLinkToData((Guid)parameters[0], (long)parameters[1]);
                    break;
                case CustomFunction.SaveLinkedModelInteractionTimes:
                    VerifyParameters<Structure>(customFunction, parameters);
                    SaveLinkedModelInteractionTimes((Structure)parameters[0]);
                    break;
                case CustomFunction.GetReferencesByStructureId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    results = MyDAC.GetReferencesByStructureId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetStructureFiles:
                    VerifyParameters<long>(customFunction, parameters);
                    results = MyDAC.GetStructureFiles((long)parameters[0]);
                    break;
                case CustomFunction.SaveStructureFiles:
                    // SaveStructureFiles, UpdateAllStructuresWithCurrentJobNames and
                    // GetEngineeringFilePropertiesForAllStructures cast their arguments without
                    // VerifyParameters, so an argument of the wrong type fails at the cast.
                    MyDAC.SaveStructureFiles((IEnumerable<StructureFileInfo>)parameters[0]);
                    break;
                case CustomFunction.UpdateAllStructuresWithCurrentJobNames:
                    MyDAC.UpdateAllStructuresWithCurrentJobNames((JobNameConfigurationSettings)parameters[0], (Guid)parameters[1]);
                    break;
                case CustomFunction.GetEngineeringFilePropertiesForAllStructures:
                    results = MyDAC.GetEngineeringFilePropertiesForAllStructures((Guid)parameters[0]);
                    break;
                case CustomFunction.GetStructureIdFromDbId:
                    VerifyParameters<long>(customFunction, parameters);
                    results = GetStructureIdFromDbId((long)parameters[0]);
                    break;
                case CustomFunction.GetStructureContractPriceByTransaction:
                    VerifyParameters<long>(customFunction, parameters);
                    results = GetStructureContractPriceByTransaction((long)parameters[0]);
                    break;
                case CustomFunction.GetModelImportPatternFromXML:
                    VerifyParameters<string>(customFunction, parameters);
                    results = GetModelImportPatternFromXML((string)parameters[0]);
                    break;
                case CustomFunction.GetStructureIdsByModelId:
                    VerifyParameters<Guid>(customFunction, parameters);
                    results = GetStructureIdsByModelId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetStructureItemSummaries:
                    // Checked as long[] and then passed on as IEnumerable<long>, which the array
                    // satisfies.
                    VerifyParameters<ItemSummaryValuesConfiguration, long[]>(customFunction, parameters);
                    results = MyDAC.GetStructureItemSummaries((ItemSummaryValuesConfiguration)parameters[0], (IEnumerable<long>)parameters[1]);
                    break;
                case CustomFunction.GetManyContractPrices:
                    VerifyParameters<IEnumerable<long>>(customFunction, parameters);
                    results = MyDAC.GetManyContractPrices((IEnumerable<long>)parameters[0]);
                    break;
                case CustomFunction.GetStructureIdsByModelPath:
                    VerifyParameters<string>(customFunction, parameters);
                    results = MyDAC.GetStructureIdsByModelPath((string)parameters[0]);
                    break;
                case CustomFunction.GetStructuresSyncVersions:
                    VerifyParameters<IEnumerable<Int64>>(customFunction, parameters);
                    results = MyDAC.GetStructuresSyncVersionsById((IEnumerable<Int64>)parameters[0]);
                    break;
                default:
                    // Every CustomFunction member has a case above, so only a value that names
                    // none of them reaches this branch.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return results;
        }

        /// <summary>
        /// Stamps each variable value with its parent's database id, then updates it if its status
        /// is Modified and inserts it otherwise, including unchanged ones.
        /// </summary>
        private void SaveVariableValues(IEnumerable<ChangedEntity> variableValueChanges)
        {
            foreach (var variableValueChange in variableValueChanges)
            {
                // The VariableValueBC is resolved again on every pass through the loop, with the
                // same data context each time.
                var bc = (VariableValueBC)BCMapper.Instance.GetBC(DataContext, typeof(VariableValue).Name);
                var variableValue = (VariableValue)variableValueChange.Entity;
                // Parent.DatabaseId.Value requires the parent to have been stored before this
                // call.
                variableValue.OwnerDbId = variableValueChange.Parent.DatabaseId.Value;

                switch (variableValueChange.Status)
                {
                    case ChangedStatus.Modified:
                        bc.Update(variableValue);
                        break;
                    default:
                        bc.Insert(variableValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Resolves each group item's ItemDbId from the supplied items by Guid and inserts the
        /// group item under the parent described by its ChangedEntity.
        /// </summary>
        private void UpdateGroupItems(IEnumerable<Item> items, IEnumerable<ChangedEntity> groupItemChanges, bool isTract)
        {
            var bc = BCMapper.Instance.GetBC(DataContext, typeof(GroupItem).Name) as GroupItemBC;
            foreach (var changedGroupItem in groupItemChanges)
            {
                var groupItem = changedGroupItem.Entity as GroupItem;
                // With isTract true, a missing item gives ItemDbId 0; with false, Single throws
                // both when no item matches and when two items share the Id.
                if (isTract)
                    groupItem.ItemDbId = items.SingleOrDefault(it => it.Id == groupItem.ItemId)?.DatabaseId ?? 0;
                else
                    groupItem.ItemDbId = items.Single(it => it.Id == groupItem.ItemId).DatabaseId.Value;

                bc.Insert(groupItem, changedGroupItem.ParentType, changedGroupItem.ParentId, changedGroupItem.Parent.DatabaseId.Value);
            }
        }

        /// <summary>
        /// Finds the item a group piece refers to, either among the top-level items or among the
        /// direct children of a ComponentItem, then takes the item's and the piece's database ids.
        /// </summary>
        private void UpdateGroupPieces(IEnumerable<Item> items, IEnumerable<ChangedEntity> groupPieceChanges)
        {
            var bc = BCMapper.Instance.GetBC(DataContext, typeof(GroupPiece).Name) as GroupPieceBC;
            foreach (var changedGroupPiece in groupPieceChanges)
            {
                var groupPiece = changedGroupPiece.Entity as GroupPiece;
                Item item = null;
                foreach (var it in items)
                {
                    if (it.Id == groupPiece.ItemId)
                    {
                        item = it;
                        break;
                    }
                    else if (it is ComponentItem)
                    {
                        // SingleOrDefault throws if two children of one component share the
                        // searched Id.
                        item = ((ComponentItem)it).ComponentItemsCollection.SingleOrDefault(c => c.Id == groupPiece.ItemId);
                        if (item != null)
                            break;
                    }
                }

                // A group piece whose item is not found is skipped without being inserted or
                // reported.
                if (item != null)
                {
                    groupPiece.ItemDbId = item.DatabaseId.Value;
                    // The piece must occur exactly once among the item's pieces, or Single throws.
                    groupPiece.PieceDbId = item.GetAllPieces().Single(p => p.Id == groupPiece.PieceId).DatabaseId.Value;
                    bc.Insert(groupPiece, changedGroupPiece.ParentType, changedGroupPiece.ParentId, changedGroupPiece.Parent.DatabaseId.Value);
                }
            }
        }

        /// <summary>
        /// A SetsDbId of 0 is taken as not yet resolved and is filled in from the supplied sets by
        /// SetsId; a non-zero value is kept as it is.
        /// </summary>
        private void UpdateGroupPackages(IEnumerable<Set> packages, IEnumerable<ChangedEntity> groupPackageChanges)
        {
            var bc = BCMapper.Instance.GetBC(DataContext, typeof(GroupPackage).Name) as GroupPackageBC;
            foreach (var changedGroupPackage in groupPackageChanges)
            {
                var groupPackage = changedGroupPackage.Entity as GroupPackage;
                if (groupPackage.SetsDbId == 0)
                    groupPackage.SetsDbId = packages.Single(x => x.Id == groupPackage.SetsId).DatabaseId.Value;

                bc.Insert(groupPackage, changedGroupPackage.ParentType, changedGroupPackage.ParentId, changedGroupPackage.Parent.DatabaseId.Value);
            }
        }

        /// <summary>
        /// Fills both item database ids on every association before inserting them together in a
        /// single call to the ItemsAssociation BC.
        /// </summary>
        private void UpdateItemsAssociation(IEnumerable<Item> items, IEnumerable<ItemsAssociation> itemsAssociations)
        {
            foreach (ItemsAssociation association in itemsAssociations)
            {
                // First throws when no item has the referenced Id, and that stops the batch before
                // anything is inserted.
                association.AncillaryItemsDbId = items.First(i => i.Id == association.AncillaryItemsId).DatabaseId.Value;
                association.SupportingItemsDbId = items.First(i => i.Id == association.SupportingItemsId).DatabaseId.Value;
            }

            var bc = BCMapper.Instance.GetBC(DataContext, typeof(ItemsAssociation).Name) as ItemsAssociationBC;
            bc.Insert(itemsAssociations.ToArray(), null);
        }

        /// <summary>
        /// Returns the owner facility Guid the DAC reports for the given structure database id.
        /// </summary>
        private Guid GetOwnerFacilityId(long? structureDbId)
        {
            return ((StructureDAC)DAC).GetOwnerFacilityId(structureDbId);
        }

        /// <summary>
        /// Returns null when no stored structure has the Guid; the custom-function cases turn that
        /// null into 0L or pass it on unchanged.
        /// </summary>
        private long? GetStructureDbId(Guid structureId)
        {
            return ((StructureDAC)DAC).GetStructureDbId(structureId);
        }

        private Guid? GetStructureIdFromDbId(long structureDbId)
        {
            return ((StructureDAC)DAC).GetStructureIdFromDbId(structureDbId);
        }

        /// <summary>
        /// The saved time is written only when a new model was imported, and that path needs
        /// ModelId to have a value; the interaction times are always written.
        /// </summary>
        private void UpdateModelSyncTime(Structure structure, bool isNewModelImported)
        {
            if (isNewModelImported)
            {
                MyDAC.UpdateModelSavedTime(structure.ModelId.Value, structure.ModelSavedDateTime, null);
            }
            // Writes the interaction times with the flag set to false, unlike the copy path, which
            // passes true.
            MyDAC.UpdateModelInteractionTimes(new List<Structure> { structure }, false);
        }

        void SaveCopyOfModelInteractionTimes(IEnumerable<Structure> structures)
        {
            // Keeps only structures with at least one non-default model saved or sync time, and
            // skips the DAC call entirely when none qualify.
            var structuresWithTimes = structures.Where(st => st.ModelSavedDateTime != default(DateTime) || (st.ModelSyncDateTime != default(DateTime)));
            if (structuresWithTimes.Any())
            {
                MyDAC.UpdateModelInteractionTimes(structuresWithTimes, true);
            }
        }

        UpdatedTimestampInformation SaveLinkStructureInformation(IEnumerable<Structure> structures)
        {
            // Passes the linked structures that have no LinkedStructureDbId yet, together with the
            // full list, and returns the DAC's timestamp information.
            return MyDAC.UpdateLinkStructureInformation(structures.Where(s => s.IsLinked && !s.LinkedStructureDbId.HasValue), structures);
        }

        /// <summary>
        /// Clears the stored sync versions before copying the interaction times, so the times are
        /// written after the old versions are gone.
        /// </summary>
        void SaveLinkedModelInteractionTimes(Structure structure)
        {
            RemoveSyncVersions(structure.DatabaseId.Value);
            SaveCopyOfModelInteractionTimes(new List<Structure> { structure });
        }

        void UpdateModelSavedTime(Guid guid, DateTime dateTime, long[] smartSyncExcludedList)
        {
            ((StructureDAC)DAC).UpdateModelSavedTime(guid, dateTime, smartSyncExcludedList);
        }

        void RemoveSyncVersions(long structuresDbId)
        {
            ((StructureDAC)DAC).RemoveSyncVersions(structuresDbId);
        }

        /// <summary>
        /// Returns the Guids of child entities the DAC reports as lockable under the given
        /// structure.
        /// </summary>
        internal Guid[] GetChildIdsThatCanBeLocked(long structureDbId)
        {
            return MyDAC.GetChildIdsThatCanBeLocked(structureDbId);
        }

        (string modelImportPattern, string rootPart, string childPattern, string childPart, string idAttribute) GetModelImportPatternFromXML(string rootImportPatternXML)
        {
            // All four out-values start empty, so any part the DAC does not fill comes back as an
            // empty string.
            string rootPartValue = string.Empty, childPatternValue = string.Empty, childPartValue = string.Empty, idAttributeValue = string.Empty;
            // The DAC returns the first-level pattern directly and reports the root part, child
            // pattern, child part and id attribute through ref parameters.
            string firstLevelImportPattern = ((StructureDAC)DAC).ExtractModelImportPatternFromRootXML(rootImportPatternXML, ref rootPartValue, ref childPatternValue, ref childPartValue, ref idAttributeValue);
            // The tuple is returned to ExecuteCustomFunction boxed as object, so callers cast back
            // to this five-string tuple shape.
            return (firstLevelImportPattern, rootPartValue, childPatternValue, childPartValue, idAttributeValue);
        }

        /// <summary>
        /// Returns (Guid, database id) pairs for the structures the DAC associates with the model
        /// id.
        /// </summary>
        IEnumerable<(Guid structureId, long structureDbId)> GetStructureIdsByModelId(Guid modelId)
        {
            return MyDAC.GetStructureIdsByModelID(modelId);
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Typed view of the inherited DAC; the cast throws if the component was set up with some
        /// other data access class.
        /// </summary>
        StructureDAC MyDAC
        {
            get
            {
                return (StructureDAC)DAC;
            }
        }

        #endregion

        #region Implementation of IDataContaining
        /// <summary>
        /// Ignores its argument and always names OrderTransaction as the parent type.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(OrderTransaction) };
        }
        #endregion
    }
}
