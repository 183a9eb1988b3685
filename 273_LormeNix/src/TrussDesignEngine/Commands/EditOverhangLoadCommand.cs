/*
 * Abstract command whose identifier is fixed to EditOverhangLoad. CanExecute hands out a list of
 * display load properties, NewOverhangLoadProperties builds one more entry, optionally from
 * loading data, and Execute takes the whole list. CanContainGableOverhangLoad is a separate yes/no
 * query on the frame.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;

namespace LormeNix.TrussDesignEngine.Commands
{
	public abstract class EditOverhangLoadCommand : TrussDesignEngineCommand
	{
		public sealed override TrussDesignEngineCommandIdentifier CommandID
		{
			get { return TrussDesignEngineCommandIdentifier.EditOverhangLoad; }
		}

		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, out List<DisplayLoadProperties> dispPropList);
		public abstract DisplayLoadProperties NewOverhangLoadProperties(IModeledTrussFrame modeledTruss, PropertiesBase loadingData = null);
		public abstract bool Execute(IModeledTrussFrame modeledTruss, List<DisplayLoadProperties> dispPropList);
		public abstract bool CanContainGableOverhangLoad(IModeledTrussFrame modeledTruss);
	}
}
