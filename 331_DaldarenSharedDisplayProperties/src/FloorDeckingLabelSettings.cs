/*
 * Floor decking label settings: new instances get a fixed default template, while copies and
 * deserialized instances take their state only through LabelSettingsBase constructors.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Persist;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// This class will hold the label settings for floor decking labels...
	/// </summary>
	[Serializable]
	public class FloorDeckingLabelSettings : LabelSettingsBase, IPersist, ISerializable
	{
		#region constructor
		public FloorDeckingLabelSettings()
		{
			this.InitializeDefaultValues();
		}
		/// <summary>
		/// Does not call InitializeDefaultValues, so any template value depends on the base copy
		/// constructor.
		/// </summary>
		public FloorDeckingLabelSettings(FloorDeckingLabelSettings settings) : base(settings)
		{
		}

		public override void InitializeDefaultValues()
		{
			// The prefix is a literal rather than a localized string, so it is the same in every
			// language.
			tmpt = "FD" + InternalLabelingConstants.ConsolidatedSequence;
		}

		#endregion

		#region Serialization

		private FloorDeckingLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
		#endregion
	} // class
} // namespace Daldaren.Shared.DisplayProperties
