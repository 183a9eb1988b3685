/*
 * Abstract command whose identifier is fixed to EditMovingLoads. CanExecute hands out a list of
 * display load properties, NewMovingLoadProperties builds one more entry, optionally from existing
 * loading data, and Execute takes the whole list.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditMovingLoadsCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditMovingLoads; }
		}

		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, out List<DisplayLoadProperties> dispPropList);
		public abstract DisplayLoadProperties NewMovingLoadProperties(IModeledTrussFrame modeledTruss, PropertiesBase loadingData = null);
		public abstract bool Execute(IModeledTrussFrame modeledTruss, List<DisplayLoadProperties> dispPropList);
	}
}
