/*
 * Manages outlooker framing sets and their infill members: it registers a license-gated input
 * command, injects copies of it into the truss, roof joist and beam navigation menus, and routes
 * mouse, input and step events to whichever command is current. Property edits, modify operations
 * and dependency changes end in FabricateOutlookerSet, which rebuilds a whole set and notifies its
 * parent. The elevate, transform, paste, dependency and level-height callbacks only raise two
 * flags (adjustRoofMemberChanged, levelHeightChanged). OnDependencyChecksComplete reads those
 * flags, re-adjusts every outlooker set in the job, then clears them. Job load is split in two:
 * CleanUpAfterJobLoad collects sets that need fabrication and CleanUpDelayedJobLoadChanges
 * fabricates them, while label refreshes queued during connection updates are flushed in
 * OnCommandIsComplete.
 */
using System;
using System.Windows.Forms;

using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Settings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;
using Daldaren.EntityManager.MenuTabBar;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.Labeling;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.EntityManager.Assistant.AutoExtend;
using Daldaren.EntityManager.Assistant.OutlookerFraming;
using Daldaren.Materials;


namespace Daldaren.EntityManager
{
	using EntityType = LormeNix.EntityTypes.EntityType;

	internal class OutlookerFramingManager : EntityManagerBase, IOutlookerManager, IManageSimpleModify, ICanOverrideCommandState, IManageModify, IManageLinearModify, IManageDependOnOthers,
		IManageAdjustRoofMember, IManageLevelHeightChanges, IManageSelectionFilters, IManageLabels
	{
		private static readonly Guid Group1ID = new Guid("CC997A76-5A0B-4cca-A002-3C249BRAVERIA32E8");
		private static readonly Guid Group2ID = new Guid("5F77DDFC-A02C-4738-B818-2B07CD29BFC5");
		private static readonly Guid Group3ID = new Guid("E3C55460-0D1D-4b6d-8EFE-319DFF170E97");
		private static readonly Guid InputOutlookersID = new Guid("B6D7E426-4C48-4ebf-B68F-4857C1F95329");
		/// <summary>
		/// Per-pass cache for UI command state. InitializeUpdateUIClueCache sets DataInitialized
		/// and OnUpdateUICluesComplete clears it, so the selection is scanned at most once between
		/// those two calls.
		/// </summary>
		private class UpdateUIClueDataCache
		{
			public  bool DataInitialized;
			/// <summary>
			/// True when at least one selected item's entity is not an OutlookerFraming.
			/// </summary>
			public  bool OutlookerFramingSelectedWithOthers;
		}

		/// <summary>
		/// The single member has value 0, which is the command ID checked in RouteCommand,
		/// IsMyCommand and UpdateUIClues.
		/// </summary>
		enum OutlookerFramingCommand
		{
			InputOutlookerFraming
		}


        /// <summary>
        /// Created lazily on the first routed input command and then reused, so later activations
        /// get the same command object rather than a new one.
        /// </summary>
        private InputOutlookerFramingSetCommand inputCommand;
        private BaseCommand  currentCommand;


        /// <summary>
        /// Never returns null: with no command set it creates and stores a NoCommand with ID -1.
        /// This lets every event handler forward to it without a null check.
        /// </summary>
        protected BaseCommand CurrentCommand
        {
            get
            {
                if(currentCommand == null)
                {
                    currentCommand = new NoCommand(-1, JobPortal);
                }

                return currentCommand;
            }
            set { currentCommand = value; }
        }

        /// <summary>
        /// Filled by CleanUpAfterJobLoad and drained and cleared by CleanUpDelayedJobLoadChanges.
        /// </summary>
        private List<OutlookerFraming> needsFabricated = new List<OutlookerFraming>();
        private IInteractiveSelectionManager interactiveSelectionManager;
		/// <summary>
		/// Entities whose entity type ID changed during connection updates; they get new labels in
		/// OnCommandIsComplete.
		/// </summary>
		private EntityCollection entitiesPendingForLabelUpdate = new EntityCollection();
        private EntityCollection EntitiesPendingForLabelUpdate
        {
            get
            {
	            return entitiesPendingForLabelUpdate;
            }
        }

        private UpdateUIClueDataCache uiCommandStateData = new UpdateUIClueDataCache();
		/// <summary>
		/// Raised by elevate, transform, paste and dependency changes on roof members; consumed and
		/// reset in OnDependencyChecksComplete.
		/// </summary>
		private bool adjustRoofMemberChanged;
		/// <summary>
		/// Raised by LevelHeightChanged. While it is set, CanAdjustRoofMember accepts every set in
		/// the job, until OnDependencyChecksComplete resets it.
		/// </summary>
		private bool levelHeightChanged;

        public OutlookerFramingManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

		/// <summary>
		/// Without the outlooker framing license option no command is registered, and
		/// AddInjectedCommands returns early under the same check.
		/// </summary>
		public override void AddCommands()
		{
			if(!SecurityChecker.IsOptionSelected(LicenseCategory.OutlookerFraming))
			{
				return;
			}

			// Defines the input command for the Layout view in tab group 2 with order 20, using
			// the enum value as its ID.
			Command cmdInputOutlooker = new Command(new CommandDefinition((int)OutlookerFramingCommand.InputOutlookerFraming, OutlookerFramingCommand.InputOutlookerFraming.ToString(), OutlookerFramingManager.InputOutlookersID, Strings.ID.IDS_TBPB_INPUT_OUTLOOKERS, "OutlookerInputManual.ico"), ViewType.Layout, MenuCategories.tabGroup2, BarCategories.TabGroup2, 20, 1);
            cmdInputOutlooker.CommandOrder = 20;
			AllValidCommands.Add(cmdInputOutlooker);
		}

		/// <summary>
		/// Puts a separate copy of the registered input command into each host manager's navigation
		/// sub-commands, ordered truss 2.3, roof joist 2.1 and beam 3.1. A host is skipped when the
		/// manager, its navigation command or its sub-command list is null.
		/// </summary>
		public override void AddInjectedCommands()
		{
			if(!SecurityChecker.IsOptionSelected(LicenseCategory.OutlookerFraming))
			{
				return;
			}

			// Looks up the command that AddCommands registered, so that method must already have
			// run.
			Command cmdInputOutlooker = FindCommand((int)OutlookerFramingCommand.InputOutlookerFraming);

			IEntityManager trussManager = JobPortal.AllManagers.ManagerTruss;
			if (trussManager != null)
			{
				if (trussManager.NavigationCommand != null && trussManager.NavigationCommand.SubCommands != null)
				{
					Command insertCommand = (Command)cmdInputOutlooker.Copy();
					insertCommand.OrderMajor = 2;
					insertCommand.OrderMinor = 3;
					trussManager.NavigationCommand.SubCommands.Add(insertCommand);
				}
			}
			IEntityManager joistManager = JobPortal.AllManagers.ManagerRoofJoistFraming;
			if (joistManager != null)
			{
				if (joistManager.NavigationCommand != null && joistManager.NavigationCommand.SubCommands != null)
				{
					Command insertCommand = (Command)cmdInputOutlooker.Copy();
					insertCommand.OrderMajor = 2;
					insertCommand.OrderMinor = 1;
					joistManager.NavigationCommand.SubCommands.Add(insertCommand);
				}
			}

			IEntityManager beamManager = JobPortal.AllManagers.ManagerBeam;
			if (beamManager != null)
			{
				if (beamManager.NavigationCommand != null && beamManager.NavigationCommand.SubCommands != null)
				{
					Command insertCommand = (Command)cmdInputOutlooker.Copy();
					insertCommand.OrderMajor = 3;
					insertCommand.OrderMinor = 1;
					beamManager.NavigationCommand.SubCommands.Add(insertCommand);
				}
			}
		}

		/// <summary>
		/// The interactive selection manager created here is passed into the input command in
		/// RouteCommand, so this has to run before any command is routed.
		/// </summary>
		public override void AddSubEntityManagers()
		{
			interactiveSelectionManager = InteractiveSelectionFactory.NewInstance(JobPortal);
			AssistantManagers.Add(interactiveSelectionManager);
		}

        public override bool MouseButton(UserInput info)
        {
            return CurrentCommand.MouseButton(info);
        }

		/// <summary>
		/// Only the input command ID switches the current command. Any other ID restarts whatever
		/// command is already current.
		/// </summary>
		public override bool RouteCommand(Command command, ViewType viewType)
		{
			if(command.CommandID == (int)OutlookerFramingCommand.InputOutlookerFraming)
			{
				if(inputCommand == null)
				{
					inputCommand = new InputOutlookerFramingSetCommand(command.CommandID, JobPortal, interactiveSelectionManager);
				}
				CurrentCommand = inputCommand;
			}
			return CurrentCommand.StartCommand(viewType);
		}

        /// <summary>
        /// Reads the field directly so that the check does not create a NoCommand through the
        /// property getter.
        /// </summary>
        public override bool HasActiveCommand()
        {
            return ((currentCommand != null) &&  !(currentCommand is NoCommand));
        }

        public override CommandStep GetNextCommandStep()
        {
            return CurrentCommand.GetNextCommandStep();
        }

        public override bool CommandStepUserResults(CommandStep step)
        {
            return CurrentCommand.CommandStepUserResults(step);
        }

        /// <summary>
        /// Aborts the running command, then puts back an idle NoCommand; this always reports
        /// success.
        /// </summary>
        public override bool AbortCommand()
        {
            CurrentCommand.Abort();
            CurrentCommand = new NoCommand(-1, JobPortal);
            return true;
        }

		/// <summary>
		/// A function key aborts the current command. ParameterOn returns false without reaching
		/// the command, and every other event is forwarded to it.
		/// </summary>
		public override bool InputEvent(UserInput info)
		{
			if (info.EventDetails == UserInput.InputEvent.FunctionKey)
			{
				return AbortCommand();
			}
			else if (info.EventDetails == UserInput.InputEvent.ParameterOn )
			{
				return false;
			}

			return CurrentCommand.InputEvent(info);
		}

		public override bool IsUndoableCommand(int commandID)
		{
            return true;
		}

		/// <summary>
		/// Each outlooker set in the job runs its own post-load cleanup and reports through the out
		/// flag whether it needs rebuilding. Rebuilding is deferred to
		/// CleanUpDelayedJobLoadChanges.
		/// </summary>
		public override bool CleanUpAfterJobLoad()
		{
			bool fabricate;
			foreach (OutlookerFraming of in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job, typeof(OutlookerFraming), true))
			{
				of.CleanUpAfterJobLoad(out fabricate);
				if (fabricate)
				{
					needsFabricated.Add(of);
				}
			}
			return true;
		}

		/// <summary>
		/// The base cleanup runs first. Each collected set is then fabricated without the
		/// type-changed flag, and the list is cleared so a later load starts empty.
		/// </summary>
		public override void CleanUpDelayedJobLoadChanges()
		{
            base.CleanUpDelayedJobLoadChanges();
            foreach(OutlookerFraming of in needsFabricated)
			{
				FabricateOutlookerSet(of, false);
			}
			needsFabricated.Clear();
		}

        

		public override bool IsMyEntity(IEntity entity)
		{
			return (entity is OutlookerFraming || entity is OutlookerInfillBase);
		}

		/// <summary>
		/// Besides this manager's own entities, any entity that reports being contained in an
		/// outlooker set also counts as related.
		/// </summary>
		public override bool IsRelatedEntity(IEntity entity)
		{
			if ((entity is IContainedInOutlookerSet) && ((IContainedInOutlookerSet) entity).ContainedInOutlookerSet)
				return true;

			return IsMyEntity(entity);
		}

		public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
		{
			DisplayPropertiesBase displayProperties = null;
			if (entity is OutlookerFraming)
			{
				displayProperties = ((OutlookerFraming) entity).GetDisplayProperties();					
			}
			else if (entity is OutlookerInfillBase)
			{
				displayProperties = ((OutlookerInfillBase)entity).GetDisplayProperties();	
			}

			return displayProperties;
		}

		/// <summary>
		/// For an outlooker set, the new properties replace the old ones and the set is
		/// refabricated. For an infill member, the properties are handed to the member itself. In
		/// either case the parent is notified and the method returns true.
		/// </summary>
		public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
		{

			if (entity is OutlookerFraming)
			{
				// check to see if the TypeChanged needs to be set.
				OutlookerSetType typeBeforeChanges = ((OutlookerFraming)entity).Properties.Type;
				DisplayOutlookerFramingProperties displayOutlookerExtensionProperties = (DisplayOutlookerFramingProperties) displayProperties;

				// These three comparisons must run before Properties is replaced below, because
				// afterwards the old values are gone.
				bool backSpanChanged = ((displayOutlookerExtensionProperties.ContainedProperties.AutoCalculateBackSpan != ((OutlookerFraming)entity).Properties.AutoCalculateBackSpan));
				bool numBackSpanTrussesChanged = ((displayOutlookerExtensionProperties.ContainedProperties.NumberOfBackspanTrusses != ((OutlookerFraming)entity).Properties.NumberOfBackspanTrusses));
				bool infillExtensionChanged = ((displayOutlookerExtensionProperties.ContainedProperties.InfillMemberExtension != ((OutlookerFraming)entity).Properties.InfillMemberExtension));

				((OutlookerFraming)entity).Properties = new OutlookerFramingProperties(displayOutlookerExtensionProperties.ContainedProperties);
				if (numBackSpanTrussesChanged)
					((OutlookerFraming)entity).NeedsBackspanReCalc = true;

				// Passes true when the set type changed, the backspan truss count changed, the
				// infill extension changed, or auto backspan was switched on. For example, turning
				// AutoCalculateBackSpan from true to false gives backSpanChanged true but passes
				// false, while turning it from false to true passes true.
				FabricateOutlookerSet(((OutlookerFraming)entity),
					(typeBeforeChanges != ((OutlookerFraming)entity).Properties.Type)
					|| numBackSpanTrussesChanged
					|| infillExtensionChanged
					|| (backSpanChanged && displayOutlookerExtensionProperties.ContainedProperties.AutoCalculateBackSpan));

			}
			else if (entity is OutlookerInfillBase)
			{
			    DisplayOutlookerInfillEntityProperties p = displayProperties as DisplayOutlookerInfillEntityProperties;
				((OutlookerInfillBase) entity).SetDisplayProperties(p);
			}
			entity.Parent.EntityChanged(entity);
			return true;
		}

        /// <summary>
        /// Re-evaluates the entity type of each updated entity that belongs to this manager, is
        /// still in the job, and is both dynamically typed and structural. Its connections feed
        /// truss typing data built with an empty bearing list. A user-modified type is replaced
        /// when the stored evaluation results are missing or differ. When they match and the
        /// override is not enforced, the user-modified mark is cleared instead.
        /// </summary>
        public override void OnConnectionUpdatesComplete(EntityCollection entitiesUpdated)
        {
            base.OnConnectionUpdatesComplete(entitiesUpdated);

            foreach (IEntity entity in entitiesUpdated)
            {
                if (this.IsMyEntity(entity))
                {
                    if (entity.ContainedInJob)
                    {
                        IDynamicTypedEntity dynamicTypedEntity = entity as IDynamicTypedEntity;
                        if ((dynamicTypedEntity != null) && entity is IStructural)
                        {
                            IStructural structCurtain = entity as IStructural;
							IConnectionList cl = this.JobPortal.Job.ConnectionManager.GetAllConnectionInvolvingIStructural(structCurtain);
							List<ITrussTypingBearing> bearings = new List<ITrussTypingBearing>();
                            IAutoTrussTypeData trussTypeData = AutoTrussTypeDataFactory.NewInstance
                                    (EntityTypingHelpers.GetTrussTypingConnectionList(cl, true),
                                    EntityTypingHelpers.GetTrussTypingConnectionList(cl, false), bearings, this.JobPortal);

                            EntityTypeResults entityTypeResults = new EntityTypeResults();

                            EntityType newEntityType = EntityTypingHelpers.GetEntityType(structCurtain, trussTypeData, ref entityTypeResults);

                            // Compared before any update below so that it reflects the type the
                            // entity had on entry.
                            bool entityTypeChanged = (dynamicTypedEntity.EntityTypeID != newEntityType.ID);

                            if (dynamicTypedEntity.IsEntityTypeUserModified)
                            {
                                if (dynamicTypedEntity.EntityTypeEvaluationResults == null
                                    || !entityTypeResults.Equals(dynamicTypedEntity.EntityTypeEvaluationResults))
                                {
                                    dynamicTypedEntity.UpdateEntityType(newEntityType.ID, entityTypeResults);
                                }
                                else if (!ProgramConfiguration.IsEntityTypeTDEOverrideEnforced())
                                {
                                    dynamicTypedEntity.IsEntityTypeUserModified = false;
                                }
                            }
                            else
                            {
                                dynamicTypedEntity.UpdateEntityType(newEntityType.ID, entityTypeResults);
                            }

                            // If the etype is changed, update the label
							if ( entityTypeChanged &&
								LabelManagerProperties.UseETBasedSettingsForSolidMembers() )
							{
								// Labels are not rebuilt here; they are queued and updated once
								// the command completes.
								EntitiesPendingForLabelUpdate.Add( entity );
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Only queued entities that are IEntityLabelOutlooker are relabeled, and the queue is
		/// emptied afterwards.
		/// </summary>
		public override void OnCommandIsComplete()
		{
			if ( EntitiesPendingForLabelUpdate.Count > 0 )
			{
				UpdateEntityLabels( EntityEnumerableUtilities.Filter<IEntityLabelOutlooker>(
					EntitiesPendingForLabelUpdate, false) );
				EntitiesPendingForLabelUpdate.Clear();
			}
		}

		/// <summary>
		/// Does nothing unless entity-type-based label settings are on. Every label's text is
		/// blanked in a first pass before any label is regenerated in the second.
		/// </summary>
		private void UpdateEntityLabels( IEnumerable<IEntityLabelOutlooker> entities)
		{
			if (!LabelManagerProperties.UseETBasedSettingsForSolidMembers())
				return;

			ILabelManager labelManager = JobPortal.Managers.LabelManager;

			foreach ( IEntityLabelOutlooker label in entities)
			{
				labelManager.SetLabelText( label, "", -1);
			}

			foreach ( IEntityLabelOutlooker label in entities)
			{
				LabelGenerator.UpdateLabel( label, JobPortal );
			}
		}

		public override bool IsMyCommand(int commandID)
		{
            if ((commandID == (int)OutlookerFramingCommand.InputOutlookerFraming))
			{
				return true;
			}
			return false;
		}

        /// <summary>
        /// The input command is always enabled; other commands are left untouched.
        /// </summary>
        public override void UpdateUIClues(Command cmd, IUICommandArgs args)
        {
            if ((cmd.CommandID == (int)OutlookerFramingCommand.InputOutlookerFraming))
            {
				cmd.Enabled = true;
            }
        }

        /// <summary>
        /// Stops at the first selected entity that is not an outlooker set.
        /// </summary>
        private void InitializeUpdateUIClueCache()
        {

            uiCommandStateData.OutlookerFramingSelectedWithOthers = false;
            foreach (HitTestDetail detail in JobPortal.Job.SelectedItems)
            {
                if (!(detail.Entity is OutlookerFraming))
                {
                    uiCommandStateData.OutlookerFramingSelectedWithOthers = true;
                    break;
                }
            }
			uiCommandStateData.DataInitialized = true;
        }

        public override void OnUpdateUICluesComplete()
        {
			uiCommandStateData.DataInitialized = false;
		}

        public override int GetCurrentCommandID()
        {
            return CurrentCommand.CommandID;
        }

		/// <summary>
		/// The common rebuild path: the fabricator recreates the set with its first argument false
		/// and the given type-changed flag, then the set's parent is notified.
		/// </summary>
		private void FabricateOutlookerSet(OutlookerFraming of, bool isTypechanged)
		{
			new OutlookerFabricator(of, JobPortal).Fabricate(false, isTypechanged);
            of.Parent.EntityChanged(of);
		}

		/// <summary>
		/// The parent set is looked up before the delete. If the deleted member was the set's last
		/// internal entity, the empty set is deleted too; a member outside any set leaves parent
		/// null and skips this.
		/// </summary>
		bool IManageSimpleModify.Delete( ISimpleModify myEntity)
		{
            OutlookerFraming parent = ((IEntity)myEntity).FindParent<OutlookerFraming>();

            if (myEntity.Delete())
            {
                if ((parent != null) && (parent.InternalEntities.Count == 0))
                {
                    // delete the now vacant parent.
                    parent.Delete();
                }
                return true;
            }

            return false;
		}

		/// <summary>
		/// On success the parent is notified with MoveResize.
		/// </summary>
		bool IManageModify.AssignToLevel( IModify myEntity, BribeLio level)
		{

			if (myEntity.AssignToLevel( level))
			{
				((IEntity) myEntity).Parent.EntityChanged((IEntity) myEntity, EntityChangeType.MoveResize);
				return true;
			}
			return false;
		}

		IModify IManageModify.Copy( IModify myEntity)
		{
			return myEntity.Copy();
		}

		/// <summary>
		/// After a successful cut, each child's parent is told the child is removed before the
		/// container itself leaves its parent.
		/// </summary>
		bool IManageModify.Cut( IModify myEntity)
		{
			if (myEntity.Cut())
			{
				if (myEntity is IEntityContainer)
				{
					foreach (IEntity entity in ((IEntityContainer)myEntity).Entities )
					{
						entity.Parent.EntityRemoved( entity );
					}
				}
				((IEntity)myEntity).RemoveFromParentContainer();
				return true;
			}

			return false;
		}

		/// <summary>
		/// A successful elevate marks roof members for re-adjustment in OnDependencyChecksComplete.
		/// </summary>
		bool IManageModify.Elevate(IModify myEntity, float distance)
		{
			if (myEntity.Elevate(distance))
			{
				((IEntity)myEntity).Parent.EntityChanged((IEntity)myEntity, EntityChangeType.Geometry);
				adjustRoofMemberChanged = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// For an outlooker set, each internal entity is transformed through its own modify manager
		/// and the set's label is moved by the same transform.
		/// </summary>
		bool IManageModify.GeometricTransform(IModify myEntity, ITransform transform)
		{
			if (myEntity.GeometricTransform(transform))
			{
				if (myEntity is OutlookerFraming)
				{
				
					foreach (IEntity ie in ((OutlookerFraming)myEntity).InternalEntities)
					{
						InitiateEntityTransform(ie, transform);					
					}
					((OutlookerFraming)myEntity).Label.TransformLocation(transform);
				}
				adjustRoofMemberChanged = true;
				((IEntity)myEntity).Parent.EntityChanged((IEntity)myEntity, EntityChangeType.Geometry); 
				return true;
			}

			return false;
		}

		/// <summary>
		/// After transforming, this requests a fresh label for labelled entities and re-parents and
		/// re-registers the children of a container. For an outlooker set it pastes each internal
		/// entity through its owning manager and moves the label.
		/// </summary>
		bool IManageModify.Paste(IModify myEntity, ITransform transform)
		{
			if (myEntity.GeometricTransform(transform))
			{
				if (myEntity is IEntityLabel)
				{
					IEntityLabel newLabel = (IEntityLabel)myEntity;
					NewLabelRequested(newLabel, new ArrayList());
				}
				if (myEntity is IEntityContainer)
				{
					foreach (IEntity entity in ((IEntityContainer)myEntity).Entities)
					{
						entity.Parent = (IEntityParent)myEntity;
						((IEntityContainer)myEntity).EntityAdded(entity); 
					}
				}

				if (myEntity is OutlookerFraming)
				{
					OutlookerFraming order = (OutlookerFraming)myEntity;
					foreach (IEntity ie in order.InternalEntities)
					{
						InitiateEntityPaste(ie, transform);
					}
					((OutlookerFraming)myEntity).Label.TransformLocation(transform);
				}
				adjustRoofMemberChanged = true;
				return true;
			}

			return false;
		}

        /// <summary>
        /// Fills the selection cache on first use in a UI pass. The listed geometric edits are
        /// disabled and all others are enabled.
        /// </summary>
        public override bool IsEnabled(GeometricEditCommand cmdID, IEntity selectedEntity)
        {
			if (uiCommandStateData.DataInitialized == false)
				InitializeUpdateUIClueCache();

            switch (cmdID)
            {
                case GeometricEditCommand.Add:
                case GeometricEditCommand.Union:
                case GeometricEditCommand.TrimViaLine:
                case GeometricEditCommand.TrimViaTwoLines:
                case GeometricEditCommand.TrimViaTwoCircles:
                case GeometricEditCommand.SwitchEdges:
                case GeometricEditCommand.FlipSecondaryEdges:
                    return false;

                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Returns true for a wider set of commands than IsEnabled disables. RemoveMaterial,
        /// Extend, ExtendTo, ExtendToTwo and Split are claimed here, yet IsEnabled still reports
        /// them as enabled.
        /// </summary>
        bool ICanOverrideCommandState.OverridesEnabled(GeometricEditCommand cmdID)
        {
            switch (cmdID)
            {
                case GeometricEditCommand.Add:
                case GeometricEditCommand.Union:
                case GeometricEditCommand.RemoveMaterial:
                case GeometricEditCommand.Extend:
                case GeometricEditCommand.ExtendTo:
                case GeometricEditCommand.ExtendToTwo:
                case GeometricEditCommand.Split:
                case GeometricEditCommand.TrimViaLine:
                case GeometricEditCommand.TrimViaTwoLines:
               	case GeometricEditCommand.TrimViaTwoCircles:
                case GeometricEditCommand.SwitchEdges:
                case GeometricEditCommand.FlipSecondaryEdges:
                    return true;

                default:
                    break;
            }
            return false;
        }

		public override bool CanCopyEntity(IEntity ent)
		{
			return base.CanCopyEntity( ent );
		}

		public override bool CanCutEntity(IEntity ent, EntityCollection entitiesToCut)
		{
			return base.CanCutEntity (ent, entitiesToCut);
		}

		/// <summary>
		/// Uses the owning manager's Paste when one is found and otherwise applies the raw
		/// transform. An entity that is not IModify returns false. An infill member matches this
		/// manager itself, so it re-enters this class's Paste.
		/// </summary>
		private bool InitiateEntityPaste(IEntity e, ITransform transform)
		{
			IModify md = e as IModify;
			if (md != null)
			{
				IManageModify m = FindModifyManager(md);
				if (m != null)
				{
					return m.Paste(md, transform);
				}
				return md.GeometricTransform(transform);
			}
			return false;
		}

		/// <summary>
		/// Same lookup as paste, but calls the owner's GeometricTransform.
		/// </summary>
		private bool InitiateEntityTransform(IEntity e, ITransform transform)
		{
			IModify md = e as IModify;
			if (md != null)
			{
				IManageModify m = FindModifyManager(md);
				if (m != null)
				{
					return m.GeometricTransform(md, transform);
				}
				return md.GeometricTransform(transform);
			}
			return false;
		}

		/// <summary>
		/// Routes a new-label request to the owning label manager and always returns false.
		/// </summary>
		private bool InitiateEntityNewLabelRequest(IEntity e)
		{
			IEntityLabel entLabel = e as IEntityLabel;
			if (entLabel != null)
			{
				IManageLabels m = FindLabelManager(entLabel);
				if (m != null)
				{
					m.NewLabelRequested(entLabel, new ArrayList());
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first manager in JobPortal.Managers that claims the entity and implements
		/// IManageModify, or null if none does.
		/// </summary>
		private IManageModify FindModifyManager(IModify mod)
		{
			foreach (IEntityManager manager in JobPortal.Managers)
			{
				if (manager.IsMyEntity((IEntity)mod))
				{
					IManageModify m = manager as IManageModify;
					if (m != null)
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first manager that claims the label entity and implements IManageLabels, or
		/// null if none does.
		/// </summary>
		private IManageLabels FindLabelManager(IEntityLabel entLabel)
		{
			foreach (IEntityManager manager in JobPortal.Managers)
			{
				if (manager.IsMyEntity((IEntity)entLabel))
				{
					IManageLabels m = manager as IManageLabels;
					if (m != null)
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Notifies a Geometry change on success but does not raise the roof-adjust flag.
		/// </summary>
		bool IManageLinearModify.ExtendByLength(ILinearModify myEntity, HitTestDetail detail, float distance)
		{
			if (myEntity.ExtendByLength(detail, distance))
			{
				((IEntity)myEntity).Parent.EntityChanged((IEntity)myEntity, EntityChangeType.Geometry);
				return true;
			}
			return false;
		}

		bool IManageLinearModify.ExtendToLine(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo)
		{
			if (myEntity.ExtendToLine(detail, detailToExtendTo))
			{
				((IEntity)myEntity).Parent.EntityChanged((IEntity)myEntity, EntityChangeType.Geometry);
				return true;

			}
			return false;
		}
		/// <summary>
		/// This and the linear modifications below are not supported for these entities and always
		/// return false.
		/// </summary>
		bool IManageLinearModify.ExtendToTwoLines(ILinearModify myEntity, HitTestDetail detail, HitTestDetail detailToExtendTo1, HitTestDetail detailToExtendTo2)
		{
			return false;
		}
		bool IManageLinearModify.FlipSecondaryEdge(ILinearModify myEntity)
		{
			return false;
		}
		
		bool IManageLinearModify.MovePoint(ILinearModify myEntity, HitTestDetail detail, ITransform transform)
		{
			return false;
		}

		bool IManageLinearModify.Split(ILinearModify myEntity, HitTestDetail detail, float distance)
		{
			return false;
		}
		bool IManageLinearModify.SplitEqually(ILinearModify myEntity, int numSegs)
		{
			return false;
		}

		bool IManageLinearModify.SwitchEdges( ILinearModify myEntity)
		{
			return false;
		}

		/// <summary>
		/// The flag is OR-ed so that one successful change on a roof member keeps it set for the
		/// rest of the dependency pass.
		/// </summary>
		bool IManageDependOnOthers.DependenciesChanged(IDependOnOthers entity, IEntityChangeToken[] changes)
		{
			bool result = entity.DependenciesChanged(changes);
			adjustRoofMemberChanged |= result && (entity is IAdjustRoofMember);
			return result;
		}

		DependencyReplacementResult IManageDependOnOthers.ReplaceDependencies(IDependOnOthers entity, DependencyMap dependencyMap)
		{
			return entity.ReplaceDependencies(dependencyMap);
		}

		/// <summary>
		/// When either flag is set, every outlooker set in the job is adjusted, limited to this
		/// manager's own children. Both flags are cleared only after the loop, because
		/// CanAdjustRoofMember still reads levelHeightChanged during it.
		/// </summary>
		void IManageDependOnOthers.OnDependencyChecksComplete()
		{
			if (adjustRoofMemberChanged || levelHeightChanged)
			{
				foreach (OutlookerFraming outlookerFraming in EntityEnumerableUtilities.GetAllEntitiesOfType(JobPortal.Job, typeof(OutlookerFraming), true))
				{
					Adjust((IAdjustRoofMember)outlookerFraming, true);
				}
			}

			levelHeightChanged = false;
			adjustRoofMemberChanged = false;
		}

		/// <summary>
		/// The public entry point from other managers; it adjusts qualifying children whichever
		/// manager owns them.
		/// </summary>
		public bool Adjust(IAdjustRoofMember roofMbr)
		{
			return Adjust(roofMbr, false);
		}

		/// <summary>
		/// First tries to rebuild the member as a whole outlooker set. If that does nothing and the
		/// member is a container, each qualifying IAdjustRoofMember child is adjusted, skipping
		/// children owned by other managers when adjustOnlyMyEntities is true. Any success sends an
		/// UPDATE notification.
		/// </summary>
		private bool Adjust(IAdjustRoofMember roofMbr, bool adjustOnlyMyEntities)
		{
			bool result = AdjustOutlookerSet(roofMbr as OutlookerFraming);
			if (!result && (roofMbr is IEntityContainer))
			{
				foreach (IAdjustRoofMember childMbr in EntityEnumerableUtilities.GetAllEntitiesOfType(((IEntityContainer)roofMbr).Entities, typeof(IAdjustRoofMember), false))
				{
					if (CanAdjustRoofMember(childMbr))
					{
						if (IsMyEntity((IEntity)childMbr) || !adjustOnlyMyEntities)
						{
							result |= InititiateEntityAdjust(childMbr);
						}
					}
				}
			}
			if (result)
			{
				((IEntity)roofMbr).Parent.EntityChanged((IEntity)roofMbr, EntityChangeType.UPDATE);
			}
			return result;
		}

		/// <summary>
		/// Adjusts the set, resets its bounds, then refabricates it completely. Returns false for
		/// null, non-set or non-qualifying input.
		/// </summary>
		private bool AdjustOutlookerSet( OutlookerFraming of )
		{
			if( of != null && CanAdjustRoofMember( of ))
			{
				((IAdjustRoofMember)of).Adjust();
				of.ResetBounds();

				FabricateOutlookerSet(of, false ); // Recreate entire outlooker set
				return true;
			}
			return false;
		}

		/// <summary>
		/// Qualifies only while the member is in the job, and then either it needs a rebuild and
		/// has AutoAdjust or OverrideAutoAdjust, or a level height change is pending. For example,
		/// MemberNeedsRebuild true with both adjust flags false and no level change gives false.
		/// </summary>
		private bool CanAdjustRoofMember( IAdjustRoofMember roofMbr )
		{
			if (((IEntity)roofMbr).ContainedInJob && ( ( roofMbr.MemberNeedsRebuild &&
							(roofMbr.AutoAdjust || roofMbr.OverrideAutoAdjust) ) ||
							this.levelHeightChanged ))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Delegates to the owning manager unless that manager is this one, which would re-enter
		/// Adjust. Otherwise the member adjusts itself and its parent gets a Geometry notification
		/// on success.
		/// </summary>
		private bool InititiateEntityAdjust(IAdjustRoofMember adjustMbr)
		{
			IManageAdjustRoofMember m = FindAdjustManager(adjustMbr);
			if (m != null && (m != (IManageAdjustRoofMember)this))
			{
				return m.Adjust(adjustMbr);
			}
			bool result = adjustMbr.Adjust();
			if (result)
			{
				((IEntity)adjustMbr).Parent.EntityChanged((IEntity)adjustMbr, EntityChangeType.Geometry);
			}
			return result;
		}

		/// <summary>
		/// Returns the first manager that claims the member and implements IManageAdjustRoofMember,
		/// or null if none does.
		/// </summary>
		private IManageAdjustRoofMember FindAdjustManager(IAdjustRoofMember adjustMbr)
		{
			foreach (IEntityManager manager in JobPortal.Managers)
			{
				if (manager.IsMyEntity((IEntity)adjustMbr))
				{
					IManageAdjustRoofMember m = manager as IManageAdjustRoofMember;
					if ((m != null))
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Reads the outrigger material from outlooker display properties created from the job that
		/// contains the level.
		/// </summary>
		public MaterialSelectionBase GetOutlookerMaterial(BribeLio level)
		{
			IPropertiesContainer<ICommonJobSettings> parent = (IPropertiesContainer<ICommonJobSettings>)((IEntity)level).ContainingJob;
			DisplayOutlookerFramingProperties outlookerProps = parent.CreatePropertiesType<DisplayOutlookerFramingProperties>();
			return outlookerProps.ContainedProperties.OutriggerMaterial;
		}

		/// <summary>
		/// Only raises the flag; the re-adjustment happens in OnDependencyChecksComplete.
		/// </summary>
		public void LevelHeightChanged(BribeLio level)
		{
			this.levelHeightChanged = true;
		}

		DialogSelectionFilter[] IManageSelectionFilters.GetSelectionFilters(Type entityType)
        {
            ArrayList filters = new ArrayList();
            filters.AddRange(DialogSelectionFilter.GetDefaultSelectionFilters(this, entityType));

            return (DialogSelectionFilter[])filters.ToArray(typeof(DialogSelectionFilter));
        }

		/// <summary>
		/// Every matching entity in the job is reset to "&lt;unlabeled&gt;" before any new label is
		/// requested, so no new label is built while others still carry their old text.
		/// </summary>
		public void Relabel(IEntityLabel entity, ArrayList invalidLabels)
		{
			Type entType = entity.GetType();
			ILabelManager manager = JobPortal.Managers.LabelManager;
			foreach (IEntityLabel currentEntity in EntityEnumerableUtilities.Filter(JobPortal.Job.Entities, true, entType))
			{
				manager.SetLabelText(currentEntity, "<unlabeled>", -1);
			}
			foreach (IEntityLabel currentEntity in EntityEnumerableUtilities.Filter(JobPortal.Job.Entities, true, entType))
			{
				NewLabelRequested(currentEntity, invalidLabels);
			}
		}

		/// <summary>
		/// A null entity is ignored. A truss loses its existing label, and the first
		/// IBasicTrussLabeler found creates a new one; with none found it stays unlabeled. Other
		/// entities get their template parsed from label settings of their LabelSettingsType,
		/// followed by notifications to the label's parent and the entity's parent.
		/// </summary>
		public void NewLabelRequested(IEntityLabel entity, ArrayList invalidLabels)
		{
			if (entity != null)
			{
				if (entity is IBasicTruss)
				{
					IBasicTruss truss = entity as IBasicTruss;
					if (truss.Label != null)
					{
						((ISimpleModify)truss.Label).Delete();
						truss.Label = null;
					}
					foreach (Labeler labler in JobPortal.Managers.LabelManager.Labelers)
					{
						if (labler is IBasicTrussLabeler)
						{
							((IBasicTrussLabeler) labler).CreateInitialLabel( truss );
							return;
						}
					}
				}
				else
				{
					ILabelSettings labelSettings = JobPortal.Job.CreatePropertiesFromType(entity.LabelSettingsType) as ILabelSettings;
					if (labelSettings != null)
					{
						JobPortal.Managers.LabelManager.ParseAndSetLabel(entity, labelSettings.InternalTemplate);
						entity.Label.Parent.EntityChanged( entity.Label );
						entity.Parent.EntityChanged( entity, EntityChangeType.LabelMessage );
					}
				}
			}
		}

		public string LabelTypeName( IEntityLabel entity )
		{
			return entity.EntityLabelType;
		}

		public void LabelTextChanged(IEntityLabel entity)
		{
		}

		/// <summary>
		/// Null text yields a fixed message. Text for entities outside a set, or whose set is null,
		/// is returned unchanged. Otherwise each outlooker set token is replaced with the
		/// containing set's entity name.
		/// </summary>
		public override string ParseManagerSpecificLabelTokens(IEntityLabel entity, string labelText)
		{
            if (labelText == null)
                return "No valid Label";

			IContainedInOutlookerSet container = entity as IContainedInOutlookerSet;
			if (container == null)
				return labelText;

			IOutlookerFraming outlookerSet = container.ContainingOutlookerSet;
			if (outlookerSet == null)
				return labelText;
      
			string[] tokens = InternalTokenHelper.GetNewInternalTokensInString(labelText).ToArray();
			foreach (string token in tokens)
			{
				if (token == InternalLabelingConstants.OutlookerSet)
					labelText = labelText.Replace(token, ((IEntity) outlookerSet).EntityName);
			}

			return labelText;
		}
        public override string GetFriendlyName()
        {
            return Strings.Text(Strings.ID.IDS_Outlooker_Friendly_Name);
        }
    }
}
