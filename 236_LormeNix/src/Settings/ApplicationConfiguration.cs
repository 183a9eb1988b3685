namespace LormeNix.Settings
{
	/// <summary>
	/// Serves as the primary interface through which configuration settings are queried.
	/// </summary>
	public static class ApplicationConfiguration
	{
		/// <summary>
		/// Returns the current application configuration.
		/// </summary>
		public static Configuration CurrentConfiguration
		{
			get { return ApplicationSettings.Configuration; }
		}

		/// <summary>
		/// Returns whether the current application configuration matches the specified configuration.
		/// </summary>
		/// <param name="configuration"></param>
		/// <returns></returns>
		public static bool IsCurrentConfiguration(Configuration configuration)
		{
			// Matches on any shared bit, so a configuration value combining several regions
			// matches each of them; None never matches.
			return (configuration & CurrentConfiguration) != Configuration.None;
		}
	}
}
