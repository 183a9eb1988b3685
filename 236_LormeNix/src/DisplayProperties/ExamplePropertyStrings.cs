/*
 * Names the localized strings that the example properties use: a job settings title, three
 * category names, and each test property's name key followed by its matching _Desc description
 * key. The localized text itself lives elsewhere.
 */
namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Identifies the localized strings used by the example properties.
	/// </summary>
	public enum ExamplePropertyStrings
	{
		/// <summary>
		/// The values carry no explicit numbers, so each one is its position counted from zero.
		/// Inserting or reordering an entry renumbers every entry after it.
		/// </summary>
		ExampleJobSettings,
		Category_Measurement,
		Category_General,
		Category_Picker,
		PropertyDistanceTest,
		PropertyDistanceTest_Desc,
		PropertyDeflectionTest,
		PropertyDeflectionTest_Desc,
		PropertyBigDistanceTest,
		PropertyBigDistanceTest_Desc,
		PropertyAngleTest,
		PropertyAngleTest_Desc,
		PropertySlopeTest,
		PropertySlopeTest_Desc,
		PropertyAreaLoadTest,
		PropertyAreaLoadTest_Desc,
		PropertyStressTest,
		PropertyStressTest_Desc,
		PropertyPressureTest,
		PropertyPressureTest_Desc,
		PropertyForcePerUnitLengthTest,
		PropertyForcePerUnitLengthTest_Desc,
		PropertyBigForcePerUnitLengthTest,
		PropertyBigForcePerUnitLengthTest_Desc,
		PropertyConcentratedLoadTest,
		PropertyConcentratedLoadTest_Desc,
		PropertyDensityTest,
		PropertyDensityTest_Desc,
		PropertyBigDensityTest,
		PropertyBigDensityTest_Desc,
		PropertyAreaTest,
		PropertyAreaTest_Desc,
		PropertyMassTest,
		PropertyMassTest_Desc,
		PropertySpeedTest,
		PropertySpeedTest_Desc,
		PropertyVolumeTest,
		PropertyVolumeTest_Desc,
		PropertyDecimalQuantityTest,
		PropertyDecimalQuantityTest_Desc,
		PropertyQuantityTest,
		PropertyQuantityTest_Desc,
		PropertyPercentTest,
		PropertyPercentTest_Desc,
		PropertyEnumPickerTest,
		PropertyEnumPickerTest_Desc,
		/// <summary>
		/// These three keys belong to the enum picker test, beyond its name and description pair.
		/// </summary>
		PropertyEnumPickerTest_StandardDisplay,
		PropertyEnumPickerTest_MakeYesNoNonBrowsable,
		PropertyEnumPickerTest_MakeYesNoReadonly,
		PropertyYesNoTest,
		PropertyYesNoTest_Desc,
		PropertyName,
		PropertyName_Desc
	}
}
