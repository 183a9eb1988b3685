/*
 * Carries the answers of ShowHideMaterialNavigationNodes handlers back to
 * MaterialsNavigationNodeFactory: which child nodes to show and which to select. NodesToShow
 * starts empty, meaning show all, and NodeToSelect starts null, meaning select nothing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.View.Navigation
{
    public class ShowHideMaterialNavigationNodesEventArgs : EventArgs
    {
        private IEnumerable<MaterialNavigationEnum> _nodesToShow = Enumerable.Empty<MaterialNavigationEnum>();
        private MaterialNavigationEnum? _nodeToSelect;

        public IEnumerable<MaterialNavigationEnum> NodesToShow
        {
            get { return _nodesToShow; }
            set { _nodesToShow = value; }
        }

        public MaterialNavigationEnum? NodeToSelect
        {
            get { return _nodeToSelect; }
            set { _nodeToSelect = value; }
        }
    }
}
