/*
 * Result of checking an external connector, as GetConnectorStatus returns it; Passed is the zero
 * value.
 */
using LormeNix.Pieces;

namespace LormeNix.ModeledTruss
{
	public enum ExternalConnectionStatus
	{
		Passed,
		FailedGeomtry,
		FailedLoading,
		FailedGeometryAndLoading,
		HFIC,
		NotApplicable
	}
}
