namespace Daldaren.ServiceInterfaces.Truss
{
    using System;
    using System.Reflection;
    using Daldaren.LocalizedStrings;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// Makes the grid wrappers of a plane's roof truss details (overhang end, heel). The details'
    /// kinds are in the truss properties (part 318, PropertiesTruss.dll, above this assembly):
    /// this hands on to that assembly's factory, found by name; without it there is no wrapper.
    /// </summary>
    public static class RoofTrussDetailPropertiesFactory
    {
        private const string FactoryTypeName = "Daldaren.Shared.DisplayProperties.RoofTrussDetailPropertiesFactory, PropertiesTruss";

        public static DisplayPropertiesBase CreateOverhangDetailDisplayProperties(PropertiesBase baseProperties, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
        {
            return Create("CreateOverhangDetailDisplayProperties", baseProperties, categorySortHint, variablesCategoryName, variablesSortHint);
        }

        public static DisplayPropertiesBase CreateHeelDetailDisplayProperties(PropertiesBase baseProperties, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint, Strings.ID materialsCategoryName, int materialsCategorySortHint)
        {
            return Create("CreateHeelDetailDisplayProperties", baseProperties, categorySortHint, variablesCategoryName, variablesSortHint, materialsCategoryName, materialsCategorySortHint);
        }

        private static DisplayPropertiesBase Create(string method, params object[] arguments)
        {
            Type factoryType = Type.GetType(FactoryTypeName, false);
            if (factoryType == null)
                return null;
            try
            {
                return (DisplayPropertiesBase)factoryType.GetMethod(method).Invoke(Activator.CreateInstance(factoryType), arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
