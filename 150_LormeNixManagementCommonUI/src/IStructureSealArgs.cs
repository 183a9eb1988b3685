/*
 * A read-only bundle for a structure sent for seal: its items, structure id, design program type,
 * model file path, job name and number, and selected library.
 */
namespace LormeNix.Management.Common.UI
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Common.BusinessEntities;
	using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

	public interface IStructureSealArgs
	{
		IEnumerable<Item> SendForSealItems { get; }

		Guid StructureId { get; }
		
		ModelType DesignProgramType { get; }
		DirectoryPath ModelFilePath { get; }
		string JobName { get; }
		string JobNumber { get; }
		string SelectedLibrary { get; }
	}
}
