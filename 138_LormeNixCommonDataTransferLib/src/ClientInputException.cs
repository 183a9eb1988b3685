using System;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// An exception intended to be caught by the client (e.g. UI) to
	/// convey some user action is needed in order to processing to
	/// continue.  If your code doesn't need specific interaction with
	/// the user, use the standard .NET Exception instead.
	/// </summary>
	public sealed class ClientInputException : Exception
	{
		/// <summary>
		/// ClientInputException constructor.
		/// </summary>
		public ClientInputException( string message )
			: base( message )
		{
		}
	}
}
