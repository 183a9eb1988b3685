using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Truss design default settings.
	/// </summary>
	public interface IJobData: ICloneable
	{
		/// <summary>Gets roof pitch.</summary>
		float RoofPitch { get; }
		/// <summary> Gets ceiling pitch.</summary>
		float CeilingPitch { get; }
		/// <summary> Gets truss spacing.</summary>
		float Spacing { get; }
		/// <summary> Gets bool value to specify cantilever girder.</summary>
		bool IsGirder { get; }
		/// <summary> Gets floor depth.</summary>
		float FloorDepth { get; }
		/// <summary>Gets building code settings</summary>
		IBuildingCodeSettings BuildingCodeSettings { get; }
	}
}
