/*
 * Holds the id of one business entity with its list of label values, and joins the displayed
 * values into a single tree label; a null list becomes an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Containsinformation about a group business object and the values about for the individual items.
    /// </summary>
    public class TreeLabelData
    {
        private readonly Guid _entityId;
        private readonly List<TreeLabelValue> _treeLabelValues;

        public TreeLabelData(Guid entityId, List<TreeLabelValue> labelValues)
        {
            _entityId = entityId;
            _treeLabelValues = labelValues ?? new List<TreeLabelValue>();
        }

        public Guid BaseEntityId
        {
            get { return _entityId; }
        }

        public List<TreeLabelValue> LabelValues
        {
            get { return _treeLabelValues; }
        }

        public string GetTreeLabel()
        {
            var join = " - ";
            // Example: displayed values "A" and "B" give "A - B"; after Trim, any leading or
            // trailing '-' is removed too.
            return string.Join(join, LabelValues?.Where(x => x.TreeInfoItem.IsDisplayed)?.Select(x => x.LabelValue)).Trim()?.Trim('-');
        }
    }
}
