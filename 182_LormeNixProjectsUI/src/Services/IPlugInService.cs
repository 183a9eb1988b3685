/*
 * Exposes availability flags and getters for the model and engineering application plug-ins. Each
 * getter takes a useAlternateDesignPath flag.
 */
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.ModelApp.Interfaces;

namespace LormeNix.Projects.UI.Services
{
	public interface IPlugInService
	{
		bool IsModelApplicationPlugInAvailable { get; }
		
		bool IsEngineeringApplicationPlugInAvailable { get; }
		
		IEngineeringApp GetEngineeringApplicationPlugIn(bool useAlternateDesignPath);
		
		IModelApp GetModelApplicationPlugIn(bool useAlternateDesignPath);
	}
}
