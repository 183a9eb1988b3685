/*
 * Stores a set of heel option values, sets their defaults in Initialize, copies them field by
 * field in Copy and duplicates them with a shallow Clone. The class is abstract, so it is used
 * through derived classes, and those may override all three methods.
 */
using System;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Base class for heel options.
	/// </summary>
	[Serializable]
	public abstract class AlmedexHeelOptions : ICloneable
	{

		#region Member variables
		/// <summary>
		/// Each field is read and written only through its matching property, and Initialize and
		/// Copy both cover all nine.
		/// </summary>
		private HeelSolveOption			_solveHeels;
		private bool					_cantileverSingleCut;
		private bool					_cantileverToBearingEdge;
		private bool					_singleCutBottomChord;
		private bool					_leftEndVerticalThroughBottomChord;
		private bool					_rightEndVerticalThroughBottomChord;
		private DefaultHeelType			_reinforcementLocation;
		private DetailedHeelType		_leftHeelType;
		private DetailedHeelType		_rightHeelType;
		#endregion

		#region Initialization
		public AlmedexHeelOptions() 
		{
			// Initialize is virtual, so a derived override runs during this base constructor,
			// before the derived constructor body.
			Initialize();
		}

		/// <summary>
		/// Initializes objects member variables.
		/// </summary>
		public virtual void Initialize()
		{
			// Defaults are both heels solved, every flag off, reinforcement at Shortest and
			// BottomMember at both ends; calling Initialize again resets an existing instance to
			// these values.
			this.SolveHeels = HeelSolveOption.SolveBoth;
			this.CantileverSingleCut = false;
			this.CantileverToBearingEdge = false;
			this.SingleCutBottomChord = false;
			this.LeftEndVerticalThroughBottomChord = false;
			this.RightEndVerticalThroughBottomChord = false;
			this.ReinforcementLocation = DefaultHeelType.Shortest;
			this.LeftHeelType = DetailedHeelType.BottomMember;
			this.RightHeelType = DetailedHeelType.BottomMember;
		}
		#endregion

		#region Properties

		public HeelSolveOption SolveHeels
		{
			get
			{
				return _solveHeels;
			}
			set
			{
				_solveHeels = value;
			}
		}

		public bool CantileverSingleCut
		{
			get
			{
				return _cantileverSingleCut;
			}
			set
			{
				_cantileverSingleCut = value;
			}
		}

		public bool CantileverToBearingEdge
		{
			get
			{
				return _cantileverToBearingEdge;
			}
			set
			{
				_cantileverToBearingEdge = value;
			}
		}

		public bool SingleCutBottomChord
		{
			get
			{
				return _singleCutBottomChord;
			}
			set
			{
				_singleCutBottomChord = value;
			}
		}

		public bool LeftEndVerticalThroughBottomChord
		{
			get
			{
				return _leftEndVerticalThroughBottomChord;
			}
			set
			{
				_leftEndVerticalThroughBottomChord = value;
			}
		}

		public bool RightEndVerticalThroughBottomChord
		{
			get
			{
				return _rightEndVerticalThroughBottomChord;
			}
			set
			{
				_rightEndVerticalThroughBottomChord = value;
			}
		}

		public DefaultHeelType ReinforcementLocation
		{
			get
			{
				return _reinforcementLocation;
			}
			set
			{
				_reinforcementLocation = value;
			}
		}

		public DetailedHeelType LeftHeelType
		{
			get
			{
				return _leftHeelType;
			}
			set
			{
				_leftHeelType = value;
			}
		}

		public DetailedHeelType RightHeelType
		{
			get
			{
				return _rightHeelType;
			}
			set
			{
				_rightHeelType = value;
			}
		}

		#endregion

		#region Copying

		/// <summary>
		/// All nine values are overwritten with those of from; a derived override covers only the
		/// fields it adds unless it also calls this base method.
		/// </summary>
		public virtual void Copy(AlmedexHeelOptions from)
		{
			// A null source or self leaves the object unchanged.
			if(from == null || this == from)
			{
				return;
			}

			this.SolveHeels							= from.SolveHeels;
			this.CantileverSingleCut				= from.CantileverSingleCut;
			this.CantileverToBearingEdge			= from.CantileverToBearingEdge;
			this.SingleCutBottomChord				= from.SingleCutBottomChord;
			this.LeftEndVerticalThroughBottomChord  = from.LeftEndVerticalThroughBottomChord;
			this.RightEndVerticalThroughBottomChord = from.RightEndVerticalThroughBottomChord;
			this.ReinforcementLocation				= from.ReinforcementLocation;
			this.LeftHeelType						= from.LeftHeelType;
			this.RightHeelType						= from.RightHeelType;
		}

		public virtual object Clone()
		{
			// MemberwiseClone keeps the runtime derived type and copies every field as it is, so
			// any reference-type field a derived class adds is shared with the clone.
			return this.MemberwiseClone();
		}

		#endregion

	}
}
