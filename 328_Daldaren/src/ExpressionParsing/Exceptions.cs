using System;


namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Description of the exception thrown when there is a problem resolving the circular dependency between two or more named expressions or parameters
	/// </summary>
	public class CircularDependencyException : ApplicationException
	{
		/// <summary>
		/// Holds the name given when the exception was created; it is exposed read-only so handlers
		/// can tell which member formed the cycle.
		/// </summary>
		protected string _memberName;

		/// <summary>
		/// Name of the member with the circular dependency
		/// </summary>
		public string MemberName{get{return _memberName;}}

		public CircularDependencyException(string msg, string memberName) : base(msg)
		{
			_memberName = memberName;
		}

	}

	/// <summary>
	/// Description of the exception thrown when there exists duplicate expression names
	/// </summary>
	public class DuplicateNameException : ApplicationException
	{
		protected string _name;

		/// <summary>
		/// The name that is duplicated
		/// </summary>
		public string DuplicateName{get{return _name;}}

		/// <summary>
		/// The name is stored apart from the message so callers can find the duplicate without
		/// parsing text.
		/// </summary>
		public DuplicateNameException(string msg, string name) : base(msg)
		{
			_name = name;
		}
	}

	/// <summary>
	/// Description of the exception thrown when invalid text is given to the parser
	/// </summary>
	public class InvalidTextException : ApplicationException
	{
		protected string _originalText;
		protected string _errorText;

		/// <summary>
		/// The original text passed to the parser.
		/// </summary>
		public string OriginalText{get{return _originalText;}}


		/// <summary>
		/// The erroneous portion of the original text that caused the error, resulting in the exception being thrown.
		/// </summary>
		public string ErrorText{get{return _errorText;}}

		/// <summary>
		/// The argument order is original, error, then message, which differs from the other
		/// exceptions where the message comes first.
		/// </summary>
		public InvalidTextException(string original, string error, string msg) : base(msg)
		{
			_originalText = original;
			_errorText = error;
		}
	}
}
