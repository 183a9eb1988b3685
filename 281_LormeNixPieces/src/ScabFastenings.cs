using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.FabricatedItems;


namespace LormeNix.Pieces
{
	/// <summary>
	/// Summary description for ScabFastenings.
	/// </summary>
	[Serializable]
	public class ScabFastenings : ICloneable
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private List<MemberFastening> memberFastenings;
		/// <summary>
		/// Only ScabFastening instances are added through the Add methods, and the Get and Find
		/// methods cast each element to ScabFastening.
		/// </summary>
		private List<MemberFastening> jointFastenings;

		#endregion //Private Data

		#endregion //Data

		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		public ScabFastenings()
		{
			// Calls the virtual Initialize, so an override runs before the subclass constructor
			// body.
			this.Initialize();
		}
		/// <summary>
		/// Initialize
		/// </summary>
		public virtual void Initialize()
		{
			// Both lists start empty; the counts, Add, Get, Find and Clear do not check for null.
			this.MemberFastenings = new List<MemberFastening>();
			this.JointFastenings = new List<MemberFastening>();
		}

		#endregion //Intitialization

		#region Public properties

		/// <summary>
		/// MemberFasteningCount property
		/// </summary>
		public int MemberFasteningCount
		{
			// Throws if the list was replaced with null through the setter.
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
		/// MemberFastenings property
		/// </summary>
		public List<MemberFastening> MemberFastenings
		{
			get { return memberFastenings; }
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

		#endregion //Public properties

		#region Public Methods/Indexers/Operators

		#region Add Methods

		/// <summary>
		/// AddMemberFastening
		/// </summary>
		/// <param name="mbrFastening"></param>
		public void AddMemberFastening(ScabFastening mbrFastening)
		{
			memberFastenings.Add(mbrFastening);
		}
		/// <summary>
		/// AddJointFastening
		/// </summary>
		/// <param name="mbrFastening"></param>
		public void AddJointFastening(ScabFastening mbrFastening)
		{
			// The parameter type is ScabFastening, which keeps the list in line with the casts in
			// GetJointFastening and FindJointFastening.
			jointFastenings.Add(mbrFastening);
		}

		#endregion //Add Methods

		#region Getter Methods

		/// <summary>
		/// GetMemberFastening
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public ScabFastening GetMemberFastening(int i)
		{
			// Unlike PlyToPlyFastenings, there is no null-list check here, so a null list throws.
			if ((i < 0) || (i >= memberFastenings.Count))
				return null;

			// Throws InvalidCastException if a plain MemberFastening was added directly through
			// the list property.
			return (ScabFastening)memberFastenings[i];
		}
		/// <summary>
		/// GetJointFastening
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public ScabFastening GetJointFastening(int i)
		{
			if ((i < 0) || (i >= jointFastenings.Count))
				return null;

			return (ScabFastening)jointFastenings[i];
		}

		#endregion //Getter Methods

		#region Find Methods

		/// <summary>
		/// FindMemberFastening
		/// </summary>
		/// <param name="mbr"></param>
		/// <returns></returns>
		public ScabFastening FindMemberFastening(Member mbr)
		{
			for (int i = 0; i < memberFastenings.Count; i++)
			{
				ScabFastening mbrFastening = (ScabFastening)memberFastenings[i];
				// Matches by reference only, not by ID, and looks only at the first scab; a
				// fastening whose Member2 is mbr is not found.
				if ((mbrFastening.Member == mbr))
					return mbrFastening;
			}
			return null;
		}
		/// <summary>
		/// FindJointFastening
		/// </summary>
		/// <param name="mbr"></param>
		/// <returns></returns>
		public ScabFastening FindJointFastening(Member mbr)
		{
			for (int i = 0; i < jointFastenings.Count; i++)
			{
				ScabFastening mbrFastening = (ScabFastening)jointFastenings[i];
				if ((mbrFastening.Member == mbr))
					return mbrFastening;
			}
			return null;
		}

		#endregion //Find Methods

		/// <summary>
		/// Clear
		/// </summary>
		public void Clear()
		{
			memberFastenings.Clear();
			jointFastenings.Clear();
		}

		/// <summary>
		/// Copies from an instance.
		/// </summary>
		/// <param name="from">The fastenings that is to be copied. If null, nothing is done.
		/// </param>
		public virtual void Copy(ScabFastenings from)
		{
			// The self-check stops Clear from emptying the same list that is being copied.
			if ((from == null) || (this == from))
				return;

			this.MemberFastenings.Clear();
			// Items are cloned, so the two collections share no fastening instances.
			from.MemberFastenings.ForEach(item => this.MemberFastenings.Add((MemberFastening)item.Clone()));
			this.JointFastenings.Clear();
			from.JointFastenings.ForEach(item => this.JointFastenings.Add((MemberFastening)item.Clone()));

		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public virtual object Clone()
		{
			ScabFastenings sf = (ScabFastenings)this.MemberwiseClone();
			// MemberwiseClone shares the list references, so each list is deep-cloned to give the
			// copy its own lists.
			sf.MemberFastenings = this.MemberFastenings == null ? null : Defaults.CloneHelper.DeepClone(this.MemberFastenings);
			sf.JointFastenings = this.JointFastenings == null ? null : Defaults.CloneHelper.DeepClone(this.JointFastenings);
			return sf;
		}

		#endregion //Public Methods/Indexers/Operators
	}
}
