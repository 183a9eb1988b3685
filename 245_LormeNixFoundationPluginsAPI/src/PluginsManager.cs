using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Core;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Class that handles discovering and managing plugins loaded.
	/// </summary>
	public static class PluginsManager
	{
		/// <summary>
		/// Possible searchable folders for Plug-ins.
		/// </summary>
		[Flags]
		public enum SearchFolder
		{
			/// <summary>
			/// Only the "AddIns" subdirectory will be searched.
			/// </summary>
			AddIns = 1,

			/// <summary>
			/// Only the running application's directory will be searched (not it's sub-folders).
			/// </summary>
			Programs = 2,

			/// <summary>
			/// The running application's directory, as <see cref="Programs"/>.
			/// </summary>
			ApplicationFolder = Programs,



			/// <summary>
			/// The current (program) directory and the suite's bin folder, as <see cref="Programs"/>.
			/// </summary>
			CurrentDirectory = Programs,

			/// <summary>
			/// Both the running application's directory (not it's sub-folders) and it's "AddIns" subdirectory will be searched.
			/// </summary>
			AddInsAndPrograms = AddIns | Programs,

			/// <summary>
			/// The running application's directory and each folder above it (not their sub-folders).
			/// </summary>
			Ancestors = 4,

		}

		/// <summary>
		/// Gets the path to the plug-ins folder.
		/// </summary>
		public static string PluginFolderPath
		{
			// Combines the runtime directory with TypeSearcher.PluginFolder, so every lookup that
			// uses this path is rooted in the application folder.
			get { return Path.Combine(RuntimeEnvironment.Instance.RuntimeDirectory, TypeSearcher.PluginFolder); }
		}

		/// <summary>
		/// Gets the <see cref="PluginInfo"/>s for all matching <see cref="IPlugin"/> implementing classes in the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pattern">The pattern assembly name for searching.</param>
		/// <returns>An array of <see cref="PluginInfo"/>s for all matching <see cref="IPlugin"/> implementing classes in the "AddIns" sub-folder.</returns>
		public static PluginInfo[] GetPluginInfo<TExtension>(string pattern)
		{
			// The single-argument overload searches the plug-in folder and its subfolders.
			return GetPluginInfo<TExtension>(pattern, TypeSearchOptions.SearchRecursively);
		}

		/// <summary>
		/// Gets the <see cref="PluginInfo"/>s for all matching <see cref="IPlugin"/> implementing classes in the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pattern">The pattern assembly name for searching.</param>
		/// <param name="searchOptions">The search options to be used on the search.</param>
		/// <returns>An array of <see cref="PluginInfo"/>s for all matching <see cref="IPlugin"/> implementing classes in the "AddIns" sub-folder.</returns>
		public static PluginInfo[] GetPluginInfo<TExtension>(string pattern, TypeSearchOptions searchOptions)
		{
			// Instances are requested for both TExtension and IPlugin, so the results may hold
			// objects that are not IPlugin; those are sorted out below.
			List<Type> types = new List<Type>() { typeof(TExtension), typeof(IPlugin) };
			TypeSearcher typeSearcher = new TypeSearcher(PluginFolderPath, new[] { pattern })
			{
				SearchOptions = searchOptions,
			};
			List<PluginInfo> pluginInfos = new List<PluginInfo>();
			foreach (object instance in typeSearcher.GetInstances<object>(types))
			{
				// Only IPlugin instances are described. Any other instance was created only for
				// this query, so it is disposed if it can be.
				if (instance is IPlugin)
				{
					Type type = instance.GetType();
					string location = type.Module.FullyQualifiedName;
					pluginInfos.Add(new PluginInfo()
					{
						Description = (instance as IPlugin).Description,
						Name = type.FullName,
						AssemblyQualifiedName = type.AssemblyQualifiedName,
						AssemblyName = location.StartsWith(PluginFolderPath, StringComparison.OrdinalIgnoreCase)
							? location.Substring(PluginFolderPath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
							: type.Module.Name
					});
				}
				else
				{
					(instance as IDisposable)?.Dispose();
				}
			}

			return pluginInfos.ToArray();
		}

		/// <summary>
		/// Gets the <see cref="IPlugin"/> implementing class if it exists in the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="assemblyQualifiedName">The name of the <paramref name="assemblyQualifiedName"/> where the class is contained.</param>
		/// <returns>The matching <see cref="IPlugin"/> implementing class or a new instance of the return type's default if not found.</returns>
		public static TExtension GetPlugin<TExtension>(string assemblyQualifiedName)
		{
			// Expects the "Type.Full.Name, AssemblyName, ..." form of an assembly-qualified name;
			// only the first two parts are used, so version and culture are ignored. A null
			// argument throws here.
			string[] split = assemblyQualifiedName.Split(',');
			// With no comma there is no assembly part, so default is returned instead of
			// searching.
			if (split.Length < 2)
			{
				return default(TExtension);
			}
			string name = split[0].Trim();
			string assemblyName = split[1].Trim() + ".dll";
			return GetPlugin<TExtension>(name, assemblyName);
		}

		/// <summary>
		/// Gets the <see cref="IPlugin"/> implementing class if it exists in the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="classFullName">The class full name.</param>
		/// <param name="assemblyName">Name of the <paramref name="assemblyName"/> where the class is contained.</param>
		/// <returns>The matching <see cref="IPlugin"/> implementing class or a new instance of the return type's default if not found.</returns>
		public static TExtension GetPlugin<TExtension>(string classFullName, string assemblyName)
		{
			// Only the named file inside the plug-in folder is searched; TypeSearchOptions.None
			// does not look into subfolders.
			Type type = TypeSearcher.GetTypeByName(classFullName, Path.Combine(PluginFolderPath, assemblyName), TypeSearchOptions.None);
			// Activator needs a concrete, non-generic class with a public parameterless
			// constructor. Every other case returns default, which is null for reference types.
			if (!IsPlugin(type) || !TypeSearcher.IsOfType<TExtension>(type) || !type.IsClass || type.IsAbstract || type.IsGenericType || type.GetConstructor(Type.EmptyTypes) == null)
			{
				return default(TExtension);
			}
			return (TExtension)Activator.CreateInstance(type);
		}

		/// <summary>
		/// Gets the <see cref="IPlugin"/> implementing class if it exists in the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pluginInfo">The plugin's info.</param>
		/// <returns>The matching <see cref="IPlugin"/> implementing class or a new instance of the return type's default if not found.</returns>
		public static TExtension GetPlugin<TExtension>(PluginInfo pluginInfo)
		{
			// AssemblyName must be a file name relative to the plug-in folder, as GetPluginInfo
			// fills it in.
			return GetPlugin<TExtension>(pluginInfo.Name, pluginInfo.AssemblyName);
		}

		/// <summary>
		/// Gets all <see cref="IPlugin"/> implementing classes from the "AddIns" sub-folder.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pattern">The file pattern used to find <paramref name="pattern"/>s.</param>
		/// <param name="pluginParameters">An optional list of parameters to be passed to the respective constructors.</param>
		/// <returns>An array of <see cref="TExtension"/> for all matching <see cref="IPlugin"/> implementing classes in the "AddIns" sub-folder.</returns>
		public static TExtension[] GetPluginsFromAssembly<TExtension>(string pattern, params object[] pluginParameters)
		{
			// By default only the AddIns folder is searched; the program folder is not.
			return GetPluginsFromAssembly<TExtension>(pattern, SearchFolder.AddIns, pluginParameters);
		}

		/// <summary>
		/// Gets all <see cref="IPlugin"/> implementing classes from the specified <paramref name="folders"/>.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pattern">The file pattern used to find <paramref name="pattern"/>s.</param>
		/// <param name="folders">Whether the search is a recursive or a current folder search.</param>
		/// <param name="pluginParameters">An optional list of parameters to be passed to the respective constructors.</param>
		/// <returns>An array of <see cref="TExtension"/> for all matching <see cref="IPlugin"/> implementing classes in the given <paramref name="folders"/> folder(s).</returns>
		public static TExtension[] GetPluginsFromAssembly<TExtension>(string pattern, SearchFolder folders, params object[] pluginParameters)
		{
			return GetPluginsFromAssembly<TExtension>(pattern, folders, TypeSearchOptions.None, pluginParameters);
		}

		/// <summary>
		/// Gets all <see cref="IPlugin"/> implementing classes from the specified <paramref name="folders"/> and <paramref name="searchOptions"/>.
		/// </summary>
		/// <typeparam name="TExtension"></typeparam>
		/// <param name="pattern">The file pattern used to find <paramref name="pattern"/>s.</param>
		/// <param name="folders">Whether the search is a recursive or a current folder search.</param>
		/// <param name="searchOptions">The <see cref="TypeSearchOptions"/> defining the search options.</param>
		/// <param name="pluginParameters">An optional list of parameters to be passed to the respective constructors.</param>
		/// <returns>An array of <see cref="TExtension"/> for all matching <see cref="IPlugin"/> implementing classes in the given <paramref name="folders"/> folder(s).</returns>
		public static TExtension[] GetPluginsFromAssembly<TExtension>(string pattern, SearchFolder folders, TypeSearchOptions searchOptions, params object[] pluginParameters)
		{
			List<TExtension> plugins = new List<TExtension>();
			// The program folder is searched flat, so the recursive flag is cleared. Otherwise a
			// recursive search of the program folder would cover AddIns too and create the same
			// plug-ins twice.
			if ((folders & SearchFolder.Programs) == SearchFolder.Programs)
			{
				// Remove SearchRecursively from SearchOptions.
				searchOptions &= ~TypeSearchOptions.SearchRecursively; // ~ is not operator to remove a flag.
				IEnumerable<TExtension> programPlugins = TypeSearcher.GetInstances<TExtension>(RuntimeEnvironment.Instance.RuntimeDirectory, new[] { pattern }, null, searchOptions, pluginParameters);
				plugins.AddRange(programPlugins);
			}
			if ((folders & SearchFolder.AddIns) == SearchFolder.AddIns)
			{
				// Because searchOptions is changed in place, this must follow the Programs branch.
				// The flag is set again here, so any TypeSearchOptions.SearchRecursively the
				// caller asked for still applies to AddIns.
				searchOptions |= TypeSearchOptions.SearchRecursively; // Enforce SearchRecursively on the AddIns folder.
				IEnumerable<TExtension> programPlugins = TypeSearcher.GetInstances<TExtension>(PluginFolderPath, new[] { pattern }, null, searchOptions, pluginParameters);
				plugins.AddRange(programPlugins);
			}
			if ((folders & SearchFolder.Ancestors) == SearchFolder.Ancestors)
			{
				searchOptions &= ~TypeSearchOptions.SearchRecursively;
				for (DirectoryInfo folder = new DirectoryInfo(RuntimeEnvironment.Instance.RuntimeDirectory); folder != null; folder = folder.Parent)
				{
					plugins.AddRange(TypeSearcher.GetInstances<TExtension>(folder.FullName, new[] { pattern }, null, searchOptions, pluginParameters));
				}
			}
			// Program-folder plug-ins come first, then AddIns plug-ins. If neither flag is set,
			// the result is empty.
			return plugins.ToArray();
		}

		/// <summary>
		/// Determines whether the specified <paramref name="type"/> implements the <see cref="IPlugin"/> interface.
		/// </summary>
		/// <param name="type">The <see cref="Type"/> to be inspected.</param>
		/// <returns>True if an instance of the given <paramref name="type"/> can be cast to <see cref="IPlugin"/>; False otherwise.</returns>
		internal static bool IsPlugin(Type type)
		{
			// Covers types that implement IPlugin through a base class or through another
			// interface, as IsOfType decides.
			return TypeSearcher.IsOfType(typeof(IPlugin), type);
		}
	}
}
