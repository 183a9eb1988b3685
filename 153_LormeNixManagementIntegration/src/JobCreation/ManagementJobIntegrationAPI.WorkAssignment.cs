/*
 * Checks a work assignment request and, if every check passes, builds a work assignment entity and
 * inserts it. Each check returns at once with its own error list, so the first failing check
 * decides the response. The checks run in order: login, required fields, the two user ids against
 * two user lists, the optional type, priority and status ids, and the pairing of owner type with
 * associated object id. After that the entity is filled in from the request and saved. The
 * returned list holds one message per broken rule from the insert, so an empty list means the
 * insert reported no problems.
 */
using Unity;
using LormeNix.Management.Integration.Exceptions;
using LormeNix.Management.Integration.JobCreation.DataProviders;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using System.Collections.Generic;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using System.Linq;
using System;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Management.Integration.JobCreation
{
    /// <summary>
    /// Management Job Integration API
    /// </summary>
    public sealed partial class ManagementJobIntegrationAPI : BaseManagementAPI, IManagementJobIntegrationAPI
    {
        /// <summary>
        /// Create a work assignment.
        /// </summary>
        /// <param name="workAssignmentData">WorkAssignmentData</param>
        /// <returns>IEnumerable of Result</returns>
        public IEnumerable<Result> CreateWorkAssignment(WorkAssignmentData workAssignmentData)
        {
            // The request is logged before any check, so calls with null data or from callers who
            // are not logged in are logged too.
            ResultHelper.WriteSuiteLoggerInfo(workAssignmentData);

            // Only broken rules from the final insert go into this list; every earlier failure
            // returns its own list instead.
            var messageList = new List<Result>();

            // Login is checked before the null check, so an unauthenticated call with null data
            // gets the login error.
            if (!IsLoginSuccessful())
            {
                return ResultHelper.CreateErrorMessageList(Resource.CreateJobPrototype_Error_ValidateUser);
            }
            if (workAssignmentData == null)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "WorkAssignmentData"));
            }
            if (string.IsNullOrWhiteSpace(workAssignmentData.Name))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "Name"));
            }
            var userManagerBC = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, User>();

            // Both user collections are fetched before the id checks. Each user id must appear in
            // this id list and also in the available users list below to pass.
            var userIds = userManagerBC.GetIdsByParent();
            var availableUsers = GetAvailableUsers(Guid.Empty);
            //AssignedFromId Validation
            if (!workAssignmentData.AssignedFromId.HasValue || workAssignmentData.AssignedFromId == Guid.Empty)
            {
                // HasValue is tested first, so a null id and Guid.Empty both give the same
                // required-field error.
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "AssignedFromId"));
            }

            // This compares a Guid with a Guid? using lifted equality; a null here is impossible
            // because the check above has already returned.
            if (!userIds.Any(id => id == workAssignmentData.AssignedFromId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateWorkAssignment", "WorkAssignmentData", "AssignedFromId", workAssignmentData.AssignedFromId));

            }

            // An id can be a known user and still fail here with the distinct available-user error
            // if GetAvailableUsers did not return it.
            if (!availableUsers.Any(u => u.UserId == workAssignmentData.AssignedFromId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_WorkAssignmentAvailableUserId, "CreateWorkAssignment", "AssignedFromId", workAssignmentData.AssignedFromId));

            }

            // AssignedToId Validation
            if (!workAssignmentData.AssignedToId.HasValue || workAssignmentData.AssignedToId.Value == Guid.Empty)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "AssignedToId"));
            }

            if (!userIds.Any(id => id == workAssignmentData.AssignedToId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateWorkAssignment", "WorkAssignmentData", "AssignedToId", workAssignmentData.AssignedToId));

            }

            if (!availableUsers.Any(u => u.UserId == workAssignmentData.AssignedToId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_WorkAssignmentAvailableUserId, "CreateWorkAssignment", "AssignedToId", workAssignmentData.AssignedToId));

            }

            // Assignment types exclude WorkAssignment.TypeDiscussion, so a request with that type
            // id fails the TypeId check. The query is deferred and runs when Any enumerates it.
            var typesValues = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentType, true)
                                                                        .Where(asli => asli.Id != WorkAssignment.TypeDiscussion);

            var priorityValues = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentPriority, true);
            var statusValues = _applicationSelectionListItemProvider.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentStatus, true);

            // TypeId Validation
            if (workAssignmentData.TypeId.HasValue && !typesValues.Any(t => t.Id == workAssignmentData.TypeId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateWorkAssignment", "AssignmentType", workAssignmentData.TypeId));

            }

            // PriorityId Validation
            if (workAssignmentData.PriorityId.HasValue && !priorityValues.Any(p => p.Id == workAssignmentData.PriorityId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateWorkAssignment", "AssignmentPriority", workAssignmentData.PriorityId));

            }

            // StatusId Validation
            if (workAssignmentData.StatusId.HasValue && !statusValues.Any(s => s.Id == workAssignmentData.StatusId))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidIdValue, "CreateWorkAssignment", "AssignmentStatus", workAssignmentData.StatusId));

            }

            // This is the first half of a two-way pairing rule. For example, OwnerType None with
            // AssociatedObjectDbId 42 is rejected here, while None with a null id or 0 passes.
            if ((workAssignmentData.OwnerType == WorkAssignmentOwnerType.None) 
                && (workAssignmentData.AssociatedObjectDbId.HasValue) 
                && (workAssignmentData.AssociatedObjectDbId.Value > 0))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "OwnerType"));
            }

            // Second half: any owner type other than None needs a database id of at least 1. For
            // example, Project with id 0 or null fails with the AssociatedObjectDbId error.
            if ((workAssignmentData.OwnerType != WorkAssignmentOwnerType.None) 
                && ((!workAssignmentData.AssociatedObjectDbId.HasValue) || (workAssignmentData.AssociatedObjectDbId.Value < 1)))
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_RequiredField, "CreateWorkAssignment", "AssociatedObjectDbId"));
            }

            // Both values are reset by the switch below; an OwnerType not handled by any case
            // leaves validAssociatedObject false and is rejected afterwards.
            var associatedObjectType = WorkAssignmentAssociatedObjectType.None;
            var validAssociatedObject = false;

            switch (workAssignmentData.OwnerType)
            {
                // With no owner there is nothing to look up, so the request counts as valid with
                // an associated object type of None.
                case WorkAssignmentOwnerType.None:
                    associatedObjectType = WorkAssignmentAssociatedObjectType.None;
                    validAssociatedObject = true;
                    break;
                
                case WorkAssignmentOwnerType.Project:
                    associatedObjectType = WorkAssignmentAssociatedObjectType.Project;
                    // The HasValue test always succeeds here because the pairing check above has
                    // already returned for a missing id. The object counts as existing only when
                    // the lookup's Item1 Guid is non-empty.
                    validAssociatedObject = workAssignmentData.AssociatedObjectDbId.HasValue ?
                        ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(workAssignmentData.AssociatedObjectDbId.Value, associatedObjectType).Item1 != Guid.Empty :
                        false;
                    break;
                
                case WorkAssignmentOwnerType.Structure:
                    associatedObjectType = WorkAssignmentAssociatedObjectType.Structure;
                    validAssociatedObject = workAssignmentData.AssociatedObjectDbId.HasValue ?
                        ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(workAssignmentData.AssociatedObjectDbId.Value, associatedObjectType).Item1 != Guid.Empty :
                        false;
                    break;
                
                case WorkAssignmentOwnerType.OrderTransaction:
                    // An OrderTransaction owner is looked up and stored under the Job associated
                    // object type, not a type of the same name.
                    associatedObjectType = WorkAssignmentAssociatedObjectType.Job;
                    validAssociatedObject = workAssignmentData.AssociatedObjectDbId.HasValue ?
                        ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(workAssignmentData.AssociatedObjectDbId.Value, associatedObjectType).Item1 != Guid.Empty :
                        false;
                    break;
            } 

            // A database id that resolves to Guid.Empty for its owner type ends up here with the
            // invalid-value error.
            if (!validAssociatedObject)
            {
                return ResultHelper.CreateErrorMessageList(string.Format(Resource.CreateJobPrototype_Error_InvalidValue, "CreateWorkAssignment", "WorkAssignmentData", "AssociatedObjectDbId", workAssignmentData.AssociatedObjectDbId));
            }
            // Reading Value here cannot throw, because the earlier check has already rejected a
            // missing or empty AssignedFromId.
            var assignedFromId = workAssignmentData.AssignedFromId.Value;

            //Create WorkAssignmentEntity 
            var newWorkAssignment = WorkAssignmentBC.CreateEntity(assignedFromId, workAssignmentData.AssociatedObjectDbId, associatedObjectType);
            // The creator, associated id and object type are set by CreateEntity; the remaining
            // request fields are copied onto the new entity here.
            newWorkAssignment.AssignedToId = workAssignmentData.AssignedToId;
            // Detail and Note are plain strings in the request and are stored after conversion to
            // flow document XAML.
            newWorkAssignment.Detail = FlowDocumentXmlHandler.StringToFlowDocumentXaml(workAssignmentData.Detail);
            newWorkAssignment.DueDate = workAssignmentData.DueDate;
            newWorkAssignment.Name = workAssignmentData.Name;
            newWorkAssignment.Note = FlowDocumentXmlHandler.StringToFlowDocumentXaml(workAssignmentData.Note);
            newWorkAssignment.PriorityId = workAssignmentData.PriorityId;
            newWorkAssignment.StatusId = workAssignmentData.StatusId;
            newWorkAssignment.TypeId = workAssignmentData.TypeId;
            // UpdatedDate is set to the local time only when a status is supplied; otherwise it
            // stays null.
            newWorkAssignment.UpdatedDate = workAssignmentData.StatusId.HasValue ? DateTime.Now : (DateTime?)null;

            //Save to database
            IList<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().Insert(newWorkAssignment);
            // A null result from Insert is treated the same as an empty one: no messages are
            // added.
            if (brokenRules != null)
            {
                foreach (var brokenRule in brokenRules)
                {
                    // Each message is prefixed with the assignment name, for example "Roof check -
                    // " followed by the rule's error text.
                    messageList.Add(ResultHelper.CreateErrorMessage(string.Format("{0} - {1}", workAssignmentData.Name, brokenRule.ErrorMessage)));
                }
            }

            // An empty list here is the success result; callers cannot tell it apart from an
            // insert that returned null.
            return messageList;
        }
    }
}
