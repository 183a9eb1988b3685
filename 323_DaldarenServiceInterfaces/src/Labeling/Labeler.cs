namespace Daldaren.ServiceInterfaces.Labeling {
	using System.Collections.Generic;
	using LormeNix.DisplayProperties;
	using Daldaren.Security;
	using Daldaren.Shared;

	/// <summary>
	///   Base class for any type of labeling service.
	/// </summary>
	public abstract class Labeler {
		private CommandArray allCommands = new CommandArray();
		private ILabelManager _labelManager;

		protected Labeler(ILabelManager labelManager) {
			this._labelManager = labelManager;
		}

		protected ILabelManager LabelManager => this._labelManager;

		/// <summary>
		/// Null when the label manager is not an EntityManagerBase, and JobPortal and
		/// AddLabelerCommand then throw.
		/// </summary>
		protected EntityManagerBase ParentManager => this._labelManager as EntityManagerBase;

		protected IJobPortalEx JobPortal => this.ParentManager.JobPortal;

		#region Properties

		/// <summary>
		///   Gets the commands defined by this service.
		/// </summary>
		public CommandArray AllCommands => this.allCommands;

		#endregion

		/// <summary>
		///   Adds the commands for the command list.
		/// </summary>
		public abstract void AddCommands();

		/// <summary>
		///   Adds a command to the command list of this labeler and of the parent manager.
		/// </summary>
		/// <param name="licenseCat"> License category the command requires. </param>
		/// <param name="command"> Command to add. </param>
		public virtual void AddLabelerCommand(LicenseCategory licenseCat, Command command) {
			// The command goes into both lists under the same license category, so the parent
			// manager can route it as well.
			this.AllCommands.LicensedAdd(licenseCat, command);
			this.ParentManager.AllValidCommands.LicensedAdd(licenseCat, command);
		}

		/// <summary>
		///   Returns all jobs affected by running the given command.
		/// </summary>
		/// <param name="cmd"> Command to look at. </param>
		/// <returns> Any valid IJob. </returns>
		public virtual IEnumerable<IJob> AffectedJobs(Command cmd) {
			// By default only the current job is affected; override this when a command reaches
			// other jobs.
			yield return this.JobPortal.Job;
		}

		/// <summary>
		///   JobPortalEX reports an EntityChanged from Scripting
		/// </summary>
		/// <param name="changedToken"> the changed entity </param>
		public virtual void JobEntityChanged(IEntityChangeToken changedToken) {
		}

		/// <summary>
		///   Send the labeler a command that was created by the JobPortalEx.
		///   The JobPortal currently returns commands from IScript objects, but
		///   may do so in the future for other code based commands.
		/// </summary>
		/// <param name="cmd"> a command to be routed to me </param>
		public virtual void AddInjectedCommand(Command cmd) {
		}

		/// <summary>
		///   Adds all the sub-managers that this labeling service relies on.
		/// </summary>
		public virtual void AddSubEntityManagers() {
		}

		/// <summary>
		///   Calls the initialize method for all the children of this entity.
		///   Should not be used except by an entity.
		///   Currently only two places call this - loadmanager and
		///   labeling services
		/// </summary>
		public virtual void InitializeDefaults() {
		}

		/// <summary>
		///   Sends input device events to the entity.
		/// </summary>
		/// <param name="info"> User input. </param>
		/// <returns> True if the event was handled, otherwise false. </returns>
		public virtual bool InputEvent(UserInput info) {
			// Returning false lets the event pass on to other handlers.
			return false;
		}

		/// <summary>
		///   Sends input device events to the entity.
		/// </summary>
		/// <param name="info"> User input. </param>
		/// <returns> True if the event was handled, otherwise false. </returns>
		public virtual bool MouseButton(UserInput info) {
			return false;
		}

		/// <summary>
		///   Determines if a particular entity is maintained by this object.
		/// </summary>
		/// <param name="entity"> Entity who should be maintained by this object. </param>
		/// <returns> True if the given entity is maintained by this object. </returns>
		public virtual bool IsMyEntity(IEntity entity) {
			// By default the labeler claims no entities.
			return false;
		}

		/// <summary>
		///   Gets the display properties for the entity that derive from DisplayPropertiesBase.
		/// </summary>
		/// <param name="entity"> Entity whose display properties are being accessed. </param>
		/// <returns> Display properties of this entity. </returns>
		public virtual DisplayPropertiesBase GetDisplayProperties(IEntity entity) {
			// Null means this labeler gives no display properties for the entity.
			return null;
		}

		/// <summary>
		///   Sets the properties for the given entity.
		/// </summary>
		/// <param name="entity"> Entity whose display properties are being set. </param>
		/// <param name="displayProperties"> Properties being set. </param>
		/// <returns> True if it was set. </returns>
		public virtual bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties) {
			return false;
		}

		/// <summary>
		///   Indicates whether or not the executing command is a command handled by this class.
		/// </summary>
		/// <param name="commandID"> Command ID to check. </param>
		/// <returns> True if I am. False if I'm not. </returns>
		public abstract bool IsMyCommand(int commandID);

		#region Abstract Methods

		/// <summary>
		///   Gets a value indicating whether or not this class is processing commands.
		/// </summary>
		/// <value>
		///   <c> true </c>
		///   if processing command; otherwise,
		///   <c> false </c>
		///   .
		/// </value>
		public abstract bool ProcessingCommand { get; }

		/// <summary>
		///   Notifies this class that it should process the command represented by the given ID.
		/// </summary>
		/// <param name="commandID"> Command ID to process. </param>
		/// <param name="viewType"> View resulting in the command. </param>
		/// <returns> True if the command is found and will be processed. </returns>
		public abstract bool RouteCommand(int commandID, ViewType viewType);

		/// <summary>
		///   Gets the next command step for the currently executing command.
		/// </summary>
		/// <returns> Command step. </returns>
		public abstract CommandStep GetNextCommandStep();

		/// <summary>
		///   Handles the results of a command step.
		/// </summary>
		/// <param name="step"> Resulting step. Must be valid input to receive. </param>
		/// <returns> True if the input is accepted. </returns>
		public abstract bool CommandStepUserResults(CommandStep step);

		/// <summary>
		///   Aborts the current command.
		/// </summary>
		/// <returns> True if it can be aborted now. False otherwise. A false means ask again later. </returns>
		public abstract bool AbortCommand();

		/// <summary>
		///   Updates the UI with clues so a user can input the correct command step.
		/// </summary>
		/// <param name="cmd"> Command to do the clue logic. </param>
		public abstract void UpdateUIClues(Command cmd);

		/// <summary>
		///   Gets the current command id.
		/// </summary>
		/// <value> The current command id. </value>
		public abstract int CurrentCommandID { get; }

		public virtual void OnCommandIsComplete() {
		}

		#endregion
	}
}
