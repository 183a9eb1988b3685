/*
 * Inserts work assignments and answers custom queries and notification commands about them through
 * WorkAssignmentDAC. Insert wraps a custom DAC insert between the before and after insert hooks
 * and turns any exception into a broken rule instead of throwing. Custom functions are checked
 * against this class's CustomFunction enum, their parameters are verified by type and position,
 * and then they run. The query functions turn a count of days into a cutoff date of today minus
 * that many days.
 */
namespace LormeNix.Common.BusinessLogic.WorkAssignments
{
    using System;
    using System.Collections.Generic;

    using LormeNix.Common.BusinessEntities;
    using LormeNix.Common.BusinessEntities.WorkAssignments;
    using LormeNix.Common.DataAccess.WorkAssignments;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// WorkAssignment BC
    /// </summary>
    public class WorkAssignmentBC : RootEntityBC<WorkAssignment>
    {
        /// <summary>
        /// Inserts the specified base entity.
        /// </summary>
        /// <param name="entity">The base entity.</param>
        /// <returns>Returns broken rules.</returns>
        public override List<BrokenRule> Insert(BaseEntity entity)
        {
            // Collects rules returned by the after insert hook, or the rule produced by a caught
            // exception.
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // Any exception from the hooks or the insert is caught and turned into a broken rule.
            try
            {
                // Runs before the DAC insert. If it throws, the insert is skipped.
                this.BeforeDatabaseInsert(entity);
                ((WorkAssignmentDAC)this.DAC).CustomInsert((WorkAssignment)entity);
                // Runs only after the insert has succeeded.
                brokenRules.AddRange(this.AfterDatabaseInsert(entity));
            }
            catch (Exception ex)
            {
                brokenRules.Add(HandleException(ex));
            }

            return brokenRules;
        }

        /// <summary>
        /// Executes the custom function.
        /// </summary>
        /// <param name="customFunction">The custom function.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>An object.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Throws for an enum value that is not one of this class's CustomFunction values.
            this.VerifyCustomFunction<CustomFunction>(customFunction);

            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <returns>Work assignment entity.</returns>
        public static WorkAssignment CreateEntity()
        {
            return new WorkAssignment();
        }

        /// <summary>
        /// creates entity
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="associatedObjectDbId">associated object db id</param>
        /// <param name="associatedObjectType">associated object type</param>
        /// <returns>work assignment object</returns>
        public static WorkAssignment CreateEntity(Guid userId, long? associatedObjectDbId, WorkAssignmentAssociatedObjectType? associatedObjectType)
        {
            // The user becomes both the creator and the one the assignment is assigned from.
            WorkAssignment workAssignment = new WorkAssignment();
            workAssignment.CreatedById = userId;
            workAssignment.AssignedFromId = userId;
            workAssignment.AssociatedObjectDbId = associatedObjectDbId;
            // A null type becomes the enum value whose number is 0.
            workAssignment.AssociatedObjectType = (WorkAssignmentAssociatedObjectType)(associatedObjectType.HasValue ? (int)associatedObjectType.Value : 0);
            return workAssignment;
        }

        /// <summary>
        /// Executes the custom function.
        /// </summary>
        /// <param name="customFunction">The custom function.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>An object.</returns>
        /// <exception cref="System.Exception">Thrown when error occurs.</exception>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            // Null for the notification commands, which return nothing.
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.GetWorkAssignmentById:
                    // The parameters are checked by type and position before they are cast.
                    this.VerifyParameters<long>(customFunction, parameters);
                    result = ((WorkAssignmentDAC)this.DAC).GetWorkAssignmentById((long)parameters[0]);
                    break;
                case CustomFunction.GetWorkAssignmentsByBusinessObjectId:
                    // Order is business object id, a count of past days, then the associated
                    // object type.
                    this.VerifyParameters<long, int, WorkAssignmentAssociatedObjectType>(customFunction, parameters);
                    result = this.GetWorkAssignmentsByBusinessObjectId((long)parameters[0], (int)parameters[1], (WorkAssignmentAssociatedObjectType)parameters[2]);
                    break;
                case CustomFunction.GetWorkAssignmentsByUserId:
                    // Order is user id, the createdOrFrom flag, then a count of past days.
                    this.VerifyParameters<Guid, bool, int>(customFunction, parameters);
                    result = this.GetWorkAssignmentsByUserId((Guid)parameters[0], (bool)parameters[1],(int)parameters[2]);
                    break;
                case CustomFunction.GetAssociatedObjectIdAndReferenceInfoByDatabaseId:
                    this.VerifyParameters<long, WorkAssignmentAssociatedObjectType>(customFunction, parameters);
                    result = ((WorkAssignmentDAC)this.DAC).GetAssociatedObjectIdAndReferenceInfo((long)parameters[0], (WorkAssignmentAssociatedObjectType)parameters[1]);
                    break;
                case CustomFunction.GetDiscussionWorkAssignmentsByBusinessObjectId:
                    this.VerifyParameters<long, WorkAssignmentAssociatedObjectType>(customFunction, parameters);
                    result = ((WorkAssignmentDAC)this.DAC).GetDiscussionWorkAssignmentsByBusinessObjectId((long)parameters[0], (WorkAssignmentAssociatedObjectType)parameters[1]);
                    break;
                case CustomFunction.GetWorkAssignmentNotificationsByUsersId:
                    this.VerifyParameters<Guid>(customFunction, parameters);
                    result = ((WorkAssignmentDAC)this.DAC).GetWorkAssignmentNotificationsByUsersId((Guid)parameters[0]);
                    break;
                case CustomFunction.InsertWorkAssignmentNotifications:
                    // Order is the assignment id, then the user ids to notify.
                    this.VerifyParameters<long, IEnumerable<Guid>>(customFunction, parameters);
                    ((WorkAssignmentDAC)this.DAC).InsertWorkAssignmentNotifications((long)parameters[0], (IEnumerable<Guid>)parameters[1]);
                    break;
                case CustomFunction.DeleteSingleWorkAssignmentNotification:
                    this.VerifyParameters<long, Guid, bool>(customFunction, parameters);
                    ((WorkAssignmentDAC)this.DAC).DeleteSingleWorkAssignmentNotification((long)parameters[0], (Guid)parameters[1], (bool)parameters[2]);
                    break;
                case CustomFunction.DeleteManyWorkAssignmentNotifications:
                    // Order is the assignment ids, a user id, then a flag.
                    this.VerifyParameters<IEnumerable<long>,Guid,bool>(customFunction, parameters);
                    ((WorkAssignmentDAC)this.DAC).DeleteManyWorkAssignmentNotifications((IEnumerable<long>)parameters[0], (Guid)parameters[1],(bool)parameters[2]);
                    break;
                case CustomFunction.RealizeWorkAssignmentNotifications:
                    this.VerifyParameters<IEnumerable<WorkAssignmentNotification>>(customFunction, parameters);
                    ((WorkAssignmentDAC)this.DAC).RealizeWorkAssignmentNotifications((IEnumerable<WorkAssignmentNotification>)parameters[0]);
                    break;
                default:
                    // Handles a value that has no case here.
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        /// <summary>
        /// get workassignment by businessobject id
        /// </summary>
        /// <param name="businessObjectDbId">business object db id</param>
        /// <param name="completedInPastDays">completed on past days</param>
        /// <param name="associatedObjectType">associated object type</param>
        /// <returns>work assignment</returns>
        private IList<WorkAssignment> GetWorkAssignmentsByBusinessObjectId(long businessObjectDbId, int completedInPastDays, WorkAssignmentAssociatedObjectType associatedObjectType)
        {
            // Today is midnight local time. For example, 7 gives the date seven days back at
            // midnight, and 0 gives today's date.
            DateTime completedOnDate = DateTime.Today;
            // A negative count moves the cutoff into the future.
            completedOnDate = completedOnDate.AddDays(-completedInPastDays);
            return ((WorkAssignmentDAC)this.DAC).GetWorkAssignmentsByBusinessObjectId(businessObjectDbId, completedOnDate, associatedObjectType);
        }

        /// <summary>
        /// get workassignment by user id
        /// </summary>
        /// <param name="userId">user id</param>
        /// <param name="createdOrFrom">created or from</param>
        /// <param name="completedInPastDays">completed on past days</param>
        /// <returns>work assignment object</returns>
        private IList<WorkAssignment> GetWorkAssignmentsByUserId(Guid userId, bool createdOrFrom, int completedInPastDays)
        {
            // Same cutoff as for a business object: today at midnight minus the given number of
            // days.
            DateTime completedOnDate = DateTime.Today;
            completedOnDate = completedOnDate.AddDays(-completedInPastDays);
            return((WorkAssignmentDAC)this.DAC).GetWorkAssignmentsByUserId(userId, createdOrFrom, completedOnDate);
        }

        /// <summary>
        /// Enumerates all the custom functions of the business component.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Callers pass these values to ExecuteCustomFunction, each with the parameters that
            /// its case verifies.
            /// </summary>
            GetWorkAssignmentById,

            GetWorkAssignmentsByBusinessObjectId,

            GetWorkAssignmentsByUserId,

            GetAssociatedObjectIdAndReferenceInfoByDatabaseId,

            GetDiscussionWorkAssignmentsByBusinessObjectId,

            GetWorkAssignmentNotificationsByUsersId,

            InsertWorkAssignmentNotifications,

            DeleteSingleWorkAssignmentNotification,

            DeleteManyWorkAssignmentNotifications,

            RealizeWorkAssignmentNotifications
        }
    }
}
