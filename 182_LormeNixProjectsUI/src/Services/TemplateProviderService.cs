using System;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.ModelApp.Interfaces;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// Service to retrieve the Template Provider, via plug-in
    /// </summary>
    public static class TemplateProviderService
    {
        /// <summary>
        /// Retrieve the Template Provider
        /// </summary>
        /// <returns></returns>
        public static IModelTemplateProvider GetTemplateProviderPlugIn()
        {
          IModelTemplateProvider provider = null;
            // This is dynamically loaded to provide customers the option to create their own template provider, built to the same API
            try
            {
                // Single throws when no matching plug-in is found or more than one is; either way
                // null is returned after the exception is processed.
                provider = TypeSearcher.GetInstancesFromRootFolder<IModelTemplateProvider>(new[] { "*TemplateProvider*.dll" }).Single();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
            }
            return provider;
        }
    }
}
