/*
 * Finds a plugin assembly on disk and creates a type from it inside a new AppDomain. FindAssembly
 * tries each sub-location under the root, then the root, and records the AssemblyName of the first
 * file found. CreateInstance builds the domain from that name, so AssemblyName must be found or
 * assigned first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;

namespace LormeNix.TransferCenter.SharedTypes
{
	public class AppDomainHelper
	{
		private readonly string _assemblyRootLocation;
		private readonly IEnumerable<string> _subLocations;

		private AssemblyName _assemblyName;

		public AppDomainHelper(string assemblyRootLocation, IEnumerable<string> subLocations)
		{
			_assemblyRootLocation = assemblyRootLocation;
			_subLocations = subLocations;
		}

		public AssemblyName AssemblyName
		{
			get { return _assemblyName; }
			set { _assemblyName = value; }
		}

		public void FindAssembly(string assemblyFileName)
		{
			_assemblyName = null;

			var searchPaths = new List<string>();

			if (_subLocations != null)
			{
				searchPaths.AddRange(_subLocations.Select(path => Path.Combine(_assemblyRootLocation, path)));
			}

			searchPaths.Add(_assemblyRootLocation);

			// The first existing file wins, so a copy in a sub-location shadows one in the root;
			// no match leaves AssemblyName null.
			var assemblyPath = searchPaths.Select(sp => Path.Combine(sp, assemblyFileName)).FirstOrDefault(path => File.Exists(path));

			if (assemblyPath != null)
			{
				try
				{
					// Any failure while reading the file's assembly identity is swallowed, leaving
					// AssemblyName null.
					_assemblyName = AssemblyName.GetAssemblyName(assemblyPath);
				}
				catch
				{
				}
			}
		}

		public AppDomainObject<T> CreateInstance<T>(string domainName, string typeName) where T : class
		{
			var domainSetup = new AppDomainSetup();
			domainSetup.ApplicationBase = _assemblyRootLocation;

			if (_subLocations != null)
			{
				// Sub-locations become the domain's probing path joined by semicolons, e.g. "bin"
				// and "lib" give root\bin;root\lib.
				domainSetup.PrivateBinPath = string.Join(";", _subLocations.Select(path => Path.Combine(_assemblyRootLocation, path)));
			}

			var domain = AppDomain.CreateDomain(domainName, (Evidence)null, domainSetup);

			T obj;
			// The new domain is unloaded both when creation throws and when it yields null, so
			// only a returned wrapper keeps a domain alive.
			try
			{
				obj = (T)domain.CreateInstanceAndUnwrap(_assemblyName.FullName, typeName);
			}
			catch
			{
				AppDomain.Unload(domain);
				throw;
			}

			if (obj == null)
			{
				AppDomain.Unload(domain);
				return null;
			}

			var appDomainObj = new AppDomainObject<T>(obj, domain);

			return appDomainObj;
		}
	}
}
