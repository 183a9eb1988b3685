/*
 * Step floor label settings: the default template starts with a localized string, so its text
 * depends on the active language, while copies and deserialized instances take their state only
 * through LabelSettingsBase constructors.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// This class will hold the label settings for step floor labels...
	/// </summary>
	[Serializable]
	public class StepFloorLabelSettings : LabelSettingsBase, IPersist,ISerializable
	{
		#region constructor
		public StepFloorLabelSettings()
		{
            this.InitializeDefaultValues();
        }
        /// <summary>
        /// Skips InitializeDefaultValues, so the template depends on the base copy constructor.
        /// </summary>
        public StepFloorLabelSettings(StepFloorLabelSettings settings) : base(settings)
        {
        }

        public override void InitializeDefaultValues()
        {
			tmpt = Strings.Text(Strings.ID.I_STEPFLOOR_LABEL_SINGLE) + InternalLabelingConstants.ConsolidatedSequence;
		}

		#endregion

		#region Serialization
		
		/// <summary>
		/// Used only when deserializing; it passes the stored data to the base class.
		/// </summary>
		private StepFloorLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
		#endregion
	} // class
} // namespace Daldaren.Shared.DisplayProperties
