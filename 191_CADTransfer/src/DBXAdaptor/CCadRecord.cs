/*
 * Holds one integer and one double, with no behaviour.
 */
namespace DBXAdaptor
{
	public class CCADRecord
	{
		public int iValue;
		public double dValue;
	}
}
