using System;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.UniversalTrussGrouping;

namespace Daldaren.Entity
{
    // The production truss of a modelled truss, as part 186's truss drawing fetches it: written from
    // its caller and from the truss grouping the truss takes part in (part 204's truss header and
    // part 004's outlooker truss are their own production truss).
    public abstract partial class TrussEntity
    {
        /// <summary>
        /// The ID of the truss that is built for this one: the truss of its production group whose
        /// design is the production truss; the truss's own ID when it is not grouped for production
        /// or its group has none.
        /// </summary>
        public Guid ProductionTrussID
        {
            get
            {
                ITrussGroupEntity group = (this as IGroupedTruss)?.ParentProductionTrussGroup;
                if (group?.ContainedTrusses != null)
                {
                    foreach (IEntity truss in group.ContainedTrusses)
                    {
                        if ((truss as IExposesMemberProblem)?.MemberProblem is ITrussDesignData design && design.IsProductionTruss)
                            return truss.ID;
                    }
                }
                return ID;
            }
        }
    }
}
