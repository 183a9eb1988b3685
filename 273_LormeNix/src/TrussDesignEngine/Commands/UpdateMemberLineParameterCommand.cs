/*
 * Abstract command whose identifier is fixed to UpdateMemberLineParameter. CanExecute returns both
 * a nullable description of a member line and nullable options to choose from, and Execute takes
 * back only the edited description.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class UpdateMemberLineParameterCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Holds a line type and location, two nullable float parameters, and four IMLine slots.
		/// Each parameter has its own variable and a flag that marks the parameter as a ratio of
		/// member depth.
		/// </summary>
		public struct LineParameterInfo
		{
			public LineType LineType;
			public LineLocn LineLocation;

			public ILineParameterVariable<float> Param1Variable;
			public bool IsParam1RatioOfMemberDepth;
			public float? Param1;

			public ILineParameterVariable<float> Param2Variable;
			public bool IsParam2RatioOfMemberDepth;
			public float? Param2;

			public IMLine Line1;
			public IMLine Line2;
			public IMLine Line3;
			public IMLine Line4;
		}

		/// <summary>
		/// Holds the choices offered alongside the info: two sets of IMLine pairs and a list of
		/// float variables.
		/// </summary>
		public struct LineParameterOptions
		{
			public IEnumerable<Tuple<IMLine, IMLine>> LinesSet1;
			public IEnumerable<Tuple<IMLine, IMLine>> LinesSet2;

			public List<ILineParameterVariable<float>> Variables;
		};

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.UpdateMemberLineParameter; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, out LineParameterInfo? info, out LineParameterOptions? options);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, LineParameterInfo info);
	}
}
