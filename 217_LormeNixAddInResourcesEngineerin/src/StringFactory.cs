/*
 * Supplies engineering-process strings from one embedded resource table: the factory returns an
 * aliased string set typed by the enum, while AddInStrings reads the table directly.
 */
using System;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.AddIn.Resources.EngineeringProcess
{
   public class EngineeringProcessAddInStringFactory : StringFactory
   {
      public override AliasedStrings GetStrings()
      {
         return new AliasedStrings<EngineeringProcessStrings>("LormeNix.AddIn.Resources.EngineeringProcess.EngineeringProcessResources");
      }
   }

   public static class AddInStrings
   {
      private static System.Resources.ResourceManager _resourceManager;

      public static String Text(EngineeringProcessStrings stringID)
      {
         // The resource manager is built on the first call and reused afterwards.
         if (_resourceManager == null)
         {
            _resourceManager = new System.Resources.ResourceManager("LormeNix.AddIn.Resources.EngineeringProcess.EngineeringProcessResources", typeof(AddInStrings).Assembly);
         }
         // The key is the enum member's name, so renaming a member changes which resource entry is
         // read.
         return _resourceManager.GetString(stringID.ToString());
      }

      public static String AliasedText(EngineeringProcessStrings stringID)
      {
         // Goes through the shared Strings helper, not this class's own resource manager.
         return Strings.Text(stringID);
      }
   }

   public enum EngineeringProcessStrings
   {
      Command_AdjustStrongAxis = 0
      ,
      Command_AdjustStrongAxis_NoCellsWarning = 1
      ,
      Command_AdjustStrongAxis_Prompt = 2
      ,
      // Part 134's lateral transfer line command names its properties by it.
      LateralTransferLineName = 3
      ,
   }
}
