/*
 * Declares one operation that reverses a given Structure.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Services
{
	public interface IStructureReverser
	{
		void ReverseStructure(Structure structure);
	}
}
