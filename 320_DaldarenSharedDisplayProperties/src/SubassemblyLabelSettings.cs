/*
 * Holds subassembly label settings, reusing the wall-component base class and overriding its
 * defaults with a symbol, a font, the exterior wall side and a 1.25-inch offset.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class SubassemblyLabelSettings : WallComponentLabelSettings, IPersist, ISerializable
	{
		public SubassemblyLabelSettings() => InitializeDefaultValues();

		/// <summary>
		/// Copying and deserializing add nothing here and defer entirely to the base constructors.
		/// </summary>
		public SubassemblyLabelSettings(SubassemblyLabelSettings settings)
			: base(settings)
		{
		}

		private SubassemblyLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void InitializeDefaultValues()
		{
			// Runs first so that the assignments below replace the base defaults.
			base.InitializeDefaultValues();
			Symbol = LabelSymbol.StudNumberFsfFroFsm;
			Font = new OptiFont("Verdana", 0.2f);
			LabelWallSide = ComponentLabelWallSide.Exterior;
			LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Shared.Units.LengthUnits.Inches);
		}
	}
}
