using System;
using System.Linq;
using System.Reflection;
using Daldaren.ServiceInterfaces;
using MacroHelpers.Helpers;

namespace MacroHelpers.Validation
{
    /// <summary>
    /// Finds the type a readable name of a recorded step names (Constants' HumanReadableType
    /// names, a design tag): "Entity" is any entity, "Level" a level; any other name is the name of
    /// a type, its spaces left out ("Roof Truss" is RoofTruss), found among the loaded assemblies
    /// (the entities are in the program's add-ins).
    /// </summary>
    public static class TypeMapper
    {
        public static Type GetType(string readableName, out string errorMessage)
        {
            errorMessage = null;
            if (readableName == Constants.Type_AnyEntity)
            {
                return typeof(IEntity);
            }
            if (readableName == Constants.HumanReadableType_Level)
            {
                return typeof(BribeLio);
            }

            string typeName = (readableName ?? string.Empty).Replace(" ", string.Empty);
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(a => a != null).ToArray();
                }
                var found = types.FirstOrDefault(a => a.Name == typeName);
                if (found != null)
                {
                    return found;
                }
            }
            errorMessage = "Unable to find the type " + readableName + ".\n";
            return null;
        }
    }
}
