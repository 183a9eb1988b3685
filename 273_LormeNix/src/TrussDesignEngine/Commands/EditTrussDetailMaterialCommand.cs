/*
 * Abstract command whose identifier is fixed to EditTrussDetailMaterialCommand that pairs member
 * entity types of a truss detail with materials. CanExecute returns the dictionary, and Execute
 * takes one back.
 */
using System.Collections.Generic;
using LormeNix.Analogs;
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditTrussDetailMaterialCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditTrussDetailMaterialCommand; }
		}

		/// <summary>
		/// Because the keys are entity types, the dictionary holds at most one material for each
		/// type.
		/// </summary>
		public abstract bool CanExecute(IModeledTrussFrame trussFrame, ITrussDetail trussDetail, out Dictionary<EntityTypeMember, ITrussMemberMaterial> entityTypeMemberMaterials);
		public abstract bool Execute(IModeledTrussFrame trussFrame, ITrussDetail trussDetail, Dictionary<EntityTypeMember, ITrussMemberMaterial> entityTypeMemberMaterials);
	}
}
