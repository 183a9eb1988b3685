/*
 * Passes a parent entity only when the layers of its nested drawables, taken together, cover every
 * required layer text from the configuration. The configured value is a comma-separated list,
 * matched case-insensitively as substrings of layer names. An empty value, or the localized 'All'
 * text alone, requires nothing. Prepare takes the layering container from the cached job and must
 * run before ValidItem, which reads it; ReportFinished clears it.
 */
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider;
using Daldaren.ServiceInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
    class RequiredLayersFilter : BaseTextFilter
    {
        protected override string ConfigurationName
        {
            get { return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_Name); }
        }

        protected override string InitialText
        {
            get { return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_All); }
        }

        protected override string TextLabel
        {
            get { return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_Label); }
        }

        public RequiredLayersFilter() : base(new Guid("2112916D-696B-4CF9-8267-CB76B545F643"), ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_Name), DataContextType.ServiceInterfacesIDraw)
        {
        }

        IJobPortalEx _portal;
        ILayeringContainer _layeringContainer;

        protected override bool ValidItem(object applicationData, string configuredValue)
        {
            // Materialized into a list because matched entries are removed from it while the
            // drawables are scanned. Input made only of commas yields no entries, so the item
            // passes here.
            List<String> requiredLayers = GetRequiredLayers(configuredValue).ToList<String>();
            if (requiredLayers.Count == 0)
                return true;

            // A single 'All' entry means no particular layers are required
            if (requiredLayers.Count == 1 && requiredLayers[0] == ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_All).ToLower())
                return true;

            // Once any layer is required, an item that is not a parent entity has no drawables to
            // carry layers and is rejected.
            IEntityParent parent = applicationData as IEntityParent;
            if (parent == null)
                return false;

            // Coverage accumulates across descendants. For example, with wall and roof required,
            // one child on layer Exterior Wall removes wall and another on Roof Plane removes
            // roof. The item passes as soon as the list empties.
            foreach (IEntity child in GetDrawables(parent))
            {
                IEnumerable<Guid> childLayers = _layeringContainer.GetLayers(child.ID);

                // Walks backwards so that RemoveAt does not shift entries not yet visited. Each
                // required text is removed at most once per child, on the first of the child's
                // layers whose name contains it.
                for (int i = requiredLayers.Count - 1; i >= 0; i--)
                {
                    foreach (Guid layer in childLayers)
                    {
                        // Each layer ID is resolved by searching the container's layering
                        // entities, and IDs with no matching entity are skipped.
                        ILayeringEntity layeringEntity = _layeringContainer.Entities.Filter<ILayeringEntity>(false).FirstOrDefault(a => a.ID == layer);
                        if (layeringEntity != null && layeringEntity.LayerName.ToLower().Contains(requiredLayers[i]))
                        {
                            requiredLayers.RemoveAt(i);
                            break;
                        }
                    }
                }

                if (requiredLayers.Count == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Yields each comma-separated entry lowercased and trimmed, so 'Wall, Roof' gives wall and
        /// roof. A whitespace-only entry becomes an empty string, which every layer name contains.
        /// Null or blank input yields the lowercased 'All' text instead.
        /// </summary>
        private IEnumerable<String> GetRequiredLayers(string value)
        {
            if (!String.IsNullOrWhiteSpace(value))
            {
                String[] requiredLayers = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (String layer in requiredLayers)
                    yield return layer.ToLower().Trim();
            }
            else
            {
                yield return ReportStrings.Text(ReportStrings.ID.ReportIntegration_Filters_MemberRequiredLayersFilter_All).ToLower();
            }
        }

        /// <summary>
        /// Depth-first walk in which nested drawables come before their container, and the parent
        /// passed in is never yielded.
        /// </summary>
        private IEnumerable<IEntity> GetDrawables(IEntityParent parent)
        {
            foreach (IEntity child in parent.Entities)
            {
                IEntityParent p = (child as IEntityParent);
                if (p != null)
                {
                    foreach (IEntity c in GetDrawables(p))
                        yield return c;
                }

                if (child is IDraw)
                    yield return child;
            }
        }

        public override void Prepare(ReadOnlyCollection<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> itemsToBeFiltered, String configurationData)
        {
            IJob job;
            JobHelpers.GetCachedJob(out _portal, out job);
            // The layering container is read here once per report. ValidItem dereferences it for
            // every item that requires layers.
            _layeringContainer = job.LayeringContainer;

            base.Prepare(itemsToBeFiltered, configurationData);
        }

        public override void ReportFinished()
        {
            _portal = null;
            _layeringContainer = null;

            base.ReportFinished();
        }
    }
}
