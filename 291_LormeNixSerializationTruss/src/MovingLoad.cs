/*
 * Describes a moving load tied to a base load case by name: uniform and point magnitudes, load
 * length, begin and end locations, a move distance, a live-load flag, an apply option, point-load
 * and paired-point-load flags with the distance between the pair, and user-defined DOL values for
 * dry lumber and nails. Every numeric and flag field is nullable and may be absent on its own.
 * Nothing here checks that BeginLoc is below EndLoc, or that the pair distance is set when
 * IsPointLoadPair is true.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MovingLoad
	{
		public string BaseLoadCaseName
		{
			get;
			set;
		}

		public System.Nullable<double> UniformLoad
		{
			get;
			set;
		}

		public System.Nullable<double> PointLoad
		{
			get;
			set;
		}

		public System.Nullable<double> LoadLength
		{
			get;
			set;
		}

		public System.Nullable<double> BeginLoc
		{
			get;
			set;
		}

		public System.Nullable<double> EndLoc
		{
			get;
			set;
		}

		public System.Nullable<double> MoveDistance
		{
			get;
			set;
		}

		public System.Nullable<bool> LiveLoad
		{
			get;
			set;
		}

		public System.Nullable<MovingLoadApplyEnum> MovingLoadApplyOption
		{
			get;
			set;
		}

		public System.Nullable<bool> IsPointLoad
		{
			get;
			set;
		}

		public System.Nullable<bool> IsPointLoadPair
		{
			get;
			set;
		}

		public System.Nullable<double> DistBetweenTwoPntLoads
		{
			get;
			set;
		}

		public System.Nullable<double> UserDefinedDryLumberDOL
		{
			get;
			set;
		}

		public System.Nullable<double> UserDefinedNailDOL
		{
			get;
			set;
		}

		public MovingLoad()
		{
		}

		/// <summary>
		/// Assigns all fourteen arguments one-to-one in declaration order; passing null for any
		/// nullable argument leaves that property unset.
		/// </summary>
		public MovingLoad(string baseLoadCaseName, System.Nullable<double> uniformLoad, System.Nullable<double> pointLoad, System.Nullable<double> loadLength, System.Nullable<double> beginLoc, System.Nullable<double> endLoc, System.Nullable<double> moveDistance, System.Nullable<bool> liveLoad, System.Nullable<MovingLoadApplyEnum> movingLoadApplyOption, System.Nullable<bool> isPointLoad, System.Nullable<bool> isPointLoadPair, System.Nullable<double> distBetweenTwoPntLoads, System.Nullable<double> userDefinedDryLumberDOL, System.Nullable<double> userDefinedNailDOL)
		{
			this.BaseLoadCaseName = baseLoadCaseName;
			this.UniformLoad = uniformLoad;
			this.PointLoad = pointLoad;
			this.LoadLength = loadLength;
			this.BeginLoc = beginLoc;
			this.EndLoc = endLoc;
			this.MoveDistance = moveDistance;
			this.LiveLoad = liveLoad;
			this.MovingLoadApplyOption = movingLoadApplyOption;
			this.IsPointLoad = isPointLoad;
			this.IsPointLoadPair = isPointLoadPair;
			this.DistBetweenTwoPntLoads = distBetweenTwoPntLoads;
			this.UserDefinedDryLumberDOL = userDefinedDryLumberDOL;
			this.UserDefinedNailDOL = userDefinedNailDOL;
		}
	}
}
