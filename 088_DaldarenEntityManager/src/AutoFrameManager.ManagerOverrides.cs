using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Autoframe;
using Daldaren.DependencyTracking;
using Daldaren.DisplayPropertyLogic;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Infrastructure.Entity;
using Daldaren.Logging;
using Daldaren.ModeledTruss.Interface;
using Daldaren.Platform.Intersuite.Infrastructure;
using Daldaren.Platform.Intersuite.Infrastructure.SmartMove;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.EntityBearingSupportLogic;
using Daldaren.ServiceInterfaces.IManAutoFormSoftLine;
using Daldaren.ServiceInterfaces.PropertyLogic;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.Validation;
using Daldaren.Structural.FramingLoad;
using Daldaren.LocalizedStrings;

using ServiceManager;
using ManagerTruss;
using Daldaren.EntityManager.Assistant.StrongbackAssistant;
using EntityAutoFrame.FramedTrussStateManagement;
using PropertiesTruss;
using PropertiesPlane;
using PropertiesAutoFrame.Strongback;
using EntityRoofSolid;
using EntityTruss;
using PropertiesRoofSolid;
using PropertiesTruss.Preferences;
using Daldaren.Shared.DisplayProperties;
using DisplayPropertiesBase = LormeNix.DisplayProperties.DisplayPropertiesBase; // the file imports no LormeNix.DisplayProperties
using IDisplayProperties = LormeNix.DisplayProperties.IDisplayProperties;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// FramedRoof entity manager class
    /// </summary>
    // ReSharper disable InconsistentNaming
    public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, Shared.IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
    {
        #region Methods

        /// <summary>  
        /// Get the display properties object for the entity  
        /// </summary>  
        /// <param name="entity">The entity</param>  
        /// <returns>The display properties object</returns>  
        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity) 
        {
            // Display the framing template selection properties
            if (entity is Entity.IAutoFrame)
            {
                // Set types are loaded before anything else, so the display properties built below
                // can list them.
                LoadSetTypes();
                IAutoFrame myEntity = entity as IAutoFrame;

                // --------------------- Fix: Properties multiple framed roof and recognized roofline driven templates won't let me select a template ---------------
                // Clear the dictionary
                ExpressionParser.Items.Clear();

                // Populate the expression parser items with the runtime items (levels, jobs, buildings)
                ExpressionParserPopulator.PopulateRuntimeItems(myEntity.ContainingLevel, myEntity.Properties.RoofLines);

                // Poplate the expression parser items with the plane and line entities
                ExpressionParserPopulator.PopulatePlaneAndLineEntities(myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);
                
                // Populate the expression parser items with the standard library variables
                ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, myEntity.Properties.RoofscapeVariables, myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate, myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);
                
                //populate the roofLine variables last
                ExpressionParserPopulator.PopulateRoofLines(myEntity.Properties.RoofLines);

                // The display object is built only after the parser has been cleared and refilled.
                // Its template and variable values are parsed against whatever
                // ExpressionParser.Items holds at that moment.
                DisplaySelectFramingTemplateProperties props = new DisplaySelectFramingTemplateProperties(myEntity.Properties.ChosenTemplate.Properties,
                    myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer, myEntity.Properties.RoofLines);

                return props;
            }
            else if(entity is IFillGaps)
            {
                IFillGaps myEntity = (entity as IFillGaps);
                DisplayFillGapsProperties gapProps = new DisplayFillGapsProperties(myEntity.Properties);
                AutoFrameHelper.PopulateTrussSpacingCounts(myEntity, gapProps);
                gapProps.EdittingProps = true;
                return gapProps;
            }

            return null;
        }

        /// <summary>  
        /// Set the display properties for an entity  
        /// </summary>  
        /// <param name="entity">The entity</param>  
        /// <param name="displayProperties">The display properties</param>  
        /// <returns>Success or failure</returns>  
        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            // Set the framing template selection properties
            if (displayProperties is DisplaySelectFramingTemplateProperties && entity is Entity.IAutoFrame)
            {
                IAutoFrame myEntity = entity as IAutoFrame;
                // Only the first composite entry is read, and it is taken to be the template
                // selection. Any other entries in the display object are ignored here.
                DisplayFramingTemplateSelectionProperties props = (((DisplaySelectFramingTemplateProperties)displayProperties).CompositeProperties[0] as DisplayFramingTemplateSelectionProperties);
               
                // Templates are compared by ID, not by name. Reselecting the same template keeps
                // the entity's edited TemplateVariables; picking a different one clears them and
                // seeds them again from the new template.
                if (myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.ID != props.Template.Properties.ID)
                {
                    myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate = props.Template;
                    // The old template's variables are cleared before the parser is refilled. This
                    // keeps stale names from the previous template out of the fresh variable set.
                    myEntity.Properties.ChosenTemplate.Properties.TemplateVariables.Clear();

                    // Clear the dictionary
                    ExpressionParser.Items.Clear();

                    //populate run time items before setting variables
                    ExpressionParserPopulator.PopulateRuntimeItems(this.JobPortal.Job.CurrentLevel, myEntity.Properties.RoofLines);

                    // Poplate the expression parser items with the plane and line entities
                    ExpressionParserPopulator.PopulatePlaneAndLineEntities(myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                    // Populate the expression parser items with the standard library variables
                    ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, myEntity.Properties.RoofscapeVariables, myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate, myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                    // Roof lines are populated last here too, matching the other population
                    // sequences in this class.
                    ExpressionParserPopulator.PopulateRoofLines(myEntity.Properties.RoofLines);

                    // Get the variables and populate the entity
                    foreach (CommonVariable cVar in props.Template.Variables)
                    {
                        // If we did not find the variable, we need to add it
                        if (myEntity.Properties.ChosenTemplate.Properties.TemplateVariables.Find(cVar.Properties.Name) == null)
                        {
                            // Each variable is copied before it is added, so later edits on the
                            // entity do not write through to the template's own variable objects.
                            CommonVariable commonVar = new CommonVariable(cVar);
                            myEntity.Properties.ChosenTemplate.Properties.TemplateVariables.Add(commonVar);
                        }
                    }

                }

                // This runs whether or not the template changed, so edited variable values are
                // applied even when the same template is kept.
                UpdateFramingSetVariables(myEntity, props);

                // Set the properties in the roofscape in the off chance that someone decides to return to the roofscape
                if (myEntity.Properties.ChosenTemplate.Properties.Roofscape != null)
                {
                    FramingTemplateCollection collection = new FramingTemplateCollection();
                    foreach (FramingTemplate template in myEntity.Properties.ChosenTemplate.Properties.Roofscape.Templates)
                    {
                        // Templates in the roofscape are matched by name, not ID. Only the
                        // matching template takes the entity's variables; the others are carried
                        // over as they are.
                        if (template.Properties.Name == myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate.Properties.Name)
                        {
                            template.Variables = myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate.Variables;
                        }
                        collection.Add(template);
                    }

                    // The collection is assigned back whole, not edited in place, so the
                    // roofscape's Templates setter sees the change.
                    myEntity.Properties.ChosenTemplate.Properties.Roofscape.Templates = collection;
                }

                // Update the current line collection
                currentLineCollection = MapToCurrentGeometricLines(myEntity);

                // Rebuild the framed roof
                this.RefabricateAutoFrameEntity(myEntity);

                // Setdown trusses under any hip fill
                foreach (HipInfill hipInFill in EntityEnumerableUtilities.Filter<HipInfill>(myEntity.InternalEntities, false))
                {
                    // Setdown is done only for hip infills using SET_HEIGHT. It runs after the
                    // rebuild so it acts on the trusses that now sit under the infill.
                    if( hipInFill.Properties.InfillMethod == InfillMethods.GenericSetdown )
                    {
                        TrussMgr.PerformSetdownOnTrussesUnderHipInfill(hipInFill, hipInFill.Properties.SetdownProps);
                    }
                }

                // Done using the current line collection, so reset it
                currentLineCollection = null;
                // Temporary child plane data is cleared only after the rebuild and setdown have
                // both used it.
                ClearTemporaryChildPlaneData();
                return true;
            }
            else if (displayProperties is DisplayFillGapsProperties && entity is IFillGaps)
            {
                IFillGaps myEntity = entity as IFillGaps;
                DisplayFillGapsProperties props = displayProperties as DisplayFillGapsProperties;
                // A new FillGapsProperties is built from the edited values, so the cache does not
                // share the display object's instance.
                myEntity.GapDataCache.Properties = new FillGapsProperties(props.ContainedProps);
                // The gap is recalculated straight away, not queued for command completion.
                AutoFrameHelper.RecalculateGap(myEntity, TrussJobProperties, JobPortal, AllPlanesInJob, TrussMgr);

                return true;
            }
            else if (displayProperties is DisplayOutlookerFramingProperties)
            {
                // The same edited settings are applied to every current outlooker.
                foreach (OutlookerFraming outLooker in CurrentOutlookers)
                {
                    // Each outlooker gets its own properties instance built from the edited
                    // values.
                    outLooker.Properties = new OutlookerFramingProperties((displayProperties as DisplayOutlookerFramingProperties).ContainedProperties);
                    new OutlookerFabricator(outLooker, JobPortal).Fabricate(false, false);
                    // Only outlookers still in the job notify their parent; for the rest, Parent
                    // may not be a live container.
                    if(outLooker.ContainedInJob)
                    {
                        outLooker.Parent.EntityChanged(outLooker);
                    }
                }

                return true;
            }

            return false;
        }

        public override void OnConnectionUpdatesComplete(EntityCollection entitiesUpdated)
        {

        }

        /// <summary>
        /// After the user commits a command all entities will be notified with this function.  For all geometry, listed as a sysId in the
        /// plane tree this function will be called as many times as the process model is updated.  Any rebuilding of the geometry, refabricating, etc. should take place
        /// here, therefore the geometry construction is separated from the commit routine and allows updating of the geometry as many times as necessary.
        /// This method, initially, exists so the command object doesn't have to do a lot of complex re-drawing.
        /// </summary>
        public override void OnCommandIsComplete()
        {
            // Entities queued during the command, by ReplaceDependencies or by mirrored gap
            // transforms, are handled once here.
            if (entitiesToBeUpdated.Count > 0)
            {
                foreach (IAutoFrameEntityBase entity in entitiesToBeUpdated)
                {
                    if (entity is IAutoFrame)
                    {
                        IAutoFrame myEntity = entity as IAutoFrame;

                        // Clear the dictionary
                        ExpressionParser.Items.Clear();

                        // The parser is refilled for each queued framed set in the same order used
                        // elsewhere: runtime items, then plane and line entities, then variables,
                        // then roof lines last.
                        ExpressionParserPopulator.PopulateRuntimeItems(entity.ContainingLevel, myEntity.Properties.RoofLines);

                        // Poplate the expression parser items with the plane and line entities
                        ExpressionParserPopulator.PopulatePlaneAndLineEntities(myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                        // Populate the expression parser items with the standard library variables
                        ExpressionParserPopulator.PopulateVariables(null, myEntity.Properties.RoofscapeVariables, myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate, myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                        ExpressionParserPopulator.PopulateRoofLines(myEntity.Properties.RoofLines);

                        // Rebuild the framed roof against the refilled parser
                        currentLineCollection = MapToCurrentGeometricLines(myEntity);
                        RefabricateAutoFrameEntity(myEntity);
                        currentLineCollection = null;
                        ClearTemporaryChildPlaneData();
                    }
                    else if (entity is IFillGaps)
                    {
                        AutoFrameHelper.RecalculateGap(entity as IFillGaps, TrussJobProperties, JobPortal, AllPlanesInJob, TrussMgr);
                    }
                }

                // The default variables, the parser items and the runtime items are all reset.
                // Values from this command must not leak into the next parse.
                defaultVariableCollection = new CommonVariableCollection();

                // Clear the dictionary
                ExpressionParser.Items.Clear();
                ExpressionParser.RuntimeItems.Clear();

                // The queue is emptied so each entity is handled once per command.
                entitiesToBeUpdated.Clear();
            }

            //Clean up the entities that were once owned by this manager but are not anymore
            foreach(object entity in AutoframeInteractionAggregator)
            {
                IList aggregatorList = entity as IList;
                if (aggregatorList != null)
                {
                    // The loop walks backward so that RemoveAt does not shift items that are still
                    // to be visited.
                    for (int i = aggregatorList.Count - 1; i >= 0; i--)
                    {
                        IEntity item = aggregatorList[i] as IEntity;
                        if (item != null)
                        {
                            if (item.ContainingJob != JobPortal.Job)
                            {
                                aggregatorList.RemoveAt(i);
                                // LocationOfAutoFrameSelection goes down by one for each removed
                                // item, keeping it in step with the aggregator's contents.
                                LocationOfAutoFrameSelection--;
                            }
                        }
                    }
                }
            }
            // Emptying lists is left until every list has been pruned.
            AutoframeInteractionAggregator.CleanEmptyLists();
            // The cached plane list is dropped so the next command builds it again from the job as
            // it stands then.
            this.allPlanesInJob = null;

            //Clean up old gable end bracing, if any.
            foreach (IAllowGableEndBracing gableEndBracingEntity in this._gableTrussesBeingBraced)
            {
                // Each truss's update flag is reset before the set is cleared. Otherwise a truss
                // would keep asking for bracing with nothing tracking it.
                gableEndBracingEntity.IsGableEndDiagonalBracingUpdateNeeded = false;
            }
            this._gableTrussesBeingBraced.Clear();
            this._gableTrussesToBeBraced.Clear();

            // Clean up after framing set bracing, if needed
            if (ServiceManager.FramingSetBearingUpdateData.TrussesThatNeedBearingUpdateDataCleared.Any())
            {
                // Bearing update handlers are detached only from trusses that are RoofTrussEntity
                // instances. The shared list is cleared afterwards either way.
                foreach (IRoofTrussBase truss in ServiceManager.FramingSetBearingUpdateData.TrussesThatNeedBearingUpdateDataCleared)
                {
                    RoofTrussEntity entity = truss as RoofTrussEntity;
                    if (entity != null)
                    {
                        entity.FramingSetBearingUpdateHandler = null;
                    }
                }
                ServiceManager.FramingSetBearingUpdateData.TrussesThatNeedBearingUpdateDataCleared.Clear();
            }
        }

        /// <summary>
        /// Update the framing template, returns null if user cancels
        /// </summary>
        /// <param name="props">Display properties</param>
        private void UpdateFramingTemplateProperties(DisplayFramingTemplateSelectionProperties props)
        {
            // Add the variables dictionary so when we parse we can pull values.
            ExpressionParser.Items.Clear();

            // Poplate the expression parser items with the plane and line entities
            ExpressionParserPopulator.PopulatePlaneAndLineEntities(selectedRoofscape.Entities, selectedRecognizer);

            // --------------------- Fix: Properties multiple framed roof and recognized roofline driven templates won't let me select a template ---------------
            // Populate the expression parser items with the standard library variables
            ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, selectedRoofscape.Variables, selectedTemplate, selectedRecognizer);

            // Get the variables and populate the entity
            CommonVariable cVar = null;

            // Each composite entry is cast to DisplayCommonVariableProperties. The properties
            // passed in are expected to hold variable entries.
            foreach (IDisplayProperties iProps in props.CompositeProperties)
            {
                DisplayPropertiesBase dProps = (DisplayPropertiesBase)iProps;
                cVar = null;

                DisplayCommonVariableProperties variableProps = dProps as DisplayCommonVariableProperties;

                // Find the variable using the ID first, we have to do this because if they are both selected, then they
                // can both have the same name
                if( selectedRoofscape.Variables != null)
                {
                    // The roofscape is searched by ID first, because a roofscape variable and a
                    // template variable can share the same name.
                    cVar = selectedRoofscape.Variables.Find(variableProps.ContainedProps.ID);
                }
                
                // Now find it by name, we need to do this because the variables no longer exist, but their place holders
                // are in the template options
                // Now go through the templates
                if (cVar == null)
                {
                    // If the roofscape has no match, the template variable is found by its display
                    // name, since only a placeholder remains in the template options.
                    cVar = selectedTemplate.Variables.Find(variableProps.DisplayName);
                }

                // If the value is empty, value stays the same
                // This could happen if this variable was previously selected in the roofscape, but not in the template
                if (variableProps.ContainedProps.ValueText.Length > 0)
                {
                    cVar.Properties.ValueText = variableProps.ContainedProps.ValueText;
                }
            }
        }

        /// <summary>
        ///	The friendly name is what the entity will show up as in the database display
        ///	under Connections.  It is currently required in the OnCommandIsComplete method.
        /// </summary>
        /// <returns>A friendly name for the entity.</returns>
        public override string GetFriendlyName()
        {
            return Strings.Text(Strings.ID.AUTOFRAME_SAF);
        }

        /// <summary>
        ///	Before the job saves, we need to take care of cleaning up heap data
        ///	before the file is written.
        /// </summary>
        /// <param name="saveType">Type of the save</param>
        public override void CleanUpBeforeJobSave(JobSaveType saveType)
        {
            // The base cleanup runs first, for every save type.
            base.CleanUpBeforeJobSave(saveType);

            // Framing sets are exploded only for SEL saves. Other save types keep the sets intact.
            if (saveType == JobSaveType.SEL)
            {
                // Framing Sets
                EntityCollection frFrames = EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job, typeof(IAutoFrameEntityBase), true);
                this.ExplodeFramingSets(frFrames);
            }

            // Interactive selection and highlight state are cleared on every save, and
            // currentInteractiveEntity is reset through the out parameter.
            AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);
        }

        /// <summary>
        /// Cleans up all entities after a job was loaded
        /// </summary>
        /// <returns>Returns true if operation succeeded; otherwise, false .</returns>
        public override bool CleanUpAfterJobLoad()
        {
            // Empty framed sets are collected first and deleted in a second pass, so the job's
            // entity collection is not changed while it is being enumerated.
            EntityCollection autoFramesToDelete = new EntityCollection();
            foreach (IAutoFrame autoFrame in EntityEnumerableUtilities.Filter(this.JobPortal.Job.Entities, true, new Type[] { typeof(IAutoFrame) }))
            {
                // A framed set is deleted when it has no internal entities.
                if (autoFrame.InternalEntities.Count == 0)
                {
                    autoFramesToDelete.Add(autoFrame);
                }
            }
            foreach (IAutoFrame autoFrame in autoFramesToDelete)
            {
                autoFrame.Delete();
            }

            var outlookers = EntityEnumerableUtilities.Filter(this.JobPortal.Job.Entities, true, new Type[] { typeof(OutlookerFraming) });
            foreach (OutlookerFraming outlooker in outlookers)
            {
                // Outlookers that were loaded without backspan support are flagged for
                // recalculation. Ones already flagged are left as they are.
                if (outlooker.BackspanSupport == null && !outlooker.NeedsBackspanReCalc)
                {
                    outlooker.NeedsBackspanReCalc = true;
                }
            }

            return true;
        }

        /// <summary>
        /// If a job is replaced
        /// </summary>
        public override void ReplaceJobOccured()
        {
            AutoFrameHelper.CleanUpInteractive(interactiveSelectionManager, interactiveHighlightManager, JobPortal, out currentInteractiveEntity);
        }

        #endregion // Methods

        #region Operations
        /// <summary>
        /// Call the Relabel method for the manager
        /// </summary>
        /// <param name="entity">The entity to relabel</param>
        /// <param name="invalidLabels">Collection of invalid labels</param>
        public void Relabel(Daldaren.ServiceInterfaces.IEntityLabel entity, ArrayList invalidLabels)
        {
            // Before we label a new autoframe set, we have to relabel the the old ones first
            EntityCollection frames = EntityEnumerableUtilities.GetAllEntitiesOfType(this.JobPortal.Job, typeof(IAutoFrameEntityBase), true);

            // Before we do anything, we need to set every label to -1
            foreach (IAutoFrameEntityBase frame in frames)
            {
                // Every set first gets sequence -1 and the placeholder text. That way no old label
                // is still held when new ones are worked out, and existing sequence numbers cannot
                // block new ones.
                JobPortal.Managers.LabelManager.SetLabelText(frame, Strings.Text(Strings.ID.AUTOFRAME_SAF_VALUE), -1);
            }

            // Then relabel the entities
            foreach (IAutoFrameEntityBase frame in frames)
            {
                // Labels are requested in collection order, so sequence numbers follow that order.
                NewLabelRequested(frame, invalidLabels);
            }
        } // Relabel 

        /// <summary>
        /// Checks for a valid label of the given entity.
        /// </summary>
        /// <param name="entity">Entity to check for label validity</param>
        public void NewLabelRequested(Daldaren.ServiceInterfaces.IEntityLabel entity, ArrayList invalidLabels)
        {
            if (entity != null)
            {
                // The sequence starts at -1 and is filled in by ParseLabel through the ref
                // parameter.
                int sequence = -1;
                ILabelSettings props = AutoFrameHelper.GetLabelSettings(entity, JobPortal);
                
                // If a Framing template (AutoIFT) is used in a roof framing set and an autoframe component is in fixed mode, 
                // a 'max retries reached' message is thrown when changing the label template.  Call ClearCache to clear 
                // the collection of labels that have already been checked. 
                ExpressionParser.ClearCache();

                string label = JobPortal.Managers.LabelManager.ParseLabel(entity, props.InternalTemplate, out sequence);

                // Remember seq, sum 35299
                JobPortal.Managers.LabelManager.SetLabelText(entity, label, sequence);
            }

        } // NewLabelRequested

        /// <summary>
        /// Returns the label type name
        /// </summary>
        /// <param name="entity">The autoframe entity</param>
        public string LabelTypeName(Daldaren.ServiceInterfaces.IEntityLabel entity)
        {
            // The label type name is whatever the entity itself reports.
            return entity.EntityLabelType;
        }

        /// <summary>
        /// Perform any action necessary after a label has been set to 
        /// a new value.
        /// </summary>
        /// <param name="entity">The entity whose label has changed</param>
        public void LabelTextChanged(Daldaren.ServiceInterfaces.IEntityLabel entity)
        {
            // Nothing to do here.
        } // LabelTextChanged

        #region IManageDependOnOthers Members

        public bool DependenciesChanged(IDependOnOthers entity, IEntityChangeToken[] changes)
        {
            // The entity decides for itself whether these changes affect it.
            return entity.DependenciesChanged(changes);
        }

        public DependencyReplacementResult ReplaceDependencies(IDependOnOthers entity, DependencyMap dependencyMap)
        {
            // Dependencies are replaced on the entity first, so the variables rebuilt below see
            // the new references.
            DependencyReplacementResult result = entity.ReplaceDependencies(dependencyMap);
            IAutoFrame myEntity = entity as IAutoFrame;

            // Display the framing template selection properties
            if (myEntity != null)
            {
                // A display object is built from a copy of the current template variables, giving
                // UpdateFramingSetVariables the same input shape as a properties edit.
                DisplayFramingTemplateSelectionProperties props = ((new DisplaySelectFramingTemplateProperties(new FramingTemplateSelectionProperties(myEntity.Properties.ChosenTemplate.Properties.RoofscapeID)
                {
                    SelectedTemplate = myEntity.Properties.ChosenTemplate.Properties.SelectedTemplate,
                    TemplateVariables = new CommonVariableCollection(myEntity.Properties.ChosenTemplate.Properties.TemplateVariables)
                }, myEntity.Properties.ChosenRecognizer.Properties.SelectedRecognizer, myEntity.Properties.RoofLines)).CompositeProperties[0] as DisplayFramingTemplateSelectionProperties);
                UpdateFramingSetVariables(myEntity, props);

                // The set is queued only once; the rebuild itself waits for OnCommandIsComplete.
                if (!entitiesToBeUpdated.Contains(myEntity))
                {
                    entitiesToBeUpdated.Add(myEntity);
                }
            }

            return result;
        }

        /// <summary>
        /// Called after all of the elements that this EntityManager
        /// is registered as depending on have been updated.
        /// </summary>
        public void OnDependencyChecksComplete()
        {

            // Gable bracing is updated only after all dependency checks finish. Trusses move from
            // the to-be-braced set into the being-braced set, which is cleared at command end.
            foreach (IAllowGableEndBracing gableEndBracingEntity in this._gableTrussesToBeBraced)
            {
                GableEndBracingHelper.UpdateGableEndDiagonalBracing(gableEndBracingEntity, JobPortal, this._gableTrussesBeingBraced);
            }
            this._gableTrussesToBeBraced.Clear();
        }
        #endregion // IManageDependOnOthers Members

        #region ICanOverrideCommandState Members

        /// <summary>
        /// Can this manager override commands with the given command state?
        /// </summary>
        /// <param name="cmdID">Check the given command state</param>
        /// <returns>Whether the manager wants to manage the command state</returns>
        public override bool OverridesEnabled(GeometricEditCommand cmdID)
        {
            // Only Elevate and Pickup are overridden. Since IsEnabled always returns false,
            // overriding them disables them for these entities.
            bool result = false;

            // Only elevate and pickup opperations can be overridden
            switch (cmdID)
            {
                case GeometricEditCommand.Elevate:
                case GeometricEditCommand.Pickup:
                    result = true;
                    break;

                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Is the given command state enabled for the entity?
        /// </summary>
        /// <param name="cmdID">Check the given command state</param>
        /// <param name="selectedEntity">The selected autoframe entity</param>
        /// <returns>True if the state is enabled; false otherwise</returns>
        public override bool IsEnabled(GeometricEditCommand cmdID, IEntity selectedEntity)
        {
            // Every overridden command is reported as disabled.
            return false; //default is false
        }
        #endregion // ICanOverrideCommandState Members

        #region IManageSimpleModify Members

        /// <summary>
        /// Deletes the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The autoframe entity.</param>
        /// <returns></returns>
        public bool Delete(ISimpleModify myEntity)
        {
            IAutoFrameEntityBase autoFrameEntity = myEntity as IAutoFrameEntityBase;
            if (autoFrameEntity != null)
            {
                // The truss set is cleared before the entity deletes itself, while its children
                // can still be reached.
                ClearTrussSet(autoFrameEntity);
            }

            return myEntity.Delete();
        } // Delete
        #endregion IManageSimpleModify Members

        #region IManageModify Members
        /// <summary>
        /// Performs the transform on the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The framed roof entity.</param>
        /// <param name="transform">The ITransform data.</param>
        /// <returns></returns>
        public bool GeometricTransform(IModify myEntity, ITransform transform)
        {
            // Only mirrored transforms queue gap-fill entities for a later update. The transform
            // is still applied for every entity.
            if (transform.IsMirrored())
            {
                if (myEntity is IFillGaps)
                {
                    if (!entitiesToBeUpdated.Contains(myEntity as IAutoFrameEntityBase))
                    {
                        entitiesToBeUpdated.Add(myEntity as IAutoFrameEntityBase);
                    }
                }
            }

            return myEntity.GeometricTransform(transform);
        } // GeometricTransform

        /// <summary>
        /// Cuts the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The autoframe entity.</param>
        /// <returns></returns>
        public bool Cut(IModify myEntity)
        {
            // Labels are removed only after the entity reports a successful cut.
            if (myEntity.Cut())
            {
                IEntity myEntity2 = myEntity as IEntity;
                // Labels are removed before the entity leaves its container, because CutTrussLabel
                // reads entity.Parent.
                CutTrussLabel(myEntity2);
                myEntity2.RemoveFromParentContainer();
                return true;
            }
            return false;
        } // Cut

        /// <summary>
        /// Cuts all the truss labels in subentities of the truss
        /// </summary>
        /// <param name="entity">The entity to basetruss class.</param>
        private bool CutTrussLabel(IEntity entity)
        {
            bool didAllCutsSucceed = true;
            EntityCollection containedEntities = new EntityCollection();

            if (entity is IEntityContainer)
            {
                // Labelled descendants are gathered recursively, and the entity itself is added if
                // it carries a label.
                containedEntities.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(
                    entity as IEntityContainer, typeof(IEntityLabel), true));
            }

            if (entity is IEntityLabel)
            {
                containedEntities.Add(entity);
            }

            foreach (IEntityLabel entityWithLabel in containedEntities)
            {
                if (entityWithLabel.Label != null)
                {
                    // Each label is removed through the cut entity's parent, not through the
                    // labelled child's own parent.
                    entity.Parent.EntityRemoved(entityWithLabel.Label);
                }
            }

            // This always returns true.
            return didAllCutsSucceed;
        }

        /// <summary>
        /// Copies the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The autoframe entity.</param>
        /// <returns>The copied entity.</returns>
        public IModify Copy(IModify myEntity)
        {
            return myEntity.Copy();
        }

        /// <summary>
        /// Pastes the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The FrmRf entity.</param>
        /// <param name="transform">The ITransform data.</param>
        /// <returns></returns>
        public bool Paste(IModify myEntity, Daldaren.Geometry.ITransform transform)
        {
            if (myEntity is IAutoFrame)
            {
                // For a framed set, the parser is filled before the label is created so that label
                // templates can use the set's variables. An empty default collection is used here.
                IAutoFrame af = myEntity as IAutoFrame;
                ExpressionParser.Items.Clear();
                ExpressionParserPopulator.PopulateRuntimeItems(JobPortal.Job.CurrentLevel, af.Properties.RoofLines);

                // Poplate the expression parser items with the plane and line entities
                ExpressionParserPopulator.PopulatePlaneAndLineEntities(af.Properties.ChosenRecognizer.Properties.SelectedRecognizer);

                // Populate the expression parser items with the standard library variables
                ExpressionParserPopulator.PopulateVariables(new CommonVariableCollection(), af.Properties.RoofscapeVariables, af.Properties.ChosenTemplate.Properties.SelectedTemplate, af.Properties.ChosenRecognizer.Properties.SelectedRecognizer);
                
                ExpressionParserPopulator.PopulateRoofLines(af.Properties.RoofLines);
            }

            IAutoFrameEntityBase newAutoFrame = myEntity as IAutoFrameEntityBase;
            // The label is created before the children are re-parented and the transform is
            // applied.
            AutoFrameHelper.CreateLabel(newAutoFrame, JobPortal);
            
            foreach (IEntity childEntity in newAutoFrame.Entities)
            {
                // Pasted children are pointed back at the new set and registered with it. Until
                // then they may still refer to the copied source.
                childEntity.Parent = newAutoFrame as IEntityParent;
                newAutoFrame.EntityAdded(childEntity);

                // Do any special post-paste logic on the child entity if required.
                if (childEntity is IBasicTruss)
                {
                    // Truss children get the job-level truss paste handling as well.
                    ServiceManager.Truss.TrussObjectCopyPasteUtility.HandleTrussObjectPaste(
                        JobPortal.Job, childEntity as IBasicTruss);
                }
            }

            // A paste whose transform fails is deleted and reported as failed, so no half-placed
            // set stays in the job.
            if (!(newAutoFrame as IModify).GeometricTransform(transform))
            {
                newAutoFrame.Delete();
                return false;
            }

            return true;
        } // Paste

        /// <summary>
        /// Elevates the FrmRf class.
        /// </summary>
        /// <param name="myEntity">The framed roof entity.</param>
        /// <param name="distance">The elevation distance.</param>
        /// <returns></returns>
        public bool Elevate(IModify myEntity, float distance)
        {
            // Children are elevated only when the container's own elevation succeeds.
            if (myEntity.Elevate(distance))
            {
                if (myEntity is IEntityContainer)
                {
                    foreach (IEntity childEntity in (myEntity as IEntityContainer).Entities)
                    {
                        if (childEntity is IModify)
                        {
                            // Children that are themselves selected are skipped. The command
                            // elevates them directly, so moving them here too would raise them
                            // twice.
                            bool isSelected = false;
                            foreach (HitTestDetail detail in JobPortal.Job.SelectedItems)
                            {
                                if (detail.Entity == childEntity)
                                {
                                    isSelected = true;
                                    break;
                                }
                            }

                            if (!isSelected)
                            {
                                (childEntity as IModify).Elevate(distance);
                                childEntity.Parent.EntityChanged(childEntity);
                            }
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Assigns the FrmRf class to a level.
        /// </summary>
        /// <param name="myEntity">The framed roof entity.</param>
        /// <param name="level">The level to assign.</param>
        /// <returns></returns>
        public bool AssignToLevel(IModify myEntity, BribeLio level)
        {
            return false;
        }

        #endregion IManageModify Members

        #region ISmartMove Members

        /// <summary>
        /// Smart move the entity
        /// </summary>
        /// <param name="myEntity">SmartMoveable entity</param>
        /// <param name="info">SmartMoveEditInfo for the entity</param>
        /// <returns></returns>
        public bool SmartMoveEdit(ISmartMove myEntity, SmartMoveEditInfo info)
        {
            // Any exception is swallowed, and the method reports success in every case.
            try
            {
                // After I move or rotate a member and I do a 'Move Entity with Constraints' on the Framed Roof, the Framed Roof doesn't seem to have moved to where I expected
                //
                // Only move the framed roof when the user chooses move entity with constraints.
                if (myEntity is IAutoFrame)
                {
                    IAutoFrame afEntity = myEntity as IAutoFrame;

                    // Each roof line is rebuilt from the current intersection of its two planes,
                    // so the set follows planes that have moved.
                    for (int i = 0; i < afEntity.Properties.RoofLines.Count; i++)
                    {
                        TrussSetGeometricLine rafter = afEntity.Properties.RoofLines[i];

                        IComplexPlane rafterPlaneRef1 = rafter.PlaneRef1 as IComplexPlane;
                        IPlane rafterPlaneRef2 = rafter.PlaneRef2 as IPlane;

                        // A line is left unchanged when its second reference is not a plane, or
                        // when the two planes have no common segment.
                        if (rafterPlaneRef2 != null)
                        {
                            LineSeg3D rafterCutLine = rafterPlaneRef1.GetPlaneCommonCutSeg3D(rafterPlaneRef2);
                            if (rafterCutLine != null)
                            {
                                // Move by priority_peak
                                afEntity.Properties.RoofLines[i] = new TrussSetGeometricLine(rafter.Name, rafter.EntitySegment, rafterCutLine, rafter.PlaneRef1, rafter.PlaneRef2, false);
                            }
                        }
                    }

                    // The line map is rebuilt from the updated roof lines before refabricating.
                    currentLineCollection = MapToCurrentGeometricLines(afEntity);
                    RefabricateAutoFrameEntity(afEntity);
                }
                else if (myEntity is IFillGaps)
                {
                    IFillGaps gap = (myEntity as IFillGaps);
                    // A gap fill is recalculated against the current planes instead of being
                    // moved.
                    AutoFrameHelper.RecalculateGap(gap, TrussJobProperties, JobPortal, AllPlanesInJob, TrussMgr);
                }
            }
            catch
            {
            }

            return true;
        } // SmartMove

        #endregion //ISmartMove

        #region IManageAdjustRoofMembers Members

        /// <summary>
        /// Adjust the roof members
        /// </summary>
        /// <param name="entity">The automanager entity to adjust its roof members</param>
        /// <returns></returns>
        public bool Adjust(IAdjustRoofMember entity)
        {
            #region Set Planes from moved IAutoFrames
            if (entity as IAutoFrameEntityBase != null) //The IAdjustRoofMember entity is an IAutoframeEntityBase (Framed Truss Set)
            {
                #region Adjust all children IAdjustRoofMembers (Truss)
                EntityCollection entities = (entity as IAutoFrameEntityBase).InternalEntities;
                if (entities != null && entities.Count > 0)
                {
                    // The loop works on a copy, because adjusting children can change the set's
                    // internal collection.
                    entities = new EntityCollection(entities);
                    foreach (IEntity childEntity in entities)
                    {
                        ITruss childAsITruss = childEntity as ITruss;
                        if (childEntity.ContainedInJob)
                        {
                            // Set piggyback cap trusses are skipped.
                            if (childAsITruss == null || !childAsITruss.IsPiggybackInSet || !childAsITruss.IsPiggybackCapTruss) //This check is needed since set trusses that are placed at the various end locations inside the set become a set piggyback in the same plane causing issues. If child truss is not a piggyback/cap truss then continue operation.
                            {
                                IAdjustRoofMember childAsIAdjust = childEntity as IAdjustRoofMember;
                                if (childAsIAdjust != null)
                                {
                                    // OverrideAutoAdjust is set before delegating.
                                    childAsIAdjust.OverrideAutoAdjust = true;

                                    foreach (IEntityManager manager in JobPortal.AllManagers)
                                    {
                                        // This manager is skipped so that it does not call Adjust
                                        // on itself again.
                                        if (manager != (IEntityManager)this) //check if manager is NOT this manager
                                        {
                                            if (manager.IsMyEntity(childAsIAdjust)) //check if entity is managed by this manager
                                            {
                                                IManageAdjustRoofMember adjustManager = manager as IManageAdjustRoofMember;
                                                if (adjustManager != null)
                                                {
                                                    adjustManager.Adjust(childAsIAdjust);
                                                    // The parent is notified after each adjustment so
                                                    // the change is picked up.
                                                    childAsIAdjust.Parent.EntityChanged(childAsIAdjust);
                                                }
                                            } // if
                                        }
                                    } // foreach
                                } // if
                            }
                        }
                    } // foreach
                } // if
                #endregion //Adjust all children IAdjustRoofMembers (Truss)

                // This returns true for any framed set, even when there are no children to adjust.
                return true;
            }
            #endregion //Set Planes from moved IAutoFrames

            return false;
        } // Adjust
        #endregion // IManageAdjustRoofMembers Members

        #endregion // Operations
    }
}
