using LormeNix.Infrastructure.DAC;

namespace LormeNix.Infrastructure.LogonComponent.DataAccess
{
   public class LogonComponentDACFactory : BaseDACFactory
   {
      protected override void AddTypesManually()
      {
         AddTypeToMap<SecuritySettings, GlobalSettingsDAC>();
         base.AddTypesManually();
      }
   }
}
