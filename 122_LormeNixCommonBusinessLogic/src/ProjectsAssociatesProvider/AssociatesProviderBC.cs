/*
 * Non-entity business logic that gathers associates of several types in one read.
 * AssociatesProviderDAC returns a reader with one result set per requested type, and each set is
 * parsed by the business class mapped to that type's name. The result maps each Type to the object
 * that class produced.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.DataAccess.ProjectsAssociatesProvider;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider
{
    [NonEntityBC]
    public class AssociatesProviderBC: BaseNonEntityBC
    {
        AssociatesProviderDAC _dac;

        #region CustomFunction
        public enum CustomFunction
        {
            GetAssociates
        }

        #endregion

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Casts straight to CustomFunction. Any value other than GetAssociates returns null.
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetAssociates:
                    // Expects a Type array first and an ISupplyAssociatesParameter second.
                    result = this.GetAssociates((Type[])parameters[0], (ISupplyAssociatesParameter)parameters[1]);
                    break;
                default:
                    break;
            }

            return result;
        }



        public AssociatesProviderBC()
        {
            ResetDAC();
        }

        void ResetDAC()
        {
            _dac = new AssociatesProviderDAC(this.DataContext);
        }

        Dictionary<Type,Object> GetAssociates(Type[] associateTypes, ISupplyAssociatesParameter associatesParameter)
        {
            Dictionary<Type, Object> associatesDictionary = new Dictionary<Type, object>();
            try
            {
                // Rebuilds the DAC on the current DataContext before every read.
                ResetDAC();
                using (Infrastructure.DAC.TypedDataReader list = _dac.ExecuteReader(associateTypes, associatesParameter))
                {
                    // Result sets are consumed in the order of associateTypes, so the reader's
                    // sets must come in that same order; NextResult advances after each type. A
                    // type listed twice makes Dictionary.Add throw ArgumentException.
                    foreach(Type type in associateTypes)
                    {
                        IAssociatesProviderBC associateBC = BCMapper.Instance.GetBC(this.DataContext, type.Name) as IAssociatesProviderBC;

                        // If the mapped business class is missing or does not implement
                        // IAssociatesProviderBC, an exception is thrown and the whole call fails.
                        if (associateBC == null)
                            throw new Exception(type.ToString() + "should implement interface IAssociateProviderBC");

                        associatesDictionary.Add(type, associateBC.GetPropertiesOfAssociate(list, associatesParameter.OwnerType));
                        list.NextResult();
                    }
                 }
            }
            catch (Exception ex)
            {
                // The exception goes to ExceptionHelper and is then rethrown with its original
                // stack trace. By this point the using block has disposed the reader.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return associatesDictionary;
        }
    }
}
