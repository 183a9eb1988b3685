/*
 * Returns the first plugin of type T found in the management integration assembly, or null when
 * management is unlicensed.
 */
using System.Diagnostics;
using System.Linq;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Settings;

namespace LormeNix.ManagementApp.Interfaces
{
   public static class ManagementAPIFactory
   {
      public static T Create<T>() where T : class
      {
         // An unlicensed install returns null before any plugin lookup, so callers must check the
         // result.
         if(ApplicationSettings.IsManagementLicensed == false)
            {
            return null;
            }
         T data = PluginsManager.GetPluginsFromAssembly<T>(Assembly, PluginsManager.SearchFolder.Programs).FirstOrDefault();
         // Only debug builds assert, and release builds return null silently.
         Debug.Assert(data != null);
         return data;
      }

      private static readonly string Assembly = "LormeNix.Management.Integration.dll";
   }
}
