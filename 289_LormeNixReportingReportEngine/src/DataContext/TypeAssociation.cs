/*
 * Names an association whose two ends are data context types; DataTraversalPath chains these
 * through End1 and End2.
 */
namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public class TypeAssociation : Association<DataContextType, DataContextType>
	{
		public TypeAssociation(DataContextType type1, DataContextType type2)
			: base(type1, type2)
		{
		}
	}
}
