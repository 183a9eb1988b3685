/*
 * Bit flags for connector solutions, where TopFlange|Reversed equals 5 and zero means Undefined.
 */
using System;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	[Flags]
	public enum ConnectorSolutionType
	{
		Undefined = 0,
		TopFlange = 0x01,
		FaceMount = 0x02,
		Reversed = 0x04,
	}
}
