/*
 * Supplies the label settings for strip bracing, layering its own defaults over the wall component
 * label defaults, with constructors for new, copied and deserialized instances.
 */
using System;
using System.Runtime;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Shared.Constants;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
	public class StripBracingLabelSettings : WallComponentLabelSettings
	{
        #region Constructors and Destructor

        public StripBracingLabelSettings() 
		{
            // New instances get the strip bracing defaults; the copy and deserialization
            // constructors skip this and take their values from the base.
            InitializeDefaultValues();
		}

        //copy constructor
        public StripBracingLabelSettings(StripBracingLabelSettings props) : base(props)
        {
        }
		#endregion
        #region PropertiesBase Members
        public override void InitializeDefaultValues()
		{
			// The base defaults run first so the assignments below overwrite them.
			base.InitializeDefaultValues();
			// A 4 cm font height, converted to internal distance units.
			Font = new OptiFont("Arial",UnitsFactory.DefaultInstance.DistanceToInternal(4,LengthUnits.CM));
            this.Symbol = LabelSymbol.Cross;
            this.SuppressLabels = false;
            Template = "SB" + InternalLabelingConstants.IncrementalSequence;
            this.IsPinned = false;
            this.LabelWallSide = ComponentLabelWallSide.Inside;
            this.LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, LengthUnits.CM);
            this.MustUseIncrementalSequence = false; // Only solid sheathing labels will have incremental numbering

		}
        #endregion
        #region Serializable
        /// <summary>
        /// No fields are added here, so deserialization is left entirely to the base.
        /// </summary>
        protected StripBracingLabelSettings(SerializationInfo info,StreamingContext context) : base(info,context) 
		{}
		#endregion
	}

}
