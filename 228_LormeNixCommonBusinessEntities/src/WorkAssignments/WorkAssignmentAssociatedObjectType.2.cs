/*
 * What a work assignment is associated with; None is 0 and so the default.
 */
namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
   public enum WorkAssignmentAssociatedObjectType
   {
      None,
      Project,
      OrderTransaction,
      Structure
   }
}
