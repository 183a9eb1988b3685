using System;
using Daldaren.Reflection;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Finds the job's loading standard: each loading standard factory of the installed loading
    /// standard components (part 041's LoadingStandard*.dll, ASNZSLoadingStandard.dll) is asked in
    /// turn, and the first that supports the properties makes it.
    /// </summary>
    public static class LoadingStandardLookup
    {
        /// <summary>
        /// The standard for the properties, or null when no installed factory supports them.
        /// </summary>
        public static ILoadingStandard CreateLoadingStandard(LoadingStandardProperties properties)
        {
            InstalledComponents components = ReflectionHelper.GetAllLikeNamedComponents("*LoadingStandard*.dll");
            foreach (Type factoryType in components.DiscoverAll(typeof(ILoadingStandardFactory)))
            {
                var factory = (ILoadingStandardFactory)Activator.CreateInstance(factoryType);
                ILoadingStandard standard = factory.CreateLoadingStandard(properties);
                if (standard != null)
                    return standard;
            }
            return null;
        }
    }
}
