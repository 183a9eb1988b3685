/*
 * Handlers for the New and Delete buttons on the transfer beam loading display list. The add
 * handler passes the frame and truss list given at construction to the edit command to create a
 * new loading. The static delete handler removes a loading from its parent list. Each handler also
 * re-sorts and renumbers the list's child names when it changes the list.
 */
using System.Collections.Generic;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;
using Daldaren.Engineering;
using Daldaren.Shared;

namespace Daldaren.ServiceManager.TrussDesignEngine.Properties
{
	public class TransferBeamLoadingPropertiesActions
	{
		private IModeledTrussFrame _modeledTrussFrame;

		private List<IModeledTrussFrame> _modeledTrusses;

		/// <summary>
		/// With this constructor, the frame and truss list stay null and are passed to
		/// NewLoadProperties as null.
		/// </summary>
		public TransferBeamLoadingPropertiesActions()
		{
		}

		public TransferBeamLoadingPropertiesActions(IModeledTrussFrame modeledTrussFrame, List<IModeledTrussFrame> modeledTrusses)
		{
			_modeledTrussFrame = modeledTrussFrame;
			_modeledTrusses = modeledTrusses;
		}

		internal void AddLoadingPropertySet(IDisplayProperties selectedObject, IDisplayProperties container)
		{
			// Does nothing when the edit command is unavailable or the selected object is not a
			// transfer beam loading display collection.
			if (!(TrussDesignEngineUtility.Engine.GetCommand<EditTransferBeamLoadingCommand>((TrussDesignEngineCommandIdentifier)206) is EditTransferBeamLoadingCommand editTransferBeamLoadingCommand))
			{
				return;
			}
			DisplayTransferBeamLoadingPropertiesCollection displayTransferBeamLoadingPropertiesCollection = selectedObject as DisplayTransferBeamLoadingPropertiesCollection;
			DisplayLoadProperties displayLoadProperties = null;
			if (displayTransferBeamLoadingPropertiesCollection != null)
			{
				displayLoadProperties = editTransferBeamLoadingCommand.NewLoadProperties(_modeledTrussFrame, _modeledTrusses, null);
			}
			if (displayTransferBeamLoadingPropertiesCollection != null && displayLoadProperties != null)
			{
				// The command is called again with the new loading's base properties, and its
				// return value is not used.
				editTransferBeamLoadingCommand.NewLoadProperties(_modeledTrussFrame, _modeledTrusses, ((DisplayPropertiesBase)displayLoadProperties).GetBaseProperties());
				displayLoadProperties.ParentContainer = displayTransferBeamLoadingPropertiesCollection;
				((DisplayPropertiesCollection)displayTransferBeamLoadingPropertiesCollection).Add(displayLoadProperties);
				// Names are sorted and renumbered before ItemAdded runs, so the notification sees
				// the final order.
				displayTransferBeamLoadingPropertiesCollection.UpdateAndSortChildrenNames();
				((DisplayPropertiesBase)displayTransferBeamLoadingPropertiesCollection).ItemAdded(displayLoadProperties);
			}
		}

		internal static void DeleteLoadingPropertySet(IDisplayProperties selectedObject, IDisplayProperties container)
		{
			// Ignores objects that are not DisplayLoadProperties, and loadings whose
			// ParentContainer is not a transfer beam loading display collection.
			if (!(selectedObject is DisplayLoadProperties))
			{
				return;
			}
			DisplayLoadProperties displayLoadProperties = (DisplayLoadProperties)selectedObject;
			if (displayLoadProperties.ParentContainer is DisplayTransferBeamLoadingPropertiesCollection displayTransferBeamLoadingPropertiesCollection)
			{
				((DisplayPropertiesCollection)displayTransferBeamLoadingPropertiesCollection).Remove(selectedObject);
				((DisplayPropertiesBase)displayTransferBeamLoadingPropertiesCollection).ItemDeleted(displayLoadProperties);
				displayTransferBeamLoadingPropertiesCollection.UpdateAndSortChildrenNames();
			}
		}
	}
}
