using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Infrastructure.BC;
using System;

namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
	///<summary>This class represents a collection of the Processed Material CommonData for Exception reporting purposes.</summary>
	public class ProcessedMaterialBC : RootEntityBC<MaterialPiece>
	{
    public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
    {
			// The only valid parent type for children of any master container is MaterialPiece
			// itself, whatever type is passed in.
			return new Type[]{(typeof(LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.MaterialPiece))};
    }
		#region Constructor(s)

		public ProcessedMaterialBC()
		{
		}

		#endregion //Constructor(s)

	}

}
