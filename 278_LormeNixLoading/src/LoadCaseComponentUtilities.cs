namespace LormeNix.Loading
{
	/// <summary>
	/// Extension methods for <see cref="LoadCaseComponent"/>, as the load case type utilities call them.
	/// </summary>
	public static class LoadCaseComponentUtilities
	{
		/// <summary>
		/// Live loads are applied span by span (pattern loading); dead, snow, wind, seismic and the
		/// other components are not.
		/// </summary>
		public static bool UsesPatternLoading(this LoadCaseComponent component)
		{
			switch (component)
			{
				case LoadCaseComponent.FloorLive:
				case LoadCaseComponent.RoofLive:
				case LoadCaseComponent.RoofSpaceLive:
				case LoadCaseComponent.OfficeSafeLiveLoad:
				case LoadCaseComponent.Live:
					return true;
				default:
					return false;
			}
		}
	}
}
