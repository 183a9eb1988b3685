using System;
using LormeNix.Foundation.Utilities.Exceptions;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Represents the data for an <see cref="IPlugin"/> method to be executed.
	/// </summary>
	[Serializable]
	public sealed class PluginExecuteData
	{
		/// <summary>
		/// Gets the type of the class containing the method to be executed.
		/// </summary>
		public Type ExecuteType
		{
			get { return _executeType; }
		}

		/// <summary>
		/// Gets the name of the method to be execute.
		/// </summary>
		public string MethodName
		{
			get { return _methodName; }
		}

		/// <summary>
		/// Gets the assembly name or name pattern for the DLL containing the method to be executed.
		/// </summary>
		public string AssemblyNamePattern
		{
			get { return _assemblyNamePattern; }
		}

		/// <summary>
		/// Gets the parameters to be sent to the method.
		/// </summary>
		public object[] Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets the result type to be returned from the method.
		/// </summary>
		public Type ReturnType
		{
			get { return _returnType; }
		}

		/// <summary>
		/// Gets the <see cref="PluginsManager.SearchFolder"/> folder(s) to be searched for matching <see cref="IPlugin"/> implementers.
		/// </summary>
		public PluginsManager.SearchFolder SearchFolders
		{
			get { return _searchFolders; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PluginExecuteData"/> class.
		/// </summary>
		/// <param name="executeType"></param>
		/// <param name="returnType"></param>
		/// <param name="methodName"></param>
		/// <param name="parameters"></param>
		/// <param name="pattern"></param>
		/// <param name="searchFolders"></param>
		public PluginExecuteData(Type executeType, Type returnType, string methodName, object[] parameters, string pattern, PluginsManager.SearchFolder searchFolders)
		{
			// Both the method name and the assembly pattern are required, so an empty string is
			// rejected here just as null is.
			if (string.IsNullOrEmpty(methodName))
			{
				throw new ArgumentNullOrEmptyException("methodName");
			}

			if (string.IsNullOrEmpty(pattern))
			{
				throw new ArgumentNullOrEmptyException("pattern");
			}

			// The execute type and the parameter array must be non-null, but the return type may
			// be null.
			_executeType = executeType ?? throw new ArgumentNullException("executeType");
			_returnType = returnType;
			_methodName = methodName;
			// The array is stored as given, so later changes to its elements by the caller show
			// through Parameters.
			_parameters = parameters ?? throw new ArgumentNullException("parameters");
			_assemblyNamePattern = pattern;
			// Any combination of SearchFolder flags is accepted as given; a value of zero is not
			// rejected here.
			_searchFolders = searchFolders;
		}

		private readonly Type _executeType;
		private readonly string _methodName;
		private readonly string _assemblyNamePattern;
		private readonly object[] _parameters;
		private readonly Type _returnType;
		private readonly PluginsManager.SearchFolder _searchFolders;
	}
}
