using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.ProjectsAssociatesProvider
{
    /// <summary>
    /// The associates the projects screens (part 182) offer beside an entity: for each type asked
    /// for (cutting and labour cost schemes, customers, sales delivery areas, transaction statuses,
    /// ...), what that type's business controller reads of it for the owner the parameter
    /// describes. The reads go through <see cref="AssociatesProviderBC"/> (part 122), which runs
    /// every type's statement in one batch and hands each result set to its type's controller.
    /// </summary>
    public static class AssociatesProvider
    {
        /// <summary>
        /// Gives each type asked for, in the order given, with the associates its controller read
        /// (the value's shape is the controller's: id and value pairs, or a name and its models).
        /// The values are dynamic: each caller takes the value of the type it asked for as the
        /// shape it knows (a transaction status node takes its statuses' pairs directly).
        /// </summary>
        public static Dictionary<Type, dynamic> GetAssociates(IEnumerable<Type> associateTypes, ISupplyAssociatesParameter associatesParameter)
        {
            if (associateTypes == null)
            {
                throw new ArgumentNullException(nameof(associateTypes));
            }

            if (associatesParameter == null)
            {
                throw new ArgumentNullException(nameof(associatesParameter));
            }

            Type[] types = associateTypes.ToArray();
            if (types.Length == 0)
            {
                return new Dictionary<Type, dynamic>();
            }

            var transactionManager = new TransactionManager(DataContextBuilder.DefaultContext);
            return (Dictionary<Type, dynamic>)transactionManager.ExecuteMethodInNonEntityBC(
                typeof(AssociatesProviderBC).Name,
                AssociatesProviderBC.CustomFunction.GetAssociates,
                new object[] { types, associatesParameter });
        }
    }
}
