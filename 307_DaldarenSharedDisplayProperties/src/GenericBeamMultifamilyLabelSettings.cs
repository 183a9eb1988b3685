using System;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.BuildingCode.DisplayProperties;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Represents a settings for a generic beam multifamily label that includes hold-down information.
	/// This class is for non-display purposes; see DisplayGenericBeamMultiFamilyLabelSettings.
	/// </summary>
	[Serializable]
	public class GenericBeamMultiFamilyLabelSettings : BeamLabelSettings, IPersist, System.Runtime.Serialization.ISerializable
	{
		#region Constructor and Initialization

		/// <summary>
		/// Only this constructor applies the defaults; the copy and deserialization constructors
		/// take their values from the source.
		/// </summary>
		public GenericBeamMultiFamilyLabelSettings()
		{
			InitializeDefaultValues();
		}

		public GenericBeamMultiFamilyLabelSettings(GenericBeamMultiFamilyLabelSettings settings)
			: base(settings)
		{
		}

		#endregion
		#region Label Template

		/// <summary>
		/// Sets the template and font to default values.
		/// </summary>
		override public void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// The default label is the literal prefix "BBO" followed by the incremental sequence
			// token.
			Template = "BBO" + InternalLabelingConstants.IncrementalSequence;

			// A 9 inch font height is converted to internal distance units, so the default stays
			// the same whatever units the user displays.
			Font = new OptiFont("Arial", Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(9, Daldaren.Shared.Units.LengthUnits.Inches));
		}

		/// <summary>
		/// Deserialization Constructor for GenericBeamMultiFamilyLabelSettings
		/// </summary>
		GenericBeamMultiFamilyLabelSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		#endregion

	}
}
