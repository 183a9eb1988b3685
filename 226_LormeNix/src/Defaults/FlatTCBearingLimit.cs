/*
 * Stores a table of top chord bearing limits as parallel lists. Chord size rows are crossed with
 * configuration columns, and the limits without and with a T-plate sit in two flat lists. GetIndex
 * turns a chord size and a double flag into a row-major position in those lists, and the Get…Limit
 * overloads read that position. Those overloads take either a numeric size and flag or text
 * labels, which are mapped back through ChordSizes and the localized configuration names. Wall
 * angle, edge gap and diagonal web count are carried as settings, and Clone and Copy duplicate the
 * whole table.
 */
using System;

using System.Runtime.Serialization.Formatters.Binary;
namespace LormeNix.Defaults
{ 
	[Serializable]
	public class FlatTCBearingLimit : System.ICloneable
	{
        private System.Collections.Generic.List<ChordSize> _chordSizes;
        private System.Collections.Generic.List<string> _chordConfiguration;
        private System.Collections.Generic.List<float> _noTPlate;
		private System.Collections.Generic.List<float> _withTPlate;
        /// <summary>
        /// These three settings are kept out of serialized data, so only the chord sizes,
        /// configurations and limit lists are serialized.
        /// </summary>
        [NonSerialized]
		private LormeNix.BuildingCode.NorthAmerica.WallAngle _wallAngle;
        [NonSerialized]
		private LormeNix.BuildingCode.NorthAmerica.TopChordGap _maxEdgeGap;
        [NonSerialized]
		private LormeNix.BuildingCode.NorthAmerica.NoOfDiagonalWebs _noOfTCDiagWebs;

        public LormeNix.BuildingCode.NorthAmerica.WallAngle WallAngle
        {
			get
			{
				return _wallAngle;
			}
			set
			{
				_wallAngle = value;
			}
        }
        public LormeNix.BuildingCode.NorthAmerica.TopChordGap MaxEdgeGap
        {
			get
			{
				return _maxEdgeGap;
			}
			set
			{
				_maxEdgeGap = value;
			}
        }
        public LormeNix.BuildingCode.NorthAmerica.NoOfDiagonalWebs NoOfDiagWebs
        {
			get
			{
				return _noOfTCDiagWebs;
			}
			set
			{
				_noOfTCDiagWebs = value;
			}
        }
		public System.Collections.Generic.List<ChordSize> ChordSizes
		{
			get
			{
				return _chordSizes;
			}
			set
			{
				_chordSizes = value;
			}
		}
		public System.Collections.Generic.List<string> ChordConfiguration
		{
			get
			{
				return _chordConfiguration;
			}
			set
			{
				_chordConfiguration = value;
			}
		}
		public System.Collections.Generic.List<float> NoTPlate
		{
			get
			{
				return _noTPlate;
			}
			set
			{
				_noTPlate = value;
			}
		}
		public System.Collections.Generic.List<float> WithTPlate
		{
			get
			{
				return _withTPlate;
			}
			set
			{
				_withTPlate = value;
			}
		}

        public float RegularLimit(int iIndex)
        {
			float fLimit = 0;
			// Returns 0 instead of throwing when the list is null or empty, or when the index is
			// at or past its end.
			if (NoTPlate != null && NoTPlate.Count > 0 && iIndex < NoTPlate.Count)
			{
                fLimit = NoTPlate[iIndex];
			}
			return fLimit;
        }
        public float TPlateLimit(int iIndex)
        {
			float fLimit = 0;
			if (WithTPlate != null && WithTPlate.Count > 0 && iIndex < WithTPlate.Count)
			{
                fLimit = WithTPlate[iIndex];
			}
			return fLimit;
        }
        public void SetRegularLimit(int iIndex, float fValue)
        {
            // Writes straight through the list indexer, so the position must already exist; unlike
            // RegularLimit there is no bounds guard, and an out-of-range index throws.
            NoTPlate[iIndex] = fValue;
        }
        public void SetTPlateLimit(int iIndex, float fValue)
        {
            WithTPlate[iIndex] = fValue;
        }
        /// <summary>
        /// Returns an index for the bearing limits
        /// </summary>
        /// <param name="fChordSize"></param>
        /// <param name="bDouble"></param>
        public int GetIndex(float fChordSize, bool bDouble)
        {
			// Scans from the last chord size down and stops at the first entry whose value is not
			// above the requested size or equals 999, so rows are expected in ascending order.
			int iIndex = ChordSizes.Count - 1;
			for (; iIndex >= 0; iIndex--)
			{
				if (ChordSizes[iIndex].Value <= fChordSize || ChordSizes[iIndex].Value == 999f)
					break;
			}
			if (iIndex >= 0)
			{
				// Each row holds ChordConfiguration.Count entries, with double as the second
				// entry. For example, with sizes 2, 4, 6, two configurations, size 5 and double,
				// the scan stops at row 1, giving 1 * 2 + 1 = 3.
				iIndex = iIndex * ChordConfiguration.Count;
				iIndex = iIndex + ((bDouble) ? 1 : 0);
			}
			else
				iIndex = 0;
			return iIndex;
        }
        public float GetRegularLimit(float fChordSize, bool bDouble)
        {
			return RegularLimit(GetIndex(fChordSize, bDouble));
        }
		
		#region Additional Declarations
        public string ConfigurationNameString(bool IsDouble)
        {
            if (!IsDouble)
            {
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Single");
            }
            else
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Double");
        }
        public bool IsDouble(string chordConfig)
        {
            // The comparison is against the same Double resource text that ConfigurationNameString
            // returns, so configuration names must come from there to match.
            return chordConfig == LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("LormeNix_BuildingCode_NorthAmerica_TopChordReacLimit__Double");
        }
        public string ChordSizeString(float chordSize)
        {
            for (int iIndex = ChordSizes.Count - 1; iIndex >= 0; iIndex--)
            {
                if (ChordSizes[iIndex].Value <= chordSize)
                    return ChordSizes[iIndex].Text;
            }
            return string.Empty;
        }
        private float ChordSize(string chordSize)
        {
            // Returns the value of the first exact text match, or 0 for an unknown label, which
            // GetIndex then treats as size 0.
            for (int iIndex = 0; iIndex < _chordSizes.Count; iIndex++)
            {
                if (_chordSizes[iIndex].Text == chordSize)
                    return _chordSizes[iIndex].Value;
            }
            return 0;
        }
        public float GetRegularLimit(string chordSize, string chordConfig)
        {
            return GetRegularLimit(this.ChordSize(chordSize), IsDouble(chordConfig));
        }

        public float GetTPlateLimit(string chordSize, string chordConfig)
        {
            return this.GetTPlateLimit(this.ChordSize(chordSize), IsDouble(chordConfig));
        }
        public float GetTPlateLimit(float fChordSize, bool bDouble)
		{
			return TPlateLimit(GetIndex(fChordSize, bDouble));
		}
        #endregion
		#region Constructors and Destructor
		public FlatTCBearingLimit() 
		{
			Initialize();
		}
		#endregion
		#region Base Class Members
		public virtual void Initialize()
		{
			// Lists are created here so that Copy can Clear and refill them without null checks.
			ChordSizes = new System.Collections.Generic.List<ChordSize>();
			ChordConfiguration = new System.Collections.Generic.List<string>();
			NoTPlate = new System.Collections.Generic.List<float>();
			WithTPlate = new System.Collections.Generic.List<float>();
			_wallAngle = LormeNix.BuildingCode.NorthAmerica.WallAngle.ANGLE_90;
			_maxEdgeGap = LormeNix.BuildingCode.NorthAmerica.TopChordGap.HalfInch;
			_noOfTCDiagWebs = LormeNix.BuildingCode.NorthAmerica.NoOfDiagonalWebs.One;
		}
		#endregion

		#region ICloneable Members

		public virtual object Clone()
		{
			FlatTCBearingLimit clone = new FlatTCBearingLimit();
			clone.Copy(this);
			return clone;
		}

		public virtual void Copy(FlatTCBearingLimit from)
		{
			// The self check matters because the lists are cleared before refilling, which would
			// otherwise empty the source too.
			if(from == null || this == from)
				return;
			ChordSizes.Clear();
			// Each chord size is cloned so that the copy shares no ChordSize objects with the
			// source; strings and floats need no deep copy.
			from.ChordSizes.ForEach((item) => { this.ChordSizes.Add((ChordSize)item.Clone()); } );
			ChordConfiguration.Clear();
			ChordConfiguration.AddRange(from.ChordConfiguration);
			NoTPlate.Clear();
			NoTPlate.AddRange(from.NoTPlate);
			WithTPlate.Clear();
			WithTPlate.AddRange(from.WithTPlate);
			_maxEdgeGap = from._maxEdgeGap;
			_wallAngle = from._wallAngle;
			_noOfTCDiagWebs = from._noOfTCDiagWebs;
		}
		#endregion
	}
}
