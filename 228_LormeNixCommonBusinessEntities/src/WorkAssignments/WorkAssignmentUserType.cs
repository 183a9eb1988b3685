/*
 * A user's role on a work assignment; AssignedFrom is 0 and so the default.
 */
namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
   public enum WorkAssignmentUserType
   { 
      AssignedFrom,
      AssignedTo,
      CreatedBy
   }
}
