/*
 * Applies an imported or re-synced structure model to a structure inside an order transaction, and
 * collects every problem as broken rules instead of throwing. UpdateStructure first settles
 * consolidation and resets synced quantities. It then calculates dynamic properties and adds model
 * nodes for the structure and for each option, filling a shared createdItems dictionary. Packages,
 * stale-item removal, manual trusses, pricing and the delivery, production and banding-pack group
 * updates all read that dictionary afterwards. The method ends with consolidation, single delivery
 * group population and saving results, and the last steps run only when the sync update of the
 * order transaction reports no rules.
 */
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.Organization;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.Groups;
using LormeNix.Common.BusinessEntities.QuantityUnit;
using LormeNix.Common.BusinessEntities.SDK;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.PackageType;
using LormeNix.Common.BusinessManagers.SecurityLogic;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.Common.UI.Resources;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.FramingModel;
using LormeNix.IntegrationMessaging.Messages;
using LormeNix.IntegrationMessaging.Messages.Parameters;
using LormeNix.IntegrationMessaging.Messages.Parameters.Models;
using LormeNix.IntegrationMessaging.Messages.Parameters.Models.Enumerations;
using LormeNix.Management.Diagnostics;
using LormeNix.Projects.UI.Services.ImportSync;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using Group = LormeNix.ProjectManagement.BusinessEntities.Groups.Group;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.BomFilters;
using LormeNix.ProjectManagement.BusinessManagers.Financial;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Packaging;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductionBoard;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.ProjectManagement.Resources;
using Prism.Events;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace LormeNix.Projects.UI.Services.ImportSync
{
    /// <summary>
    /// This class provides the ability to import and sync models for a given structure. 
    /// </summary>
    public sealed partial class ModelImporter : IModelImporter
    {
        /// <summary>
        /// Updates a structure in the given order transaction.
        /// </summary>
        /// <param name="structure">The structure.</param>
        /// <param name="orderTransaction">The order transaction.</param>
        /// <param name="pricingEngine">The pricing engine.</param>
        /// <param name="structureModel">The structure model data.</param>
        /// <param name="importNewModel">A value indicating whether this is a new model being imported
        /// or an existing model synced with changes.</param>
        /// <param name="tmdlImportTime">The time the TMDL was Imported</param>
        private IEnumerable<BrokenRule>
            UpdateStructure( Structure structure,
                             OrderTransaction orderTransaction,
                             IPricingEngine pricingEngine,
                             StructureModel structureModel,
                             bool importNewModel,
                             DateTime tmdlImportTime = default( DateTime ) )
        {
            // The null-conditional only keeps the log line from failing. All later uses of
            // structure and structureModel happen inside the try block, so a failure there comes
            // back as an exception broken rule.
            Log.Debug( "ModelImporter.UpdateStructure|Updating structure|Structure=" + ( structure?.Reference ) );

            // AddNodesToParent later replaces this list, and rules added further down go into
            // whichever list it currently holds.
            var brokenRules = new List<BrokenRule>();

            // Any exception is caught below and turned into one extra broken rule, so the caller
            // always gets a list back.
            try
            {
                // Create a dictionary to keep track of created/updated items available to other items.
                var createdItems =
                    new Dictionary<Guid, Item>();

                // Create a list to keep track of all of the consolidation nodes that are to be processed.
                var consolidationNodesList = new List<( BaseEntity structure, IConsolidationNode node )> ();

                // Add the model structure.
                consolidationNodesList.Add( ( (BaseEntity)structure,
                                              structureModel.ListOfNodes.FirstOrDefault( x => x.NodeTypeId == MgmtSchemeManagerBC.NodeTypeId_Consolidation ) as IConsolidationNode ) );
                
                // This is read once, before any unconsolidation. It is reused near the end to
                // choose between applying consolidation and refreshing consolidated sets.
                var itemsAreInGroup =
                    _consolidationService.AreAnyItemsInAGroup( structure, orderTransaction );
                // Walks the whole template node tree depth first, keeps only selected
                // consolidation nodes, and is true when any of them has a non-empty accumulation
                // scheme.
                var identifyingPropertyIsUnconsolidatable =
                    EnumerableUtilities
                       .TraverseDepthFirst( structureModel.ListOfNodes, x => x.ChildImportTemplateNodes )
                       .Where( x => x.IsSelected )
                       .OfType<IConsolidationNode>()
                       .Any(
                            x => x.AccumulationSchemeId != Guid.Empty );
                // This is a second, separate walk of the same tree. It is true when any selected
                // consolidation node is marked Aggregate.
                var aggregatePropertyIsUnconsolidatable =
                    EnumerableUtilities
                       .TraverseDepthFirst( structureModel.ListOfNodes, x => x.ChildImportTemplateNodes )
                       .Where( x => x.IsSelected )
                       .OfType<IConsolidationNode>()
                       .Any( x => x.Aggregate );

                // One flag gates three later steps: the dynamic property calculation, the
                // calculator handed to pricing (null when suppressed), and saving the cached
                // dynamic results.
                var pricingCalculationIsSuppressed = this._featureSuppressionHelper.GetIsSuppressed( null,
                                                                                                    FeatureSuppressionTypes.PricingCalculationsDuringModelSync );

                // AddNodesToParent fills this list during the structure pass and every option
                // pass, and UpdatePackages reads it.
                var deliveryGroupsForSingleSDGProcessing = new List<Guid>();
                // This list is shared the same way as the one above, but holds banding-pack
                // delivery group ids.
                var bandingPackDeliveryGroupsForSingleSDGProcessing = new List<Guid>();

                // Unconsolidation is refused when items already sit in groups. For example, if
                // items are grouped and one selected node has an accumulation scheme, only the
                // message is shown. Later the else branch then sets popluateSDGGroups to false,
                // because itemsAreInGroup is true.
                if( itemsAreInGroup &&
                    ( identifyingPropertyIsUnconsolidatable ||
                      aggregatePropertyIsUnconsolidatable ) )
                {
                    // Only an informational message is shown here, and the import carries on
                    // without unconsolidating.
                    MessageBoxEx.ShowInformationMessage( Resource.Consolidation_ItemsInGroups );
                }
                else
                {
                    // Each kind of unconsolidation is tried on its own. The order transaction is
                    // persisted only when UnConsolidateStructure reports true.
                    if( identifyingPropertyIsUnconsolidatable &&
                        _consolidationService.UnConsolidateStructure( structure, orderTransaction, ApplicationSelectionListItemType.IdentifyingPropertyUnconsolidated ) )
                    {
                        // Saves the transaction straight after the identifying-property
                        // unconsolidation, before the aggregate case is tried.
                        this._orderTransactionManagerBC.Update( orderTransaction, false, true );
                    }

                    // This case runs even when the identifying-property case already ran, so both
                    // can persist the transaction one after the other.
                    if( aggregatePropertyIsUnconsolidatable &&
                        _consolidationService.UnConsolidateStructure( structure, orderTransaction, ApplicationSelectionListItemType.AggregatePropertyUnconsolidated ) )
                    {
                        // Persists the transaction for the aggregate-property case with the same
                        // arguments as above.
                        this._orderTransactionManagerBC.Update( orderTransaction, false, true );
                    }
                }

                // This step runs only when syncing an existing model. It touches only individual
                // items that have at least one framing model reference, and leaves manually added
                // items unchanged.
                if (!importNewModel)
                {
                    // Resets the quantities for individual items to zero. 
                    foreach (var item
                                in this._structureManagerBC
                                       .GetItems( structure )
                                       .OfType<IndividualItem>(  )
                                       .Where( x => x.FramingModelReferences.Any(  ) ) )
                    {
                        // Zeroes the item total so that values from the previous sync do not
                        // remain on the item.
                        item.CalculatedQuantity = 0;

                        // Each reference quantity is cleared as well, together with the item
                        // total.
                        foreach( var framingModelReference in item.FramingModelReferences )
                        {
                            // Clears this reference's quantity so it does not keep the previous
                            // sync's value.
                            framingModelReference.Quantity = 0;
                        }
                    }
                }

                // If the structure doesn't yet have a tract master defined and the project holds tract house plans,
                // then set the structure tract master before proceeding.
                if (!structure.TractMasterStructuresDbId.HasValue || !structure.HasTractMaster)
                {
                    // The project is found from the order transaction, and only a
                    // tract-house-plans category makes the structure its own tract master.
                    if (this._projectManagerBC.GetProjectByOrderTransaction( orderTransaction ).Category.ApplicationSelectionListItemType == ApplicationSelectionListItemType.TractHousePlans)
                    {
                        // Requires DatabaseId to have a value; otherwise Value throws and the
                        // exception becomes a broken rule.
                        structure.SetTractMaster( structure.DatabaseId.Value );
                    }
                }
                // ModelId must be set. A missing value throws here, inside the try block.
                var structureModelId = structure.ModelId.Value;
                // This calculator is also used by CalculatePricingBeforeUpdate.
                var dynamicCalculator =
                    new CachingDynamicPropertyCalculator(structureModelId, structureModel.ModelInfo.DynamicPropertyCalculators );
                // When pricing calculations are suppressed, the calculator is still built but
                // never filled, and no model search values are stored.
                if (pricingCalculationIsSuppressed == false)
                {
                    // Values must be calculated first, because the next call reads the search
                    // values from this same calculator.
                    this._orderTransactionManagerBC.CalculateAllDynamicModelPropertyValues(dynamicCalculator);
                    // Stores the search values for the framing model's job info from the results
                    // just calculated.
                    ModelImporter.StoreModelSearchValues( structureModel.ModelInfo.FramingModel.JobInfo, dynamicCalculator );
                }

                // Filter XML is copied straight from the model and replaces what the structure
                // held before.
                structure.ReleaseGroupLevelFilterXML = structureModel.ReleaseGroupLevelFilterXML;
                // Copies the packages filter XML from the model, replacing the structure's earlier
                // value.
                structure.PackagesFilterXML = structureModel.PackagesFilterXML;
                // Copies the BOM shopping carts filter XML from the model in the same way.
                structure.BOMShoppingCartsFilterXML = structureModel.BOMShoppingCartsFilterXML;
                // Stored as text: a framing model with 3 levels gives "3".
                structure.NumberOfLevel = structureModel.ModelInfo.FramingModel.Levels.Count().ToString(  );
                // Looked up by the structure's database id. One path is shared by the node passes,
                // the package update and manual truss import.
                var modelPath = ModelRetrievalAPI.GetModelPathByOwnerId( structure.DatabaseId.Value ).FullPath;
                // Cleared before the structure pass and again before the option passes, so
                // candidates gathered in one pass are not reused in the next.
                this._itemContainerPopulator.ResetHangerHolddownFastenerParentSetCandidateItemsList();
                // In the top-level pass the structure is the parent. The call records every
                // created or updated item in createdItems and every consolidation node in
                // consolidationNodesList.
                brokenRules = AddNodesToParent( modelPath,
                                                structure,
                                                orderTransaction,
                                                pricingEngine,
                                                structureModel.ListOfNodes,
                                                importNewModel,
                                                structure,
                                                null,
                                                createdItems,
                                                structureModel,
                                                consolidationNodesList,
                                                deliveryGroupsForSingleSDGProcessing,
                                                bandingPackDeliveryGroupsForSingleSDGProcessing);

                // If there are any broken rules, then return them now.
                if( brokenRules.Any() )
                {
                    // Returning here skips packages, options, item removal, pricing, group updates
                    // and the reset of HasImportPatternChangedSinceLastSync.
                    return brokenRules;
                }

                // Runs after the structure pass but before the option passes, so only items
                // created for the structure itself are in createdItems at this point.
                UpdatePackages( structureModel, structure, orderTransaction, pricingEngine, createdItems, modelPath, structureModel.PackageTypesToImport, structureModel.PackagesFilterXML, deliveryGroupsForSingleSDGProcessing, bandingPackDeliveryGroupsForSingleSDGProcessing );
                // Clears the hanger, holddown and fastener candidate list again so the option
                // passes start empty.
                this._itemContainerPopulator.ResetHangerHolddownFastenerParentSetCandidateItemsList();
                // Only import options if the structure model actually has any option framing models.
                if( structureModel.OptionsFramingModels != null &&
                    structureModel.OptionsFramingModels.Any() )
                {
                    // Every option receives the full node list with the option as parent, and all
                    // options share createdItems and the consolidation node list.
                    foreach( var option in structure.Options )
                    {
                        // Each call replaces brokenRules, so only the rules of the current option
                        // are checked.
                        brokenRules = AddNodesToParent( modelPath,
                                                        structure,
                                                        orderTransaction,
                                                        pricingEngine,
                                                        structureModel.ListOfNodes,
                                                        importNewModel,
                                                        option,
                                                        null,
                                                        createdItems,
                                                        structureModel,
                                                        consolidationNodesList,
                                                        deliveryGroupsForSingleSDGProcessing,
                                                        bandingPackDeliveryGroupsForSingleSDGProcessing );

                        // The first option that yields rules stops the whole update. Options after
                        // it are not processed.
                        if( brokenRules.Any() )
                        {
                            // Returns that option's rules alone, skipping every later step for the
                            // structure.
                            return brokenRules;
                        }
                    }
                }
                
                // If this structure is not new then it may need items removed.
                if( !importNewModel )
                {
                    // Called after every structure and option pass, so createdItems lists
                    // everything the current pattern produced. Manual trusses are added only
                    // afterwards.
                    RemoveItemsNotInCurrentPattern( structure, createdItems );
                }

                // Process manual trusses.
                foreach (var curtruss in _trussImporter.ImportManualTrussesDuringSync( structure,
                                                                          orderTransaction,
                                                                          pricingEngine,
                                                                          structureModel,
                                                                          modelPath ))
                {
                    // Dictionary.Add throws on a duplicate id, which would end the update through
                    // the catch block.
                    createdItems.Add( curtruss.Id, curtruss );
                }

                //Remove Unused Components here
                var allItems =
                    ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>()
                                   .GetItems( structure, true ).ToList();
                // allItems is a snapshot taken after manual trusses exist. The same list is reused
                // for pricing and formula user defined fields, and is not refreshed after group
                // updates.
                _structureManagerBC.RemoveUnusedComponents( structure, allItems );

                //To set flag for Product Property order transaction irrespective of Structure exists in db during Model Sync.
                ManagerBCMapper.Instance.GetManagerBC<ProductPropertyManagerBC, ProductProperty>()
                               .SetProductPropertyValue( structure );

                // Recalculate all of the prices after the manual trusses are created
                CalculatePricingBeforeUpdate( orderTransaction,
                                              allItems,
                                              pricingEngine,
                                              pricingCalculationIsSuppressed  ? null : dynamicCalculator,
                                              importNewModel );

                // Only decides whether the final save steps run. Its rules are not copied into
                // brokenRules; a single generic rule is added instead.
                var updateFromSyncBrokenRules = new List<BrokenRule>();

                // Update the banding packs in structure delivery groups
                if (structureModel.HandleBundles && !importNewModel)
                {
                    // This first UpdateFromSync call runs only for existing models with bundle
                    // handling, and comes before any group update. A second call without the
                    // condition follows later.
                    updateFromSyncBrokenRules.AddRange( this._orderTransactionManagerBC.UpdateFromSync( orderTransaction,
                                                                                                        structure,
                                                                                                        importNewModel ) );
                }


                // Only process delivery groups when the structure model is designated to handle them
                if (structureModel.HandleDeliveryGroups)
                {
                    // Delivery groups are rebuilt from the simplified framing model's associations
                    // only when the model asks for it.
                    this._groupCreatorUpdater.UpdateGroups<StructureDeliveryGroup>( structure,
                                                                         structure.DeliveryGroupsCollection,
                                                                         GroupType.Delivery,
                                                                         structureModel.SimplifiedFramingModel );
                }

                // Production groups are handled independently of delivery groups.
                if (structureModel.HandleProductionGroups)
                {
                    // Rebuilds production groups from the simplified framing model in the same way
                    // as delivery groups.
                    this._groupCreatorUpdater.UpdateGroups<StructureProductionGroup>( structure,
                                                                           structure.ProductionGroupsCollection,
                                                                           GroupType.Production,
                                                                           structureModel.SimplifiedFramingModel );
                }

                // The project may be null. A null project skips the seal file check, leaves single
                // delivery group population off, and passes a null facility to ApplyConsolidation.
                var project = this._projectManagerBC.Get( orderTransaction.ProjectId,
                                                          orderTransaction.ProjectDbId );
                // The seal file check needs the project's facility, so it runs only when a project
                // was found.
                if( project != null )
                {
                    // Checks the structure's truss seal files against the facility of the project
                    // found above.
                    this._trussLibraryService.CheckForInvalidTrussSealFiles( structure, project.FacilityId );
                }

                // Only process delivery and production bundles when passed
                if (structureModel.HandleBundles)
                {
                    // The bundle pass uses the same UpdateGroups call as above, with a trailing
                    // true argument.
                    if (structureModel.HandleProductionBundles)
                    {
                        // Production bundles re-run the production group update with the trailing
                        // true argument.
                        this._groupCreatorUpdater.UpdateGroups<StructureProductionGroup>( structure,
                                                                               structure.ProductionGroupsCollection,
                                                                               GroupType.Production,
                                                                               structureModel.SimplifiedFramingModel,
                                                                               true );
                    }

                    // Delivery bundles take priority. When both flags are set, banding packs are
                    // not updated in this call.
                    if (structureModel.HandleDeliveryBundles || structureModel.HandleBandingPackBundles )
                    {
                        // Select the group type and associated groups
                        GroupType    groupType;
                        // Starts as null and is always assigned in one of the two branches below
                        // before use.
                        IEnumerable<Group> groups = null;
                        // Decides between delivery bundles and banding-pack bundles, with delivery
                        // checked first.
                        if( structureModel.HandleDeliveryBundles )
                        {
                            // Delivery bundles use the delivery group type.
                            groupType = GroupType.Delivery;
                            // Only the structure's delivery groups are updated for delivery
                            // bundles.
                            groups = structure.DeliveryGroupsCollection;
                        }
                        else
                        {
                            // Banding packs are gathered from two places. For example, 2
                            // standalone packs plus 1 pack held inside a delivery group give 3
                            // groups to update.
                            groupType = GroupType.BandingPack;
                            // Select banding packs from the structure
                            groups = structure.BandingPackCollection;
                            // Select the banding packs contained within delivery groups
                            groups = groups.Concat( structure.DeliveryGroupsCollection.Select( d => d.GroupItems ).SelectMany( gi => gi.OfType< Group >() )  );
                        }

                        // Update all groups of the selected type, using associations and parameters from the simplified framing model
                        this._groupCreatorUpdater.UpdateGroups( structure,
                                                                groups,
                                                                groupType,
                                                                structureModel.SimplifiedFramingModel,
                                                                true );
                    }
                }

                // With nothing created or updated, association and model reference fix-up are
                // skipped entirely.
                if( createdItems.Any() )
                {
                    // Associations are built for every item the node passes, packages and manual
                    // trusses recorded.
                    PopulateItemsAssociations( structure,
                                               createdItems.Values,
                                               structureModel );

                    // Uses the same createdItems values once their associations have been filled.
                    FixupMVandSetModelReferences( structure, createdItems.Values );
                }

                // Cleared only on this path, so an early return or exception leaves the flag as it
                // was.
                structure.HasImportPatternChangedSinceLastSync = false;

                // brokenRules is empty at this point, because any rules from AddNodesToParent
                // would already have caused a return.
                brokenRules.AddRange( UpdateModelType( structure, structureModel.ModelType ) );

                // Copied from the model on every run, overwriting the previous value.
                structure.HasSiteSpecificOptions = structureModel.HasSiteSpecificOptions;

                // Update user defined field values for formula type fields for all of the structure's items.
                ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                               .UpdateFormulaTypeUserDefinedFieldValues( allItems
                                                                        .ToDictionary( item => (IUserDefinedValuesAccessible)item,
                                                                                       item => new DynamicPropertyCalculatorProvider( (IEnumerable<IDynamicPropertyCalculator>)null )
                                                                                               .GetCalculators( item, null ) ),
                                                                         false );

                // This UpdateFromSync call always runs and passes the TMDL import time. If it
                // returns any rules, none of the final save steps run.
                updateFromSyncBrokenRules.AddRange( this._orderTransactionManagerBC.UpdateFromSync( orderTransaction,
                                                                                                    structure,
                                                                                                    importNewModel,
                                                                                                    tmdlImportTime ) );
                // Cleared when the single delivery group has just been filled from all structure
                // items, so the created-items fill below does not run as well.
                bool populateDeliveryGroupWithCreatedItems = true;
                // Despite its name, this holds the facility's AutoPopulateSdg setting, and stays
                // false when no project was found.
                bool quantityPricingCalculationSuppressed = false;
                // The facility setting can be read only when a project was found above.
                if( project != null )
                {
                    // Reads the setting through project.Facility.
                    quantityPricingCalculationSuppressed = project.Facility.AutoPopulateSdg;
                }

                // Becomes false only when neither consolidation nor a consolidated-set refresh
                // happens.
                bool popluateSDGGroups = true;
                // Apply consolidation effect to the structure sets and items using all of the nodes.
                if( !itemsAreInGroup &&
                    ( identifyingPropertyIsUnconsolidatable ||
                      aggregatePropertyIsUnconsolidatable ) )
                {
                    // Consolidation is applied only when items were not grouped and a selected
                    // node required unconsolidation. It uses every node collected across the
                    // structure and option passes.
                    ApplyConsolidation( consolidationNodesList, orderTransaction, project?.Facility );
                }
                else
                {
                    // Only if the model can support consolidation should we have to update the consolidated item sets after the model sync is complete.
                    if( !itemsAreInGroup &&
                        EnumerableUtilities
                           .TraverseDepthFirst( structure.GetSets(), x => x.SubSets )
                           .OfType<AggregateSet>()
                           .Any() )
                    {
                        // Otherwise, consolidated sets are refreshed when the structure's set tree
                        // contains at least one AggregateSet at any depth.
                        _consolidationService.RefreshConsolidatedItemsSetsAfterModelSync( orderTransaction, structure);
                    }
                    else
                    {
                        // Reached when items are grouped or no aggregate set exists, which blocks
                        // the full single delivery group population below.
                        popluateSDGGroups = false;
                    }    
                }

                // Example: when consolidation ran, AutoPopulateSdg is on and exactly one delivery
                // group exists, that group is cleared and refilled with every structure item and
                // every item in any set at any depth, except tract master items.
                if (popluateSDGGroups && quantityPricingCalculationSuppressed && structure.DeliveryGroups.Count(  ) == 1)
                {
                    ( (IList)structure.DeliveryGroups.First( ).GroupItems ).Clear( );
                    // Insert an SDG with all structure items
                    //TM:14228 - Items belonging to a structure set, are not getting added to SDG
                    var structureItems = structure.Items.
                                       Concat( EnumerableUtilities.TraverseDepthFirst( structure.GetSets( ),
                                                                                       x => x.SubSets ).
                                                                   SelectMany( x => x.Items ) ).
                                       Where( c => !c.IsTractMaster );
                    // Fills the single delivery group with the structure items gathered above.
                    _groupCreatorUpdater.AutoPopulateDeliveryGroup( structure, structureItems );
                    // Prevents the created-items population below from adding items to the same
                    // group a second time.
                    populateDeliveryGroupWithCreatedItems = false;
                }
                // Any rule from either UpdateFromSync call skips auto-population, result saving,
                // formula field updates and group reversal.
                if( updateFromSyncBrokenRules.Any() == false )
                {
                    // This fallback fills the single delivery group from created items only, and
                    // runs only when the full population above did not.
                    if (quantityPricingCalculationSuppressed && populateDeliveryGroupWithCreatedItems)
                    {
                        // Items collected for the single delivery group.
                        var generatedItems = new List<Item>();
                        // Ids of items already held by banding packs, which are left out of the
                        // delivery group.
                        var handledIds = new List<Guid>();
                        // need to populate single sdg with all items.
                        foreach (var bandingPack in structure.BandingPackCollection)
                        {
                            // Collects the ids of items in the structure's standalone banding
                            // packs.
                            handledIds.AddRange(this.GetBandingPackItemIds(bandingPack));
                        }

                        // Banding packs nested as items inside delivery groups count as handled
                        // too.
                        handledIds.AddRange(structure.DeliveryGroups.SelectMany(dg =>
                        {
                            // Only BandingPack entries of a delivery group are considered here.
                            return dg.GroupItems.OfType<BandingPack>()
                                     .SelectMany(bp =>
                                     {
                                         // Collects the item ids of each nested banding pack in
                                         // the same way as the standalone ones.
                                         return GetBandingPackItemIds(bp);
                                     }) ;
                        }));
                        // Example: three created items in the same aggregate set add only that
                        // set's first item, once; a created item found in any banding pack is left
                        // out.
                        foreach (var item in createdItems.Values)
                        {
                            // Items that belong to an aggregate set are stood in for by the set's
                            // first item instead of being added themselves.
                            if (item is IndividualItem individualItem && individualItem.AggregateSetId != null)
                            {
                                // The set is searched for by id through the whole set tree, depth
                                // first.
                                AggregateSet aggSet = EnumerableUtilities.TraverseDepthFirst(structure.GetSets(), x => x.SubSets).FirstOrDefault(x => x.Id == individualItem.AggregateSetId) as AggregateSet;
                                // Skipped when the set is missing, empty, or its first item was
                                // already added.
                                if (aggSet == null || !aggSet.Items.Any() || generatedItems.Any(x => x.Id == aggSet.Items.First().Id))
                                {
                                    // Moves on without adding anything for this item.
                                    continue;
                                }

                                // The set's first item is added once for the whole set.
                                generatedItems.Add(aggSet.Items.First());
                                // An item in an aggregate set is never added on its own, even when
                                // it is not in a banding pack.
                                continue;
                            }

                            // The handled-id check applies only to items outside aggregate sets.
                            if (!handledIds.Contains(item.Id))
                            {
                                // Adds a created item that no banding pack holds.
                                generatedItems.Add(item);
                            }
                        }


                        // Insert a sdg with all structure items
                        _groupCreatorUpdater.AutoPopulateDeliveryGroup(structure, generatedItems);
                    }

                    // Cached dynamic results are persisted only when they were calculated, and
                    // only after a clean UpdateFromSync.
                    if( !pricingCalculationIsSuppressed )
                    {
                        // Saves the calculator's cached results.
                        DynamicPropertyResultManagerBC.SaveResults( dynamicCalculator.CachedResults );
                    }

                    // If quantity type formula user defined fields are ever supported, there will need to be a call to
                    // PopulateQuantityFormulaUserDefinedFieldValues here
                    brokenRules.AddRange( UpdateFormulaTypeUserDefinedFieldValues( orderTransaction, structure ) );

                    //If this is the first sync of the reversed structure then the groups will need to be reversed.
                    if (structure.IsReversed)
                    {
                        // Group reversal runs on every clean sync of a reversed structure, and its
                        // rules are added to the returned list.
                        brokenRules.AddRange(this._importSyncReverseGroupService
                                               .ReverseGroups(structure, structureModel));
                    }
                }
                else
                { 
                    // A single generic rule stands for all UpdateFromSync rules, whose own text is
                    // not returned.
                    brokenRules.Add( new BrokenRule( "Import_DatabaseSaveError", (List<string>)( null ),
                                                     null ) );
                }
            }
            catch( Exception e )
            {
                // The message holds the exception's full ToString text. It is appended to whatever
                // list brokenRules referred to when the failure happened.
                brokenRules.Add( new BrokenRule( $" Exception in UpdateStructure - {e} ", (List<string>)( null ), null ) );

            }

            // The returned list may be empty, and a caller should treat an empty list as success.
            return brokenRules;
        }
    }
}
