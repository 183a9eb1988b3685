/*
 * Keeps drawables for a report according to a two-choice setting. The 'All' choice passes every
 * drawable that MemberTypeFilter.ValidMemberTypeDrawable accepts. The other choice passes such a
 * drawable only when it contains at least one nested drawable, other than a label or IFC
 * container, whose elevation drawing buffer holds a primitive with non-empty world bounds. Prepare
 * takes the job portal from the cached job and must run before ValidItem draws through it;
 * ReportFinished drops the portal again. GetDrawables supplies ValidItem with the recursive
 * descendants of a parent entity.
 */
using EntityIFC;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.BillOfMaterials.Elements;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    public class AdditionalDrawablesFilter : BaseSingleSelectionFilter
    {
        /// <summary>
        /// Cached choice list. The getter rebuilds it whenever it is null or empty, with the 'All'
        /// entry first and the additional-only entry second. Both entries carry Guid.Empty, so only
        /// their display text tells them apart.
        /// </summary>
        private List<ViewableObject> selectableItems;
        protected override List<ViewableObject> SelectableItems
        {
            get
            {
                if (selectableItems == null || selectableItems.Count == 0)
                {
                    ViewableObject all = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberAdditionalDrawablesFilter_All), Guid.Empty, null);
                    ViewableObject addOnly = new ViewableObject(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberAdditionalDrawablesFilter_AdditionalOnly), Guid.Empty, null);

                    selectableItems = new List<ViewableObject>();
                    selectableItems.Add(all);
                    selectableItems.Add(addOnly);
                }

                return selectableItems;
            }
        }

        protected override string ConfigurationName
        {
            get { return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberAdditionalDrawablesFilter_Name); }
        }

        /// <summary>
        /// Child types that are skipped when looking for a visible nested drawable. It is filled in
        /// the constructor and checked with IsAssignableFrom, so derived and implementing types are
        /// skipped too.
        /// </summary>
        private List<Type> _typesToIgnore;

        public AdditionalDrawablesFilter()
            : base(new Guid("B04B6CFF-4562-4284-B79C-4F7395422BE6"), ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberAdditionalDrawablesFilter_Name), DataContextType.ServiceInterfacesIDraw)
        {
            _typesToIgnore = new List<Type>();
            _typesToIgnore.Add(typeof(ILabel));
            _typesToIgnore.Add(typeof(IFCEntityContainer));
        }

        /// <summary>
        /// Assigned by Prepare and cleared by ReportFinished. ValidItem dereferences it only on the
        /// additional-only path, so that path needs Prepare to have run first.
        /// </summary>
        IJobPortalEx _portal;

        protected override bool ValidItem(Object applicationData, String configuredValue)
        {
            IDraw modelDrawable = applicationData as IDraw;

            if (modelDrawable != null && MemberTypeFilter.ValidMemberTypeDrawable((IDraw)modelDrawable))
            {

                // An empty configuration is treated like 'All'. Any other value that is not the
                // localized 'All' text falls through to the drawing check, not only the
                // additional-only text.
                if (String.IsNullOrEmpty(configuredValue) ||
                    configuredValue.CompareTo(ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberAdditionalDrawablesFilter_All)) == 0)
                {
                    return true;
                }
                else
                {
                    // Only 2D data is requested, and the same arguments are reused for every child
                    // checked below.
                    DrawingBufferArgs dba = new DrawingBufferArgs(DrawingBufferContextFlags.Include2DDataOnly, DrawingBufferViewStateFlags.None);
                    _portal.GetEntityDrawingBuffer(modelDrawable, ViewType.Elevation, dba);

                    IEntityParent modelDrawParent = modelDrawable as IEntityParent;
                    if (modelDrawParent != null)
                    {
                        Boolean validEntity = false;
                        // Children are checked in GetDrawables order, and the search stops at the
                        // first child with visible geometry. A parent with no nested drawables, or
                        // with only skipped ones, is rejected.
                        foreach (IDraw child in GetDrawables(modelDrawParent))
                        {
                            Boolean validParent = true;
                            foreach (Type inValidType in _typesToIgnore)
                            {
                                if (inValidType.IsAssignableFrom(child.GetType()))
                                {
                                    validParent = false;
                                    break;
                                }
                            }

                            if (validParent)
                            {
                                PrimitiveBuffer pBuffer = _portal.GetEntityDrawingBuffer(child, ViewType.Elevation, dba);
                                Boolean memberHasDrawing = false;

                                // A primitive counts as drawn only if its world bounds are not
                                // empty. For example, a child whose buffer holds only
                                // empty-bounded primitives does not make the parent pass.
                                foreach (Primitive prim in PrimitiveBuffer.FlattenPrimitives(pBuffer, false))
                                {
                                    if (!prim.WorldBounds().IsEmpty)
                                    {
                                        memberHasDrawing = true;
                                        break;
                                    }
                                }

                                if (memberHasDrawing)
                                {
                                    validEntity = true;
                                    break;
                                }
                            }
                        }

                        if (validEntity)
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the entity tree depth first and yields each child's own nested drawables before
        /// the child itself. For parent P with child A holding B, the order is B then A. The parent
        /// passed in is never yielded.
        /// </summary>
        private IEnumerable<IDraw> GetDrawables(IEntityParent parent)
        {
            foreach (IEntity child in parent.Entities)
            {
                IEntityParent p = (child as IEntityParent);
                if (p != null)
                {
                    foreach (IDraw c in GetDrawables(p))
                        yield return c;
                }

                IDraw d = child as IDraw;
                if (d != null)
                {
                    yield return d;
                }
            }
        }

        public override void Prepare(System.Collections.ObjectModel.ReadOnlyCollection<DataContextPart> itemsToBeFiltered, string configurationData)
        {
            IJob job;
            JobHelpers.GetCachedJob(out _portal, out job);

            base.Prepare(itemsToBeFiltered, configurationData);
        }

        public override void ReportFinished()
        {
            // Once the portal is cleared, the additional-only path of ValidItem needs another
            // Prepare before it can draw again.
            _portal = null;

            base.ReportFinished();
        }
    }
}
