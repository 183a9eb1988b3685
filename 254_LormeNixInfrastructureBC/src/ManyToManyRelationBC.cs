using System; using LormeNix.Foundation.Core;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// Business controller for many to many relations, can be used to retrieve the entities
    /// </summary>
    public class ManyToManyRelationBC : RootEntityBC<ManyToManyRelation>
    {
        /// <summary>
        /// Custom functions
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Get Many To Many Entity By Container Id
            /// </summary>
            GetManyToManyEntityByContainerId
        }

        /// <summary>
        /// Handles custom functions
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The foreign-enum check is done here, so the typed overload assumes a correct enum.
            VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            if (customFunction == CustomFunction.GetManyToManyEntityByContainerId)
            {
                // Exactly two parameters are expected, in order: the container Guid and the
                // AssociateChildrenAttribute.
                Type[] paramTypes = new Type[] { typeof(Guid), typeof(AssociateChildrenAttribute) };
                VerifyParameters(customFunction, parameters, paramTypes);
                Guid containerId = (Guid)parameters[0];
                AssociateChildrenAttribute childrenAssociation = (AssociateChildrenAttribute)parameters[1];
                result = ((ManyToManyRelationDAC)base.DAC).GetManyToManyEntityIdsByContainerId(containerId, childrenAssociation);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }

            return result;
        }

        /// <summary>
        /// Deletes the relation to the connected entities
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override List<BrokenRule> Delete(BaseEntity entity)
        {
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            try
            {
                // The as-cast gives null for any other entity type, and the DAC receives that
                // null.
                ManyToManyRelation relation = entity as ManyToManyRelation;

                ((ManyToManyRelationDAC)base.DAC).DeleteRelation(relation);
            }
            catch (Exception ex)
            {

                // The failure is logged and returned as a broken rule. It is not rethrown.
                brokenRuleList.Add(this.HandleException(ex));
            }

            return brokenRuleList;
        }

        /// <summary>
        /// Updates the relation to multiple entities, handles the insert and delete.
        /// 
        /// The passed in object should be the relation object, containing the parent and multiple children ids (as entity here)
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override List<BrokenRule> Update(BaseEntity entity)
        {
            // The relation carries the parent and every child id. The DAC works out inserts and
            // deletes from that set.
            List<BrokenRule> brokenRuleList = new List<BrokenRule>();
            try
            {
                ManyToManyRelation relation = entity as ManyToManyRelation;

                ((ManyToManyRelationDAC)base.DAC).UpdateRelations(relation);
            }
            catch (Exception ex)
            {

                brokenRuleList.Add(this.HandleException(ex));
            }

            return brokenRuleList;
        }

        /// <summary>
        /// Gets the relation information.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override GetUpdateInformationResponse GetUpdateInformation(GetUpdateInformationRequest request)
        {
            // Goes straight to the DAC and skips any base-class handling.
            return base.DAC.GetUpdateInformation(request);
        }
    }
}
