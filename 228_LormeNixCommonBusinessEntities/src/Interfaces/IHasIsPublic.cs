/*
 * A type with a settable IsPublic flag that can be read and changed.
 */
namespace LormeNix.Common.BusinessEntities.Interfaces
{
   public interface IHasIsPublic
   {
      bool IsPublic {get; set;}
   }
}
