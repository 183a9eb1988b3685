/*
 * Declares primary and secondary data context types, each nullable so either can be unset, plus a
 * context descriptor.
 */
using LormeNix.Reporting.ReportEngine.DataContext;


namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IDesignContextController
	{
		MementoContextTypesDescriptor ContextDescriptor { get; }
		
		DataContextType? PrimaryContextType { get; set; }
		DataContextType? SecondaryContextType { get; set; }

		void RefreshSupportedContextTypes();
	}
}
