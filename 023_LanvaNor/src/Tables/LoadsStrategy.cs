using QualaRio.Utils;
using LanvaNor.Converters;
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanvaNor.Tables
{
    public abstract class LoadsStrategy : TableStrategy
    {
        /// <summary>
        /// When true, a parent whose children are all DistributedRoof is drawn as one row instead
        /// of being split into its children.
        /// </summary>
        public bool isSimpleHip;

        /// <summary>
        /// Must be set before DisplayTable, which replaces it with a sorted list on each call.
        /// </summary>
        public List<GenericLoad> Loads { get; set; }
        public LoadDurationFactorsInput DurationFactors { get; set; }

        /// <summary>
        /// Displays the load table 
        /// </summary>
        /// <param name="table">The table object to display the data on</param>
        public override void DisplayTable(Table table)
        {
            // An empty list produces no header and no rows.
            if (Loads.Count > 0)
            {
                // The header creates the columns, so it must run before any AddLoadRow call
                // indexes cells.
                DisplayHeader(table);

                Loads = Loads.OrderBy(l => l.load.loadID).ToList();

                foreach (GenericLoad loadType in Loads)
                {
                // A load without a valid component for the region is skipped, together with all of
                // its children.
                if (LanvaNor.Utils.LoadUtils.HasValidComponent(loadType, ReportGeneralInformation.IsUS))
                {
                    if (loadType.loadColl.Count == 0 || (isSimpleHip && loadType.loadColl.All(l => l.loadType == GenericLoadType.DistributedRoof)))
                    {
                        AddLoadRow(table, loadType);
                    }
                    else
                    {
                        // The parent itself gets no row here; only children that pass the same
                        // validity check do.
                        foreach (GenericLoad gl_load in loadType.loadColl)
                        {
                            if (LanvaNor.Utils.LoadUtils.HasValidComponent(gl_load, ReportGeneralInformation.IsUS))
                            {
                                AddLoadRow(table, gl_load);
                            }
                        }
                    }
                }
                    
                   
                }
            }
        }

        protected abstract void AddLoadRow(Table body, GenericLoad loadType);

        /// <summary>
        /// Writes load values from columnIndex: transverse, axial, windward and windward
        /// directional, then torsional for US only. At index 7 these land in columns 7 to 10, and
        /// 11 for US. Called with isEndValue true after a false call, it adds a second paragraph to
        /// each of those cells.
        /// </summary>
        protected void AddComponentsToRow(Row row, Load load, GenericLoadType loadType, bool isEndValue, int columnIndex)
        {
            row[columnIndex].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.TRANSVERSE, loadType, ReportGeneralInformation.IsMetric, isEndValue));
            row[columnIndex + 1].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.AXIAL, loadType, ReportGeneralInformation.IsMetric, isEndValue));
            Paragraph windUnbalacedParagraph = row[columnIndex + 2].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.WINDWARD, loadType, ReportGeneralInformation.IsMetric, isEndValue));
            Paragraph windDirpaaraph = row[columnIndex + 3].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.WINDWARD_DIRECTIONAL, loadType, ReportGeneralInformation.IsMetric, isEndValue));
            if (ReportGeneralInformation.IsUS)
            {
                row[columnIndex + 4].AddParagraph(UnitUtils.GetLoadComponent(load, LoadComponentTypeEnum.TORSIONAL, loadType, ReportGeneralInformation.IsMetric, isEndValue));
            }

            // Only the first snow-unbalanced or directional-wind component is used. Its value is
            // appended as text to the windward paragraph (snow unbalanced) or the
            // windward-directional paragraph, so two values share one cell.
            LoadComponent loadComponent = load.loadComponentColl.FirstOrDefault(x => QualaRio.Utils.LoadUtils.IsSnowUnbalanced(x.loadComponentTypeEnum)
                                                                                        || QualaRio.Utils.LoadUtils.IsDirectionalWind(x.loadComponentTypeEnum));
            if (loadComponent != null)
            {
                string componentValue =
                    UnitUtils.GetLoadComponent(load, loadComponent.loadComponentTypeEnum, loadType, ReportGeneralInformation.IsMetric, isEndValue);
                if (QualaRio.Utils.LoadUtils.IsSnowUnbalanced(loadComponent.loadComponentTypeEnum))
                {
                    windUnbalacedParagraph.AddText(componentValue);
                }
                else if (QualaRio.Utils.LoadUtils.IsDirectionalWind(loadComponent.loadComponentTypeEnum))
                {
                    windDirpaaraph.AddText(componentValue);
                }
            }
        }

        /// <summary>
        /// Gets the location of the load
        /// </summary>
        /// <param name="sideLoadLocation">Side load occurance</param>
        /// <returns>path of the load</returns>
        public string GetLocationsType(SideLoadTypeEnum sideLoadLocation)
        {
            // Any side type other than these three yields an empty cell.
            switch (sideLoadLocation)
            {
                case SideLoadTypeEnum.BACKSIDE:
                    return Resources.Web.BACK;

                case SideLoadTypeEnum.FRONTSIDE:
                    return Resources.Web.FRONT;

                case SideLoadTypeEnum.TOP:
                    return Resources.Web.TOP;

                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns desc with at most one space inserted after a '-' or '+', so a long description
        /// gets a break point. If nothing fits, desc is returned unchanged.
        /// </summary>
        internal string WrapLoadDescription(string desc, double columnSize, Font font)
        {
            double textSize = LanguageUtils.GetTextSize(desc, font);
            // Keeps 6.5 of the width in reserve before comparing it with the text width.
            columnSize -= 6.5;
            if (textSize > columnSize)
            {
                int endIndex = desc.Length - 1;
                int i;
                // Searches backwards for the rightmost '-' or '+' whose prefix fits. For
                // "ABC-DEF+GHI" it first tries "ABC-DEF+"; if that is too wide, it tries "ABC-",
                // and if that fits it returns "ABC- DEF+GHI". A separator at index 0 is never
                // used.
                while ((i = desc.LastIndexOfAny("-+".ToCharArray(), endIndex - 1))
                       > 0)
                {
                    if (LanguageUtils.GetTextSize(desc.Substring(0, i + 1), font) < columnSize)
                    {
                        return desc.Insert(i + 1, " ");
                    }

                    endIndex = i;
                }
            }

            return desc;
        }
    }
}
