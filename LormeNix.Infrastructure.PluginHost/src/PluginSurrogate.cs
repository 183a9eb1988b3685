using System;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.PluginsAPI;

namespace LormeNix.Infrastructure.PluginHost
{
    /// <summary>
    /// Runs one method of a plug-in that the caller names by its assembly file and the interface
    /// it implements, and hands back the method's result. The plug-in is the first class of that
    /// interface in the matching assemblies of the given folders; it runs in this process.
    /// </summary>
    public static class PluginSurrogate
    {
        public static TResult ExecutePluginMethod<TResult, TInterface>(string methodName, object[] arguments, string assemblyFileName, PluginsManager.SearchFolder folders)
        {
            var plugin = PluginsManager.GetPluginsFromAssembly<TInterface>(assemblyFileName, folders).FirstOrDefault();
            if (plugin == null)
            {
                throw new InvalidOperationException($"No {typeof(TInterface).Name} plug-in found in {assemblyFileName}.");
            }

            try
            {
                return (TResult)typeof(TInterface).GetMethod(methodName).Invoke(plugin, arguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Runs the method on every plug-in of the interface in the assemblies matching the file
        /// mask (the materials mirror exporters of the materials API, part 159); none found runs
        /// nothing.
        /// </summary>
        public static void ExecutePluginMethod<TInterface>(string methodName, object[] arguments, string assemblyFileMask)
        {
            MethodInfo method = typeof(TInterface).GetMethod(methodName);
            foreach (TInterface plugin in PluginsManager.GetPluginsFromAssembly<TInterface>(assemblyFileMask))
            {
                try
                {
                    method.Invoke(plugin, arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    throw e.InnerException;
                }
            }
        }
    }
}

namespace LormeNix.Infrastructure.PluginHost.Resource
{
    /// <summary>
    /// The logon controller (part 146) imports this namespace and calls none of its types. This
    /// holder only makes the namespace exist so the using compiles.
    /// </summary>
    public static class NamespaceDoc
    {
    }
}
