namespace LormeNix.Reporting.Helper.HeadlessProcessing
{
	/// <summary>
	/// Event arguments for the various headless state changed events.
	/// </summary>
	public class HeadlessStateChangedEventArgs
	{
		/// <summary>
		/// The flag is captured when the event is raised, so handlers see the state at that moment
		/// even if it changes later.
		/// </summary>
		bool _headlessProcessingEnabled;

		/// <summary>
		/// Initializes the event args.
		/// </summary>
		/// <param name="headlessProcessingEnabled">Whether headless processing is enabled</param>
		public HeadlessStateChangedEventArgs(bool headlessProcessingEnabled)
		{
			_headlessProcessingEnabled = headlessProcessingEnabled;
		}

		#region Properties

		/// <summary>
		/// Indicates whether headless processing is enabled.
		/// </summary>
		public bool HeadlessProcessingEnabled
		{
			get { return _headlessProcessingEnabled; }
		}

		#endregion
	}
}
