using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Persistence;


namespace LormeNix.Pieces
{
	/// <summary>
	/// Summary description for Ply to Ply Fastenings class.
	/// </summary>
	[Serializable]
	public class PlyToPlyFastenings : ICloneable, IPlyToPlyFastening
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private List<MemberFastening> memberFastenings;
		/// <summary>
		/// Joint fastenings share the MemberFastening element type, so one list type serves all
		/// three sets.
		/// </summary>
		private List<MemberFastening> jointFastenings;
		/// <summary>
		/// Typed as MemberFastening so Copy and Clone treat all three lists alike; AddMemberBolting
		/// only adds MemberBolting, and GetMemberBolting and FindMemberBolting cast every element
		/// to it.
		/// </summary>
		private List<MemberFastening> memberBoltings;

		#endregion //Private Data

		#endregion //Data

		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		public PlyToPlyFastenings()
		{
			// Runs the virtual Initialize, so a subclass override executes before the subclass
			// constructor body has run.
			this.Initialize();
		}
		/// <summary>
		/// Initialize
		/// </summary>
		public virtual void Initialize()
		{
			// All three lists start empty rather than null; Add, Clear and the count properties
			// dereference them without a null check.
			this.MemberFastenings = new List<MemberFastening>();
			this.JointFastenings = new List<MemberFastening>();
			this.MemberBoltings = new List<MemberFastening>();
		}
		#endregion //Intitialization

		#region Public properties

		/// <summary>
		/// MemberFasteningCount property
		/// </summary>
		public int MemberFasteningCount
		{
			// Throws if the list was set to null through the setter; the HasValid and Get methods
			// check for null, these counts do not.
			get { return memberFastenings.Count; }
		}
		/// <summary>
		/// JointFasteningCount property
		/// </summary>
		public int JointFasteningCount
		{
			get { return jointFastenings.Count; }
		}
		/// <summary>
		/// MemberBoltingCount property
		/// </summary>
		public int MemberBoltingCount
		{
			get { return memberBoltings.Count; }
		}
		/// <summary>
		/// HasAnyValidFastenings Property
		/// </summary>
		/// <value>If true, there are some valid fastenings that are assigned</value>
		public bool HasAnyValidFastenings
		{
			get
			{
				// True as soon as any one of the three sets holds an entry with a non-empty
				// FastenerID; three empty lists give false.
				return this.HasValidMemberFastenings ||
					this.HasValidJointFastenings ||
					this.HasValidMemberBolting;
			}
		}

		/// <summary>
		/// HasValidMemberFastenings Property
		/// </summary>
		/// <value>If true, there are some valid member fastenings that are assigned</value>
		public bool HasValidMemberFastenings
		{
			get
			{
				// The field is read once into a local so the null check and the scan see the same
				// list even if the setter replaces it meanwhile.
				List<MemberFastening> lstFastenings = memberFastenings;
				if (lstFastenings == null)
					return false;

				// An entry whose FastenerID is Guid.Empty counts as unassigned, so a list holding
				// only such entries reports false.
				return lstFastenings.Any(fast => fast.FastenerID != Guid.Empty);
			}
		}

		/// <summary>
		/// HasValidJointFastenings Property
		/// </summary>
		/// <value>If true, there are some valid joint fastenings that are assigned</value>
		public bool HasValidJointFastenings
		{
			get
			{
				List<MemberFastening> lstFastenings = jointFastenings;
				if (lstFastenings == null)
					return false;

				return lstFastenings.Any(fast => fast.FastenerID != Guid.Empty);
			}
		}

		/// <summary>
		/// HasValidMemberBolting Property
		/// </summary>
		/// <value>If true, there are some valid member Bolting locations that are assigned</value>
		public bool HasValidMemberBolting
		{
			get
			{
				List<MemberFastening> lstFastenings = memberBoltings;
				if (lstFastenings == null)
					return false;

				return lstFastenings.Any(fast => fast.FastenerID != Guid.Empty);
			}
		}
		/// <summary>
		/// MemberFastenings property
		/// </summary>
		public List<MemberFastening> MemberFastenings
		{
			get { return memberFastenings; }
			// The setter stores the caller's list itself, so later changes to that list show up
			// here, and null is accepted.
			set { memberFastenings = value; }
		}
		/// <summary>
		/// JointFastenings property
		/// </summary>
		public List<MemberFastening> JointFastenings
		{
			get { return jointFastenings; }
			set { jointFastenings = value; }
		}
		/// <summary>
		/// MemberBoltings property
		/// </summary>
		public List<MemberFastening> MemberBoltings
		{
			get { return memberBoltings; }
			set { memberBoltings = value; }
		}

		#region IPlyToPlyFastening members

		/// <summary>
		/// IPlyToPlyFastening.MemberFastenings
		/// </summary>
		IEnumerable<IMemberFastening> IPlyToPlyFastening.MemberFastenings
		{
			// Explicit interface members return an empty sequence for a null list, so interface
			// callers never need a null check.
			get { return memberFastenings ?? Enumerable.Empty<IMemberFastening>(); }
		}

		/// <summary>
		/// IPlyToPlyFastening.JointFastenings
		/// </summary>
		IEnumerable<IMemberFastening> IPlyToPlyFastening.JointFastenings
		{
			get { return jointFastenings ?? Enumerable.Empty<IMemberFastening>(); }
		}

		/// <summary>
		/// IPlyToPlyFastening.MemberBoltings
		/// </summary>
		IEnumerable<IMemberFastening> IPlyToPlyFastening.MemberBoltings
		{
			get { return memberBoltings ?? Enumerable.Empty<IMemberFastening>(); }
		}

		#endregion	// IPlyToPlyFastening members

		#endregion //Public properties

		#region Public Methods/Indexers/Operators

		#region Add Methods

		/// <summary>
		/// AddMemberFastening
		/// </summary>
		/// <param name="memberFastening"></param>
		public void AddMemberFastening(MemberFastening memberFastening)
		{
			memberFastenings.Add(memberFastening);
		}
		/// <summary>
		/// AddJointFastening
		/// </summary>
		/// <param name="jointFastening"></param>
		public void AddJointFastening(MemberFastening jointFastening)
		{
			jointFastenings.Add(jointFastening);
		}
		/// <summary>
		/// AddMemberBolting
		/// </summary>
		/// <param name="memberBolting"></param>
		public void AddMemberBolting(MemberBolting memberBolting)
		{
			// A MemberBolting goes into a MemberFastening list; the casts in GetMemberBolting and
			// FindMemberBolting rely on only this method adding to it.
			memberBoltings.Add(memberBolting);
		}

		#endregion //Add Methods



		#region Getter Methods

		/// <summary>
		/// GetMemberFastening
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MemberFastening GetMemberFastening(int index)
		{
			if (memberFastenings == null)
				return null;

			// An index outside the list gives null instead of an ArgumentOutOfRangeException; for
			// example index 3 of a 3-item list returns null.
			if ((index < 0) || (index >= memberFastenings.Count))
				return null;

			return memberFastenings[index];
		}
		/// <summary>
		/// GetJointFastening
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MemberFastening GetJointFastening(int index)
		{
			if (jointFastenings == null)
				return null;

			if ((index < 0) || (index >= jointFastenings.Count))
				return null;

			return jointFastenings[index];
		}
		/// <summary>
		/// GetMemberBolting
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public MemberBolting GetMemberBolting(int index)
		{
			if (memberBoltings == null)
				return null;

			if ((index < 0) || (index >= memberBoltings.Count))
				return null;

			// Throws InvalidCastException if something other than a MemberBolting was put in the
			// list through the MemberBoltings setter.
			return (MemberBolting)memberBoltings[index];
		}

		#endregion



		#region Find Methods

		bool IsMatchingMember(MemberFastening memberFastening, Member member)
		{
			// Matches by reference first, then by ID, so a separate Member instance with the same
			// ID, such as one from a clone, still matches.
			if (memberFastening.Member == member)
				return true;

			// Throws if the stored fastening has a null Member or if mbr is null, because both are
			// dereferenced for ID.
			if (memberFastening.Member.ID == member.ID)
				return true;

			return false;
		}

		/// <summary>
		/// FindMemberFastening
		/// </summary>
		/// <param name="mbr"></param>
		/// <returns></returns>
		public MemberFastening FindMemberFastening(Member mbr)
		{
			if (memberFastenings == null)
				return null;

			// Returns the first match in list order; duplicate entries for the same member after
			// it are never returned.
			for (int i = 0; i < memberFastenings.Count; i++)
			{
				MemberFastening mbrFastening = memberFastenings[i];
				if (IsMatchingMember(mbrFastening, mbr))
					return mbrFastening;
			}
			return null;
		}
		/// <summary>
		/// FindJointFastening
		/// </summary>
		/// <param name="mbr"></param>
		/// <returns></returns>
		public MemberFastening FindJointFastening(Member mbr)
		{
			if (jointFastenings == null)
				return null;

			for (int i = 0; i < jointFastenings.Count; i++)
			{
				MemberFastening mbrFastening = jointFastenings[i];
				if (IsMatchingMember(mbrFastening, mbr))
					return mbrFastening;
			}
			return null;
		}
		/// <summary>
		/// FindMemberBolting
		/// </summary>
		/// <param name="mbr"></param>
		/// <returns></returns>
		public MemberBolting FindMemberBolting(Member mbr)
		{
			if (memberBoltings == null)
				return null;

			for (int i = 0; i < memberBoltings.Count; i++)
			{
				MemberBolting mbrBolting = (MemberBolting)memberBoltings[i];
				if (IsMatchingMember(mbrBolting, mbr))
					return mbrBolting;
			}
			return null;
		}

		#endregion //Find Methods

		/// <summary>
		/// Clear
		/// </summary>
		public void Clear()
		{
			// Empties the lists in place, so any caller holding a list obtained from a getter sees
			// it emptied too.
			memberFastenings.Clear();
			jointFastenings.Clear();
			memberBoltings.Clear();
		}

		/// <summary>
		/// Copies from an instance.
		/// </summary>
		/// <param name="from">The fastenings that is to be copied. If null, nothing is done.
		/// </param>
		public virtual void Copy(PlyToPlyFastenings from)
		{
			// The self-check matters: clearing this list and then reading the same list as the
			// source would lose every entry.
			if ((from == null) || (this == from))
				return;

			this.MemberFastenings.Clear();
			// Each item is cloned, so this object never shares fastening instances with the
			// source; both lists must be non-null.
			from.MemberFastenings.ForEach(item => this.MemberFastenings.Add((MemberFastening)item.Clone()));
			this.JointFastenings.Clear();
			from.JointFastenings.ForEach(item => this.JointFastenings.Add((MemberFastening)item.Clone()));
			this.MemberBoltings.Clear();
			// The clone is added as a plain MemberFastening; a MemberBolting clone keeps its
			// runtime type, so the bolting casts still work.
			from.MemberBoltings.ForEach(item => this.MemberBoltings.Add((MemberFastening)item.Clone()));
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			// MemberwiseClone copies the list references, so the three lists are replaced below to
			// stop the copy sharing them with this object.
			PlyToPlyFastenings p2pf = (PlyToPlyFastenings)this.MemberwiseClone();
			// A null list stays null in the clone rather than being turned into an empty list.
			p2pf.MemberFastenings = this.MemberFastenings == null ? null : Defaults.CloneHelper.DeepClone(this.MemberFastenings);
			p2pf.JointFastenings = this.JointFastenings == null ? null : Defaults.CloneHelper.DeepClone(this.JointFastenings);
			p2pf.MemberBoltings = this.MemberBoltings == null ? null : Defaults.CloneHelper.DeepClone(this.MemberBoltings);
			return p2pf;
		}

		#endregion //Public Methods/Indexers/Operators
	}
}
