/*
 * A truss frame that also carries custom detail simulation information.
 */
namespace LormeNix.ModeledTruss
{
	public interface IModeledTrussDetail : IModeledTrussFrame
	{
		ICustomDetailSimulatedInformation SimulationDetails { get; }
	}
}
