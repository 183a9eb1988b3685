using System;
using System.Runtime.Serialization;


namespace Daldaren.Shared.DisplayProperties
{
	#region <<---------------------------------- EdgeSheathingLabelSettings ---------------------------------->>

	/// <summary>
	///	The label settings class for an edge sheathing object.	
	/// </summary>
	[Serializable]
	public class EdgeSheathingLabelSettings : LabelSettingsBase
	{
		#region <<---------------------------- Constructors------------------------------->>

		/// <summary>
		///		Constructor.
		/// </summary>
		public EdgeSheathingLabelSettings() : base()
		{
			// Only this constructor applies defaults here; the copy and deserialization
			// constructors take their values through the base constructor.
			InitializeDefaultValues();
		}


		/// <summary>
		///		Constructor taking another edge sheathing label settings object.
		/// </summary>
		public EdgeSheathingLabelSettings(EdgeSheathingLabelSettings settings) : base(settings)
		{}


        /// <summary>
        ///		Constructor.  Used to deserialize a serialized object.
        /// </summary>
        private EdgeSheathingLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

		#endregion

		#region <<--------------------------- Methods -------------------------------->>

		/// <summary>
		///		Initialize the settings to the default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
            // Base defaults go first so the edge sheathing values below win; calling it last would
            // replace any of these the base also sets.
            base.InitializeDefaultValues();
            this.Symbol = LabelSymbol.EdgeSheathing;
            this.SuppressLabels = true;
            // Font size is converted to internal units through Units.
            this.Font = new OptiFont("Arial", Units.TolSixInchToInternal);
        }

		#endregion
	}

	#endregion
}
