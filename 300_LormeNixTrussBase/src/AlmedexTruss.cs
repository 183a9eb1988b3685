/*
 * Generic base for a truss entity that holds its defaults, information, pieces, bearings, cutting
 * information and analog model under their concrete type parameters and also exposes them through
 * the ITruss interface. Size and pitch properties such as Span, Plies and TopChordPitch read
 * straight from Defaults.Basics, so Defaults must be set before they are used. The public
 * constructor calls the abstract Initialize, while the serialization constructor fills fields
 * through SerializationHelper instead. The design, copy and merge members do nothing or return
 * null here, and subclasses can override them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using LormeNix.Defaults;
using LormeNix.Pieces;
using LormeNix.Analogs;
using LormeNix.EntityTypes;
using LormeNix.Analogs.Analysis;
using LormeNix.Bearings;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// TCG - Truss Core data for generic truss types
    /// </summary>
    [Serializable]
	public abstract class AlmedexTruss<TDefaults, TInformation, TPieces, TBearings, TEndInformation, TCuttingInformation, TAnalogModel, TAnalysisModel> : EntityItem, IAlmedexTruss
		where TDefaults: IAlmedexTrussDefaults
		where TInformation: IAlmedexInformation
		where TPieces: ITrussPieces
		where TBearings: BearingCollection
		where TEndInformation: AlmedexTrussEndInfo
		where TCuttingInformation: AlmedexCuttingInformation<StubData>
		where TAnalogModel: IAnalogModel
		where TAnalysisModel: IAnalysisModel
    {
		#region Properties
		private TDefaults _defaults;
		public TDefaults Defaults
		{
			get { return _defaults; }
			set { _defaults = value; }
		}

		/// <summary>
		/// Gives the Almedex-typed defaults through the interface; ITruss.Defaults exposes the
		/// same field.
		/// </summary>
		IAlmedexTrussDefaults IAlmedexTruss.Defaults => Defaults;

		private TInformation _information;
		public TInformation Information
		{
			get { return _information; }
			set { _information = value; }
		}

		private TPieces _pieces;

        public TPieces Pieces
        {
            get { return _pieces; }
            set { _pieces = value; }
        }
		private TBearings _bearings;
		public TBearings Bearings
		{
			get { return _bearings; }
			set { _bearings = value; }
		}

		private TCuttingInformation _trussModifications;
		public TCuttingInformation Modifications
        {
			get { return _trussModifications; }
			set { _trussModifications = value; }
		}
		private TAnalogModel _analogModel;
        public TAnalogModel AnalogModel
        {
			get { return _analogModel; }
			set { _analogModel = value; }
		}
		public abstract TAnalysisModel AnalysisModel { get; set; }
		
        /// <summary>
        /// Stays null until ConnectingWalls is set, so that getter can return null.
        /// </summary>
        private List<ConnectionDetails> _connectingWalls;

        #region ITrussCore Properties
        protected abstract void Initialize();
		/// <summary>
		/// Backs ITruss.Pieces, so a subclass can expose a different pieces object through the
		/// interface than the typed Pieces property.
		/// </summary>
		protected virtual ITrussPieces InterfacePieces
		{
			get { return Pieces; }
		}
		

		/// <summary>
		/// Uses the Name from the EntityItem base, so lists and debug output show the truss name.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}

		public abstract int NumberOfSplices { get; set; }
		public abstract int NumberOfPureSplices { get; }

		public abstract int NumberOfJoints { get; set; }

		public abstract string Loading { get; }
		public abstract string Description { get; set; }
        public abstract string Family { get; set; }
        public abstract double MaxSpan { get; set; }
        public abstract string PosiStrutType { get; set; }

        public virtual bool HasLeftProfileDetail { get { return false; } }
        public virtual bool HasRightProfileDetail { get { return false; } }
		#endregion
		#endregion
		#region Constructor
		public AlmedexTruss()
		{
			// Initialize is abstract, so this call runs the subclass override before the subclass
			// constructor body; the override must not rely on state set in that body.
			Initialize();
		}

		protected AlmedexTruss(SerializationInfo info, StreamingContext context)
		{
            // This path does not call Initialize; field values come from
            // SerializationHelper.SetFields instead.
            SerializationHelper.SetFields(this, info, context);
        }

		#endregion
		#region IAlmedexTruss Members
		ITrussDefaults ITruss.Defaults
		{
			get { return _defaults; }
		}
		ITrussPieces ITruss.Pieces
		{  
			get { return InterfacePieces; } 
		}
		IBearingCollection ITruss.Bearings
		{
			get { return Bearings; }
		}
		IAnalogModel ITruss.AnalogModel
		{
			get { return AnalogModel; }
		}
		IAnalysisModel ITruss.AnalysisModel
		{
			get { return AnalysisModel; }
		}
		#endregion
		#region IEntityItem Members
		public virtual Guid? MasterID
        {
            get { return null; }
        }

		public virtual EntitySetType SetType
		{
            get { return EntitySetType.None; }
		}

		public virtual int SetNumber
		{
            get { return 0; }
		}

		public virtual Guid? SetDefiningTrussID
		{
            get { return null; }
		}

        #endregion

        /// <summary>
        /// This and the other Basics-based properties dereference _defaults without a null check,
        /// so reading them before Defaults is set throws NullReferenceException.
        /// </summary>
        public float TopChordPitch
        {
            get
            {
                return _defaults.Basics.TopSlope;
            }
        }
        public float BottomChordPitch
        {
            get
            {
                return _defaults.Basics.BottomSlope;
            }
        }
        public float Span
		{
			get
			{
                return _defaults.Basics.Span;
            }
        }
        public int Plies
		{
			get
			{
                return _defaults.Basics.Plies;
            }
        }
		public int Quantity
		{
			get
			{
                return _defaults.Basics.Quantity;
            }
		}
		public int ModelQuantity
		{
			get
			{
                return _defaults.Basics.ModelQuantity;
            }
		}
        ITrussEndInformation ITruss.LeftEnd
        { 
            get
            {
                // Casts Basics to IBasics to reach its end information; the cast throws
                // InvalidCastException if that object does not implement IBasics.
                return ((IBasics)_defaults.Basics).LeftEnd;
            }
        }
        ITrussEndInformation ITruss.RightEnd
        { 
            get
            {
                return ((IBasics)_defaults.Basics).RightEnd;
            }
        }
        ICuttingInformation ITruss.CuttingInformation
        { 
            get
            {
                return Modifications;
            }
        }
        public float Center
        {
            get
            {
                // Center is the Spacing value from the basics.
                return _defaults.Basics.Spacing;
            }
        }

        public bool IsGirder
        {
            // Any nonzero Girder value, such as 1 or 2, makes this true; only 0 means the truss is
            // not a girder.
            get { return this.Defaults.Basics.Girder != 0U; }
        }

        public virtual bool IsDetailRoofPosiTruss
        {
            get { return false; }
        }

        public IEnumerable<ConnectionDetails> ConnectingWalls
        {
          get { return _connectingWalls; }
          // Copies the given sequence into a new list, so later changes to the caller's collection
          // do not appear here; a null value throws ArgumentNullException from the List
          // constructor.
          set { _connectingWalls = new List<ConnectionDetails>(value); }
        }

        public virtual float MaxTopChordSlope()
        {
            // The default upper bound is π/2, about 1.5708; subclasses can override it with a
            // tighter limit.
            return (float)Math.PI/2;
        }

        public virtual ITrussDesignResult DesignResult
        {
            // The value is discarded here and there is no getter; GetDesignResult is the read
            // path.
            set
            {
                return;
            }
        }

        public virtual ITrussDesignResult GetDesignResult(SaveTrussDesignResultMode mode)
        {
            // Returns null for every mode in this base class.
            return null;
        }

        public virtual void ReHydrateDesignDataBuilder(bool fromNoModelFile)
        {
            return;
        }

        /// <summary>
        /// Copy, Merge and MergeTruss do nothing in this base class; ShallowCopy is the only member
        /// here that moves state between trusses.
        /// </summary>
        public virtual void Copy(AlmedexTruss<TDefaults, TInformation, TPieces, TBearings, TEndInformation, TCuttingInformation, TAnalogModel, TAnalysisModel> from)
        {
        }

        public virtual void Merge(AlmedexTruss<TDefaults, TInformation, TPieces, TBearings, TEndInformation, TCuttingInformation, TAnalogModel, TAnalysisModel> from)
        {
        }
        public virtual void MergeTruss(AlmedexTruss<TDefaults, TInformation, TPieces, TBearings, TEndInformation, TCuttingInformation, TAnalogModel, TAnalysisModel> from)
        {
        }

        /// <summary>
        /// Copies references only, so afterwards both trusses share the same defaults, information,
        /// pieces, bearings, modifications and analog model objects, and editing one edits the
        /// other; the connecting walls list and the analysis model are left as they are.
        /// </summary>
        public void ShallowCopy(AlmedexTruss<TDefaults, TInformation, TPieces, TBearings, TEndInformation, TCuttingInformation, TAnalogModel, TAnalysisModel> trussToCopy)
        {
            this._defaults = trussToCopy._defaults;
            this._information = trussToCopy._information;
            this._pieces = trussToCopy._pieces;
            this._bearings = trussToCopy._bearings;
            this._trussModifications = trussToCopy._trussModifications;
            this._analogModel = trussToCopy._analogModel;
            // The EntityItem base then copies its own members.
            base.ShallowCopy(trussToCopy);
        }
    }
}
