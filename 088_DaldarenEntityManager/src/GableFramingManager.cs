using System;
using System.Collections;
using System.Collections.Generic;

using Daldaren.Entity;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.Labeling;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Settings;

namespace Daldaren.EntityManager
{
	using EntityType = LormeNix.EntityTypes.EntityType;

	/// <summary>
	/// GableFramingManager is the entity manager that adds and manages Roof Framing in the environment.
	/// An Daldaren.Entity.GableFraming is the unit of framing that is managed.
	/// </summary>
	public class GableFramingManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageModify, IManageDependOnOthers, IManageAdjustRoofMember, IManageLevelHeightChanges, IManageSelectionFilters, IManageLabels
	{
		private enum GableFramingCommand
		{
			InputCantileveredGableFraming,
		}

		private static readonly Guid InputCantileveredGableFramingID = new Guid( "E7EFE740-9BFA-4CF8-AAAB-05AD982654AB" );
		private static readonly Guid RebuildCantileveredGableFramingID = new Guid( "005C73DF-CFC0-4692-B754-1CE4A1A29B83" );

		private BaseCommand _inputCommand;
		private BaseCommand _currentCommand;
		private BaseCommand _previousCommand;
		private IInteractiveSelectionManager _interactiveSelectionManager;
		private EntityCollection _entitiesPendingForLabelUpdate = new EntityCollection();

		/// <summary>
		/// The command currently in use; an idle command when none is set.
		/// </summary>
		protected BaseCommand CurrentCommand
		{
			get
			{
				// Created lazily so the server can call into the manager before any command has
				// been started.
				if ( _currentCommand == null )
					_currentCommand = new NoCommand( -1, JobPortal );
				return _currentCommand;
			}
			set
			{
				_currentCommand = value;
			}
		}

		/// <summary>
		/// The command used before; an idle command when none is set.
		/// </summary>
		protected BaseCommand PreviousCommand
		{
			get
			{
				if ( _previousCommand == null )
					_previousCommand = new NoCommand( -1, JobPortal );
				return _previousCommand;
			}
			set
			{
				_previousCommand = value;
			}
		}

		private EntityCollection EntitiesPendingForLabelUpdate
		{
			get { return _entitiesPendingForLabelUpdate; }
		}

		/// <summary>
		/// Manager that initializes the framing commands.
		/// </summary>
		/// <param name="jobPortal">IJobPortal interface to the server which has job to manage.</param>
		public GableFramingManager( IJobPortalEx jobPortal ) : base( jobPortal )
		{
		}

		/// <summary>
		/// Adds the command to input cantilevered gable framing.
		/// </summary>
		public override void AddCommands()
		{
			// The command is offered only when the cantilevered gable license option is selected
			// and the program runs in the roof configuration; otherwise nothing is added.
			if ( !SecurityChecker.IsOptionSelected( new LicenseCategory[] { LicenseCategory.CantileveredGable } ) )
				return;

			if (!ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Roof))
				return;

			Command cmd =
				new Command(
					new CommandDefinition( 0, GableFramingCommand.InputCantileveredGableFraming.ToString(),
						InputCantileveredGableFramingID, (Enum)Strings.ID.TrussFraming_InputCantileveredGable_Name, "TrussFraming.CantileveredGable.ico" ),
					ViewType.Entry,
					MenuCategories.Truss, BarCategories.TrussFraming, 20, 1 );
			cmd.CommandOrder = 20;
			AllValidCommands.Add( cmd );
		}

		/// <summary>
		/// Adds subentity managers
		/// </summary>
		public override void AddSubEntityManagers()
		{
			_interactiveSelectionManager = InteractiveSelectionFactory.NewInstance( JobPortal );
			base.AssistantManagers.Add( _interactiveSelectionManager );
		}

		/// <summary>
		/// This gets called every time the job is initialized (or at least it's supposed to). It's
		/// purpose is to setup default style settings for framing entities.
		/// </summary>
		public override void InitializeManagerDefaults()
		{
			base.InitializeManagerDefaults();
		}

		/// <summary>
		/// method which is called by the server to pass the input from mouse button.
		/// </summary>
		/// <param name="info">UserInput containing all the inputs like LeftButton, Ctrl key etc.</param>
		/// <returns>true if success else false.</returns>
		public override bool MouseButton( UserInput info )
		{
			return CurrentCommand.MouseButton( info );
		}

		/// <summary>
		/// method which is called by the server to start the appropriate commands.
		/// </summary>
		/// <param name="command">command to be executed.</param>
		/// <param name="viewType">ViewType on which the command was called.</param>
		/// <returns>true if the command is successfully called else false.</returns>
		public override bool RouteCommand( Command command, ViewType viewType )
		{
			if ( command.CommandID == (int)GableFramingCommand.InputCantileveredGableFraming )
			{
				// The input command is created once and reused by later starts of the same
				// command.
				if ( _inputCommand == null )
				{
					_inputCommand = new InputCantileveredGableTrussFraming( command.CommandID, JobPortal, _interactiveSelectionManager );
				}

				// Set the current use to the just input command.
				CurrentCommand = _inputCommand;
				// Previous is set to the same instance as current, so it points at the input
				// command once that starts.
				PreviousCommand = CurrentCommand;
			}

			// Command IDs other than the input command start whatever command is current, which is
			// the idle command when none is set.
			return CurrentCommand.StartCommand( viewType );
		}

		/// <summary>
		/// Returns true if a command other than the idle command is active.
		/// </summary>
		public override bool HasActiveCommand()
		{
			// Checks the field rather than the property so that this query never creates an idle
			// command.
			return ( _currentCommand != null && !( _currentCommand is NoCommand ) );
		}

		/// <summary>
		/// method which is called by the server to get the name of the next command step.
		/// </summary>
		public override CommandStep GetNextCommandStep()
		{
			return CurrentCommand.GetNextCommandStep();
		}

		/// <summary>
		/// called when the user tool strip buttons are clicked.
		/// </summary>
		/// <param name="step">CommandStep selected by the user.</param>
		/// <returns>true if step relates to the framing command step.</returns>
		public override bool CommandStepUserResults( CommandStep step )
		{
			return CurrentCommand.CommandStepUserResults( step );
		}

		/// <summary>
		/// method which is called by the server to abort any command.
		/// </summary>
		public override bool AbortCommand()
		{
			// Aborting the input command also drops it as the previous command.
			if ( CurrentCommand is InputCantileveredGableTrussFraming )
				PreviousCommand = null;

			CurrentCommand.Abort();
			// After an abort the manager always falls back to a new idle command, so
			// HasActiveCommand then reports false.
			CurrentCommand = new NoCommand( -1, JobPortal );

			return true;
		}

		/// <summary>
		/// Handles input events.
		/// </summary>
		public override bool InputEvent( UserInput info )
		{
			// Escape aborts; Enter is not consumed here and returns false; every other event goes
			// to the current command.
			if ( info.EventDetails == UserInput.InputEvent.Escape )
				return AbortCommand();
			else if ( info.EventDetails == UserInput.InputEvent.Enter )
				return false;
			else
				return CurrentCommand.InputEvent( info );
		}

		/// <summary>
		/// method to call undo on the framing command.
		/// </summary>
		public override bool IsUndoableCommand( int commandID )
		{
			return true;
		}

		/// <summary>
		/// Checks if the passed entity should be managed by this entity mananger.
		/// </summary>
		/// <returns>true if you manage the entity else false.</returns>
		public override bool IsMyEntity( IEntity entity )
		{
			return ( entity is GableFraming || entity is GableEndBracing );
		}

		/// <summary>
		/// Determines if the entity involved with this manager is related, that is
		/// the entity should be managed by this entity manager.
		/// </summary>
		public override bool IsRelatedEntity( IEntity entity )
		{
			return IsMyEntity( entity );
		}

		/// <summary>
		/// method which is called by the MetadataManger to get the DisplayPropertyBase based on the Entity.
		/// </summary>
		/// <returns>DisplayPropertyBase.</returns>
		public override DisplayPropertiesBase GetDisplayProperties( IEntity entity )
		{
			DisplayPropertiesBase displayProperty = null;
			GableFraming ent = entity as GableFraming;
			if ( ent != null )
			{
				displayProperty = ent.GetDisplayProperties();
			}
			return displayProperty;
		}

		/// <summary>
		/// Sets the displayProperties of the entity based on the type.
		/// </summary>
		/// <param name="entity">Entity that needs the DisplayProperies.</param>
		/// <param name="displayProperties">DisplayProperties that needs to be set.</param>
		/// <returns>true if setting is successful else false.</returns>
		public override bool SetDisplayProperties( IEntity entity, DisplayPropertiesBase displayProperties )
		{
			GableFraming framing = entity as GableFraming;
			if ( framing != null )
			{
				DisplayCantileveredGableFramingProperties glProps = displayProperties as DisplayCantileveredGableFramingProperties;
				// Properties are copied from the edited set before fabricating, so the framing is
				// rebuilt from the new values and then reported as changed.
				framing.Properties = new CantileveredGableFramingProperties( glProps.ContainedProperties );
				GableFramingFabricator fabricator = new GableFramingFabricator( framing, JobPortal );
				fabricator.Fabricate();
				entity.Parent.EntityChanged( entity );
			}
			return true;
		}

		public override void OnConnectionUpdatesComplete( EntityCollection entitiesUpdated )
		{
			base.OnConnectionUpdatesComplete( entitiesUpdated );
			// Entities that are no longer in the job are skipped, so typing is only evaluated for
			// live members.
			foreach ( IEntity entity in entitiesUpdated )
			{
				if ( IsMyEntity( entity ) && entity.ContainedInJob )
				{
					IDynamicTypedEntity dyn = entity as IDynamicTypedEntity;
					if ( dyn != null && entity is IStructural )
					{
						IStructural structural = entity as IStructural;

						IConnectionList connectionList = JobPortal.Job.ConnectionManager.GetAllConnectionInvolvingIStructural( structural );

						IList<ITrussTypingBearing> bearings = new List<ITrussTypingBearing>();
						// The two connection lists come from the same connections with the flag
						// set to true and then false; the bearing list passed in is always empty.
						IAutoTrussTypeData trussData = AutoTrussTypeDataFactory.NewInstance( EntityTypingHelpers.GetTrussTypingConnectionList( connectionList, true ), EntityTypingHelpers.GetTrussTypingConnectionList( connectionList, false ), bearings, JobPortal );

						EntityTypeResults results = new EntityTypeResults();
						EntityType type = EntityTypingHelpers.GetEntityType( structural, trussData, ref results );
						// Compared before any update, so the label refresh below reacts to the
						// stored type ID differing from the evaluated one, whether or not the
						// stored type was then replaced.
						bool entityTypeChanged = ( dyn.EntityTypeID != type.ID );

						// A type set by the user is kept while the evaluation results match those
						// stored with it. When the results change, the evaluated type replaces it.
						// When they match and the override is not enforced, only the user-modified
						// mark is dropped.
						if ( dyn.IsEntityTypeUserModified )
						{
							if ( dyn.EntityTypeEvaluationResults == null || !results.Equals( dyn.EntityTypeEvaluationResults ) )
							{
								dyn.UpdateEntityType( type.ID, results );
							}
							else if ( !ProgramConfiguration.IsEntityTypeTDEOverrideEnforced() )
							{
								dyn.IsEntityTypeUserModified = false;
							}
						}
						else
						{
							dyn.UpdateEntityType( type.ID, results );
						}

						// Labels are not refreshed here; the entities are queued and refreshed
						// once in OnCommandIsComplete so a command touching many members relabels
						// each only once.
						if ( entityTypeChanged && LabelManagerProperties.UseETBasedSettingsForSolidMembers() )
						{
							EntitiesPendingForLabelUpdate.Add( entity );
						}
					}
				}
			}
		}

		public override void OnCommandIsComplete()
		{
			// The queue is cleared after every refresh, so an entity is relabelled at most once
			// per completed command.
			if ( EntitiesPendingForLabelUpdate.Count > 0 )
			{
				UpdateEntityLabels( EntityEnumerableUtilities.Filter<IEntityLabelOutlooker>( EntitiesPendingForLabelUpdate, false ) );
				EntitiesPendingForLabelUpdate.Clear();
			}
		}

		private void UpdateEntityLabels( IEnumerable<IEntityLabelOutlooker> entities )
		{
			if ( !LabelManagerProperties.UseETBasedSettingsForSolidMembers() )
				return;

			ILabelManager labelManager = JobPortal.Managers.LabelManager;
			// All texts are cleared before any label is regenerated, so no new label is generated
			// while an old text of another queued entity is still set.
			foreach ( IEntityLabel label in entities )
			{
				labelManager.SetLabelText( label, "", -1 );
			}

			foreach ( IEntityLabelOutlooker entity in entities )
			{
				LabelGenerator.UpdateLabel( entity, JobPortal );
			}
		}

		/// <summary>
		/// Checks if the commandID is related to the framing manager command.
		/// </summary>
		/// <param name="commandID">ID to be checked.</param>
		/// <returns>true if the ID relates to Framing command Id</returns>
		public override bool IsMyCommand( int commandID )
		{
			if ( commandID == (int)GableFramingCommand.InputCantileveredGableFraming )
				return true;

			return false;
		}

		/// <summary>
		/// called to update the state of the UI tools in BarParameterPanel, status panel and Job menu.
		/// for command step button states.
		/// </summary>
		public override void UpdateUIClues( Command cmd, IUICommandArgs args )
		{
			if ( cmd.CommandID == (int)GableFramingCommand.InputCantileveredGableFraming )
			{
				cmd.Enabled = true;
			}
		}

		/// <summary>
		/// Gets the current command ID.
		/// </summary>
		public override int GetCurrentCommandID()
		{
			return CurrentCommand.CommandID;
		}

		/// <summary>
		/// Gets the value informing if the command interupts any other.
		/// </summary>
		public override bool CommandInteruptsOthers( int commandID )
		{
			return true;
		}

		#region IManageSimpleModify Members

		// Deletes the entity, and its outlooker framing parent once that has no internal entities left.
		bool IManageSimpleModify.Delete( ISimpleModify myEntity )
		{
			// The parent must be found before the delete, since the entity may no longer reach it
			// afterwards.
			OutlookerFraming framing = ( (IEntity)myEntity ).FindParent<OutlookerFraming>();

			bool result = myEntity.Delete();

			if ( result )
			{
				if ( framing != null )
				{
					// The outlooker framing is deleted only once its last internal entity is gone,
					// so no empty parent is left in the job.
					if ( framing.InternalEntities.Count == 0 )
						framing.Delete();
				}
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Moves the member to a different level.
		/// </summary>
		bool IManageModify.AssignToLevel( IModify myEntity, BribeLio level )
		{
			if ( myEntity.AssignToLevel( level ) )
			{
				//have to make sure, because this entity can also call this method.
				//so we have to update all others as well that depend on it.
				myEntity.Parent.EntityChanged( (IEntity)myEntity, EntityChangeType.MoveResize );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Copies the member.
		/// </summary>
		IModify IManageModify.Copy( IModify myEntity )
		{
			return myEntity.Copy();
		}

		/// <summary>
		/// Performs the cut operation on this entity.
		/// </summary>
		bool IManageModify.Cut( IModify myEntity )
		{
			if ( myEntity.Cut() )
			{
				IEntityContainer cnt = myEntity as IEntityContainer;
				if ( cnt != null )
				{
					// Children are reported as removed before the container leaves its parent.
					foreach ( IEntity entity in cnt.Entities )
					{
						entity.Parent.EntityRemoved( entity );
					}
				}

				( (IEntity)myEntity ).RemoveFromParentContainer();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Elevate is not supported on cantilever gable framing entities.
		/// </summary>
		bool IManageModify.Elevate( IModify myEntity, float distance )
		{
			return false;
		}

		/// <summary>
		/// Performs GeometricTransformation operation.
		/// </summary>
		bool IManageModify.GeometricTransform( IModify myEntity, ITransform transform )
		{
			if ( myEntity.GeometricTransform( transform ) )
			{
				// The adjustment is deferred to OnDependencyChecksComplete to avoid
				// a double hit on the member.
				_adjustRoofMemberChanged = true;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Performs pasting operation on the member
		/// </summary>
		bool IManageModify.Paste( IModify myEntity, ITransform transform )
		{
			// Paste applies the transform like a move and then asks for a new label, so the pasted
			// member does not keep the label text it was copied with.
			if ( myEntity.GeometricTransform( transform ) )
			{
				IEntityLabel label = myEntity as IEntityLabel;
				if ( label != null )
					NewLabelRequested( label, new ArrayList() );


				// The adjustment is deferred to OnDependencyChecksComplete to avoid
				// a double hit on the member.
				_adjustRoofMemberChanged = true;
				return true;
			}

			return false;
		}

		/// <summary>
		/// method for making the toolstrips buttons and menu items as enabled/disabled
		/// </summary>
		public override bool IsEnabled( GeometricEditCommand cmdID, IEntity selectedEntity )
		{
			if ( selectedEntity is GableFraming )
			{
				// Only GableFraming enables these edit commands; end bracing and other entities
				// get false.
				if ( cmdID == GeometricEditCommand.Copy || cmdID == GeometricEditCommand.Elevate ||
					cmdID == GeometricEditCommand.GeometricTransform || cmdID == GeometricEditCommand.ViewProperties ||
					cmdID == GeometricEditCommand.Cut || cmdID == GeometricEditCommand.Move || cmdID == GeometricEditCommand.Delete ||
					cmdID == GeometricEditCommand.Paste || cmdID == GeometricEditCommand.AssignToLevel )
				{
					return true;
				}
			}

			return false;
		}

		#region ICanOverrideCommandState Members

		bool ICanOverrideCommandState.OverridesEnabled( GeometricEditCommand cmdID )
		{
			return true;
		}

		#endregion


		/// <summary>
		/// Cannot copy Gables & EndWall Gables.
		/// </summary>
		public override bool CanCopyEntity( IEntity ent )
		{
			// Gable framing and end bracing are never copyable through this check, even though
			// Copy stays enabled for GableFraming in IsEnabled.
			if ( ent is GableFraming || ent is GableEndBracing )
				return false;

			return base.CanCopyEntity( ent );
		}

		/// <summary>
		/// Gables can be cut
		/// </summary>
		public override bool CanCutEntity( IEntity ent, EntityCollection entitiesToCut )
		{
			if ( ent is GableFraming )
				return true;
			return base.CanCutEntity( ent, entitiesToCut );
		}

		#region IManageDependOnOthers Members

		/// <summary>
		/// Recalcualtes all the members with new sizes as dependencies changed.
		/// </summary>
		/// <param name="entity">Memeber that needs attention.</param>
		/// <param name="changes">Dependencies changed.</param>
		/// <returns>True if updated else false.</returns>
		bool IManageDependOnOthers.DependenciesChanged( IDependOnOthers entity, IEntityChangeToken[] changes )
		{
			bool result = entity.DependenciesChanged( changes );

			if ( result )
			{
				GableFraming framing = entity as GableFraming;
				// Only framing still in the job is rebuilt; the rebuild uses the members' updated
				// dependencies.
				if ( framing != null && framing.ContainedInJob )
				{
					GableFramingFabricator fabricator = new GableFramingFabricator( framing, JobPortal );
					fabricator.Fabricate();
					entity.Parent.EntityChanged( entity );
				}
			}

			// Only a successful change on a member that can be adjusted marks the deferred sweep;
			// the OR keeps a flag already raised earlier in the same pass.
			_adjustRoofMemberChanged |= ( result && entity is IAdjustRoofMember );

			return result;
		}

		DependencyReplacementResult IManageDependOnOthers.ReplaceDependencies( IDependOnOthers entity,
																			   DependencyMap dependencyMap )
		{
			return entity.ReplaceDependencies( dependencyMap );
		}

		/// <summary>
		/// Runs once after the dependency pass, so flags raised by moves, pastes, dependency
		/// changes or level height changes lead to a single sweep over every gable framing in the
		/// job rather than one adjust per event.
		/// </summary>
		void IManageDependOnOthers.OnDependencyChecksComplete()
		{
			// Either flag starts the sweep, so a level height change alone is enough to revisit
			// every gable even when no member reports a change.
			if ( _adjustRoofMemberChanged || _levelHeightChanged )
			{
				// Problem - Now that dependencies are only checked on EntityAdded, DependencyChanged, and CombineComplete
				// all adjust calls have to be forced such as below.
				foreach ( GableFraming gable in EntityEnumerableUtilities.GetAllEntitiesOfType( JobPortal.Job, typeof( GableFraming ), true ) )
				{
					// Passing true limits the sweep to contained members this manager owns;
					// members handled by other managers are skipped here.
					Adjust( gable, true );
				}
			}
			// Both flags are cleared only after the sweep, because CanAdjustRoofMember reads the
			// level height flag while the sweep runs.
			_levelHeightChanged = false;
			_adjustRoofMemberChanged = false;
		}

		#endregion

		/// <summary>
		/// Adjusts the members contained in the given roof member.
		/// </summary>
		public bool Adjust( IAdjustRoofMember roofMbr )
		{
			return Adjust( roofMbr, false );
		}

		private bool _adjustRoofMemberChanged;
		private bool _levelHeightChanged;

		// MR 2950: Level height change requires that all gables in the job be forced adjusted. So, Adjust needs this optional
		// param to force the member to adjust even if 'descendent' entity doesn't require it.
		private bool Adjust( IAdjustRoofMember roofMbr, bool adjustOnlyMyEntities )
		{
			bool result = false;

			IEntityContainer roofMbrContainer = roofMbr as IEntityContainer;
			if ( roofMbrContainer != null )
			{
				// Only direct entities of the container are searched, not nested ones.
				foreach ( IAdjustRoofMember adjustMbr in EntityEnumerableUtilities.GetAllEntitiesOfType( roofMbrContainer.Entities, typeof( IAdjustRoofMember ), false ) )
				{
					if ( CanAdjustRoofMember( adjustMbr ) )
					{
						if ( IsMyEntity( (IEntity)adjustMbr ) || !adjustOnlyMyEntities )
							result |= InititiateEntityAdjust( adjustMbr );
					}
				}
			}

			// The container is reported as adjusted only when at least one member actually
			// changed, so an adjust that changes nothing raises no event.
			if ( result )
				( (IEntity)roofMbr ).Parent.EntityChanged( (IEntity)roofMbr, EntityChangeType.Geometry );

			return result;
		}

		private bool CanAdjustRoofMember( IAdjustRoofMember roofMbr )
		{
			if ( ( (IEntity)roofMbr ).ContainedInJob )
			{
				// A pending level height change lets every member in the job through, even one
				// that needs no rebuild or has auto adjust turned off.
				if ( roofMbr.MemberNeedsRebuild && ( roofMbr.AutoAdjust || roofMbr.OverrideAutoAdjust ) || _levelHeightChanged )
					return true;
			}

			return false;
		}

		/// <summary>
		/// Another manager that owns the member and supports adjusting does the work; when no such
		/// manager is found, or this manager owns it, the member adjusts itself and the change
		/// event is raised here.
		/// </summary>
		private bool InititiateEntityAdjust( IAdjustRoofMember adjustMbr )
		{
			IManageAdjustRoofMember adjustMgr = FindAdjustManager( adjustMbr );
			// Excluding this manager keeps the public Adjust from calling back into itself through
			// the same member.
			if ( adjustMgr != null && adjustMgr != this )
			{
				return adjustMgr.Adjust( adjustMbr );
			}
			else
			{
				bool adjusted = adjustMbr.Adjust();
				if ( adjusted )
					( (IEntity)adjustMbr ).Parent.EntityChanged( (IEntity)adjustMbr, EntityChangeType.Geometry );
				return adjusted;
			}
		}

		private IManageAdjustRoofMember FindAdjustManager( IAdjustRoofMember adjustMbr )
		{
			// The first manager that claims the member and supports adjusting wins; later matches
			// are ignored.
			foreach ( IEntityManager mgr in JobPortal.Managers )
			{
				if ( mgr.IsMyEntity( (IEntity)adjustMbr ) )
				{
					IManageAdjustRoofMember adjustMgr = mgr as IManageAdjustRoofMember;
					if ( adjustMgr != null )
						return adjustMgr;
				}
			}
			return null;
		}

		#region IManageLevelHeightChanges Members

		/// <summary>
		/// Recalculates the affected entities when level height is changed.
		/// </summary>
		public void LevelHeightChanged( BribeLio level )
		{
			_levelHeightChanged = true;
		}

		#endregion

		// No selection filter necessary, but implement the interface to supress the warning displayed if GableFramingManager not supported.
		DialogSelectionFilter[] IManageSelectionFilters.GetSelectionFilters( Type entityType )
		{
			ArrayList filters = new ArrayList();
			filters.AddRange( DialogSelectionFilter.GetDefaultSelectionFilters( this, entityType ) );
			return (DialogSelectionFilter[])filters.ToArray( typeof( DialogSelectionFilter ) );
		}


		#region IManageLabels Members

		/// <summary>
		/// Applys the label to the entities.
		/// </summary>
		public void Relabel( IEntityLabel entity, ArrayList invalidLabels )
		{
			Type type = entity.GetType();
			ILabelManager labelManager = JobPortal.Managers.LabelManager;
			List<IEntityLabel> trussesToLable = new List<IEntityLabel>();
			// Every entity of the exact runtime type in the job is relabelled, not only the one
			// passed in.
			foreach ( IEntityLabel labelEntity in EntityEnumerableUtilities.Filter( JobPortal.Job.Entities, true, new Type[] { type } ) )
			{
				trussesToLable.Add( labelEntity );
				// The placeholder is written to all of them first, so old labels are cleared
				// before any new label is requested.
				labelManager.SetLabelText( labelEntity, "<unlabeled>", -1 );
			}
			foreach ( IEntityLabel truss in trussesToLable )
			{
				NewLabelRequested( truss, invalidLabels );
			}
		}

		/// <summary>
		///  Responds to NewLabelRequested event by labelling the entity.
		/// </summary>
		public void NewLabelRequested( IEntityLabel entity, ArrayList invalidLabels )
		{
			if ( entity != null )
			{
				// Basic trusses drop any existing label and get a new one from the first basic
				// truss labeler found; other entities are labelled from the internal template of
				// their label settings type.
				if ( entity is IBasicTruss )
				{
					IBasicTruss truss = entity as IBasicTruss;
					if ( truss.Label != null )
					{
						( (ISimpleModify)truss.Label ).Delete();
						truss.Label = null;
					}
					foreach ( Labeler labeler in JobPortal.Managers.LabelManager.Labelers )
					{
						if ( labeler is IBasicTrussLabeler )
						{
							( labeler as IBasicTrussLabeler ).CreateInitialLabel( truss );
							break;
						}
					}
				}
				else
				{
					ILabelSettings labelSettings = JobPortal.Job.CreatePropertiesFromType( entity.LabelSettingsType ) as ILabelSettings;
					if ( labelSettings != null )
					{
						JobPortal.Managers.LabelManager.ParseAndSetLabel( entity, labelSettings.InternalTemplate );
					}
				}
				// Both the label and its owner are reported as changed so that label displays and
				// dependent entities refresh.
				entity.Label.Parent.EntityChanged( entity.Label );
				entity.Parent.EntityChanged( entity, EntityChangeType.LabelMessage );
			}
		}

		/// <summary>
		/// Gets the name of the entity to be displayed in the labellers.
		/// </summary>
		public string LabelTypeName( IEntityLabel entity )
		{
			return entity.EntityLabelType;
		}

		/// <summary>
		/// When user edits a label, this is an opportunity for subclasses to respond before label is updated.
		/// </summary>
		public void LabelTextChanged( IEntityLabel entity )
		{
		}

		/// <summary>
		/// Replaces the outlooker set token in the label text with the name of the containing outlooker set.
		/// </summary>
		public override string ParseManagerSpecificLabelTokens( IEntityLabel entity, string labelText )
		{
			// A null template yields a fixed message instead of a null label.
			if ( labelText == null )
				return "No valid Label";

			IContainedInOutlookerSet ciof = entity as IContainedInOutlookerSet;

			// Entities outside an outlooker set, or without a containing set, keep their text
			// unchanged.
			if ( ciof == null )
				return labelText;
			IOutlookerFraming parentOutlookerSet = ciof.ContainingOutlookerSet;
			if ( parentOutlookerSet == null )
				return labelText;

			List<string> foundTokens = InternalTokenHelper.GetNewInternalTokensInString( labelText );

			foreach ( string token in foundTokens )
			{
				// Only the outlooker set token is replaced here; any other token is left as it is.
				if ( token == InternalLabelingConstants.OutlookerSet )
				{
					labelText = labelText.Replace( (string)token, ( (IEntity)parentOutlookerSet ).EntityName );
				}
			}

			return labelText;
		}

		#endregion

		/// <summary>
		/// Returns the managers friendly name.
		/// </summary>
		public override string GetFriendlyName()
		{
			return Strings.Text( Strings.ID.Cantilevered_Gable_Framing_FriendlyName );
		}
	}
}
