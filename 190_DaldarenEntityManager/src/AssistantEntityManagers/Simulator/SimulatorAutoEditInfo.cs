/*
 * Bundles display properties, a dialog-suppression provider and a simulator container, exposing
 * the container's ID and the provider's lease.
 */
using Daldaren.ServiceInterfaces;

namespace AssistantEntityManagers.Simulator;

public class SimulatorAutoEditInfo
{
	#region Fields
	public readonly LormeNix.DisplayProperties.IDisplayProperties Library;
	private readonly IProvideLibraryDialogSuppression LeaseProperties;
	public readonly IDisplayInSimulatorContainer Template;
	#endregion
	#region Properties
	/// <summary>
	/// Read from Template on each access; a null template makes this throw.
	/// </summary>
	public System.Guid ID { get { return Template.ID; } }
	/// <summary>
	/// Fetched from the provider on every read rather than stored here.
	/// </summary>
	public ILibraryDialogSuppressionLease LibraryDialogSuppressionLease { get { return LeaseProperties.LibraryDialogSuppressionLease; } }
	#endregion
	#region Constructors
	public SimulatorAutoEditInfo(IProvideLibraryDialogSuppression leaseProperties, LormeNix.DisplayProperties.IDisplayProperties libraryProps, IDisplayInSimulatorContainer template)
	{
		Library = libraryProps;
		LeaseProperties = leaseProperties;
		Template = template;
	}
	#endregion
}
