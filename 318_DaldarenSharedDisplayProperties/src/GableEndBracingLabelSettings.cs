/*
 * Label settings for gable-end bracing that add no state of their own; the default, copy and
 * deserialization constructors forward to LabelSettingsBase.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;

using Daldaren.Utilities;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable()]
	public class GableEndBracingLabelSettings : LabelSettingsBase,ISerializable,IPersist
	{
		public GableEndBracingLabelSettings():base()
		{
		}

		public GableEndBracingLabelSettings(GableEndBracingLabelSettings settings):base(settings)
		{
		}

		/// <summary>
		/// A private ISerializable constructor, which the serializer calls by reflection when
		/// restoring an instance.
		/// </summary>
		private GableEndBracingLabelSettings(SerializationInfo info, StreamingContext context):base(info,context)
		{
		}
	}
}
