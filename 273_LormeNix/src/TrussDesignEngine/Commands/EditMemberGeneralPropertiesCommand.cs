/*
 * Abstract command whose identifier is fixed to EditMemberGeneralProperties that passes member
 * settings as one struct. CanExecute returns the struct as a nullable out value, and Execute takes
 * it back.
 */
using System;
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditMemberGeneralPropertiesCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// The nullable fields let each setting be absent. AnalysisTypeOptions holds the choices
		/// that sit alongside the selected AnalysisType string.
		/// </summary>
		public struct MemberGeneralParametersInfo
		{
			public int? PartNumber;
			public bool? GableStud;
			public bool? Filler;

			public bool? OverrideAnalysisType;
			public List<String> AnalysisTypeOptions;
			public String AnalysisType;
		}

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditMemberGeneralProperties; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember member, out MemberGeneralParametersInfo? info);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember member, MemberGeneralParametersInfo info);
	}
}
