/*
 * Business component for a user's navigational filters. It adds one custom function that inserts a
 * multi-family filter through the typed DAC and returns nothing. New filters created under a
 * parent take the parent's id as UsersId.
 */
using System;
using LormeNix.Infrastructure.BC;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    public class UserSelectedNavigationalFilterBC : RootEntityBC<UserSelectedNavigationalFilter>
    {
        public UserSelectedNavigationalFilterBC()
        {
        }

        public enum CustomFunction
        {
            /// <summary>
            /// Adds the default multi-family filter for a user (parameter: the user id).
            /// </summary>
            InsertMultiFamilyFilter
        }

        /// <summary>
        /// Casts the inherited DAC to reach filter-specific queries.
        /// </summary>
        private UserSelectedNavigationalFilterDAC MyDAC
        {
            get { return (UserSelectedNavigationalFilterDAC)DAC; }
        }

        public override object ExecuteCustomFunction(Enum customFunction, params object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            switch ((CustomFunction)customFunction)
            {
                case CustomFunction.InsertMultiFamilyFilter:
                    VerifyParameters<Guid>(customFunction, parameters);
                    // The insert happens entirely in the DAC, and no entity is returned to the
                    // caller.
                    MyDAC.InsertMultiFamilyFilter((Guid)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            // Always null, even after a successful insert.
            return null;
        }

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            UserSelectedNavigationalFilter newEntity = new UserSelectedNavigationalFilter();
            // The parent must be non-null; its Id becomes UsersId.
            newEntity.UsersId = parent.Id;
            return newEntity;
        }
    }
}
