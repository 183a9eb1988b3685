using System;

namespace LormeNix.Materials.Security
{
	/// <summary>
	/// An exception thrown when an unlicensed user tries to use a licensed feature.
	/// </summary>
	public class LicenseFailedException : Exception
	{
		/// <summary>
		/// Used by the parameterless constructor, so callers that give no message all share this
		/// one text.
		/// </summary>
		private static string DefaultMessage { get { return "License Failed."; } }


		/// <summary>
		/// Constructs a new <see cref="LicenseFailedException"/>.
		/// </summary>
		public LicenseFailedException()
			: base(DefaultMessage)
		{
		}


		/// <summary>
		/// Constructs a new <see cref="LicenseFailedException"/>.
		/// </summary>
		/// <param name="message">The message to be passed to the <see cref="Exception"/> base class.</param>
		public LicenseFailedException(string message)
			: base(message)
		{
		}
	}
}
