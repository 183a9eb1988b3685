/*
 * Shows or hides inventory materials by whether their manufacturer's ID is in a set; the option
 * picks between showing listed manufacturers or all others.
 */
using System.Collections.Generic;

namespace Daldaren.Materials
{
    public class MaterialManufacturerSelectionFilter : MaterialSelectionFilterBase
    {
        private HashSet<System.Guid> _manufacturerIDs;
        private MaterialFilterOption _manufacturerFilterOption;

        public HashSet<System.Guid> ManufacturerIDs { get { return _manufacturerIDs; } }
        public MaterialFilterOption ManufacturerFilterOption { get { return _manufacturerFilterOption; } }

        public MaterialManufacturerSelectionFilter(IEnumerable<System.Guid> manufacturerIDs, MaterialFilterOption manufacturerFilterOption)
        {
            // Copying into a new set collapses duplicates and ignores later changes to the
            // caller's collection.
            _manufacturerIDs = new HashSet<System.Guid>(manufacturerIDs);
            _manufacturerFilterOption = manufacturerFilterOption;
        }

        public override bool IsMaterialVisible(IInventoryMaterial material)
        {
            bool manufacturerIsFound = ManufacturerIDs.Contains(material.Manufacturer.ID);
            // Under Include an empty set hides everything; under Exclude it shows everything.
            return ManufacturerFilterOption == MaterialFilterOption.Include ? manufacturerIsFound : !manufacturerIsFound;
        }
    }
}
