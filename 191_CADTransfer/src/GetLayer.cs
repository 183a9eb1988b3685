/*
 * Holds an array of entity records, which the empty constructor leaves null.
 */
using CADTransfer;

class GetLayer
{
	unsafe CADEntityRecord[] recs;
	
	public GetLayer()
	{
	}
}
