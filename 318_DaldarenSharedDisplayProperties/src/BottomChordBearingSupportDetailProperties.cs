/*
 * Holds the settings for a bottom chord bearing support detail: the chosen webbing option and a
 * minimum offset, which starts at Units.TolSixInchToInternal. Instances are built empty, copied
 * from another instance, or filled from detail data. Copy returns a new instance,
 * SameDetailProperties compares two of them, and serialization goes through SerializeHelper in
 * both directions.
 */
using Daldaren.DataCommon;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using LormeNix.ModeledTruss.Details;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using System;
using Daldaren.Geometry.StructuralPlates;
using System.Runtime.Serialization;


namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class BottomChordBearingSupportDetailProperties : 
		PropertiesBase, 
		IPersist,
		ISerializable,
		IRoofTrussDetailProperty
	{
        public LormeNix.ModeledTruss.Details.PossibleWebbingOptions SelectedWebbing {
			get {
				return selectedWebbing;
			}
			set {
				selectedWebbing = value;
			}
		}

		private LormeNix.ModeledTruss.Details.PossibleWebbingOptions selectedWebbing;
		public float MinimumOffset {
			get {
				return minimumOffset;
			}
			set {
				minimumOffset = value;
			}
		}

		/// <summary>
		/// Field initializers run before any constructor body, so every constructor starts with
		/// this default; the copy constructor then overwrites it with the source's value.
		/// </summary>
		private float minimumOffset = Units.TolSixInchToInternal;

		/// <summary>
		/// Construct a properties object with default properties of the config's envirnoment
		/// </summary>
		public BottomChordBearingSupportDetailProperties()
			: base() {
		}

		/// <summary>
		/// Construct a properties object with the given properties
		/// </summary>
		public BottomChordBearingSupportDetailProperties(BottomChordBearingSupportDetailProperties src)
			: this() {
			// Both fields are copied, so Copy() gives an instance that SameDetailProperties
			// reports as equal to the source.
			selectedWebbing = src.selectedWebbing;
			minimumOffset = src.minimumOffset;
		}

		/// <summary>
		/// Only the webbing option comes from the detail data; minimumOffset keeps its field
		/// default.
		/// </summary>
		public BottomChordBearingSupportDetailProperties(LormeNix.ModeledTruss.Details.IRoofBottomChordBearingSupportData detailData) {
			this.selectedWebbing = detailData.WebbingOption;
		}

		#region Initialization Methods
		/// <summary>
		/// The body is empty, so defaults come only from the field initializers.
		/// </summary>
		public override void InitializeDefaultValues() {
		}

		public IRoofTrussDetailProperty Copy() {
			return new BottomChordBearingSupportDetailProperties(this);
		}
		#endregion

		#region operators
		/// <summary>
		/// Returns false for null or for any other type, because the "as" cast gives null. The
		/// offset is compared within Units.EqualWithinTolerance, so tiny float differences still
		/// count as equal, while the webbing option must match exactly.
		/// </summary>
		public bool SameDetailProperties(object obj) {
			BottomChordBearingSupportDetailProperties cbs = obj as BottomChordBearingSupportDetailProperties;
			return (cbs != null &&
				Units.EqualWithinTolerance(minimumOffset, cbs.minimumOffset) &&
				selectedWebbing == cbs.selectedWebbing);
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Reading is delegated to SerializeHelper.DataIn, and GetObjectData uses the matching
		/// DataOut.
		/// </summary>
		protected BottomChordBearingSupportDetailProperties(SerializationInfo info, StreamingContext context) {
			SerializeHelper.DataIn(this, info, context);
		}

		//handled through the SerializeHelper class
		virtual public void GetObjectData(SerializationInfo info, StreamingContext context) {
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion
	}
}
