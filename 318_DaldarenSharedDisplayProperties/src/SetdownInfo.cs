using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Stores data about a member based upon where it is in a truss. 
	/// Initially, saves set down diagonal. May be expanded later.
	/// </summary>
	[Serializable]
	public class SetdownInfo : Daldaren.Interfaces.IPersist, ISerializable, Daldaren.ServiceInterfaces.Truss.ISetdownInfo
	{
		/// <summary>
		/// What it is called in the GUI. The values cannot be changed.
		/// </summary>
		public enum SetdownMethod
		{
			/// <summary>
			/// The numeric values are saved with the job, so existing members must not be
			/// renumbered or reordered. Undefined is -1 so that every real method is zero or above.
			/// </summary>
			MethodUndefined = -1,
			PerpendicularSDM,
			FakeVerticalSDM,
			RealVerticalSDM,
			NonFixHeelSDM,
		};

		/// <summary>
		/// What it is called in the GUI. The values cannot be changed.
		/// </summary>
		public enum SetdownChord
		{
			ChordUndefined = -1,
			TopChord,
			BottomChord,
		};

		/// <summary>
		/// Define the types of Chord Extensions allowed for Retaining Ears, Applying Extensions or No Extensions.
		/// Values cannot be modified.
		/// </summary>
		public enum ChordExtension
		{
			/// <summary>
			/// Retain Ears is hidden in the Professional and Plus configurations.
			/// </summary>
			[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Professional | LormeNix.Settings.Configuration.Plus))]
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CHORD_EXTENSION_RETAIN_EARS)]
            RetainEars,
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CHORD_EXTENSION_APPLY_EXTENSIONS)]
			ApplyExtensions,
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.CHORD_EXTENSION_NO_EXTENSIONS)]
			NoExtensions,
			// Part 088's template set-downs: one cut at a set angle along the set-down's start and
			// end lines.
			SetAngle,
		};

		public SetdownInfo()
		{
			// A new instance has no setdown: IsSetDown needs both a defined method and a defined
			// chord.
			this.save_method = this.method = SetdownMethod.MethodUndefined;
			this.save_chord = this.chord = SetdownChord.ChordUndefined;
			this.save_v_distance = this.save_distance = this.v_distance = this.distance = 0.0;
			this.extensionType = ChordExtension.NoExtensions;
			this.stackedToTop = false;
			this.hipInfillOverframeType = LormeNix.ModeledTruss.OverframeType.None;
		}
		public SetdownInfo(SetdownInfo info)
		{
			this.distance = info.distance;
			this.v_distance = info.v_distance;
			this.method = info.method;
			this.chord = info.chord;
			this.save_distance = info.save_distance;
			this.save_v_distance = info.save_v_distance;
			this.save_method = info.save_method;
			this.save_chord = info.save_chord;
			this.extensionType = info.extensionType;
			this.stackedToTop = info.stackedToTop;
			this.hipInfillOverframeType = info.hipInfillOverframeType;
		}

		/// <summary>
		/// Starts at 1001 and is overwritten by DataIn with the stored value when loading. A value
		/// below 1001 marks data saved in the older format with two separate flags.
		/// </summary>
		private int trussSetdownFileVersion = 1001; // keeping it 1001 as model version, so everything got changed 
													//in 2015.1 has to be listed here whenever increased

		public bool SetValues(double dist, SetdownMethod meth, SetdownChord chr, double vert_dist, OverframeType overframeType)
		{
			this.distance = dist;
			this.v_distance = vert_dist;
			this.method = meth;
			this.chord = chr;
			this.hipInfillOverframeType = overframeType;
			return true;
		}

		public void ClearValues()
		{
			// Only the method, chord, distance and overframe are cleared. The vertical distance,
			// the saved copies, the extension type and stacked-to-top are kept.
			this.method = SetdownMethod.MethodUndefined;
			this.chord = SetdownChord.ChordUndefined;
			this.distance = 0.0;
			this.hipInfillOverframeType = OverframeType.None;
		}

		public void CheckValues()
		{
		}

		/// <summary>
		/// Determines the setDown done on the truss.
		/// </summary>
		/// <returns></returns>
		public bool IsSetDown()
		{
			// Both a real method and a real chord are needed; an undefined value in either one
			// means no setdown.
			bool SDMStatus = (this.method == SetdownMethod.PerpendicularSDM
				|| this.method == SetdownMethod.FakeVerticalSDM
				|| this.method == SetdownMethod.RealVerticalSDM
				|| this.method == SetdownMethod.NonFixHeelSDM);

			bool SDStatus = (this.chord == SetdownChord.TopChord || this.chord == SetdownChord.BottomChord);


			return SDMStatus && SDStatus;
		}

		public double GetTrueDistance(float slope)
		{
			double retValue;

			// The vertical part is always scaled by the cosine of the slope, given in radians. The
			// main distance is scaled too only for vertical methods. For example, with slope 0.5,
			// v_distance 1 and distance 2 under a vertical method: 0.8776 + 1.7552 = 2.633. Under
			// the perpendicular method the result is 0.8776 + 2 = 2.878.
			retValue = this.v_distance * Math.Cos(slope);
			if (this.method == SetdownMethod.RealVerticalSDM || this.method == SetdownMethod.FakeVerticalSDM)
				retValue += (this.distance * Math.Cos(slope));
			else
				retValue += this.distance;

			return retValue;
		}

	
		/// <summary>
		/// to save values
		/// </summary>
		public void SaveValues()
		{
			// Only the distance, method and chord are saved. The vertical distance is neither
			// saved nor restored here.
			this.save_distance = this.distance;
			this.save_method = this.method;
			this.save_chord = this.chord;
		}

		/// <summary>
		/// to restore back the data saved at the time of need.
		/// </summary>
		public void RestoreValues()
		{
			this.distance = this.save_distance;
			this.method = this.save_method;
			this.chord = this.save_chord;
		}

		public bool IsTopChordSetdown() {
			return chord == SetdownChord.TopChord;
		}

		public bool IsStackedToTop()
		{
			return this.StackedToTop;
		}

		#region ISetdownInfo Members

		public SetdownChord GetChord
		{
			get { return chord; }
		}

		public double GetDistance
		{
			get { return distance; }
		}

		public double GetVDistance
		{
			get { return v_distance; }
			set
			{
				v_distance = value;
			}
		}

		public SetdownMethod GetMethod
		{
			get { return method; }
		}

		public bool HasEars
		{
			// Ears are kept only while there is no overframe. With an overframe, Retain Ears
			// behaves as an extension; see Extend.
			get { return this.ExtensionType == ChordExtension.RetainEars && this.hipInfillOverframeType == OverframeType.None; }
		}

		public bool Extend
		{
			get { return ExtensionType == ChordExtension.ApplyExtensions || ExtensionType == ChordExtension.SetAngle || (ExtensionType == ChordExtension.RetainEars && this.hipInfillOverframeType != OverframeType.None); }
		}

		public LormeNix.ModeledTruss.OverframeType HipInfillOverframeType
		{
			get
			{
				return this.hipInfillOverframeType;
			}
			set
			{
				this.hipInfillOverframeType = value;
			}
		}

		public ChordExtension ExtensionType
		{
			get { return extensionType; }
			set { extensionType = value; }
		}

		public bool StackedToTop
		{
			get { return this.stackedToTop; }
			set { this.stackedToTop = value; }
		}

		#endregion

		#region ISerializable Members
		/// <summary>
		/// Constructor used when loading from serialized file.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private SetdownInfo(SerializationInfo info, StreamingContext context)
		{
			// DataIn fills the fields, including the stored file version, before that version is
			// checked below.
			SerializeHelper.DataIn(this, info, context);

			if (trussSetdownFileVersion < 1001)
			{
				bool m_bHasEars = false;
				bool bExtend = false;
				try
				{
					// Older files stored two flags. If either one is missing, both stay false and
					// the result is No Extensions. Ears take precedence over Extend when both are
					// set.
					m_bHasEars = (bool)info.GetValue("m_bHasEars", typeof(bool));                   //Default NoExtensions
					bExtend = (bool)info.GetValue("bExtend", typeof(bool));
				}
				catch
				{
					// Do nothing. Simply apply the default values and get along.
				}

				if (m_bHasEars)
					this.extensionType = ChordExtension.RetainEars;
				else if (bExtend)
					this.extensionType = ChordExtension.ApplyExtensions;
				else
					this.extensionType = ChordExtension.NoExtensions;
			}

			// The version is set to the current value after migration, so the object is written
			// back in the new format.
			trussSetdownFileVersion = 1001;
		} // end of Constructor - SetdownInfo(SerializationInfo info, StreamingContext context)

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		} // end of GetObjectData(SerializationInfo info, StreamingContext context)

		#endregion

		#region PRIVATE VARIABLES
		// actual values
		private double distance;
		private double v_distance;
		private SetdownMethod method;
		private SetdownChord chord;
		private double save_distance;
		private double save_v_distance;
		private SetdownMethod save_method;
		private SetdownChord save_chord;
		private ChordExtension extensionType;
		private bool stackedToTop;

		private const int currentFileVersion = 1001;
		#endregion

		private LormeNix.ModeledTruss.OverframeType hipInfillOverframeType;
	}
}
