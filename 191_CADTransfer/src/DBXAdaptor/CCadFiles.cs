/*
 * Returns n squared; for |n| above 46340 the int product wraps.
 */
namespace DBXAdaptor
{	
	public class CCADFiles
	{
		public int GetNumber(int n)
		{
			return n*n;
		}
	}
}
