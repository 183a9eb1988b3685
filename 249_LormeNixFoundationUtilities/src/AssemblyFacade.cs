using System;
using System.IO;
using System.Reflection;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Reads the build information of an assembly: the file version it was stamped with and the time
	/// its file was built.
	/// </summary>
	public sealed class AssemblyFacade
	{
		private readonly Assembly _assembly;

		public AssemblyFacade(Assembly assembly)
		{
			_assembly = assembly ?? throw new ArgumentNullException(nameof(assembly));
		}

		/// <summary>
		/// The file version stamped on the assembly; "0.0.0.0" when it carries none.
		/// </summary>
		public string BuildVersionString
		{
			get { return _assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version ?? "0.0.0.0"; }
		}

		/// <summary>
		/// The local time the assembly's file was last written, that is when it was built.
		/// </summary>
		public DateTime BuildDateTime
		{
			get { return File.GetLastWriteTime(_assembly.Location); }
		}
	}
}
