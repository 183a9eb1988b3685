/*
 * Abstract command whose identifier is fixed to EditReferenceLineGeneralProperties that passes
 * reference line settings as one struct. CanExecute returns the struct as a nullable out value,
 * and Execute takes it back.
 */
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditReferenceLineGeneralPropertiesCommand : TrussDesignEngineCommand
	{
		/// <summary>
		/// Every field is nullable, so each setting can carry no value. The struct itself is also
		/// nullable in CanExecute's out parameter, so the whole struct can be missing as well.
		/// </summary>
		public struct ReferenceLineGeneralParametersInfo
		{
			public bool? TopChordDimensionLine;
			public bool? BottomChordDimensionLine;
			public HorizontalDimensionOriginEnum? HorizontalDimensionOrigin;
		}

		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditReferenceLineGeneralProperties; }
		}

		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussMember referenceLine, out ReferenceLineGeneralParametersInfo? info);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussMember referenceLine, ReferenceLineGeneralParametersInfo info);
	}
}
