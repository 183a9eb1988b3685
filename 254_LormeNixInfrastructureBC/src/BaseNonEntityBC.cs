using System; using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Validation;


namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Base for controllers that are not tied to an entity. It starts on
	/// DataContextBuilder.DefaultContext.
	/// </summary>
	public abstract class BaseNonEntityBC : INonEntityBC
	{
		private IDataContext _context = DataContextBuilder.DefaultContext;

		#region Public Properties
		public virtual IDataContext DataContext 
		{
			get
			{
				return _context;
			}
			set
			{
				// A null context is refused, so derived setters never rebuild a DAC around null.
				if (value == null)
					throw new ArgumentNullException("DataContext");
				_context = value; 
			}
		}
		#endregion Public Properties

		#region INonEntityBC Members

		public abstract object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters);
		#endregion

		/// <summary>
		/// Method that handles exceptions.
		/// Log exception message to exception log.
		/// Create break rule object and return it.
		/// </summary>
		/// <param name="ex">Exception object</param>
		/// <returns>Return BreakRule object.</returns>
		protected BrokenRule HandleException(Exception ex)
		{
			// Logs the description and returns a BrokenRule, so callers get failures as data
			// rather than as exceptions.
			string exceptionDescription = LormeNix.Foundation.Core.Exceptions.ExceptionHelper.GetExceptionDescription(ex) as string;
            SuiteLogger.Instance.WriteError(exceptionDescription, null);
			return new BrokenRule(ex);
		}
	}
}
