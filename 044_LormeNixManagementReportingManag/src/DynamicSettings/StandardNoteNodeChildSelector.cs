/*
 * Gives the DevExpress tree the children of each item: a DisplayStandardNote's Children, and null
 * for any other item, so that item shows no children.
 */
using System.Collections;
using DevExpress.Xpf.Grid;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.DynamicSettings
{
    public class StandardNoteNodeChildSelector : IChildNodesSelector
    {
        #region IChildNodesSelector Members

        public IEnumerable SelectChildren(object item)
        {
            var standardNote = item as DisplayStandardNote;
            if (standardNote != null)
            {
                return standardNote.Children;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
