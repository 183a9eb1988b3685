/*
 * Sorts drawables into member categories and passes those whose category is not named in the
 * configured value. The configured value lists the categories to leave out, separated by
 * OfsContextManager.ConfigurationDelimiter. Reportable members are matched by their
 * MemberProblemReportType. Other drawables are handled only through the single-member category and
 * must have a visible elevation drawing. The static ValidMemberTypeDrawable, also called by
 * AdditionalDrawablesFilter, screens out drawables hidden in elevation and those assignable to the
 * types in InvalidDrawableTypes.
 */
using EntityIFC;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;
using Daldaren.Entity;
using Daldaren.Entity.AutoDimension;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials.Elements;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    public class MemberTypeFilter : BaseMultiSelectionFilter
    {
        /// <summary>
        /// Static, so the localized name is read once when the type is first used and is shared by
        /// all instances.
        /// </summary>
        private static String filterName = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_Name);

        /// <summary>
        /// Localized category texts. ValidItem compares configured entries against these with exact
        /// string equality.
        /// </summary>
        private String headerType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_HeaderMember);
        private String horizontalType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_HorizontalMember);
        private String slopedType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_SlopedMember);
        private String verticalType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_VerticalMember);
        private String wallType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_Walls);
        private String singleMemberType = ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberFilter_SingleMember);

        /// <summary>
        /// All categories in a fixed order, filled by the constructor. The list drives both the
        /// choice list and the set of categories left after the configured ones are removed.
        /// </summary>
        private List<String> viewableMemberTypes = new List<String>();

        /// <summary>
        /// Built once on first access and shared by every instance. It is checked with
        /// IsAssignableFrom, so subtypes and implementers are rejected too.
        /// </summary>
        private static List<Type> _invalidDrawableTypes;
        private static List<Type> InvalidDrawableTypes
        {
            get
            {
                if (_invalidDrawableTypes == null)
                {
                    _invalidDrawableTypes = new List<Type>();
                    _invalidDrawableTypes.Add(typeof(IAnnotationTool));
                    _invalidDrawableTypes.Add(typeof(ILabel));
                    _invalidDrawableTypes.Add(typeof(IAutoDimensionContainer));
                    _invalidDrawableTypes.Add(typeof(IDimension));
                    _invalidDrawableTypes.Add(typeof(ICADTool));
                    _invalidDrawableTypes.Add(typeof(IElementEntity));
                    _invalidDrawableTypes.Add(typeof(IFCEntityContainer));
                    _invalidDrawableTypes.Add(typeof(LormeNix.ModeledTruss.Details.ITrussDetail));
                    _invalidDrawableTypes.Add(typeof(TrussDesignDetail));
                    _invalidDrawableTypes.Add(typeof(ILayeringEntity));
                }

                return _invalidDrawableTypes;
            }
        }

        public MemberTypeFilter()
            :base(new Guid("83D59AD9-79C4-4882-9886-D86CE17B33F5"), filterName, DataContextType.ServiceInterfacesIDraw)
        {
            viewableMemberTypes.Add(headerType);
            viewableMemberTypes.Add(horizontalType);
            viewableMemberTypes.Add(slopedType);
            viewableMemberTypes.Add(verticalType);
            viewableMemberTypes.Add(wallType);
            viewableMemberTypes.Add(singleMemberType);
        }

        private List<ViewableObject> viewableTypes;
        protected override List<ViewableObject> SelectableItems
        {
            get 
            {
                // Rebuilt from viewableMemberTypes when null or empty, with one entry per
                // category, each using Guid.Empty.
                if (viewableTypes == null || viewableTypes.Count == 0)
                {
                    viewableTypes = new List<ViewableObject>();
                    foreach (String s in viewableMemberTypes)
                    {
                        viewableTypes.Add(new ViewableObject(s, Guid.Empty, null));
                    }
                }

                return viewableTypes;
            }
        }

        protected override string ConfigurationName
        {
            get { return filterName; }
        }

        protected override bool ValidItem(Object applicationData, String configuredValue)
        {
            // Members implementing IMemberReportable go to the second branch and skip
            // ValidMemberTypeDrawable. Plain drawables must pass ValidMemberTypeDrawable first.
            if (applicationData is IDraw && !(applicationData is IMemberReportable) &&
                ValidMemberTypeDrawable((IDraw)applicationData))
            {
                // Starts from every category and removes each configured entry; Remove ignores
                // entries that match no category text. For example, configured entries naming the
                // wall and single-member texts leave header, horizontal, sloped and vertical.
                List<string> filteredReportTypes = new List<string>(viewableMemberTypes);
                String[] types = configuredValue.Split(new string[] { OfsContextManager.ConfigurationDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String s in types)
                {
                    filteredReportTypes.Remove(s);
                }

                // For a plain drawable only the single-member category counts. If that category
                // remains, the result is whether the elevation 2D buffer holds a primitive with
                // non-empty world bounds. Otherwise the loop ends and the item is rejected. The
                // portal is fetched from the cached job on each such call.
                foreach (String type in filteredReportTypes)
                {
                    if ((type == singleMemberType))
                    {
                        IJobPortalEx portal;
                        IJob job;
                        JobHelpers.GetCachedJob(out portal, out job);
                        DrawingBufferArgs dba = new DrawingBufferArgs(DrawingBufferContextFlags.Include2DDataOnly, DrawingBufferViewStateFlags.None);

                        IDraw tempMember = applicationData as IDraw;
                        PrimitiveBuffer pBuffer = portal.GetEntityDrawingBuffer(tempMember, ViewType.Elevation, dba);
                        Boolean memberHasDrawing = false;

                        foreach (Primitive prim in PrimitiveBuffer.FlattenPrimitives(pBuffer, false))
                        {
                            if (!prim.WorldBounds().IsEmpty)
                            {
                                memberHasDrawing = true;
                                break;
                            }
                        }

                        if (!memberHasDrawing)
                            return false;
                        else
                            return true;
                    }
                }
            }
            else if (applicationData is IMemberReportable)
            {
                List<string> filteredReportTypes = new List<string>(viewableMemberTypes);
                String[] types = configuredValue.Split(new string[] { OfsContextManager.ConfigurationDelimiter }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String s in types)
                {
                    filteredReportTypes.Remove(s);
                }

                foreach (String type in filteredReportTypes)
                {
                    // A member passes on the first remaining category that matches its report
                    // type, and every member passes while single-member remains. With the example
                    // above, a Header member passes and a Wall member fails.
                    IMemberReportable member = applicationData as IMemberReportable;

                    if (
                        ((type == headerType) && member.MemberProblemReportType == MemberProblemReportType.Header) ||
                        ((type == horizontalType) && member.MemberProblemReportType == MemberProblemReportType.Horizontal) ||
                        ((type == slopedType) && member.MemberProblemReportType == MemberProblemReportType.Sloped) ||
                        ((type == verticalType) && member.MemberProblemReportType == MemberProblemReportType.Vertical) ||
                        ((type == wallType) && member.MemberProblemReportType == MemberProblemReportType.Wall) ||
                        (type == singleMemberType)
                       )
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects a drawable whose ViewsNotValidForDrawing includes the elevation flag, and then
        /// any drawable assignable to a listed invalid type. Every other drawable is accepted.
        /// </summary>
        internal static bool ValidMemberTypeDrawable(IDraw member)
        {
            if ((member.ViewsNotValidForDrawing & ViewType.Elevation) == ViewType.Elevation)
                return false;
            else
            {
                foreach (Type invalidType in InvalidDrawableTypes)
                {
                    if (invalidType.IsAssignableFrom(member.GetType()))
                        return false;
                }
            }
            return true;
        }
    }
}
