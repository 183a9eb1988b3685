/*
 * Holds the physical parts of one truss on top of the generic truss-pieces base. It adds gussets,
 * sheathing, repair parts, splices, hinge details, four chord pitches and two trimmable members to
 * the base's members, plates, external connections and fastenings. Some lists are created lazily
 * by their getters, while gussets, sheathings and repair parts are plain fields that may be null.
 * Initialize builds the empty state, Clone copies the part lists into a separate instance, Copy
 * overwrites this instance in place, and serialization stores empty lists as null. After
 * deserialization, a backup of the external connections is cloned from the restored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using LormeNix.Pieces;
using LormeNix.FabricatedItems;
using LormeNix.TrussBase;
using LormeNix.Geometry;
using LormeNix.Parts;
using LormeNix.Truss;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Truss.RepairParts;
using LormeNix.TrussBase.Objects;

namespace LormeNix.Truss
{
    [Serializable]
    public class TrussParts : AlmedexTrussPieces<MemberList, PlatePartList, ExternalConnections, FasteningPartList>, ISerializable, IDeserializationCallback
	{
        /// <summary>
        /// These fields back the part lists. Splices, hinge details and the hangers are created on
        /// first read through their properties, while gussets, sheathings and repair parts are
        /// returned exactly as stored.
        /// </summary>
        private HingeDetailInfoList hingeDetailInfoArray = null;
        private List<GussetPart> _gussets = null;
        private SheathingPartList sheathings = null;
        private RepairPartList repairParts = null;
        private SplicePartList splices = null;
        private ExternalConnections _hangers = null;
        /// <summary>
        /// The four chord pitches start at 0.0, and Initialize resets them to 0.0. Copy carries
        /// them over unchanged.
        /// </summary>
        private double _leftTopPitch = 0.0;
        private double _rightTopPitch = 0.0;
        private double _leftBottomPitch = 0.0;
        private double _rightBottomPitch = 0.0;
        private LormeNix.Pieces.Member leftTrimmableMember;//used in updating web positions
        private LormeNix.Pieces.Member rightTrimmableMember;//used in updating web positions
        /// <summary>
        /// Set to -1 by Initialize and carried over unchanged by Copy.
        /// </summary>
        int last_basics_variable_index;

        /// <summary>
        /// This field is not written during serialization. OnDeserialization rebuilds it as a clone
        /// of _hangers, and Copy does not touch it.
        /// </summary>
        [NonSerialized]
        private ExternalConnections _hangersBak = null;

		/// <summary>
        /// convinience method
		/// </summary>
        public LormeNix.Pieces.Member FirstMember
        {
            // Delegates straight to Members, so Members must be set before this is used.
            get { return Members.FirstMember; }
            set { Members.FirstMember = value; }
        }

        /// <summary>
        /// convinience method
        /// </summary>
        public LormeNix.Pieces.Member FirstTrussMember
        {
            get { return Members.FirstTrussMember; }
            set { Members.FirstTrussMember = value; }
        }

        /// <summary>
        /// convinience method
        /// </summary>
        public LormeNix.Pieces.Member LastMember
        {
            get { return Members.LastMember; }
            set { Members.LastMember = value; }
        }

        /// <summary>
        /// Property to get the MemberArray of member objects
        /// </summary>
        public new MemberList MemberArray
		{
			// Hides the base member with new and returns the same Members list.
			get { return Members; }
		}

        public override ExternalConnections ExternalConnections
        {
			// Never returns null, because a missing list is created here. Assigning null therefore
			// only lasts until the next read.
			get
			{
        		if (_hangers == null)
            	    _hangers = new ExternalConnections();

            	return _hangers;
        	}
			set
			{
        		_hangers = value;
        	}
		}

        public ExternalConnections ExternalConnectionsBak
        {
            // Uses the same lazy creation as ExternalConnections, but it is an independent list
            // filled by OnDeserialization or by callers.
            get
            {
                if (_hangersBak == null)
                    _hangersBak = new ExternalConnections();

                return _hangersBak;
            }
            set
            {
                _hangersBak = value;
            }
        }

        public override IEnumerable<IPlyToPlyFastening> PlyToPlyFasteners
        {
            get 
            {
                // Yields nothing when there are no fastenings. Otherwise it returns exactly three
                // entries, in this order: top chords, bottom chords, webs.
                if (Fastenings == null) return Enumerable.Empty<IPlyToPlyFastening>();

                return new List<IPlyToPlyFastening>() { Fastenings.PlyToPlyTopChords, Fastenings.PlyToPlyBottomChords, Fastenings.PlyToPlyWebs}; 
            }
        }

        public int NumberOfMembers
        {
            get
            {
                return Members.Count;
            }
        }

		public int FirstTrussMemberIndex
		{
			get
			{
				return Members.FirstTrussMemberIndex;
			}
		}
		
		public int Last_Basics_Variable_Index
		{
			get{ return this.last_basics_variable_index; }
			set{ this.last_basics_variable_index = value; }
		}

        /// <summary>
        /// Property to get/set the leftTrimmableMember
        /// </summary>
        public LormeNix.Pieces.Member LeftTrimmableMember
        {
            get { return this.leftTrimmableMember; }
            set { this.leftTrimmableMember = value; }
        }

        /// <summary>
        /// Property to get/set the RightTrimmableMember
        /// </summary>
        public LormeNix.Pieces.Member RightTrimmableMember
        {
            get { return this.rightTrimmableMember; }
            set { this.rightTrimmableMember = value; }
        }

        /// <summary>
        /// Property to get/set the SpliceArray of LormeNix.Parts.Splice objects
        /// </summary>
        public SplicePartList Splices
        {
            get
            {
                if (splices == null)
                {
                    splices = new SplicePartList();
                }
                return splices;
            }
            set { splices = value; }
        }

        /// <summary>
        /// Property to access hinge detail array object which is used for crescent trusses
        /// </summary>
        public HingeDetailInfoList HingeDetailInfoArray
        {
            get
            {
                if (hingeDetailInfoArray == null)
                {
                    hingeDetailInfoArray = new HingeDetailInfoList();
                }

                return hingeDetailInfoArray;
            }
            set { hingeDetailInfoArray = value; }
        }

        public override IEnumerable<IHingeDetailInfo> HingeDetails
        {
            get { return HingeDetailInfoArray; }
        }

        public List<GussetPart> GussetParts
        {
            // There is no lazy creation here. This is null after Initialize and whenever a Copy
            // source had none, so callers must check.
            get
            {
                return _gussets;
            }
            set { _gussets = value; }
        }
        public override IEnumerable<IGusset> Gussets
        {
            // Returns the same list as GussetParts, typed as IGusset, so it can be null as well.
            get
            {
                return _gussets;
            }
        }

        /// <summary>
        /// Property to access the sheathing object which is used to show the sheathing on the truss in image streaming and
        /// to add sheathing information to the load case
        /// </summary>
        public SheathingPartList Sheathings
        {
            get { return sheathings; }
            set { sheathings = value; }
        }

        public override IEnumerable<IRepairPart> RepairGussets
        {
            // Delegates to the repair list. RepairParts must be set, which Initialize does.
            get { return RepairParts.getAllGussets(); }
        }

        public override IEnumerable<IRepairScab> RepairScabs
        {
            get { return RepairParts.getAllScabs(); }
        }

        public RepairPartList RepairParts
        {
            get { return repairParts; }
            set { repairParts = value; }
        }

        public override double LeftTopPitch
        {
            get { return _leftTopPitch; }
            set { _leftTopPitch = value; }
        }

        public override double RightTopPitch
        {
            get { return _rightTopPitch; }
            set { _rightTopPitch = value; }
        }

        public override double LeftBottomPitch
        {
            get { return _leftBottomPitch; }
            set { _leftBottomPitch = value; }
        }

        public override double RightBottomPitch
        {
            get { return _rightBottomPitch; }
            set { _rightBottomPitch = value; }
        }

        public bool ContainsDamage
        {
            get
            {
                // Plates are checked first, and the member scan is skipped as soon as any plate is
                // damaged. Only members that implement IWoodMember are looked at.
                if(Plates.AllPieces().Any(p => p.IsDamagedPlate))
                {
                    return true;
                }

                return Members.AllPieces().OfType<LormeNix.Pieces.IWoodMember>().Any(m => m.IsDamagedMember);
            }
        }

        public int GetNumberOfDamages()
        {
            // Counts damage entries, not damaged pieces. A plate with two damages plus a wood
            // member with one damage gives 3.
            var plateDamages = Plates.AllPieces().Sum(p=>p.Damages.Count());
             var memberDamages = Members.AllPieces().OfType<LormeNix.Pieces.IWoodMember >().Sum(m=>m.Damages.Count());

             return plateDamages + memberDamages;
        }

		/// <summary>
		/// constructors
		/// </summary>
		public TrussParts() : base() { }
        /// <summary>
        /// Used to initialize member objects
        /// </summary>
        public override void Initialize()
        {
            // The base reset runs first. Each part list is then replaced by a new empty one,
            // except gussets, which are left null.
            base.Initialize();
            Members = new MemberList();
            Plates = new PlatePartList();
            ExternalConnections = new ExternalConnections();
            variables = new VariableCollection();
            HingeDetailInfoArray = new HingeDetailInfoList();
            GussetParts = null;
            Sheathings = new SheathingPartList();
            RepairParts= new RepairPartList();
            Splices = new SplicePartList();
            LeftTopPitch = 0.0;
            RightTopPitch = 0.0;
            LeftBottomPitch = 0.0;
            RightBottomPitch = 0.0;
            LeftTrimmableMember = null;
            RightTrimmableMember = null;
            Last_Basics_Variable_Index = -1;
        }

        /// <summary>
        /// This is the deserialization constructor. Fields are restored through
        /// SerializationHelper.SetFields, and Initialize is not called.
        /// </summary>
        public TrussParts(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #region Conversion Methods
        /// <summary>
        /// Splits on single spaces and parses every token, but only the last token decides the
        /// result: it is kept if it is negative, and otherwise the result is 0. For example, "5 -3"
        /// gives -3 and "-3 5" gives 0. The chosen value is then converted from degrees to the
        /// internal angle unit. Two spaces in a row produce an empty token, and double.Parse throws
        /// on it.
        /// </summary>
        internal double GetRightTopPitch(string rightTopPitchString)
        {
            double dRightTopPitch = 0.0;
            foreach (string strRT in rightTopPitchString.Split(' '))
            {
                double temp = double.Parse(strRT);
                if (temp < System.Convert.ToDouble(0.0))
                {
                    dRightTopPitch = temp;
                    continue;
                }
                dRightTopPitch = 0;
            }
            dRightTopPitch = dRightTopPitch.ConvertToInternal(AngleMeasurementUnit.Degrees);
            return dRightTopPitch;
        }

        /// <summary>
        /// Follows the same rule as GetRightTopPitch. "-2.5" yields -2.5 degrees converted to the
        /// internal unit, and "2.5" yields 0.
        /// </summary>
        internal double GetRightBottomPitch(string rightBottomPitchString)
        {
            double dRightBottomPitch = 0.0;
            foreach (string strRB in rightBottomPitchString.Split(' '))
            {
                double temp = double.Parse(strRB);
                if ( temp < System.Convert.ToDouble(0.0 ) )
                {
                    dRightBottomPitch = temp;
                    continue;
                }
                dRightBottomPitch = 0;
            }
            dRightBottomPitch = dRightBottomPitch.ConvertToInternal(AngleMeasurementUnit.Degrees);
            return dRightBottomPitch;
        }


        /// <summary>
        /// Returns the parsed number unchanged, with no unit conversion applied.
        /// </summary>
        internal double GetLeftTopPitch(string leftTopPitchString)
        {
            return double.Parse(leftTopPitchString);
       }

        /// <summary>
        /// Takes the absolute value, so "-4" and "4" both give 4. No unit conversion is applied.
        /// </summary>
        internal double GetLeftBottomPitch(string leftBottomPitchString)
        {
            return Math.Abs(double.Parse(leftBottomPitchString));
        }
        #endregion

        /// <summary>
        /// Gathers members first, then plates, into a local list and wraps it read-only. Later
        /// additions to the part lists do not appear in the returned collection.
        /// </summary>
        internal System.Collections.ObjectModel.ReadOnlyCollection<IPiece> GetPieces()
        {
            List<IPiece> tmpList = new List<IPiece>();
            Members.GetPieces(tmpList);
            Plates.GetPieces(tmpList);
            return new System.Collections.ObjectModel.ReadOnlyCollection<IPiece>(tmpList);
        }

        public override object Clone()
        {
            // Starts from the base clone, then gives the copy its own clones of gussets,
            // sheathings, splices, hinge details and external connections. It reads the fields, so
            // cloning never creates a list that was absent.
            TrussParts other = (TrussParts)base.Clone();
            // Each gusset is cloned individually into a new list. A null gusset list stays null.
            other.GussetParts = _gussets == null ? null : _gussets.Select(g => (GussetPart)g.Clone()).ToList();
            // Like the other parts, a null sheathing list stays null.
            other.Sheathings = (this.sheathings == null) ? null : (SheathingPartList)this.sheathings.Clone();
            other.Splices = (this.splices == null) ? null : (SplicePartList)this.splices.Clone();
            other.HingeDetailInfoArray = (this.hingeDetailInfoArray == null) ? null : (HingeDetailInfoList)this.hingeDetailInfoArray.Clone();
            // A null set here does not last: the ExternalConnections getter gives the copy a new
            // empty list on its next read.
            other.ExternalConnections = (_hangers == null) ? null : (ExternalConnections)_hangers.Clone();
            return other;
        }

        public override void Copy(AlmedexTrussPieces<MemberList, PlatePartList, ExternalConnections, FasteningPartList> from)
        {
            // Null and self are ignored. Copying into itself would clear the gusset list before
            // reading from it.
            if (from == null || this == from) { return; }

            base.Copy(from);

            // Only a TrussParts source carries these fields. Any other subclass of the base
            // receives just the base copy.
            TrussParts trussInfo = from as TrussParts;
            if (trussInfo != null)
            {
                LeftTopPitch = trussInfo.LeftTopPitch;
                RightTopPitch = trussInfo.RightTopPitch;
                LeftBottomPitch = trussInfo.LeftBottomPitch;
                RightBottomPitch = trussInfo.RightBottomPitch;
                Last_Basics_Variable_Index = trussInfo.Last_Basics_Variable_Index;
                // Every list follows one pattern. A null source list makes this one null.
                // Otherwise the existing list is kept, or a new one is made, and the source
                // contents are copied into it, so references to this object's lists stay attached.
                Members = (trussInfo.Members == null) ? (MemberList)null : ((Members == null) ? new MemberList() : Members);
                if (Members != null) Members.Copy(trussInfo.Members);
                variables = (trussInfo.variables == null) ? (LormeNix.Pieces.VariableCollection)null : ((variables == null) ? new LormeNix.Pieces.VariableCollection() : variables);
                if (variables != null) variables.Copy(trussInfo.variables);
                Plates = (trussInfo.Plates == null) ? (PlatePartList)null : ((Plates == null) ? new PlatePartList() : Plates);
                if (Plates != null) Plates.Copy(trussInfo.Plates);
                ExternalConnections = (trussInfo.ExternalConnections == null) ? (ExternalConnections)null : ((ExternalConnections == null) ? new ExternalConnections() : ExternalConnections);
                if (ExternalConnections != null) ExternalConnections.Copy(trussInfo.ExternalConnections);
                Fastenings = (trussInfo.Fastenings == null) ? (FasteningPartList)null : ((Fastenings == null) ? new FasteningPartList() : Fastenings);
                if (Fastenings != null) Fastenings.Copy(trussInfo.Fastenings);
                Sheathings = (trussInfo.Sheathings == null) ? (SheathingPartList)null : ((Sheathings == null) ? new SheathingPartList() : Sheathings);
                if (Sheathings != null) Sheathings.Copy(trussInfo.Sheathings);
                // Gussets are cleared and refilled with clones, reusing the current list object
                // when there is one.
                if (trussInfo.GussetParts == null)
                {
                    this._gussets = null;
                }
                else
                {
                    if (this._gussets != null)
                    {
                        this._gussets.Clear();
                    }
                    else
                    {
                        this._gussets = new List<GussetPart>();
                    }
                    trussInfo.GussetParts.ForEach(g => { this._gussets.Add((GussetPart)g.Clone()); });
                }
                // The Splices and HingeDetailInfoArray getters create a list when read, so a null
                // set here turns into an empty list on the next access.
                Splices = (trussInfo.Splices == null) ? (SplicePartList)null : ((Splices == null) ? new SplicePartList() : Splices);
                if (Splices != null) Splices.Copy(trussInfo.Splices);
                HingeDetailInfoArray = (trussInfo.HingeDetailInfoArray == null) ? (HingeDetailInfoList)null : ((HingeDetailInfoArray == null) ? new HingeDetailInfoList() : HingeDetailInfoArray);
                if (HingeDetailInfoArray != null) HingeDetailInfoArray.Copy(trussInfo.HingeDetailInfoArray);
                ExternalConnections = (trussInfo.ExternalConnections == null) ? null : ((ExternalConnections == null) ? new ExternalConnections() : ExternalConnections);
                if (ExternalConnections != null) ExternalConnections.Copy(trussInfo.ExternalConnections);
            }
        }

        /// <summary>
        /// Required for ISerializable interface implementation
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Empty hinge, gusset, splice and connection lists are set to null on this live object
            // before writing, so they are stored as null. Hinge details, splices and connections
            // come back as empty lists through their getters, but GussetParts stays null.
            if (hingeDetailInfoArray != null && hingeDetailInfoArray.Count == 0) { hingeDetailInfoArray = null; }
            if (_gussets != null && _gussets.Count == 0) { _gussets = null; }
            if (splices != null && splices.Count == 0) { splices = null; }
            if (_hangers != null && _hangers.Count == 0) { _hangers = null; }
            SerializationHelper.GetFieldData(this, info, context);
        }

        public void OnDeserialization(object sender)
        {
            // This runs once the object graph has been restored, so _hangers holds its
            // deserialized contents and the backup becomes an independent clone. When _hangers is
            // null, the backup stays null until ExternalConnectionsBak creates an empty one.
            if (_hangers != null)
                _hangersBak = (ExternalConnections)_hangers.Clone();
 
        }

    }
}
