using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.Fabrication.TrussDataExchanger;


namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// The detail settings at ends of standard Northlight trusses to turn them into a monster truss.
	/// </summary>
	[Serializable]


	public class NorthlightOverHangEndDetailSettings : OverHangEndDetailSettings, IEndDetailSettings, IPersist, ISerializable
	{

		#region Invarient
		/// <summary>
		/// Intentionally empty, so base defaults are kept; the default constructor still calls it.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}
		#endregion
		#region Constructors
		/// <summary>
		/// No-op constructor.
		/// </summary>
		public NorthlightOverHangEndDetailSettings() : base()
		{
			InitializeDefaultValues();
		}
		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="src">The object to copy.</param>
		public NorthlightOverHangEndDetailSettings(TrussTypeNorthlightOverhangEndDetailSettings src) : base(src)
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="src">The object to copy.</param>
		public NorthlightOverHangEndDetailSettings(OverHangEndDetailSettings src) : base(src)
		{
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Constructor for serialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected NorthlightOverHangEndDetailSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{

		}
		#endregion 
		/// <summary>
		/// Virtual copy.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public override IRoofTrussDetailProperty Copy()
		{
			// Copies through the OverHangEndDetailSettings constructor, so a type identifier held
			// by a subclass is not carried into the copy.
			return new NorthlightOverHangEndDetailSettings(this);
		}
	}
}
