using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using LormeNix.Engineering.BuildingCode;

namespace Daldaren.LoadingStandards.ASCE
{
	///<summary>ASCE Loading Standard factory class.</summary>
	public class ASCELoadingStandardFactory : ILoadingStandardFactory
	{
		#region ILoadingStandardFactory Members

		///<summary>Verifies a properties object is the type used by the loading standard.</summary>
		///<param name="properties">The properties to test.</param>
		///<returns>true if the properties object is supported by the current loading standard; otherwise, false.</returns>
		public bool ArePropertiesSupported(LoadingStandardProperties properties) =>
			!(properties is null) && properties is LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties;

		///<summary>Creates a loading standard.</summary>
		///<param name="properties">The properties of the loading standard.</param>
		///<returns>The loading standard, or null if the properties are not supported.</returns>
		public ILoadingStandard CreateLoadingStandard(LoadingStandardProperties properties)
		{
			// Only ASCEProperties pass; any other properties type, or null, falls through to the
			// null return so the caller can try another factory.
			if (ArePropertiesSupported(properties))
			{
				// The cast cannot fail because ArePropertiesSupported has just checked the runtime
				// type.
				return new ASCELoadingStandard((LormeNix.Engineering.BuildingCode.ASCE.ASCEProperties)properties);
			}
			return null;
		}
		#endregion
	}
}
