/*
 * Defines the "Wall" item report command, a ComponentItemResult fixed to the wall data set. It
 * declares six query parameters, each with initial value "True", for labor work types, tracking
 * points, wood wall component types, model entity properties, user-defined fields and package
 * consolidation fields. CreateWallItem builds the instance and passes it, with the command, schema
 * flag and selection, to the inherited Create.
 */
using System.Collections.ObjectModel;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{

    //Output Command Name
    [CommandName("Wall")]

    [QueryParameter("IncludeLaborWorkTypes", "QueryParameter_Description_LaborWorkTypes", "QueryParameter_Name_LaborWorkTypes", InitialValue = "True")]
    [QueryParameter("IncludeTrackingPoints", "QueryParameter_Description_TrackingPoints", "QueryParameter_Name_TrackingPoints", InitialValue = "True")]
    [QueryParameter("IncludeWoodWallComponentTypes", "QueryParameter_Description_WoodWallComponentTypes", "QueryParameter_Name_WoodWallComponentTypes", InitialValue = "True")]
    [QueryParameter("IncludeModelEntityProperties", "QueryParameter_Description_ModelEntityProperties", "QueryParameter_Name_ModelEntityProperties", InitialValue = "True")]
    [QueryParameter("IncludeUserDefinedFields", "QueryParameter_Description_UserDefinedFields", "QueryParameter_Name_UserDefinedFields", InitialValue = "True")]
    [QueryParameter("IncludePackageConsolidationFields", "QueryParameter_Description_ConsolidatePackage", "QueryParameter_Name_ConsolidatePackage", InitialValue = "True")]

    //Category
    [CategoryResourceKey("Command_Category_Item")]

    public class WallItemResult : ComponentItemResult
    {

        public static WallItemResult CreateWallItem(ManagementOutputDataProvider dataProvider, LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            // The inherited Create is cast back with `as`, which yields null if the object it
            // returns is not a WallItemResult.
            return Create(new WallItemResult(dataProvider, ReportingDataSetsEnum.eWall, command), command, schemaOnly, currentDataSelection) as WallItemResult;
        }

        /// <summary>
        /// Private, so CreateWallItem is the way in and eWall is always the data set handed to the
        /// base constructor.
        /// </summary>
        private WallItemResult(ManagementOutputDataProvider dataProvider, ReportingDataSetsEnum reportingDataSet, LormeNixOutputCommand command)
            : base(dataProvider, reportingDataSet, command)
        {
        }
    }
}
