using System.Collections.Generic;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// List of all Interfaces that have plugins implemented.
	/// </summary>
	public class PluginList
	{
		/// <summary>
		/// Gets or sets a <see cref="List{PluginImplementer}"/> of matching plug-in implementers.
		/// </summary>
		public List<PluginImplementer> PluginImplementers
		{
			get { return _pluginImplementers; }
			set { _pluginImplementers = value; }
		}

		/// <summary>
		/// Starts empty so callers can add implementers straight away; the setter can still assign
		/// null.
		/// </summary>
		private List<PluginImplementer> _pluginImplementers = new List<PluginImplementer>();
	}
}
