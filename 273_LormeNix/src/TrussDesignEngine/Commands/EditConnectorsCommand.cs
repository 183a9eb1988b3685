using System.Collections.Generic;

using LormeNix.ModeledTruss;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;
using LormeNix.Pieces;

namespace LormeNix.TrussDesignEngine.Commands
{
	/// <summary>
	/// A command to edit a connector.
	/// </summary>
	[AutoXsdGen.DisplayTreeRecurse(XsdGenAttributes.All)]
	public abstract class EditConnectorsCommand : TrussDesignEngineCommand
	{
		#region Elements
	
		/// <summary>
		/// As represented by this command.
		/// </summary>
		public sealed override TrussDesignEngineCommandIdentifier CommandID { get { return TrussDesignEngineCommandIdentifier.EditConnectors; } }
	
		#endregion // Elements
	
		#region Methods
	
		/// <summary>
		/// Determines whether the truss upon which this command is invoked is in a state that allows this command be executed.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the applied connection.</param> 
		/// <returns>True if the current truss is in a valid state for executing this command. False, otherwise.</returns>
		public abstract bool CanExecute(IModeledTrussFrame modeledTruss);

		/// <summary>
		/// Executes the command
		/// </summary>
		/// <param name="modeledTrussFrame">The modeled truss which contains the applied connection.</param> 
		/// <param name="externalConnectionInfo">The applied connector to edit.</param>
		/// <param name="displayProperties">The new values for the connector.</param>
		/// <returns>True if command completes normally. False, otherwise.</returns>
		public abstract bool Execute(IModeledTrussFrame modeledTrussFrame, IExternalConnectionInfo externalConnectionInfo, IDisplayProperties displayProperties);

		/// <summary>
		/// Gets the display properties.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the applied connection.</param>
		/// <param name="connectionInfo">The applied connector to edit.</param>
		/// <returns>Returns the display propertires to edit.</returns>
		public abstract IDisplayProperties GetDisplayProperties(IModeledTrussFrame modeledTruss, IExternalConnectionInfo connectionInfo);

		/// <summary>
		/// Gets the display properties.
		/// </summary>
		/// <param name="trussConnectorMap">The selected connectors</param>
		/// <param name="fullMerge">Display properties that prepopulate </param>
		/// <returns>Returns the display propertires to edit.</returns>
		public abstract IDisplayProperties GetDisplayProperties(Dictionary<IModeledTrussFrame, List<IExternalConnectionInfo>> trussConnectorMap, bool fullMerge);

		/// <summary>
		/// Gets the provider of the external connection info.
		/// </summary>
		/// <param name="modeledTruss">The modeled truss which contains the applied connection.</param>
		/// <param name="connectionInfo">The applied connector.</param>
		/// <returns>The provider, or null if there is none.</returns>
		public virtual IExternalConnectionInfoProvider GetExternalConnectionInfoProvider(IModeledTrussFrame modeledTruss, IExternalConnectionInfo connectionInfo) { return null; }
	
		#endregion // Methods
	}
}
