namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
	/// <summary>
	/// Defines the type of conversion to occur
	/// </summary>
	public enum ConversionTypeEnum
	{
		/// <summary>
		/// Implicit values from 0; order must stay stable.
		/// </summary>
		FlowDocumentToString,
		CountryCodeToDisplayName,
		NullNameToDiffers,
		NumberDiffersToLocal,
		NameDiffersToLocal,
		Enum
	}
}
