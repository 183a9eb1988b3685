using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Label settings of supporting roof fascias; the template starts as the consolidated sequence.
	/// </summary>
	[Serializable]
	public sealed class RoofFasciaSupportingLabelSettings : LabelSettingsBase
	{
		public RoofFasciaSupportingLabelSettings()
			: base()
		{
			InitializeDefaultValues();
		}

		public RoofFasciaSupportingLabelSettings(RoofFasciaSupportingLabelSettings settings)
			: base(settings)
		{
		}

		private RoofFasciaSupportingLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Label settings of generic supporting roof fascias; the template starts as the consolidated sequence.
	/// </summary>
	[Serializable]
	public sealed class GenericRoofFasciaSupportingLabelSettings : LabelSettingsBase
	{
		public GenericRoofFasciaSupportingLabelSettings()
			: base()
		{
			InitializeDefaultValues();
		}

		public GenericRoofFasciaSupportingLabelSettings(GenericRoofFasciaSupportingLabelSettings settings)
			: base(settings)
		{
		}

		private GenericRoofFasciaSupportingLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Label settings of the structural roof fascias of outlookers; the template starts as the consolidated sequence.
	/// </summary>
	[Serializable]
	public sealed class OutlookersRoofFasciaStructuralLabelSettings : LabelSettingsBase
	{
		public OutlookersRoofFasciaStructuralLabelSettings()
			: base()
		{
			InitializeDefaultValues();
		}

		public OutlookersRoofFasciaStructuralLabelSettings(OutlookersRoofFasciaStructuralLabelSettings settings)
			: base(settings)
		{
		}

		private OutlookersRoofFasciaStructuralLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Label settings of the supporting roof fascias of outlookers; the template starts as the consolidated sequence.
	/// </summary>
	[Serializable]
	public sealed class OutlookersRoofFasciaSupportingLabelSettings : LabelSettingsBase
	{
		public OutlookersRoofFasciaSupportingLabelSettings()
			: base()
		{
			InitializeDefaultValues();
		}

		public OutlookersRoofFasciaSupportingLabelSettings(OutlookersRoofFasciaSupportingLabelSettings settings)
			: base(settings)
		{
		}

		private OutlookersRoofFasciaSupportingLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
