using System;
using LormeNix.ManagementApp.Interfaces.CompanyImport;

namespace LormeNix.Management.Integration.CompanyImport
{
	/// <summary>
	/// Information about a company import error.
	/// </summary>
	[Serializable]
	public sealed class CompanyImportError : ICompanyImportError
	{
		/// <summary>
		/// All values are fixed at construction, so an error record cannot be changed once created.
		/// </summary>
		private readonly CompanyImportErrorType _errorType;
		private readonly Exception _innerException;
		private readonly string _additionalInformation;

		/// <summary>
		/// The type of error on company import.
		/// </summary>
		public CompanyImportErrorType ErrorType
		{
			get { return _errorType; }
		}

		/// <summary>
		/// The Exception received interacting with the Company LormeNix API which will generally provide details of the problem encountered during the import process.
		/// </summary>
		public Exception InnerException
		{
			get { return _innerException; }
		}

		/// <summary>
		/// Additional information about the error if required.
		/// </summary>
		public string AdditionalInformation
		{
			get { return _additionalInformation; }
		}

		/// <summary>
		/// Initializes a new instance of the CompanyImportError class.
		/// </summary>
		/// <param name="errorType">The company import error type.</param>
		/// <param name="innerException">The Exception received when getting or setting a value.</param>
		/// <param name="additionalInformation">Any additional information.</param>
		public CompanyImportError(CompanyImportErrorType errorType, Exception innerException, string additionalInformation)
		{
			_errorType = errorType;
			// May be null when the error did not come from an exception.
			_innerException = innerException;
			_additionalInformation = additionalInformation;
		}
	}
}
