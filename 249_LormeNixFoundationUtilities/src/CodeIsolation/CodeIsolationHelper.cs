#region Usings

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;

#endregion

namespace LormeNix.Foundation.Utilities.CodeIsolation
{
	/// <summary>
	/// Helper for code isolation services.
	/// </summary>
	public sealed class CodeIsolationHelper
	{
		#region Fields

		private readonly string _assemblyRootLocation;
		private readonly IEnumerable<string> _subLocations;
		private AssemblyName _assemblyName;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeIsolationHelper"/> class.
		/// </summary>
		/// <param name="assemblyRootLocation">The assembly root location.</param>
		/// <param name="subLocations">The sub locations.</param>
		public CodeIsolationHelper(string assemblyRootLocation, IEnumerable<string> subLocations)
		{
			_assemblyRootLocation = assemblyRootLocation ?? throw new ArgumentNullException("assemblyRootLocation");
			_subLocations = subLocations;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets the assembly name.
		/// </summary>
		public AssemblyName AssemblyName
		{
			get
			{
				return _assemblyName;
			}
			set
			{
				_assemblyName = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Finds the assembly.
		/// </summary>
		/// <param name="assemblyFileName">Name of the assembly file.</param>
		public void FindAssembly(string assemblyFileName)
		{
			// Cleared first so a failed search leaves no stale name behind.
			_assemblyName = null;

			// Sub-locations are probed in the order given, and the root comes last, so a copy in a
			// sub-location wins over one in the root.
			List<string> searchPaths = new List<string>();
			if (_subLocations != null)
			{
				searchPaths.AddRange(_subLocations.Select((string path) =>
					{
						return Path.Combine(_assemblyRootLocation, path);
					}));
			}
			searchPaths.Add(_assemblyRootLocation);

			string assemblyPath = searchPaths.Select((string sp) =>
				{
					return Path.Combine(sp, assemblyFileName);
				}).FirstOrDefault((string p) =>
				{
					return File.Exists(p);
				});

			if (assemblyPath != null)
			{
				try
				{
					// If the file is not a readable assembly, the exception is swallowed and
					// AssemblyName stays null.
					_assemblyName = AssemblyName.GetAssemblyName(assemblyPath);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Creates an instance of the specified object in an isolated AppDomain.
		/// </summary>
		/// <typeparam name="T">The type of object to create.</typeparam>
		/// <param name="domainName">The name of the app domain.</param>
		/// <param name="typeName">The full type-name of the object to create.</param>
		/// <returns>An instance of the object.</returns>
		public CodeIsolationObject<T> CreateInstance<T>(string domainName, string typeName)
			where T : class
		{
			AppDomainSetup appDomainSetup = new AppDomainSetup();
			// The root becomes the new domain's base directory and the sub-locations its private
			// probing paths, matching the search order used by FindAssembly.
			appDomainSetup.ApplicationBase = _assemblyRootLocation;
			if (_subLocations != null)
			{
				appDomainSetup.PrivateBinPath = string.Join(";",
					_subLocations.Select((string path) =>
						{
							return Path.Combine(_assemblyRootLocation, path);
						}));
			}

			AppDomain domain = AppDomain.CreateDomain(domainName, (Evidence)null, appDomainSetup);
			// Relies on AssemblyName being set beforehand, by FindAssembly or the setter; a null
			// name throws here and the new domain is unloaded.
			T instance;
			try
			{
				instance = (T)domain.CreateInstanceAndUnwrap(AssemblyName.FullName, typeName);
			}
			catch
			{
				AppDomain.Unload(domain);
				throw;
			}

			if (instance == null)
			{
				AppDomain.Unload(domain);
				return null;
			}

			// The wrapper takes ownership of the domain, so the domain is unloaded when the
			// wrapper is disposed or finalized.
			return new CodeIsolationObject<T>(instance, domain);
		}
		#endregion
	}
}
