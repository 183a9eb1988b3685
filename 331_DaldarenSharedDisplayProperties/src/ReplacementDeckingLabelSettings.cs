/*
 * Holds serializable label settings whose default tmpt is "RD" followed by a shared sequence
 * constant. The parameterless constructor applies that default, while the copy and deserialization
 * constructors leave all state to the base class.
 */
using System;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class ReplacementDeckingLabelSettings : LabelSettingsBase, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
    {
        
        public ReplacementDeckingLabelSettings()
        {
            // Runs the override below, so every newly constructed instance starts with the "RD"
            // prefix.
            this.InitializeDefaultValues();
        }

        /// <summary>
        /// Does not call InitializeDefaultValues, so tmpt keeps whatever the base copy constructor
        /// takes from the source settings.
        /// </summary>
        public ReplacementDeckingLabelSettings(ReplacementDeckingLabelSettings settings) : base(settings)
        {


        }
        public override void InitializeDefaultValues()
        {
            // Replaces any existing tmpt rather than appending to it.
            this.tmpt = "RD" + InternalLabelingConstants.ConsolidatedSequence;
        }

        #region serialization
        //*****************************************************************************
        // Constructor: ReplacementDeckingLabelSettings
        //
        // Purpose:   Special constructor used when deserializing
        //
        // Parameters:   
        //    Input:    info - The SerializationInfo to populate
        //              context - The source of the serialization stream
        //
        //*****************************************************************************
        private ReplacementDeckingLabelSettings(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
            base(info, context)
        {
        }
        #endregion
    }
}
