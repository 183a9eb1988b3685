using System;

using LormeNix.DisplayProperties;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Settings for capping plate labels, for non-display use; see DisplayCappingPlateLabelSettings
	/// for the display version.
	/// </summary>
	[Serializable]
	public class CappingPlateLabelSettings : LabelSettingsBase, IPersist, System.Runtime.Serialization.ISerializable
	{
		#region Construction & Initialization

		/// <summary>
		/// Constructs a new CappingPlateLabelSettings object.
		/// </summary>
		public CappingPlateLabelSettings()
		{
			// Only new objects get the defaults; the copy and deserialization constructors take
			// their values from their source.
			InitializeDefaultValues();
		}

		/// <summary>
		/// Constructs a new CappingPlateLabelSettings object from another (deep copy).
		/// </summary>
		public CappingPlateLabelSettings(CappingPlateLabelSettings settings)
			: base(settings)
		{
		}

		/// <summary>
		/// Sets the template and font to default values.
		/// </summary>
		override public void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();

			// Uses the consolidated sequence, unlike the incremental sequence used for beam
			// multifamily labels.
			Template = "CP" + InternalLabelingConstants.ConsolidatedSequence;

			// A 9 inch height is converted to internal units, the same default as the beam labels.
			Font = new Daldaren.Shared.OptiFont("Arial", Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(9,
																												Daldaren.Shared.Units.LengthUnits.Inches));
		}

		#endregion

		#region Serialization & Deserialization

		/// <summary>
		/// Constructor for Deserialization.
		/// <param name="info">The SerializationInfo.</param>
		/// <param name="context">The StreamingContext.</param>
		/// </summary>
		protected CappingPlateLabelSettings(System.Runtime.Serialization.SerializationInfo info,
			 System.Runtime.Serialization.StreamingContext context)
			 : base(info, context)
		{
		}

		#endregion
	}
}
