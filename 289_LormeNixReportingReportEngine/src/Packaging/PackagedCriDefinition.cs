namespace LormeNix.Reporting.ReportEngine.Packaging
{
	/// <summary>
	/// Represents a custom report item type.
	/// </summary>
	public class PackagedCriDefinition
	{
		/// <summary>
		/// The values are stored as given and are exposed only inside this assembly.
		/// </summary>
		public PackagedCriDefinition( string typeName, string className, string displayName, string assemblyPath )
		{
			_typeName = typeName;
			_className = className;
			_displayName = displayName;
			_assemblyPath = assemblyPath;
		}

		/// <summary>
		/// Returns the qualified type name.
		/// </summary>
		internal string TypeName
		{
			get { return _typeName; }
		}

		/// <summary>
		/// Returns the class name.
		/// </summary>
		internal string ClassName
		{
			get { return _className; }
		}

		/// <summary>
		/// Returns the display name.
		/// </summary>
		internal string DisplayName
		{
			get { return _displayName; }
		}

		/// <summary>
		/// Returns the containing assembly path.
		/// </summary>
		internal string AssemblyPath
		{
			get { return _assemblyPath; }
		}

		private string _typeName;
		private string _className;
		private string _displayName;
		private string _assemblyPath;
	}
}
