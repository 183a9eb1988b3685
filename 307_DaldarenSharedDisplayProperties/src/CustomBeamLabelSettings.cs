/*
 * Custom beam label settings: the beam class with incremental-sequence default templates and a
 * design tag; copying and deserialization delegate to the base.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class CustomBeamLabelSettings : BeamLabelSettings, IPersist, ISerializable
	{
		#region Construction

		public CustomBeamLabelSettings()
		{
			this.InitializeDefaultValues();
		}

		public CustomBeamLabelSettings(CustomBeamLabelSettings settings)
			: base(settings)
		{
		}

		/// <summary>
		/// Runs the beam defaults first, then replaces main, drop and flush with "BBO"-style
		/// prefixes and the incremental sequence token; floor and frame keep the beam class's lazy
		/// defaults.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
			this.Template								= "BBO" + InternalLabelingConstants.IncrementalSequence;
			this.DropBeamTemplate						= "DBBO" + InternalLabelingConstants.IncrementalSequence;
			this.FlushBeamTemplate						= "FBBO" + InternalLabelingConstants.IncrementalSequence;
		}

		public override bool HasDesignTag
		{
			get { return true; }
		}

		#endregion

		#region ISerializable

		private CustomBeamLabelSettings(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
