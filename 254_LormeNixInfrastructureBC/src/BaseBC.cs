/*
 * Base for business controllers. It holds the data context and supplies empty validators and no-op
 * before and after hooks for insert, update and delete, which derived controllers override. It
 * also provides helpers that check the argument arrays passed to custom functions. The context
 * starts as DataContextBuilder.DefaultContext and cannot be set to null. HandleException logs an
 * exception and wraps it in a BrokenRule, so the save pipelines can report failures as data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Infrastructure.BC
{
    public abstract class BaseBC : IBusinessController, ISupportsDataContext
    {
        #region private fields     -----------------------------------------------
        /// <summary>
        /// The generic subclass's constructor reads this value to choose its DAC, so it must be set
        /// before any derived constructor body runs.
        /// </summary>
        private IDataContext _context = DataContextBuilder.DefaultContext;
        #endregion


        #region protected methods  -----------------------------------------------

        protected void VerifyCustomFunction<T>(System.Enum customFunction)
        {
            ParameterVerifier.VerifyEnumType<T>(customFunction);
        }

        /// <summary>
        /// Requires exactly one argument. A null argument passes, and `is T` also accepts
        /// subclasses of T. For VerifyParameters&lt;string&gt;, both {null} and {"x"} pass, while
        /// {5} throws ArgumentException.
        /// </summary>
        protected void VerifyParameters<T>(System.Enum customFunction, object[] parameters)
        {
            if (parameters == null || parameters.Length != 1)
	        {
		        throw new ArgumentException(string.Format("Custom Function {0} has to be given 1 parameter",customFunction));
	        }

            if (parameters[0] != null && !(parameters[0] is T))
	        {
		        throw new ArgumentException(string.Format("Custom Function {0} parameter 1 has to be a {1}",customFunction, typeof(T).Name));
	        }
        }

        /// <summary>
        /// Applies the same checks to two arguments, each tested against its own type; the messages
        /// number positions from 1.
        /// </summary>
        protected void VerifyParameters<TOne, TTwo>(System.Enum customFunction, object[] parameters)
        {
            if (parameters == null || parameters.Length != 2)
            {
                throw new ArgumentException(string.Format("Custom Function {0} has to be given 2 parameters", customFunction));
            }

            if (parameters[0] != null && !(parameters[0] is TOne))
            {
                throw new ArgumentException(string.Format("Custom Function {0} parameter 1 has to be a {1}", customFunction, typeof(TOne).Name));
            }

            if (parameters[1] != null && !(parameters[1] is TTwo))
            {
                throw new ArgumentException(string.Format("Custom Function {0} parameter 2 has to be a {1}", customFunction, typeof(TTwo).Name));
            }
        }

        protected void VerifyParameters<TOne, TTwo, TThree>(System.Enum customFunction, object[] parameters)
        {
            if (parameters == null || parameters.Length != 3)
            {
                throw new ArgumentException(string.Format("Custom Function {0} has to be given 3 parameters", customFunction));
            }

            if (parameters[0] != null && !(parameters[0] is TOne))
            {
                throw new ArgumentException(string.Format("Custom Function {0} parameter 1 has to be a {1}", customFunction, typeof(TOne).Name));
            }

            if (parameters[1] != null && !(parameters[1] is TTwo))
            {
                throw new ArgumentException(string.Format("Custom Function {0} parameter 2 has to be a {1}", customFunction, typeof(TTwo).Name));
            }

            if (parameters[2] != null && !(parameters[2] is TThree))
            {
                throw new ArgumentException(string.Format("Custom Function {0} parameter 3 has to be a {1}", customFunction, typeof(TThree).Name));
            }
        }

        /// <summary>
        /// Unlike the generic overloads, this one compares GetType() for exact equality, so an
        /// instance of a subclass fails. The message reports the zero-based index: a wrong second
        /// argument is reported as parameter 1.
        /// </summary>
        protected void VerifyParameters(System.Enum customFunction, object[] parameters, params System.Type[] parameterTypes)
        {
            if (parameters == null || parameterTypes == null || parameters.Length != parameterTypes.Length)
            {
                throw new ArgumentException(string.Format("Custom Function {0} is not valid since parameters do not equal parameter types in length", customFunction));
            }

            for (int parameterCounter = 0; parameterCounter < parameters.Length; parameterCounter++)
            {
                if (parameters[parameterCounter] != null && parameters[parameterCounter].GetType() != parameterTypes[parameterCounter])
                {
                    throw new ArgumentException(string.Format("Custom Function {0} parameter {1} has to be a {2}", customFunction, parameterCounter, parameterTypes[parameterCounter].Name));
                }
            }
        }

        protected void VerifyNotImplementedFunction(System.Enum customFunction)
        {
            // Throws unconditionally, naming the custom function and the controller's runtime
            // type.
            throw new NotImplementedException(string.Format("Custom Function {0} not implemented by {1}", customFunction, this.GetType().Name));
        }
        /// <summary>
        /// Before-hooks return nothing, while after-hooks and validators return rules. The defaults
        /// return empty lists, so the pipelines go on to the next stage.
        /// </summary>
        protected virtual void BeforeDatabaseUpdate(BaseEntity entity) { }

        protected virtual IEnumerable<BrokenRule> AfterDatabaseUpdate(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }

        public virtual List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }

        protected virtual void BeforeDatabaseDelete(BaseEntity entity) { }

        protected virtual IEnumerable<BrokenRule> AfterDatabaseDelete(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }
        public virtual List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }

        protected virtual void BeforeDatabaseInsert(BaseEntity entity) { }

        protected virtual IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }

        public virtual List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return new List<BrokenRule>();
        }

        /// <summary>
        /// Protected companion to the public insert validator that also receives the parent type,
        /// parent Id and optional DatabaseId; the generic Insert runs both.
        /// </summary>
        protected virtual List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity, Type parentType, Guid parentId, long? parentDatabaseId = null)
        {
            return new List<BrokenRule>();
        }

        protected BrokenRule HandleException(Exception ex)
        {
            // Writes the exception's description to the log, then returns a BrokenRule built from
            // the exception for the caller to add to its results.
            SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex), null);

            return new BrokenRule(ex);
        }
        #endregion


        #region ctor/dtor/IBusinessController        -----------------------------
        internal static DateTime GetUtcDateTime()
        {
            return DateTime.UtcNow;
        }

        public virtual IDataContext DataContext
        {
            get { return _context; }
            set
            {
                // The generic subclass overrides this setter to run this null check first and then
                // look its DAC up again.
                if (value == null)
                {
                    throw new ArgumentNullException("DataContext");
                }
                _context = value;
            }
        } 
        #endregion
    }
}
