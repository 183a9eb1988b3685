/*
 * Business component for saved Query entities. Before a save, ValidateForDatabaseUpdate requires a
 * non-empty name and, only when one is present, asks the QueryDAC whether it is unique; it reports
 * problems as broken rules rather than throwing. ExecuteCustomFunction checks the parameter types
 * for each CustomFunction value, and every branch delegates to the QueryDAC obtained by casting
 * the inherited DAC, either through small private wrappers or directly. Searches take a raw SQL
 * statement, optionally with DbParameter values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC.Exceptions;


namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    public class QueryBC: RootEntityBC<Query>
    {
        #region Constants and Enums

        /// <summary>
        /// Property name reported in broken rules and also passed as the message format argument.
        /// </summary>
        private readonly string _namePropertyName = "Name";
        /// <summary>
        /// Message keys handed to BrokenRule: one for a duplicate name, one for a missing name.
        /// </summary>
        private readonly string _queryModelNameNotUnique = "Validation_Format_FieldIsUnique";
        private readonly string _systemFieldRequired = "Validation_Format_FieldIsRequired";

        public enum CustomFunction
        {
            ExecuteSearch,
            GetAllSearchQueryIdsAndNames,
            GetSearchQueryIdsAndNamesByBusinessObjectMetadataId,
            IsQueryNameUnique,
            ExecuteSearchWithParameters

        } 

        #endregion


        /// <summary>
        /// The entity must be a Query, or query.Name throws. At most one rule is added, for Name. A
        /// missing name takes precedence, and the uniqueness lookup runs only when a name exists,
        /// so an empty name never reaches the DAC. An empty list means no rule was broken.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> validationErrors = new List<BrokenRule>();

            Query query = entity as Query;

            if (string.IsNullOrEmpty(query.Name))
            {
                validationErrors.Add(new BrokenRule(query, _namePropertyName, _systemFieldRequired, new string[] { _namePropertyName }));
    
            }
            else if (!MyDAC.IsQueryNameUnique(query))
            {
                // Reached when the name is present but the DAC reports it as not unique for this
                // query.
                validationErrors.Add(new BrokenRule(query, _namePropertyName, _queryModelNameNotUnique,  new string[] { _namePropertyName }));
                
            }
          
            return validationErrors;
        }
        
        /// <summary>
        /// Checks that the enum belongs to CustomFunction, then each branch verifies the argument
        /// count and types before casting. For example,
        /// GetSearchQueryIdsAndNamesByBusinessObjectMetadataId expects two Guids, metadata id first
        /// and user id second.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);

            object returnValue = null;

            switch ((CustomFunction) customFunction)
            {
                case CustomFunction.ExecuteSearch:
                    VerifyParameters<string>(customFunction, parameters);
                    returnValue = ExecuteSearch((string) parameters[0]); 
                    break;
                case CustomFunction.GetAllSearchQueryIdsAndNames:
                    VerifyParameters<Guid>(customFunction, parameters);
                    returnValue = GetAllSearchQueryIdsAndNames((Guid) parameters[0]); 
                    break;
                case CustomFunction.GetSearchQueryIdsAndNamesByBusinessObjectMetadataId:
                    VerifyParameters<Guid, Guid >(customFunction, parameters);
                    returnValue = GetSearchQueryIdsAndNamesByBusinessObjectMetadataId((Guid) parameters[0], (Guid) parameters[1]); 
                    break;
                case CustomFunction.IsQueryNameUnique:
                    VerifyParameters<Query>(customFunction, parameters);
                    returnValue = IsQueryNameUnique((Query) parameters[0]); 
                    break;
                case CustomFunction.ExecuteSearchWithParameters:
                    VerifyParameters<string, IEnumerable<DbParameter>>(customFunction, parameters);
                    // Unlike ExecuteSearch, this calls the DAC directly, passing the parameter
                    // collection with the SQL text.
                    returnValue = MyDAC.ExecuteSearch((string)parameters[0], (IEnumerable<DbParameter>)parameters[1]);
                    break;
                default:
                    // Reached only for a CustomFunction value with no case.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return returnValue;
        }
        private DataTable ExecuteSearch(string sqlStatement)
        {
            return MyDAC.ExecuteSearch(sqlStatement);
        }

        private IList<QueryHelper> GetAllSearchQueryIdsAndNames(Guid userId)
        {
            return MyDAC.GetAllSearchQueryIdsAndNames(userId);
        }

        /// <summary>
        /// The argument order matches the dispatcher's parameters[0] and parameters[1].
        /// </summary>
        private IList<QueryHelper> GetSearchQueryIdsAndNamesByBusinessObjectMetadataId(Guid metaId, Guid userId)
        {
            return MyDAC.GetSearchQueryIdsAndNamesByBusinessObjectMetadataId(metaId, userId);
        }

        private bool IsQueryNameUnique(Query query)
        {
            return MyDAC.IsQueryNameUnique(query);
        }

     
         // Properties


        
        private QueryDAC MyDAC { get{ return (QueryDAC) DAC;}}


        
      
    }
}
