/*
 * Holds the structure categories a display trigger may choose from and the one chosen, defaulting
 * to the first category.
 */
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public class DisplayStructureCategoryTrigger : DisplayTrigger
    {
        #region Private Fields

        private ApplicationSelectionListItem _structureCategory;
        private readonly IEnumerable<ApplicationSelectionListItem> _structureCategories = new List<ApplicationSelectionListItem>();

        #endregion

        #region Constructors

        public DisplayStructureCategoryTrigger(IEnumerable<ApplicationSelectionListItem> structureCategories)
        {
            _structureCategories = structureCategories;
            // Assigned to the field, bypassing the StructureCategory setter; an empty list leaves
            // null, and a null list makes FirstOrDefault throw ArgumentNullException.
            _structureCategory = _structureCategories.FirstOrDefault();
        }

        public DisplayStructureCategoryTrigger(IEnumerable<ApplicationSelectionListItem> structureCategories, ApplicationSelectionListItem structureCategory)
            : this(structureCategories)
        {
            // Applied after the chained constructor has picked the first category, so it replaces
            // that default even when passed null.
            StructureCategory = structureCategory;
        }

        #endregion

        #region Public Properties

        public ApplicationSelectionListItem StructureCategory
        {
            get { return _structureCategory; }
            set
            {
                Set(ref _structureCategory, value, () => StructureCategory);
            }
        }

        public IEnumerable<ApplicationSelectionListItem> StructureCategories
        {
            // Same instance the constructor received.
            get { return _structureCategories; }
        }

        #endregion
    }
}
