/*
 * Declares three duplicate-entity filters that differ only in the fixed Guid and data context type
 * they pass to the DuplicateEntityFilter base: one for trusses, one for walls and one for wood
 * walls.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.Filters
{
	class TrussDuplicateFilter : DuplicateEntityFilter 
	{
	    /// <summary>
	    /// Each class keeps its own static Guid and passes it to the base constructor together with
	    /// its context type.
	    /// </summary>
	    static readonly Guid id = new Guid("FAE10DFE-E189-4CC0-8046-7AE5C588E66B");

        public TrussDuplicateFilter() : base(id, DataContextType.Truss)
        {
        }
    }

    class CommonWallDuplicateFilter : DuplicateEntityFilter
    {
        static readonly Guid id = new Guid("E5A41232-2BE8-4E3B-A96A-660AA268938D");

        public CommonWallDuplicateFilter() : base(id, DataContextType.Wall)
        {
        }
    }

    class WoodWallDuplicateFilter : DuplicateEntityFilter
    {
        static readonly Guid id = new Guid("ADCBD276-F704-4072-949B-4B43CF06B9DA");

        public WoodWallDuplicateFilter(): base(id, DataContextType.WoodWall)
        {
            
        }
    }
}
