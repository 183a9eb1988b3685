using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Label settings for roof joists.
	/// </summary>
	[Serializable]
	public class RoofJoistLabelSettings : LabelSettingsBase
	{
		#region Constructor

		/// <summary>
		/// Constructor for RoofJoistLabelSettings
		/// </summary>
		public RoofJoistLabelSettings()
			: base()
		{
			this.InitializeDefaultValues();
		}

		/// <summary>
		/// Copy constructor for RoofJoistLabelSettings
		/// </summary>
		/// <param name="settings"></param>
		public RoofJoistLabelSettings(RoofJoistLabelSettings settings)
			: base(settings)
		{
		}


		#endregion

		public override bool HasDesignTag
		{
			get
			{
				return true;
			}
		}

		public override void InitializeDefaultValues()
		{
            // The default template is the prefix "RJ" followed by the consolidated sequence token.
            this.tmpt = "RJ"+ InternalLabelingConstants.ConsolidatedSequence;
		}

		#region serialization readme
		/// <summary>
		/// RoofJoistLabelSettings is serializable. It serializes and deserializes the same items.
		/// </summary>
		#endregion

		#region Serializable Methods
		/// <summary>
		///  Custom serialization constructor.  Initializes object from SerializationInfo object.
		/// </summary>
		/// <param name="info">SerializationInfo stream that was passed in during serialization</param>
		/// <param name="context">StreamingContext from the previous stream of info</param>
		private RoofJoistLabelSettings(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		///  sets up the streaming info from the serialization method
		/// </summary>
		/// <param name="info">The streaming information</param>
		/// <param name="context">The streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion
	}
}
