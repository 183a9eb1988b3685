namespace LormeNix.Defaults
{
	/// <summary>
	/// This class captures data for Snow loads in Canada.
	/// </summary>
	public static class SnowLoadingUtilities
	{
		/// <summary>
		/// This method reset the Why Snow Factor to Ci=1.0 and Cb=0.7 for Canadian Snow Load calculation.
		/// </summary>
		public static void UpdateSnowFactors(ref double Ci, ref double Cb, LoadingStandardType loadingStandardType)
		{
			// Relies on the enum order: every standard declared at or after NbcCnad2005 gets the
			// newer factors, earlier ones leave Ci and Cb untouched.
			if (loadingStandardType >= LoadingStandardType.NbcCnad2005 )
			{
				Ci = 1.0;
				Cb = 0.7;
			}
		}

		/// <summary>
		/// Returns snow load factor based on building code type.
		/// </summary>
		public static float getSnowLoadFactor(LoadingStandardType loadingStandardType)
		{
			// Same ordering rule as UpdateSnowFactors: 0.7 from NbcCnad2005 onward, 1.0 before it.
			if (loadingStandardType >= LoadingStandardType.NbcCnad2005)
			{
				return 0.7f;
			}

			return 1.0f;
		}
	}
}
