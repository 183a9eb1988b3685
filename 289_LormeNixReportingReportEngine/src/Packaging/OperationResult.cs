using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Represents the result of running a packaged operation.
	/// </summary>
	public class OperationResult
	{
		#region Public Methods
		internal static OperationResult CreateOkResult()
		{
			// The cast selects the params overload so that a null array is passed, which results
			// in no messages.
			return CreateOkResult( (string[])null );
		}

		internal static OperationResult CreateOkResult( params string[] messages )
		{
			return CreateResult( true, messages );
		}

		internal static OperationResult CreateOkResult( IList<string> list )
		{
			return CreateResult( true, list == null ? null : list.ToArray() );
		}

		internal static OperationResult CreateFailedResult()
		{
			return CreateFailedResult( (string[])null );
		}

		internal static OperationResult CreateFailedResult( params string[] messages )
		{
			return CreateResult( false, messages );
		}

		internal static OperationResult CreateFailedResult( IList<string> list )
		{
			return CreateResult( false, list == null ? null : list.ToArray() );
		}

		/// <summary>
		/// A null message list leaves the result with no messages; the output file list always
		/// starts empty.
		/// </summary>
		private static OperationResult CreateResult( bool status, IList<string> messages )
		{
			OperationResult result = new OperationResult( status );
			if ( messages != null )
				result.MessageList.AddRange( messages );
			return result;
		}
        #endregion Public Methods

        #region Internal Methods
        private OperationResult( bool status )
		{
			_finalStatus = status;
			_outputFileNames = new List<string>();
			_messages = new List<string>();
		}

		/// <summary>
		/// Indicates whether the operation completed successfully or not.
		/// </summary>
		public bool OK
		{
			get { return _finalStatus; }
		}

		/// <summary>
		/// Indicates whether the operation failed or not.
		/// </summary>
		public bool Failed
		{
			get { return !_finalStatus; }
		}

		/// <summary>
		/// Returns the operation messages list.
		/// </summary>
		public IReadOnlyCollection<string> Messages
		{
			get { return _messages; }
		}

		/// <summary>
		/// Returns the name of a created output file.  (Includes the given name only, not any path.)
		/// </summary>
		public string OutputFileName
		{
			get { return _outputFileName; }
			internal set { _outputFileName = value; }
		}

		/// <summary>
		/// Returns a list of created output file name(s) separately created.  (These names include the given names only, not any path.)
		/// </summary>
		public IReadOnlyList<string> OutputFileNames
		{
			get { return _outputFileNames; }
		}

		// for internal package server use
		internal void SetFailed()
		{
			FinalStatus = false;
		}

		internal void InsertMessage( string message )
		{
			InsertMessages( message );
		}

		/// <summary>
		/// Each message goes in at index i, so the group keeps its order and the whole group lands
		/// ahead of the existing messages.
		/// </summary>
		internal void InsertMessages( params string[] messages )
		{
			if ( messages != null )
				for ( int i = 0; i < messages.Length; i++ )
					MessageList.Insert( i, messages[i] );
		}

		internal void AppendMessages( params string[] messages )
		{
			if ( messages != null )
				MessageList.AddRange( messages );
		}

		internal void AddOutputFileNames( params string[] outputFileNames )
		{
			if ( outputFileNames != null )
				_outputFileNames.AddRange( outputFileNames );
		}

		/// <summary>
		/// The heading is added only when non-empty. A later non-empty file name replaces the
		/// current one, and any failure makes the combined result fail; a success never resets a
		/// failure.
		/// </summary>
		internal void CombineResults( OperationResult newResults, string heading = null )
		{
			if ( !String.IsNullOrEmpty(heading) )
				MessageList.Add( heading );

			MessageList.AddRange( newResults._messages );

			if ( !String.IsNullOrEmpty(newResults.OutputFileName) )
				OutputFileName = newResults.OutputFileName;

			if ( newResults.OutputFileNames.Count > 0 )
				_outputFileNames.AddRange( newResults.OutputFileNames );

			if ( newResults.Failed )
				FinalStatus = false;
		}
		#endregion Internal Methods

		#region Private Members
		private bool FinalStatus
		{
			get { return _finalStatus; }
			set { _finalStatus = value; }
		}

		private List<string> MessageList
		{
			get { return _messages; }
		}
		#endregion Private Members

		private bool          _finalStatus;
		private string        _outputFileName;
		private List<string>  _outputFileNames;
		private List<string>  _messages;
	}
}
