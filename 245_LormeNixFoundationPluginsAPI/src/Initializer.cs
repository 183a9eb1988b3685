using System.Reflection;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Static class to initialize the framework.
	/// </summary>
	public static class Initializer
	{
		/// <summary>
		/// Static constructor.
		/// </summary>
		static Initializer()
		{
			// Registers the migrated serializable types in this assembly, such as PluginInfo, so
			// binary data written under their old type names can still be read.
			BinaryFormatterFactory.Instance.RegisterMigratedTypes(Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Empty function for explicitly running the static constructor.
		/// </summary>
		public static void Run()
		{ }
	}
}
