using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Structure.Reporting.ContextConversion
{
	/// <summary>
	/// The report contexts the structure provider exchanges with the management provider: a job, and
	/// a component that stands for an unknown end, an entity or a frame item.
	/// </summary>
	public static class StructureContextType
	{
		public const DataContextType Job = DataContextType.Job;
		public const DataContextType Component = DataContextType.Component;
		public const DataContextType EndUnknown = DataContextType.EndUnknown;
		public const DataContextType Entity = DataContextType.Entity;
		public const DataContextType FrameItem = DataContextType.FrameItem;
	}
}
