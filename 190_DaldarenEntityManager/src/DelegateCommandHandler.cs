using Daldaren.ServiceInterfaces;
using Daldaren.Shared;


namespace Daldaren.EntityManager
{
	#region public abstract class DelegateCommandHandler
    /// <summary>
    /// Allows the derived type to set hooks for command handling operation handlers (rather than use of a switch statement).
    /// The derived types typically uses objects containing members with a delegates as a means of defining the 
    /// command state and handlers for interaction with the base handler (i.e. a nested switch statemement at it's best).
    /// The code typically becomes verbose, but it's vey clear what's it's doing when it finishes.
    /// </summary>
    public abstract class DelegateCommandHandler : CommandHandler
	{
		#region custom delegate declarations
        public delegate CommandStep NextCommandStepDelegate();
        public delegate bool CommandStepUserResultsDelegate(CommandStep step);
        public delegate bool LeftMouseButtonDelegate(UserInput info);
        public delegate bool RightMouseButtonDelegate(UserInput info);
        public delegate bool MoveMouseDelegate(UserInput info);
        public delegate bool BackspaceDelegate(UserInput info);
        public delegate bool AbortCommandDelegate();
		#endregion

        #region private variable declarations
		/// <summary>
		/// Any handler left null makes the matching override fall back to an empty step or false,
		/// so a derived type wires only the events it cares about.
		/// </summary>
		private NextCommandStepDelegate _nextCommandStepHandler;
		private CommandStepUserResultsDelegate _commandStepUserResultsHandler;
		private LeftMouseButtonDelegate _leftMouseButtonHandler;
		private RightMouseButtonDelegate _rightMouseButtonHandler;
		private MoveMouseDelegate _moveMouseHandler;
		private BackspaceDelegate _backspaceHandler;
		private AbortCommandDelegate _abortCommandHandler;
        #endregion

        #region public properties
		public NextCommandStepDelegate NextCommandStepHandler
		{
			get
			{
				return this._nextCommandStepHandler;
			}
			set
			{
				this._nextCommandStepHandler = value;
			}
		}
		public CommandStepUserResultsDelegate CommandStepUserResultsHandler
		{
			get
			{
				return this._commandStepUserResultsHandler;
			}
			set
			{
				this._commandStepUserResultsHandler = value;
			}
		}
		public LeftMouseButtonDelegate LeftMouseButtonHandler
		{
			get
			{
				return this._leftMouseButtonHandler;
			}
			set
			{
				this._leftMouseButtonHandler = value;
			}
		}
		public RightMouseButtonDelegate RightMouseButtonHandler
		{
			get
			{
				return this._rightMouseButtonHandler;
			}
			set
			{
				this._rightMouseButtonHandler = value;
			}
		}
		public MoveMouseDelegate MoveMouseHandler
		{
			get
			{
				return this._moveMouseHandler;
			}
			set
			{
				this._moveMouseHandler = value;
			}
		}
		public BackspaceDelegate BackspaceHandler
		{
			get
			{
				return this._backspaceHandler;
			}
			set
			{
				this._backspaceHandler = value;
			}
		}
		public AbortCommandDelegate AbortCommandHandler
		{
			get
			{
				return this._abortCommandHandler;
			}
			set
			{
				this._abortCommandHandler = value;
			}
		}
		#endregion

        #region constructor
		/// <summary>
        /// Initializes the DelegateCommandHandler object.
        /// </summary>
        /// <param name="commandID">the command the delegates are for</param>
		public DelegateCommandHandler(int commandID)
			: base(commandID)
		{
		}
        #endregion
        
        #region public member functions
        /// <summary>
        /// returns the next command step via the NextCommandStepHandler, if defined.
        /// </summary>
        /// <returns></returns>
		public override CommandStep GetNextCommandStep()
		{
			// With no handler set, an empty step is returned instead of null, so callers need no
			// null check.
			if (this._nextCommandStepHandler != null)
				return this._nextCommandStepHandler();
            return new CommandStep();
		}

        /// <summary>
        /// processes the user results via the CommandStepUserResultsHandler, if defined.
        /// </summary>
        /// <param name="step"></param>
        /// <returns>true if results processed</returns>
		public override bool CommandStepUserResults(CommandStep step)
		{
			// Without a handler, results are reported as not processed.
			if (this._commandStepUserResultsHandler != null)
				return this._commandStepUserResultsHandler(step);
            return false;
		}	

        /// <summary>
        /// calls the LeftMouseButton or the RightMouseButton handler for the specified left or right mouse button
        /// depending on the input received respectively.
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if input event was processed</returns>
		public override bool MouseButton(UserInput info)
        {
            // The left button is tested first, so input with both buttons down goes only to the
            // left handler, and the right handler never sees it.
            if (info.LeftButtonDown)
            {
                if (this._leftMouseButtonHandler != null)
                    return this._leftMouseButtonHandler(info);
            }
            else if (info.RightButtonDown)
            {
                if (this._rightMouseButtonHandler != null)
                    return this._rightMouseButtonHandler(info);
            }
            // Reached for no button, a button without a handler, or middle-button input, all
            // reported as unused.
            return false;
		}

        /// <summary>
        /// calls the MoveMouseHandler for the input received in info.
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if input was processed</returns>
        public override bool MouseMove(UserInput info)
        {
            if (this._moveMouseHandler != null)
                return this._moveMouseHandler(info);
            return false;
        }

        /// <summary>
        /// calls the BackspaceHandler for the input received in info.
        /// </summary>
        /// <param name="info"></param>
        /// <returns>true if input was processed</returns>
		public override bool BackspaceEvent(UserInput info)
		{			
			if (this._backspaceHandler != null)
				return this._backspaceHandler(info);
            return false;
		}

        /// <summary>
        /// calls the AbortCommandHandler.
        /// </summary>
        /// <returns></returns>
        public override bool AbortCommand()
        {
            // False without a handler means the abort is refused, so the assistant manager keeps
            // the command open.
            if (this._abortCommandHandler != null)
                return this._abortCommandHandler();
            return false;
        }
        #endregion
    }
    #endregion
}
