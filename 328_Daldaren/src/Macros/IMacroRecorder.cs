namespace Daldaren.Macros
{
	/// <summary>
	/// Used to assist in saving a macro.
	/// </summary>
	public interface IMacroRecorder
	{
		#region Recorder Interaction Methods
		#region external interaction
		#endregion //external interaction
		#region internal interaction

		/// <summary>
		/// Adds the dialog state to the macro being recorded.
		/// </summary>
		void Record(DialogState dialogState);

        /// <summary>
        /// Records a free-text diagnostic entry with the macro.
        /// </summary>
        void Record(string diagnostic);
		#endregion //internal interaction
		#endregion //Recorder Interaction Methods
	}
}
