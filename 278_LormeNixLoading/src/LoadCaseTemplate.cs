/*
 * Holds one load case template: identifying values, a 34-entry array of load factors (LCTemp) and
 * a list of factor rows (LCFactVec), each row indexed by load case column. The Has*Type methods
 * pick one row and report whether the chosen columns are non-zero within Tolerance.IsNearZero. The
 * Is* properties classify the template either by entries in LCTemp or by iSerialNo. Clone copies
 * the arrays and lists so that copies can be edited independently. Serialization goes through
 * SerializationHelper; empty lists are written as null, and the lazy getters turn null back into
 * an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Loading
{
    /// <summary>
    /// Implements ISerializable, so writing runs through GetObjectData and reading runs through the
    /// (SerializationInfo, StreamingContext) constructor rather than default field serialization.
    /// </summary>
    [Serializable]
    public sealed class LoadCaseTemplate : ICloneable, System.Runtime.Serialization.ISerializable
    {
        #region Attributes

        private int _LCNo;
        private string _Name;
        private CheckTypeEnum _CheckType;
        private int _DominLoad;
        private string _TestsOn;
        /// <summary>
        /// Fixed at 34 entries by Initialize; the indexer, Equals and the Is* properties all read
        /// it by position.
        /// </summary>
        private double[] _LCTemp;
        /// <summary>
        /// Each element is one row of factors, and the Has*Type methods pick a row by its position
        /// in this list.
        /// </summary>
        private List<double[]> _lcFactVec;
        private int _iAltLCcode;
        private int _iSerialNo;
        private bool _bSeed;

        // Provides unique descriptions for each part of the load case
        private List<string> _descriptions;
        /// <summary>
        /// Creates the list on first read, so callers never get null, even after deserialization
        /// has left the field null.
        /// </summary>
        public List<string> Descriptions
        {
            get
            {
                if (_descriptions == null)
                {
                    _descriptions = new List<string>();
                }
                return _descriptions;
            }

            set
            {
                _descriptions = value;
            }
        }


        #endregion

        #region Properties

        public int LCNo
        {
            get { return _LCNo; }
            set { _LCNo = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public CheckTypeEnum CheckType
        {
            get { return _CheckType; }
            set { _CheckType = value; }
        }

        public int DominLoad
        {
            get { return _DominLoad; }
            set { _DominLoad = value; }
        }

        public string TestsOn
        {
            get { return _TestsOn; }
            set { _TestsOn = value; }
        }

        public double[] LCTemp
        {
            get { return _LCTemp; }
            set { _LCTemp = value; }
        }

        public List<double[]> LCFactVec
        {
            get 
            {
                if (_lcFactVec == null)
                {
                    _lcFactVec = new List<double[]>();
                }
                return _lcFactVec; 
            }
            set { _lcFactVec = value; }
        }

        public int iAltLCcode
        {
            get { return _iAltLCcode; }
            set { _iAltLCcode = value; }
        }

        public int iSerialNo
        {
            get { return _iSerialNo; }
            set { _iSerialNo = value; }
        }

        public bool bSeed
        {
            get { return _bSeed; }
            set { _bSeed = value; }
        }

        /// <summary>
        /// Static check on a passed serial number, so it can be used before a template exists; it
        /// is true only for the four numbers listed.
        /// </summary>
        public static bool IsDragMinMaxLoadCaseTemplate(int serialNum)
        {
            switch (serialNum)
            {
                case 22:
                case 24:
                case 26:
                case 28:
                    return true;

                default:
                    break;
            }
            return false;

        }


        public static bool IsFloorDragWTemplate(int serialNum)
        {
            // Both values are also listed in IsFloorTemplate, so whenever this returns true
            // IsFloorTemplate returns true as well.
            if (serialNum == (int)LoadCaseSerialNum.FLOORDRAGWLC2 ||
                serialNum == (int)LoadCaseSerialNum.FLOORDRAGWLC1)
                return true;
            return false;
        }

        public static bool IsFloorTemplate(int serialNum)
        {
            switch (serialNum)
            {
                case (int)LoadCaseSerialNum.FLOORLC:
                case (int)LoadCaseSerialNum.FLOORLFRLOADLC:
                case (int)LoadCaseSerialNum.FLOORLFRLOADOFFSETLC:
                case (int)LoadCaseSerialNum.FLOORLFRLOADDRAGINLC:
                case (int)LoadCaseSerialNum.FLOORLFRLOADDRAGOUTLC:
                case (int)LoadCaseSerialNum.FLOORDRAGWLC2:
                case (int)LoadCaseSerialNum.FLOORDRAGWLC1:
                    return true;
                default:
                    break;
            }
            return false;
        }

        /// <summary>
        /// Returns false for an index outside the rows, for example -1 or LCFactVec.Count, instead
        /// of throwing; otherwise it is true if either the drag-in or the drag-out column of that
        /// row is not near zero.
        /// </summary>
        public bool HasDragLoadType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.IMLDragIn]) ||
                        !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.IMLDragOut]);
            }
            return bHasLoad;
        }

        /// <summary>
        /// The same row bounds check as HasDragLoadType, but this tests a single column.
        /// </summary>
        public bool HasBalancedSnowType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.BalSnow]);
            }
            return bHasLoad;
        }

        public bool HasRoofLiveType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.RoofLive]);
            }
            return bHasLoad;
        }

        public bool HasIBCType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.IBCSnow]);
            }
            return bHasLoad;
        }

        public bool HasFloorLiveType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.FloorLive]);
            }
            return bHasLoad;
        }

        /// <summary>
        /// The same pattern again; this tests only the inward wind pressure column.
        /// </summary>
        public bool HasInternalWindType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.WinPresIn]);
            }
            return bHasLoad;
        }

        public bool HasExternalWindType(int index)
        {
            bool bHasLoad = false;
            if (index > -1 && index < LCFactVec.Count)
            {
                double[] loadValues = LCFactVec[index];
                // One non-zero column out of the eight named here, including positions 29 and 30,
                // is enough to count the row as having external wind.
                bHasLoad = !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.WinPresA]) ||
                            !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.WinPresB]) ||
                            !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.WinPresC]) ||
                            !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.WinPresD]) ||
                            !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.ClearWindFlowWinPresF]) ||
                            !Tolerance.IsNearZero(loadValues[(int)LoadCaseColumnEnum.ClearWindFlowWinPresG]) ||
                            !Tolerance.IsNearZero(loadValues[29]) ||
                            !Tolerance.IsNearZero(loadValues[30]);
            }
            return bHasLoad;
        }

        /// <summary>
        /// True only when MaxMT is non-zero and MaxMC is near zero; if both are zero or both are
        /// non-zero, this and IsMBOnly are both false.
        /// </summary>
        public bool IsMTOnly
        {
            get
            {
                return !Tolerance.IsNearZero(LCTemp[((int)LoadCaseGenericVariables.MaxMT)]) &&
                        Tolerance.IsNearZero(LCTemp[((int)LoadCaseGenericVariables.MaxMC)]);
            }
        }

        /// <summary>
        /// The mirror of IsMTOnly: MaxMT must be near zero and MaxMC non-zero.
        /// </summary>
        public bool IsMBOnly
        {
            get
            {
                return Tolerance.IsNearZero(LCTemp[((int)LoadCaseGenericVariables.MaxMT)]) &&
                        !Tolerance.IsNearZero(LCTemp[((int)LoadCaseGenericVariables.MaxMC)]);
            }
        }

        public bool IsUnique
        {
            // Requires a leading asterisk followed by at least one more character: "*" alone gives
            // false, "*A" gives true.
            get { return Name != string.Empty && Name.Length > 1 && Name[0] == '*'; }
        }

        public bool IsInstallationLoadCase
        {
            get { return CheckType == CheckTypeEnum.INSTALLATION_CHK; }
        }

        public bool IsClearWindFlowLoadCase
        {
            get
            {
                // A membership test on iSerialNo against a fixed set; no number here also appears
                // in the IsObstructedWindFlowLoadCase set, so at most one of the two properties is
                // true.
                switch (iSerialNo)
                {
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 40:
                    case 47:
                    case 48:
                    case 64:
                    case 67:
                    case 68:
                    case 71:
                    case 72:
                    case 75:
                    case 76:
                    case 79:
                    case 80:
                    case 92:
                    case 93:
                    case 95:
                    case 96:
                    case 99:
                    case 100:
                    case 103:
                    case 104:
                    case 107:
                    case 108:
                    case 120:
                    case 121:
                    case 123:
                    case 124:
                    case 127:
                    case 128:
                    case 131:
                    case 132:
                    case 135:
                    case 136:
                    case 151:
                    case 152:
                    case 155:
                    case 156:
                    case 159:
                    case 160:
                    case 163:
                    case 175:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool IsObstructedWindFlowLoadCase
        {
            get
            {
                // A fixed set of serial numbers kept apart from the clear wind flow set above.
                switch (iSerialNo)
                {
                    case 41:
                    case 42:
                    case 43:
                    case 44:
                    case 45:
                    case 46:
                    case 49:
                    case 50:
                    case 69:
                    case 70:
                    case 73:
                    case 74:
                    case 77:
                    case 78:
                    case 81:
                    case 82:
                    case 97:
                    case 98:
                    case 101:
                    case 102:
                    case 105:
                    case 106:
                    case 109:
                    case 110:
                    case 122:
                    case 125:
                    case 126:
                    case 129:
                    case 130:
                    case 133:
                    case 134:
                    case 137:
                    case 138:
                    case 153:
                    case 154:
                    case 157:
                    case 158:
                    case 161:
                    case 162:
                    case 166:
                    case 176:
                        return true;

                    default:
                        return false;
                }
            }
        }

        public bool IsIBCSnowOnOverhangLoadCase
        {
            get
            {
                // Any value not near zero in this LCTemp slot counts as true; the exact magnitude
                // is ignored.
                return !Tolerance.IsNearZero(LCTemp[((int)LoadCaseGenericVariables.HasIBCSnowOnOverHang)]);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the load value for a specified load subset
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public double this[int i]
        {
            get
            {
                // Indices outside 0 to 33 give 0 instead of throwing, so this[-1] and this[34]
                // both return 0.
                return (i < 0 || i >= 34) ?
                    0 :
                    LCTemp[i];
            }
        }

        /// <summary>
        /// Gets the load value for a specified load subset
        /// </summary>
        /// <param name="loadSubset"></param>
        /// <returns></returns>
        public double this[LoadSubSetEnum loadSubset]
        {
            // Casts the enum to its integer value and goes through the integer indexer, so the
            // same range guard applies.
            get { return this[(int)loadSubset]; }
        }

        public bool Equals(LoadCaseTemplate lct)
        {
            bool retVal = false;

            // Only the serial number, dominant load, check type and the 34 LCTemp entries take
            // part; Name, LCFactVec and Descriptions are ignored.
            if ((iSerialNo == lct.iSerialNo) &&
                (DominLoad == lct.DominLoad) &&
                (CheckType == lct.CheckType))
            {
                for (int index = 0; index < 34; index++)
                {
                    // A negative product means the two values have opposite signs, for example 1.0
                    // and -1.0, and that rejects the match before the tolerance test is run.
                    if (LCTemp[index] * lct.LCTemp[index] < 0)
                    {
                        return false;
                    }
                    // Values must agree within tolerance at every index; the first mismatch
                    // returns false, so retVal ends up true only after all 34 entries pass.
                    if (Tolerance.IsNearZero(LCTemp[index] - lct.LCTemp[index]))
                    {
                        retVal = true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // Stays false when any of the three identifying fields differ, because the loop is
            // then never entered.
            return retVal;
        }
        #endregion

        #region Construction
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LoadCaseTemplate()
        {
            Initialize();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            LCNo = 0;
            Name = "";
            CheckType = CheckTypeEnum.LOAD_DURATION;
            DominLoad = 0;
            TestsOn = "";
            // Creates the fixed 34-entry array that every positional read in this class relies on.
            LCTemp = new double[34];
            for (int index = 0; index < LCTemp.Length; index++)
            {
                LCTemp[index] = 0.0;
            }
            LCFactVec = new System.Collections.Generic.List<double[]>();
            // Unlike the other numeric fields, this one starts at 1 rather than 0.
            iAltLCcode = 1;
            iSerialNo = 0;
            bSeed = false;
            _descriptions = new List<string>();
        }
        public LoadCaseTemplate(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // This constructor does not call Initialize, so every field value comes only from what
            // SetFields restores.
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        #region Serialization

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone shares the reference fields, so the next three lines replace them
            // with fresh copies.
            LoadCaseTemplate lct = (LoadCaseTemplate)this.MemberwiseClone();
            lct.LCTemp = (double[])LCTemp.Clone();
            // Copies each row array with ToArray, so changing a factor in the clone leaves the
            // original's rows unchanged.
            lct.LCFactVec = LCFactVec.Select( array=> array.ToArray() ).ToList();
            // Reading through the property turns a null list into an empty one in both the source
            // and the clone before it is copied.
            lct.Descriptions = Descriptions.ToList();
            return lct;
        }

        #endregion

        #region ISerializable Members

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Sets the live object's empty lists to null before writing; the lazy getters recreate
            // them later, so callers still see empty lists.
            if (_lcFactVec != null && _lcFactVec.Count == 0)
            {
                _lcFactVec = null;
            }
            if (_descriptions != null && _descriptions.Count == 0)
            {
                _descriptions = null;
            }
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #endregion
    }
}
