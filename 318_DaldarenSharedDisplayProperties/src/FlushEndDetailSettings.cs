/*
 * Holds the settings of a flush end detail, which is never leg-down or custom and reports the
 * Flush condition, plus a single offset distance stored as a float.
 */
using LormeNix.ModeledTruss;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class FlushEndDetailSettings : EndDetailSettingsBase
	{
		private float _offsetDistance;

		public float OffsetDistance
		{
			get
			{
				return _offsetDistance;
			}
			set
			{
				_offsetDistance = value;
			}
		}

		public override bool IsLegDown => false;

		public override bool IsCustomDetail => false;

		public override CustomDetailCondition DetailConditionType => CustomDetailCondition.Flush;

		public FlushEndDetailSettings()
		{
			_offsetDistance = 0f;
		}

		public FlushEndDetailSettings(FlushEndDetailSettings src)
			: base(src)
		{
			_offsetDistance = src.OffsetDistance;
		}

		private FlushEndDetailSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		public override IRoofTrussDetailProperty Copy()
		{
			// Returns an independent copy made by the copy constructor, which carries over the
			// base settings and the offset.
			return new FlushEndDetailSettings(this);
		}
	}
}
