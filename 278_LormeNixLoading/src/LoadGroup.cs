using System;
using LormeNix.Defaults;
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;

namespace LormeNix.Loading
{
    /// <summary>
    /// Represents a load on a truss. This load can be a single type or a combination of types 
    /// such as live and dead.
    /// </summary>
    [Serializable]
    public class LoadGroup : ICloneable
    {
        #region Attributes
        private Guid _id;
        private int _numberOfHangers;
        private int _numberOfHangersAuto;
        private float _spacing;
        private float _trussStart;
        private float _trussEnd;
        private OddSpaceLocation _oddSpaceLoc;
        private ChordType _chordType;
        private IncomingTrussMode _incomingTrussMode;
        private HangerLoadCaseList _lCArray;
        private LormeNix.Defaults.ExtendedList<CarriedTruss> _trussArray;
        #endregion

        #region Properties

        public Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// The number of hangers in this load.
        /// </summary>
        public int NumberOfHangers
        {
            get { return _numberOfHangers; }
            set { _numberOfHangers = value; }
        }

        public int NumberOfHangersAuto
        {
            get { return _numberOfHangersAuto; }
            set { _numberOfHangersAuto = value; }
        }

        /// <summary>
        /// The space between the hangers.
        /// </summary>
        public float Spacing
        {
            get { return _spacing; }
            set { _spacing = value; }
        }

        /// <summary>
        /// Where the truss hangers begin along the bearing.
        /// <remarks>Only IF spacing option is selected</remarks>
        /// </summary>
        public float TrussStart
        {
            get { return _trussStart; }
            set { _trussStart = value; }
        }

        /// <summary>
        /// Where the truss hangers end along the bearing.
        /// <remarks>Only IF spacing option is selected</remarks>
        /// </summary>
        public float TrussEnd
        {
            get { return _trussEnd; }
            set { _trussEnd = value; }
        }

        /// <summary>
        /// The location of the remaining space between hangers. Extra space can either be at the 
        /// start position, end position, or in the middle of the group.
        /// <remarks>Only IF spacing option is selected</remarks>
        /// </summary>
        public OddSpaceLocation OddSpaceLoc
        {
            get { return _oddSpaceLoc; }
            set { _oddSpaceLoc = value; }
        }

        /// <summary>
        /// LoadGroup chord type bottom or top for bearing loads.
        /// </summary>
        public ChordType ChordType
        {
            get { return _chordType; }
            set { _chordType = value; }
        }
        /// <summary>
        /// Truss reactions given by incoming trusses, number of hangers, per number of hangers, spacing or no trusses.
        /// </summary>
        public IncomingTrussMode IncomingTrussMode
        {
            get { return _incomingTrussMode; }
            set { _incomingTrussMode = value; }
        }
        /// <summary>
        /// Holds hanger information about the group.
        /// </summary>
        public HangerLoadCaseList LCArray
        {
            get { return _lCArray; }
            set { _lCArray = value; }
        }

        /// <summary>
        /// Holds all trusses that are carried by this load.
        /// </summary>
        public ExtendedList<CarriedTruss> TrussArray
        {
            get { return _trussArray; }
            set { _trussArray = value; }
        }


        #endregion

        #region Construction
        /// <summary>
        /// Default Constructor
        /// </summary>
        public LoadGroup()
        {
            Initialize();
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="loadID"></param>
        /// <param name="newLoad"></param>
        /// <param name="lcID"></param>
        /// <param name="dol"></param>
        public LoadGroup(Guid loadID, LoadAttrib newLoad, int lcID, float dol)
        {
            // Initialize runs first so LCArray exists before the first hanger load case is added
            // and one hanger is set.
            Initialize();
            _id = loadID;
            NumberOfHangers = 1;
            NumberOfHangersAuto = 1;
            this.LCArray.Add(new HangerLoadCase(newLoad, lcID, dol));
        }

        #endregion

        #region Methods

        public virtual void Initialize()
        {
            _id = Guid.Empty;
            NumberOfHangers = 0;
            NumberOfHangersAuto = 0;
            Spacing = 24.0f;
            ChordType = ChordType.CT_TOP_CHORD;
            IncomingTrussMode = IncomingTrussMode.NONE_LOAD;
            TrussStart = 0;
            TrussEnd = 0;
            OddSpaceLoc = OddSpaceLocation.OSL_START;
            LCArray = new HangerLoadCaseList();
            TrussArray = new ExtendedList<CarriedTruss>();
        }


        /// <summary>
        /// Copies values into this group and keeps its own ID and list instances. Null input or
        /// copying onto itself does nothing.
        /// </summary>
        public virtual void Copy(LoadGroup from)
        {
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }

            this.NumberOfHangers = from.NumberOfHangers;
            this.NumberOfHangersAuto = from.NumberOfHangersAuto;
            this.Spacing = from.Spacing;
            this.TrussStart = from.TrussStart;
            this.TrussEnd = from.TrussEnd;
            this.OddSpaceLoc = from.OddSpaceLoc;
            this.ChordType = from.ChordType;
            this.IncomingTrussMode = from.IncomingTrussMode;

            LCArray.Copy(from.LCArray);

            // Trusses are cloned one by one so the two groups never share a CarriedTruss.
            TrussArray.Clear();
            from.TrussArray.ForEach(item => TrussArray.Add((CarriedTruss)item.Clone()));
        }

        /// <summary>
        /// The memberwise copy keeps the same ID, while the two lists get their own instances.
        /// </summary>
        public virtual object Clone()
        {
            LoadGroup loadGroup = (LoadGroup)this.MemberwiseClone();
            loadGroup.LCArray = ((HangerLoadCaseList)this.LCArray.Clone());
            loadGroup.TrussArray = ((ExtendedList<CarriedTruss>)this.TrussArray.Clone());

            return loadGroup;
        }

        /// <summary>
        /// This function returns the start and end position of all of the load case in this group.
        /// </summary>
        /// <param name="fStart"></param>
        /// <param name="fEnd"></param>
        /// <returns></returns>
        public bool GetLoadGroupLoadExtents(out float fStart, out float fEnd)
        {
            // Starts from reversed extremes so the first load case sets both ends. With no load
            // cases the result is true and fStart stays greater than fEnd.
            fStart = Single.MaxValue;
            fEnd = Single.MinValue;

            foreach (HangerLoadCase hlc in LCArray)
            {
                float fLoadStart, fLoadEnd;
                if (!hlc.GetLoadCaseLoadExtents(out fLoadStart, out fLoadEnd))
                {
                    // A single load case without extents makes the whole group fail, and the out
                    // values then hold only part of the result.
                    return false;
                }

                if (fLoadStart < fStart)
                {
                    fStart = fLoadStart;
                }

                if (fLoadEnd > fEnd)
                {
                    fEnd = fLoadEnd;
                }
            }
            return true;
        }

        /// <summary>
        /// This function scans the loads of this load group and determines the direction of the truss by the
        /// direction of the head loading of the first load case in the group.
        /// </summary>
        /// <returns></returns>
        public LormeNix.Pieces.TrussHorzDir GetTrussHorzDir()
        {
            LormeNix.Pieces.TrussHorzDir dir = LormeNix.Pieces.TrussHorzDir.None;
            if (LCArray.Count > 0)
            {
                HangerLoadCase hLC = LCArray[0];
                if (hLC.LoadAttributeList.Count > 0)
                {
                    if (hLC.LoadAttributeList[0].Apply == LoadAttribApplyEnum.OnTheFront)
                    {
                        dir = LormeNix.Pieces.TrussHorzDir.Left;
                    }
                    else if (hLC.LoadAttributeList[0].Apply == LoadAttribApplyEnum.OnTheBack)
                    {
                        dir = LormeNix.Pieces.TrussHorzDir.Right;
                    }
                }
            }
            return dir;
        }

        /// <summary>
        /// This function determines whether the first load of the first load case in this group
        /// is a concentrated load.
        /// </summary>
        /// <returns></returns>
        public bool ContainsConcLoads()
        {
            bool containsConcLoads = false;
            if (LCArray.Count > 0)
            {
                HangerLoadCase hLC = LCArray[0];
                if (hLC.LoadAttributeList.Count > 0)
                {
                    if (hLC.LoadAttributeList[0].IsConcentratedLoad)
                    {
                        containsConcLoads = true;
                    }
                }
            }
            return containsConcLoads;
        }


        /// <summary>
        /// Gives the number of hangers along start..end. Example: length 100, spacing 24, no skew:
        /// 100/24 = 4 spaces with 4 left over, plus 1 for an odd space (2 if OSL_START_N_END), plus
        /// 1 for the end hanger, giving 6.
        /// </summary>
        public int CalculateNoOfHangers(float start, float end, float fSkewAng)
        {
            int arraySize = 0;
            float lenBearing = end - start;

            // Adjust the spacing for skewed trusses.
            float fSpacing = Spacing / (float)Math.Max((Math.Cos(Tolerance.DegreesToRadians(fSkewAng))), 0.01);

            arraySize = (int)(lenBearing / fSpacing);
            // A remainder of 0.001 or less is treated as an exact fit, so float rounding does not
            // add a hanger.
            if ((lenBearing - (arraySize * fSpacing)) > 0.001)
            {
                arraySize += OddSpaceLoc == OddSpaceLocation.OSL_START_N_END ? 2 : 1;
            }
            arraySize++;

            return arraySize;
        }

        #endregion Methods
    }
}
