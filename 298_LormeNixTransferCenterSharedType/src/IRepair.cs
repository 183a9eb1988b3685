/*
 * Repair entry exposing a PDF path, copyable from another IRepair.
 */
#region Using Directives


#endregion

namespace LormeNix.TransferCenter.SharedTypes
{
	public interface IRepair : ICopyFrom<IRepair>
	{
		string PdfPath { get; }
	}
}
