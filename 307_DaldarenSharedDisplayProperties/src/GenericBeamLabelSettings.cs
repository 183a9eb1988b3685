/*
 * Generic beam label settings: the beam class with incremental-sequence default templates and a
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
	public class GenericBeamLabelSettings : BeamLabelSettings, IPersist, ISerializable
	{
		#region Construction

		public GenericBeamLabelSettings()
		{
			this.InitializeDefaultValues();
		}

		public GenericBeamLabelSettings(GenericBeamLabelSettings settings)
			: base(settings)
		{
		}

		/// <summary>
		/// Beam defaults run first; main, drop and flush are then replaced with "BBO"-style
		/// prefixes and the incremental sequence token, while floor and frame keep the lazy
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

		private GenericBeamLabelSettings(SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
