/*
 * Holds modeled trusses under a container ID. It returns one truss by ID, all of them or only the
 * buildable ones, and exposes a recursive invalidation flag.
 */
using LormeNix.Analogs;
using LormeNix.Common.BusinessEntities;
using LormeNix.FramingModel;
using System;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{	
	public interface IModeledTrussContainer
	{
		IModeledTruss GetModeledTruss(Guid modeledTrussId);
		IEnumerable<IModeledTruss> AllModeledTrusses();

		IEnumerable<IModeledTruss> GetAllBuildableModelTrusses();
		Guid ContainerId { get; }
		bool InvalidateTrussesRecursively { get; }
	}
}
