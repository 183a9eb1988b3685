/*
 * Multi-family variant of the beam label settings: it keeps all beam template handling and changes
 * only the defaults, setting the main template and a 9-point Arial font. Construction and copying
 * delegate to the beam class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using LormeNix.DisplayProperties;
using static Daldaren.Shared.Units;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class BeamMultiFamilyLabelSettings : BeamLabelSettings, IPersist, ISerializable
	{
		#region Construction
		public BeamMultiFamilyLabelSettings()
		{
			this.InitializeDefaultValues();
		}

		public BeamMultiFamilyLabelSettings(BeamMultiFamilyLabelSettings settings)
			: base(settings)
		{
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
			this.Template = "BM" + InternalLabelingConstants.ConsolidatedSequence;
			// The 9-point size is converted from points to internal distance units before the font
			// is built.
			this.Font = new OptiFont("Arial", UnitsFactory.DefaultInstance.DistanceToInternal(9f, LengthUnits.Points));
		}

		#endregion

		#region ISerializable
		private BeamMultiFamilyLabelSettings(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
