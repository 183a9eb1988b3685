using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;
using LormeNix.Pieces;
using LormeNix.Loading;

/// <summary>The LormeNix Design Data namespace.</summary>
namespace LormeNix.DesignData
{
    /// <summary>The loading data class.</summary>
	[Serializable()]
	public class Loading1Data : ICloneable
	{
        /// <summary>The span.</summary>
		private double _rSpan;

        /// <summary>The begin.</summary>
		private double _rBegin;

        /// <summary>The lowest point.</summary>
		private double _rLowestPoint;

        /// <summary>The highest point.</summary>
		private double _rHighestPoint;

        /// <summary>The ohx left.</summary>
		private double _rOHXLeft;

        /// <summary>The ohx right.</summary>
		private double _rOHXRight;

        /// <summary>The hz eave to ridg l.</summary>
		private double _rHzEaveToRidgL;

        /// <summary>The hz eave to ridg r.</summary>
		private double _rHzEaveToRidgR;

        /// <summary>The vt eave to ridg l.</summary>
		private double _rVtEaveToRidgL;

        /// <summary>The vt eave to ridg r.</summary>
		private double _rVtEaveToRidgR;

        /// <summary>The hip set back.</summary>
		private double _rHipSetBack;

        /// <summary>The tc start load.</summary>
		private double _rTCStartLoad;

        /// <summary>The tc end load.</summary>
		private double _rTCEndLoad;

        /// <summary>The bc start load.</summary>
		private double _rBCStartLoad;

        /// <summary>The bc end load.</summary>
		private double _rBCEndLoad;

        /// <summary>The i condition.</summary>
		private int _iCondition;

        /// <summary>The girder snow factor.</summary>
		private double _rGirderSnowFactor;

        /// <summary>The l c templt list.</summary>
		private LoadCaseTemplateList _lCTempltList;

        /// <summary>The l c templt list save.</summary>
		private LoadCaseTemplateList _lCTempltListSave;

        /// <summary>List of l combs.</summary>
		private List<LoadCombination> _lCombList;

        /// <summary>Set the load belongs to.</summary>
        private LoadSetEnum[] _loadSets;

        /// <summary>Container for the chd perimeter.</summary>
        private List<EngrChord> _chdPerimeter;

        /// <summary>Container for the jnt perimeter.</summary>
        private List<EngrJoint> _jntPerimeter;

        // This is a reference to the perimeter member so it can be kept up-to-date
        // with structure changes.
        /// <summary>The mbr perimeter.</summary>
        private Member _mbrPerimeter;

        // Load notication flags
        /// <summary>The contains carried loads.</summary>
        private bool _containsCarriedLoads;

        /// <summary>List of additional load case templates.</summary>
        private List<int> _additionalLoadCaseTemplates;

        /// <summary>
        /// Only these serial numbers may enter AdditionalLoadCaseTemplates; every Add method checks
        /// this list first and quietly ignores any other number.
        /// </summary>
        private int[] _allowableAdditionalLoadCases = {1, 2, 5, 8, 12, 13, 16, 17, 18, 25, 59, 143};

        /// <summary>The i rebuild load cases notification.</summary>
        private int _iRebuildLoadCases;

        /// <summary>true to calc auto girder loads.</summary>
        private bool _bRecalcAutoGirderLoads;

        /// <summary>true to calc quick girder loads.</summary>
        private bool _bRecalcQuickGirderLoads;

        /// <summary>true to calc layout girder loads.</summary>
        private bool _bRecalcLayoutGirderLoads;

        /// <summary>The active basic loads level.</summary>
        private int _iActiveBasicLoadsLevel;

        /// <summary>Gets or sets the span.</summary>
		public double rSpan
		{
			get
			{
				return _rSpan;
			}
			set
			{
				_rSpan = value;
			}
		}

        /// <summary>Gets or sets the begin.</summary>
		public double rBegin
		{
			get
			{
				return _rBegin;
			}
			set
			{
				_rBegin = value;
			}
		}

        /// <summary>Gets or sets the lowest point.</summary>
		public double rLowestPoint
		{
			get
			{
				return _rLowestPoint;
			}
			set
			{
				_rLowestPoint = value;
			}
		}

        /// <summary>Gets or sets the highest point.</summary>
		public double rHighestPoint
		{
			get
			{
				return _rHighestPoint;
			}
			set
			{
				_rHighestPoint = value;
			}
		}

        /// <summary>Gets or sets the ohx left.</summary>
		public double rOHXLeft
		{
			get
			{
				return _rOHXLeft;
			}
			set
			{
				_rOHXLeft = value;
			}
		}

        /// <summary>Gets or sets the ohx right.</summary>
		public double rOHXRight
		{
			get
			{
				return _rOHXRight;
			}
			set
			{
				_rOHXRight = value;
			}
		}

        /// <summary>Gets or sets the hz eave to ridg l.</summary>
		public double rHzEaveToRidgL
		{
			get
			{
				return _rHzEaveToRidgL;
			}
			set
			{
				_rHzEaveToRidgL = value;
			}
		}

        /// <summary>Gets or sets the hz eave to ridg r.</summary>
		public double rHzEaveToRidgR
		{
			get
			{
				return _rHzEaveToRidgR;
			}
			set
			{
				_rHzEaveToRidgR = value;
			}
		}

        /// <summary>Gets or sets the vt eave to ridg l.</summary>
		public double rVtEaveToRidgL
		{
			get
			{
				return _rVtEaveToRidgL;
			}
			set
			{
				_rVtEaveToRidgL = value;
			}
		}

        /// <summary>Gets or sets the vt eave to ridg r.</summary>
		public double rVtEaveToRidgR
		{
			get
			{
				return _rVtEaveToRidgR;
			}
			set
			{
				_rVtEaveToRidgR = value;
			}
		}

        /// <summary>Gets or sets the hip set back.</summary>
		public double rHipSetBack
		{
			get
			{
				return _rHipSetBack;
			}
			set
			{
				_rHipSetBack = value;
			}
		}

        /// <summary>Gets or sets the tc start load.</summary>
		public double rTCStartLoad
		{
			get
			{
				return _rTCStartLoad;
			}
			set
			{
				_rTCStartLoad = value;
			}
		}

        /// <summary>Gets or sets the tc end load.</summary>
		public double rTCEndLoad
		{
			get
			{
				return _rTCEndLoad;
			}
			set
			{
				_rTCEndLoad = value;
			}
		}

        /// <summary>Gets or sets the bc start load.</summary>
		public double rBCStartLoad
		{
			get
			{
				return _rBCStartLoad;
			}
			set
			{
				_rBCStartLoad = value;
			}
		}

        /// <summary>Gets or sets the bc end load.</summary>
		public double rBCEndLoad
		{
			get
			{
				return _rBCEndLoad;
			}
			set
			{
				_rBCEndLoad = value;
			}
		}

        /// <summary>Gets or sets the condition.</summary>
		public int iCondition
		{
			get
			{
				return _iCondition;
			}
			set
			{
				_iCondition = value;
			}
		}

        /// <summary>Gets or sets the girder snow factor.</summary>
		public double rGirderSnowFactor
		{
			get
			{
				return _rGirderSnowFactor;
			}
			set
			{
				_rGirderSnowFactor = value;
			}
		}

        /// <summary>Gets or sets L c templt list.</summary>
		public LoadCaseTemplateList LCTempltList
		{
			get
			{
				return _lCTempltList;
			}
			set
			{
				_lCTempltList = value;
			}
		}

        /// <summary>Gets or sets L c templt list save.</summary>
		public LoadCaseTemplateList LCTempltListSave
		{
			get
			{
				return _lCTempltListSave;
			}
			set
			{
				_lCTempltListSave = value;
			}
		}

        /// <summary>Gets or sets the additional load case templates.</summary>
        public List<int> AdditionalLoadCaseTemplates
        {
            get
            {
                return _additionalLoadCaseTemplates;
            }
            set
            {
                _additionalLoadCaseTemplates = value;
            }
        }

        /// <summary>Gets or sets the list of l combs.</summary>
        public List<LoadCombination> LCombList
		{
			get
			{
				return _lCombList;
			}
			set
			{
				_lCombList = value;
			}
		}

        /// <summary>Gets or sets the load sets.</summary>
        public LoadSetEnum[] LoadSets
        {
            get
            {
                return _loadSets;
            }
            set
            {
                _loadSets = value;
            }
        }

        /// <summary>Gets or sets the chd perimeter.</summary>
        public List<EngrChord> ChdPerimeter
        {
            get
            {
                return _chdPerimeter;
            }
            set
            {
                _chdPerimeter = value;
            }
        }

        /// <summary>Gets or sets the jnt perimeter.</summary>
        public List<EngrJoint> JntPerimeter
        {
            get
            {
                return _jntPerimeter;
            }
            set
            {
                _jntPerimeter = value;
            }
        }

        /// <summary>Gets or sets the mbr perimeter.</summary>
		public Member MbrPerimeter
		{
			get
			{
				return _mbrPerimeter;
			}
			set
			{
				_mbrPerimeter = value;
			}
		}

        /// <summary>Gets or sets a value indicating whether the contains carried loads.</summary>
		public bool ContainsCarriedLoads
		{
			get
			{
				return _containsCarriedLoads;
			}
			set
			{
				_containsCarriedLoads = value;
			}
		}

		/// <summary>
		/// Clears every rebuild bit at once, including the basic (1), modify (2) and rebuild (4)
		/// bits and any other bits set through AddControlCharact.
		/// </summary>
		public void CancelAllNotifications()
		{
			_iRebuildLoadCases = 0;
		}

        /// <summary>Gets a value indicating whether the is basic load notification set.</summary>
        public bool IsBasicLoadNotificationSet
		{
			get
			{
				// Bit 1 marks basic loads for rebuild. Example: a value of 5 sets both this bit
				// and the bit-4 rebuild flag.
				return ((_iRebuildLoadCases & 1) != 0);
			}
		}

        /// <summary>Gets or sets the i rebuild load cases.</summary>
		public int iRebuildLoadCases
		{
			get
			{
				return _iRebuildLoadCases;
			}
			set
			{
				// A direct set replaces every bit; use the Set and Unset methods to change a
				// single flag.
				_iRebuildLoadCases = value;
			}
		}

        /// <summary>Gets a value indicating whether the is rebuild loads notification set.</summary>
        public bool IsRebuildLoadsNotificationSet
		{
			get
			{
				// Bit 4 marks a full rebuild of loads; it is set and cleared apart from bits 1 and
				// 2.
				return ((_iRebuildLoadCases & 4) != 0);
			}
		}

		public void SetModifyLoadNotification()
		{
			AddControlCharact(2);
		}
		public void UnsetModifyLoadNotification()
		{
			// Clears only bit 2 and leaves the other rebuild bits as they are.
			_iRebuildLoadCases &= ~2;
		}
		public void SetBasicLoadNotification()
		{
			AddControlCharact(1);
		}
		public void UnsetBasicLoadNotification()
		{
			_iRebuildLoadCases &= ~1;
		}
		public void SetRebuildLoadsNotification()
		{
			AddControlCharact(4);
		}
		public void UnsetRebuildLoadsNotification()
		{
			_iRebuildLoadCases &= ~4;
		}
		/// <summary>
		/// ORs the given bits into the flags, so a value holding several bits sets them all, and
		/// setting a bit twice has no further effect.
		/// </summary>
		public void AddControlCharact(int charact)
		{
			_iRebuildLoadCases |= charact;
		}


        /// <summary>Gets or sets a value indicating whether the b recalc auto girder loads.</summary>
		public bool bRecalcAutoGirderLoads
		{
			get
			{
				return _bRecalcAutoGirderLoads;
			}
			set
			{
				_bRecalcAutoGirderLoads = value;
			}
		}

        /// <summary>Gets or sets a value indicating whether the b recalc quick girder loads.</summary>
		public bool bRecalcQuickGirderLoads
		{
			get
			{
				return _bRecalcQuickGirderLoads;
			}
			set
			{
				_bRecalcQuickGirderLoads = value;
			}
		}

        /// <summary>Gets or sets a value indicating whether the b recalc layout girder loads.</summary>
		public bool bRecalcLayoutGirderLoads
		{
			get
			{
				return _bRecalcLayoutGirderLoads;
			}
			set
			{
				_bRecalcLayoutGirderLoads = value;
			}
		}

        /// <summary>Gets or sets the i active basic loads level.</summary>
		public int iActiveBasicLoadsLevel
		{
			get
			{
				return _iActiveBasicLoadsLevel;
			}
			set
			{
				_iActiveBasicLoadsLevel = value;
			}
		}

        /// <summary>Initializes a new instance of the <see cref="Loading1Data"/> class.</summary>
        public Loading1Data()
		{
			Initialize();
		}

        /// <summary>Initializes this object.</summary>
        public virtual void Initialize()
		{
			rSpan				= rBegin = rLowestPoint = rHighestPoint = rOHXLeft = rOHXRight = rHzEaveToRidgL = rHzEaveToRidgR = rVtEaveToRidgL = rVtEaveToRidgR = rHipSetBack = rTCStartLoad = rTCEndLoad = rBCStartLoad = rBCEndLoad = 0.0;
			iCondition			= 0;
			// The snow factor starts at 1.0 rather than 0, so it leaves a value it is multiplied
			// with unchanged until someone sets it.
			rGirderSnowFactor	= 1.0;

			// Every list starts null, so callers must create them before they add to them.
			LCombList			= null;
			LCTempltList		= null;
			LCTempltListSave	= null;
			AdditionalLoadCaseTemplates = null;
			LoadSets			= null;

			ChdPerimeter		= null;
			JntPerimeter		= null;
			MbrPerimeter		= null;
			ContainsCarriedLoads = false;
			iRebuildLoadCases	= 0;
			bRecalcAutoGirderLoads = false;
			bRecalcQuickGirderLoads = false;
			bRecalcLayoutGirderLoads = false;
			iActiveBasicLoadsLevel = 0;
		}
		
        /// <summary>Copies from 'Loading1Data' to 'To'.</summary>
        /// <param name="from">Loading1Data to be copied to this object</param>
		public virtual void Copy(Loading1Data from)
		{
			// Copying from null or from itself does nothing; the self check also stops the
			// target's perimeter lists from being cleared before they are read back.
			if ((from != null) && (this != from))
			{
				rSpan			= from.rSpan;
				rBegin			= from.rBegin;
				rLowestPoint	= from.rLowestPoint;
				rHighestPoint	= from.rHighestPoint;
				rOHXLeft		= from.rOHXLeft;
				rOHXRight		= from.rOHXRight;
				rHzEaveToRidgL	= from.rHzEaveToRidgL;
				rHzEaveToRidgR	= from.rHzEaveToRidgR;
				rVtEaveToRidgL	= from.rVtEaveToRidgL;
				rVtEaveToRidgR	= from.rVtEaveToRidgR;
				rHipSetBack		= from.rHipSetBack;
				rTCStartLoad	= from.rTCStartLoad;
				rTCEndLoad		= from.rTCEndLoad;
				rBCStartLoad	= from.rBCStartLoad;
				rBCEndLoad		= from.rBCEndLoad;
				iCondition		= from.iCondition;
				rGirderSnowFactor	= from.rGirderSnowFactor;

				// Template lists are cloned so later edits to either object do not leak into the
				// other.
				LCTempltList = (from.LCTempltList == null) ? null : (LoadCaseTemplateList)from.LCTempltList.Clone();
				LCTempltListSave = (from.LCTempltListSave == null) ? null : (LoadCaseTemplateList)from.LCTempltListSave.Clone();
                AdditionalLoadCaseTemplates = null;
				if (from.AdditionalLoadCaseTemplates != null)
				{
				    AdditionalLoadCaseTemplates = new List<int>();
				    foreach (int loadExtensionKey in from.AdditionalLoadCaseTemplates)
                    {
                        AdditionalLoadCaseTemplates.Add(loadExtensionKey);
                    }
				}
				LCombList = null;
				if (from.LCombList != null)
				{
					LCombList = new List<LoadCombination>();
					// Calling Clear on a list that was just created has no effect.
					LCombList.Clear();
					// Each combination is cloned, so the two objects never share a
					// LoadCombination.
					from.LCombList.ForEach(item => LCombList.Add((LoadCombination) item.Clone()));
				}
				LoadSets = null;
                if (from.LoadSets != null)
                {
                    // The copy always has 34 slots whatever the source length; copying stops at
                    // the source length, so slots past it keep the default enum value, and a
                    // source longer than 34 throws IndexOutOfRangeException.
                    LoadSets = new LoadSetEnum[34];
                    for (int i = 0; i < from.LoadSets.Length; ++i)
                    {
                        LoadSets[i] = from.LoadSets[i];
                    }
                }

				if (from.ChdPerimeter == null)
				{
					ChdPerimeter = null;
				}
				if (from.ChdPerimeter != null)
				{
					if (ChdPerimeter == null)
					{
						ChdPerimeter = new List<EngrChord>();
					}
					// An existing list is reused and cleared rather than replaced, so any other
					// holder of this list sees it take on the source's elements. The elements
					// themselves are shared with the source.
					ChdPerimeter.Clear();
					ChdPerimeter.AddRange(from.ChdPerimeter);
				}
				if (from.JntPerimeter == null)
				{
					JntPerimeter = null;
				}
				if (from.JntPerimeter != null)
				{
					if (JntPerimeter == null)
					{
						JntPerimeter = new List<EngrJoint>();
					}
					JntPerimeter.Clear();
					JntPerimeter.AddRange(from.JntPerimeter);
				}
				// The perimeter member is shared by reference, not copied, so both objects follow
				// the same member as the structure changes.
				MbrPerimeter	= from.MbrPerimeter;
				ContainsCarriedLoads = from.ContainsCarriedLoads;
				// The pending rebuild flags are copied too, so the target owes the same rebuilds
				// as the source.
				iRebuildLoadCases = from.iRebuildLoadCases;
				bRecalcAutoGirderLoads	= from.bRecalcAutoGirderLoads;
				bRecalcQuickGirderLoads	= from.bRecalcQuickGirderLoads;
				bRecalcLayoutGirderLoads = from.bRecalcLayoutGirderLoads;
				iActiveBasicLoadsLevel = from.iActiveBasicLoadsLevel;
			}
		}

		/// <summary>The ICloneable clone.</summary>
        public virtual object Clone()
		{
			// MemberwiseClone copies every field first; the lines below then replace the reference
			// fields that need their own copy. MbrPerimeter stays shared.
			Loading1Data clonedLoad1 = (Loading1Data)MemberwiseClone();
			clonedLoad1.LCTempltList = (LCTempltList == null) ? null : (LoadCaseTemplateList)LCTempltList.Clone();
			clonedLoad1.LCTempltListSave = (LCTempltListSave == null) ? null : (LoadCaseTemplateList)LCTempltListSave.Clone();
            // Cloned even though it holds only ints, so adding to the clone's list never changes
            // this object's list.
            clonedLoad1.AdditionalLoadCaseTemplates = (AdditionalLoadCaseTemplates == null) ? null : CloneHelper.DeepClone(AdditionalLoadCaseTemplates);
			clonedLoad1.LCombList = (LCombList == null) ? null : CloneHelper.DeepClone(LCombList);
            // An array Clone copies the enum values, so the clone's LoadSets can be edited on its
            // own.
            clonedLoad1.LoadSets = (LoadSets == null) ? null : (LoadSetEnum[]) LoadSets.Clone();
			// The perimeter lists are new lists holding the same chord and joint objects, so the
			// clone and this object share those elements.
			clonedLoad1.ChdPerimeter = (ChdPerimeter == null) ? null : CloneHelper.ShallowClone(ChdPerimeter);
			clonedLoad1.JntPerimeter = (JntPerimeter == null) ? null : CloneHelper.ShallowClone(JntPerimeter);
			return clonedLoad1;
		}

        /// <summary>
        /// Adds the allowed roof live load cases to the supported load case list if not already present.
        /// </summary>
        public void AddRoofLiveLoadCasesToSupportedLoadCaseList()
        {
            // AdditionalLoadCaseTemplates must be non-null before any of these Add methods run;
            // Initialize leaves it null, and a null list throws NullReferenceException here.
            if (IsSupportedLoadCaseAllowed(2) && !AdditionalLoadCaseTemplates.Contains(2))
            {
                AdditionalLoadCaseTemplates.Add(2);
            }

            if (IsSupportedLoadCaseAllowed(17) && !AdditionalLoadCaseTemplates.Contains(17))
            {
                AdditionalLoadCaseTemplates.Add(17);
            }

        }

        /// <summary>
        /// Adds snow cases 1 and 18 if they are missing. Adding 18 here affects which cases the
        /// wind method adds later.
        /// </summary>
        public void AddSnowLoadCasesToSupportedLoadCaseList()
        {
            if (IsSupportedLoadCaseAllowed(1) && !AdditionalLoadCaseTemplates.Contains(1))
            {
                AdditionalLoadCaseTemplates.Add(1);
            }

            if (IsSupportedLoadCaseAllowed(18) && !AdditionalLoadCaseTemplates.Contains(18))
            {
                AdditionalLoadCaseTemplates.Add(18);
            }
            
        }

        /// <summary>
        /// Adds wind cases. Whether 59 and 143 are added depends on cases 18 and 2 already being in
        /// the list.
        /// </summary>
        public void AddWindLoadCasesToSupportedLoadCaseList()
        {
            if (IsSupportedLoadCaseAllowed(8) && !AdditionalLoadCaseTemplates.Contains(8))
            {
                AdditionalLoadCaseTemplates.Add(8);
            }

            // Case 59 is added only when case 18 is already in the list, so calling
            // AddSnowLoadCasesToSupportedLoadCaseList first changes the result of this method.
            if (IsSupportedLoadCaseAllowed(59) && AdditionalLoadCaseTemplates.Contains(18) && !AdditionalLoadCaseTemplates.Contains(59))
            {
                AdditionalLoadCaseTemplates.Add(59);
            }

            // Case 143 is added when case 18 is absent, or when both 18 and 2 are present; the
            // outcome therefore depends on whether the snow and roof live methods ran before this
            // one.
            if (IsSupportedLoadCaseAllowed(143) 
                && (!AdditionalLoadCaseTemplates.Contains(18) 
                    || AdditionalLoadCaseTemplates.Contains(2)) 
                && !AdditionalLoadCaseTemplates.Contains(143))
            {
                AdditionalLoadCaseTemplates.Add(143);
            }


        }

        /// <summary>
        /// Adds floor case 12 if it is allowed and not already present.
        /// </summary>
        public void AddFloorLoadCasesToSupportedLoadCaseList()
        {
            if (IsSupportedLoadCaseAllowed(12) && !AdditionalLoadCaseTemplates.Contains(12))
            {
                AdditionalLoadCaseTemplates.Add(12);
            }

        }

        /// <summary>
        /// Adds any allowed serial number at most once, so repeated calls never create duplicates.
        /// A number outside the allowed set is ignored.
        /// </summary>
        public void AddToSupportedLoadCaseList(int serialNum)
        {
            if (IsSupportedLoadCaseAllowed(serialNum) && !AdditionalLoadCaseTemplates.Contains(serialNum))
            {
                AdditionalLoadCaseTemplates.Add(serialNum);
            }
        }

        private bool IsSupportedLoadCaseAllowed(int serialNum)
        {
            return _allowableAdditionalLoadCases.Contains(serialNum);
        }
	}


    /// <summary>The stress class.</summary>
	[Serializable()]
	public class Stress : ICloneable
	{
        /// <summary>The fgrip.</summary>
		private float _fgrip;

        /// <summary>The fshear.</summary>
		private float _fshear;

        /// <summary>The fother.</summary>
		private float _fother;

        /// <summary>The f jsi.</summary>
		private float _fJSI;

        /// <summary>The f j s i q f1.</summary>
		private float _fJSI_QF1;

        /// <summary>Gets or sets the splice metal csi.</summary>
        public float SpliceMetalCSI
		{
			get { return _spliceMetalCSI; }
			set { _spliceMetalCSI = value; }
		}

        /// <summary>Gets or sets the splice grip csi.</summary>
        public float SpliceGripCSI
		{
			get { return _spliceGripCSI; }
			set { _spliceGripCSI = value; }
		}

        /// <summary>Gets or sets the splice axial capacity.</summary>
        public float SpliceAxialCapacity
		{
			get { return _spliceAxialCapacity; }
			set { _spliceAxialCapacity = value; }
		}

        /// <summary>Gets or sets the splice shear capacity.</summary>
        public float SpliceShearCapacity
		{
			get { return _spliceShearCapacity; }
			set { _spliceShearCapacity = value; }
		}

        /// <summary>Gets or sets the splice moment capacity.</summary>
        public float SpliceMomentCapacity
		{
			get { return _spliceMomentCapacity; }
			set { _spliceMomentCapacity = value; }
		}

        /// <summary>The spliceMetal csi.</summary>
		private float _spliceMetalCSI;

        /// <summary>The spliceGrip cs.</summary>
		private float _spliceGripCSI;

        /// <summary>The spliceAxial capacity.</summary>
		private float _spliceAxialCapacity;

        /// <summary>The spliceShear capacity.</summary>
		private float _spliceShearCapacity;

        /// <summary>The spliceMoment capacity.</summary>
		private float _spliceMomentCapacity;

        /// <summary>Gets or sets the fgrip.</summary>
        public float fgrip
		{
			get
			{
				return _fgrip;
			}
			set
			{
				_fgrip = value;
			}
		}

        /// <summary>Gets or sets the fshear.</summary>
        public float fshear
		{
			get
			{
				return _fshear;
			}
			set
			{
				_fshear = value;
			}
		}

        /// <summary>Gets or sets the fother.</summary>
        public float fother
		{
			get
			{
				return _fother;
			}
			set
			{
				_fother = value;
			}
		}

        /// <summary>Gets or sets the f jsi.</summary>
        public float fJSI
		{
			get
			{
				return _fJSI;
			}
			set
			{
				_fJSI = value;
			}
		}

        /// <summary>Gets or sets the f j s i q f1.</summary>
        public float fJSI_QF1
		{
			get
			{
				return _fJSI_QF1;
			}
			set
			{
				_fJSI_QF1 = value;
			}
		}

        /// <summary>Initializes a new instance of the <see cref="Stress"/> class.</summary>
        public Stress()
		{
			Initialize();
		}

        /// <summary>Initializes this object.</summary>
        public virtual void Initialize()
		{
			fgrip				= 0.0f;
			fshear				= fother = 0.0f;
			fJSI				= 0.0f;
			fJSI_QF1			= 0.0f;

            SpliceMetalCSI      = 0f;
            SpliceGripCSI       = 0f;
            SpliceAxialCapacity = 0f;
            SpliceShearCapacity = 0f;
            SpliceMomentCapacity = 0f;

		}

        /// <summary>Copies from 'Stress' to 'To'.</summary>
        /// <param name="from">Stress to be copied to this object</param>
		public virtual void Copy(Stress from)
		{
			if ((from != null) && (this != from))
			{
				this.fgrip		= from.fgrip;
				this.fshear		= from.fshear;
				this.fother		= from.fother;
				this.fJSI		= from.fJSI;
				this.fJSI_QF1	= from.fJSI_QF1;
                // The splice values are copied through their fields; this gives the same result as
                // going through their properties.
                this._spliceMetalCSI = from._spliceMetalCSI;
                this._spliceGripCSI = from._spliceGripCSI;
                this._spliceMomentCapacity = from._spliceMomentCapacity;
                this._spliceShearCapacity = from._spliceShearCapacity;
                this._spliceAxialCapacity = from._spliceAxialCapacity;
			}
		}

		/// <summary>The ICloneable clone.</summary>
        public virtual object Clone()
		{
			// A memberwise copy is enough here because Stress holds only float fields.
			return MemberwiseClone();
		}
	}
}
