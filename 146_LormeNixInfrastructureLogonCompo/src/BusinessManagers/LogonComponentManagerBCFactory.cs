using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Infrastructure.LogonComponent.BusinessManagers
{
   public class LogonComponentManagerBCFactory : ManagerBCFactoryBase
   {
      /// <summary>
      /// Initialize the manager BC factory.
      /// </summary>
      public LogonComponentManagerBCFactory()
         : base()
      {
      }
   }
}
