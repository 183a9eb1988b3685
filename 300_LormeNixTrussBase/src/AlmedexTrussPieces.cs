/*
 * Generic base for the pieces of a truss: members, plates, fastenings and a variable collection,
 * with typed properties for subclasses and explicit ITrussPieces members for callers that use the
 * interface. Clone makes a memberwise copy and then clones each of those four parts that is not
 * null, so the copy gets its own instances of them. External connections, gussets, repair parts,
 * hinge details and ply-to-ply fasteners are empty or newly created here, and overrides replace
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Pieces;
using LormeNix.Analogs;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.TrussBase
{
    [Serializable]
	public abstract class AlmedexTrussPieces<TMembers, TPlates, TExternalConnections, TFastenings>: ITrussPieces, ICloneable
		where TMembers: AlmedexMemberPieces
		where TPlates: AlmedexPlatedConnections
		where TExternalConnections: AlmedexExternalConnections, new()
        where TFastenings : AlmedexFastenings
    {
		public LormeNix.Pieces.VariableCollection variables { get; set; }

		private TMembers _members;
		public TMembers Members
		{
			get { return _members; }
			set { _members = value; }
		}

		public abstract double LeftTopPitch { get; set; }
		public abstract double RightTopPitch { get; set; }
		public abstract double LeftBottomPitch { get; set; }
		public abstract double RightBottomPitch { get; set; }

		private TPlates _plates;
		public TPlates Plates
		{
			get { return _plates; }
			set { _plates = value; }
		}
		public virtual TExternalConnections ExternalConnections
		{
			// Each get returns a new TExternalConnections instance and the setter ignores its
			// value, so changes made to a returned object are not kept.
			get { return new TExternalConnections(); }
			set { }
		}
		protected virtual IMemberPieces InterfaceMembers
		{
			get { return Members; }
		}
		private TFastenings _fastenings;
		public TFastenings Fastenings
        {
			get { return _fastenings; }
			set { _fastenings = value; }
		}
		public virtual IEnumerable<IPlyToPlyFastening> PlyToPlyFasteners
        {
            get
            {
				return Enumerable.Empty<IPlyToPlyFastening>();
            }
		}

		public virtual TExternalConnections GetExternalConnections(Guid structureId)
		{
			// Ignores structureId in this base and returns the same as ExternalConnections.
			return ExternalConnections;
		}

		public AlmedexTrussPieces()
		{
            // Initialize is virtual, so an override runs here before the subclass constructor
            // body.
            Initialize();
        }

        public virtual void Initialize()
		{
			Members = null;
			variables = null;
			Plates = null;
			Fastenings = null;
		}

		public virtual void Copy(AlmedexTrussPieces<TMembers, TPlates, TExternalConnections, TFastenings> from)
		{

        }


        #region ITrussCombinedPieces Members

        IMemberPieces ITrussPieces.Members
        {
			get { return InterfaceMembers; }
			
		}

		IPlatedConnections ITrussPieces.Plates
        {
            get
            {
				// Returns the field directly, without an overridable hook like the one Members
				// uses.
				return _plates;
            }
        }

        IExternalConnections ITrussPieces.ExternalConnections
        {
            get
            {
				return ExternalConnections;
            }
        }

		IExternalConnections ITrussPieces.GetExternalConnections(Guid structureId)
		{
			return GetExternalConnections(structureId);
		}

        public virtual IEnumerable<IGusset> Gussets
        {
            get
            {
				return Enumerable.Empty<IGusset>();
            }
        }

        public virtual IEnumerable<IRepairPart> RepairGussets
        {
            get
            {
				// An empty IRepairGusset sequence is accepted as IEnumerable<IRepairPart> through
				// interface covariance.
				return Enumerable.Empty<IRepairGusset>();
            }
        }

        public virtual IEnumerable<IRepairScab> RepairScabs
        {
            get
            {
				return Enumerable.Empty<IRepairScab>();
            }
        }

		public virtual IEnumerable<IHingeDetailInfo> HingeDetails
		{
			get
			{
				return Enumerable.Empty<IHingeDetailInfo>();
			}
		}

		#endregion

		public virtual object Clone()
        {
			// MemberwiseClone first copies every field by reference, including subclass fields;
			// the steps below then replace the four shared parts with their own clones.
			AlmedexTrussPieces<TMembers, TPlates, TExternalConnections, TFastenings> trussPieces = (AlmedexTrussPieces<TMembers, TPlates, TExternalConnections, TFastenings>)this.MemberwiseClone();

			//Copy the truss members
			trussPieces.Members = Members is null ? default(TMembers) : (TMembers)Members.Clone();
			    
			//Copy the variables
			trussPieces.variables = this.variables is null ? null : (Pieces.VariableCollection)this.variables.Clone();

			//Copy the plates in case the defaults of the plates are different for the new truss
			trussPieces.Plates = this.Plates is null ? default(TPlates) : (TPlates)this.Plates.Clone();

			//Copy both the structure and plate fastenings.
			trussPieces.Fastenings = this.Fastenings is null ? default(TFastenings) : (TFastenings)this.Fastenings.Clone();

			return trussPieces;
		}
    }
}
