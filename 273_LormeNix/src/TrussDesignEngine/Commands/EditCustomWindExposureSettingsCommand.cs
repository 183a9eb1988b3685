using System.Collections.Generic;

using LormeNix.DisplayProperties;
using LormeNix.Pieces;
using LormeNix.ModeledTruss;
using LormeNix.Foundation.Units;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to edit the Custom Wind Exposure Settings Information for the modeled truss entity.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class EditCustomWindExposureSettingsCommand : TrussDesignEngineCommand
	{
		#region Elements

		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.EditCustomWindExposureSettings; } }

		#endregion // Elements

		#region Methods

		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Custom Wind Exposure Settings Info to edit.</param> 
		/// <param name="dispPropList">The correct display property for the modeled truss.</param>
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss, out List<DisplayLoadProperties> dispPropList);

		/// <summary>
		/// Creates a new set of Customs Wind Exposure Settings Properties for a model truss
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Custom Wind Exposure Settings Info to edit.</param>
		/// <param name="loadingData">Parameters to compute properties.</param>
		/// <returns>A new set of Custom Wind Exposure Settings Properties.</returns>
		public abstract DisplayLoadProperties NewCustomWindExposureSettingsProperties(IModeledTrussFrame modeledTruss, PropertiesBase loadingData = null);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the Wind Exposure Settings Info to edit.</param> 
		/// <param name="dispPropList">The new value for the Custom Wind Exposure Settings properties.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTruss, List<DisplayLoadProperties> dispPropList);

		/// <summary>
		/// Will it be possible with the chosen settings to show overhang wind exposure settings.
		/// </summary>
		public virtual bool OverhangExposureSettingsShown() { return false; }

		#endregion // Methods
	}
}
