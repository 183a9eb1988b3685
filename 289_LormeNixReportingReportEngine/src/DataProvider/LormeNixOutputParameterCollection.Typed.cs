namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	public partial class LormeNixOutputParameterCollection
	{
		/// <summary>
		/// The named parameter's value as a yes/no (part 186's report queries read their switches so,
		/// after checking Contains): false when the parameter is missing or has no value.
		/// </summary>
		public bool GetBoolParameterValue(string parameterName)
		{
			return GetParameterValue(parameterName, false);
		}

		/// <summary>
		/// The named parameter's value as text: empty when the parameter is missing or has no value.
		/// </summary>
		public string GetStringParameterValue(string parameterName)
		{
			return GetParameterValue(parameterName, string.Empty);
		}
	}
}
