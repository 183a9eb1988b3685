/*
 * Plain class, not a data contract, holding a user name that reads as an empty string until it is
 * assigned.
 */
namespace LormeNix.ManagementApp.Interfaces.Production
{
   public class ExternalExtendedData
   {
      public string CurrentUserName
      {
         get => _currentUserName;
         set => _currentUserName = value;
      }

      private string _currentUserName = "";
   }
}
