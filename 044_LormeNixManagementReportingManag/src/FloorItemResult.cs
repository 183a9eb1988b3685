/*
 * Exposes floor items to the report engine through ComponentItemResult and adds no fields or
 * overrides of its own. Its attributes declare the Floor command name, five Include query
 * parameters that start at "True", and the item category. The factory passes the FloorItem data
 * set to the base constructor and then uses the base Create to process the command.
 */
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System.Collections.ObjectModel;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    [CommandName("Floor")]
    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes", InitialValue = "True")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [QueryParameter("IncludePackageConsolidationFields", "QueryParameter_Description_ConsolidatePackage", "QueryParameter_Name_ConsolidatePackage", InitialValue = "True")]
    [CategoryResourceKey("Command_Category_Item")]
    public class FloorItemResult : ComponentItemResult
    {
        public static FloorItemResult CreateFloorItem(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The as cast returns null rather than throwing if ComponentItemResult.Create returns
            // something other than a FloorItemResult.
            return ComponentItemResult.Create(new FloorItemResult(dataProvider, ReportingDataSetsEnum.FloorItem, command), command, schemaOnly, currentDataSelection) as FloorItemResult; 
        }

        /// <summary>
        /// The private constructor only forwards the arguments, so the data set choice made in
        /// CreateFloorItem is the one the base class receives.
        /// </summary>
        private FloorItemResult(ManagementOutputDataProvider dataProvider, ReportingDataSetsEnum reportingDataSet, LormeNixOutputCommand command) : base(dataProvider, reportingDataSet, command)
        {

        }
    }
}
