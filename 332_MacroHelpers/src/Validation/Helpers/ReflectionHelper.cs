/*
 * Finds non-public static members in other assemblies of the host application through reflection,
 * so validations can read engine output and debug state. Each type is found by loading a fixed
 * assembly file from the application base directory, and each member is then fetched from its
 * type. Both lookups are cached in static fields once they succeed. The member properties return
 * null when the type or member is not found, and because the cache tests for null, a failed lookup
 * is retried on every access.
 */
using System;
using System.IO;
using System.Reflection;

namespace MacroHelpers.Validation.Helpers
{
   static class ReflectionHelper
   {
      /// <summary>
      /// Cached types, filled by the private properties below.
      /// </summary>
      private static Type _engineeringEngineHandlerType;
      private static Type _loadCellHelperType;
      private static Type _ofsOutputDataProviderType;
      private static Type _schemeTemplateCommandHandlerType;

      /// <summary>
      /// Cached members, each resolved from one of the cached types.
      /// </summary>
      private static MethodInfo _engineeredPayloadXMLOutput;
      private static MethodInfo _engineeredSolutionXMLOutput;
      private static FieldInfo _cellDebugInfoField;
      private static PropertyInfo _reporting_LastUsedReportingFlattenedProperty;
      private static MethodInfo _schemeTemplateCommandHandler_GetProgramSettingsMethod;

      private static Type EngineeringEngineHandlerType
      {
         get
         {
            // Assembly.LoadFile throws if the file is absent, while GetType returns null when the
            // name is not in the assembly, which leaves the cache empty.
            if (_engineeringEngineHandlerType == null)
               _engineeringEngineHandlerType = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SolutionEngine.dll")).GetType("Daldaren.Engineering.EngineeringEngineHandler");
            return _engineeringEngineHandlerType;
         }
      }

      private static Type LoadCellHelperType
      {
         get
         {
            // This assembly is loaded from the Addins subfolder of the base directory.
            if (_loadCellHelperType == null)
               _loadCellHelperType = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Addins", "ManagerEngineeringProcess.dll")).GetType("Daldaren.EntityManager.LoadCellHelper");
            return _loadCellHelperType;
         }
      }

      private static Type OfsOutputDataProviderType
      {
         get
         {
            if (_ofsOutputDataProviderType == null)
               _ofsOutputDataProviderType = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfsOutputDataProvider.dll")).GetType("LormeNix.Structure.Reporting.OfsDataProvider.OfsOutputDataProvider");
            return _ofsOutputDataProviderType;
         }
      }

      private static Type SchemeTemplateCommandHandlerType
      {
         get
         {
            if (_schemeTemplateCommandHandlerType == null)
               _schemeTemplateCommandHandlerType = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UI.exe")).GetType("Daldaren.UI.LocalCommandHandlers.SchemeTemplateCommandHandler");
            return _schemeTemplateCommandHandlerType;
         }
      }

      internal static MethodInfo EngineeredPayloadXMLOutputMethod
      {
         get
         {
            // The type is checked first, so a missing type gives null here instead of an exception
            // from GetMethod. Only non-public static methods match, so callers invoke with a null
            // target.
            if (_engineeredPayloadXMLOutput == null && EngineeringEngineHandlerType != null)
               _engineeredPayloadXMLOutput = EngineeringEngineHandlerType.GetMethod("EngineeredPayloadXMLOutput", BindingFlags.NonPublic | BindingFlags.Static);
            return _engineeredPayloadXMLOutput;
         }
      }

      internal static MethodInfo EngineeredSolutionXMLOutputMethod
      {
         get
         {
            if (_engineeredSolutionXMLOutput == null && EngineeringEngineHandlerType != null)
               _engineeredSolutionXMLOutput = EngineeringEngineHandlerType.GetMethod("EngineeredSolutionXMLOutput", BindingFlags.NonPublic | BindingFlags.Static);
            return _engineeredSolutionXMLOutput;
         }
      }

      internal static FieldInfo CellDebugInfoField
      {
         get
         {
            // A static field, so CellValidation reads it with a null instance.
            if (_cellDebugInfoField == null && LoadCellHelperType != null)
               _cellDebugInfoField = LoadCellHelperType.GetField("CellDebugInfo", BindingFlags.NonPublic | BindingFlags.Static);
            return _cellDebugInfoField;
         }
      }

      internal static PropertyInfo Reporting_LastUsedReportingFlattenedProperty
      {
         get
         {
            // A static property, found with the same non-public static flags as the methods.
            if (_reporting_LastUsedReportingFlattenedProperty == null && OfsOutputDataProviderType != null)
               _reporting_LastUsedReportingFlattenedProperty = OfsOutputDataProviderType.GetProperty("LastUsedReportingFlattenedData", BindingFlags.NonPublic | BindingFlags.Static);
            return _reporting_LastUsedReportingFlattenedProperty;
         }
      }

      internal static MethodInfo SchemeTemplateCommandHandler_GetProgramSettingsMethod
      {
         get
         {
            // Static like the others, so it must also be invoked with a null target.
            if (_schemeTemplateCommandHandler_GetProgramSettingsMethod == null && SchemeTemplateCommandHandlerType != null)
               _schemeTemplateCommandHandler_GetProgramSettingsMethod = SchemeTemplateCommandHandlerType.GetMethod("GetProgramSettings", BindingFlags.NonPublic | BindingFlags.Static);
            return _schemeTemplateCommandHandler_GetProgramSettingsMethod;
         }
      }
   }
}
