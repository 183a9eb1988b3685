/*
 * Holds the engineering-analysis data for one truss panel: its start and end joints, the members
 * on it, bracing, lengths, deflection lists, fail and warning flags, and per-load-case buckling
 * and joint CSI values. Most reference-type data is created lazily by property getters, so callers
 * reading through a property never see null even after serialization or Initialize leaves a field
 * empty. Copy, Clone, GetObjectData and the undo/redo queues each handle the same field set, so a
 * new field usually has to be added to all four. FindTIBracePoints works out the two brace points
 * of a member from the panel's joints and the other members meeting at them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Persistence.Utilities;
using MiITPoint2D = LormeNix.Geometry.Point2D;
using MiITLine = LormeNix.Geometry.Line;

namespace LormeNix.Analogs.Analysis
{
    /// <summary>
    /// Summary description for EngrPanel.
    /// </summary>
    [Serializable()]
    public sealed class EngrPanel : AlmedexPanel2, IAlmedexEngrPanel, IEngrPanel, ISerializable, ISpecializedUndoRedoMemento, ICrossStreamSerialization
    {
        #region Member Data
        // data stored in "iPanel" order
        private Boolean _pnlSheathed;
        private Boolean _keepTrimZoneVert;

        /// <summary>
        /// Initialize sets these four lengths to 99.9f; Copy, Clone and the undo value queue always
        /// carry them together with the purlin spacing.
        /// </summary>
        private Single _actLen;  // actual, non-zero length
        private Single _bendLenMidPnl;
        private Single _bendLenPnlPnt;
        private Single _buklLen;
        /// <summary>
        /// Zero is the default here, in Initialize and in the undo snapshot when nothing else was
        /// stored.
        /// </summary>
        private Single _purlinSpacing = 0.0f;

        private MtrlType _material;

        /// <summary>
        /// These may be null; the getters create a default PanelBracing on first read,
        /// GetObjectData drops any of type BT_NONE, and LateralBraceCount reads the permanent field
        /// directly so that it can report -1.
        /// </summary>
        private PanelBracing _bracingPermanent;
        private PanelBracing _bracingTemporary;

        private EngrJoint _jpStart;
        private EngrJoint _jpEnd;

        /// <summary>
        /// The four deflection lists are copied item by item with Clone in Copy and Clone, and are
        /// left out of the serialized stream unless the context is an IAdditionalCloneContext.
        /// </summary>
        private List<DeflnValues> _maxDeflnLoc;        // local deflections max/allowed
        private List<DeflnPoints> _maxDeflnGlo;        // global deflections max/allowed
        private List<DeflnValues> _allowedDeflnLoc;
        private List<DeflnValues> _allowedDeflnGlo;
        private DeflectionConstant _deflConst;				//must be in EngrJoint not globals

        /// <summary>
        /// GetObjectData drops either flag object when its IsFailed is false, and the lazy getters
        /// then create an empty PnlFailFlags on the next read.
        /// </summary>
        private PnlFailFlags _loadCasePanelFailFlags;		// engrPass1
        private PnlFailFlags _cumulativePanelFailFlags;	// engrPass2

        private PnlWarningFlags _pnlWarningFlags;

        /// <summary>
        /// Copy fills this list with the source panel's member references rather than with copies
        /// of the members.
        /// </summary>
        private List<EngrMember> _engrMbrs;

        private List<Single> _bucklingLengthByLC;		// panel buckling length (may be changed by bracing)
        private List<Single> _jcsi;                // joint CSI values
        #endregion Member Data

        #region Constructor

        /// <summary>
        /// Default, parameterless constructor
        /// </summary>
        public EngrPanel()
          : base()
        {
        }
        #endregion Constructor
        #region Properties

        /// <summary>
        ///
        /// </summary>
        public EngrJoint jpStart { get { return _jpStart; } set { _jpStart = value; } }
        /// <summary>
        ///
        /// </summary>
        public EngrJoint jpEnd { get { return _jpEnd; } set { _jpEnd = value; } }
        /// <summary>
        ///
        /// </summary>
        public Boolean IsPanelSheathed
        {
          get { return _pnlSheathed;}
          set { _pnlSheathed = value;}
        }

        /// <summary>
        /// Permanent PL Bracing.
        /// </summary>
        public PanelBracing BracingPermanent
        {
          get
          {
            // Creating on first read means this getter returns a default bracing after Initialize,
            // after deserialization leaves the field unset, or after GetObjectData has dropped a
            // BT_NONE bracing.
            if (_bracingPermanent == null)
            {
              _bracingPermanent = new LormeNix.Analogs.PanelBracing();
            }
            return _bracingPermanent;
          }
          set { _bracingPermanent = value; }
        }

        /// <summary>
        /// Temporary PL Bracing
        /// </summary>
        public PanelBracing BracingTemporary
        {
          get
          {
            if (_bracingTemporary == null)
            {
              _bracingTemporary = new LormeNix.Analogs.PanelBracing();
            }
            return _bracingTemporary;
          }
          set { _bracingTemporary = value; }
        }

        /// <summary>
        /// Material Type of member.
        /// </summary>
        public MtrlType MaterialType
        {
          get { return _material; }
          set { _material = value; }
        }
        /// <summary>
        ///Maximum local deflection per load case.
        /// </summary>
        public List<DeflnValues> MaximumLocalDeflection
        {
          get
          {
            // Same lazy pattern as the bracing: a missing list becomes an empty one, so Copy and
            // Initialize can call Clear and Add without null checks.
            if (_maxDeflnLoc == null)
            {
              _maxDeflnLoc = new List<DeflnValues>();
            }
            return _maxDeflnLoc;
          }
          set { _maxDeflnLoc = value; }
        }

        /// <summary>
        ///Maximum global deflection per load case.
        /// </summary>
        public List<DeflnPoints> MaximumGlobalDeflection
        {
          get
          {
            if (_maxDeflnGlo == null)
            {
              _maxDeflnGlo = new List<DeflnPoints>();
            }
            return _maxDeflnGlo;
          }
          set { _maxDeflnGlo = value; }
        }

        /// <summary>
        /// Deflection constants pointer
        /// </summary>
        public DeflectionConstant pDeflConst
        {
          get { return _deflConst; }
          set { _deflConst = value; }
        }

        /// <summary>
        /// PnlFailFlags for each panel.
        /// </summary>
       public PnlFailFlags LoadCasePanelFailFlags
        {
          get
          {
            // A new PnlFailFlags is built on demand, so Copy can call Copy on this object even
            // when the field was dropped during serialization.
            if (_loadCasePanelFailFlags == null)
            {
              _loadCasePanelFailFlags = new PnlFailFlags();
            }
            return _loadCasePanelFailFlags;
          }
          set
          {
            _loadCasePanelFailFlags = value;
          }
        }

        /// <summary>
        /// Cumulative PnlFailFlags for each panel.
        /// </summary>
        public PnlFailFlags CumulativePanelFailFlags
        {
          get
          {
            if (_cumulativePanelFailFlags == null)
            {
              _cumulativePanelFailFlags = new PnlFailFlags();
            }
            return _cumulativePanelFailFlags;
          }
          set
          {
            _cumulativePanelFailFlags = value;
          }
        }
        /// <summary> Doubly-linked list of EngrMembers on this panel, if any, derived from this
        /// panel's AlmedexPanel.thisPoly member polygon </summary>
        public List<EngrMember> engrMbrs
        {
          get
          {
            if (_engrMbrs == null)
            {
              _engrMbrs = new List<EngrMember>();
            }
            return _engrMbrs;
          }
          set { _engrMbrs = value; }
        }

        /// <summary> true if we want the trim zone to be considered vertical for bracing purposes.  Currently
        /// set to false for all members. </summary>
        public Boolean IsKeepTrimZoneVertical
        {
          get { return _keepTrimZoneVert; }
          set { _keepTrimZoneVert = value; }
        }

        /// <summary> BuckLen for this panel, by load case; 0 by default until analysis is done </summary>
        public List<Single> BucklingLengthByLoadCase
        {
          get
          {
            if (_bucklingLengthByLC == null)
            {
              _bucklingLengthByLC = new List<Single>();
            }
            return _bucklingLengthByLC;
          }
          set { _bucklingLengthByLC = value; }
        }
        /// <summary> Distance between Purlins. </summary>
        public Single PurlinSpacing
        {
          get { return _purlinSpacing; }
          set { _purlinSpacing = value; }
        }

        /// <summary>
        /// Allowed local deflection list by load case.
        /// </summary>
        public List<DeflnValues> AllowedLocalDeflection
        {
          get
          {
            if (_allowedDeflnLoc == null)
            {
              _allowedDeflnLoc = new List<DeflnValues>();
            }
            return _allowedDeflnLoc;
          }
          set { _allowedDeflnLoc = value; }
        }

        /// <summary>
        /// Allowed global deflection list by load case.
        /// </summary>
        public List<DeflnValues> AllowedGlobalDeflection
        {
          get
          {
            if (_allowedDeflnGlo == null)
            {
              _allowedDeflnGlo = new List<DeflnValues>();
            }
            return _allowedDeflnGlo;
          }
          set { _allowedDeflnGlo = value; }
        }
        /// <summary> Panel warning flags </summary>
        public PnlWarningFlags PnlWarningFlags { get { return _pnlWarningFlags; } set { _pnlWarningFlags = value; } }

        /// <summary>
        /// CSI values by joint for this panel
        /// </summary>
        public List<Single> JointCSI
        {
          get
          {
            if (_jcsi == null)
            {
              _jcsi = new List<float>();
            }
            return _jcsi;
          }
          set { _jcsi = value; }
        }

        /// <summary>
        /// Actual panel length
        /// </summary>
        public Single ActualLength
        {
          get { return _actLen; }
          set { _actLen = value; }
        }

        /// <summary>
        /// Straight-line length (Bending length for the mid-panel)
        /// </summary>
        public Single BendingLengthMidPanel
        {
          get { return _bendLenMidPnl; }
          set { _bendLenMidPnl = value; }
        }

        /// <summary>
        /// Straight-line length(Bending legth for the panel to panel).
        /// </summary>
        public Single BendingLengthPanelPoint
        {
          get { return _bendLenPnlPnt; }
          set { _bendLenPnlPnt = value; }
        }

        /// <summary>
        /// Panel buckling length.
        /// </summary>
        public Single BuklingLength
        {
          get { return _buklLen; }
          set { _buklLen = value; }
        }

        /// <summary>
        /// Returns a collection of engineering member on the panel.
        /// </summary>
        public IEnumerable<IEngrMember> Members
        {
          get
          {
            // OfType is evaluated again each time the result is enumerated, so later changes to
            // engrMbrs show up, and null entries are skipped.
            return engrMbrs.OfType<IEngrMember>();
          }
        }

        /// <summary>
        /// Returns the start joint.
        /// </summary>
        public IAlmedexEngrJoint StartJoint
        {
          get
          {
            return _jpStart;
          }
        }

        /// <summary>
        /// Returns the end joint.
        /// </summary>
        public IAlmedexEngrJoint EndJoint
        {
          get
          {
            return _jpEnd;
          }
        }

        /// <summary>
        /// These explicit implementations expose the base panel's values through IAlmedexEngrPanel
        /// unchanged.
        /// </summary>
        Location IAlmedexEngrPanel.iLeft_or_Right
        {
          // Each of these three properties returns the base panel's value without change.
          get
          {
            return base.iLeft_or_Right;
          }
        }

        PanelDesignType IAlmedexEngrPanel.iTypeDesign
        {
          get
          {
            return base.iTypeDesign;
          }
        }

        PanelLoadingType IAlmedexEngrPanel.iTypeLoading
        {
          get
          {
            return base.iTypeLoading;
          }
        }

        /// <summary>
        /// Reads and writes the same field as MaximumLocalDeflection, so both properties always see
        /// the same list.
        /// </summary>
        public IList<DeflnValues> MaxDeflnLocal
        {
          get
          {
            if (_maxDeflnLoc == null)
            {
              _maxDeflnLoc = new List<DeflnValues>();
            }
            return _maxDeflnLoc;
          }
          set
          {
            // The value must really be a List<DeflnValues>; any other IList implementation makes
            // this cast throw InvalidCastException.
            _maxDeflnLoc = (List<DeflnValues>)value;
          }
        }
        public IList<DeflnPoints> MaxDeflnGlobal
        {
          get
          {
            if (_maxDeflnGlo == null)
            {
              _maxDeflnGlo = new List<DeflnPoints>();
            }
            return _maxDeflnGlo;
          }
          set
          {
            // Same rule as MaxDeflnLocal: only a List<DeflnPoints> can be stored here.
            _maxDeflnGlo = (List<DeflnPoints>)value;
          }
        }

        public IList<IAlmedexEngrMember> EngrMbrs
        {
          get
          {
            // Builds a new list on each call, so adding to or removing from the result does not
            // change the panel's members.
            return engrMbrs.Cast<IAlmedexEngrMember>().ToList();
          }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Resets every engineering field to its default. Copy calls this first, so anything Copy
        /// does not take from the source ends up at these values.
        /// </summary>
        public override void Initialize()
        {
          
          base.Initialize();
          
          // The joints go back to null, so StartJointLocation, EndJointLocation and
          // FindTIBracePoints need jpStart and jpEnd set again before they are called.
          jpStart = null;
          jpEnd = null;

          this.IsPanelSheathed = true;

          this.BracingPermanent = new LormeNix.Analogs.PanelBracing();
          this.BracingTemporary = new LormeNix.Analogs.PanelBracing();
          this.MaterialType = MtrlType.MT_LMBR;

          // Every length gets the same placeholder value until something else sets it.
          this.ActualLength = 99.9f;
          this.BendingLengthMidPanel = 99.9f;
          this.BendingLengthPanelPoint = 99.9f;
          this.BuklingLength = 99.9f;

          // The getter has already created the list if it was missing, so for this and the lists
          // below the Clear branch is the one that runs.
          if (MaximumLocalDeflection == null)
          {
            this.MaximumLocalDeflection = new List<DeflnValues>();
          }
          else
          {
            MaximumLocalDeflection.Clear();
          }

          if (MaximumGlobalDeflection == null)
          {
            this.MaximumGlobalDeflection = new List<DeflnPoints>();
          }
          else
          {
            MaximumGlobalDeflection.Clear();
          }

          if (AllowedLocalDeflection == null)
          {
            this.AllowedLocalDeflection = new List<DeflnValues>();
          }
          else
          {
            AllowedLocalDeflection.Clear();
          }

          if (AllowedGlobalDeflection == null)
          {
            this.AllowedGlobalDeflection = new List<DeflnValues>();
          }
          else
          {
            AllowedGlobalDeflection.Clear();
          }

          if (engrMbrs == null)
          {
            engrMbrs = new List<EngrMember>();
          }
          else
          {
            engrMbrs.Clear();
          }

          // New flag objects replace the old ones rather than being cleared, so any outside
          // reference to the old flags keeps its own values.
          LoadCasePanelFailFlags = new PnlFailFlags();
          CumulativePanelFailFlags = new PnlFailFlags();
          PnlWarningFlags = new PnlWarningFlags();

          pDeflConst = null;
          IsKeepTrimZoneVertical = false; 
          // Setting null only empties the field; the next read through BucklingLengthByLoadCase
          // creates a new empty list.
          BucklingLengthByLoadCase = null;
          PurlinSpacing = 0;
          JointCSI = new List<float>();
        }

        /// <summary>
        /// Constructor used by serialiation and update agents
        /// </summary>
        public EngrPanel(SerializationInfo info, StreamingContext context)
        {
          // Fills fields straight from the SerializationInfo without calling Initialize, so any
          // field that GetObjectData left out stays null here and is rebuilt by its getter on
          // first access.
          SerializationHelper.SetFields(this, info, context);
        }
        #endregion Methods
        /// <summary> </summary>
        public Panel2 GenerateAnalogPanel()
        {
          // Builds a plain Panel2 from this panel: the base panel identity and type values, the
          // sheathing flag, the joints and both bracings.
          Panel2 ap = new Panel2();

          //
          // Transfer the generic AlmedexPanel2 data
          //
          ap.iPanelNo = iPanelNo;
          ap.iLeft_or_Right = iLeft_or_Right;
          ap.iTypeDesign = iTypeDesign;
          ap.iTypeLoading = iTypeLoading;

          //
          // Transfer local/derived data
          //
          ap.IsPanelSheathed = this.IsPanelSheathed;

          //
          // Transfer joint points from Joints to analogs
          //

          if (jpStart != null)
          {
            // Each engineering joint is mapped through its lead analog joint to originalJoint2; a
            // null joint leaves the matching Panel2 joint unset.
            ap.jpStart = jpStart.jpAnalogLeadJt.originalJoint2;
          }
          if (jpEnd != null)
          {
            ap.jpEnd = jpEnd.jpAnalogLeadJt.originalJoint2;
          }

          // Reading through the getters means a default bracing is created first if none is set,
          // so Panel2 is always given a bracing object.
          ap.BracingPermanent = this.BracingPermanent;
          ap.BracingTemporary = this.BracingTemporary;
          
          return ap;
        }
        #region Copy and Clone

        ///<summary>Copies values from one panel to another.</summary>
        ///
        ///<remarks>
        ///<para>This method copies <strong>values</strong> from one
        ///panel to another.</para>
        ///</remarks>
        ///
        public override void Copy(AlmedexPanel2 from)
        {
          // A null source or copying onto itself does nothing; without the self check, Initialize
          // would clear the very lists that are about to be copied.
          if (from == null || this == from)
          {
            return;
          }

          // This will free up the local lists & arrays.
          this.Initialize();

          // Initialize runs first, so that base.Copy and the block below start from default
          // engineering data.
          base.Copy(from);
          // When the source is a plain AlmedexPanel2, only the base data is copied, and this panel
          // keeps the defaults set by Initialize.
          EngrPanel fromEPanel = from as EngrPanel;

          if (fromEPanel != null)
          {
            // Joints, engrMbrs contents and pDeflConst are shared with the source by reference,
            // while the deflection items, flags and bracings below are copied or cloned.
            this.jpStart = fromEPanel.jpStart;
            this.jpEnd = fromEPanel.jpEnd;
            this.IsPanelSheathed = fromEPanel.IsPanelSheathed;

            this.MaterialType = fromEPanel.MaterialType;

            this.ActualLength = fromEPanel.ActualLength;
            this.BendingLengthMidPanel = fromEPanel.BendingLengthMidPanel;
            this.BendingLengthPanelPoint = fromEPanel.BendingLengthPanelPoint;
            this.BuklingLength = fromEPanel.BuklingLength;
            this.IsKeepTrimZoneVertical = fromEPanel.IsKeepTrimZoneVertical;
            this.PurlinSpacing = fromEPanel.PurlinSpacing;

            // Clears and refills the existing list rather than replacing it, so other holders of
            // this panel's list see the new members.
            this.engrMbrs.Clear();
            this.engrMbrs.AddRange(fromEPanel.engrMbrs);

            this.pDeflConst = fromEPanel.pDeflConst;

            // Each deflection entry is cloned, so later edits to the source entries do not affect
            // this panel.
            this.MaximumLocalDeflection.Clear();
            fromEPanel.MaximumLocalDeflection.ForEach(item =>
            {
              this.MaximumLocalDeflection.Add((DeflnValues)item.Clone());
            });
            this.AllowedLocalDeflection.Clear();
            fromEPanel.AllowedLocalDeflection.ForEach(item =>
            {
              this.AllowedLocalDeflection.Add((DeflnValues)item.Clone());
            });

            this.MaximumGlobalDeflection.Clear();
            fromEPanel.MaximumGlobalDeflection.ForEach(item =>
            {
              this.MaximumGlobalDeflection.Add((DeflnPoints)item.Clone());
            });
            this.AllowedGlobalDeflection.Clear();
            fromEPanel.AllowedGlobalDeflection.ForEach(item =>
            {
              this.AllowedGlobalDeflection.Add((DeflnValues)item.Clone());
            });

            // A null source list gives null here, and otherwise the existing target list is reused
            // or a new one is created. Because both getters create lists on demand, the usual path
            // reuses the list, clears it and copies the source values in.
            this.BucklingLengthByLoadCase =
              fromEPanel.BucklingLengthByLoadCase == null ? null :
                this.BucklingLengthByLoadCase == null ? new List<Single>() : this.BucklingLengthByLoadCase;
            if (this.BucklingLengthByLoadCase != null)
            {
              this.BucklingLengthByLoadCase.Clear();
              this.BucklingLengthByLoadCase.AddRange(fromEPanel.BucklingLengthByLoadCase);
            }

            this.JointCSI.Clear();
            this.JointCSI.AddRange(fromEPanel.JointCSI);

            // Copies into the existing flag and bracing objects. Initialize has just created the
            // flags, and the bracing getters create bracings when they are missing.
            this.LoadCasePanelFailFlags.Copy(fromEPanel.LoadCasePanelFailFlags);
            this.CumulativePanelFailFlags.Copy(fromEPanel.CumulativePanelFailFlags);
            this.PnlWarningFlags.Copy(fromEPanel.PnlWarningFlags);

            this.BracingPermanent.Copy(fromEPanel.BracingPermanent);
            this.BracingTemporary.Copy(fromEPanel.BracingTemporary);
          }
        }

        #region ICloneable clone
        /// <summary>
        /// Uses the base class' clone functionality and upcasts the cloned value.
        /// </summary>
        public override object Clone()
        {
          // do a shallow clone to create the new instrance.
          EngrPanel o = (EngrPanel)base.Clone();

          // The member list and the two Single lists use ShallowClone, while the deflection lists
          // use DeepClone.
          o.engrMbrs = CloneHelper.ShallowClone<EngrMember>(this.engrMbrs);
          // The deflection constants object stays shared between the original and the clone.
          o.pDeflConst = pDeflConst;    // ptr
          o.MaximumLocalDeflection = CloneHelper.DeepClone<DeflnValues>(this.MaximumLocalDeflection);
          o.AllowedLocalDeflection = CloneHelper.DeepClone<DeflnValues>(this.AllowedLocalDeflection);
          o.MaximumGlobalDeflection = CloneHelper.DeepClone<DeflnPoints>(this.MaximumGlobalDeflection);
          o.AllowedGlobalDeflection = CloneHelper.DeepClone<DeflnValues>(this.AllowedGlobalDeflection);
          // A null buckling list stays null in the clone.
          o.BucklingLengthByLoadCase = this.BucklingLengthByLoadCase == null ? null : CloneHelper.ShallowClone<Single>(this.BucklingLengthByLoadCase);
          o.JointCSI = CloneHelper.ShallowClone<Single>(this.JointCSI);
          // Flags and bracings are read through the lazy getters, so Clone is called on a real
          // object even when the field was null.
          o.LoadCasePanelFailFlags = (PnlFailFlags)this.LoadCasePanelFailFlags.Clone();
          o.CumulativePanelFailFlags = (PnlFailFlags)this.CumulativePanelFailFlags.Clone();
          o.PnlWarningFlags = (PnlWarningFlags)this.PnlWarningFlags.Clone();
          o.BracingPermanent = (PanelBracing)this.BracingPermanent.Clone();
          o.BracingTemporary = (PanelBracing)this.BracingTemporary.Clone();

          return o;
        }
        #endregion ICloneable clone

        #endregion Copy and Clone

        #region OldProperties

        ///-------------------------------------------------------------------------
        /// <summary>
        /// Obtain the end joint location using  the jpEnd point of LormeNix.Analogs.AlmedexPanel2
        /// </summary>
        public override MiITPoint2D EndJointLocation
        {
          get
          {
            // jpEnd must be set; after Initialize it is null and this getter throws.
            return jpEnd.fpt;
          }
        }
        ///-------------------------------------------------------------------------
        /// <summary>
        /// Gets the count of lateral braces. Defined where the PanelBracing is null
        /// </summary>
        public override int LateralBraceCount
        {
          get
          {
            // Reads the field rather than the lazy getter, so a panel with no permanent bracing
            // reports -1 and no bracing object is created as a side effect.
            if (_bracingPermanent == null) { return -1; }
            else { return _bracingPermanent.NumberOfBracesUsed; }
          }
        }

        ///
        ///-------------------------------------------------------------------------
        /// <summary>
        /// Obtain the start joint location using the jpStart point of LormeNix.Analogs.AlmedexPanel2
        /// </summary>
        public override MiITPoint2D StartJointLocation
        {
          // jpStart must be set, just as jpEnd must be for EndJointLocation.
          get { return jpStart.fpt; }
        }

        #endregion OldProperties

        #region ISerializable

        /// <summary> Populates a SerializationInfo with the data needed to serialize the class. </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
          // filter out things objects and items based on context

          // save the localList values
          List<DeflnValues> localAllowedGlobalDeflection = this.AllowedGlobalDeflection;
          // The getters turn any missing list into an empty one before it is saved, so the restore
          // below puts lists back, not nulls.
          List<DeflnValues> localAllowedLocalDeflection = this.AllowedLocalDeflection;
          List<DeflnPoints> localMaximumGlobalDeflection = this.MaximumGlobalDeflection;
          List<DeflnValues> localMaximumLocalDeflection = this.MaximumLocalDeflection;
          List<Single> localBucklingLengthByLoadCase = this.BucklingLengthByLoadCase;
          List<Single> localJointCSI = this.JointCSI;

          // clean up case's that match default objects.
          if (this._bracingPermanent != null && this._bracingPermanent.BrType == BracingTypeFlag.BT_NONE)
          {
            // Bracings of type BT_NONE match the default the getter creates, so they are dropped
            // before writing and are not put back; the next read returns a new default bracing.
            this._bracingPermanent = null;
          }
          if (this._bracingTemporary != null && this._bracingTemporary.BrType == BracingTypeFlag.BT_NONE)
          {
            this._bracingTemporary = null;
          }

          // clean up the list's that we know can be cleaned up.
          bool shallowCloning = false;
          // An IAdditionalCloneContext counts as shallow cloning: the per-load-case lists stay on
          // the object and are written out, while in every other context they are left out of the
          // stream.
          if (context.Context != null && context.Context is IAdditionalCloneContext)
          {
            shallowCloning = true;
          }

          if (!shallowCloning)
          {
            // Nulling the fields keeps these lists out of the data written by
            // SerializationHelper.GetFieldData, which reads the fields of this object.
            this._maxDeflnLoc = null;
            this._maxDeflnGlo = null;
            this._allowedDeflnLoc = null;
            this._allowedDeflnGlo = null;
            this._jcsi = null;
            this._bucklingLengthByLC = null;
          }

          // An empty member list is dropped and not restored, and the engrMbrs getter creates a
          // new empty list on the next read.
          if (_engrMbrs != null && _engrMbrs.Count == 0)
          {
            _engrMbrs = null;
          }

          // Flag objects with no failure are dropped the same way; failing flags are written.
          if (_loadCasePanelFailFlags != null && !_loadCasePanelFailFlags.IsFailed)
          {
            _loadCasePanelFailFlags = null;
          }
          if (_cumulativePanelFailFlags != null && !_cumulativePanelFailFlags.IsFailed)
          {
            _cumulativePanelFailFlags = null;
          }

          // The argument "this" is the object to serialize.
          SerializationHelper.GetFieldData(this, info, context);

          // Restores the saved list references so the live panel keeps its analysis results after
          // serialization. The bracing, member and flag fields dropped above are not put back.
          if (!shallowCloning)
          {
            this._allowedDeflnGlo = localAllowedGlobalDeflection;
            this._allowedDeflnLoc = localAllowedLocalDeflection;
            this._maxDeflnGlo = localMaximumGlobalDeflection;
            this._maxDeflnLoc = localMaximumLocalDeflection;
            this._bucklingLengthByLC = localBucklingLengthByLoadCase;
            this._jcsi = localJointCSI;
          }
        }
        #endregion ISerializable

        #region ICrossStreamSerialization
        /// <summary>
        /// Setup the cross stream serialization collection
        /// </summary>
        /// <param name="data"></param>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
          // Passes registration on to the start joint, the end joint and then each non-null
          // member; RepopulateCrossStreamReferences visits them in the same order.
          if (this._jpStart != null)
          {
            this._jpStart.SetupCrossStreamSerializationCollection(data);
          }

          if (this._jpEnd != null)
          {
            this._jpEnd.SetupCrossStreamSerializationCollection(data);
          }

          if (this.engrMbrs != null)
          {
            foreach (EngrMember member in this.engrMbrs)
            {
              if (member != null)
              {
                member.SetupCrossStreamSerializationCollection(data);
              }
            }
          }
        }

        /// <summary>
        /// Repopulate the cross stream references, that means setup pointers back to the
        /// proper cross streamed objects.
        /// </summary>
        /// <param name="data"></param>
        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
          // Called after the cross-streamed objects exist; each joint and member re-links its own
          // references from the same collection used in setup.
          if (this._jpStart != null)
          {
            this._jpStart.RepopulateCrossStreamReferences(data);
          }

          if (this._jpEnd != null)
          {
            this._jpEnd.RepopulateCrossStreamReferences(data);
          }

          if (this.engrMbrs != null)
          {
            foreach (EngrMember member in this.engrMbrs)
            {
              if (member != null)
              {
                member.RepopulateCrossStreamReferences(data);
              }
            }
          }
        }

        #endregion ICrossStreamSerialization

        #region ISpecializedUndoRedoMemento
        /// <summary>
        /// Take care of our reference types.
        /// </summary>
        protected override Queue UndoReferenceTypeData
        {
          get
          {
            // The base class enqueues its own data first, and the setter dequeues it first too, so
            // the Enqueue order here must stay in step with the Dequeue order in the setter.
            Queue queue = base.UndoReferenceTypeData;

            // Lists are stored as arrays through ToArraySafe, so later changes to the live lists
            // do not alter the snapshot. Bracings, joints, constants and flags are stored as
            // references.
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._maxDeflnLoc));
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._maxDeflnGlo));
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._allowedDeflnLoc));
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._allowedDeflnGlo));
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._engrMbrs));
            queue.Enqueue(this._bracingPermanent);
            queue.Enqueue(this._bracingTemporary);
            queue.Enqueue(this._jpStart);
            queue.Enqueue(this._jpEnd);
            queue.Enqueue(this._deflConst);
            queue.Enqueue(this._loadCasePanelFailFlags);
            queue.Enqueue(this._cumulativePanelFailFlags);
            queue.Enqueue(this._pnlWarningFlags);

            return queue;
          }
          set
          {
            // base.UndoReferenceTypeData consumes the base entries from the front of the queue
            // before the fields below are read in the order the getter wrote them.
            base.UndoReferenceTypeData = value;
            this._maxDeflnLoc = UndoRedoMemento.ToListSafe((DeflnValues[])value.Dequeue());
            this._maxDeflnGlo = UndoRedoMemento.ToListSafe((DeflnPoints[])value.Dequeue());
            this._allowedDeflnLoc = UndoRedoMemento.ToListSafe((DeflnValues[])value.Dequeue());
            this._allowedDeflnGlo = UndoRedoMemento.ToListSafe((DeflnValues[])value.Dequeue());
            this._engrMbrs = UndoRedoMemento.ToListSafe((EngrMember[])value.Dequeue());
            this._bracingPermanent = (PanelBracing)value.Dequeue();
            this._bracingTemporary = (PanelBracing)value.Dequeue();
            this._jpStart = (EngrJoint)value.Dequeue();
            this._jpEnd = (EngrJoint)value.Dequeue();
            this._deflConst = (DeflectionConstant)value.Dequeue();
            this._loadCasePanelFailFlags = (PnlFailFlags)value.Dequeue();
            this._cumulativePanelFailFlags = (PnlFailFlags)value.Dequeue();
            this._pnlWarningFlags = (PnlWarningFlags)value.Dequeue();
          }
        }

        /// <summary>
        /// Take care of our value types.
        /// </summary>
        protected override Queue UndoValueTypeData
        {
          get
          {
            Queue queue = base.UndoValueTypeData;

            // The two Single lists go first, then one array of two Booleans, then one array of
            // five Singles, then the material; the setter unpacks them by position.
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._bucklingLengthByLC));
            queue.Enqueue(UndoRedoMemento.ToArraySafe(this._jcsi));
            // Index 0 is the sheathing flag and index 1 is the keep-trim-zone-vertical flag.
            queue.Enqueue(new Boolean[] { this._pnlSheathed, this._keepTrimZoneVert });
            // Indexes 0 to 4 are actual length, mid-panel bending length, panel-point bending
            // length, buckling length and purlin spacing, matching the setter.
            queue.Enqueue(new Single[] { this._actLen, this._bendLenMidPnl, this._bendLenPnlPnt, this._buklLen, this._purlinSpacing });
            queue.Enqueue(this._material);

            return queue;
          }
          set
          {
            // Base data is dequeued first, as in the reference-type setter.
            base.UndoValueTypeData = value;
            this._bucklingLengthByLC = UndoRedoMemento.ToListSafe((Single[])value.Dequeue());
            this._jcsi = UndoRedoMemento.ToListSafe((Single[])value.Dequeue());
            Boolean[] bools = (Boolean[])value.Dequeue();
            this._pnlSheathed = bools[0];
            this._keepTrimZoneVert = bools[1];
            Single[] singles = (Single[])value.Dequeue();
            this._actLen = singles[0];
            this._bendLenMidPnl = singles[1];
            this._bendLenPnlPnt = singles[2];
            this._buklLen = singles[3];
            this._purlinSpacing = singles[4];
            this._material = (MtrlType)value.Dequeue();
          }
        }

        // Calls the base class.
        LormeNix.Persistence.Utilities.UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
        {
          // Both explicit interface members only forward to the base class, which drives the two
          // queue properties above.
          return base.GetData();
        }
        // Calls the base class.
        void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
          base.SetData(memento);
        }
        #endregion ISpecializedUndoRedoMemento

        /// <summary> Refines a brace point on the given joint's other members. </summary>
        private delegate void BracePointRefinery(EngrJoint joint, MiITLine line1, MiITLine line2, ref MiITPoint2D resultPoint);

        /// <summary> Given a member, determine the bottom point below the start joint and the bottom point near the end joint</summary>
        /// <param name="member">Meber to measure</param>
        /// <param name="braceSide">1 for bottom, -1 for top (if bracing on a slope, measure the top line)</param>
        /// <param name="point1">Distance point below start joint</param>
        /// <param name="point2">Distance point below end joint</param>
        public void FindTIBracePoints(LormeNix.Pieces.Member member, int braceSide, out MiITPoint2D point1, out MiITPoint2D point2)
        {
          // Chooses two vertices of the member polygon as end points, orders them so that point1
          // is nearer the start joint, and then, for each end of the member that is marked iMend 0
          // at its joint, may move that point to a vertex of another member at the joint that lies
          // on the same member line. jpStart and jpEnd must both be set.
          float memberLength;
          float C01 = member.MLine[LormeNix.FabricatedItems.LineLocn.Bottom].ln.C;
          float C23 = member.MLine[LormeNix.FabricatedItems.LineLocn.Top].ln.C;
          LormeNix.Geometry.Line memberLine;
          LormeNix.Geometry.Point2D endPoint1;
          LormeNix.Geometry.Point2D endPoint2;
          // Because && binds tighter than ||, this has three cases. For example, braceSide 1 with
          // the start joint at y 10 and the end joint at y 40 takes the first and last polygon
          // points; braceSide 1 with the start higher takes the pair around index PointsOnEnd0.
          if (braceSide == 1 && this.jpStart.fpt.y < this.jpEnd.fpt.y || braceSide == -1 && this.jpStart.fpt.y > this.jpEnd.fpt.y || braceSide == -1 && Math.Abs(C01) < Math.Abs(C23))
          {
            endPoint1 = member.Polygon[0];
            endPoint2 = member.Polygon[member.Polygon.Count - 1];
          }
          else
          {
            endPoint1 = member.Polygon[member.PointsOnEnd0 - 1];
            endPoint2 = member.Polygon[member.PointsOnEnd0];
          }
          
          // Swaps the pair if needed so that point1 is always the end point nearer the start
          // joint's location.
          if (Point2DUtils.GetDistPointPoint(this.jpStart.fpt, endPoint1) < Point2DUtils.GetDistPointPoint(this.jpStart.fpt, endPoint2))
          {
            point1 = endPoint1;
            point2 = endPoint2;
          }
          else
          {
            point1 = endPoint2;
            point2 = endPoint1;
          }
          
          // One line is built from the member's top line through each joint location; the refinery
          // below measures distances from these lines.
          var memberLineFunc = Lines.CalcLinePerpPoint(member.Line[LormeNix.FabricatedItems.LineLocn.Top], this.jpStart.fpt, 0f);
          var memberLineFunc2 = Lines.CalcLinePerpPoint(member.Line[LormeNix.FabricatedItems.LineLocn.Top], this.jpEnd.fpt, 0f);
          
          #region start or end analysis
          bool bStartJoint = false;
          // The member is matched by ExternalLabel, and iMend at the same index being 0 marks that
          // joint for refinement.
          for (int i = 0; i < this.jpStart.mpArray.Count; i++)
          {
            if (this.jpStart.mpArray[i].ExternalLabel == member.ExternalLabel)
            {
              bStartJoint = this.jpStart.iMend[i] == 0;
              break;
            }
          }
          
          bool bEndJoint = false;
          for (int i = 0; i < this.jpEnd.mpArray.Count; i++)
          {
            if (this.jpEnd.mpArray[i].ExternalLabel == member.ExternalLabel)
            {
              bEndJoint = this.jpEnd.iMend[i] == 0;
              // If the member is found at the end joint but neither joint is marked, the method
              // returns with the ordered end points; both out parameters are already assigned. If
              // it is not found at the end joint at all, the loop ends with bEndJoint false and
              // work continues.
              if (bStartJoint || bEndJoint) break;
              return;
            }
          }
          #endregion

          memberLine = null;
          // Takes the first of the three member lines that passes within 0.005 of endPoint1; if
          // none does, memberLine stays null.
          for (int i = 0; i < 3; i++)
          {
            if (Tolerance.IsNearEqual((double)Lines.GetLineDistAbovePoint(member.MLine[i].ln, endPoint1), 0, 0.005f))
            {
              memberLine = member.MLine[i].ln;
              break;
            }
          }

          // The member's span between its two chosen end points is also the starting limit for the
          // search in the refinery.
          memberLength = Point2DUtils.GetDistPointPoint(endPoint1, endPoint2);
          
          #region brace points estimation for start and end joints

          // Scans every other member at the joint and keeps the vertex on memberLine that lies
          // closest to line1, so resultPoint changes only when a nearer vertex is found.
          BracePointRefinery iTLocationRefinery = (EngrJoint joint, MiITLine line1, MiITLine line2, ref MiITPoint2D resultPoint) =>
          {
            // A vertex must be nearer to line1 than the member's own end-to-end length to be used.
            // For example, with memberLength 48, vertices at 30 and then at 20 replace the point
            // in turn, and a vertex at 50 is ignored.
            var minDistLat = memberLength;
            foreach (var m in joint.mpArray.Where(m => m.ExternalLabel != member.ExternalLabel))
            {
              foreach (var pt in m.Polygon)
              {
                var distPtLine = Lines.GetLineDistAbovePoint(memberLine, pt);
                // Only vertices lying on the member's own line take part.
                if (Tolerance.IsNearZero((double)distPtLine))
                {
                  distPtLine = Math.Abs(Lines.GetLineDistAbovePoint(line1, pt));
                  if (distPtLine < minDistLat)
                  {
                    // A member parallel to this one is used only if the vertex is within half that
                    // member's length of line2. This is measured with its length after a cast to
                    // TrussMember, and keeps far vertices of a collinear member from being chosen.
                    if (Lines.AreLinesParallel(member.MLine[0].ln, m.MLine[0].ln, 0.001f))
                    {
                      var refMemberLength = ((LormeNix.Parts.TrussMember)m).GetMemberLength();
                      var distBrPtRefMember = Math.Abs(Lines.GetLineDistAbovePoint(line2, pt));
                      if (distBrPtRefMember < refMemberLength / 2.0f)
                      {
                        minDistLat = distPtLine;
                        resultPoint = pt;
                      }
                    }
                    else
                    {
                      minDistLat = distPtLine;
                      resultPoint = pt;
                    }
                  }
                }
              }
            }
          };

          #region start joint TI
          // For the start joint, distances are taken from the line through the end joint, and the
          // parallel-member check uses the line through the start joint; the end joint below uses
          // the two lines the other way round.
          if (bStartJoint)
          {
            iTLocationRefinery(jpStart, memberLineFunc2, memberLineFunc, ref point1);
          }
          #endregion

          #region end joint TI
          if (bEndJoint)
          {
            iTLocationRefinery(jpEnd, memberLineFunc, memberLineFunc2, ref point2);
          }
          #endregion

          #endregion

        }
    }
}
