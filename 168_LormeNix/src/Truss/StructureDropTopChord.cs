using LormeNix.Geometry.Utilities;
using LormeNix.Pieces;
using System;

namespace LormeNix.Truss
{
	/// <summary>Stucture Drop Top Chord.</summary>
	[Serializable]
	public class StructureDropTopChord
	{
		private Member tcMember;

		private float start;

		private float end;

		private bool isChordModified;

		/// <summary>
		/// Field initializer and Initialize both create settings, so a new instance never starts
		/// with null settings.
		/// </summary>
		private DropTopSettings dropTopSettingData = new DropTopSettings();


		private HeelTopChordMemberEnum heelTopChordEnum;

		private ApplyOffsetOnMemberEndEnum offsetOnMemberEndEnum;

		private float angle;

		private float lnCValue;

		private bool initializedFromStub;

		public StructureDropTopChord()
		{
			Initialize();
		}

		/// <summary>
		/// All arguments are stored as given, including a null settings object, which
		/// AreSameDropTopChord would then dereference.
		/// </summary>
		public StructureDropTopChord(Member member,
										float startLoc,
										float endLoc,
										bool isChordModifiedFlag,
										DropTopSettings dropTopData,
										HeelTopChordMemberEnum heelTopChordMember,
										ApplyOffsetOnMemberEndEnum offsetOnMemberEnd,
										float chordAngle,
										float chordLnCValue,
										bool initializedFromStubFlag)
		{
			tcMember = member;
			start = startLoc;
			end = endLoc;
			isChordModified = isChordModifiedFlag;
			dropTopSettingData = dropTopData;
			heelTopChordEnum = heelTopChordMember;
			offsetOnMemberEndEnum = offsetOnMemberEnd;
			angle = chordAngle;
			lnCValue = chordLnCValue;
			initializedFromStub = initializedFromStubFlag;

		}

		public void Initialize()
		{
			tcMember = null;
			start = 0.0f;
			end = 0.0f;
			isChordModified = false;
			dropTopSettingData = new DropTopSettings();

			heelTopChordEnum = HeelTopChordMemberEnum.Not_A_Heel_TopChord;
			offsetOnMemberEndEnum = ApplyOffsetOnMemberEndEnum.None;
			angle = 0.0f;
			lnCValue = 0.0f;
			initializedFromStub = false;
		}

		/// <summary>Gets or sets TCMember Was Initialized From Stub Value</summary>
		public bool InitializedFromStub
		{
			get { return initializedFromStub; }
			set { initializedFromStub = value; }
		}

		/// <summary>Gets or sets TC Member</summary>
		public Member TCMember
		{
			get { return tcMember; }
			set { tcMember = value; }
		}

		/// <summary>Gets or sets Start position of TCMember</summary>
		public float Start
		{
			get { return start; }
			set { start = value; }
		}

		/// <summary>Gets or sets End position of TCMember</summary>
		public float End
		{
			get { return end; }
			set { end = value; }
		}

		/// <summary>Gets or sets flag if Chords Length been change</summary>
		public bool IsChordModified
		{
			get { return isChordModified; }
			set { isChordModified = value; }
		}

		/// <summary>Gets or sets DropTopSetting data</summary>
		public DropTopSettings DropTopSettingData
		{
			get { return dropTopSettingData; }
			set { dropTopSettingData = value; }
		}

		/// <summary>Gets or sets HeelTopChordEnum Value</summary>
		public HeelTopChordMemberEnum HeelTopChordEnum
		{
			get { return heelTopChordEnum; }
			set { heelTopChordEnum = value; }
		}

		/// <summary>Gets or sets OffsetOnMemberEndEnum value</summary>
		public ApplyOffsetOnMemberEndEnum OffsetOnMemberEndEnum
		{
			get { return offsetOnMemberEndEnum; }
			set { offsetOnMemberEndEnum = value; }
		}

		/// <summary>Gets or sets TCMember Angle value</summary>
		public float Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		/// <summary>Gets or sets LnC Value of TCMember</summary>
		public float LnCValue
		{
			get { return lnCValue; }
			set { lnCValue = value; }
		}

		/// <summary>Comparison to determine if two drop top chords are the same.</summary>
		/// <param name="other">Update values of member and top chord data for heel </param>
		/// <returns>True/False</returns>
		public bool AreSameDropTopChord(StructureDropTopChord other)
		{
			// Two chords without members are never the same, even compared with themselves.
			if (tcMember == null || other.tcMember == null)
			{
				return false;
			}

			// Positions and LnC value compare within the distance tolerance, the angle within the
			// angle tolerance; flags and enums must match exactly.
			if (!Tolerance.IsNearEqual(start, other.start, Tolerance.Distance))
			{
				return false;
			}

			if (!Tolerance.IsNearEqual(end, other.end, Tolerance.Distance))
			{
				return false;
			}

			if (isChordModified != other.isChordModified)
			{
				return false;
			}

			if(!dropTopSettingData.AreSame(other.dropTopSettingData))
			{
				return false;
			}

			if (heelTopChordEnum != other.heelTopChordEnum)
			{
				return false;
			}

			if (offsetOnMemberEndEnum != other.offsetOnMemberEndEnum)
			{
				return false;
			}

			if (!Tolerance.IsNearEqual(angle, other.angle, Tolerance.Angle))
			{
				return false;
			}

			if (!Tolerance.IsNearEqual(lnCValue, other.lnCValue, Tolerance.Distance))
			{
				return false;
			}

			if (initializedFromStub != other.initializedFromStub)
			{
				return false;
			}

			return true;
		}

		/// <summary>Copies the contents of the provided structure member object to this object</summary>
		public void Copy(StructureDropTopChord from)
		{
			if (from == null || ReferenceEquals(this, from))
			{
				return;
			}
			// Member and settings are shared references, not copies, so changing one chord's
			// settings also changes the copy's.
			tcMember = from.tcMember;
			start = from.start;
			end = from.end;
			isChordModified = from.isChordModified;
			dropTopSettingData = from.dropTopSettingData;
			heelTopChordEnum = from.heelTopChordEnum;
			offsetOnMemberEndEnum = from.offsetOnMemberEndEnum;
			angle = from.angle;
			lnCValue = from.lnCValue;
			initializedFromStub = from.initializedFromStub;
		}
	}
}
